/*
 * Serializes a list of ProbeAssetDto as an Int32 count followed by each item in its own layout;
 * Read builds fresh instances in the same order.
 */
using System.IO;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// A collection of <see cref="ProbeAssetDto"/>
	/// </summary>
	public class ProbeAssetPageDto : AbstractDto
	{
		public ProbeAssetDto[] Items { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(Items.Length);
			foreach (var item in Items) item.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			Items = new ProbeAssetDto[ReadCount(reader)];
			for (var i = 0; i < Items.Length; i++)
			{
				Items[i] = new ProbeAssetDto();
				Items[i].Read(reader);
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
