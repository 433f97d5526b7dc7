/*
 * Launches a program on the device, using FileName as the executable and CommandLine as its
 * arguments. It answers Success, or Failure with the exception message.
 */
namespace MiriTo.Host
{
    using System;
    using System.Diagnostics;
    using MiriTo.Host.BusinessObjects;

    internal class CmdCreateProcess : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            string fileName = cmd.GetValueOrNull(FieldNames.FileName);
            string commandLine = cmd.GetValueOrNull(FieldNames.CommandLine);

            try
            {
                // The started Process is neither kept nor awaited. Success means only that the
                // start call did not throw, not that the program ran or exited cleanly.
                Process.Start(new ProcessStartInfo
                {
                    FileName = fileName,
                    Arguments = commandLine
                });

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
