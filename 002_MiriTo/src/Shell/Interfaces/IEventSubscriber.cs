/*
 * Pairs Subscribe with Unsubscribe, so every implementer also offers a way to detach.
 */
namespace MiriTo.Shell.Interfaces
{
    internal interface IEventSubscriber
    {
        void Subscribe();
        void Unsubscribe();
    }
}
