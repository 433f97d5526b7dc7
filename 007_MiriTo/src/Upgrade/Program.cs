/*
 * Launches the upgrade form only when the FlashFx disk directory exists, in silent mode if the
 * first argument is "silent" in any letter case.
 */
using System;
using System.Windows.Forms;
using System.IO;
using MiriTo.Common;

namespace Upgrade
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            if (!Directory.Exists(FlashFx.FlashFxDisk))
            {
                return;
            }

            bool silent = args.Length == 0 ? false : args[0].ToLower().Equals("silent");

            Application.Run(new UpgradeForm(silent));

            return;
        }
    }
}
