/*
 * Serializes a probe id followed by an Int32 count and that many PointDto entries. Read rebuilds
 * them as plain PointDto, unlike the result DTOs, which use PointResDto.
 */
using System.IO;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// DTO class to transfer raw points of a probe
	/// </summary>
	public class ProbeRawPointsDto : AbstractDto
	{
		public int     Id     { get; set; }
		public PointDto[] Points { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Id);
			writer.Write(Points.Length);
			foreach (var point in Points) point.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			Id = reader.ReadInt32();
			Points = new PointDto[ReadCount(reader)];
			for (var i = 0; i < Points.Length; i++)
			{
				Points[i] = new PointDto();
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
