/*
 * Copies an Asset's descriptive fields into a new AssetDto; the Id comes from the argument, not
 * from the Asset.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Host.Dto;

namespace MiriTo.Host.DtoHelpers
{
	public static class AssetExtension
	{
		public static AssetDto CreateDto(this Asset asset, int id)
		{
			return new AssetDto
			{
				Id            = id,
				Equipment     = asset.Equipment,
				EquipType     = asset.EquipType,
				Location      = asset.Location,
				MfrName       = asset.MfrName,
				MfrModel      = asset.MfrModel,
				SamplingPoint = asset.SamplingPoint,
				Serial        = asset.Serial
			};
		}
	}
}
