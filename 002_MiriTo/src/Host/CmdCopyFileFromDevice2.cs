/*
 * Serves a request to copy a file off the device. Three fixed short names are first mapped to
 * configured paths, and the mapped path is written back into the request. CmdGetFileInfo then
 * checks the file and supplies its details. On success the reply gains a TCP port, and SendFile is
 * queued on a pool thread to stream the file. The reply is returned without waiting for that
 * transfer.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using System.Threading;
    using NLog;
    using MiriTo.Common;
    using MiriTo.Host.BusinessObjects;

    internal class CmdCopyFileFromDevice2 : CommandDataHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CmdCopyFileFromDevice2");

        public override Command Execute(Command cmd)
        {
            string fileName = cmd.GetValueOrNull(FieldNames.FileName);

            // Only these three exact names are rewritten. Any other name, including null, passes
            // through unchanged. Storing the mapped path in cmd makes CmdGetFileInfo check and
            // report the real path.
            switch (fileName)
            {
                case "\\pga.csv.zip":
                    fileName = FlashFx.PgaCsvZipPath;
                    cmd[FieldNames.FileName] = fileName;
                    break;
                case "\\pga.txt.zip":
                    fileName = FlashFx.PgaTxtZipPath;
                    cmd[FieldNames.FileName] = fileName;
                    break;
                case "\\backup.zip":
                    fileName = FlashFx.BackupZipPath;
                    cmd[FieldNames.FileName] = fileName;
                    break;
            }

            Command ackCmd = new CmdGetFileInfo().Execute(cmd);

            if (ackCmd.IsSuccess)
            {
                ackCmd.Add(FieldNames.TcpPort, TcpPort.ToString());
                // The same mapped path goes to the pool thread as state, so the file that is sent
                // is the file whose info was returned.
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.SendFile), fileName);
            }

            return ackCmd;
        }

        private void SendFile(object obj)
        {
            string fileName = obj as string;

            if (fileName == null)
            {
                return;
            }

            try
            {
                using (Stream stream = File.OpenRead(fileName))
                {
                    this.Send(stream);
                }
            }
            catch (Exception ex)
            {
                // The reply has already gone back, so a failure to open or send can only be
                // logged.
                logger.Error(string.Format("CmdCopyFileFromDevice2|SendFile|Exception|{0}", ex.Message));
                logger.Error(string.Format("CmdCopyFileFromDevice2|SendFile|Exception|{0}", ex.StackTrace));
            }
        }
    }
}
