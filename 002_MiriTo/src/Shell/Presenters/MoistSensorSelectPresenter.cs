/*
 * Edits the sensor list held in AppConf.MoistSensors. The list screen shows each sensor's name,
 * with a detail panel for the current sensor and, greyed, for the highlighted one. Adding and
 * renaming go through a keyboard dialog that returns a Sensor, or null on cancel, and any name
 * already used by another sensor is rejected. Every change writes straight into the shared list
 * and then rebuilds the view through UpdateView. Leaving the screen makes the highlighted sensor
 * the current one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using MiriTo.Common.BusinessObjects;

using MiriTo.DAL.Entities;

using static MiriTo.Shell.ViewsModal.KeyboardMoistSensor;
using MiriTo.Shell.Helpers;

using MiriTo.UI;

namespace MiriTo.Shell.Presenters
{
    internal class MoistSensorSelectPresenter : ListSelectPresenter
    {
        /// <summary>
        /// A reference to the shared list, so adds, renames and removals take effect in the
        /// application configuration immediately.
        /// </summary>
        private readonly AppConf.MoistSensorList sensors = AppConf.MoistSensors;

        protected override bool VisibleNext
        {
            get { return false; }
        }

        protected override string StatusText
        {
            get { return string.Format("{0} > {1}", Resources.Res.TitleSetup, Resources.Res.TitleSelectMoistSensor); }
        }

        protected override string AddNewText
        {
            get { return Resources.Res.TextAddNewSensor; }
        }

        protected override string RenameText
        {
            get { return Resources.Res.TextRenameSensor; }
        }

        protected override List<TextPairItem> Details
        {
            get
            {
                // Current is dereferenced without a check, so the list is expected to always have
                // a current sensor.
                var sensorCurrent = sensors.Current;
                // Matched by exact name against the view's text; null when nothing matches.
                var sensorSelected = sensors.FirstOrDefault(x => x.Name == view.SelectedText);

                List<TextPairItem> list = new List<TextPairItem>() 
                {
                    new TextPairItem(Resources.Res.TextCurrentSensor, sensorCurrent.Name), 
                    new TextPairItem("  kw", sensorCurrent.KWoil.ToString("F2")), 
                    new TextPairItem("  zw", sensorCurrent.ZWoil.ToString("F2"))
                };
                // Adds a blank row and three grey rows only when the highlighted sensor differs
                // from the current one. With current "A" and highlighted "B" there are 7 rows;
                // with "A" highlighted there are 3.
                if (sensorSelected != null && sensorCurrent.Name != sensorSelected.Name)
                {
                    list.AddRange(new TextPairItem[]
                    {
                        new TextPairItem(string.Empty, string.Empty),
                        new TextPairItem(new TextItem(Resources.Res.TextSelectedSensor, Color.Gainsboro), new TextItem(sensorSelected.Name, Color.Gainsboro)), 
                        new TextPairItem(new TextItem("  kw", Color.Gainsboro), new TextItem(sensorSelected.KWoil.ToString("F2"), Color.Gainsboro)), 
                        new TextPairItem(new TextItem("  zw", Color.Gainsboro), new TextItem(sensorSelected.ZWoil.ToString("F2"), Color.Gainsboro))
                    });
                }
                return list;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            UpdateView();
        }

        protected override void OnStop()
        {
            // Commits the highlighted name as current; FindIndex yields -1 when the text matches
            // no sensor.
            sensors.SetCurrent(FindIndex(view.SelectedText));
            base.OnStop();
        }

        public override void SelectedIndexChanged(int index)
        {
            // The index argument is not used; Details is recomputed from view.SelectedText.
            view.Details = Details;
        }

        public override void AddNew()
        {
            // Starts the dialog from an empty name and zero values.
            var newSensor = new Sensor() { name = string.Empty, kw = 0, zw = 0 };
            var editSensor = KeyboardHelper.TypeSensor(StatusText, newSensor);
            if (editSensor != null)
            {
                // Exact, case-sensitive comparison; on a clash a message is shown and nothing is
                // added.
                if (FindIndex(editSensor.name) >= 0)
                {
                    MsgBox.ShowModal(string.Format(MiriTo.Resources.Res.MsgItemAlreadyExist, editSensor.name), MiriTo.Resources.Res.BtnOK);
                    return;
                }
                // The new sensor becomes current, so UpdateView highlights it.
                var index = sensors.CreateNew(editSensor.name, editSensor.kw, editSensor.zw);
                sensors.SetCurrent(index);
                UpdateView();
            }
        }

        public override void Remove(string name)
        {
            var index = FindIndex(name);
            sensors.RemoveAt(index);
            // The previous entry becomes current. Removing index 2 makes index 1 current, while
            // removing index 0 makes the new index 0 current.
            sensors.SetCurrent(index > 0 ? index - 1 : 0);
            UpdateView();
        }

        public override void Rename(string name)
        {
            var sensor = sensors.ElementAt(FindIndex(name));
            // The dialog gets a copy, so the stored sensor is only changed after the dialog
            // returns a non-null result.
            var oldSensor = new Sensor() { name = sensor.Name, kw = sensor.KWoil, zw = sensor.ZWoil };
            var newSensor = KeyboardHelper.TypeSensor(StatusText, oldSensor);
            if (newSensor != null)
            {
                // Keeping the same name is allowed; only a name belonging to another sensor is
                // rejected.
                if (newSensor.name != sensor.Name && FindIndex(newSensor.name) >= 0)
                {
                    MsgBox.ShowModal(string.Format(MiriTo.Resources.Res.MsgItemAlreadyExist, newSensor.name), MiriTo.Resources.Res.BtnOK);
                    return;
                }
                sensor.Name = newSensor.name;
                sensor.KWoil = newSensor.kw;
                sensor.ZWoil = newSensor.zw;
                UpdateView();
            }
        }

        /// <summary>
        /// Linear search by exact name, returning the first match or -1.
        /// </summary>
        private int FindIndex(string name)
        {
            for (int i = 0; i < sensors.Count; i++)
            {
                if (sensors.ElementAt(i).Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        private void UpdateView()
        {
            List<string> nameList = sensors.Select(x => x.Name).ToList();

            // This is the list's own FindIndex, which looks up the current sensor object, not the
            // private name search above.
            view.FillList(nameList, sensors.FindIndex(sensors.Current));
            view.ButtonEditEnabled = nameList.Count > 0;
            // Remove needs at least two sensors, so the screen never empties the list; Edit needs
            // at least one.
            view.ButtonRemoveEnabled = nameList.Count > 1;
        }

        public override string CaptureName
        {
            get { return "Setup_BottleLid"; }
        }

        /// <summary>
        /// After the base capture it opens capture-only keyboard popups, saving and closing each
        /// one. These cover two sample sensors being added, the current sensor being renamed, and
        /// one rename shot per extra layout of the active language, three for Japanese.
        /// </summary>
        public override void CaptureScreen(string prefix, int n1)
        {
            base.CaptureScreen(prefix, n1);

            // Fixed sample values used only for the screenshots; nothing is added to the sensor
            // list.
            var sensor = new Sensor() { name = "Bottle 1", kw = 29.89f, zw = 0.92f };
            KeyboardCaptureHelper.TypeSensor(StatusText, sensor);
            ScreenCapture.Save(prefix, n1, CaptureName + "_AddNew_1");
            KeyboardCaptureHelper.ClosePopUp();

            sensor = new Sensor() { name = "Sensor XYZ", kw = 25.0f, zw = 0.75f };
            KeyboardCaptureHelper.TypeSensor(StatusText, sensor);
            ScreenCapture.Save(prefix, n1, CaptureName + "_AddNew_2");
            KeyboardCaptureHelper.ClosePopUp();

            var current = sensors.Current;
            sensor = new Sensor() { name = current.Name, kw = current.KWoil, zw = current.ZWoil };
            KeyboardCaptureHelper.TypeSensor(StatusText, sensor);
            ScreenCapture.Save(prefix, n1, CaptureName + "_Rename");
            KeyboardCaptureHelper.ClosePopUp();

            if (AppLanguage.IsAlt1Language)
            {
                KeyboardCaptureHelper.TypeSensor(StatusText, sensor, LayoutName.Alt1);
                ScreenCapture.Save(prefix, n1, CaptureName + "_Rename_Alt1");
                KeyboardCaptureHelper.ClosePopUp();
            }
            if (AppLanguage.IsAlt2Language)
            {
                KeyboardCaptureHelper.TypeSensor(StatusText, sensor, LayoutName.Alt2);
                ScreenCapture.Save(prefix, n1, CaptureName + "_Rename_Alt2");
                KeyboardCaptureHelper.ClosePopUp();
            }
            if (AppLanguage.IsRussianLanguage)
            {
                KeyboardCaptureHelper.TypeSensor(StatusText, sensor, LayoutName.Russian);
                ScreenCapture.Save(prefix, n1, CaptureName + "_Rename_Russian");
                KeyboardCaptureHelper.ClosePopUp();
            }
            if (AppLanguage.IsJapaneseLanguage)
            {
                KeyboardCaptureHelper.TypeSensor(StatusText, sensor, LayoutName.Hiragana);
                ScreenCapture.Save(prefix, n1, CaptureName + "_Rename_Hiragana");
                KeyboardCaptureHelper.ClosePopUp();
                KeyboardCaptureHelper.TypeSensor(StatusText, sensor, LayoutName.Katakana);
                ScreenCapture.Save(prefix, n1, CaptureName + "_Rename_Katakana");
                KeyboardCaptureHelper.ClosePopUp();
                KeyboardCaptureHelper.TypeSensor(StatusText, sensor, LayoutName.KatakanaHalf); 
                ScreenCapture.Save(prefix, n1, CaptureName + "_Rename_KatakanaHalf");
                KeyboardCaptureHelper.ClosePopUp();
            }
        }
    }
}
