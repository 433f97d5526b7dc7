/*
 * Turns a stored probe row into a DetailDto. It loads the row's asset through the shared Database
 * and merges the asset's descriptive fields with the probe's own columns.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.Resources;
using MiriTo.Host.Dto;

namespace MiriTo.Host.DtoHelpers
{
	public static class DetailDtoHelper
	{
		public static DetailDto Create(TableProbe table)
		{
			var asset   = new Asset();
			Database.Instance.SelectAsset(table.id_asset, asset);

			// Stored numbers are cast straight to the enums without checks. Comment and the four
			// serial and version strings are copied as stored, and DetailDto.Write later requires
			// them to be non-null.
			return new DetailDto
			{
				Id            = table.id,
				AssetId       = table.id_asset,
				Equipment     = asset.Equipment,
				EquipType     = asset.EquipType,
				Location      = asset.Location,
				MfrName       = asset.MfrName,
				MfrModel      = asset.MfrModel,
				SamplingPoint = asset.SamplingPoint,
				Serial        = asset.Serial,
				MeasType      = (MeasType)table.measType,
				OilType       = (OilType)table.oilType,
				Timestamp     = table.date_time,
				Errors        = table.errors,
				Comment       = table.comment,
				AppSerial     = table.app_serial,
				AppVersion    = table.app_version,
				PgaSerial     = table.pga_serial,
				PgaVersion    = table.pga_version
			};
		}
	}
}
