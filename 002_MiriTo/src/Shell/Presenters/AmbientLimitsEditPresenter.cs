/*
 * Shows one ambient contamination limit set as a fixed 14-row table of gas name, abbreviation,
 * comparison sign and threshold, and lets the user retype a threshold when the set is not
 * read-only. The nested adapter maps each row index to one lower or upper field of the limit set.
 * Listing reads through GetAt and editing writes through SetAt with the same index. The set is
 * whatever ErrorLimits.Current returns when the presenter is constructed, and the base OnStart
 * calls SetHeaders and then FillList.
 */
using System.Collections.Generic;
using static MiriTo.Common.BusinessObjects.AppConf;
using MiriTo.Shell.Helpers;
using MiriTo.UI;
using MiriTo.Resources;

namespace MiriTo.Shell.Presenters
{
    internal class AmbientLimitsEditPresenter : ListLimitsPresenter
    {
        /// <summary>
        /// The middle part reads "View" for a read-only set and "Edit" otherwise, followed by the
        /// set's name.
        /// </summary>
        protected override string StatusText { get { return string.Format("Ambient Contamination Limits > {0} > {1}", EditEnabled ? "Edit" : "View", ErrorLimits.Current.Name); } }
        /// <summary>
        /// The base OnStart shows the change and reset buttons only when this is true, so read-only
        /// sets can be looked at but not changed.
        /// </summary>
        protected override bool EditEnabled { get { return !ErrorLimits.Current.Readonly; } }
        protected override bool ExtraVisible { get { return false; } }

        /// <summary>
        /// Flattens the limit set's named fields into indexed rows. GetAt and SetAt must keep the
        /// same index-to-field order, or editing one row would write into a different field.
        /// </summary>
        private class Atmos
        {
            /// <summary>
            /// A reference to the limit set itself, so SetAt writes straight into the object passed
            /// in.
            /// </summary>
            private readonly AmbientLimits limits;

            public Atmos(AmbientLimits lim)
            {
                limits = lim;
            }

            /// <summary>
            /// Must match the cases in GetAt and SetAt. Hydrogen and carbon dioxide have only an
            /// upper limit, and the other five gases plus vapor each have a lower and an upper
            /// limit, so 2 + 6 × 2 = 14.
            /// </summary>
            public static int Count { get { return 14; } }

            /// <summary>
            /// Builds a new row object on every call. An index outside 0..13 yields null instead of
            /// throwing.
            /// </summary>
            public Item GetAt(int index)
            {
                switch (index)
                {
                    // Cond is ">" for an upper limit and "<" for a lower limit. "F0" shows no
                    // decimals, so 12.6 is shown as "13".
                    case 0: return new Item("Hydrogen       ", R.GasAbbrHydrogen, ">", limits.H2_UPPERLIMIT_T0, "F0");
                    case 1: return new Item("Carbon Dioxide ", R.GasAbbrCarbonDioxide, ">", limits.CO2_UPPERLIMIT_T0, "F0");
                    case 2: return new Item("Carbon Monoxide", R.GasAbbrCarbonMonoxide, "<", limits.CO_LOWERLIMIT_T0, "F0");
                    case 3: return new Item("Carbon Monoxide", R.GasAbbrCarbonMonoxide, ">", limits.CO_UPPERLIMIT_T0, "F0");
                    case 4: return new Item("Ethylene       ", R.GasAbbrEthylene, "<", limits.C2H4_LOWERLIMIT_T0, "F0");
                    case 5: return new Item("Ethylene       ", R.GasAbbrEthylene, ">", limits.C2H4_UPPERLIMIT_T0, "F0");
                    case 6: return new Item("Ethane         ", R.GasAbbrEthane, "<", limits.C2H6_LOWERLIMIT_T0, "F0");
                    case 7: return new Item("Ethane         ", R.GasAbbrEthane, ">", limits.C2H6_UPPERLIMIT_T0, "F0");
                    case 8: return new Item("Methane        ", R.GasAbbrMethane, "<", limits.CH4_LOWERLIMIT_T0, "F0");
                    case 9: return new Item("Methane        ", R.GasAbbrMethane, ">", limits.CH4_UPPERLIMIT_T0, "F0");
                    case 10: return new Item("Acetylene      ", R.GasAbbrAcetylene, "<", limits.C2H2_LOWERLIMIT_T0, "F0");
                    case 11: return new Item("Acetylene      ", R.GasAbbrAcetylene, ">", limits.C2H2_UPPERLIMIT_T0, "F0");
                    // Vapor rows have no gas abbreviation, so their second column is empty.
                    case 12: return new Item("VAPOR", string.Empty, "<", limits.VAPOR_LOWERLIMIT_T0, "F0");
                    case 13: return new Item("VAPOR", string.Empty, ">", limits.VAPOR_UPPERLIMIT_T0, "F0");
                    default: return null;
                }
            }

            /// <summary>
            /// An index outside 0..13 matches no case and changes nothing.
            /// </summary>
            public void SetAt(int index, float value)
            {
                switch (index)
                {
                    case 0: limits.H2_UPPERLIMIT_T0 = value; break;
                    case 1: limits.CO2_UPPERLIMIT_T0 = value; break;
                    case 2: limits.CO_LOWERLIMIT_T0 = value; break;
                    case 3: limits.CO_UPPERLIMIT_T0 = value; break;
                    case 4: limits.C2H4_LOWERLIMIT_T0 = value; break;
                    case 5: limits.C2H4_UPPERLIMIT_T0 = value; break;
                    case 6: limits.C2H6_LOWERLIMIT_T0 = value; break;
                    case 7: limits.C2H6_UPPERLIMIT_T0 = value; break;
                    case 8: limits.CH4_LOWERLIMIT_T0 = value; break;
                    case 9: limits.CH4_UPPERLIMIT_T0 = value; break;
                    case 10: limits.C2H2_LOWERLIMIT_T0 = value; break;
                    case 11: limits.C2H2_UPPERLIMIT_T0 = value; break;
                    case 12: limits.VAPOR_LOWERLIMIT_T0 = value; break;
                    case 13: limits.VAPOR_UPPERLIMIT_T0 = value; break;
                }
            }

            /// <summary>
            /// Value is a float copied when the row is built, so changing it does not reach the
            /// limit set; only SetAt does that.
            /// </summary>
            public class Item
            {
                public readonly string Name;
                public readonly string Abbr;
                public readonly string Cond;
                public float Value;
                public readonly string Format;

                public Item(string name, string abbr, string cond, float value, string format)
                {
                    Name = name;
                    Abbr = abbr;
                    Cond = cond;
                    Value = value;
                    Format = format;
                }
            }
        }

        /// <summary>
        /// Captured once at construction, so this instance keeps editing that object even if
        /// ErrorLimits.Current later returns another set.
        /// </summary>
        private readonly Atmos atmos = new Atmos(ErrorLimits.Current);

        protected override void OnStart()
        {
            base.OnStart();
            // Hides the reset button, because OnReset and OnResetAll do nothing on this page.
            view.ResetVisible = false;
        }

        protected override void SetHeaders()
        {
            view.HideHeaders();
        }

        protected override void FillList()
        {
            var count = Atmos.Count;
            // Each row holds four strings: name, abbreviation, sign and the value formatted with
            // the row's format.
            var list = new List<string[]>(count + 1);
            for (int i = 0; i < count; i++)
            {
                var item = atmos.GetAt(i);
                // Skips any index that GetAt does not map. With Count at 14, none are skipped.
                if (item == null) continue;
                list.Add(new[] { item.Name, item.Abbr, item.Cond, item.Value.ToString(item.Format) });
            }
            view.FillList(list);
        }

        public override void OnChange()
        {
            var i = view.SelectedIndex;
            // Returns when there is no selection (-1) or when the index lies beyond the table.
            if ((i < 0) || (i >= Atmos.Count)) return;
            var item = atmos.GetAt(i);
            if (item == null) return;
            // The prompt is prefilled with the current value in F0 form. An empty result leaves
            // everything unchanged.
            var text = KeyboardHelper.TypeNumeric("Change: " + item.Name, item.Value.ToString(item.Format));
            if (text == string.Empty) return;
            try
            {
                // Parsing comes before SetAt, so malformed or out-of-range input shows the message
                // and writes nothing to the limit set.
                float value = float.Parse(text);
                atmos.SetAt(i, value);
                // The row shows the text exactly as typed, so typing "12.4" displays "12.4" until
                // the list is refilled and shows "12".
                view.ChangeItem(item.Cond, text);
            }
            catch (System.FormatException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
            catch (System.OverflowException)
            {
                MsgBox.ShowModal(Res.MsgWrongValueTyped, Res.BtnOK);
            }
        }

        /// <summary>
        /// No effect, because ExtraVisible is false and the base OnStart hides the extra button.
        /// </summary>
        public override void OnExtra()
        {
        }

        public override void OnReset()
        {
        }

        public override void OnResetAll()
        {
        }
    }
}
