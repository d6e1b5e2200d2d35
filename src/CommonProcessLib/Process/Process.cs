/*
 * Loads master lists from the database for the form's combo boxes. Each master accessor passes a
 * fixed id-and-name query to Master.GetDatas, which maps column 0 to id and column 1 to 名称.
 * StaffInfo instead wraps each 氏名 in a StaffData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonClassLib.Types.Db.Tables;
using CommonProcessLib.DirectDbAccess.process;
using CommonProcessLib.Types;

namespace CommonProcessLib.Process
{
	internal static class Master
	{
		//SELECT id, 名称 の結果をマスター行にする
		internal static List<マスターTableDataSetType> GetDatas(string sql)
		{
			// A NULL 名称 becomes an empty string through DBNull's ToString, while a NULL id makes
			// Convert.ToInt32 throw.
			return new DbAccesser().SelectData(sql)
				.Select(row => new マスターTableDataSetType { id = Convert.ToInt32(row[0]), 名称 = row[1].ToString() }).ToList();
		}
	}

	public static class Client
	{
		public static List<マスターTableDataSetType> GetDatasFor取引有りフリガナ昇順()
		{
			// Only rows with 取引有り true are returned, ordered by reading and then by id, so rows
			// with equal readings keep a fixed order.
			return Master.GetDatas("SELECT id, 名称 FROM 得意先マスター WHERE 取引有り ORDER BY フリガナ, id");
		}
	}

	public static class Manufacturer
	{
		public static List<マスターTableDataSetType> GetDatas()
		{
			return Master.GetDatas("SELECT id, 名称 FROM メーカーマスター ORDER BY id");
		}

		public static List<マスターTableDataSetType> GetBushoData()
		{
			return Master.GetDatas("SELECT id, 名称 FROM メーカー部署マスター ORDER BY id");
		}
	}

	public static class HowToDelivery
	{
		public static List<マスターTableDataSetType> GetDatas()
		{
			return Master.GetDatas("SELECT id, 名称 FROM 納入方法マスター ORDER BY id");
		}
	}

	public static class ProcessOutline
	{
		public static List<マスターTableDataSetType> GetDatas()
		{
			return Master.GetDatas("SELECT id, 名称 FROM 工程概要マスター ORDER BY id");
		}
	}

	public static class ObtainingMaterial
	{
		public static List<マスターTableDataSetType> GetDatas()
		{
			return Master.GetDatas("SELECT id, 名称 FROM 入手資料マスター ORDER BY id");
		}
	}

	public static class ClientPersonInCharge
	{
		public static List<マスターTableDataSetType> GetDatas()
		{
			return Master.GetDatas("SELECT id, 名称 FROM 得意先担当者マスター ORDER BY id");
		}
	}

	public static class StaffInfo
	{
		//退社日のない社員
		public static List<StaffData> GetWithoutGoOffWorkDay()
		{
			// Only staff with no leaving date are listed, in 社員id order; the query reads just the
			// name column.
			return new DbAccesser().SelectData("SELECT 氏名 FROM 社員マスター WHERE 退社日 IS NULL ORDER BY 社員id")
				.Select(row => new StaffData(new 社員マスターTableDataSetType { 氏名 = row[0].ToString() })).ToList();
		}
	}
}
