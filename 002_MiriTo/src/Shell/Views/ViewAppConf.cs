// SharpDevelop verwendete zum Generieren dieser Datei.
namespace MiriTo.Shell.Views
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using MiriTo.UI;
    using MiriTo.Shell.Presenters;

    [DesignTimeVisible(false)]
    internal partial class ViewAppConf : ViewWizard<AppConfPresenter>
    {
        /// <summary>
        /// Maps each of the twelve BtnMap values to its button, so the presenter can address
        /// buttons by enum. InitView and both setters reach the controls only through this map.
        /// </summary>
        readonly Dictionary<AppConfPresenter.BtnMap, ObtenexButton> dict;
        public ViewAppConf()
        {
            // Erforderlich, um Designer-UnterstÃ¼tzung zu ermÃ¶glichen
            InitializeComponent();
            // The map must be built before anything calls the setters. An enum value left out of
            // it makes the dictionary indexer throw KeyNotFoundException.
            dict = new Dictionary<AppConfPresenter.BtnMap, ObtenexButton>()
            {
                { AppConfPresenter.BtnMap.B1x1, btn1x1 },
                { AppConfPresenter.BtnMap.B2x1, btn2x1 },
                { AppConfPresenter.BtnMap.B3x1, btn3x1 },
                { AppConfPresenter.BtnMap.B4x1, btn4x1 },
                { AppConfPresenter.BtnMap.B1x2, btn1x2 },
                { AppConfPresenter.BtnMap.B2x2, btn2x2 },
                { AppConfPresenter.BtnMap.B3x2, btn3x2 },
                { AppConfPresenter.BtnMap.B4x2, btn4x2 },
                { AppConfPresenter.BtnMap.B1x3, btn1x3 },
                { AppConfPresenter.BtnMap.B2x3, btn2x3 },
                { AppConfPresenter.BtnMap.B3x3, btn3x3 },
                { AppConfPresenter.BtnMap.B4x3, btn4x3 }
            };
            // Each button reports its own BtnMap value when pressed. That value must match the
            // button's entry in the dictionary, or clicks and the setters would refer to different
            // buttons.
            btn1x1.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B1x1); };
            btn2x1.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B2x1); };
            btn3x1.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B3x1); };
            btn4x1.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B4x1); };
            btn1x2.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B1x2); };
            btn2x2.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B2x2); };
            btn3x2.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B3x2); };
            btn4x2.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B4x2); };
            btn1x3.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B1x3); };
            btn2x3.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B2x3); };
            btn3x3.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B3x3); };
            btn4x3.MouseDown += (b, c) => { presenter.OnClick(AppConfPresenter.BtnMap.B4x3); };
       }
        /// <summary>
        /// Hides every mapped button. A button shows again only when SetButton is called for it, so
        /// the presenter should call this first and then set the buttons it wants.
        /// </summary>
        public void InitView()
        {
            foreach (var iter in dict)
                iter.Value.Visible = false;
        }
        /// <summary>
        /// Sets both texts, makes the button visible and sets its enabled state, which defaults to
        /// true. For example, SetButton(B2x1, "A", "b", false) shows btn2x1 greyed out.
        /// </summary>
        public void SetButton(AppConfPresenter.BtnMap BtnMap, String BtnText, String SmallText, Boolean enabled = true)
        {
            ObtenexButton btn = dict[BtnMap];
            btn.Text = BtnText;
            btn.SmallText = SmallText;
            btn.Visible = true;
            btn.Enabled = enabled;
        }
        public void SetButtonSmallText(AppConfPresenter.BtnMap BtnMap, String SmallText)
        {
            ObtenexButton btn = dict[BtnMap];
            // Changes only the small text. Visibility and enabled state stay as they are, so a
            // button hidden by InitView stays hidden.
            btn.SmallText = SmallText;
        }
    }

}// Namespace
