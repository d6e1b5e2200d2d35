/*
 * Returns true when all of text encodes in Shift_JIS; otherwise shows an error naming the item and
 * the first bad character.
 */
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace CommonProcessLib
{
	public static class CommonConstantClass
	{
		//Shift_JIS で表せない文字があればメッセージを出して false
		public static bool CheckCode(string text, string itemName)
		{
			// ExceptionFallback makes an unencodable element throw instead of becoming '?', and
			// walking text elements keeps a surrogate pair whole.
			Encoding sjis = Encoding.GetEncoding(932, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
			TextElementEnumerator chars = StringInfo.GetTextElementEnumerator(text);
			while (chars.MoveNext())
			{
				try
				{
					sjis.GetBytes(chars.GetTextElement());
				}
				catch (EncoderFallbackException)
				{
					MessageBox.Show(string.Format("{0}に使用できない文字「{1}」が含まれています", itemName, chars.GetTextElement()), Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return false;
				}
			}
			return true;
		}
	}
}
