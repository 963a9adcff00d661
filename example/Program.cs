/*
 * Builds two one-row tables by hand, imports each into a Packet with TableIll.Pull and
 * TableApp.Pull, and writes each Packet as XML to the console with the "inc" argument. The
 * Illustration Packet gets an inner DataPreview Packet after the import and before Markup, so
 * values with no table column still reach the export.
 */
using DataNetModule;
using DataNetUtil;
using Library;
using System;

namespace Example
{
	/// <summary>
	/// Imports one Illustration and one Application record and prints them as XML.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Import and print one record of each table
		/// </summary>
		static public void Main()
		{
			TableBasic ill = new TableBasic();
			// Columns added by name alone hold strings, and Rows.Add fills them in this order, so
			// the two lists must match.
			foreach (string name in "FormType FormName Comment CompanyIndex CompanyName ProductIndex ProductName ProductClass ProductType ProductApp Description DataIn DataOut DataOptPrint".Split(' '))
			{
				ill.Columns.Add(name);
			}
			ill.Rows.Add("Quote", "Term Life", "First quote", "12", "Acme Life", "3", "Term 20", "Life", "Term", "Web", "Twenty years",
				"<Packet><Age Data=\"42\" /></Packet>", "<Packet><Premium Data=\"120\" /></Packet>", "<Packet><Copies Data=\"2\" /></Packet>");
			Packet p = new Packet();
			TableIll.Pull(p, ill);
			Packet preview = new Packet();
			preview["Canvas"] = new byte[] { 137, 80, 78, 71 };
			preview["IsSigned"] = true;
			preview["Graphs"] = new byte[][] { new byte[] { 1, 2, 3 } };
			p["DataPreview"] = preview;
			Console.Write(TableIll.Markup(p, "inc"));

			TableBasic app = new TableBasic();
			foreach (string name in "CurrencyCode FormName FormVersion FormTitle FormData ContractType".Split(' '))
			{
				app.Columns.Add(name);
			}
			// LockState is added last with a long type, so the 1L at the end of Rows.Add lands in
			// it.
			app.Columns.Add("LockState", typeof(long));
			app.Rows.Add("USD", "Term Life", "1.0", "Application", "PGZvcm0+", "Term", 1L);
			Packet a = new Packet();
			TableApp.Pull(a, app);
			Console.Write(TableApp.Markup(a, "inc"));
		}
	}
}
