/*
 * Returns the Value of the first Point whose Name equals the given string, compared ordinally and
 * case-sensitively. When none matches it returns a fallback, which defaults to 0. Every point
 * scanned needs a non-null Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiriTo.Common.BusinessObjects
{
    public static class PointExtensions
    {
        public static float FirstOrDefault(this IEnumerable<Point> points, string name)
        {
            return FirstOrDefault(points, name, 0); // default value 0
        }

        public static float FirstOrDefault(this IEnumerable<Point> points, string name, float @default)
        {
            var result = points.FirstOrDefault(x => x.Name.Equals(name));
            if (result != null)
            {
                return result.Value;
            }
            return @default;
        }
    }
}
