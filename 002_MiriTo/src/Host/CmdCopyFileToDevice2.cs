/*
 * Receives a file from the PC. It first checks the target name against the overwrite rule and
 * clears any old file when overwriting is allowed. It then answers Success with a TCP port and
 * queues ReceiveFile on a pool thread, which writes the incoming data-channel stream into the
 * file. Errors that happen after the reply are only logged.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using System.Threading;
    using NLog;
    using MiriTo.Host.BusinessObjects;

    internal class CmdCopyFileToDevice2 : CommandDataHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CmdCopyFileToDevice2");

        public override Command Execute(Command cmd)
        {
            string fileName = cmd.GetValueOrNull(FieldNames.FileName);
            bool overwrite = cmd.GetBoolOrDefault(FieldNames.Overwrite);

            // Two cases are refused: a null or empty name, and an existing file when overwrite is
            // false. Both return the same "NoFileFound" error text.
            if (string.IsNullOrEmpty(fileName) || (File.Exists(fileName) && !overwrite))
            {
                return new Command2
                {
                    { FieldNames.Ack, FieldNames.Failure },
                    { FieldNames.Error, "Error|NoFileFound" }
                };
            }

            // The old file is removed before writing because File.OpenWrite does not truncate.
            // Without this, the tail of a longer old file would stay behind the new bytes.
            // File.Delete does not throw when the file is absent.
            if (overwrite)
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    return new Command2
                    {
                        { FieldNames.Ack, FieldNames.Failure },
                        { FieldNames.Msg, ex.Message }
                    };
                }
            }

            // The reply carrying the port is built only after the work item is queued.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.ReceiveFile), fileName);

            return new Command2
            {
                { FieldNames.Ack, FieldNames.Success },
                { FieldNames.TcpPort, TcpPort.ToString() }
            };
        }

        private void ReceiveFile(object obj)
        {
            string fileName = obj as string;

            if (fileName == null)
            {
                return;
            }

            try
            {
                // OpenWrite creates the file when it does not exist.
                using (Stream stream = File.OpenWrite(fileName))
                {
                    this.Receive(stream);
                }
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("CmdCopyFileToDevice2|ReceiveFile|Exception|{0}", ex.Message));
                logger.Error(string.Format("CmdCopyFileToDevice2|ReceiveFile|Exception|{0}", ex.StackTrace));
            }
        }
    }
}
