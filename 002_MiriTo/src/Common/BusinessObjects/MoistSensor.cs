/*
 * Stores one moisture-sensor profile, a Name plus the two floats KWoil and ZWoil, under
 * cacheConfig keys of the form path.id.Name, path.id.KWoil and path.id.ZWoil, following the same
 * Init and Remove pattern as the other ConfList items.
 */
namespace MiriTo.Common.BusinessObjects
{
	internal static partial class AppConf
	{
		#region MoistSensor
		public class MoistSensor : ConfListItem
		{
			private string name;
			private string kw_oil;
			private string zw_oil;

			public MoistSensor()
			{

			}

			public MoistSensor(string path, int id, string name, float kw, float zw)
			{
				// Init first, so the setters have keys; AppConf seeds a profile named default with
				// kw 30 and zw 0.81 this way.
				Init(path, id);

				Name = name;
				KWoil = kw;
				ZWoil = zw;
			}

			public override bool Init(string path, int id)
			{
				Id = id;

				this.name = string.Format("{0}.{1}.{2}", path, id, "Name");
				this.kw_oil = string.Format("{0}.{1}.{2}", path, id, "KWoil");
				this.zw_oil = string.Format("{0}.{1}.{2}", path, id, "ZWoil");

				return !string.IsNullOrEmpty(Name);
			}

			public override void Remove()
			{
				cacheConfig.Remove(this.name);
				cacheConfig.Remove(this.kw_oil);
				cacheConfig.Remove(this.zw_oil);
			}


			public string Name
			{
				get { return cacheConfig.Get(this.name); }
				set { cacheConfig.Set(this.name, value); }
			}

			public float ZWoil
			{
				get { return cacheConfig.GetFloat(this.zw_oil, 0.0f); }
				set { cacheConfig.Set(this.zw_oil, value); }
			}

			public float KWoil
			{
				get { return cacheConfig.GetFloat(this.kw_oil, 0.0f); }
				set { cacheConfig.Set(this.kw_oil, value); }
			}
		}
		#endregion
	}
}
