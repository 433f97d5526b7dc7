/*
 * Serializes one probe together with its full asset and its points. The scalar fields come first,
 * then the nested AssetDto in its own layout, then an Int32 point count and the points. Read
 * mirrors Write field by field, and CalcMethod is part of this layout.
 */
using System.IO;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// Combines <see cref="AssetDto">Asset Info</see> and results
	/// </summary>
	public class ProbeAssetDto : AbstractDto
	{
		public int Id {get; set;}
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
		
		public AssetDto Asset {get; set;}
		public PointDto[] Points {get; set;}
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Id);
			writer.Write((int)MeasType);
			writer.Write((int)OilType);
			writer.Write((int)CalcMethod);
			writer.Write(Timestamp.Ticks);
			writer.Write(Errors);
			// A null Comment is written as an empty string, so after a round trip Comment reads
			// back as "" rather than null. The four strings below get no such substitution and
			// must be non-null.
			writer.Write(Comment ?? string.Empty);
			
			writer.Write(AppSerial);
			writer.Write(AppVersion);
			writer.Write(PgaSerial);
			writer.Write(PgaVersion);
			Asset.Write(writer);
			
			writer.Write(Points.Length);
			foreach (var m in Points) m.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			Id           = reader.ReadInt32();
			MeasType     = (MeasType)reader.ReadInt32();
			OilType      = (OilType)reader.ReadInt32();
			CalcMethod   = (CalcMethod)reader.ReadInt32();
			Timestamp    = new System.DateTime(reader.ReadInt64());
			Errors       = reader.ReadBoolean();
			Comment      = reader.ReadString();
			
			AppSerial    = reader.ReadString();
			AppVersion   = reader.ReadString();
			PgaSerial    = reader.ReadString();
			PgaVersion   = reader.ReadString();
			Asset  = new AssetDto();
			Asset.Read(reader);
			
			Points = new PointDto[ReadCount(reader)];
			for (var i = 0; i < Points.Length; i++)
			{
				// Points are always rebuilt as PointResDto; this reads the same bytes as PointDto
				// because PointResDto only renames Path to Abbr and adds no fields.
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
