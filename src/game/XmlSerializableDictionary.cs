/*
 * Gives a Dictionary the IXmlSerializable methods XmlSerializer calls to write and read it. Each
 * entry becomes an item element holding a key element and a value element. Each part is written by
 * its own type's serializer.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace game
{
	/// <summary>
	/// A Dictionary that XmlSerializer can write and read, as item elements holding a key and a value.
	/// </summary>
	public class XmlSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		public XmlSchema GetSchema ()
		{
			return null;
		}

		public void ReadXml (XmlReader reader)
		{
			XmlSerializer key_serializer = new XmlSerializer (typeof(TKey));
			XmlSerializer value_serializer = new XmlSerializer (typeof(TValue));

			// An empty element such as <dict /> has no end tag. It is read past and the method
			// returns, so the loop never reads into what follows.
			bool was_empty = reader.IsEmptyElement;
			reader.Read ();
			if (was_empty) {
				return;
			}

			reader.MoveToContent ();
			while (reader.NodeType != XmlNodeType.EndElement) {
				reader.ReadStartElement ("item");
				reader.ReadStartElement ("key");
				TKey key = (TKey)key_serializer.Deserialize (reader);
				reader.ReadEndElement ();
				reader.ReadStartElement ("value");
				TValue value = (TValue)value_serializer.Deserialize (reader);
				reader.ReadEndElement ();
				reader.ReadEndElement ();
				// An indexer assignment, so a repeated key keeps its last value instead of
				// throwing.
				this [key] = value;
				reader.MoveToContent ();
			}
			reader.ReadEndElement ();
		}

		public void WriteXml (XmlWriter writer)
		{
			XmlSerializer key_serializer = new XmlSerializer (typeof(TKey));
			XmlSerializer value_serializer = new XmlSerializer (typeof(TValue));

			// Only the items are written; the enclosing element comes from the XmlSerializer that
			// calls this. A string-to-int entry gives
			// <item><key><string>a</string></key><value><int>1</int></value></item>.
			foreach (KeyValuePair<TKey, TValue> pair in this) {
				writer.WriteStartElement ("item");
				writer.WriteStartElement ("key");
				key_serializer.Serialize (writer, pair.Key);
				writer.WriteEndElement ();
				writer.WriteStartElement ("value");
				value_serializer.Serialize (writer, pair.Value);
				writer.WriteEndElement ();
				writer.WriteEndElement ();
			}
		}
	}
}
