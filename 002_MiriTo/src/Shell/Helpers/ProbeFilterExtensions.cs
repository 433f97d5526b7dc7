/*
 * Turns a probe filter into label and value rows for display, one row per criterion that is set,
 * in a fixed order, with labels from the localized resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiriTo.Resources;
using MiriTo.DAL.BusinessObjects;
using MiriTo.UI;

namespace MiriTo.Shell.Helpers
{
    static class ProbeFilterExtensions
    {
        public static List<TextPairItem> GetTextPairItems(this ProbeFilter filter)
        {
            // filter.Count only sizes the list's starting capacity; which rows are added depends
            // on each field.
            List<TextPairItem> items = new List<TextPairItem>(filter.Count);
            
            // Enum criteria count as set when not None, and they show their member name from
            // ToString, not a localized text.
            if (filter.EquipType != MiriTo.Common.BusinessObjects.EquipmentType.None)
                items.Add(new TextPairItem(Res.TextType, filter.EquipType.ToString()));
            
            // Empty or null text fields are treated as unset.
            if (!string.IsNullOrEmpty(filter.EquipName))
                items.Add(new TextPairItem(Res.TextEquipment, filter.EquipName));
            
            if (!string.IsNullOrEmpty(filter.MfrName))
                items.Add(new TextPairItem(Res.TextMfrName, filter.MfrName));
            
            if (!string.IsNullOrEmpty(filter.Location))
                items.Add(new TextPairItem(Res.TextLocation, filter.Location));

            if (!string.IsNullOrEmpty(filter.SampPoint))
                items.Add(new TextPairItem(Res.TextSampPoint, filter.SampPoint));
            
            if (!string.IsNullOrEmpty(filter.Serial))
                items.Add(new TextPairItem(Res.TextSerial, filter.Serial));
            
            if (filter.MeasType != MiriTo.Common.BusinessObjects.MeasType.None)
                items.Add(new TextPairItem(Res.TextMeasType, filter.MeasType.ToString()));
            
            if (filter.OilType != MiriTo.Common.BusinessObjects.OilType.None)
                items.Add(new TextPairItem(Res.TextOilType, filter.OilType.ToString()));
            
            if (!string.IsNullOrEmpty(filter.Comment))
                items.Add(new TextPairItem(Res.TextComment, filter.Comment));

            // Zero or less means no limit on the number of latest probes.
            if (filter.LastProbes > 0)
                items.Add(new TextPairItem(Res.TextLastProbes, filter.LastProbes.ToString()));

            // DateStart at MinValue and DateEnd at MaxValue mean open bounds. Both bounds set
            // gives one from-to row, one set gives a from or a to row, and neither set adds no
            // date row.
            if (filter.DateStart != DateTime.MinValue && filter.DateEnd != DateTime.MaxValue)
                items.Add(new TextPairItem(Res.TextDate, string.Format(Res.FilterDateFromTo, filter.DateStart.ToDateText(), filter.DateEnd.ToDateText())));
            else if (filter.DateStart != DateTime.MinValue)
                items.Add(new TextPairItem(Res.TextDate, string.Format(Res.FilterDateFrom, filter.DateStart.ToDateText())));
            else if (filter.DateEnd != DateTime.MaxValue)
                items.Add(new TextPairItem(Res.TextDate, string.Format(Res.FilterDateTo, filter.DateEnd.ToDateText())));

            return items;
        }
    }

}
