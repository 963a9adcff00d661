using System.Security;

namespace Library
{
	/// <summary>
	/// Text made safe inside XML.
	/// </summary>
	public class MyXMLEscape
	{
		/// <summary>
		/// Text with &amp;, &lt;, &gt;, &quot; and &apos; escaped for an XML attribute
		/// </summary>
		static public string Out(string s)
		{
			// All five characters are escaped, so the result fits inside double-quoted Data
			// attributes.
			return SecurityElement.Escape(s);
		}
	}
}
