using System;
using System.Collections.Generic;
using System.IO;

namespace MiriTo.Common.Helpers
{
	/// <summary>
	/// Key-value file held in a <see cref="Dictionary{TKey,TValue}"/><para/>
	/// Each line is written as "key:value"; lines starting with '#' are ignored<para/> 
	/// </summary>
	public class TokenFile : Dictionary<string, string>
	{
		#region constructor
		/// <summary>
		/// Initializing an empty Key-value Dictionary <para/> 
		/// </summary> 
		public TokenFile()
		{
		}
		/// <summary>
		/// Reads the key-value pairs of the given file if it exists, <para/>
		/// and deletes the file afterwards when <paramref name="del"/> is true <para/> 
		/// </summary> 
		public TokenFile(string file, bool del)
		{
			// A missing file gives an empty dictionary.
			if (!File.Exists(file))
				return;

			try
			{
				using (var sr = File.OpenText(file))
				{
					string line;
					while ((line = sr.ReadLine()) != null)
						if (!line.TrimStart().StartsWith("#"))
						{
							// Lines with no colon are skipped; the first colon ends the key, so a
							// value may hold more, such as a time or a path.
							var token = line.Split(new char[] { ':' }, 2);
							if (token.Length == 2)
								base.Add(token[0].Trim(), token[1].Trim());
						}
				}
				
				// Deletion happens only after a complete, error-free read.
				if (del)
					File.Delete(file);
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Writes all entries to the token file, replacing an existing one <para/> 
		/// Each entry is written as "key:value"<para/> 
		/// </summary> 
		public void Save(string file)
		{
			try
			{
				if (File.Exists(file))
					File.Delete(file);

				using (var sw = File.CreateText(file))
					foreach (var kv in this)
						sw.WriteLine(string.Format("{0}:{1}", kv.Key, kv.Value));
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
