using System.Collections.Generic;
using System.IO.Ports;

namespace SerialPrinter
{
    internal static class StringExtension
    {
		/// <summary>
		/// Wraps a line into multiple lines, of at most lineLength, without splitting words and keeping any whitespace between them.
		/// </summary>
		public static IEnumerable<string> Wrap(this string @this, int lineLength)
		{
			string currentLine = string.Empty;
			string currentWord = string.Empty;

			foreach (char ch in @this)
			{
				if (char.IsWhiteSpace(ch))
				{
					// A word moves to a new line only when it would overflow. The whitespace that
					// follows it stays on the line it joins and is not counted until the next
					// check.
					if (currentLine.Length + currentWord.Length > lineLength)
					{
						yield return currentLine;
						currentLine = string.Empty;
					}
					currentLine += currentWord + ch;
					currentWord = string.Empty;
				}
				else
				{
					currentWord += ch;
				}
			}

			// With lineLength 3, "ab cd" yields "ab " and then "cd". A single word longer than
			// lineLength is returned whole and is never split.
			if (currentLine.Length + currentWord.Length > lineLength)
			{
				yield return currentLine;
				yield return currentWord;
			}
			else
			{
				yield return currentLine + currentWord;
			}
		}
	}
}
