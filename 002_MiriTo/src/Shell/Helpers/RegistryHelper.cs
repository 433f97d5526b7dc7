/*
 * Reads and writes the LaunchCEShell flag under HKEY_LOCAL_MACHINE\Platform as a DWORD, where any
 * nonzero value means true.
 */
using System;
using Microsoft.Win32;

namespace MiriTo.Shell.Helpers
{
    static class RegistryHelper
    {
        const string KeyLaunchCEShell = "LaunchCEShell";

        public const string PlatformKey = @"Platform";

        // alternate display of CE shell ability
        public static bool LaunchCEShell
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PlatformKey))
                {
                    // A missing key reads as false, while a missing value under an existing key
                    // reads as 1, so true.
                    return key != null ? Convert.ToBoolean(key.GetValue(KeyLaunchCEShell, 1)) : false;
                }
            }
            set
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PlatformKey, true))
                {
                    bool curValue = key != null ? Convert.ToBoolean(key.GetValue(KeyLaunchCEShell, 1)) : false;

                    // Writes only when the key exists and the value changes, then flushes so the
                    // change reaches storage.
                    if (key != null && curValue != value)
                    {
                        key.SetValue(KeyLaunchCEShell, value ? 1 : 0, RegistryValueKind.DWord);
                        key.Flush();
                    }
                }
            }
        }
    }
}
