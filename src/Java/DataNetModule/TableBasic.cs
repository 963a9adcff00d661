using System.Data;

namespace DataNetModule
{
	/// <summary>
	/// A table of named columns and rows, filled by hand or by any adapter.
	/// Its first row is the record that is imported.
	/// </summary>
	public class TableBasic : DataTable
	{
	}
}
