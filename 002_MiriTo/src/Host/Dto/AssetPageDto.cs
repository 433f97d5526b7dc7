/*
 * Sends a page of assets to and from the PC as an Int32 count followed by each asset's own fields
 * in order, and reads them back the same way, checking the count before the array is made.
 */
using System.IO;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// A collection of <see cref="AssetDto"/>
	/// </summary>
	public class AssetPageDto : AbstractDto
	{
		public AssetDto[] Items { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Items.Length);
			foreach (var item in Items) item.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			Items = new AssetDto[ReadCount(reader)];
			for (var i = 0; i < Items.Length; i++)
			{
				Items[i] = new AssetDto();
				Items[i].Read(reader);
			}
		}
		
		/// <summary>
		/// Same count guard as the other page DTOs.
		/// </summary>
		private static int ReadCount(BinaryReader reader)
		{
			var count = reader.ReadInt32();
			if (count < 0) throw new IOException("Invalid element count.");
			var stream = reader.BaseStream;
			// On a seekable stream, a count larger than the bytes left throws before any
			// allocation.
			if (stream.CanSeek && count > stream.Length - stream.Position) throw new EndOfStreamException();
			return count;
		}
	}
}
