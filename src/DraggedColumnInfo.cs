/*
 * Wraps a column name and renders it in brackets, so "Price" becomes "[Price]" and a null name
 * "[]".
 */
namespace SynoDor
{
	struct DraggedColumnInfo
	{
		public DraggedColumnInfo(string column)
		{
			ColumnName = column;
		}

		public string ColumnName { get; }

		public string ColumnNameWithBrackets => "[" + ColumnName + "]";

		public override string ToString()
		{
			return ColumnNameWithBrackets;
		}
	}
}
