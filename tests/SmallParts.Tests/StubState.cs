using System;
using System.Diagnostics;
using System.IO;

namespace SmallParts.Tests
{
    /// <summary>
    /// Points the driver stand-ins at a fresh state folder of the test's own and runs the
    /// programs of this repo under Mono the way README starts them.
    /// </summary>
    internal static class StubState
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "stubs-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("STUBS_STATE_DIR", dir);
            return dir;
        }

        public static int RunExe(string exeName, string arguments, out string output)
        {
            using (Process process = Process.Start(Mono(exeName, arguments)))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Runs a program that starts others: waits for it alone, not for the programs it
        /// started, which keep its output open.
        /// </summary>
        public static int Start(string exeName, string arguments)
        {
            using (Process process = Process.Start(Mono(exeName, arguments)))
            {
                process.WaitForExit(60000);
                return process.ExitCode;
            }
        }

        private static ProcessStartInfo Mono(string exeName, string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return info;
        }
    }
}
