/*
 * Clean-up instruction screen for the fast SGC sequence; both texts come from R and Back is
 * disabled.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class FastSGCCleanUpInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return R.FastSGCCleanUp; }
		}
		protected override string InstructionText
		{
			get { return R.FastSGCInstrCleanUp; }
		}
		protected override bool EnableBack
		{
			get { return false; }
		}
	}
}
