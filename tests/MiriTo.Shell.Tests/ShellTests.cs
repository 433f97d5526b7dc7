using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MiriTo.Common;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.UI;
using MiriTo.UI.MVP;
using Xunit;

namespace MiriTo.Shell.Tests
{
    /// <summary>
    /// The program's form as Program.Main runs it, on a fresh device: touches on its screens, the
    /// message loop run between them. What the start creates is removed afterwards.
    /// </summary>
    public class ShellTests : IDisposable
    {
        private static readonly string[] Roots = { "/eMMC3", "/Temp", "/Windows", "/.mirito" };
        private readonly bool[] existed = Array.ConvertAll(Roots, x => Directory.Exists(x) || File.Exists(x));
        private readonly bool ident = Registry.LocalMachine.OpenSubKey("Ident") == null;
        private readonly string state = Path.Combine(Path.GetTempPath(), "shell-test-" + Guid.NewGuid().ToString("N"));

        public ShellTests()
        {
            // The device's registry key that the start reads, and a state folder of the stand-ins.
            if (ident)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Ident"))
                    key.SetValue("Name", "TS-4900");
            }
            Directory.CreateDirectory(state);
            Environment.SetEnvironmentVariable("STUBS_STATE_DIR", state);
            if (Directory.Exists(FlashFx.AppDataFolder))
                Directory.Delete(FlashFx.AppDataFolder, true);
            FlashFx.CheckFolders();
        }

        [Fact]
        public void StartShowsTheMainMenuOnANewDatabaseAndExitClosesTheProgram()
        {
            var form = new ContainerForm();
            form.Show();
            Assert.True(Pump(() => ViewManager.Workspace.ActiveSmartPart is ViewMain, 30));
            Assert.True(File.Exists(FlashFx.DatabasePath));

            Touch(Button(ViewManager.Workspace.ActiveSmartPart, Res.BtnExit));
            Assert.True(Pump(() => ViewManager.Workspace.ActiveSmartPart is ViewWelcome && Database.Instance.Store == null, 10));
            Pump(() => false, 1);
            Assert.False(form.IsDisposed);

            Touch(ViewManager.Workspace.ActiveSmartPart);
            Assert.True(form.IsDisposed);
        }

        public void Dispose()
        {
            for (int i = 0; i < Roots.Length; i++)
            {
                if (existed[i])
                    continue;
                if (Directory.Exists(Roots[i]))
                    Directory.Delete(Roots[i], true);
                else
                    File.Delete(Roots[i]);
            }
            if (existed[0] && Directory.Exists(FlashFx.AppDataFolder))
                Directory.Delete(FlashFx.AppDataFolder, true);
            if (ident)
                Registry.LocalMachine.DeleteSubKey("Ident");
            Directory.Delete(state, true);
        }

        /// <summary>
        /// Runs the message loop until the condition holds, at most for the seconds given.
        /// </summary>
        private static bool Pump(Func<bool> condition, int seconds)
        {
            for (int i = 0; i < seconds * 20 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        private static ObtenexButton Button(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                var button = control as ObtenexButton ?? Button(control, text);
                if (button != null && button.Text == text)
                    return button;
            }
            return null;
        }

        /// <summary>
        /// A touch raises the control's MouseDown, as a tap on the screen does.
        /// </summary>
        private static void Touch(Control control)
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }
    }
}
