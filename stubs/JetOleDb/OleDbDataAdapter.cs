// 替身：代替 Jet OLE DB 提供者的 System.Data.OleDb.OleDbDataAdapter 与 OleDbCommandBuilder。
// 读取经由 OleDbDataReader（整数为 Int32），更新交给 Mono.Data.Sqlite 的 SqliteDataAdapter 与 SqliteCommandBuilder。
// 只含 DataAccessLayer 调用到的成员。
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;
		public OleDbCommand InsertCommand;
		public OleDbCommand UpdateCommand;
		public OleDbCommand DeleteCommand;

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}

		public int Fill(DataSet ds)
		{
			return Fill(ds, "Table");
		}

		public int Fill(DataSet ds, string srcTable)
		{
			return Fill(ds.Tables.Contains(srcTable) ? ds.Tables[srcTable] : ds.Tables.Add(srcTable));
		}

		public int Fill(DataTable table)
		{
			OleDbDataReader reader = SelectCommand.ExecuteReader();
			try
			{
				for (int i = 0; i < reader.FieldCount; i++)
				{
					if (!table.Columns.Contains(reader.GetName(i))) table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
				}
				int count = 0;
				for (; reader.Read(); count++)
				{
					DataRow row = table.NewRow();
					for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.GetValue(i);
					table.Rows.Add(row);
					row.AcceptChanges();
				}
				return count;
			}
			finally
			{
				reader.Close();
			}
		}

		public int Update(DataSet ds)
		{
			return Update(ds, "Table");
		}

		public int Update(DataSet ds, string srcTable)
		{
			return Update(ds.Tables[srcTable]);
		}

		public int Update(DataTable table)
		{
			// All three commands must be set here; the library adapter needs only those the
			// changed rows call for.
			SqliteDataAdapter adapter = new SqliteDataAdapter();
			adapter.InsertCommand = InsertCommand.Build();
			adapter.UpdateCommand = UpdateCommand.Build();
			adapter.DeleteCommand = DeleteCommand.Build();
			return adapter.Update(table);
		}
	}

	public class OleDbCommandBuilder
	{
		private SqliteCommandBuilder inner;

		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			// Unlike the library's, this builder does not hook the adapter to generate missing
			// commands during Update.
			inner = new SqliteCommandBuilder(new SqliteDataAdapter(adapter.SelectCommand.Build()));
		}

		public OleDbCommand GetInsertCommand()
		{
			return new OleDbCommand(inner.GetInsertCommand());
		}

		public OleDbCommand GetUpdateCommand()
		{
			return new OleDbCommand(inner.GetUpdateCommand());
		}

		public OleDbCommand GetDeleteCommand()
		{
			return new OleDbCommand(inner.GetDeleteCommand());
		}
	}
}
