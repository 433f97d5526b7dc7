/*
 * Rates each gas concentration and the TDCG total against a pair of caution and warning limits,
 * and keeps the worst level found in result. The constructor calls GetCondition once per gas. Each
 * call returns that gas's status and may raise the shared result. result starts at Normal, the
 * enum default, and is never lowered.
 */
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Common.Helpers
{
	public class GasCondition
	{
		public enum Status { Normal, Caution, Warning }

		#region properties
		public Status hydrogen { get; private set; }
		public Status carbon_dioxide { get; private set; }
		public Status carbon_monoxide { get; private set; }
		public Status ethylene { get; private set; }
		public Status ethane { get; private set; }
		public Status methane { get; private set; }
		public Status acetylene { get; private set; }
		public Status tdcg { get; private set; }
		public Status result { get; private set; }
		#endregion

		#region constructor
		/// <summary>
		/// Checking the Level status<para/> 
		/// Compare two values from Caution and Warning each <para/>
		///   <term>Normal</term>Gas &lt; Caution <para/>
		///   <term>Caution</term> Caution &lt; Gas &lt; Warning <para/>
		///   <term>Warning</term>Warning &lt;  Gas <para/>
		/// </summary> 
		public GasCondition(ResultData res, GasLimits caution, GasLimits warning)
		{
			hydrogen        = GetCondition(res.conc.hydrogen, caution.hydrogen, warning.hydrogen);
			carbon_dioxide  = GetCondition(res.conc.carbon_dioxide, caution.carbon_dioxide, warning.carbon_dioxide);
			carbon_monoxide = GetCondition(res.conc.carbon_monoxide, caution.carbon_monoxide, warning.carbon_monoxide);
			ethylene        = GetCondition(res.conc.ethylene, caution.ethylene, warning.ethylene);
			ethane          = GetCondition(res.conc.ethane, caution.ethane, warning.ethane);
			methane         = GetCondition(res.conc.methane, caution.methane, warning.methane);
			acetylene       = GetCondition(res.conc.acetylene, caution.acetylene, warning.acetylene);
			tdcg            = GetCondition(res.tdcg, caution.tdcg, warning.tdcg);
		}
		#endregion

		#region local methods
		/// <summary>
		/// A value equal to caution counts as Caution, and one equal to warning counts as Warning.
		/// For example, with caution 100 and warning 200, 99 is Normal, 100 is Caution and 200 is
		/// Warning. If warning is not above caution, anything at or above caution goes straight to
		/// Warning.
		/// </summary>
		private Status GetCondition(float gas, float caution, float warning)
		{
			if (gas < caution) return Status.Normal;
			if (gas >= caution && gas < warning)
			{
				// Keeps a Warning set by an earlier gas from being lowered by a later gas that is
				// only at Caution.
				if (result != Status.Warning)
					result = Status.Caution;
				return Status.Caution;
			}

			result = Status.Warning;
			return Status.Warning;
		}
		#endregion
	}
}
