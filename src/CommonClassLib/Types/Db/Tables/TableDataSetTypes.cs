/*
 * Row types filled from query results; ToString returns the name field, so list controls show the
 * name.
 */
namespace CommonClassLib.Types.Db.Tables
{
	//id と 名称 を持つマスターの行
	public class マスターTableDataSetType
	{
		public int id;
		public string 名称;

		public override string ToString()
		{
			return 名称;
		}
	}

	public class 社員マスターTableDataSetType
	{
		public string 氏名;

		public override string ToString()
		{
			return 氏名;
		}
	}

	public class 業務マスターTableDataSetType
	{
	}
}
