/*
 * Serializes a probe's DetailDto first and then its result points as an Int32 count plus each
 * PointResDto, reading them back in that order into new instances.
 */
using System.IO;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// Details of a probe together with its result points
	/// </summary>
	public class ProbeDto : AbstractDto
	{
		public DetailDto                   Details    { get; set; }
		public PointResDto[]               Points     { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			Details.Write(writer);
			writer.Write(Points.Length);
			foreach (var point in Points) point.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			Details = new DetailDto();
			Details.Read(reader);
			Points = new PointResDto[ReadCount(reader)];
			for (var i = 0; i < Points.Length; i++)
			{
				Points[i] = new PointResDto();
				Points[i].Read(reader);
			}
		}
		
		/// <summary>
		/// Negative counts and, on seekable streams, counts beyond the remaining bytes throw before
		/// the array is allocated.
		/// </summary>
		private static int ReadCount(BinaryReader reader)
		{
			var count = reader.ReadInt32();
			if (count < 0) throw new IOException("Invalid element count.");
			var stream = reader.BaseStream;
			if (stream.CanSeek && count > stream.Length - stream.Position) throw new EndOfStreamException();
			return count;
		}
	}
}
