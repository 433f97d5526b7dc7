/*
 * Declares five CycleConf settings, from Zero to Interferent. Zero has the same shape as the one
 * in IConfGas.
 */
namespace MiriTo.Infrastructure.Constants
{
    internal interface IConfOil
    {
        CycleConf Zero { get; }
        CycleConf Interim { get; }
        CycleConf Main { get; }
        CycleConf GasWashout { get; }
        CycleConf Interferent { get; }
    }
}
