/*
 * Progress screen for stage two. On start it subscribes to the system-check service's
 * FlushingWithGasCompleted event, which replaces the flushing instruction with the analysis title
 * and text. OnStop removes the handler. In screen-capture mode there is no subscription, and
 * CaptureScreen saves both the flushing state and the analysis state by calling the same handler
 * directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MiriTo.Common.BusinessObjects;
using MiriTo.Infrastructure.Interfaces;
using MiriTo.Infrastructure.Measurements;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckStageTwoPresenter : ProgressPresenter
	{
		/// <summary>
		/// Kept so OnStop can unsubscribe from the same instance it subscribed to; it stays null in
		/// capture mode or when MeasCreator gives no service.
		/// </summary>
		private ISystemCheckService service;

		protected override string StatusText
		{
			get { return string.Format(Res.TitleNewSystemCheck, Res.TitleStageTwoOil); }
		}

		protected override string InstructionTitle
		{
			get { return Res.TextSystemCheckStageTwo; }
		}

		protected override string InstructionText
		{
			get { return string.Empty; }
		}

		public override string CaptureName
		{
			get { return "NewSGC_StageTwo"; }
		}

		protected override int CaptureTotal
		{
			get { return 280; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			// In screen-capture mode no service is used, and CaptureScreen switches the text by
			// itself.
			if (AppConf.ScreenCapture) return;
			service = MeasCreator.SystemCheckService;
			if (service != null)
				service.FlushingWithGasCompleted += ChangeInstruction;
		}

		protected override void OnStop()
		{
			// Removes the handler added in OnStart, so a stopped screen no longer reacts to the
			// event.
			if (service != null)
				service.FlushingWithGasCompleted -= ChangeInstruction;
			base.OnStop();
		}

		/// <summary>
		/// The sender and arguments are unused, which lets CaptureScreen call this directly.
		/// </summary>
		private void ChangeInstruction(object sender, EventArgs e)
		{
			view.InstructionTitle = Res.TitleSystemCheckAnalysis;
			view.InstructionText = Res.InstrSystemCheckAnalysis;
		}

		public override void CaptureScreen(string prefix, int n1)
		{
			// The first image shows the initial flushing instruction, and the second, after the
			// switch and a repaint, shows the analysis instruction.
			ScreenCapture.Save(prefix, n1, CaptureName + "_Flush");
			ChangeInstruction(this, EventArgs.Empty);
			view.Refresh();
			ScreenCapture.Save(prefix, n1, CaptureName + "_Measure");
		}
	}
}
