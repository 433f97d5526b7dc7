/*
 * Keeps one named set of gas result limits, split into a Caution set and a Warning set, in
 * cacheConfig under keys such as ResultLimit.0.Caution.Hydrogen. Init builds the Name key and both
 * Set objects from the list path and id, then reports whether a Name is stored, which
 * ConfList.LoadItems uses to pick live ids. Each Set maps eight values, TDCG among them, to their
 * own keys. For any value with no stored entry it falls back to GasLimits.DefaultCaution or
 * GasLimits.DefaultWarning.
 */
namespace MiriTo.Common.BusinessObjects
{
	internal static partial class AppConf
	{
		#region ResultLimit
		public class ResultLimit : ConfListItem
		{
			private string name;

			public ResultLimit()
			{
			}

			public ResultLimit(string path, int id, string name)
			{
				// Init must come first: it creates Caution and Warning, which
				// ResultLimitList.CreateNew fills through a nested object initializer right after
				// this constructor returns.
				Init(path, id);
				Name = name;
			}

			public override bool Init(string path, int id)
			{
				Id = id;

				this.name = string.Format("{0}.{1}.{2}", path, id, "Name");
				Caution = new Set(path, id, "Caution");
				Warning = new Set(path, id, "Warning");

				return !string.IsNullOrEmpty(Name);
			}

			/// <summary>
			/// Clears Name and all eight keys of each Set, so a later Init for this id returns
			/// false.
			/// </summary>
			public override void Remove()
			{
				cacheConfig.Remove(this.name);

				Caution.Remove();
				Warning.Remove();
			}

			public string Name
			{
				get { return cacheConfig.Get(this.name); }
				set { cacheConfig.Set(this.name, value); }
			}

			public Set Caution { get; private set; }
			public Set Warning { get; private set; }


			public class Set
			{
				private readonly string hydrogen;
				private readonly string carbon_dioxide;
				private readonly string carbon_monoxide;
				private readonly string ethylene;
				private readonly string ethane;
				private readonly string methane;
				private readonly string acetylene;
				private readonly string tdcg;

				private readonly GasLimits defaults;

				public Set(string path, int id, string name)
				{
					// Any name other than Caution, Warning included, picks the warning defaults;
					// the comparison is exact and case-sensitive.
					this.defaults = name.Equals("Caution")	? GasLimits.DefaultCaution
															: GasLimits.DefaultWarning;

					this.hydrogen = string.Format("{0}.{1}.{2}.Hydrogen", path, id, name);
					this.carbon_dioxide = string.Format("{0}.{1}.{2}.CarbonDioxide", path, id, name);
					this.carbon_monoxide = string.Format("{0}.{1}.{2}.CarbonMonoxide", path, id, name);
					this.ethylene = string.Format("{0}.{1}.{2}.Ethylene", path, id, name);
					this.ethane = string.Format("{0}.{1}.{2}.Ethane", path, id, name);
					this.methane = string.Format("{0}.{1}.{2}.Methane", path, id, name);
					this.acetylene = string.Format("{0}.{1}.{2}.Acetylene", path, id, name);
					this.tdcg = string.Format("{0}.{1}.{2}.TDCG", path, id, name);
				}

				public void Remove()
				{
					cacheConfig.Remove(this.hydrogen);
					cacheConfig.Remove(this.carbon_dioxide);
					cacheConfig.Remove(this.carbon_monoxide);
					cacheConfig.Remove(this.ethylene);
					cacheConfig.Remove(this.ethane);
					cacheConfig.Remove(this.methane);
					cacheConfig.Remove(this.acetylene);
					cacheConfig.Remove(this.tdcg);
				}

				public int Count
				{
					// Fixed at 8 to match the index cases 0 to 7 of Get and Change.
					get { return 8; }
				}

				/// <summary>
				/// Returns a "snapshot" of this structure.
				/// </summary>
				public GasLimits Snap
				{
					// Builds a new GasLimits from the values read now, so later writes to this Set
					// do not alter a snapshot already taken.
					get
					{
						return new GasLimits
						{
							hydrogen = this.Hydrogen,
							carbon_dioxide = this.CarbonDioxide,
							carbon_monoxide = this.CarbonMonoxide,
							ethylene = this.Ethylene,
							ethane = this.Ethane,
							methane = this.Methane,
							acetylene = this.Acetylene,
							tdcg = this.TDCG
						};
					}
				}

				public float Get(int index)
				{
					// The index order is this Set's own: 0 Hydrogen, 1 CarbonDioxide through 7
					// TDCG, with no Water slot. ResultNorm.Set puts Water at 1, so indices from
					// one do not fit the other. An index outside 0 to 7 returns 0.
					switch (index)
					{
						case 0: return this.Hydrogen;
						case 1: return this.CarbonDioxide;
						case 2: return this.CarbonMonoxide;
						case 3: return this.Ethylene;
						case 4: return this.Ethane;
						case 5: return this.Methane;
						case 6: return this.Acetylene;
						case 7: return this.TDCG;
					}
					return 0.0f;
				}

				public void Change(int index, float val)
				{
					// Uses the same index order as Get; an index outside 0 to 7 changes nothing.
					switch (index)
					{
						case 0: this.Hydrogen = val; break;
						case 1: this.CarbonDioxide = val; break;
						case 2: this.CarbonMonoxide = val; break;
						case 3: this.Ethylene = val; break;
						case 4: this.Ethane = val; break;
						case 5: this.Methane = val; break;
						case 6: this.Acetylene = val; break;
						case 7: this.TDCG = val; break;
					}
				}


				public float Hydrogen
				{
					// Each getter falls back to the matching field of the defaults chosen in the
					// constructor, for example Caution.Hydrogen reads
					// GasLimits.DefaultCaution.hydrogen until a value is set.
					get { return cacheConfig.GetFloat(this.hydrogen, this.defaults.hydrogen); }
					set { cacheConfig.Set(this.hydrogen, value); }
				}
				public float CarbonDioxide
				{
					get { return cacheConfig.GetFloat(this.carbon_dioxide, this.defaults.carbon_dioxide); }
					set { cacheConfig.Set(this.carbon_dioxide, value); }
				}
				public float CarbonMonoxide
				{
					get { return cacheConfig.GetFloat(this.carbon_monoxide, this.defaults.carbon_monoxide); }
					set { cacheConfig.Set(this.carbon_monoxide, value); }
				}
				public float Ethylene
				{
					get { return cacheConfig.GetFloat(this.ethylene, this.defaults.ethylene); }
					set { cacheConfig.Set(this.ethylene, value); }
				}
				public float Ethane
				{
					get { return cacheConfig.GetFloat(this.ethane, this.defaults.ethane); }
					set { cacheConfig.Set(this.ethane, value); }
				}
				public float Methane
				{
					get { return cacheConfig.GetFloat(this.methane, this.defaults.methane); }
					set { cacheConfig.Set(this.methane, value); }
				}
				public float Acetylene
				{
					get { return cacheConfig.GetFloat(this.acetylene, this.defaults.acetylene); }
					set { cacheConfig.Set(this.acetylene, value); }
				}
				public float TDCG
				{
					get { return cacheConfig.GetFloat(this.tdcg, this.defaults.tdcg); }
					set { cacheConfig.Set(this.tdcg, value); }
				}
			}
		}
		#endregion
	}
}
