/*
 * Base for pages that pick a gas limit set from ResultLimits. It lists the set names and, for the
 * highlighted one, shows caution and warning per gas. Sets are matched to rows by displayed name
 * through a linear search that logs misses. Add and rename refuse names already in the list, and
 * stopping the page makes the highlighted set current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using MiriTo.Common.BusinessObjects;
using static MiriTo.Common.BusinessObjects.AppConf;
using MiriTo.UI;
using MiriTo.Resources;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.Presenters
{
    internal abstract class GasLimitsSelectPresenter : ListDataPresenter
    {
        protected readonly ResultLimitList list = ResultLimits;
        protected override string StatusText { get { return Res.TitleGasLimits; } }

        /// <summary>
        /// Edit and rename need at least one set. Remove needs at least two, so the last set cannot
        /// be removed from this page.
        /// </summary>
        protected override void UpdateView()
        {
            var names = list.Select(x => x.Name).ToList();
            view.FillList(names, list.FindIndex(list.Current));
            view.ButtonEdit.Enabled = names.Count > 0;
            view.ButtonRename.Enabled = names.Count > 0;
            view.ButtonRemove.Enabled = names.Count > 1;
        }

        /// <summary>
        /// Returns the first set whose name matches exactly, or -1 after logging the name and list
        /// count.
        /// </summary>
        private int FindIndex(string name)
        {
            for (int i = 0; i < list.Count; i++)
                if (list.ElementAt(i).Name == name)
                    return i;
            LogManager.GetLogger("GasLimitsSelectPresenter").Error(string.Format("FindIndex|name '{0}' not found|count {1}", name, list.Count));
            return -1;
        }

        protected override void OnStop()
        {
            // Uses the selected text rather than the index, relying on names being unique, which
            // AddNew and Rename enforce.
            list.SetCurrent(FindIndex(view.SelectedText));
            base.OnStop();
        }

        public override void AddNew()
        {
            string name = KeyboardHelper.TypeText(Res.AddNewGasLimits);
            if (name == string.Empty) return;
            if (FindIndex(name) >= 0)
            {
                MsgBox.ShowModal(string.Format(Res.MsgItemAlreadyExist, name), Res.BtnOK);
                return;
            }
            // A new set starts from the default caution and warning values.
            var index = list.CreateNew(name, GasLimits.DefaultCaution, GasLimits.DefaultWarning);
            list.SetCurrent(index);
            UpdateView();
        }

        public override void Rename(string name)
        {
            string newName = KeyboardHelper.TypeText(Res.RenameGasLimits, name);
            if (newName == string.Empty) return;
            if (FindIndex(newName) >= 0)
            {
                MsgBox.ShowModal(string.Format(Res.MsgItemAlreadyExist, newName), Res.BtnOK);
                return;
            }
            // Looks the set up by its old name, which the duplicate check above leaves untouched.
            list.ElementAt(FindIndex(name)).Name = newName;
            UpdateView();
        }

        public override void Remove(string name)
        {
            var i = FindIndex(name);
            list.RemoveAt(i);
            // Selects the neighbour before the removed one, or the first set when index 0 was
            // removed. For example, removing index 3 selects index 2.
            list.SetCurrent(i > 0 ? i - 1 : 0);
            UpdateView();
        }

        public override void SelectedIndexChanged(int index)
        {
            Func<float, string> f0 = gas => gas.ToString("F0");
            // Finds the set by the displayed text and formats each of its gas values with no
            // decimals.
            var limit = list.FirstOrDefault(x => x.Name == view.SelectedText);
            var c = limit.Caution.Snap;
            var w = limit.Warning.Snap;
            var data = new List<string[]>
                {
                    new[] {Res.GasNameHydrogen, f0(c.hydrogen), f0(w.hydrogen)},
                    new[] {Res.GasNameCarbonDioxide, f0(c.carbon_dioxide), f0(w.carbon_dioxide)},
                    new[] {Res.GasNameCarbonMonoxide, f0(c.carbon_monoxide), f0(w.carbon_monoxide)},
                    new[] {Res.GasNameEthylene, f0(c.ethylene), f0(w.ethylene)},
                    new[] {Res.GasNameEthane, f0(c.ethane), f0(w.ethane)},
                    new[] {Res.GasNameMethane, f0(c.methane), f0(w.methane)},
                    new[] {Res.GasNameAcetylene, f0(c.acetylene), f0(w.acetylene)},
                    new[] {Res.GasNameTdcg, f0(c.tdcg), f0(w.tdcg)},
                };
            view.FillData(new[] {180, 70, -2}, data);
        }
    }
}
