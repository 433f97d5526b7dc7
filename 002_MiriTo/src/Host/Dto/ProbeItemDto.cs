/*
 * Serializes one probe with its asset id and its points, in a fixed field order that Read repeats
 * exactly. The order is the ids, three enums as Int32, the timestamp ticks, the error flag, the
 * comment, four serial and version strings, then an Int32 point count and the points. Unlike
 * ProbeAssetDto, it carries only AssetId and not the asset itself.
 */
using System.IO;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// DTO class to transfer a probe with its <see cref="PointDto"/>s.
	/// </summary>
	public class ProbeItemDto : AbstractDto
	{
		public int Id {get; set;}
		public int AssetId {get; set;}
		public MeasType MeasType {get; set;}
		public OilType OilType {get; set;}
		public CalcMethod CalcMethod {get; set;}
		public System.DateTime Timestamp {get; set;}
		public bool Errors {get; set;}
		public string Comment {get; set;}
		
		public string AppSerial {get; set;}
		public string AppVersion {get; set;}
		public string PgaSerial {get; set;}
		public string PgaVersion {get; set;}
		
		public PointDto[] Points {get; set;}
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Id);
			writer.Write(AssetId);
			writer.Write((int)MeasType);
			writer.Write((int)OilType);
			writer.Write((int)CalcMethod);
			writer.Write(Timestamp.Ticks);
			writer.Write(Errors);
			// Comment is written as is, with no empty-string substitution, so it must be non-null
			// here, as must the four strings below.
			writer.Write(Comment);
			
			writer.Write(AppSerial);
			writer.Write(AppVersion);
			writer.Write(PgaSerial);
			writer.Write(PgaVersion);
			
			writer.Write(Points.Length);
			foreach (var point in Points) point.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			Id = reader.ReadInt32();
			AssetId = reader.ReadInt32();
			MeasType = (MeasType)reader.ReadInt32();
			OilType = (OilType)reader.ReadInt32();
			CalcMethod = (CalcMethod)reader.ReadInt32();
			Timestamp = new System.DateTime(reader.ReadInt64());
			Errors = reader.ReadBoolean();
			Comment = reader.ReadString();
			
			AppSerial = reader.ReadString();
			AppVersion = reader.ReadString();
			PgaSerial = reader.ReadString();
			PgaVersion = reader.ReadString();
			Points = new PointDto[ReadCount(reader)];
			for (var i = 0; i < Points.Length; i++)
			{
				// Every point comes back as a PointResDto, whatever type was written; the two
				// layouts are identical.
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
