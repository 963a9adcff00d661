using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Library
{
	/// <summary>
	/// Named values: text, numbers, booleans, files, arrays and inner Packets.
	/// A name that holds nothing answers empty.
	/// </summary>
	public class Packet
	{
		/// <summary>
		/// Keeps insertion order, so MarkupOut writes values in the order they were first set.
		/// </summary>
		private OrderedDictionary<string, object> values = new OrderedDictionary<string, object>();

		/// <summary>
		/// Set a value
		/// </summary>
		public object this[string name]
		{
			// Setting an existing name replaces its value but keeps its place in the order.
			set { values[name] = value; }
		}
		/// <summary>
		/// A value is there
		/// </summary>
		public bool TestValue(string name)
		{
			return values.ContainsKey(name);
		}
		/// <summary>
		/// An array other than a file is there
		/// </summary>
		public bool TestArray(string name)
		{
			// A byte[] counts as one file value, not an array. A byte[][] counts as an array.
			return Find(name) is Array && !(Find(name) is byte[]);
		}
		/// <summary>
		/// Number of items in an array
		/// </summary>
		public int SizeArray(string name)
		{
			// Throws when the name is missing or does not hold an array.
			return ((Array)Find(name)).Length;
		}
		/// <summary>
		/// A text, or string.Empty
		/// </summary>
		public string GetString(string name)
		{
			// A number or boolean stored here answers empty, not its text.
			return Find(name) as string ?? string.Empty;
		}
		/// <summary>
		/// A number, or 0
		/// </summary>
		public long GetInt64(string name)
		{
			// Missing gives 0. Text read from markup is parsed, and non-numeric text throws.
			return Convert.ToInt64(Find(name), CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A boolean, or false
		/// </summary>
		public bool GetBoolean(string name)
		{
			// Missing gives false. Text other than True or False, in any case, throws.
			return Convert.ToBoolean(Find(name), CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A file, or no bytes
		/// </summary>
		public byte[] GetFile(string name)
		{
			return File(Find(name));
		}
		/// <summary>
		/// A file in an array, or no bytes
		/// </summary>
		public byte[] GetFile(string name, int index)
		{
			// Throws when the name is missing or the index is out of range.
			return File(((Array)Find(name)).GetValue(index));
		}
		/// <summary>
		/// An inner Packet, or a new empty Packet
		/// </summary>
		public Packet GetPacket(string name)
		{
			// The new Packet is not stored, so values set on it are lost.
			return Find(name) as Packet ?? new Packet();
		}
		/// <summary>
		/// Read the values in the outer element named root; an empty text reads nothing
		/// </summary>
		public void MarkupIn(string text, string root)
		{
			if (text.Length > 0)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(text);
				// Read values are added over the existing ones. A root that does not match the
				// outer element throws.
				Read(doc[root]);
			}
		}
		/// <summary>
		/// Write the values as XML, one element a line, with or without the outer &lt;Packet&gt;
		/// </summary>
		public string MarkupOut(bool outer)
		{
			string s = Lines("\t");
			return outer ? "<Packet>\r\n" + s + "</Packet>\r\n" : s;
		}

		private object Find(string name)
		{
			object v;
			values.TryGetValue(name, out v);
			return v;
		}

		static private byte[] File(object v)
		{
			if (v is string)
			{
				// Files read from markup arrive as base64 text. Invalid base64 throws.
				return Convert.FromBase64String((string)v);
			}
			return v as byte[] ?? new byte[0];
		}

		private void Read(XmlElement e)
		{
			// An element with a Data attribute is a value. Any other element becomes an inner
			// Packet, even an empty one. A repeated name keeps the last.
			foreach (XmlElement c in e.SelectNodes("*"))
			{
				if (c.HasAttribute("Data"))
				{
					// Every value is read back as a string. The getters convert it when asked.
					values[c.Name] = c.GetAttribute("Data");
				}
				else
				{
					Packet inner = new Packet();
					inner.Read(c);
					values[c.Name] = inner;
				}
			}
		}

		private string Lines(string tabs)
		{
			string s = string.Empty;
			foreach (KeyValuePair<string, object> v in values)
			{
				if (v.Value is Packet)
				{
					// Each nesting level adds one tab. An empty inner Packet writes only its open
					// and close tags.
					s += tabs + "<" + v.Key + ">\r\n" + ((Packet)v.Value).Lines(tabs + "\t") + tabs + "</" + v.Key + ">\r\n";
				}
				else
				{
					// The name is written unescaped, so it must be a valid XML element name.
					s += tabs + "<" + v.Key + " Data=\"" + Text(v.Value) + "\" />\r\n";
				}
			}
			return s;
		}

		static private string Text(object v)
		{
			if (v is string)
			{
				return MyXMLEscape.Out((string)v);
			}
			if (v is byte[])
			{
				// Base64 here is what File decodes when the markup is read back.
				return Convert.ToBase64String((byte[])v);
			}
			if (v is bool)
			{
				return MyConvert.ToString((bool)v);
			}
			// Anything else must convert to a long. A fractional number is rounded.
			return MyConvert.ToString(Convert.ToInt64(v, CultureInfo.InvariantCulture));
		}
	}
}
