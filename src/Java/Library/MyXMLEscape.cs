using System.Security;

namespace Library
{
	/// <summary>
	/// Text made safe inside Markup Language.
	/// </summary>
	public class MyXMLEscape
	{
		/// <summary>
		/// Text with &amp;, &lt;, &gt;, &quot; and &apos; escaped for a Markup attribute
		/// </summary>
		static public string Out(string s)
		{
			return SecurityElement.Escape(s);
		}
	}
}
