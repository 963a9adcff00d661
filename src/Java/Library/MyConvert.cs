using System;
using System.Globalization;

namespace Library
{
	/// <summary>
	/// Values as text, the same on every machine (invariant culture).
	/// </summary>
	public class MyConvert
	{
		/// <summary>
		/// A date as text such as 2026-12-10 00:00:00
		/// </summary>
		static public string ToString(DateTime d)
		{
			// HH is the 24-hour clock, so 3 PM writes 15. The invariant culture keeps digits and
			// separators fixed.
			return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A boolean as True or False
		/// </summary>
		static public string ToString(bool b)
		{
			// Always "True" or "False", which the export tests expect.
			return b.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A number as digits with no separators
		/// </summary>
		static public string ToString(long n)
		{
			// No group separators, so 12345678901 stays "12345678901".
			return n.ToString(CultureInfo.InvariantCulture);
		}
	}
}
