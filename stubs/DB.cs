// Stand-in for the page framework's database object: SQLite in place of SQL Server. It opens the
// file named by the application setting "database", so every DB of one context reaches the same data.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace com.entree.kernel
{
	public class DB
	{
		private readonly string connectionString;
		private readonly List<string[]> rows = new List<string[]>();
		private string[] names = new string[0];
		private int current = -1;

		public DB(Context ocm)
		{
			connectionString = new SqliteConnectionStringBuilder { DataSource = ocm.Application("database") }.ToString();
		}

		public void Execute(string sql)
		{
			// T-SQL's dateadd(m ,-N, getdate()) is the one form of the given SQL that SQLite lacks.
			sql = Regex.Replace(sql, @"dateadd\(m ,-(\d+), getdate\(\)\)", "datetime('now','localtime','-$1 months')");
			Query(sql, new Dictionary<string, object>());
		}

		internal void Query(string sql, Dictionary<string, object> parameters)
		{
			rows.Clear();
			names = new string[0];
			current = -1;
			using (SqliteConnection cn = new SqliteConnection(connectionString))
			{
				cn.Open();
				SqliteCommand cmd = cn.CreateCommand();
				cmd.CommandText = sql;
				foreach (KeyValuePair<string, object> p in parameters)
					cmd.Parameters.AddWithValue(p.Key, p.Value);
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					do
					{
						if (names.Length == 0 && r.FieldCount > 0)
						{
							names = new string[r.FieldCount];
							for (int i = 0; i < r.FieldCount; i++) names[i] = r.GetName(i);
						}
						while (r.Read())
						{
							string[] row = new string[r.FieldCount];
							for (int i = 0; i < r.FieldCount; i++) row[i] = Convert.ToString(r.GetValue(i));
							rows.Add(row);
						}
					} while (r.NextResult());
				}
			}
		}

		public bool next()
		{
			if (current < rows.Count) current++;
			return current < rows.Count;
		}

		// 1-based column; "" for NULL and when no row is current.
		public string rs(int column)
		{
			return current >= 0 && current < rows.Count ? rows[current][column - 1] : "";
		}

		public string rs(string column)
		{
			return rs(Array.FindIndex(names, n => n.Equals(column, StringComparison.OrdinalIgnoreCase)) + 1);
		}

		// Column names of the last result, for the host that writes the section's rows.
		public string[] columns() { return names; }
	}
}
