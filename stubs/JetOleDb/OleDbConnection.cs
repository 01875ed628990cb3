// 替身：代替 Jet OLE DB 提供者（Microsoft.Jet.OLEDB.4.0）的 System.Data.OleDb.OleDbConnection。
// 此处没有 Jet 引擎，工作交给 Mono.Data.Sqlite；InfoCenter.mdb 是一个 SQLite 文件。
// 只含 DataAccessLayer 调用到的成员。
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection Inner;
		public string ConnectionString = "";

		public ConnectionState State
		{
			get { return Inner == null ? ConnectionState.Closed : Inner.State; }
		}

		//Data Source 是相对于当前目录的文件路径，文件不存在时与 Jet 一样打开失败
		public void Open()
		{
			// Calling Open again replaces the open connection instead of throwing
			// InvalidOperationException as the library class does.
			string file = DataSource(ConnectionString);
			if (!File.Exists(file)) throw new OleDbException("找不到文件“" + Path.GetFullPath(file) + "”。");
			Inner = new SqliteConnection("Data Source=" + file);
			Inner.Open();
		}

		public void Close()
		{
			if (Inner == null) return;
			Inner.Close();
			Inner = null;
		}

		internal static string DataSource(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			return (string)builder["Data Source"];
		}

		//Tables：TABLE_NAME、TABLE_TYPE（MSys 开头的是 SYSTEM TABLE）；Columns：指定表的列，DATA_TYPE 为 OleDbType 值
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			// Any schema other than Tables is treated as Columns, only the listed columns are
			// produced, and restrictions must not be null, whereas the library class accepts null
			// restrictions.
			DataTable dt = new DataTable();
			SqliteCommand cmd = Inner.CreateCommand();
			if (schema == OleDbSchemaGuid.Tables)
			{
				dt.Columns.Add("TABLE_NAME");
				dt.Columns.Add("TABLE_TYPE");
				cmd.CommandText = "Select name From sqlite_master Where type='table' And name Not Like 'sqlite%' Order By name";
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						string type = r.GetString(0).StartsWith("MSys") ? "SYSTEM TABLE" : "TABLE";
						if (restrictions[3] == null || type.Equals(restrictions[3])) dt.Rows.Add(r.GetString(0), type);
					}
				}
				return dt;
			}
			dt.Columns.Add("TABLE_NAME");
			dt.Columns.Add("COLUMN_NAME");
			dt.Columns.Add("DATA_TYPE", typeof(int));
			cmd.CommandText = "Pragma table_info('" + restrictions[2].ToString().Replace("'", "''") + "')";
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				while (r.Read())
				{
					string declared = r["type"].ToString().ToUpper();
					OleDbType type = OleDbType.WChar;
					if (declared.Contains("INT")) type = OleDbType.Integer;
					else if (declared.Contains("DATE")) type = OleDbType.Date;
					else if (declared.Contains("BLOB")) type = OleDbType.Binary;
					dt.Rows.Add(restrictions[2], r["name"], (int)type);
				}
			}
			return dt;
		}
	}

	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
	}

	public class OleDbException : DbException
	{
		public System.Collections.Generic.List<OleDbError> Errors = new System.Collections.Generic.List<OleDbError>();

		public OleDbException(string message) : base(message)
		{
			OleDbError error = new OleDbError();
			error.Message = message;
			Errors.Add(error);
		}
	}

	public class OleDbError
	{
		public string Message;
		public int NativeError = 0;
		public string Source = "Mono.Data.Sqlite";
		public string SQLState = "";
	}
}
