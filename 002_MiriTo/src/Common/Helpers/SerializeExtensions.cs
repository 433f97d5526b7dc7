/*
 * Converts objects to and from XML strings with XmlSerializer. Output goes through
 * XmlFragmentWriter, which drops the XML declaration and the xmlns:xsd and xmlns:xsi attributes,
 * so the indented text starts at the root element.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MiriTo.Common.Helpers
{
	public static class SerializeExtensions
	{
		public static string SerializeToString(this object obj)
		{
			using (var writer = new StringWriter(new StringBuilder()))
			using (var xmlWriter = new XmlFragmentWriter(writer) { Formatting = Formatting.Indented })
			{
				new XmlSerializer(obj.GetType()).Serialize(xmlWriter, obj);
				return writer.ToString();
			}
		}

		public static T DeserializeString<T>(this string sourceString)
		{
			using (var reader = new StringReader(sourceString))
			using (var xmlReader = XmlReader.Create(reader))
				return (T)new XmlSerializer(typeof(T)).Deserialize(xmlReader);
		}

		private class XmlFragmentWriter : XmlTextWriter
		{
			private bool _skip;

			public XmlFragmentWriter(TextWriter w) : base(w)
			{
			}

			public XmlFragmentWriter(Stream w, Encoding encoding) : base(w, encoding)
			{
			}

			public XmlFragmentWriter(string filename, Encoding encoding) : base(new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None), encoding)
			{
			}

			/// <summary>
			/// Flags these namespace attributes for skipping. WriteString then drops their value
			/// and WriteEndAttribute clears the flag, so for each attribute these three calls must
			/// come in that order.
			/// </summary>
			public override void WriteStartAttribute(string prefix, string localName, string ns)
			{
				if (prefix == "xmlns" && (localName == "xsd" || localName == "xsi"))
				{
					_skip = true;
					return;
				}

				base.WriteStartAttribute(prefix, localName, ns);
			}

			public override void WriteString(string text)
			{
				if (_skip)
					return;
				
				base.WriteString(text);
			}

			public override void WriteEndAttribute()
			{
				if (_skip)
				{
					_skip = false;
					return;
				}

				base.WriteEndAttribute();
			}

			public override void WriteStartDocument()
			{
			}
		}
	}
}
