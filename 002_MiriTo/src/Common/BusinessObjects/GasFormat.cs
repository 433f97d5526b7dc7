/*
 * Selects how gas results are formatted: Standard, Detailed or Factory, numbered from 0.
 */
namespace MiriTo.Common.BusinessObjects
{
    public enum GasFormat
    {
        /// ppm
        Standard = 0,
        /// ppm^150
        Detailed,
        Factory,
    }
}
