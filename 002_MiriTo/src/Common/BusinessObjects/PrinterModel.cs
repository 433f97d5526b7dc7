/*
 * Lists the supported printer models, numbered from 0.
 */
namespace MiriTo.Common.BusinessObjects
{
    public enum PrinterModel
    {
        MPP5310 = 0,
        MPP5800
    }
}
