/*
 * Flattens the AppData singleton's data sets into one Point list and loads them back. Export
 * always collects calcData first, then adds or drops sets by measurement type. Import passes the
 * whole collection to each data set's FromPoints in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiriTo.Common.BusinessObjects
{
    public static class PointHelper
    {
        public static IEnumerable<Point> AppDataToPoints()
        {
            var points = new List<Point>();
            var appData = AppData.Instance;
          
            // A type matching none of the branches returns only these calc points. A leak test
            // keeps only points with Path exactly calc and adds leakData. A system flush empties
            // the list, calc points included.
            points.AddRange(appData.calcData.ToPoints());
            if (appData.measType.IsSampleMeas()) 
            {
                points.AddRange(appData.measData.ToPoints());
                points.AddRange(appData.resultData.ToPoints());
                points.AddRange(appData.errorData.ToPoints());
                points.AddRange(appData.sgcData.ToPoints());
            }
            else if (appData.measType.IsLeakTest())
            {
                // remove everything except points with Path "calc"
                points.RemoveAll(x => !x.Path.Equals(PointPath.CALC));
                // append points from leakData
                points.AddRange(appData.leakData.ToPoints());
            }
            else if (appData.measType.IsSystemFlush())
            {
                // remove everything
                points.Clear();
            }             
            
            return points;
        }

        public static void AppDataFromPoints(ICollection<Point> points)
        {
            var appData = AppData.Instance;

            // Every data set receives the same full collection, leakData included, whatever the
            // measurement type.
            appData.calcData.FromPoints(points);                        
            appData.measData.FromPoints(points);            
            appData.resultData.FromPoints(points);
            appData.errorData.FromPoints(points);
            appData.sgcData.FromPoints(points);
            appData.leakData.FromPoints(points);
        }
    }
}
