/*
 * Serializes one page of probe details: the total page count and the current page number, then an
 * Int32 item count followed by each DetailDto in that class's own layout.
 */
using System.IO;

namespace MiriTo.Host.Dto
{
	public class PageDto : AbstractDto
	{
		public int               TotalPages   { get; set; }
		public int               CurrentPage  { get; set; }
		public DetailDto[]       Items        { get; set; }
		
		public override void Write(BinaryWriter writer)
		{
			writer.Write(TotalPages);
			writer.Write(CurrentPage);
			writer.Write(Items.Length);
			foreach (var item in Items) item.Write(writer);
		}
		
		public override void Read(BinaryReader reader)
		{
			TotalPages  = reader.ReadInt32();
			CurrentPage = reader.ReadInt32();
			Items = new DetailDto[ReadCount(reader)];
			for (var i = 0; i < Items.Length; i++)
			{
				Items[i] = new DetailDto();
				Items[i].Read(reader);
			}
		}
		
		/// <summary>
		/// Negative counts throw IOException, and on seekable streams a count above the remaining
		/// byte count throws EndOfStreamException before allocation.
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
