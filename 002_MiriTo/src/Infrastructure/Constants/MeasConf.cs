namespace MiriTo.Infrastructure.Constants
{
    // Configurations for different revision board of FW. Extent this to newer revisions on their release
    static class MeasConf
    {
        public static IConfOil Oil { get; private set; }
        public static IConfGas Gas { get; private set; }
        public static IConfGas SysCheck { get; private set; }
        static MeasConf()
        {
            Oil = new ConfOilRevD();
            Gas = new ConfGasRevD();
            SysCheck = new ConfSysCheckRevD();
        }
    }
}
