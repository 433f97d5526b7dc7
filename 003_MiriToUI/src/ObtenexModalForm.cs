/*
 * Hosts an ObtenexViewModal in a borderless top-most form centred on the ObtenexStyle screen size,
 * with two static slots: one for a blocking dialog and one for a single non-blocking popup. A view
 * ends its form by raising ModalViewEvent; the handler copies the result into DialogResult and
 * closes. CloseModal takes the same path by firing Abort on the view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;

namespace MiriTo.UI
{
  class ObtenexModalForm : Form
  {
    /// <summary>
    /// Holds the last modal form shown; it is not cleared after the dialog closes, so CloseModal
    /// and ChangeModalText may reach a closed form.
    /// </summary>
    private static ObtenexModalForm dlgModal;
    /// <summary>
    /// Only one popup may exist at a time, and only ClosePopUp clears this slot.
    /// </summary>
    private static ObtenexModalForm dlgPopup;
    private readonly ObtenexViewModal modalView;
    private System.ComponentModel.IContainer components = null;

    public static DialogResult ShowModal(ObtenexViewModal view)
    {
      dlgModal = new ObtenexModalForm(view);
      // Blocks until the view fires its event or CloseModal aborts it.
      return dlgModal.ShowDialog();
    }

    public static void CloseModal()
    {
      if (dlgModal != null)
        dlgModal.Abort();
    }

    public static void ChangeModalText(string text)
    {
      if (dlgModal != null)
      {
        var vm = dlgModal.modalView as ViewMsgBox;
        if (vm != null)
          vm.UpdateMessage(text);
      }
    }

    public static void ShowPopUp(ObtenexViewModal view)
    {
      if (dlgPopup != null)
        throw new Exception("ObtenexModalForm popup form already exist!");
      dlgPopup = new ObtenexModalForm(view);
      dlgPopup.Show();
      // Refresh and DoEvents let the popup paint before control returns to a caller that may keep
      // the message loop busy.
      dlgPopup.Refresh();
      Application.DoEvents();
    }

    public static void ClosePopUp()
    {
      if (dlgPopup != null)
      {
        dlgPopup.Close();
        dlgPopup.Dispose();
        dlgPopup = null;
        Application.DoEvents();
      }
    }
    
    private ObtenexModalForm(ObtenexViewModal view)
    {
      InitializeComponent();

      modalView = view;
      // Centres the form and clamps at 0. With a style width of 640, a view 400 wide gives x =
      // 120, and a view wider than 640 gives 0.
      var x = Math.Max(0, ObtenexStyle.Width - view.Width) / 2;
      var y = Math.Max(0, ObtenexStyle.Height - view.Height) / 2;
      SuspendLayout();
      this.Controls.Add(view);
      this.AutoScaleMode = AutoScaleMode.None;
      this.ClientSize = view.Size;
      this.Location = new Point(x, y);
      view.Dock = DockStyle.Fill;
      ResumeLayout(false);

      view.ModalViewEvent += delegate(object o, ViewModalEventArgs e) 
      {
        DialogResult = e.DialogResult;
        Close();
      };
    }

    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);
      Invalidate();
    }

    private void Abort()
    {
      modalView.FireEvent(DialogResult.Abort);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ObtenexModalForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.ControlBox = false;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ObtenexModalForm";
      // The Location set in the constructor counts only with a manual start position.
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "ObtenexModalForm";
      this.TopMost = true;
      this.ResumeLayout(false);
    }
  }
}
