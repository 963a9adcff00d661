using System.Data;

namespace DataNetModule
{
	/// <summary>
	/// The fields of one record, by column name.
	/// </summary>
	public class ModuleData
	{
		private DataRow row;

		/// <summary>
		/// The record in the first row of a table
		/// </summary>
		static public ModuleData FromTable(TableBasic t)
		{
			ModuleData d = new ModuleData();
			// Only the first row is kept. An empty table throws here.
			d.row = t.Rows[0];
			return d;
		}
		/// <summary>
		/// A field, as the table holds it
		/// </summary>
		public object GetField(string name)
		{
			// Throws for an unknown column name. A null cell answers DBNull.Value.
			return row[name];
		}
	}
}
