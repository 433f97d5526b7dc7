/*
 * Carries an asset's id, equipment type and six names between the device and the PC as a binary
 * DTO. Write puts the fields in a fixed sequence and Read takes them back in that same sequence,
 * so any change must be made to both.
 */
using System.IO;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// DTO class to transfer an asset by its names.
	/// </summary>
	public class AssetDto : AbstractDto
	{
		public int     Id            { get; set; }
		public EquipmentType EquipType { get; set; }
		public string  Equipment     { get; set; }
		public string  Location      { get; set; }
		public string  MfrName       { get; set; }
		public string  MfrModel      { get; set; }
		public string  SamplingPoint { get; set; }
		public string  Serial        { get; set; }
		
		/// <summary>
		/// Same order as the asset part of DetailDto.
		/// </summary>
		public override void Write(BinaryWriter writer)
		{
			// Every string property must be set before writing, because BinaryWriter.Write(string)
			// throws on null.
			writer.Write(Id);
			writer.Write(Equipment);
			// The enum goes as its int value, four bytes, between Equipment and Serial.
			writer.Write((int)EquipType);
			writer.Write(Serial);
			writer.Write(Location);
			writer.Write(SamplingPoint);
			writer.Write(MfrName);
			writer.Write(MfrModel);
		}
		
		public override void Read(BinaryReader reader)
		{
			Id            = reader.ReadInt32();
			Equipment     = reader.ReadString();
			EquipType     = (EquipmentType)reader.ReadInt32();
			Serial        = reader.ReadString();
			Location      = reader.ReadString();
			SamplingPoint = reader.ReadString();
			MfrName       = reader.ReadString();
			MfrModel      = reader.ReadString();
		}
	}
}
