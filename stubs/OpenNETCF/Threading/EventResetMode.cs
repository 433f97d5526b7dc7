// Stand-in for OpenNETCF.Threading.EventResetMode of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package).
namespace OpenNETCF.Threading
{
    public enum EventResetMode
    {
        AutoReset,
        ManualReset
    }
}
