/*
 * Serializes one probe's details, joined with its asset's descriptive fields, to a fixed binary
 * layout and back. Write and Read must list the fields in the same order, which differs from the
 * property order: Equipment precedes EquipType on the wire. Enums travel as Int32 and Timestamp as
 * its Int64 tick count, and every string property must be non-null when writing.
 */
using System.IO;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// DTO class to transfer details of an asset and a probe.
	/// </summary>
	public class DetailDto : AbstractDto
	{
		public int     Id            { get; set; }
		
		public int     AssetId       { get; set; }
		public EquipmentType EquipType { get; set; }
		public string  Equipment     { get; set; }
		public string  Location      { get; set; }
		public string  MfrName       { get; set; }
		public string  MfrModel      { get; set; }
		public string  SamplingPoint { get; set; }
		public string  Serial        { get; set; }
		
		public MeasType MeasType { get; set; }
		public OilType  OilType  { get; set; }
		public System.DateTime  Timestamp { get; set; }
		public bool     Errors       { get; set; }
		public string   Comment      { get; set; }
		
		public string   AppSerial    { get; set; }
		public string   AppVersion   { get; set; }
		public string   PgaSerial    { get; set; }
		public string   PgaVersion   { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Id);
			writer.Write(AssetId);
			writer.Write(Equipment);
			writer.Write((int)EquipType);
			writer.Write(Serial);
			writer.Write(Location);
			writer.Write(SamplingPoint);
			writer.Write(MfrName);
			writer.Write(MfrModel);
			writer.Write((int)MeasType);
			writer.Write((int)OilType);
			// Only the ticks are written, so the DateTimeKind is dropped and Read always produces
			// an Unspecified kind.
			writer.Write(Timestamp.Ticks);
			writer.Write(Errors);
			writer.Write(Comment);
			writer.Write(AppSerial);
			writer.Write(AppVersion);
			writer.Write(PgaSerial);
			writer.Write(PgaVersion);
		}
		
		public override void Read(BinaryReader reader)
		{
			Id           = reader.ReadInt32();
			AssetId      = reader.ReadInt32();
			Equipment    = reader.ReadString();
			// The cast does no validation, so an unknown number becomes an enum value without a
			// named member instead of an error.
			EquipType    = (EquipmentType)reader.ReadInt32();
			Serial       = reader.ReadString();
			Location     = reader.ReadString();
			SamplingPoint = reader.ReadString();
			MfrName      = reader.ReadString();
			MfrModel     = reader.ReadString();
			MeasType     = (MeasType)reader.ReadInt32();
			OilType      = (OilType)reader.ReadInt32();
			Timestamp    = new System.DateTime(reader.ReadInt64());
			Errors       = reader.ReadBoolean();
			Comment      = reader.ReadString();
			AppSerial    = reader.ReadString();
			AppVersion   = reader.ReadString();
			PgaSerial    = reader.ReadString();
			PgaVersion   = reader.ReadString();
		}
	}
}
