/*
 * Answers the PC with a device summary in a Command2 reply. The summary holds the time-zone name
 * and offset, the local clock, two service flags, and counts of assets, transformer assets, probes
 * and transformer probes. A store filter named after this class, reset and limited to transformer
 * equipment, yields the transformer probe count and the first matching probe. That probe's asset
 * fields, measurement data and comment are appended when it exists.
 */
namespace MiriTo.Host
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Common.Helpers;
    using MiriTo.DAL.BusinessObjects;
    using MiriTo.DAL.Entities;
    using MiriTo.Host.BusinessObjects;

    internal class CmdDeviceStatistics2 : CommandHandler
    {
        public override Command Execute(Command cmd)
        {
            TimeZone tz = TimeZone.CurrentTimeZone;
            DateTime now = DateTime.Now;
            // GetUtcOffset is evaluated for now, so a daylight-saving shift in effect is included
            // in both the text and the tick forms.
            TimeSpan offset = tz.GetUtcOffset(now);
            Database db = Database.Instance;

            int totalAssets = db.Assets.Count;
            IEnumerable<int> trn_ids = db.Equipment.Item(EquipmentType.Transformer).PrimaryKeys;
            // The query is deferred. Count() in the reply runs it, matching each asset's equipment
            // key against the transformer primary keys.
            IEnumerable<int> trn_asset_ids =
                from x in db.Assets.Items where trn_ids.Contains(x.id_equipment) select x.id;

            int totalProbes = db.Store.RowCount<TableProbe>();

            var filter = db.Store.FilterGet("CmdDeviceStatistics2");
            // Clearing the filter first makes the transformer restriction the only criterion when
            // FilterApply runs.
            filter.Reset();
            filter.EquipType = EquipmentType.Transformer;
            db.Store.FilterApply(filter.Name);
            int totalProbesOilTRN = db.Store.FilterCountItems(filter.Name);

            // The format's T and Z are copied literally, so CurrentDateTime shows local time with
            // a trailing Z. TimeZoneOffset gives the shift to UTC.
            Command2 ackCmd = new Command2
            {
                { FieldNames.Ack, FieldNames.Success },
                { "FilterService", AppConf.CheckFilter.ToString() },
                { "ProbeService", AppConf.CheckProbeService.ToString() },
                { "TimeZoneName", tz.StandardName },
                { "TimeZoneOffset", offset.ToString() },
                { "TimeZoneOffsetTicks", offset.Ticks.ToString() },
                { "CurrentDateTime", now.ToString("yyyy-MM-ddTHH:mm:ssZ") },
                { "CurrentDateTimeTicks", now.Ticks.ToString() },
                { "DateTimeFormat", "yyyy-MM-ddTHH:mm:ssZ" },
                { "TotalAssets", totalAssets.ToString() },
                { "TotalAssetsTRN", trn_asset_ids.Count().ToString() },
                { "TotalProbes", totalProbes.ToString() },
                { "TotalProbesOilTRN", totalProbesOilTRN.ToString() }
            };

            // Only the first filtered item is requested. If there is none, every field below is
            // left out.
            TableProbe probe = db.Store.FilterGetItems(filter.Name, 0, 1).FirstOrDefault();
            
            if (probe != null)
            {
                // This call loads the probe's data into AppData.Instance, so it must precede the
                // reads below.
                db.SelectAppData(probe.id);
                AppData appData = AppData.Instance;
                Asset asset = appData.asset;
                
                // The Id field is the asset id of the probe, not the probe's own key.
                ackCmd.Add("Id", probe.id_asset.ToString());
                ackCmd.Add("Equipment", asset.Equipment);
                ackCmd.Add("EquipType", asset.EquipType.ToString());
                ackCmd.Add("Location", asset.Location);
                ackCmd.Add("SamplingPoint", asset.SamplingPoint);
                ackCmd.Add("MfrName", asset.MfrName);
                ackCmd.Add("MfrModel", asset.MfrModel);
                ackCmd.Add("Serial", asset.Serial);
                ackCmd.Add("DateTime", appData.dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ"));
                ackCmd.Add("DateTimeTicks", appData.dateTime.Ticks.ToString());
                ackCmd.Add("OilType", appData.oilType.ToString());
                ackCmd.Add("MeasType", appData.measType.ToString());
                // The probe's comment is the last field added.
                ackCmd.Add("Comment", appData.comment);
            }

            return ackCmd;
        }
    }
}
