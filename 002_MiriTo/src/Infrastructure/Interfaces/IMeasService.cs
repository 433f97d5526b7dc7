namespace MiriTo.Infrastructure.Interfaces
{
    /// <summary>
    /// Interface for Services using progress update during execution.
    /// </summary>
    internal interface IMeasService
    {
        /// <summary>
        /// Pre Process (enqueue)
        /// </summary>
        void Start();

        /// <summary>
        /// Stops a started service; Completed is also raised on interruption.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Fired when service wait for response, process interrupted or done.
        /// </summary>
        event System.EventHandler Completed;

        /// <summary>
        /// Initial total time after pump reset.
        /// Maximum time is 600 seconds.
        /// </summary>
        event System.EventHandler<OpenNETCF.GenericEventArgs<int>> SetTotalTime;
    }
}
