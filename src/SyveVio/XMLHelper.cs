/*
 * Converts objects to and from XML text using XmlSerializer. The two read methods differ only on
 * null or blank input: DeSerializeAtomic throws a FormatException, while DeSerialize returns a
 * newly constructed T.
 */
namespace SyveVio
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    public class XMLHelper
    {
        /// <summary>
        /// Deserialisierung des generischen Typen
        /// </summary>
        /// <typeparam name="T">generischer Typ</typeparam>
        /// <param name="serializedString">serialisierten String</param>
        /// <returns>Generischen Typen</returns>
        public static T DeSerializeAtomic<T>(string serializedString)
        {
            if (serializedString == null || serializedString.Trim().Equals(""))
            {
                throw new FormatException("Der Typ kann nicht Deserialisiert werden!");
            }
            else
            {
                // declare and intialize textreader
                StringReader sr = new StringReader(serializedString);
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(sr);
            }
        }

        /// <summary>
        /// Malformed XML still makes XmlSerializer throw an InvalidOperationException. Only null,
        /// empty or whitespace-only text yields the new default object.
        /// </summary>
        public static T DeSerialize<T>(string serializedString) where T : new()
        {
            if (serializedString == null || serializedString.Trim().Equals(""))
            {
                return new T();
            }
            else
            {
                // declare and intialize textreader
                StringReader sr = new StringReader(serializedString);
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(sr);
            }
        }

        public static string Serialize<T>(T toSerialize)
        {
            // Writing through a StringWriter makes the XML declaration name utf-16, the encoding
            // StringWriter reports, no matter which encoding the text is saved in later.
            StringBuilder outer = new StringBuilder();
            StringWriter writer = new StringWriter(outer);
            XmlSerializer xmlizer = new XmlSerializer(typeof(T));
            xmlizer.Serialize(writer, toSerialize);
            return outer.ToString();
        }
    }
}
