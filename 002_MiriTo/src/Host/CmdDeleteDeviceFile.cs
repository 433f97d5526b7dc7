/*
 * Deletes the file named in FileName. It answers Success, or Failure with the exception message.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using MiriTo.Host.BusinessObjects;

    internal class CmdDeleteDeviceFile : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            try
            {
                // File.Delete does not throw for a file that does not exist, so a missing file
                // still answers Success. A null name throws and is reported as Failure.
                File.Delete(cmd.GetValueOrNull(FieldNames.FileName));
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
