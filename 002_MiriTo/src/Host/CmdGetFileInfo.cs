/*
 * Reports a file's MD5, length and path. If the name is empty or no file exists, it returns
 * Failure with NoFileFound instead. CmdCopyFileFromDevice2 returns this reply after adding its own
 * TCP port.
 */
namespace MiriTo.Host
{
    using System.IO;
    using MiriTo.Common.Helpers;
    using MiriTo.Host.BusinessObjects;

    internal class CmdGetFileInfo : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            string fileName = cmd.GetValueOrNull(FieldNames.FileName);

            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return new Command2
                {
                    { FieldNames.Ack, FieldNames.Failure },
                    { FieldNames.Error, "Error|NoFileFound" }
                };
            }

            FileInfo fileInfo = new FileInfo(fileName);
            // The existence check above guards both this hash and the FileInfo length.
            string md5 = MD5Helper.GetMD5Hash(fileName);

            // FileName echoes the path that was checked, which for the copy command may be an
            // already mapped path.
            return new Command2
            {
                { FieldNames.Ack, FieldNames.Success },
                { FieldNames.MD5, md5 },
                { FieldNames.FileLength, fileInfo.Length.ToString() },
                { FieldNames.FileName, fileName }
            };
        }
    }
}
