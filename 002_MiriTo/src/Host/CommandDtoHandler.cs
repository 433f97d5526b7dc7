/*
 * Base class for handlers that answer with a DTO over the data channel. Execute calls GetArgs,
 * then CreateDto only if GetArgs returned true. If a DTO results, it replies Success with a TCP
 * port and queues SendDto on a pool thread. SendDto serializes the DTO into memory and sends it
 * with Send.
 */
namespace MiriTo.Host
{
    using System;
    using System.Threading;
    using NLog;
    using MiriTo.Host.BusinessObjects;
    using MiriTo.Host.Dto;

    internal abstract class CommandDtoHandler : CommandDataHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CommandDtoHandler");

        /// <summary>
        /// Returning false stops Execute with a bare Failure reply, and no DTO is created.
        /// </summary>
        protected abstract bool GetArgs(Command cmd);

        /// <summary>
        /// Returning null also gives a bare Failure, and nothing is queued.
        /// </summary>
        protected abstract AbstractDto CreateDto();

        public override Command Execute(Command cmd)
        {
            if (!this.GetArgs(cmd))
            {
                return new Command2
                {
                    { FieldNames.Ack, FieldNames.Failure }
                };
            }

            AbstractDto dto = this.CreateDto();

            if (dto == null)
            {
                return new Command2
                {
                    { FieldNames.Ack, FieldNames.Failure }
                };
            }

            ThreadPool.QueueUserWorkItem(new WaitCallback(this.SendDto), dto);

            return new Command2
            {
                { FieldNames.Ack, FieldNames.Success },
                { FieldNames.TcpPort, TcpPort.ToString() }
            };
        }

        protected void SendDto(object obj)
        {
            AbstractDto dto = obj as AbstractDto;

            if (dto == null)
            {
                return;
            }

            // The whole DTO is buffered in memory before Send, and the buffer is disposed once
            // Send returns.
            using (var stream = new System.IO.MemoryStream())
            {
                dto.CopyTo(stream);
                this.Send(stream);
            }
        }
    }
}
