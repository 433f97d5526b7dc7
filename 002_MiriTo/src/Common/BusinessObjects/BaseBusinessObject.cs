namespace MiriTo.Common.BusinessObjects
{
    public enum CalcMethod
    {
        None    = 0,
        Default1,
        RevD,
    }

    public enum AppLogLevel
    {
        /// <summary>
        /// OFF is 0, so an unset AppLogLevel disables logging.
        /// </summary>
        OFF = 0,
        Error,
        Debug,
        Trace,
    }
    
    public enum AppRegion
    {
        Default = 0,
        China,
        Japan,
        Korea,
    }
}
