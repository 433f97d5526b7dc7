/*
 * Returns a single probe, looked up by Id through ProbeDtoHelper, in raw or regular form depending
 * on the ProbeRaw flag.
 */
using System;
using NLog;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.DtoHelpers;

namespace MiriTo.Host
{
    internal class CmdProbeById2 : CommandDtoHandler
    {
        static Logger logger = LogManager.GetLogger("CmdProbeById2");

        int id;
        bool raw;

        /// <summary>
        /// Id is required and the method returns false without it; ProbeRaw reads its default when
        /// absent.
        /// </summary>
        protected override bool GetArgs(Command cmd)
        {
            id = cmd.GetIntOrDefault("Id");
            raw = cmd.GetBoolOrDefault("ProbeRaw");

            return cmd.ContainsKey("Id");
        }

        protected override Dto.AbstractDto CreateDto()
        {
            try
            {
                if (raw)
                {
                    return ProbeDtoHelper.CreateRawDtoById(id);
                }

                return ProbeDtoHelper.CreateDtoById(id);
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and CreateDto returns null.
                logger.Error($"CmdProbeById2|CreateDto|Exception|{ex.Message}");
                logger.Error($"CmdProbeById2|CreateDto|Exception|{ex.StackTrace}");
            }

            return null;
        }
    }
}
