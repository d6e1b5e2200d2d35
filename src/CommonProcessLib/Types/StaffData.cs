/*
 * Wraps one 社員マスター row and hands back the same instance it was built with.
 */
using CommonClassLib.Types.Db.Tables;

namespace CommonProcessLib.Types
{
	public class StaffData
	{
		private 社員マスターTableDataSetType 社員;

		public StaffData(社員マスターTableDataSetType data)
		{
			社員 = data;
		}

		public 社員マスターTableDataSetType Get社員()
		{
			return 社員;
		}
	}
}
