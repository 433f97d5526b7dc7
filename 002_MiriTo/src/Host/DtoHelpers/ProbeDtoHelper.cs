/*
 * Assembles probe DTOs from the shared Database. CreateDtoById loads the probe row, its asset and
 * its result points, lets ResultData compute concentrations and totals from those points, and
 * returns the details with a fixed list of result values. CreateRawDtoById copies every stored
 * point of the probe unchanged.
 */
using System.Linq;
using MiriTo.Common.BusinessObjects;
using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Entities;
using MiriTo.Resources;
using MiriTo.Host.Dto;

namespace MiriTo.Host.DtoHelpers
{
	public static class ProbeDtoHelper
	{
		/// <summary>
		/// Uses Probe and Asset to fill in as much information as possible
		/// </summary>
		public static ProbeDto CreateDtoById(int id)
		{
			var db = Database.Instance;
			var asset   = new Asset();
			var table = db.Store.ProbeSelect(id);
			db.SelectAsset(table.id_asset, asset);
			// Only points under PointPath.RES are selected; FromPoints fills the conc, tdcg, tdh,
			// shl and relat_sat fields read below.
			var points = db.SelectPoints(table.id, PointPath.RES);
			
			var results = new ResultData();
			results.FromPoints(points);
			
			return new ProbeDto
			{
				Details = DetailDtoHelper.Create(table),
				Points = new []
				{
					new PointResDto
					{
						// Twelve entries follow in fixed order: eight gases with a name and an
						// abbreviation, then tdcg, tdh, shl and relative saturation. Those last
						// four have an empty Abbr rather than null, so PointDto.Write can emit
						// them.
						Name = Res.GasNameHydrogen,
						Abbr = R.GasAbbrHydrogen,
						Value = results.conc.hydrogen
					},
					new PointResDto
					{
						Name = Res.GasNameWater,
						Abbr = R.GasAbbrWater,
						Value = results.conc.water
					},
					new PointResDto
					{
						Name = Res.GasNameCarbonDioxide,
						Abbr = R.GasAbbrCarbonDioxide,
						Value = results.conc.carbon_dioxide
					},
					new PointResDto
					{
						Name = Res.GasNameCarbonMonoxide,
						Abbr = R.GasAbbrCarbonMonoxide,
						Value = results.conc.carbon_monoxide
					},
					new PointResDto
					{
						Name = Res.GasNameEthylene,
						Abbr = R.GasAbbrEthylene,
						Value = results.conc.ethylene
					},
					new PointResDto
					{
						Name = Res.GasNameEthane,
						Abbr = R.GasAbbrEthane,
						Value = results.conc.ethane
					},
					new PointResDto
					{
						Name = Res.GasNameMethane,
						Abbr = R.GasAbbrMethane,
						Value = results.conc.methane
					},
					new PointResDto
					{
						Name = Res.GasNameAcetylene,
						Abbr = R.GasAbbrAcetylene,
						Value = results.conc.acetylene
					},
					new PointResDto
					{
						Name = Res.GasNameTdcg,
						Abbr = string.Empty,
						Value = results.tdcg
					},
					new PointResDto
					{
						Name = Res.GasNameTdh,
						Abbr = string.Empty,
						Value = results.tdh
					},
					new PointResDto
					{
						Name = Res.GasNameShl,
						Abbr = string.Empty,
						Value = results.shl
					},
					new PointResDto
					{
						Name = Res.RelatSat,
						Abbr = string.Empty,
						Value = results.relat_sat
					}
				}
			};
		}

		public static ProbeRawPointsDto CreateRawDtoById(int id)
		{
			var db = Database.Instance;
			// ToArray runs the query once, so Length and the indexing below work on one fixed
			// snapshot; the DTO keeps the requested id even when no points come back.
			var table_points = db.Store.SelectPoints(id).ToArray();

			var dto = new ProbeRawPointsDto
			{
				Id = id,
				Points = new PointDto[table_points.Length]
			};

			for (var i = 0; i < table_points.Length; i++)
			{
				dto.Points[i] = new PointDto
				{
					Name  = table_points[i].name,
					Path  = table_points[i].path,
					Value = table_points[i].value
				};
			}
			
			return dto;
		}
	}
}
