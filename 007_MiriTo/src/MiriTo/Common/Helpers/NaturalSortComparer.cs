/*
 * Orders strings so embedded digit runs compare by numeric value, so "file9" sorts before
 * "file10". Compare removes spaces and splits each string into alternating text and digit parts.
 * It caches each split and compares the parts pairwise through PartCompare. The cache is kept
 * until Dispose empties it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MiriTo.Common.Helpers
{
    public class NaturalSortComparer : IComparer<string>, IDisposable
    {
        private readonly bool isAscending;

        public NaturalSortComparer() : this(true) { }

        /// <summary>
        /// Split cache keyed by the unmodified input, so a sort splits each distinct string once.
        /// </summary>
        private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

        public NaturalSortComparer(bool inAscendingOrder)
        {
            this.isAscending = inAscendingOrder;
        }

        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            if (x == y)
                return 0;

            string[] x1, y1;
            if (!this.table.TryGetValue(x, out x1))
            {
                // The capturing group keeps digit runs in the result: "a10b" gives ["a","10","b"],
                // and "10b" gives ["","10","b"].
                x1 = Regex.Split(x.Replace(" ", ""), "([0-9]+)");
                this.table.Add(x, x1);
            }
            if (!this.table.TryGetValue(y, out y1))
            {
                y1 = Regex.Split(y.Replace(" ", ""), "([0-9]+)");
                this.table.Add(y, y1);
            }

            int returnVal;

            for (int i = 0; i < x1.Length && i < y1.Length; i++)
            {
                if (x1[i] != y1[i])
                {
                    // Only the first differing part decides the order, and descending mode negates
                    // it.
                    returnVal = PartCompare(x1[i], y1[i]);
                    return isAscending ? returnVal : -returnVal;
                }
            }
            // When all shared parts match, the string with more parts sorts later.
            if (y1.Length > x1.Length)
            {
                returnVal = -1;
            }
            else if (x1.Length > y1.Length)
            {
                returnVal = 1;
            }
            else
            {
                returnVal = 0;
            }
            return isAscending ? returnVal : -returnVal;
        }

        private static int PartCompare(string left, string right)
        {
            int x, y;
            // Text parts, and digit runs too long for int, fall back to culture-sensitive
            // String.CompareTo.
            if (!TryParse(left, out x))
                return left.CompareTo(right);

            if (!TryParse(right, out y))
                return left.CompareTo(right);

            return x.CompareTo(y);
        }

        #endregion

        public void Dispose()
        {
            this.table.Clear();
            this.table = null;
        }

        public static bool TryParse(string s, out int result)
        {
            try { result = Int32.Parse(s); return true; }
            catch (Exception) { }
            result = 0; return false;
        }
    }
}
