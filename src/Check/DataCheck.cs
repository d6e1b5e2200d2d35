/*
 * Reports whether text contains any character from a fixed set of forbidden characters.
 */
namespace ProcessDirective.Check
{
	public static class DataCheck
	{
		//プログラム使用不可文字を含むときtrue
		public static bool IsProgramCheck(string text)
		{
			return text.IndexOfAny("&~\"'></:*?\\|".ToCharArray()) != -1;
		}
	}
}
