/*
 * Lists the languages of AppLanguage.Languages with the current one highlighted. It applies a
 * change only when the screen stops, by finding the highlighted text in that list again.
 */
using System;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
    /// <summary>
    /// Picks the language of the screens; the highlighted language is set on leaving the screen.
    /// </summary>
    internal class LanguageSelectPresenter : ListSelectPresenter
    {
        protected override string StatusText { get { return Res.StatSelectLanguage; } }
        protected override bool VisibleNext { get { return false; } }
        protected override bool VisibleEdit { get { return false; } }
        public override string CaptureName { get { return "System_Language"; } }

        protected override void OnStart()
        {
            base.OnStart();
            view.FillList(AppLanguage.Languages, Array.IndexOf(AppLanguage.Languages, AppLanguage.Language));
        }

        protected override void OnStop()
        {
            // The text is looked up again in Languages. A text that is not in the list gives -1,
            // and the language then stays as it was.
            int index = Array.IndexOf(AppLanguage.Languages, view.SelectedText);
            if (index >= 0)
            {
                AppLanguage.SetLanguage(index);
            }
            base.OnStop();
        }
    }
}
