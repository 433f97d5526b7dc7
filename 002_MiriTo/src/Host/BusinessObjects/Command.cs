/*
 * Holds a message as string key/value pairs and converts it to and from bytes. The typed getters
 * parse values only when asked, and the "Ack" key drives the three status flags. The extension
 * methods write an Int32 count followed by each key and value as length-prefixed UTF-16 strings,
 * then read that layout back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Host.BusinessObjects
{
	[Serializable]
	public class Command : Dictionary<string, string>
	{
		public string GetValueOrNull(string key)
		{
			return !ContainsKey(key) ? null : this[key];
		}

		public string GetValueOrDefault(string key, string @default)
		{
			return !ContainsKey(key) ? @default : this[key];
		}

		/// <summary>
		/// A missing key gives 0; a present value goes through Convert, so "42" gives 42 and a
		/// non-numeric string throws FormatException rather than falling back to 0.
		/// </summary>
		public int GetIntOrDefault(string key)
		{
			return !ContainsKey(key) ? 0 : Convert.ToInt32(this[key]);
		}

		public long GetLongOrDefault(string key)
		{
			return !ContainsKey(key) ? 0 : Convert.ToInt64(this[key]);
		}

		public bool GetBoolOrDefault(string key)
		{
			return ContainsKey(key) && Convert.ToBoolean(this[key]);
		}

		/// <summary>
		/// The value is read as a tick count: a missing key, "0" or a negative number gives
		/// DateTime.MinValue, and "864000000000" gives one day after MinValue.
		/// </summary>
		public DateTime GetDateTimeOrDefault(string key)
		{
			var temp = GetLongOrDefault(key);
			return temp <= 0 ? DateTime.MinValue : new DateTime(temp);
		}
		
		/// <summary>
		/// The method name is stored under the key "Get"; without that key the property returns the
		/// literal "Unknown".
		/// </summary>
		public string Method
		{
			get { return !ContainsKey("Get") ? "Unknown" : this["Get"]; }
		}

		/// <summary>
		/// The status checks use ordinal, case-sensitive string equality, so "success" leaves all
		/// three flags false.
		/// </summary>
		public bool IsSuccess
		{
			get { return ContainsKey("Ack") && this["Ack"].Equals("Success"); }
		}

		public bool IsFailure
		{
			get { return ContainsKey("Ack") && this["Ack"].Equals("Failure"); }
		}

		public bool IsProgress
		{
			get { return ContainsKey("Ack") && this["Ack"].Equals("Progress"); }
		}

		public string TaskId
		{
			get { return GetValueOrDefault("TaskId", string.Empty); }
		}

		public int TcpPort
		{
			get { return GetIntOrDefault("TcpPort"); }
		}
	}

	public class Command2 : Command
	{
		/// <summary>
		/// Deserialize clears the dictionary first, so this Protocol entry survives a read only if
		/// the incoming data carries it.
		/// </summary>
		public Command2()
		{
			Add("Protocol", "2");
		}
	}
	
	public static class CommandExtension
	{
		/// <summary>
		/// For each pair the key and then the value are written, each prefixed by its byte length;
		/// in UTF-16, "Ack" becomes a length byte of 6 followed by six bytes. BinaryWriter throws
		/// on a null value.
		/// </summary>
		public static byte[] ToByteArray(this Command cmd)
		{
			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms, Encoding.Unicode))
				{
					writer.Write(cmd.Count);
					foreach (var key in cmd.Keys)
					{
						writer.Write(key);
						writer.Write(cmd[key]);
					}
				}

				// Disposing the writer flushed it and closed ms, and MemoryStream.ToArray still
				// works on a closed stream.
				return ms.ToArray();
			}
		}
		
		public static int Deserialize(this Command cmd, byte[] data)
		{
			return Deserialize(cmd, data, 0);
		}

		/// <summary>
		/// Reads from index onward and returns the number of bytes consumed, so a buffer holding
		/// several commands can be walked by adding each return value to index. A repeated key
		/// makes Add throw, truncated data throws EndOfStreamException, and a negative count yields
		/// an empty command.
		/// </summary>
		public static int Deserialize(this Command cmd, byte[] data, int index)
		{
			using (var ms = new MemoryStream(data, index, data.Length - index))
			{
				using (var reader = new BinaryReader(ms, Encoding.Unicode))
				{
					cmd.Clear();

					var count = reader.ReadInt32();

					for (var i = 0; i < count; i++)
					{
						var key = reader.ReadString();
						var val = reader.ReadString();
						cmd.Add(key, val);
					}
					return (int)ms.Position;
				}
			}
		}
	}
}
