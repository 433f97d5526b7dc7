/*
 * Answers a command for one page of assets: GetArgs copies the Id and PageSize arguments into
 * fields, and CreateDto reads them to query the store and map each returned row to an AssetDto.
 * Any exception during the query or mapping is logged and gives a null result instead of a DTO.
 */
using System;
using System.Linq;
using NLog;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.DAL.BusinessObjects;

namespace MiriTo.Host
{
    internal class CmdAssetPage : CommandDtoHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CmdAssetPage");

        /// <summary>
        /// Id of the page to fetch, read by CreateDto.
        /// </summary>
        private int id;
        private int limit;

		protected override bool GetArgs(Command cmd) 
        {
            id = cmd.GetIntOrDefault("Id");
            limit = cmd.GetIntOrDefault("PageSize");

            // Only the presence of Id decides the result; PageSize is optional.
            return cmd.ContainsKey("Id");
        }

		protected override AbstractDto CreateDto() 
        {
			try 
            {
                // A PageSize of zero or less becomes 100, so a size of 0 asks for 100 rows while
                // 25 asks for 25.
                AssetDto[] assets = Database.Instance.Store
                    .SelectAssetPageDto(id, limit > 0 ? limit : 100)
                    .Select(x => new AssetDto
                        {
                            Id = x.Id,
                            Equipment = x.Equipment,
                            EquipType = x.EquipType,
                            Location = x.Location,
                            MfrModel = x.MfrModel,
                            MfrName = x.MfrName,
                            SamplingPoint = x.SamplingPoint,
                            Serial = x.Serial
                        })
                    .ToArray();

                return new AssetPageDto 
                {
                    Items = assets
                };
            }
            catch (Exception ex) 
            {
                logger.Error(String.Format("CmdProbeAssetPage|CreateDto|Exception|{0}", ex.Message));
                logger.Error(String.Format("CmdProbeAssetPage|CreateDto|Exception|{0}", ex.StackTrace));
            }

            return null;
        }
    }
}
