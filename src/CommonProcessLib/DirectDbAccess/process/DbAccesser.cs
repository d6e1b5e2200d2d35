/*
 * Runs SQL against PostgreSQL through Npgsql, opening and disposing a fresh connection built from
 * InitParam.ConnectionString on every call. SelectData copies each result row into a list of
 * column values. ExecuteData returns the first column of the first row, or null when no row comes
 * back.
 */
using System;
using System.Collections.Generic;
using Npgsql;

namespace CommonProcessLib.DirectDbAccess.process
{
	public class DbAccesser
	{
		//検索結果を行ごとの列値リストで返す
		public List<List<Object>> SelectData(string sql, params NpgsqlParameter[] parameters)
		{
			List<List<Object>> result = new List<List<Object>>();
			using (NpgsqlConnection con = new NpgsqlConnection(CommonClassLib.Globals.InitParam.ConnectionString))
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
			{
				cmd.Parameters.AddRange(parameters);
				con.Open();
				using (NpgsqlDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						Object[] row = new Object[reader.FieldCount];
						// GetValues fills row in column order, with NULL columns coming back as
						// DBNull.Value.
						reader.GetValues(row);
						result.Add(new List<Object>(row));
					}
				}
			}
			return result;
		}

		//更新系SQLを実行し、RETURNING の値を返す
		public Object ExecuteData(string sql, params NpgsqlParameter[] parameters)
		{
			using (NpgsqlConnection con = new NpgsqlConnection(CommonClassLib.Globals.InitParam.ConnectionString))
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
			{
				cmd.Parameters.AddRange(parameters);
				con.Open();
				return cmd.ExecuteScalar();
			}
		}
	}
}
