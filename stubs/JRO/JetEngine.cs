// 替身：代替 JRO（Microsoft Jet and Replication Objects）的 COM 类 JRO.JetEngine。
// 此处没有 Jet 引擎与 COM；InfoCenter.mdb 是 SQLite 文件（见 stubs/JetOleDb），
// CompactDatabase 用 SQLite 的 Vacuum Into 把源数据库压缩到目标文件。只含 SystemMaintain 调用到的成员。
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace JRO
{
	public class JetEngine
	{
		//与 Jet 一样，目标文件已存在时失败
		public void CompactDatabase(string SourceConnection, string Destconnection)
		{
			OleDbConnection source = new OleDbConnection();
			source.ConnectionString = SourceConnection;
			source.Open();
			try
			{
				SqliteCommand cmd = source.Inner.CreateCommand();
				cmd.CommandText = "Vacuum Into '" + OleDbConnection.DataSource(Destconnection).Replace("'", "''") + "'";
				cmd.ExecuteNonQuery();
			}
			finally
			{
				source.Close();
			}
		}
	}
}
