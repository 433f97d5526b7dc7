/*
 * Carries seven asset-related tables in one binary message. Write emits each table as an Int32 row
 * count followed by its rows, field by field, and Read rebuilds the arrays in exactly the same
 * table and field order. Any change to order or field types must be made in both methods. All
 * seven arrays and every string field must be non-null when writing, because BinaryWriter rejects
 * null strings.
 */
using MiriTo.DAL.Entities;
using System.IO;

namespace MiriTo.Host.Dto
{
	public class AssetTableDto : AbstractDto
	{
		public TableAsset[]            Asset     { get; set; }
		public TableAssetLocation[]    Location  { get; set; }
		public TableAssetEquipment[]   Equipment { get; set; }
		public TableAssetSampPoint[]   SampPoint { get; set; }
		public TableAssetSerial[]      Serial    { get; set; }
		public TableAssetMfrName[]     MfrName   { get; set; }
		public TableAssetMfrModel[]    MfrModel  { get; set; }
		
		/// <summary>
		/// Ids go out as 4-byte Int32 values and names and types as length-prefixed strings; model
		/// rows alone carry an owner id between id and name.
		/// </summary>
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Asset.Length);
			foreach (var db in Asset)
			{
				writer.Write(db.id);
				writer.Write(db.id_serial);
				writer.Write(db.id_equipment);
				writer.Write(db.id_location);
				writer.Write(db.id_samp_point);
				writer.Write(db.id_mfr_model);
			}
			
			writer.Write(Location.Length);
			foreach (var db in Location)
			{
				writer.Write(db.id);
				writer.Write(db.name);
			}
			
			writer.Write(Equipment.Length);
			foreach (var db in Equipment)
			{
				writer.Write(db.id);
				writer.Write(db.name);
				writer.Write(db.type);
			}
			
			writer.Write(SampPoint.Length);
			foreach (var db in SampPoint)
			{
				writer.Write(db.id);
				writer.Write(db.name);
			}
			
			writer.Write(Serial.Length);
			foreach (var db in Serial)
			{
				writer.Write(db.id);
				writer.Write(db.name);
			}
			
			writer.Write(MfrName.Length);
			foreach (var db in MfrName)
			{
				writer.Write(db.id);
				writer.Write(db.name);
			}
			
			writer.Write(MfrModel.Length);
			foreach (var db in MfrModel)
			{
				writer.Write(db.id);
				writer.Write(db.id_owner);
				writer.Write(db.name);
			}
		}
		
		public override void Read(BinaryReader reader)
		{
			// Each count is checked by ReadCount before its array is allocated, so one corrupted
			// count cannot trigger a huge allocation.
			Asset = new TableAsset[ReadCount(reader)];
			for (var i = 0; i < Asset.Length; i++)
			{
				Asset[i] = new TableAsset
				{
					id = reader.ReadInt32(),
					id_serial = reader.ReadInt32(),
					id_equipment = reader.ReadInt32(),
					id_location = reader.ReadInt32(),
					id_samp_point = reader.ReadInt32(),
					id_mfr_model = reader.ReadInt32()
				};
			}
			
			Location = new TableAssetLocation[ReadCount(reader)];
			for (var i = 0; i < Location.Length; i++)
			{
				Location[i] = new TableAssetLocation
				{
					id = reader.ReadInt32(),
					name = reader.ReadString()
				};
			}
			
			Equipment = new TableAssetEquipment[ReadCount(reader)];
			for (var i = 0; i < Equipment.Length; i++)
			{
				Equipment[i] = new TableAssetEquipment
				{
					id = reader.ReadInt32(),
					name = reader.ReadString(),
					type = reader.ReadString()
				};
			}
			
			SampPoint = new TableAssetSampPoint[ReadCount(reader)];
			for (var i = 0; i < SampPoint.Length; i++)
			{
				SampPoint[i] = new TableAssetSampPoint
				{
					id = reader.ReadInt32(),
					name = reader.ReadString()
				};
			}
			
			Serial = new TableAssetSerial[ReadCount(reader)];
			for (var i = 0; i < Serial.Length; i++)
			{
				Serial[i] = new TableAssetSerial
				{
					id = reader.ReadInt32(),
					name = reader.ReadString()
				};
			}
			
			MfrName = new TableAssetMfrName[ReadCount(reader)];
			for (var i = 0; i < MfrName.Length; i++)
			{
				MfrName[i] = new TableAssetMfrName
				{
					id = reader.ReadInt32(),
					name = reader.ReadString()
				};
			}
			
			MfrModel = new TableAssetMfrModel[ReadCount(reader)];
			for (var i = 0; i < MfrModel.Length; i++)
			{
				MfrModel[i] = new TableAssetMfrModel
				{
					id = reader.ReadInt32(),
					id_owner = reader.ReadInt32(),
					name = reader.ReadString()
				};
			}
		}
		
		/// <summary>
		/// Rejects negative counts, and on seekable streams any count larger than the bytes left,
		/// since every row takes at least one byte. With 10 bytes left, a count of 1000 throws
		/// EndOfStreamException before any allocation; non-seekable streams skip this second check.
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
