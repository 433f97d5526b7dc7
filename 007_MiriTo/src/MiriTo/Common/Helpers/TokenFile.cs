/*
 * Reads and writes a flat file of key:value lines as a string dictionary. The reading constructor
 * skips lines whose first non-blank character is '#', splits every other line at its first colon
 * and trims both halves, and can delete the file after a complete read. Save rewrites the file
 * from the current entries.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MiriTo.Common.Helpers
{
    public class TokenFile : Dictionary<string, string>
    {
        public TokenFile()
            : base()
        {
        }

        public TokenFile(string file, bool del)
            : base()
        {
            if (!File.Exists(file))
            {
                return;
            }

            try
            {
                using (StreamReader sr = File.OpenText(file))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.TrimStart().StartsWith("#"))
                        {
                            continue;
                        }

                        // Splitting into at most two parts keeps later colons in the value, so "a:
                        // b:c" gives key a and value b:c. A line with no colon is dropped.
                        string[] kvp = line.Split(new char[] { ':' }, 2);
                        if (kvp.Length == 2)
                            this.Add(kvp[0].Trim(), kvp[1].Trim());
                    }
                }

                // Reached only after the whole file was read. A duplicate key makes Add throw,
                // which stops reading, keeps the earlier entries and leaves the file in place.
                if (del)
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entries are written untrimmed as key:value, replacing any existing file. Errors are
        /// swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void Save(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                using (StreamWriter writer = File.CreateText(file))
                {
                    foreach (KeyValuePair<string, string> kvp in this)
                    {
                        writer.WriteLine(String.Format("{0}:{1}", kvp.Key, kvp.Value));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
