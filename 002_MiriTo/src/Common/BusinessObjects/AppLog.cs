using NLog;

namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// The level the program logs at, set from the configuration: NLog's global threshold, so the
    /// logging rules write the chosen level and the levels above it, and OFF writes nothing.
    /// </summary>
    public static class AppLog
    {
        private static AppLogLevel currentLevel;

        public static AppLogLevel CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                currentLevel = value;
                LogManager.GlobalThreshold = LogLevel.FromString(value.ToString());
            }
        }
    }
}
