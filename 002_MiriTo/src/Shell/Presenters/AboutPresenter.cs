using MiriTo.Shell.Views;
using MiriTo.Common.BusinessObjects;
using MiriTo.Common.Helpers;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	/// <summary>
	/// Presenter for a guided task
	/// </summary>
	class AboutPresenter : PresenterWizard<ViewAbout>
	{
		protected override bool VisibleNext
		{
			get { return false; }
		}

		protected override string StatusText
		{
			get { return Res.TitleAbout; }
		}
		
		public override string CaptureName { get { return "System_About"; } }

		protected override void OnStart()
		{
			base.OnStart();
			view.Image = R.GE_LOGO_32x32BW;
			view.MiriToText = string.Format( "{0}\n{1}", AssemblyInfoHelper.Product, AssemblyInfoHelper.Copyright );

			string platformName = "Unknown";
			string platformRevision = "Unknown";
			string platformDate = "Unknown";
			// If the key or a value is missing, the exception is swallowed. Values read before the
			// failure are kept. For example, if "Name" exists but "BSP Revision" does not, the
			// name is shown and the revision and date stay "Unknown".
			using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Platform"))
			{
				try
				{
					platformName = key.GetValue("Name").ToString();
					platformRevision = key.GetValue("BSP Revision").ToString();
					platformDate = key.GetValue("Kernel Build date").ToString();
				}
				catch { }
			}

			// Each inner array is one label/value row for FillList.
			string[][] data = new[]{
				new[]{Res.AppVersion,AppConf.AppVersion.ToString()},
				new[]{Res.AppSerial,AppConf.AppSerial.ToString()},
				new[]{Res.PgaVersion,AppConf.PgaVersion.ToString()},
				new[]{Res.PgaSerial,AppConf.PgaSerial.ToString()},
				new[]{Res.PlatformName,platformName.ToString()},
				new[]{Res.PlatformBSPRevision,platformRevision.ToString()},
				new[]{Res.PlatformBuildDate,platformDate.ToString()}
			};
			view.FillList(data);
		}
	}
}
