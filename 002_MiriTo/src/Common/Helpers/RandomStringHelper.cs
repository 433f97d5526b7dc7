/*
 * Builds strings of random digits and uppercase letters from one shared Random, eight characters
 * long by default.
 */
using System;

namespace MiriTo.Common.Helpers
{
	public static class RandomStringHelper
	{
		#region fields
		private readonly static Random random = new Random();
		#endregion
		
		#region properties
		private readonly static char[] possibleCharsArray = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
		#endregion

		#region static methods
		public static string Create()
		{
			return Create(8);
		}

		public static string Create(int num)
		{
			var result = new char[num];
			// Fills the array from the last index down. A num of 0 returns an empty string.
			while (num-- > 0)
				result[num] = possibleCharsArray[random.Next(possibleCharsArray.Length)];
			return new string(result);
		}
		#endregion
	}
}
