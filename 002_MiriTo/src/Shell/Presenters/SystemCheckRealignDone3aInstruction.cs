/*
 * Screen shown after the 3a realign succeeds: its message sits in the instruction title, the text
 * is empty, and Back is disabled. Each start records the realign through the database.
 */
using System.Diagnostics.CodeAnalysis;
using MiriTo.DAL.BusinessObjects;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckRealignDone3aInstruction : InstructionPresenter
	{
		protected override string StatusText
		{
			get { return Res.TitleSGCRealignDone3a; }
		}

		protected override string InstructionTitle
		{
			get { return Res.InstrSGCRealignDone3a; }
		}

		protected override string InstructionText
		{
			get { return string.Empty; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_RealignDone3aInstruction"; }
		}

		protected override bool EnableBack
		{
			get { return false; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Runs after the base start each time this screen starts.
			// SystemCheckRealignFail3aInstruction makes the same call.
			Database.Instance.UpdateSGCRealigh();
		}
	}
}
