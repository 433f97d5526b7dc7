using System;

namespace MiriTo.Infrastructure.Interfaces
{
    /// <summary>
    /// Sink interface for forwarding property progress update.
    /// </summary>
    internal interface ISystemCheckService
    {
        /// <summary>
        /// When flushOnly is true, only the flush stage runs; FlushingWithGasCompleted marks its
        /// end.
        /// </summary>
        void RunStageThree(bool flushOnly);
        event EventHandler FlushingWithGasCompleted;
    }
}
