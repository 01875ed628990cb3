// 替身：代替 Jet OLE DB 提供者的 System.Data.OleDb.OleDbCommand 及其参数、OleDbDataReader。
// 语句交给 Mono.Data.Sqlite 执行，并照 Jet 的做法：
// 参数按位置绑定（? 与 @名称 都是占位符），Delete * From 是删除，
// CommandType.StoredProcedure 执行数据库文件中保存的同名查询（表 MSysSavedQueries），
// 整数按 Jet 的 Long（Int32）返回。只含 DataAccessLayer 调用到的成员。
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand
	{
		public string CommandText = "";
		public CommandType CommandType = CommandType.Text;
		public OleDbConnection Connection;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();
		//由 OleDbCommandBuilder 生成的命令
		internal SqliteCommand Built;

		public OleDbCommand()
		{
		}

		internal OleDbCommand(SqliteCommand built)
		{
			Built = built;
		}

		public int ExecuteNonQuery()
		{
			return Build().ExecuteNonQuery();
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(Build().ExecuteReader());
		}

		internal SqliteCommand Build()
		{
			if (Built != null) return Built;
			if (Connection == null || Connection.Inner == null) throw new InvalidOperationException("连接没有打开。");
			SqliteCommand cmd = Connection.Inner.CreateCommand();
			string sql = CommandText;
			if (CommandType == CommandType.StoredProcedure)
			{
				cmd.CommandText = "Select SqlText From MSysSavedQueries Where Name = @name";
				cmd.Parameters.Add(new SqliteParameter("@name", CommandText));
				sql = cmd.ExecuteScalar() as string;
				cmd.Parameters.Clear();
				if (sql == null) throw new OleDbException("找不到保存的查询“" + CommandText + "”。");
			}
			sql = Regex.Replace(sql, @"^\s*Delete\s+\*\s+From\b", "Delete From", RegexOptions.IgnoreCase);
			//引号之外的 ? 与 @名称 依次换成 @p0、@p1……
			StringBuilder text = new StringBuilder();
			char quote = '\0';
			int n = 0;
			for (int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				if (quote == '\0' && (c == '\'' || c == '"')) quote = c;
				else if (c == quote) quote = '\0';
				if (quote != '\0' || (c != '?' && c != '@'))
				{
					text.Append(c);
					continue;
				}
				if (c == '@') while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_')) i++;
				text.Append("@p" + n);
				// A placeholder with no matching parameter is bound to DBNull here, whereas Jet
				// fails with a missing-parameter error.
				cmd.Parameters.Add(new SqliteParameter("@p" + n, n < Parameters.Count ? Parameters[n].Value ?? DBNull.Value : DBNull.Value));
				n++;
			}
			cmd.CommandText = text.ToString();
			return cmd;
		}
	}

	public class OleDbParameter
	{
		public string ParameterName;
		public object Value;
	}

	public class OleDbParameterCollection
	{
		private ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public OleDbParameter this[int index]
		{
			get { return (OleDbParameter)list[index]; }
		}

		public OleDbParameter this[string name]
		{
			get
			{
				foreach (OleDbParameter p in list)
				{
					if (p.ParameterName == name) return p;
				}
				return null;
			}
		}

		public OleDbParameter Add(string name, object value)
		{
			OleDbParameter p = new OleDbParameter();
			p.ParameterName = name;
			p.Value = value;
			list.Add(p);
			return p;
		}

		public OleDbParameter Add(string name, OleDbType type)
		{
			// The OleDbType argument is ignored and the parameter starts with a null Value, unlike
			// the library class, which sets the parameter's type from it.
			return Add(name, null);
		}

		public void Clear()
		{
			list.Clear();
		}
	}

	public class OleDbDataReader
	{
		private SqliteDataReader inner;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			inner = reader;
		}

		public int FieldCount
		{
			get { return inner.FieldCount; }
		}

		public bool Read()
		{
			return inner.Read();
		}

		public string GetName(int i)
		{
			return inner.GetName(i);
		}

		public Type GetFieldType(int i)
		{
			Type t = inner.GetFieldType(i);
			return t == typeof(long) ? typeof(int) : t;
		}

		public object GetValue(int i)
		{
			object v = inner.GetValue(i);
			return v is long ? (object)Convert.ToInt32(v) : v;
		}

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
		{
			return inner.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
		}

		public void Close()
		{
			inner.Close();
		}
	}
}
