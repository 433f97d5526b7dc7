/*
 * Copies a file to a new name within the device's own file system. It answers Success, or Failure
 * with the exception message. PCSync.StartedRNDIS is raised around the copy and lowered on both
 * paths.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using MiriTo.Host.BusinessObjects;
    using MiriTo.Shell.BusinessObjects;

    internal class CmdCopyFileOnDevice : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            string existingFileName = cmd.GetValueOrNull(FieldNames.ExistingFileName);
            string newFileName = cmd.GetValueOrNull(FieldNames.NewFileName);
            // A missing Overwrite field reads as "false". This conversion runs before the try
            // block, so text that Convert.ToBoolean rejects throws out of Execute instead of
            // producing a Failure reply.
            bool overwrite = Convert.ToBoolean(cmd.GetValueOrNull(FieldNames.Overwrite) ?? "false");

            try
            {
                PCSync.StartedRNDIS = true;
                File.Copy(existingFileName, newFileName, overwrite);
                PCSync.StartedRNDIS = false;

                return new Command
                {
                    { FieldNames.Ack, FieldNames.Success }
                };
            }
            catch (Exception ex)
            {
                // Lowering the flag here as well keeps a failed copy from leaving it set.
                PCSync.StartedRNDIS = false;
                
                return new Command
                {
                    { FieldNames.Ack, FieldNames.Failure },
                    { FieldNames.Msg, ex.Message }
                };
            }
        }
    }
}
