/*
 * Plain clean-up instruction screen. The clean-up title is formatted into the new-measurement
 * status line, and Back is disabled so this step cannot be left backwards.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	class CleanUpInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewMeasurement, Res.TitleCleanUp); }
		}
		protected override string InstructionText
		{
			get { return Res.InstrCleanUp; }
		}
		public override string CaptureName
		{
			get { return "NewMeas_CleanUpInstruction"; }
		}
		protected override bool EnableBack
		{
			get { return false; }
		}
	}
}
