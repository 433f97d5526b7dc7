/*
 * Orders strings so that embedded numbers compare by value, for example "item2" before "item10".
 * Compare removes spaces and splits each string into text runs and digit runs. It caches the split
 * in table under the original string, then compares the parts one by one with PartCompare. Dispose
 * empties and drops that cache, so Compare must not be called after it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MiriTo.Common.Helpers
{
	public class NaturalSortComparer : IComparer<string>, IDisposable
	{
		#region fields
		private readonly bool isAscending;
		#endregion

		#region constructor
		public NaturalSortComparer()
			: this(true)
		{
		}

		private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

		public NaturalSortComparer(bool inAscendingOrder)
		{
			this.isAscending = inAscendingOrder;
		}
		#endregion

		#region methods
		public int Compare(string x, string y)
		{
			if (x == y)
				return 0;

			string[] x1;
			if (!table.TryGetValue(x, out x1))
			{
				// The capture group keeps the digit runs in the result, so "a10b" gives "a", "10",
				// "b". A string that starts with digits gets an empty first part.
				x1 = Regex.Split(x.Replace(" ", ""), "([0-9]+)");
				table.Add(x, x1);
			}

			string[] y1;
			if (!table.TryGetValue(y, out y1))
			{
				y1 = Regex.Split(y.Replace(" ", ""), "([0-9]+)");
				table.Add(y, y1);
			}

			int returnVal;
			// Parts are compared at the same index. The first pair that differs decides the order,
			// with the sign flipped for descending order.
			for (int i = 0; i < x1.Length && i < y1.Length; i++)
			{
				if (x1[i] != y1[i])
				{
					returnVal = PartCompare(x1[i], y1[i]);
					if (!isAscending)
						return -returnVal;
					return returnVal;
				}
			}

			// When all shared parts are equal, the string with more parts sorts last.
			if (y1.Length > x1.Length)
				returnVal = -1;
			else if (x1.Length > y1.Length)
				returnVal = 1;
			else
				returnVal = 0;

			if (!isAscending)
				return -returnVal;
			return returnVal;
		}

		/// <summary>
		/// Compares by number when both parts parse as int, so "10" sorts after "9". Otherwise it
		/// falls back to culture-sensitive string comparison.
		/// </summary>
		private static int PartCompare(string left, string right)
		{
			int x, y;
			if (!TryParse(left, out x))
				return left.CompareTo(right);

			if (!TryParse(right, out y))
				return left.CompareTo(right);

			return x.CompareTo(y);
		}

		public void Dispose()
		{
			table.Clear();
			table = null;
		}
		#endregion

		#region static methods
		/// <summary>
		/// Digit runs too long for an int fail to parse here, so they are compared as text.
		/// </summary>
		public static bool TryParse(string s, out int result)
		{
			try
			{
				result = Int32.Parse(s);
				return true;
			}
			catch (Exception)
			{
				result = 0;
			}
			return false;
		}
		#endregion
	}
}
