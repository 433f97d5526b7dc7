/*
 * Declares one cycle configuration, Zero, read as a CycleConf.
 */
namespace MiriTo.Infrastructure.Constants
{
    internal interface IConfGas
    {
        CycleConf Zero { get; }
    }
}
