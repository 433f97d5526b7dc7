/*
 * Lists the oil kinds, with None at 0 for no oil given.
 */
namespace MiriTo.Common.BusinessObjects
{
    public enum OilType
    {
        None = 0,
        MineralOil,
        NaturalEster,
        SyntheticEster,
        OtherOil
    }
}
