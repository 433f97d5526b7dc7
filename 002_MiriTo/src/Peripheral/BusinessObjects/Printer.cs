namespace MiriTo.Peripheral.BusinessObjects
{
    using System.Collections.Generic;
    using MiriTo.Common.BusinessObjects;

    /// <summary>
    /// The serial printer of the result and configuration screens. Lines and images are kept in
    /// the order they are added, and Flush prints them as one page on a new SerialPrinter.Printer.
    /// </summary>
    public static class Printer
    {
        private delegate void PrintItem(SerialPrinter.Printer printer);

        private static readonly List<PrintItem> items = new List<PrintItem>();

        public static void AddText(string text)
        {
            items.Add(delegate(SerialPrinter.Printer printer) { printer.DrawString(text); });
        }

        public static void AddText(string left, string right)
        {
            items.Add(delegate(SerialPrinter.Printer printer) { printer.DrawStrings(left, right); });
        }

        public static void AddImage(string path)
        {
            items.Add(delegate(SerialPrinter.Printer printer) { printer.DrawImage(path); });
        }

        public static void Flush()
        {
            // Both models of AppConf.PrinterModel, the Martel MPP 5310 and MPP 5800, print as
            // SerialPrinter's MPP5800 (its other model, the T7, is neither), on its port COM3.
            using (var printer = new SerialPrinter.Printer(SerialPrinter.PrinterModel.MPP5800))
            {
                // SerialPrinter puts each new strip at the top of the page, so the items go in last
                // first and the page reads, and prints, in the order they were added.
                for (var i = items.Count - 1; i >= 0; i--)
                {
                    items[i](printer);
                }
                items.Clear();
                printer.PrintPage();
            }
        }
    }
}
