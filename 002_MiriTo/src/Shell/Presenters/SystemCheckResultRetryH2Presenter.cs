/*
 * Retry result screen for a hydrogen reading out of limits: it inherits the retry capture name and
 * capture behaviour and changes only the message.
 */
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
	internal class SystemCheckResultRetryH2Presenter : SystemCheckResultRetryPresenter
	{
		protected override string ResultText
		{
			get { return R.TextSGCH2OutOfLimit; }
		}
	}
}
