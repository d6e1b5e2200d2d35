// Stands in for MaskedTextBox.ValidateText(), which Mono leaves unimplemented (NotImplementedException).
// Like .NET's, it converts Text to ValidatingType and returns null when that fails.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ProcessDirective
{
	public class ValidatingMaskedTextBox : MaskedTextBox
	{
		public new object ValidateText()
		{
			try
			{
				return TypeDescriptor.GetConverter(ValidatingType).ConvertFromString(Text);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
