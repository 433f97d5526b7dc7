/*
 * Serializes a named value as two length-prefixed strings, Name then Path, followed by Value as a
 * 4-byte float; both strings must be non-null for Write.
 */
using System.IO;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// A general point
	/// </summary>
	public class PointDto : AbstractDto
	{
		public string Name  { get; set; }
		public string Path  { get; set; }
		public float  Value { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Name);
			writer.Write(Path);
			writer.Write(Value);
		}
		
		public override void Read(BinaryReader reader)
		{
			Name  = reader.ReadString();
			Path  = reader.ReadString();
			Value = reader.ReadSingle();
		}
	}
}
