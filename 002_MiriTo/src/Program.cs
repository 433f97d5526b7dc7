/*
 * At startup, a device clock that still reads earlier than 2021 while the time zone bias is 480
 * minutes gets its clock set to the start of 2021 and its zone set to GMT Standard Time, and the
 * program relaunches through Startup.exe with a restart argument. Otherwise the application
 * folders are checked, and then either the main form runs with unhandled exceptions logged, or a
 * database downgrade runs, chosen by the first argument.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NLog;
using NLog.Config;
using NLog.Targets;
using OpenNETCF.WindowsCE;
using MiriTo.Common;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.SQLite;

namespace MiriTo
{
    #region Program
    static class Program
    {
        /// <summary>
        /// With no arguments the UI runs. A first argument beginning with db-downgrade-4-3, in any
        /// letter case, only downgrades the database. Any other argument ends the process after the
        /// folder check.
        /// </summary>
        [MTAThread]
        static void Main(String[] args)
        {
            // When the clock was reset and the time zone is still the default one,
            // switch to GMT Standard Time and restart through the startup application
            DateTime localTime = DateTimeHelper.LocalTime;

            TimeZoneInformation localTimeZoneInfo = new TimeZoneInformation();
            try
            {
                DateTimeHelper.GetTimeZoneInformation(ref localTimeZoneInfo);
            }
            catch (Exception)
            {
                GetTimeZoneName(localTimeZoneInfo);
            }

            // A year before 2021 is taken as a clock that was never set. Bias is in minutes, with
            // UTC equal to local time plus bias, so 480 means UTC-8.
            bool timeZoneIsAlreadySet = (localTime.Year >= 2021);
            bool timeZoneIsPacific = localTimeZoneInfo.Bias == 480;
            bool timeAndTimeZone = !timeZoneIsAlreadySet && timeZoneIsPacific;

            if (timeAndTimeZone)
            {
                var tzCollection = new TimeZoneCollection();
                tzCollection.Initialize();
                // The first zone with zero bias whose standard name starts with GMT Standard Time
                // is chosen. Any exception from setting the clock or zone below is swallowed, and
                // startup continues normally.
                var gmtTimezone = tzCollection.Cast<TimeZoneInformation>().FirstOrDefault(t => t.Bias == 0 && t.StandardName.StartsWith("GMT Standard Time"));

                try
                {
                    // The clock moves to 2021 before the zone changes, so the next start finds the
                    // year check true and skips this whole branch.
                    DateTimeHelper.LocalTime = new DateTime(2021, 1, 1);
                    DateTimeHelper.SetTimeZoneInformation(gmtTimezone);

                    // restart through the startup application
                    var processStartInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        // Mono finds a program's libraries and config only when it is started by its full host path.
                        FileName = Path.GetFullPath(Path.Combine(FlashFx.StartupFolder, "Startup.exe")),
                        Arguments = "restart"
                    };
                    if (File.Exists(processStartInfo.FileName))
                    {
                        System.Diagnostics.Process.Start(processStartInfo);
                    }
                    // This run ends here whether or not Startup.exe was found and launched.
                    return;
                }
                catch
                {
                    // it was not possible to set proper timezone, just keep running
                }
            }

            FlashFx.CheckFolders();

            if (args.Length == 0)
            {
                AppDomain.CurrentDomain.UnhandledException += UnhandledException;
                Application.Run(new ContainerForm());
            }
            else if (args[0].ToLower().StartsWith("db-downgrade-4-3"))
            {
                DataStore.Downgrade_4_3();
            }
        }

        /// <summary>
        /// Tries StandardName, then DisplayName, then DaylightName, treating a getter that throws
        /// as null. An empty string stops the search, so an empty StandardName yields Unknown time
        /// zone without the other names being tried.
        /// </summary>
        private static string GetTimeZoneName(TimeZoneInformation tzi)
        {
            string timeZoneName = null;
            try
            { timeZoneName = tzi.StandardName; }
            catch { timeZoneName = null; }
            if (timeZoneName == null)
            {
                try
                { timeZoneName = tzi.DisplayName; }
                catch { timeZoneName = null; }
            }
            if (timeZoneName == null)
            {
                try
                { timeZoneName = tzi.DaylightName; }
                catch { timeZoneName = null; }
            }

            if (timeZoneName == null || timeZoneName.Length == 0)
            {
                timeZoneName = "Unknown time zone";
            }

            return timeZoneName;
        }

        /// <summary>
        /// Writes the message and the stack trace as two Error entries, prefixed
        /// UnhandledException|, under the Program logger. The cast assumes the thrown object is an
        /// Exception.
        /// </summary>
        private static void UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            var logger = LogManager.GetLogger("Program");
            logger.Error(String.Format("UnhandledException|{0}", e.Message));
            logger.Error(String.Format("UnhandledException|{0}", e.StackTrace));
        }

        /// <summary>
        /// Builds an NLog configuration in code with file and console targets. The rule added
        /// routes Trace and higher from every logger to the console, and an Error-level test
        /// message is then written.
        /// </summary>
        private static void InitialiseLogging()
        {
            var config = new LoggingConfiguration();

            //// Targets where to log to: File and Console
            var logfile = new FileTarget();
            config.AddTarget("file", logfile);

            var logconsole = new ConsoleTarget();
            config.AddTarget("console", logconsole); 

            logfile.FileName = "/{basedir}/logfile.txt";
            logfile.Layout = "${message}";

            //// Rules for mapping loggers to targets            
            var rule1 = new LoggingRule("*", LogLevel.Trace, logfile);
            
            var rule2 = new LoggingRule("*", LogLevel.Trace, logconsole);
            config.LoggingRules.Add(rule2);

            LogManager.Configuration = config;
            
            var logger = LogManager.GetLogger("Program");
            logger.Error("logging test"); 
        }
    }
    #endregion
}
