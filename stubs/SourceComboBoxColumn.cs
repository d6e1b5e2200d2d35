// Stands in for what Mono's DataGridViewComboBoxColumn leaves out and .NET's does itself: Mono does not
// hand its DataSource to the rows that the user adds, and does not turn the chosen name into its
// ValueMember key or the key back into the name shown. This column does the three for the 手配先 cells.
using System;
using System.Data;
using System.Windows.Forms;

namespace ProcessDirective
{
	public class SourceComboBoxColumn : DataGridViewComboBoxColumn
	{
		protected override void OnDataGridViewChanged()
		{
			base.OnDataGridViewChanged();
			if (DataGridView == null)
			{
				return;
			}
			DataGridView.CellBeginEdit += (sender, e) =>
			{
				if (e.ColumnIndex == Index)
				{
					((DataGridViewComboBoxCell)DataGridView[e.ColumnIndex, e.RowIndex]).DataSource = DataSource;
				}
			};
			DataGridView.CellValueChanged += (sender, e) =>
			{
				if (e.ColumnIndex == Index && e.RowIndex >= 0)
				{
					DataGridViewCell cell = DataGridView[e.ColumnIndex, e.RowIndex];
					object key = Find(DisplayMember, ValueMember, cell.Value);
					if (!Equals(key, cell.Value))
					{
						cell.Value = key;
					}
				}
			};
			DataGridView.CellFormatting += (sender, e) =>
			{
				if (e.ColumnIndex == Index)
				{
					e.Value = Find(ValueMember, DisplayMember, e.Value);
					e.FormattingApplied = true;
				}
			};
		}

		//from 列が value の行の to 列の値（なければ value のまま）
		private object Find(string from, string to, object value)
		{
			foreach (DataRow row in ((DataTable)DataSource).Rows)
			{
				if (row[from].ToString() == Convert.ToString(value))
				{
					return row[to];
				}
			}
			return value;
		}
	}
}
