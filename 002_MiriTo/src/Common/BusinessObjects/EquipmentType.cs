/*
 * Lists the kinds of equipment an asset can be, starting at 0, with None set apart at
 * int.MaxValue.
 */
namespace MiriTo.Common.BusinessObjects
{
    public enum EquipmentType
    {
        Transformer = 0,
        TapChanger,
        CircuitBreaker,
        Other,
        None = int.MaxValue
    }
}
