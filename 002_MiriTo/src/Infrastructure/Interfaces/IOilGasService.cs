using OpenNETCF;

using MiriTo.Infrastructure.Services;

namespace MiriTo.Infrastructure.Interfaces
{
    /// <summary>
    /// Sink interface for forwarding property progress update.
    /// </summary>
    internal interface IOilGasService
    {
        /// <summary>
        /// Hardware Warning 00: severe error
        /// </summary>
        event System.EventHandler FatalError;
        /// <summary>
        /// Raised while waiting for a response to an error check.
        /// </summary>
        event System.EventHandler WaitErrorCheckResponse;

        /// <summary>
        /// Event fired when temperature is too high, after 30seconds of timeout.
        /// </summary>
        event System.EventHandler OilTooHot;

        /// <summary> Before Counting Down </summary>
        event OilTempEqualEventHandler OilTempEqual;

        /// <summary>
        /// Fire when once oil temperature check
        /// </summary>
        event System.EventHandler<GenericEventArgs<float>> OilTempChanged;
    }
}
