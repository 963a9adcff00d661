/*
 * Converts between database records and Packets, and writes Packets out as tab-indented XML text
 * whose root tag is named from a caller-supplied extension. Each Pull overload maps a TableBasic
 * to a ModuleData, then copies its fields into a Packet. Each Markup writes the same keys back out
 * as Data-attribute elements, with nested packets and binary content embedded as Base64 text.
 * TableIll groups its fields into nested packets, while TableApp keeps a flat set of keys with
 * FormData held as bytes.
 */
using Library;
using DataNetModule;
using System;
using System.Text;

namespace DataNetUtil
{
	/// <summary>
	/// Import and export data to XML. 
	/// Conforms to &lt;Illustration.inc&gt;
	/// </summary>
	public class TableIll
	{
		/// <summary>
		/// Import a table and build a Packet
		/// </summary>
		/// <param name="p">Packet destination</param>
		/// <param name="t">Table source</param>
		static public void Pull(Packet p, TableBasic t)
		{
			// Goes through ModuleData.FromTable so that both overloads share one field mapping.
			TableIll.Pull(p, ModuleData.FromTable(t));
		}
		/// <summary>
		/// Import from a ModuleData and build a Packet
		/// </summary>
		/// <param name="p">Packet destination</param>
		/// <param name="d">Structure source</param>
		static public void Pull(Packet p, ModuleData d)
		{
			// Each cast to string throws InvalidCastException if the stored field holds another
			// type.
			p["FormType"] = (string)d.GetField("FormType");
			p["FormName"] = (string)d.GetField("FormName");
			p["Comment"] = (string)d.GetField("Comment");
			Packet pCo = new Packet();
			pCo["CompanyIndex"] = (string)d.GetField("CompanyIndex");
			pCo["CompanyName"] = (string)d.GetField("CompanyName");
			pCo["ProductIndex"] = (string)d.GetField("ProductIndex");
			pCo["ProductName"] = (string)d.GetField("ProductName");
			pCo["ProductClass"] = (string)d.GetField("ProductClass");
			pCo["ProductType"] = (string)d.GetField("ProductType");
			pCo["ProductApp"] = (string)d.GetField("ProductApp");
			Packet pDe = new Packet();
			pDe["Description"] = (string)d.GetField("Description");
			Packet pdataIn = new Packet();
			// These three fields hold packet markup text. MarkupIn parses each one under a
			// "Packet" root into a nested packet, which Markup later re-wraps in the same root.
			pdataIn.MarkupIn((string)d.GetField("DataIn"), "Packet");
			Packet pdataOut = new Packet();
			pdataOut.MarkupIn((string)d.GetField("DataOut"), "Packet");
			Packet pdataOptPrint = new Packet();
			pdataOptPrint.MarkupIn((string)d.GetField("DataOptPrint"), "Packet");
			// do not load DataPreview since there is recorded graphs
			p["DataProduct"] = pCo;
			// The keys stored here are the ones Markup reads back with GetPacket, except
			// DataPreview, which Pull never sets.
			p["DataDescribe"] = pDe;
			p["DataIn"] = pdataIn;
			p["DataOut"] = pdataOut;
			p["DataOptPrint"] = pdataOptPrint;
		}
		/// <summary>
		/// Tabs and new-lines are added for readability.
		/// </summary>
		/// <param name="p">Packet source</param>
		/// <param name="extension">Usually the table name</param>
		/// <returns>Packet in XML</returns>
		static public string Markup(Packet p, string extension)
		{
			// Each element goes on its own CRLF-terminated line, indented by one tab.
			string s = string.Empty;
			s += "<Illustration." + extension + ">\r\n";

			Packet pCo = p.GetPacket("DataProduct");
			Packet pDe = p.GetPacket("DataDescribe");
			Packet pdataIn = p.GetPacket("DataIn");
			Packet pdataOut = p.GetPacket("DataOut");
			Packet pdataOptPrint = p.GetPacket("DataOptPrint");
			Packet pdataPreview = p.GetPacket("DataPreview");

			// DateActivity is not read from the packet: it is always the date on which Markup
			// runs, so exports made on different days differ.
			s += "\t<DateActivity Data=\"" + MyConvert.ToString(DateTime.Today) + "\" />\r\n";
			// Values sit inside double-quoted attributes, so they pass through MyXMLEscape.Out
			// first.
			s += "\t<FormType Data=\"" + MyXMLEscape.Out(p.GetString("FormType")) + "\" />\r\n";
			s += "\t<FormName Data=\"" + MyXMLEscape.Out(p.GetString("FormName")) + "\" />\r\n";
			s += "\t<Comment Data=\"" + MyXMLEscape.Out(p.GetString("Comment")) + "\" />\r\n";
			s += "\t<Description Data=\"" + MyXMLEscape.Out(pDe.GetString("Description")) + "\" />\r\n";
			s += "\t<CompanyIndex Data=\"" + MyXMLEscape.Out(pCo.GetString("CompanyIndex")) + "\" />\r\n";
			s += "\t<CompanyName Data=\"" + MyXMLEscape.Out(pCo.GetString("CompanyName")) + "\" />\r\n";
			s += "\t<ProductIndex Data=\"" + MyXMLEscape.Out(pCo.GetString("ProductIndex")) + "\" />\r\n";
			s += "\t<ProductName Data=\"" + MyXMLEscape.Out(pCo.GetString("ProductName")) + "\" />\r\n";
			s += "\t<ProductClass Data=\"" + MyXMLEscape.Out(pCo.GetString("ProductClass")) + "\" />\r\n";
			s += "\t<ProductType Data=\"" + MyXMLEscape.Out(pCo.GetString("ProductType")) + "\" />\r\n";
			s += "\t<ProductApp Data=\"" + MyXMLEscape.Out(pCo.GetString("ProductApp")) + "\" />\r\n";
			s += "\t<DataIn>\r\n";
			// The nested markup is wrapped in a Packet root, encoded as UTF-8 and then as Base64,
			// so its tags never mix with the surrounding XML. A reader must decode the Base64
			// before calling MarkupIn.
			s += Convert.ToBase64String((new UTF8Encoding()).GetBytes("<Packet>" + "\r\n" + pdataIn.MarkupOut(false) + "</Packet>" + "\r\n"));
			s += "\r\n";
			s += "\t</DataIn>\r\n";
			s += "\t<DataOut>\r\n";
			s += Convert.ToBase64String((new UTF8Encoding()).GetBytes("<Packet>" + "\r\n" + pdataOut.MarkupOut(false) + "</Packet>" + "\r\n"));
			s += "\r\n";
			s += "\t</DataOut>\r\n";
			s += "\t<DataOptPrint>\r\n";
			s += Convert.ToBase64String((new UTF8Encoding()).GetBytes("<Packet>" + "\r\n" + pdataOptPrint.MarkupOut(false) + "</Packet>" + "\r\n"));
			s += "\r\n";
			s += "\t</DataOptPrint>\r\n";

			// if canvas recorded
			byte[] canvas;
			// The canvas block and its IsSigned flag are written only when a Canvas entry exists
			// and is non-empty.
			if (pdataPreview.TestValue("Canvas"))
			{
				canvas = pdataPreview.GetFile("Canvas");
				if (canvas.Length > 0)
				{
					s += "\t<TheCanvas>\r\n";
					// The canvas is encoded as Base64 twice: the bytes become Base64 text, and
					// that text's UTF-8 bytes are encoded again. For example, 3 bytes become 4
					// characters, which then become 8.
					s += Convert.ToBase64String((new UTF8Encoding()).GetBytes(Convert.ToBase64String(canvas)));
					s += "\r\n";
					s += "\t</TheCanvas>\r\n";
					s += "\t<IsSigned Data=\"" + MyConvert.ToString(pdataPreview.GetBoolean("IsSigned")) + "\" />\r\n";
				}
			}
			// look for any recorded graphs
			string graph_base64 = string.Empty;
			// Each non-empty graph becomes Base64 text, and the texts are joined with tabs. For
			// example, two 3-byte graphs give "xxxx\tyyyy" (9 characters), and this whole string
			// is then encoded as Base64 once more.
			if (pdataPreview.TestArray("Graphs"))
			{
				int SizeOfGraphs = pdataPreview.SizeArray("Graphs");
				for (int i = 0; i < SizeOfGraphs; i++)
				{
					byte[] graph = pdataPreview.GetFile("Graphs", i);
					if (graph.Length > 0)
					{
						// A tab goes only before the second and later graphs. Because tab is
						// outside the Base64 alphabet, splitting on tabs recovers each graph.
						if (graph_base64.Length > 0)
						{
							graph_base64 += "\t";
						}
						graph_base64 += Convert.ToBase64String(graph);
					}
				}
			}
			// TheGraphs is left out entirely when no graph had any bytes.
			if (graph_base64.Length > 0)
			{
				s += "\t<TheGraphs>\r\n";
				s += Convert.ToBase64String((new UTF8Encoding()).GetBytes(graph_base64));
				s += "\r\n";
				s += "\t</TheGraphs>\r\n";
			}
			s += "</Illustration." + extension + ">\r\n";
			return s;
		}
	}

	/// <summary>
	/// Import and export data to XML. 
	/// Conforms to &lt;Application.inc&gt;
	/// </summary>
	public class TableApp
	{
		/// <summary>
		/// Import a table and build a Packet
		/// </summary>
		/// <param name="p">Packet destination</param>
		/// <param name="t">Table source</param>
		static public void Pull(Packet p, TableBasic t)
		{
			// Uses the same table-to-ModuleData path as TableIll.
			TableApp.Pull(p, ModuleData.FromTable(t));
		}
		/// <summary>
		/// Import from a ModuleData and build a Packet
		/// </summary>
		/// <param name="p">Packet destination</param>
		/// <param name="d">Structure source</param>
		static public void Pull(Packet p, ModuleData d)
		{
			p["CurrencyCode"] = (string)d.GetField("CurrencyCode");
			p["FormName"] = (string)d.GetField("FormName");
			p["FormVersion"] = (string)d.GetField("FormVersion");
			p["FormTitle"] = (string)d.GetField("FormTitle");
			// The FormData string is stored as its UTF-8 bytes without any Base64 decoding. An
			// empty string leaves the key unset.
			string sbase64 = (string)d.GetField("FormData");
			if (sbase64.Length > 0)
			{
				p["FormData"] = (new UTF8Encoding()).GetBytes(sbase64);
			}
			p["ContractType"] = (string)d.GetField("ContractType");
			// This unboxes to long, so a stored value of any other numeric type, such as int,
			// throws InvalidCastException.
			p["LockState"] = (long)d.GetField("LockState");

		}
		/// <summary>
		/// Tabs and new-lines are added for readability.
		/// </summary>
		/// <param name="p">Packet source</param>
		/// <param name="extension">Usually the table name</param>
		/// <returns>Packet in XML</returns>
		static public string Markup(Packet p, string extension)
		{
			string s = string.Empty;
			s += "<Application." + extension + ">\r\n";

			s += "\t<CurrencyCode Data=\"" + MyXMLEscape.Out(p.GetString("CurrencyCode")) + "\" />\r\n";
			s += "\t<FormName Data=\"" + MyXMLEscape.Out(p.GetString("FormName")) + "\" />\r\n";
			s += "\t<FormVersion Data=\"" + MyXMLEscape.Out(p.GetString("FormVersion")) + "\" />\r\n";
			s += "\t<FormTitle Data=\"" + MyXMLEscape.Out(p.GetString("FormTitle")) + "\" />\r\n";
			// The stored bytes are written as Base64. After a Pull, those bytes are already the
			// UTF-8 of the original text, so that text gets encoded once more here.
			byte[] formB64 = p.GetFile("FormData");
			if (formB64.Length > 0)
			{
				s += "\t<FormData>\r\n";
				s += Convert.ToBase64String(formB64);
				s += "\r\n";
				s += "\t</FormData>\r\n";
			}
			s += "\t<ContractType Data=\"" + MyXMLEscape.Out(p.GetString("ContractType")) + "\" />\r\n";
			// LockState is read as a 64-bit value and written through MyConvert.ToString.
			s += "\t<LockState Data=\"" + MyConvert.ToString(p.GetInt64("LockState")) + "\" />\r\n";
			s += "</Application." + extension + ">\r\n";
			return s;
		}
	}
}
