/*
 * Deletes the directory named in PathName. It answers Success, or Failure with the exception
 * message.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using MiriTo.Host.BusinessObjects;

    internal class CmdDeleteDeviceDirectory : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            try
            {
                // When Recurse is absent it reads as false, and deleting a non-empty directory
                // then throws and is reported as Failure. When Recurse is true, the contents are
                // removed too. Text that cannot be parsed as a bool also lands in the catch.
                Directory.Delete(
                    cmd.GetValueOrNull(FieldNames.PathName), Convert.ToBoolean(cmd.GetValueOrNull(FieldNames.Recurse) ?? "false"));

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
