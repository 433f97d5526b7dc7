using System.IO;
using System.Text;

namespace MiriTo.Host.Dto
{
	/// <summary>
	/// Base of the DTOs sent to and received from the PC. Each DTO writes its fields in a fixed
	/// order and reads them back in the same order; strings are length-prefixed UTF-16
	/// (Encoding.Unicode), as in the command messages.
	/// </summary>
	public abstract class AbstractDto
	{
		public abstract void Write(BinaryWriter writer);
		
		public abstract void Read(BinaryReader reader);
		
		/// <summary>
		/// Writes the DTO to the stream, which stays open for the caller to send.
		/// </summary>
		public void CopyTo(Stream stream)
		{
			var writer = new BinaryWriter(stream, Encoding.Unicode);
			Write(writer);
			writer.Flush();
		}
	}
}
