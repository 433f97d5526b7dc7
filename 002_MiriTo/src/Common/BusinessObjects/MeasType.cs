/*
 * Lists the measurement kinds, with None at 0 for no measurement.
 */
namespace MiriTo.Common.BusinessObjects
{
    public enum MeasType
    {
        None = 0,
        Oil,
        Gas,
        SystemCheck,
        LeakTest,
        SystemFlush
    }
}
