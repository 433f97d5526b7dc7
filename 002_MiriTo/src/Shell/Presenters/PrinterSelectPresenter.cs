/*
 * Drives the printer selection screen. It shows the two supported models with the configured
 * AppConf.PrinterModel pre-selected, and prints a test page. The test page mixes column lines and
 * pangram lines in several scripts, printed with the configured model. Next is hidden, so the
 * screen is left only by the inherited Back and Home buttons.
 */
using MiriTo.Common.BusinessObjects;
using MiriTo.Peripheral.BusinessObjects;
using MiriTo.Resources;
using MiriTo.Shell.Views;
using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    class PrinterSelectPresenter : PresenterWizard<ViewPrinterSelect>
    {
        protected override bool VisibleNext
        {
            get { return false; }
        }

        protected override string StatusText
        {
            get { return Res.TitleSelectPrinter; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            view.ButtonTestPageText = Res.BtnTestPrint;
            view.ButtonMPP5310Text = "Martel MPP 5310";
            view.ButtonMPP5800Text = "Martel MPP 5800";

            // Any model other than MPP5310 pre-selects the MPP5800 button.
            if (AppConf.PrinterModel == PrinterModel.MPP5310)
                view.MPP5310Pushed = true;
            else
                view.MPP5800Pushed = true;
        }

        public void OnMPP5310()
        {
        }

        public void OnMPP5800()
        {
        }

        public void OnTestPage()
        {
            // The popup stays up through all printer calls and is closed only after the final
            // Flush returns.
            MsgBox.ShowPopUp(Res.MsgPrinting);
            // A single blank line is flushed on its own before the header lines are queued.
            Printer.AddText(string.Empty);
            Printer.Flush();
            Printer.AddText("MIRITO");
            // Two-argument calls pass two pieces of text for one line, as in the column rows
            // below.
            Printer.AddText("Test page. Model: ", AppConf.PrinterModel.ToString());
            Printer.AddText(string.Empty);
            Printer.AddText("1. Column 1", "Column 2");
            Printer.AddText("2. Column 1", "Column 2");
            Printer.AddText(string.Empty);
            // These lines put non-ASCII letters from several scripts on paper; the RU line also
            // contains a no-break space.
            Printer.AddText("EN: The quick brown fox jumps over the lazy dog.");
            Printer.AddText("CN: 資父事君 曰嚴與敬樂殊貴賤 禮別尊卑");
            Printer.AddText("CZ: Příliš žluťoučký kůň úpěl ďábelské ódy.");
            Printer.AddText("JP: いろはにほへと ちりぬるを わかよたれそ つねならむ うゐのおくやま けふこえて あさきゆめみし ゑひもせす.");
            Printer.AddText("GR: Falsches Üben von Xylophonmusik quält jeden größeren Zwerg.");
            Printer.AddText("FR: Servez à ce monsieur une bière et des kiwis.");
            Printer.AddText("PT: Relações Próximo Avançado Padrão");
            Printer.AddText("PL: Pchnąć w tę łódź jeża lub ośm skrzyń fig.");
            Printer.AddText("RU: Съешь ещё этих мягких французских булок, да\u00A0выпей же чаю.");
            Printer.AddText("SP: La cigüeña tocaba cada vez mejor el saxofón y el búho pedía kiwi y queso.");
            // Two trailing blank lines are queued before the final Flush sends the page.
            Printer.AddText(string.Empty);
            Printer.AddText(string.Empty);
            Printer.Flush();
            MsgBox.ClosePopUp();
        }
    }
}
