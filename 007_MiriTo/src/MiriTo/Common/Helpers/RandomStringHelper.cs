/*
 * Builds random strings of digits and uppercase letters, 8 characters long by default, all drawn
 * from one Random instance created in the static constructor.
 */
using System;

namespace MiriTo.Common.Helpers
{
    static public class RandomStringHelper
    {
        static private readonly System.Random random;
        static private readonly char[] possibleCharsArray;
        
        public static string Create()
        {
            return Create(8);
        }

        public static string Create(int num)
        {
            var chars = new char[num];

            // Fills the array from its last index down to 0. A num of 0 gives an empty string.
            while (num-- > 0) 
                chars[num] = possibleCharsArray[random.Next(possibleCharsArray.Length)];

            return new string(chars);
        }

        static RandomStringHelper()
        {
            random = new System.Random();

            possibleCharsArray = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        }
    }
}
