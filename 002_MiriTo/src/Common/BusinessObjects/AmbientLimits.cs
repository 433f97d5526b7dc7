/*
 * Stores one named set of ambient and error limits in the shared cacheConfig store, one key per
 * limit. Init turns a list path and an id into keys of the form path.id.NAME and reports whether a
 * Name is stored. ConfList.LoadItems relies on that result to decide which ids from 0 to MaxId-1
 * become entries. The object keeps only keys, never values, so each property reads or writes the
 * store directly on every access. AmbientLimitsList builds the Standard, India and Japan entries
 * from this class and overrides a few upper limits on the last two.
 */
using System;

namespace MiriTo.Common.BusinessObjects
{
	internal static partial class AppConf
	{
		#region AmbientLimits
		/// <summary>
		/// Keeps a public parameterless constructor because ConfList&lt;T&gt; requires new() and
		/// LoadItems creates each item that way before calling Init on it.
		/// </summary>
		public class AmbientLimits : ConfListItem
		{
			/// <summary>
			/// Each string field below holds a cacheConfig key built by Init, not the limit itself;
			/// until Init runs they are null, and every property would pass a null key to the
			/// store.
			/// </summary>
			private string name;
			private string type;

			private string readonly_;

			private string h2_lowerlimit_t0;
			private string h2_upperlimit_t0;

			private string h2o_lowerlimit_t0;
			private string h2o_upperlimit_t0;

			private string h2o_sat_limit;
			private string h2o_good_upperlimit;

			private string co2_lowerlimit_t0;
			private string co2_upperlimit_t0;

			private string co_lowerlimit_t0;
			private string co_upperlimit_t0;

			private string c2h4_lowerlimit_t0;
			private string c2h4_upperlimit_t0;

			private string c2h6_lowerlimit_t0;
			private string c2h6_upperlimit_t0;

			private string ch4_lowerlimit_t0;
			private string ch4_upperlimit_t0;

			private string c2h2_lowerlimit_t0;
			private string c2h2_upperlimit_t0;

			private string vapor_lowerlimit_t0;
			private string vapor_upperlimit_t0;
			/// <summary>
			/// The vapor limits have a _T6 variant only for the upper bound; there is no lower _T6
			/// key.
			/// </summary>
			private string vapor_upperlimit_t6;

			private string pki_lowerlimit;
			private string pki_upperlimit;

			private string pkraw_lowerlimit;
			private string pkraw_upperlimit;

			private string filter_blocklimit;
			private string filter_unknownlimit;

			private string oiltemp_lowerlimit;

			private string tki_lowerlimit;
			private string tki_upperlimit;

			private string tmi_lowerlimit;
			private string tmi_upperlimit;

			private string twu_lowerlimit;
			private string twu_upperlimit;

			private string irloop_lowerlimit;
			private string irloop_upperlimit;

			private string chperr_lowerlimit;
			private string chperr_upperlimit;

			private string supvolt_lowerlimit;
			private string supvolt_upperlimit;

			private string sf6_strong_ethy;
			private string sf6_strong_factch4;
			private string sf6_strong_factoil;
			private string sf6_strong_minstep_oil;
			private string sf6_strong_minrate_ethy;

			private string sf6_weak_ethy;
			private string sf6_weak_ch4;
			private string sf6_weak_minstep_oil;

			private string pga_microphone_limit;


			/// <summary>
			/// Leaves every key null; used through new T() in ConfList.LoadItems, which calls Init
			/// straight afterwards.
			/// </summary>
			public AmbientLimits()
			{

			}

			/// <summary>
			/// Chains to the full constructor with Readonly false, so the entry is created as
			/// editable.
			/// </summary>
			public AmbientLimits(string path, int id, string name, OilType type)
				: this (path, id, name, type, false)
			{
			}

			/// <summary>
			/// AmbientLimitsList passes a fresh MaxId value as id, and true for the predefined
			/// Standard, India and Japan entries.
			/// </summary>
			public AmbientLimits(string path, int id, string name, OilType type, bool @readonly)
			{
				// Must run before the setters below, since Name, OilType and Readonly write to
				// keys that only Init creates; writing Name is also what lets a later Init for
				// this id return true, so the entry survives a reload.
				Init(path, id);

				Name = name;
				OilType = type;

				Readonly = @readonly;
			}

			/// <summary>
			/// Sets Id and derives every key from path and id, for example path ErrorLimits and id
			/// 2 give ErrorLimits.2.Name and ErrorLimits.2.H2_UPPERLIMIT_T0. Nothing is written to
			/// the store here, so calling it for an id with no data leaves the store unchanged.
			/// </summary>
			public override bool Init(string path, int id)
			{
				Id = id;

				this.name = string.Format("{0}.{1}.{2}", path, id, "Name");
				this.type = string.Format("{0}.{1}.{2}", path, id, "OilType");

				this.readonly_ = string.Format("{0}.{1}.{2}", path, id, "Readonly");

				this.h2_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "H2_LOWERLIMIT_T0");
				this.h2_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "H2_UPPERLIMIT_T0");

				this.h2o_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "H2O_LOWERLIMIT_T0");
				this.h2o_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "H2O_UPPERLIMIT_T0");

				this.h2o_sat_limit = string.Format("{0}.{1}.{2}", path, id, "H2O_SAT_LIMIT");
				this.h2o_good_upperlimit = string.Format("{0}.{1}.{2}", path, id, "H2O_GOOD_UPPERLIMIT");

				this.co2_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "CO2_LOWERLIMIT_T0");
				this.co2_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "CO2_UPPERLIMIT_T0");

				this.co_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "CO_LOWERLIMIT_T0");
				this.co_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "CO_UPPERLIMIT_T0");

				this.c2h4_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "C2H4_LOWERLIMIT_T0");
				this.c2h4_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "C2H4_UPPERLIMIT_T0");

				this.c2h6_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "C2H6_LOWERLIMIT_T0");
				this.c2h6_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "C2H6_UPPERLIMIT_T0");

				this.ch4_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "CH4_LOWERLIMIT_T0");
				this.ch4_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "CH4_UPPERLIMIT_T0");

				this.c2h2_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "C2H2_LOWERLIMIT_T0");
				this.c2h2_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "C2H2_UPPERLIMIT_T0");

				this.vapor_lowerlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "VAPOR_LOWERLIMIT_T0");
				this.vapor_upperlimit_t0 = string.Format("{0}.{1}.{2}", path, id, "VAPOR_UPPERLIMIT_T0");
				this.vapor_upperlimit_t6 = string.Format("{0}.{1}.{2}", path, id, "VAPOR_UPPERLIMIT_T6");

				this.pki_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "PKI_LOWERLIMIT");
				this.pki_upperlimit = string.Format("{0}.{1}.{2}", path, id, "PKI_UPPERLIMIT");

				this.pkraw_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "PKRAW_LOWERLIMIT");
				this.pkraw_upperlimit = string.Format("{0}.{1}.{2}", path, id, "PKRAW_UPPERLIMIT");

				this.filter_blocklimit = string.Format("{0}.{1}.{2}", path, id, "FILTER_BLOCKLIMIT");
				this.filter_unknownlimit = string.Format("{0}.{1}.{2}", path, id, "FILTER_UNKNOWNLIMIT");

				this.oiltemp_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "OILTEMP_LOWERLIMIT");

				this.tki_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "TKI_LOWERLIMIT");
				this.tki_upperlimit = string.Format("{0}.{1}.{2}", path, id, "TKI_UPPERLIMIT");

				this.tmi_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "TMI_LOWERLIMIT");
				this.tmi_upperlimit = string.Format("{0}.{1}.{2}", path, id, "TMI_UPPERLIMIT");

				this.twu_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "TWU_LOWERLIMIT");
				this.twu_upperlimit = string.Format("{0}.{1}.{2}", path, id, "TWU_UPPERLIMIT");

				this.irloop_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "IRLOOP_LOWERLIMIT");
				this.irloop_upperlimit = string.Format("{0}.{1}.{2}", path, id, "IRLOOP_UPPERLIMIT");

				this.chperr_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "CHPERR_LOWERLIMIT");
				this.chperr_upperlimit = string.Format("{0}.{1}.{2}", path, id, "CHPERR_UPPERLIMIT");

				this.supvolt_lowerlimit = string.Format("{0}.{1}.{2}", path, id, "SUPVOLT_LOWERLIMIT");
				this.supvolt_upperlimit = string.Format("{0}.{1}.{2}", path, id, "SUPVOLT_UPPERLIMIT");

				this.sf6_strong_ethy = string.Format("{0}.{1}.{2}", path, id, "SF6_STRONG_ETHY");
				this.sf6_strong_factch4 = string.Format("{0}.{1}.{2}", path, id, "SF6_STRONG_FACTCH4");
				this.sf6_strong_factoil = string.Format("{0}.{1}.{2}", path, id, "SF6_STRONG_FACTOIL");
				this.sf6_strong_minstep_oil = string.Format("{0}.{1}.{2}", path, id, "SF6_STRONG_MINSTEP_OIL");
				this.sf6_strong_minrate_ethy = string.Format("{0}.{1}.{2}", path, id, "SF6_STRONG_MINRATE_ETHY");

				this.sf6_weak_ethy = string.Format("{0}.{1}.{2}", path, id, "SF6_WEAK_ETHY");
				this.sf6_weak_ch4 = string.Format("{0}.{1}.{2}", path, id, "SF6_WEAK_CH4");
				this.sf6_weak_minstep_oil = string.Format("{0}.{1}.{2}", path, id, "SF6_WEAK_MINSTEP_OIL");

				this.pga_microphone_limit = string.Format("{0}.{1}.{2}", path, id, "PGA_MICROPHONE_LIMIT");

				// Reads Name through the key just built: a missing or empty Name means no entry
				// lives at this id, and LoadItems skips it, passing over ids that were never used
				// or whose Name was removed.
				return !string.IsNullOrEmpty(Name);
			}

			/// <summary>
			/// Deletes the Name and OilType keys; with Name gone, Init reports false for this id,
			/// so LoadItems leaves it out on the next load. ConfList.RemoveAt calls this after
			/// dropping the item from its in-memory list.
			/// </summary>
			public override void Remove()
			{
				cacheConfig.Remove(this.name);
				cacheConfig.Remove(this.type);
			}

			public string Name
			{
				get { return cacheConfig.Get(this.name); }
				set { cacheConfig.Set(this.name, value); }
			}

			public OilType OilType
			{
				// Enum.Parse is case-sensitive here and throws when the stored text names no
				// OilType member; the setter stores the member name from ToString, which parses
				// back. All entries created by AmbientLimitsList use OilType.None.
				get { return (OilType)Enum.Parse(typeof(OilType), cacheConfig.Get(this.type), false); }
				set { cacheConfig.Set(this.type, value.ToString()); }
			}

			public bool Readonly
			{
				// GetBool is given false, so an entry with no stored flag reads as editable.
				get { return cacheConfig.GetBool(this.readonly_, false); }
				set { cacheConfig.Set(this.readonly_, value); }
			}


		public float H2_LOWERLIMIT_T0
		{
			// Each float getter passes a built-in default to GetFloat, so a limit that was never
			// written reads as that default; for this pair it is 0 and 5.
			get { return cacheConfig.GetFloat(this.h2_lowerlimit_t0, 0); }
			// Setters store any float as given and write through at once; no check ties a lower
			// limit to its upper limit.
			set { cacheConfig.Set(this.h2_lowerlimit_t0, value); }
		}
		
		public float H2_UPPERLIMIT_T0
		{
			// CreateNewIndia writes 10.0 here, while Standard and Japan entries keep reading the
			// default 5.
			get { return cacheConfig.GetFloat(this.h2_upperlimit_t0, 5); }
			set { cacheConfig.Set(this.h2_upperlimit_t0, value); }
		}
		
		public float H2O_LOWERLIMIT_T0
		{
			// With H2O_UPPERLIMIT_T0 the default range is 2000 to 50000; H2O_SAT_LIMIT and
			// H2O_GOOD_UPPERLIMIT below have no _T0 suffix and no lower partner.
			get { return cacheConfig.GetFloat(this.h2o_lowerlimit_t0, 2000.0f); }
			set { cacheConfig.Set(this.h2o_lowerlimit_t0, value); }
		}
		
		public float H2O_UPPERLIMIT_T0
		{
			get { return cacheConfig.GetFloat(this.h2o_upperlimit_t0, 50000.0f); }
			set { cacheConfig.Set(this.h2o_upperlimit_t0, value); }
		}
		
		public float H2O_SAT_LIMIT
		{
			get { return cacheConfig.GetFloat(this.h2o_sat_limit, 0.9f); }
			set { cacheConfig.Set(this.h2o_sat_limit, value); }
		}
		
		public float H2O_GOOD_UPPERLIMIT
		{
			get { return cacheConfig.GetFloat(this.h2o_good_upperlimit, 6000.0f); }
			set { cacheConfig.Set(this.h2o_good_upperlimit, value); }
		}
		
		public float CO2_LOWERLIMIT_T0
		{
			get { return cacheConfig.GetFloat(this.co2_lowerlimit_t0, 300.0f); }
			set { cacheConfig.Set(this.co2_lowerlimit_t0, value); }
		}
		
		public float CO2_UPPERLIMIT_T0
		{
			get { return cacheConfig.GetFloat(this.co2_upperlimit_t0, 10000.0f); }
			set { cacheConfig.Set(this.co2_upperlimit_t0, value); }
		}
		
		public float CO_LOWERLIMIT_T0
		{
			// The lower defaults for CO, C2H4, C2H6, CH4 and C2H2 are below zero (-5, -5, -5, -10
			// and -3), so a negative reading inside those bounds still falls within the limits.
			get { return cacheConfig.GetFloat(this.co_lowerlimit_t0, -5.0f); }
			set { cacheConfig.Set(this.co_lowerlimit_t0, value); }
		}
		
		public float CO_UPPERLIMIT_T0
		{
			get { return cacheConfig.GetFloat(this.co_upperlimit_t0, 20.0f); }
			set { cacheConfig.Set(this.co_upperlimit_t0, value); }
		}
		
		public float C2H4_LOWERLIMIT_T0
		{
			get { return cacheConfig.GetFloat(this.c2h4_lowerlimit_t0, -5.0f); }
			set { cacheConfig.Set(this.c2h4_lowerlimit_t0, value); }
		}
		
		public float C2H4_UPPERLIMIT_T0 {
			// CreateNewJapan writes 20.0 here, doubling the default 10 for that entry only.
			get { return cacheConfig.GetFloat(this.c2h4_upperlimit_t0, 10.0f); }
			set { cacheConfig.Set(this.c2h4_upperlimit_t0, value); }
		}
		
		public float C2H6_LOWERLIMIT_T0 {
			get { return cacheConfig.GetFloat(this.c2h6_lowerlimit_t0, -5.0f); }
			set { cacheConfig.Set(this.c2h6_lowerlimit_t0, value); }
		}
		
		public float C2H6_UPPERLIMIT_T0 {
			// Both CreateNewIndia and CreateNewJapan write 20.0 here, so only the Standard entry
			// reads the default 15.
			get { return cacheConfig.GetFloat(this.c2h6_upperlimit_t0, 15.0f); }
			set { cacheConfig.Set(this.c2h6_upperlimit_t0, value); }
		}
		
		public float CH4_LOWERLIMIT_T0 {
			get { return cacheConfig.GetFloat(this.ch4_lowerlimit_t0, -10.0f); }
			set { cacheConfig.Set(this.ch4_lowerlimit_t0, value); }
		}
		
		public float CH4_UPPERLIMIT_T0 {
			// CreateNewJapan writes 20.0 here in place of the default 10.
			get { return cacheConfig.GetFloat(this.ch4_upperlimit_t0, 10.0f); }
			set { cacheConfig.Set(this.ch4_upperlimit_t0, value); }
		}
		
		public float C2H2_LOWERLIMIT_T0 {
			get { return cacheConfig.GetFloat(this.c2h2_lowerlimit_t0, -3.0f); }
			set { cacheConfig.Set(this.c2h2_lowerlimit_t0, value); }
		}
		
		public float C2H2_UPPERLIMIT_T0 {
			get { return cacheConfig.GetFloat(this.c2h2_upperlimit_t0, 3.0f); }
			set { cacheConfig.Set(this.c2h2_upperlimit_t0, value); }
		}
		
		public float VAPOR_LOWERLIMIT_T0 {
			// The vapor range defaults to 0 to 300, and VAPOR_UPPERLIMIT_T6 below defaults higher
			// at 500.
			get { return cacheConfig.GetFloat(this.vapor_lowerlimit_t0, 0.0f); }
			set { cacheConfig.Set(this.vapor_lowerlimit_t0, value); }
		}
		
		public float VAPOR_UPPERLIMIT_T0 {
			get { return cacheConfig.GetFloat(this.vapor_upperlimit_t0, 300.0f); }
			set { cacheConfig.Set(this.vapor_upperlimit_t0, value); }
		}
		
		public float VAPOR_UPPERLIMIT_T6 {
			get { return cacheConfig.GetFloat(this.vapor_upperlimit_t6, 500.0f); }
			set { cacheConfig.Set(this.vapor_upperlimit_t6, value); }
		}
		
		public float PKI_LOWERLIMIT { 
			// PKI and PKRAW share the same default range, 50 to 120, but are stored under separate
			// keys, so changing one leaves the other as it was.
			get { return cacheConfig.GetFloat(this.pki_lowerlimit, 50.0f); }
			set { cacheConfig.Set(this.pki_lowerlimit, value); }
		}
		
		public float PKI_UPPERLIMIT { 
			get { return cacheConfig.GetFloat(this.pki_upperlimit, 120.0f); }
			set { cacheConfig.Set(this.pki_upperlimit, value); }
		}
		
		public float PKRAW_LOWERLIMIT {
			get { return cacheConfig.GetFloat(this.pkraw_lowerlimit, 50.0f); }
			set { cacheConfig.Set(this.pkraw_lowerlimit, value); }
		}
		
		public float PKRAW_UPPERLIMIT {
			get { return cacheConfig.GetFloat(this.pkraw_upperlimit, 120.0f); }
			set { cacheConfig.Set(this.pkraw_upperlimit, value); }
		}
		
		public float FILTER_BLOCKLIMIT {
			// The two filter limits default to 1 and 10 and have no lower or upper partner.
			get { return cacheConfig.GetFloat(this.filter_blocklimit, 1.0f); }
			set { cacheConfig.Set(this.filter_blocklimit, value); }
		}
		
		public float FILTER_UNKNOWNLIMIT {
			get { return cacheConfig.GetFloat(this.filter_unknownlimit, 10.0f); }
			set { cacheConfig.Set(this.filter_unknownlimit, value); }
		}
		
		public float OILTEMP_LOWERLIMIT
		{
			// OILTEMP_LOWERLIMIT has no upper counterpart; its integer default, like the 280 and
			// 350 defaults of the TKI, TMI and TWU pairs, converts implicitly to float.
			get { return cacheConfig.GetFloat(this.oiltemp_lowerlimit, 270); }
			set { cacheConfig.Set(this.oiltemp_lowerlimit, value); }
		}
		
		public float TKI_LOWERLIMIT { 
			get { return cacheConfig.GetFloat(this.tki_lowerlimit, 280); }
			set { cacheConfig.Set(this.tki_lowerlimit, value); }
		}
		
		public float TKI_UPPERLIMIT { 
			get { return cacheConfig.GetFloat(this.tki_upperlimit, 350); }
			set { cacheConfig.Set(this.tki_upperlimit, value); }
		}

		public float TMI_LOWERLIMIT {
			get { return cacheConfig.GetFloat(this.tmi_lowerlimit, 280); }
			set { cacheConfig.Set(this.tmi_lowerlimit, value); }
		}
		
		public float TMI_UPPERLIMIT {
			get { return cacheConfig.GetFloat(this.tmi_upperlimit, 350); }
			set { cacheConfig.Set(this.tmi_upperlimit, value); }
		}
		
		public float TWU_LOWERLIMIT {
			get { return cacheConfig.GetFloat(this.twu_lowerlimit, 280); }
			set { cacheConfig.Set(this.twu_lowerlimit, value); }
		}
		
		public float TWU_UPPERLIMIT {
			get { return cacheConfig.GetFloat(this.twu_upperlimit, 350); }
			set { cacheConfig.Set(this.twu_upperlimit, value); }
		}
		
		public float IRLOOP_LOWERLIMIT {
			// The IRLOOP and CHPERR defaults are symmetric around zero, -100 to 100 and -5 to 5.
			get { return cacheConfig.GetFloat(this.irloop_lowerlimit, -100.0f); }
			set { cacheConfig.Set(this.irloop_lowerlimit, value); }
		}
		
		public float IRLOOP_UPPERLIMIT {
			get { return cacheConfig.GetFloat(this.irloop_upperlimit, 100.0f); }
			set { cacheConfig.Set(this.irloop_upperlimit, value); }
		}
		
		public float CHPERR_LOWERLIMIT {
			get { return cacheConfig.GetFloat(this.chperr_lowerlimit, -5.0f); }
			set { cacheConfig.Set(this.chperr_lowerlimit, value); }
		}
		
		public float CHPERR_UPPERLIMIT {
			get { return cacheConfig.GetFloat(this.chperr_upperlimit, 5.0f); }
			set { cacheConfig.Set(this.chperr_upperlimit, value); }
		}
		
		public float SUPVOLT_LOWERLIMIT {
			// The supply voltage pair defaults to 70 to 100.
			get { return cacheConfig.GetFloat(this.supvolt_lowerlimit, 70.0f); }
			set { cacheConfig.Set(this.supvolt_lowerlimit, value); }
		}
		
		public float SUPVOLT_UPPERLIMIT {
			get { return cacheConfig.GetFloat(this.supvolt_upperlimit, 100.0f); }
			set { cacheConfig.Set(this.supvolt_upperlimit, value); }
		}

		public float SF6_STRONG_ETHY {
			// The SF6 strong values default to 1000, -0.2, 0.02, 100 and 0.6 in the order
			// declared; the negative default of SF6_STRONG_FACTCH4 is stored and returned
			// unchanged like any other.
			get { return cacheConfig.GetFloat(this.sf6_strong_ethy, 1000f); }
			set { cacheConfig.Set(this.sf6_strong_ethy, value); }
		}
		
		public float SF6_STRONG_FACTCH4 {
			get { return cacheConfig.GetFloat(this.sf6_strong_factch4, -0.2f); }
			set { cacheConfig.Set(this.sf6_strong_factch4, value); }
		}
		
		public float SF6_STRONG_FACTOIL {
			get { return cacheConfig.GetFloat(this.sf6_strong_factoil, 0.02f); }
			set { cacheConfig.Set(this.sf6_strong_factoil, value); }
		}
		
		public float SF6_STRONG_MINSTEP_OIL {
			get { return cacheConfig.GetFloat(this.sf6_strong_minstep_oil, 100f); }
			set { cacheConfig.Set(this.sf6_strong_minstep_oil, value); }
		}

		public float SF6_STRONG_MINRATE_ETHY {
			get { return cacheConfig.GetFloat(this.sf6_strong_minrate_ethy, 0.6f); }
			set { cacheConfig.Set(this.sf6_strong_minrate_ethy, value); }
		}

		public float SF6_WEAK_ETHY {
			// The SF6 weak values default to 100, -20 and 5, with no factor keys matching the
			// strong set.
			get { return cacheConfig.GetFloat(this.sf6_weak_ethy, 100f); }
			set { cacheConfig.Set(this.sf6_weak_ethy, value); }
		}
		
		public float SF6_WEAK_CH4 {
			get { return cacheConfig.GetFloat(this.sf6_weak_ch4, -20f); }
			set { cacheConfig.Set(this.sf6_weak_ch4, value); }
		}
		
		public float SF6_WEAK_MINSTEP_OIL {
			get { return cacheConfig.GetFloat(this.sf6_weak_minstep_oil, 5f); }
			set { cacheConfig.Set(this.sf6_weak_minstep_oil, value); }
		}
		
		public float PGA_MICROPHONE_LIMIT {
			// Smallest default in the class at 0.005; as with the rest, no entry created by
			// AmbientLimitsList overrides it.
			get { return cacheConfig.GetFloat(this.pga_microphone_limit, 0.005f); }
			set { cacheConfig.Set(this.pga_microphone_limit, value); }
		}
	}
		#endregion
	}
}
