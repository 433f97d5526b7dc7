// Where the OpenNETCF stand-ins keep their state: the folder $STUBS_STATE_DIR (default
// /tmp/stubs-state), shared by the processes that use them.
using System;
using System.IO;

namespace OpenNETCF
{
    internal static class StubsState
    {
        public static string PathOf(string name)
        {
            string folder = Environment.GetEnvironmentVariable("STUBS_STATE_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = "/tmp/stubs-state";
            }
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }
    }
}
