/*
 * Tests importing one-row tables into Packets with TableIll.Pull and TableApp.Pull and exporting
 * them with Markup, then reads the exported XML back with XmlDocument. Table builds a typed
 * one-row table from name and value pairs. PullIll and PullApp fill it with text that needs
 * escaping, nested DataIn markup, and an empty DataOptPrint or FormData. Decode reverses the
 * Base64 layer the tests expect on exported file elements.
 */
using DataNetModule;
using DataNetUtil;
using Library;
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Illustration and Application, import and export.
	/// </summary>
	public class TableTests
	{
		/// <summary>
		/// Pairs alternate column name and value, and each column takes its value's runtime type. A
		/// null value therefore throws, and the integer division drops an odd trailing name.
		/// </summary>
		static private TableBasic Table(params object[] pairs)
		{
			TableBasic t = new TableBasic();
			object[] row = new object[pairs.Length / 2];
			for (int i = 0; i < row.Length; i++)
			{
				t.Columns.Add((string)pairs[2 * i], pairs[2 * i + 1].GetType());
				row[i] = pairs[2 * i + 1];
			}
			t.Rows.Add(row);
			return t;
		}

		static private Packet PullIll()
		{
			Packet p = new Packet();
			// FormName holds markup characters so the tests can check that they survive import and
			// export unchanged.
			TableIll.Pull(p, Table("FormType", "t", "FormName", "A & <B>", "Comment", "c", "CompanyIndex", "1",
				"CompanyName", "Acme", "ProductIndex", "2", "ProductName", "n", "ProductClass", "l", "ProductType", "y",
				"ProductApp", "a", "Description", "d", "DataIn", "<Packet><Age Data=\"42\" /><Owner><Name Data=\"Ann\" /></Owner></Packet>",
				"DataOut", "<Packet />", "DataOptPrint", string.Empty));
			return p;
		}

		static private Packet PullApp(string formData)
		{
			Packet p = new Packet();
			TableApp.Pull(p, Table("CurrencyCode", "EUR", "FormName", "F \"A\"", "FormVersion", "2", "FormTitle", "T",
				"FormData", formData, "ContractType", "C", "LockState", 3L));
			return p;
		}

		static private XmlElement Parse(string markup)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(markup);
			return doc.DocumentElement;
		}

		static private string Decode(XmlElement e)
		{
			// Trim drops whitespace around the element text before Base64 decoding, and the bytes
			// are read as UTF-8 text.
			return Encoding.UTF8.GetString(Convert.FromBase64String(e.InnerText.Trim()));
		}

		[Fact]
		public void IllustrationImport()
		{
			Packet p = PullIll();
			Assert.Equal("A & <B>", p.GetString("FormName"));
			Assert.Equal("Acme", p.GetPacket("DataProduct").GetString("CompanyName"));
			Assert.Equal("d", p.GetPacket("DataDescribe").GetString("Description"));
			Assert.Equal(42, p.GetPacket("DataIn").GetInt64("Age"));
			Assert.Equal("Ann", p.GetPacket("DataIn").GetPacket("Owner").GetString("Name"));
		}

		[Fact]
		public void IllustrationExport()
		{
			Packet p = PullIll();
			Packet preview = new Packet();
			preview["Canvas"] = new byte[] { 1, 2 };
			preview["IsSigned"] = true;
			preview["Graphs"] = new byte[][] { new byte[0], new byte[] { 3 } };
			p["DataPreview"] = preview;
			XmlElement e = Parse(TableIll.Markup(p, "inc"));

			// DateActivity is not in the source table, and the test expects the export to stamp it
			// with today's date.
			Assert.Equal(DateTime.Today, DateTime.Parse(e["DateActivity"].GetAttribute("Data"), CultureInfo.InvariantCulture));
			Assert.Equal("A & <B>", e["FormName"].GetAttribute("Data"));
			Packet dataIn = new Packet();
			dataIn.MarkupIn(Decode(e["DataIn"]), "Packet");
			Assert.Equal("Ann", dataIn.GetPacket("Owner").GetString("Name"));
			// An empty DataOptPrint is expected back as a Packet with no values, wrapped in its
			// outer element.
			Assert.Equal("<Packet>\r\n</Packet>\r\n", Decode(e["DataOptPrint"]));
			Assert.Equal("AQI=", Decode(e["TheCanvas"]));
			Assert.Equal("True", e["IsSigned"].GetAttribute("Data"));
			Assert.Equal("Aw==", Decode(e["TheGraphs"]));
		}

		[Fact]
		public void ApplicationImport()
		{
			Packet p = PullApp("Zm9ybQ==");
			Assert.Equal("F \"A\"", p.GetString("FormName"));
			Assert.Equal("Zm9ybQ==", Encoding.UTF8.GetString(p.GetFile("FormData")));
			Assert.Equal(3, p.GetInt64("LockState"));
		}

		[Fact]
		public void ApplicationExport()
		{
			XmlElement e = Parse(TableApp.Markup(PullApp("Zm9ybQ=="), "inc"));
			Assert.Equal("F \"A\"", e["FormName"].GetAttribute("Data"));
			Assert.Equal("Zm9ybQ==", Decode(e["FormData"]));
			Assert.Equal("3", e["LockState"].GetAttribute("Data"));
			// With empty FormData, the export is expected to leave out the FormData element, so
			// the indexer answers null.
			Assert.Null(Parse(TableApp.Markup(PullApp(string.Empty), "inc"))["FormData"]);
		}
	}
}
