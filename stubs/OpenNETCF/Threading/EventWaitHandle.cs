// Stand-in for OpenNETCF.Threading.EventWaitHandle of the OpenNETCF Smart Device Framework
// (Compact Framework only, no package): the desktop event handle does the work.
namespace OpenNETCF.Threading
{
    public class EventWaitHandle : System.Threading.EventWaitHandle
    {
        public EventWaitHandle(bool initialState, EventResetMode mode)
            : base(initialState, mode == EventResetMode.AutoReset ? System.Threading.EventResetMode.AutoReset : System.Threading.EventResetMode.ManualReset)
        {
        }
    }
}
