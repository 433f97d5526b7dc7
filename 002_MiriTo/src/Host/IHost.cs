namespace MiriTo.Host
{
    /// <summary>
    /// Contract for the service that handles sync with the PC.
    /// </summary>
    public interface IHost
    {
        /// <summary>
        /// Start host service
        /// </summary>
        void Start();

        /// <summary>
        /// Stop host service (if applicable), some part of application persist service will always be running.
        /// </summary>
        void Stop();

        /// <summary>
        /// Check whether service is running and responsive or not.
        /// </summary>
        bool IsReady { get; }
    }
}
