/*
 * Builds one DTO with the full asset list and the location, equipment, sampling point, serial,
 * manufacturer name and manufacturer model lists, each copied into an array from the shared
 * Database instance. It needs no arguments, and an exception while reading is logged and gives
 * null.
 */
using System;
using System.Linq;
using NLog;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.DAL.BusinessObjects;

namespace MiriTo.Host
{
    internal class CmdAssetTable : CommandDtoHandler
    {
        private static readonly Logger logger = LogManager.GetLogger("CmdAssetTable");

		protected override bool GetArgs(Command cmd) 
        {
            // No command arguments are read, so every command is accepted.
            return true;
        }

		protected override AbstractDto CreateDto() 
        {
			try 
            {
                // The instance is fetched once and reused for all seven lists.
                Database database = Database.Instance;

                return new AssetTableDto
                           {
                               Asset = database.Assets.Items.ToArray(),
                               Location = database.Location.Items.ToArray(),
                               Equipment = database.Equipment.Items.ToArray(),
                               SampPoint = database.SampPoint.Items.ToArray(),
                               Serial = database.Serial.Items.ToArray(),
                               MfrName = database.Mfr.MfrName.Items.ToArray(),
                               MfrModel = database.Mfr.MfrModelItems.ToArray()
                           };
            }
            catch (Exception ex) 
            {
                // Message and stack trace go out as two separate entries, then control falls
                // through to return null.
                logger.Error(String.Format("CmdAssetTable|CreateDto|Exception|{0}", ex.Message));
                logger.Error(String.Format("CmdAssetTable|CreateDto|Exception|{0}", ex.StackTrace));
            }

            return null;
        }
	}
}
