/*
 * Combo box and date picker subclasses used by the form. MasterComboBox replaces its items and
 * style in one call, and on null it clears both selection and text. NullableDateTimePicker exposes
 * a nullable Value.
 */
using System;
using System.Windows.Forms;

namespace ProcessDirective.UserControlInner
{
	public class MasterComboBox : ComboBox
	{
		public void Create(object[] datas, bool editable)
		{
			Items.Clear();
			Items.AddRange(datas);
			DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
		}

		public void ItemSelect(object data)
		{
			SelectedItem = data;
			if (data == null)
			{
				SelectedIndex = -1;
				Text = string.Empty;
			}
		}
	}

	public class NullableDateTimePicker : DateTimePicker
	{
		public new DateTime? Value
		{
			get { return base.Value; }
			set { base.Value = value.Value; }
		}
	}
}
