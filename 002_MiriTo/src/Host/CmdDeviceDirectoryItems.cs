/*
 * Lists the immediate subdirectories and files of PathName for the PC. A missing directory gives a
 * NoFileFound failure. Otherwise the reply holds Success followed by two numbered series of
 * fields: one for subdirectories and one for files.
 */
namespace MiriTo.Host
{
    using System;
    using System.IO;
    using MiriTo.Host.BusinessObjects;

    internal class CmdDeviceDirectoryItems : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            try
            {
                string pathName = cmd.GetValueOrNull(FieldNames.PathName);

                // Both a null path and a path that does not exist give the same NoFileFound error.
                if (pathName == null || !Directory.Exists(pathName))
                {
                    return new Command2
                    {
                        { FieldNames.Ack, FieldNames.Failure },
                        { FieldNames.Error, "Error|NoFileFound" }
                    };
                }

                // Only the top level is listed, with no recursion, in the order the file system
                // returns.
                string[] files = Directory.GetFiles(pathName);
                string[] subDirs = Directory.GetDirectories(pathName);

                Command ackCmd = new Command
                {
                    { FieldNames.Ack, FieldNames.Success }
                };

                // The paths go to the PC in the device's form, with backslashes also where this
                // host's file system joins them with '/'.
                int num = 0;

                // The pre-increment starts each key at 1. With two subdirectories, the keys are
                // the Directory field name followed by 1 and then by 2.
                foreach (string subDir in subDirs)
                {
                    ackCmd.Add(FieldNames.Directory + (++num), subDir.Replace('/', '\\'));
                }

                // The counter is reset here so the file series also starts at 1, independent of
                // how many directories were listed.
                num = 0;

                foreach (string file in files)
                {
                    ackCmd.Add(FieldNames.File + (++num), file.Replace('/', '\\'));
                }

                return ackCmd;
            }
            catch (Exception ex)
            {
                // Errors while listing, such as access being denied, are returned as Failure with
                // the exception message.
                return new Command
                {
                    { FieldNames.Ack, FieldNames.Failure },
                    { FieldNames.Msg, ex.Message }
                };
            }
        }
    }
}
