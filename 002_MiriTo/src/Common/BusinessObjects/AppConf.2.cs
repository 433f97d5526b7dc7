using System;

namespace MiriTo.Common.BusinessObjects
{
	internal static partial class AppConf
	{
		#region ResultNorms
		/// <summary>
		/// A result norm for one oil type, with Gain and Offset gas sets and a LimitsId that points
		/// at an ErrorLimits item.
		/// </summary>
		public class ResultNorm : ConfListItem
		{
			private string name;
			private string type;

			private string limits;

			public ResultNorm()
			{
			}

			public ResultNorm(string path, int id, string name, OilType type)
			{
				Init(path, id);

				Name = name;
				OilType = type;
			}

			public override bool Init(string path, int id)
			{
				Id = id;

				this.name = string.Format("{0}.{1}.{2}", path, id, "Name");
				this.type = string.Format("{0}.{1}.{2}", path, id, "OilType");

				// The LimitsId key is built here, but Remove does not delete it.
				this.limits = string.Format("{0}.{1}.{2}", path, id, "LimitsId");

				Gain = new Set(path, id, "Gain");
				Offset = new Set(path, id, "Offset");

				// An item is valid only while its Name key is present.
				return !string.IsNullOrEmpty(Name);
			}

			public override void Remove()
			{
				cacheConfig.Remove(this.name);
				cacheConfig.Remove(this.type);

				Gain.Remove();
				Offset.Remove();
			}

			public string Name
			{
				get { return cacheConfig.Get(this.name); }
				set { cacheConfig.Set(this.name, value); }
			}

			public OilType OilType
			{
				// Parsing is case-sensitive. A stored text that is missing or is not an OilType
				// name throws.
				get { return (OilType)Enum.Parse(typeof(OilType), cacheConfig.Get(this.type), false); }
				set { cacheConfig.Set(this.type, value.ToString()); }
			}

			public int LimitsId
			{
				// An unset LimitsId reads as 0, which is the Id of the first ErrorLimits entry
				// ever created.
				get { return cacheConfig.GetInt(this.limits, 0); }
				set { cacheConfig.Set(this.limits, value); }
			}

			public Set Gain { get; private set; }
			public Set Offset { get; private set; }


			/// <summary>
			/// The norm gas set includes water and has no TDCG, unlike the result limit set, so its
			/// indexes are not interchangeable with ResultLimit.Set.
			/// </summary>
			public class Set
			{
				private readonly string hydrogen;
				private readonly string water;
				private readonly string carbon_dioxide;
				private readonly string carbon_monoxide;
				private readonly string ethylene;
				private readonly string ethane;
				private readonly string methane;
				private readonly string acetylene;

				public Set(string path, int id, string name)
				{
					this.hydrogen = string.Format("{0}.{1}.{2}.Hydrogen", path, id, name);
					this.water = string.Format("{0}.{1}.{2}.Water", path, id, name);
					this.carbon_dioxide = string.Format("{0}.{1}.{2}.CarbonDioxide", path, id, name);
					this.carbon_monoxide = string.Format("{0}.{1}.{2}.CarbonMonoxide", path, id, name);
					this.ethylene = string.Format("{0}.{1}.{2}.Ethylene", path, id, name);
					this.ethane = string.Format("{0}.{1}.{2}.Ethane", path, id, name);
					this.methane = string.Format("{0}.{1}.{2}.Methane", path, id, name);
					this.acetylene = string.Format("{0}.{1}.{2}.Acetylene", path, id, name);
				}

				/// <summary>
				/// Overwrites all eight stored values from the given structure.
				/// </summary>
				public void Init(GasNorm data)
				{
					this.Hydrogen = data.hydrogen;
					this.Water = data.water;
					this.CarbonDioxide = data.carbon_dioxide;
					this.CarbonMonoxide = data.carbon_monoxide;
					this.Ethylene = data.ethylene;
					this.Ethane = data.ethane;
					this.Methane = data.methane;
					this.Acetylene = data.acetylene;
				}

				public void Remove()
				{
					cacheConfig.Remove(this.hydrogen);
					cacheConfig.Remove(this.water);
					cacheConfig.Remove(this.carbon_dioxide);
					cacheConfig.Remove(this.carbon_monoxide);
					cacheConfig.Remove(this.ethylene);
					cacheConfig.Remove(this.ethane);
					cacheConfig.Remove(this.methane);
					cacheConfig.Remove(this.acetylene);
				}

				/// <summary>
				/// Returns a "snapshot" of this structure.
				/// </summary>
				public GasNorm Snap
				{
					get
					{
						return new GasNorm
						{
							hydrogen = this.Hydrogen,
							water = this.Water,
							carbon_dioxide = this.CarbonDioxide,
							carbon_monoxide = this.CarbonMonoxide,
							ethylene = this.Ethylene,
							ethane = this.Ethane,
							methane = this.Methane,
							acetylene = this.Acetylene
						};
					}
				}

				/// <summary>
				/// Index order is hydrogen, water, CO2, CO, ethylene, ethane, methane, acetylene.
				/// Water at index 1 shifts every later gas compared with ResultLimit.Set.
				/// Out-of-range indexes return 0.
				/// </summary>
				public float Get(int index)
				{
					switch (index)
					{
						case 0: return this.Hydrogen;
						case 1: return this.Water;
						case 2: return this.CarbonDioxide;
						case 3: return this.CarbonMonoxide;
						case 4: return this.Ethylene;
						case 5: return this.Ethane;
						case 6: return this.Methane;
						case 7: return this.Acetylene;
					}
					return 0.0f;
				}

				/// <summary>
				/// Uses the same index order as Get. An index outside 0 to 7 changes nothing.
				/// </summary>
				public void Change(int index, float val)
				{
					switch (index)
					{
						case 0: this.Hydrogen = val; break;
						case 1: this.Water = val; break;
						case 2: this.CarbonDioxide = val; break;
						case 3: this.CarbonMonoxide = val; break;
						case 4: this.Ethylene = val; break;
						case 5: this.Ethane = val; break;
						case 6: this.Methane = val; break;
						case 7: this.Acetylene = val; break;
					}
				}


				public float Hydrogen
				{
					// Unset norm values read as 0, so a norm with no stored gain gives a gain of
					// 0, not 1.
					get { return cacheConfig.GetFloat(this.hydrogen, 0.0f); }
					set { cacheConfig.Set(this.hydrogen, value); }
				}
				public float Water
				{
					get { return cacheConfig.GetFloat(this.water, 0.0f); }
					set { cacheConfig.Set(this.water, value); }
				}
				public float CarbonDioxide
				{
					get { return cacheConfig.GetFloat(this.carbon_dioxide, 0.0f); }
					set { cacheConfig.Set(this.carbon_dioxide, value); }
				}
				public float CarbonMonoxide
				{
					get { return cacheConfig.GetFloat(this.carbon_monoxide, 0.0f); }
					set { cacheConfig.Set(this.carbon_monoxide, value); }
				}
				public float Ethylene
				{
					get { return cacheConfig.GetFloat(this.ethylene, 0.0f); }
					set { cacheConfig.Set(this.ethylene, value); }
				}
				public float Ethane
				{
					get { return cacheConfig.GetFloat(this.ethane, 0.0f); }
					set { cacheConfig.Set(this.ethane, value); }
				}
				public float Methane
				{
					get { return cacheConfig.GetFloat(this.methane, 0.0f); }
					set { cacheConfig.Set(this.methane, value); }
				}
				public float Acetylene
				{
					get { return cacheConfig.GetFloat(this.acetylene, 0.0f); }
					set { cacheConfig.Set(this.acetylene, value); }
				}
			}
		}
		#endregion
	}
}
