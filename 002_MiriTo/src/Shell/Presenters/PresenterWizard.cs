/*
 * Base class for wizard-screen presenters. On start, it sets the status title, button texts,
 * enabled flags and visibility flags from virtual properties. Subclasses override these properties
 * instead of touching the buttons directly, and they call base.OnStart before filling their own
 * view. The status title is shortened to 65 characters. It also supplies a default screen capture
 * whose name is the class name with "Presenter" removed.
 */
using System.Linq;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;
using MiriTo.Shell.Interfaces;
using MiriTo.UI;
using MiriTo.UI.MVP.Interfaces;
using MiriTo.UI.Wizard;
using MiriTo.UI.Wizard.Interfaces;

namespace MiriTo.Shell.Presenters
{
    abstract class PresenterWizard<TView> : PresenterViewWizard<TView>, IScreenCapture where TView : ObtenexView, IView, IViewWizard, new()
    {
        protected virtual bool VisibleBack
        {
            get { return true; }
        }

        protected virtual bool VisibleNext
        {
            get { return true; }
        }

        protected virtual bool VisibleHome
        {
            get { return true; }
        }

        protected virtual bool EnableBack
        {
            get { return true; }
        }

        protected virtual bool EnableNext
        {
            get { return true; }
        }

        protected virtual bool EnableHome
        {
            get { return true; }
        }

        protected virtual string TextBack
        {
            get { return Res.BtnBack; }
        }

        protected virtual string TextNext
        {
            get { return Res.BtnNext; }
        }

        protected virtual string TextHome
        {
            get { return Res.BtnHome; }
        }

        protected virtual string StatusText
        {
            get { return string.Empty; }
        }

        protected override void OnStart()
        {
            // An empty StatusText splits to a single segment and is passed through unchanged.
            view.SetStatusText(ShrinkTitle(StatusText, 65));
            view.SetButtonsText(TextBack, TextNext, TextHome);
            view.EnableButtons(EnableBack, EnableNext, EnableHome);
            view.VisibleButtons(VisibleBack, VisibleNext, VisibleHome);
        }

        virtual public void CaptureScreen(string prefix, int n1)
        {
            ScreenCapture.Save(prefix, n1, CaptureName);
        }

        virtual public string CaptureName
        {
            get
            {
                // For example, PCSyncPresenter gives "PCSync". Replace removes every occurrence,
                // not just a suffix.
                return GetType().Name.Replace("Presenter", string.Empty);
            }
        }

        // transform A > B > C > D > E > F to A > ··· > F (title chain of parent > current > child)
        static private string ShrinkTitle(string title, int lenght)
        {
            // The title is shortened only when it is longer than the limit and has at least two
            // segments. Otherwise it is returned exactly as given, untrimmed. Middle segments are
            // added from the left while the result still fits. For example, "Main > Settings >
            // Service > Printer" with a limit of 30 starts as "Main > ··· > Printer" (20
            // characters). Adding Settings would give 31 characters, so the loop stops. If the
            // first and last segments alone exceed the limit, the result stays longer than the
            // limit.
            var titleArray = title.Split('>').Select(x => x.Trim()).ToArray();
            if (title.Length > lenght && titleArray.Length > 1)
            {
                var titlePre = titleArray[0];
                var titleLast = titleArray[titleArray.Length - 1];

                title = string.Format("{0} > ··· > {1}", titlePre, titleLast);

                for (int i = 1; i < titleArray.Length - 1; ++i)
                {
                    titlePre = titlePre + " > " + titleArray[i];

                    var titleNext = string.Format("{0} > ··· > {1}", titlePre, titleLast);
                    if (titleNext.Length > lenght)
                        break;

                    title = titleNext;
                }
            }

            return title;
        }
    }
}
