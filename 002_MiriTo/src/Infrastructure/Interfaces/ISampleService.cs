namespace MiriTo.Infrastructure.Interfaces
{
    /// <summary>
    /// Sink interface for forwarding property progress update.
    /// </summary>
    internal interface ISampleService
    {
        /// <summary>
        /// Raised while waiting for the user to inject a sample; SetUserEvent confirms it.
        /// </summary>
        event System.EventHandler WaitSampleInjection;

        /// <summary>
        /// Raised when no injection is confirmed in time.
        /// </summary>
        event System.EventHandler SampleInjectionTimeout;

        void SetUserEvent();
    }
}
