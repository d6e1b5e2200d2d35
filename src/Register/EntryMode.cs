/*
 * Holds a single static flag that setMode overwrites.
 */
namespace ProcessDirective.Register
{
	public static class EntryMode
	{
		private static bool mode;

		public static void setMode(bool entry)
		{
			mode = entry;
		}
	}
}
