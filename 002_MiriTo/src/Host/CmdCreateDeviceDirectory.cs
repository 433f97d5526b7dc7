/*
 * Creates the directory named in PathName, along with any missing parent directories. It answers
 * Success, or Failure with the exception message.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using MiriTo.Host.BusinessObjects;

    internal class CmdCreateDeviceDirectory : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            try
            {
                // A directory that already exists is not an error. A null path throws inside the
                // try and becomes a Failure reply.
                Directory.CreateDirectory(cmd.GetValueOrNull(FieldNames.PathName));
                return new Command
                {
                    { FieldNames.Ack, FieldNames.Success }
                };
            }
            catch (Exception ex)
            {
                return new Command
                {
                    { FieldNames.Ack, FieldNames.Failure },
                    { FieldNames.Msg, ex.Message }
                };
            }
        }
    }
}
