using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace MiriTo.Tests
{
    /// <summary>
    /// The simulated instrument's state folder (STUBS_STATE_DIR, made for this test run before the
    /// hardware is first used), its sample file and the GPIO driver's pin levels.
    /// </summary>
    internal static class Instrument
    {
        private static string folder;

        /// <summary>
        /// One test cycle, as in the sample file: H2 H2O CO2 CO C2H4 C2H6 CH4 C2H2.
        /// </summary>
        public static readonly float[] Gases = { 2, 4500, 380, 3, 1.5f, 0.5f, 2.5f, 0.25f };

        public const string Sample =
            "serial 4711\nversion 2.14\nrevision D\npressure 101.3\nfilter 3\npump 40 20\nleak 0\n" +
            "ambient 22\ncell 32\nheater 15 300\nfan 4\ncase 30\noil 21.5\nmoisture 21 80 60\n" +
            "reg 53 85\nreg 348 0.3\nreg 349 0.25\ncycle 2 4500 380 3 1.5 0.5 2.5 0.25\n";

        public static string Folder
        {
            get
            {
                if (folder == null)
                {
                    folder = Path.Combine(Path.GetTempPath(), "instrument-test-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(folder);
                    Environment.SetEnvironmentVariable("STUBS_STATE_DIR", folder);
                }
                return folder;
            }
        }

        public static void Remove()
        {
            if (folder != null)
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes the sample file; later lines override earlier ones.
        /// </summary>
        public static void WriteSample(string extra)
        {
            File.WriteAllText(Path.Combine(Folder, "analyser.txt"), Sample + extra);
        }

        /// <summary>
        /// The level last driven on an output pin, e.g. "PORT_7 PIN_12".
        /// </summary>
        public static int Pin(string pin)
        {
            string line = File.ReadAllLines(Path.Combine(Folder, "gpio.pins")).First(x => x.StartsWith(pin));
            return int.Parse(line.Split(' ').Last());
        }

        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }
    }
}
