/*
 * Runs a demo screen. Main puts ViewManager's Workspace into a borderless form and starts
 * ExamplePresenter when the form loads. ExampleView forwards each button press to the presenter it
 * was given through AssignPresenter. Add and Delete change Names, and Names' ListChanged notices
 * keep the bound list view in step. A new keyboard view is built for each press, and its text is
 * read back after ShowModal returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiriTo.UI.MVP;
using MiriTo.UI.MVP.Interfaces;

namespace MiriTo.UI.Example
{
    /// <summary>
    /// Example of MiriTo.UI: ViewManager runs one screen in a 640x480 form. Its buttons open the
    /// text and the small numeric keyboard, ask a Yes/No question, add to and delete from a list
    /// bound through IBindListData; a progress bar counts down. Each answer is shown on the screen
    /// and written to the standard output.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // The borderless form sits at the screen's top-left with a client area of
            // ObtenexStyle.Size, the size the Workspace also takes, so the one screen fills it.
            var form = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Location = Point.Empty, ClientSize = ObtenexStyle.Size, Text = "MiriTo.UI example" };
            // Reading ViewManager.Workspace here runs ViewManager's static constructor on this STA
            // thread, so its event invoker belongs to the UI thread.
            form.Controls.Add(ViewManager.Workspace);
            form.Load += delegate { ViewManager.StartPresenter(new ExamplePresenter()); };
            Application.Run(form);
        }
    }

    class ExamplePresenter : PresenterView<ExampleView>
    {
        private readonly Names names = new Names();
        /// <summary>
        /// This is the Windows Forms timer, so Tick runs on the UI thread and may change the
        /// progress bar directly.
        /// </summary>
        private readonly Timer countdown = new Timer { Interval = 1000 };

        protected override void OnStart()
        {
            base.OnStart();
            view.List.BindData = names;
            view.Progress.Maximum = 90;
            // The bar goes up one step per 1000 ms tick until it reaches Maximum 90, so it is full
            // after about 90 seconds. Later ticks leave it there until OnStop stops the timer.
            countdown.Tick += delegate { if (view.Progress.Value < view.Progress.Maximum) view.Progress.Value++; };
            countdown.Start();
        }

        protected override void OnStop()
        {
            countdown.Stop();
            base.OnStop();
        }

        public void TypeText()
        {
            var kb = new TextKeyboard { StatusText = "Type a name", ButtonOKText = "OK", ButtonCancelText = "Cancel" };
            // ShowModal waits for OK or Cancel. The box text is read afterwards whatever the
            // result, e.g. typing abc and cancelling shows "Text: Cancel \"abc\"".
            Show("Text", Keyboard.ShowModal(kb), kb.Box.Text);
        }

        public void TypeNumber()
        {
            var kb = new NumberKeyboard { StatusText = "Type a number", ButtonOKText = "OK", ButtonCancelText = "Cancel" };
            Show("Number", Keyboard.ShowModal(kb), kb.Box.Text);
        }

        public void Ask()
        {
            Show("Question", MsgBox.ShowModal("Save the new name?", "Yes", "No"), string.Empty);
        }

        public void Add()
        {
            // Inserts after the selected row: with Name 1 to Name 3 and row 1 selected, "Name 4"
            // goes to index 2. Names are built from the count, so after a delete a name can
            // repeat.
            names.Insert(view.List.SelectedIndex + 1, "Name " + (names.Count + 1));
        }

        public void Delete()
        {
            // A negative index means no row is selected, and RemoveAt would throw on it.
            if (view.List.SelectedIndex >= 0)
                names.RemoveAt(view.List.SelectedIndex);
        }

        private void Show(string what, DialogResult result, string text)
        {
            view.Result = string.Format("{0}: {1} \"{2}\"", what, result, text);
            Console.WriteLine(view.Result);
        }
    }

    class ExampleView : ObtenexView, IView
    {
        private ExamplePresenter presenter;
        private readonly ObtenexLabel result = new ObtenexLabel { Location = new Point(25, 260), Size = new Size(590, 30) };
        public readonly ObtenexListView List = new ObtenexListView { Location = new Point(25, 50), Size = new Size(300, 200) };
        public readonly ObtenexProgressBar Progress = new ObtenexProgressBar { Location = new Point(120, 300), Size = new Size(400, 65), TimeRemainingText = "Time remaining:" };

        public ExampleView()
        {
            List.Columns.Add("Names", 280);
            Controls.AddRange(new Control[] { List, result, Progress });
            AddButton("Add", 340, 50, () => presenter.Add());
            AddButton("Delete", 340, 110, () => presenter.Delete());
            AddButton("Text", 25, 415, () => presenter.TypeText());
            AddButton("Number", 180, 415, () => presenter.TypeNumber());
            AddButton("Yes/No", 335, 415, () => presenter.Ask());
            AddButton("Exit", 490, 415, () => FindForm().Close());
        }

        public string Result { get { return result.Text; } set { result.Text = value; } }

        /// <summary>
        /// ViewManager calls this before OnStart. A presenter of any other type leaves the field
        /// null.
        /// </summary>
        public void AssignPresenter(object p)
        {
            presenter = p as ExamplePresenter;
        }

        private void AddButton(string text, int x, int y, Action press)
        {
            var button = new ObtenexButton { Text = text, Location = new Point(x, y), Size = new Size(125, 50) };
            button.MouseDown += delegate { press(); };
            Controls.Add(button);
        }
    }

    class TextKeyboard : ViewKeyboard
    {
        public readonly ObtenexTextBox Box = new ObtenexTextBox { Location = new Point(20, 85), Size = new Size(580, 27), TabIndex = 0 };

        public TextKeyboard()
        {
            Controls.Add(Box);
            // The layout is chosen after the ViewKeyboard constructor has built the on-screen
            // keyboard.
            LayoutManager.UseAlphabet();
        }
    }

    class NumberKeyboard : ViewKeyboard
    {
        public readonly ObtenexTextBox Box = new ObtenexTextBox { Location = new Point(100, 85), Size = new Size(280, 27), TabIndex = 0 };

        /// <summary>
        /// base(true) gives the 500x400 view, whose keyboard holds the small numeric pad.
        /// </summary>
        public NumberKeyboard() : base(true)
        {
            Controls.Add(Box);
            LayoutManager.UseSmallNumeric();
        }
    }

    /// <summary>
    /// Names in a list that reports each change to the bound list view.
    /// </summary>
    class Names : IBindListData
    {
        private readonly List<string> items = new List<string> { "Name 1", "Name 2", "Name 3" };

        /// <summary>
        /// The empty delegate lets Names raise ListChanged when nothing is subscribed, with no null
        /// check.
        /// </summary>
        public event ListChangedEventHandler ListChanged = delegate { };

        public int Count { get { return items.Count; } }

        public TextListItem ElementAt(int index)
        {
            return new TextListItem(items[index]);
        }

        public void Insert(int index, string name)
        {
            items.Insert(index, name);
            // The notice is raised after the change, so a view that reads Count and ElementAt then
            // sees the new list.
            ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }
    }
}
