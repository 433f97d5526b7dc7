/*
 * Reports the state of an import whose id was issued by CmdImportDto, turning the
 * TcpHost.DtoStatus entry into Ack text.
 */
using System;
using MiriTo.Host.BusinessObjects;

namespace MiriTo.Host
{
    internal class CmdStatusDto : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            int id = cmd.GetIntOrDefault("Id");

            // An unknown id, including the default value read when Id is absent, answers "None".
            if (!TcpHost.DtoStatus.ContainsKey(id))
            {
                return new Command { {"Ack", "None"} };
            }

            // Any state not listed in the switch also answers "None".
            string ack = "None";

            switch (TcpHost.DtoStatus[id])
            {
                case TcpHost.DtoState.Success: ack = "Success"; break;
                case TcpHost.DtoState.Failure: ack = "Failure"; break;
                case TcpHost.DtoState.Progress: ack = "Progress"; break;
            }

            return new Command { {"Ack", ack} };
        }
    }
}
