/*
 * Edits four CSV settings held in AppConf: the number of lines, the decimal symbol, the list
 * separator and the content quote. OnStart repairs a clash between the decimal symbol and the list
 * separator, labels the controls, and loads the values into the view through private properties
 * that map each string to a pushed radio button. The user's choices stay in the view until Back or
 * Home. Both refuse to leave while the decimal symbol equals the list separator, and both save
 * only if the view reports a change; Home asks for confirmation first. Save writes AppConf and
 * then flags the probe data and the log.
 */
using System;
using System.Windows.Forms;

using MiriTo.Resources;
using MiriTo.Common.BusinessObjects;
using MiriTo.Shell.Views;
using MiriTo.Shell.Helpers;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    class SetupNumberFormatPresenter : PresenterWizard<ViewSetupNumberFormat>
    {
        protected override bool VisibleBack
        {
            get
            {
                return true;
            }
        }

        protected override bool VisibleNext
        {
            get
            {
                return false;
            }
        }

        protected override string StatusText
        {
            get
            {
                return Res.TitleSetupNumberFormat;
            }
        }

        public override string CaptureName
        {
            get
            {
                return "Setup_NumberFormat";
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // If both stored symbols are the same, for example both ",", a row could not be split,
            // so both are reset to period and comma before the view is loaded.
            if (AppConf.CsvDecimalSymbol.Equals(AppConf.CsvListSeparator))
            {
                AppConf.CsvDecimalSymbol = ".";
                AppConf.CsvListSeparator = ",";
            }

            view.RButtonDecimalPeriod.Text = Res.BtnCsvPeriod;
            view.RButtonDecimalComma.Text = Res.BtnCsvComma;
            view.RButtonColumnComma.Text = Res.BtnCsvComma;
            view.RButtonColumnSemi.Text = Res.BtnCsvSemi;
            view.RButtonQuote.Text = Res.BtnCsvQuote;
            view.RButtonApost.Text = Res.BtnCsvApost;
            view.RButtonNone.Text = Res.BtnCsvNone;

            view.LabelDecimal = Res.TextCsvDecimalSymbol;
            view.LabelColumn = Res.TextCsvListSeparator;
            view.LabelQuote = Res.TextCsvContent;
            view.LabelNumLines = Res.TextCsvNumLines;

            ViewNumLines = AppConf.CsvNumLines;
            ViewDecimalSymbol = AppConf.CsvDecimalSymbol;
            ViewListSeparator = AppConf.CsvListSeparator;
            ViewContentQuote = AppConf.CsvContentQuote;
        }

        public void OnTypeNumLines()
        {
            // The numeric keyboard starts with the field's current text. A null or empty result
            // means nothing was entered, and the field is left unchanged.
            string val = KeyboardHelper.TypeNumeric(string.Empty, view.NumLines);
            if (!String.IsNullOrEmpty(val))
            {
                try
                {
                    int num = Convert.ToInt32(val);
                    // Negative numbers and the unchanged value are ignored. Non-numeric text makes
                    // Convert.ToInt32 throw, and the catch discards it, so the field keeps its old
                    // value.
                    if ((num >= 0) && (num != ViewNumLines))
                        ViewNumLines = num;
                }
                catch (System.Exception) { }
            }
        }

        /// <summary>
        /// The view stores the count as text. The getter parses it back, so it returns whatever the
        /// setter or OnTypeNumLines last wrote.
        /// </summary>
        private int ViewNumLines
        {
            get
            {
                return Convert.ToInt32(view.NumLines);
            }
            set
            {
                view.NumLines = value.ToString();
            }
        }

        /// <summary>
        /// Any value other than "." selects the comma button, so an unexpected stored symbol is
        /// shown, and later saved, as ",".
        /// </summary>
        private string ViewDecimalSymbol
        {
            get
            {
                if (view.RButtonDecimalPeriod.Pushed)
                    return ".";
                return ",";
            }
            set
            {
                if (value.Equals("."))
                    view.RButtonDecimalPeriod.Pushed = true;
                else
                    view.RButtonDecimalComma.Pushed = true;
            }
        }

        /// <summary>
        /// Any value other than "," selects the semicolon button and reads back as ";".
        /// </summary>
        private string ViewListSeparator
        {
            get
            {
                if (view.RButtonColumnComma.Pushed)
                    return ",";
                return ";";
            }
            set
            {
                if (value.Equals(","))
                    view.RButtonColumnComma.Pushed = true;
                else
                    view.RButtonColumnSemi.Pushed = true;
            }
        }

        /// <summary>
        /// Maps three ways: double quote, apostrophe, or the None button. None reads back as
        /// String.Empty.
        /// </summary>
        private string ViewContentQuote
        {
            get
            {
                if (view.RButtonQuote.Pushed)
                    return "\"";
                if (view.RButtonApost.Pushed)
                    return "'";
                return String.Empty;
            }
            set
            {
                if (value.Equals("\""))
                    view.RButtonQuote.Pushed = true;
                else if (value.Equals("\'"))
                    view.RButtonApost.Pushed = true;
                else
                    view.RButtonNone.Pushed = true;
            }
        }

        private void Save()
        {
            AppConf.CsvNumLines = ViewNumLines;
            AppConf.CsvDecimalSymbol = ViewDecimalSymbol;
            AppConf.CsvListSeparator = ViewListSeparator;
            AppConf.CsvContentQuote = ViewContentQuote;

            // These flags are set only here, so they change only when the settings are actually
            // saved.
            DAL.BusinessObjects.Database.Instance.Probes.PgaCsvModified = true;
            PgaLog.NotifyCsvSettingsChanged();
        }

        public override void Back()
        {
            // Keeps the screen open while both groups map to the same character, for example comma
            // decimal with comma column. The user must pick again before leaving.
            if (ViewDecimalSymbol.Equals(ViewListSeparator))
            {
                MsgBox.ShowModal(Res.MsgCsvFormatError, Res.BtnOK);
                return;
            }

            // Back saves a modified view without asking, unlike Home below.
            if (view.IsModified)
            {
                this.Save();
            }
            base.Back();
        }

        public override void Home()
        {
            if (ViewDecimalSymbol.Equals(ViewListSeparator))
            {
                MsgBox.ShowModal(Res.MsgCsvFormatError, Res.BtnOK);
                return;
            }

            // Because && short-circuits, the Yes/No box appears only for a modified view.
            // Answering No leaves AppConf unchanged but still goes home.
            if (view.IsModified && MsgBox.ShowModal(Res.MsgSaveChanges, Res.BtnYes, Res.BtnNo) == DialogResult.Yes)
            {
                this.Save();
            }
            base.Home();
        }
    }
}
