using System;
using System.Globalization;
using System.IO;

namespace ManagedWrappers.A2D
{
    /// <summary>
    /// Stand-in for the board's analogue inputs. AuxIn4 is the case temperature sensor, scaled as
    /// TS4900 reads it (165 degrees C over 2048 counts). The temperature is the "case" line of the
    /// simulated instrument's sample file, $STUBS_STATE_DIR/analyser.txt (default
    /// /tmp/stubs-state; see stubs/native/ecspisdk/analyser.c); without it the input reads -1, an
    /// invalid count.
    /// </summary>
    public sealed class A2D
    {
        private static readonly A2D instance = new A2D();

        public static A2D Instance
        {
            get { return instance; }
        }

        public int AuxIn4
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("STUBS_STATE_DIR");
                string path = Path.Combine(string.IsNullOrEmpty(dir) ? "/tmp/stubs-state" : dir, "analyser.txt");
                if (!File.Exists(path))
                    return -1;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] words = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    float celsius;
                    if (words.Length > 1 && words[0] == "case" &&
                        float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out celsius))
                    {
                        return (int)Math.Ceiling(celsius * 2048 / 165);
                    }
                }
                return -1;
            }
        }
    }
}
