/*
 * Builds an AssetDto from the shared Database instance. It first finds an asset row by position,
 * by id, or from a row already in hand, then loads that row's details into a new Asset and maps it
 * with CreateDto.
 */
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.Host.Dto;

namespace MiriTo.Host.DtoHelpers
{
	public static class AssetDtoHelper
	{
		public static AssetDto CreateDtoByIndex(int index)
		{
			var db = Database.Instance;
			// The index is a position in db.Assets' enumeration order, not an asset id.
			var table_asset = db.Assets.ElementAt(index);
			var asset = new Asset();
			db.SelectAsset(table_asset.id, asset);
			return asset.CreateDto(table_asset.id);
		}

		public static AssetDto CreateDtoById(int id)
		{
			var db = Database.Instance;
			var table_asset = db.Assets.Find(id);
			var asset = new Asset();
			db.SelectAsset(table_asset.id, asset);
			return asset.CreateDto(table_asset.id);
		}
		
		public static AssetDto CreateDto(TableAsset table)
		{
			var db = Database.Instance;
			var asset = new Asset();
			db.SelectAsset(table.id, asset);
			return asset.CreateDto(table.id);
		}
	}
}
