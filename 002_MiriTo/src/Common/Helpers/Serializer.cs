/*
 * Saves and loads objects as UTF-8 XML files, and adds string extension methods for XML. Save
 * catches every exception and returns normally. Load lets exceptions through and returns null when
 * the result is not a T.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MiriTo.Common.Helpers
{
	internal static class Serializer
	{
		#region methods
		public static void Save<T>(T obj, string fileName)
			where T : class
		{
			try
			{
				// FileMode.Create overwrites an existing file from the start.
				using (FileStream fs = new FileStream(fileName, FileMode.Create))		// FileStream disposed
				using (TextWriter writer = new StreamWriter(fs, Encoding.UTF8))				// written
				{
					XmlSerializer xml = new XmlSerializer(typeof(T));
					xml.Serialize(writer, obj);
				}
			}
			catch (Exception)
			{
			}
		}

		public static T Load<T>(string fileName)
			where T : class
		{
			using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8))
			using (XmlReader xmlReader = XmlReader.Create(reader))
			{
				XmlSerializer xml = new XmlSerializer(typeof(T));

				var obj = xml.Deserialize(xmlReader);
				return obj as T;
			}
		}
        #endregion


        #region string

        public static string Serialize<T>(this T toSerialize)
        {
            // Uses the runtime type, so a derived object is written with its own members. A null
            // value throws here.
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }
        public static T Deserialize<T>(this string toDeserialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringReader textReader = new StringReader(toDeserialize))
            using (XmlReader xmlReader = XmlReader.Create(textReader))
            {
                return (T)xmlSerializer.Deserialize(xmlReader);
            }
        }

        #endregion
    }
}
