/*
 * Wraps one OLE DB connection, one command and one data adapter built on that command, so every
 * query, update, stored-procedure call and schema lookup in the class runs through the same shared
 * command object. Each method overwrites the command's text and type before it runs, so a call's
 * SQL lasts only until the next call, and UpdateDB depends on the SELECT left there by the last
 * query. The connection string is stored first and applied by ConnectDB when it opens the
 * connection. The reader, non-query and BLOB methods need that open connection, while the adapter
 * fills also work on a closed one because Fill opens and closes it itself. BLOB helpers copy one
 * column in fixed-size chunks to a file or a memory stream, and the schema helpers list tables and
 * their columns.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
using System.IO;


namespace DataAccessLayer
{

	/// <summary>
	/// 处理OLE DB提供者的访问类，该类用于访问所有的OLE DB数据库对象，如Access、SQL server等
	/// </summary>
	public class OLEDBAccessObj
	{
		/// <summary>
		/// Created once in CreateObject and reused. Its ConnectionString is assigned from
		/// _ConnectionStr only inside ConnectDB, so changing ConnectionStr has no effect until the
		/// next ConnectDB.
		/// </summary>
		private OleDbConnection _Connection;	//OleDbConnection类型实例对象
		/// <summary>
		/// Shared by every method and also serves as the adapter's SelectCommand, which is what
		/// UpdateDB's command builder reads.
		/// </summary>
		private OleDbCommand _Command;	//OleDbCommand类型实例对象
		private OleDbDataAdapter _DataAdapter;	//OleDbDataAdapter 类型实例对象
		/// <summary>
		/// Holds the reader most recently returned by GetSQLDataReader. Callers close it
		/// themselves, as GetMaxValueFromTable and the BLOB methods do.
		/// </summary>
		private OleDbDataReader _DataReader;	//OleDbDataReader 类型实例对象
		/// <summary>
		/// The last DataSet built by either GetSQLDataSet overload; CloseConnection disposes it.
		/// </summary>
		private DataSet _DataSet;	//DataSet类型实例对象
		private string _ConnectionStr;	 //数据库连接字符串
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public OLEDBAccessObj()
		{
			// An empty string makes ConnectDB throw until ConnectionStr is set.
			_ConnectionStr = "";	
			CreateObject();
		}
		/// <summary>
		/// 重载构造函数
		/// </summary>
		/// <param name="strConnection">数据库连接字符串</param>
		public OLEDBAccessObj(string strConnection)
		{
			_ConnectionStr = strConnection;
			CreateObject();
		}
		/// <summary>
		/// 访问数据库的连接字符串
		/// </summary>
		public string ConnectionStr
		{
			get
			{
				return _ConnectionStr;
			}
			set
			{
				// Only stored here; the live connection picks it up at the next ConnectDB.
				_ConnectionStr = value;
			}
		 }
		 /// <summary>
		 /// 设置/获取SQL的命令
		 /// </summary>
		 public string strSQLCommand
		{
			get
			{
				if (_Command == null)
				{
					return "";
				}
				// UpdateDB compares this value with the empty string to decide whether a SELECT
				// has been set.
				return _Command.CommandText;
			}
			set
			{
				if (_Command == null)
				{
					throw(new Exception("设置SQL命令的Command对象为null"));
				}
				// Forcing text mode keeps a stored-procedure type left by ExecSQLCommand2 from
				// making the new text run as a procedure name.
				_Command.CommandType = System.Data.CommandType.Text;
				_Command.CommandText = value;
			}
		}
		/// <summary>
		///创建访问对象（即ＡＤＯ对象）
		/// </summary>
		private void CreateObject()
		{

			_Connection = new OleDbConnection();
			_Command = new OleDbCommand();
			// Binding the command here means every later command runs on this one connection, in
			// whatever state it is in.
			_Command.Connection = _Connection;
			// Passing the command makes it the adapter's SelectCommand. Fill then runs whatever
			// text was last put on _Command, and the command builder in UpdateDB derives its
			// INSERT, UPDATE and DELETE statements from that text.
			_DataAdapter = new OleDbDataAdapter(_Command);

		}
		/// <summary>
		/// 打开数据库连接
		/// </summary>
		/// <returns>如果成功返回 True，否则返回False</returns>
		public bool ConnectDB()
		{
			//ConnectionStr是否为空
			if (_ConnectionStr ==string.Empty)
			{
				// Only the empty string is caught here; a null string passes on to Open.
				throw(new  Exception("未指定连接字符串"));
			}
			// Reopening is refused: an already open connection throws instead of returning false.
			if (_Connection.State==System.Data.ConnectionState.Open)
			{
				throw(new Exception("数据库连接已经打开"));
			}
			// Copying the string only now lets ConnectionStr change between connections, since the
			// connection is closed whenever this assignment is reached.
			_Connection.ConnectionString = _ConnectionStr;
			try
			{
				_Connection.Open();
			}
			catch (System.InvalidOperationException e)
			{
				// Open raises InvalidOperationException when the connection cannot be opened from
				// its current state. It is rethrown with the provider's message appended.
				throw(new Exception("数据库连接已经被打开了，不能再一次打开，在OLEDBAccessObj.ConnectDB中，系统提示："+e.Message));
			}
			catch (OleDbException e)
			{
				// The throw inside the loop ends the method on the first provider error, so only
				// Errors[0] is ever reported.
				for (int i=0; i<e.Errors.Count;i++)
				{
					throw(new Exception("Index#" + i + " Message:" + e.Errors[i].Message + 
						" Native:" + e.Errors[i].NativeError.ToString() + " Source:" +
						e.Errors[i].Source + " SQL:" + e.Errors[i].SQLState));
				}
				// Reached only when the OleDbException carries no errors, the one case where
				// ConnectDB returns false instead of throwing.
				return false;
			}
			return true;
		}       
		/// <summary>
		/// 关闭数据库连接
		/// </summary>
		public void CloseConnection( )
		{
			// Closing an already closed connection does nothing, so this can be called more than
			// once.
			_Connection.Close();
			if (_DataSet!=null)
			{
				// Disposes the DataSet last returned by GetSQLDataSet, even if the caller is still
				// holding it.
				_DataSet.Dispose();
			}
		}
		/// <summary>
		/// 根据SQL命令获取并返回DataSet对象
		/// </summary>
		/// <param name="strSQL">用于获取记录集的SQL命令</param>
		/// <param name="strTableName">为DataAdapter的Fill方法提供表名</param>
		/// <returns>数据集</returns>
		public DataSet GetSQLDataSet(string strSQL,string strTableName)
		{
			try
			{
				// The type is reset because ExecSQLCommand2 leaves the shared command in
				// stored-procedure mode.
				_Command.CommandType = System.Data.CommandType.Text;
				// Parameters are not cleared here, so any added by an earlier parameterized call
				// stay attached to the shared command.
				_Command.CommandText = strSQL;
				// A fresh DataSet is made on each call, so earlier results are not merged into it.
				// It replaces the one that CloseConnection would dispose.
				_DataSet = new DataSet();
				if (strTableName==null)
				{
					// With no name given, the adapter uses its default table name, "Table". That
					// is also the name UpdateDB(DataSet, null) writes back.
					_DataAdapter.Fill(_DataSet);					
				}
				else
				{
					_DataAdapter.Fill(_DataSet,strTableName);
				}
				return _DataSet;
			}
			catch (Exception e)
			{
				// Every exception type is caught and rethrown as a plain Exception with only the
				// original message appended, so callers cannot catch an OleDbException from here.
				throw(new Exception("根据SQL命令返回数据集时出错，在OLEDBAccessObj.getSQLDataSet中，系统提示："+e.Message));
			}
		}
		/// <summary>
		/// 根据SQL命令返回一个DataTable
		/// </summary>
		/// <param name="strSQL">用于获取记录集的SQL命令</param>
		/// <param name="strTableName"> TableName for dataset table name if null table1 is added</param>
		/// <returns></returns>
		public DataTable GetSQLDataTable(string strSQL,string strTableName)
		{
			try
			{
				_Command.CommandType = System.Data.CommandType.Text;
				_Command.CommandText = strSQL;
				DataTable  myTable;
				if (strTableName==null)
				{
					// The default name used when none is given. Unlike in GetSQLDataSet, this
					// table is not added to any DataSet.
					myTable = new DataTable("table1");					
				}
				else
				{
					myTable = new DataTable(strTableName);
				}
				// If the connection is closed, Fill opens it and closes it again afterwards, so
				// this works even before ConnectDB.
				_DataAdapter.Fill(myTable);
				return myTable;
			} 
			catch (Exception e)
			{
				throw(new Exception("根据SQL命令返回DataTable时出错，在OLEDBAccessObj.getSQLDataTable中，系统提示："+e.Message));
			}
		}
		/// <summary>
		/// 根据SQL命令，返回一个DataReader对象
		/// </summary>
		/// <param name="strSQL">用于获取记录集的SQL命令</param>
		/// <returns>数据读取对象</returns>
		public OleDbDataReader GetSQLDataReader(string strSQL)
		{
			// Unlike Fill, ExecuteReader needs a connection that ConnectDB has already opened.
			_Command.CommandType = System.Data.CommandType.Text;
			_Command.CommandText = strSQL;
			try
			{
				// The reader is kept in _DataReader and also returned, and the caller closes it.
				// Only InvalidExpressionException is wrapped below; other exceptions, such as an
				// OleDbException from bad SQL, reach the caller unchanged.
				_DataReader =_Command.ExecuteReader();
				return _DataReader;
			}
			catch (InvalidExpressionException e)
			{
				throw(new Exception("根据SQL命令返回记录集时出错，在OLEDBAccessObj.getSQLDataReader中，系统提示："+e.Message));
			}
		}
		/// <summary>
		/// 执行SQL命令，用于执行ACTION命令如Insert、Delete、Update命令
		/// </summary>
		/// <param name="strSQL">包含Insert、Delete、Update的SQL命令</param>
		/// <returns>执行SQL命令所影响的行数</returns>
		public  int ExecSQLCommand(string strSQL)
		{
			// Reset to text mode in case the last call ran a stored procedure.
			_Command.CommandType = System.Data.CommandType.Text;
			_Command.CommandText = strSQL; 
			try
			{
				// Returns the provider's affected-row count and needs an open connection. Only
				// InvalidOperationException, such as one from a closed connection, is wrapped
				// below.
				return _Command.ExecuteNonQuery();
			}
			catch (System.InvalidOperationException e)
			{
				throw(new Exception("执行SQL命令时出错，在OLEDBAccessObj.ExecSQLCommand中，系统提示："+e.Message));
			}
 
		}
		/// <summary>
		/// 执行存储过程，必须在指定存储过程名称的同时，指定存储过程的参数内容
		/// </summary>
		/// <param name="strSQLCommandName">存储过程名称</param>
		/// <param name="Parameters">存储过程的参数</param>
		/// <returns>执行存储过程所影响的行数</returns>
		public int ExecSQLCommand2(string strSQLCommandName,ListDictionary Parameters)
		{
			int Result;
			// Leaves the shared command in stored-procedure mode; the text-query methods set it
			// back to Text before they run.
			_Command.CommandType = System.Data.CommandType.StoredProcedure;
			_Command.CommandText = strSQLCommandName; 
			// Clearing first stops a previous call's parameters from being sent again.
			_Command.Parameters.Clear();
			// OLE DB binds parameters by position, not by name, and ListDictionary enumerates in
			// insertion order, so callers must add entries in the procedure's parameter order. A
			// null Parameters throws NullReferenceException here.
			foreach(DictionaryEntry deParameter in Parameters)
			{
				// Add(name, value) infers the OleDbType from the value's runtime type. The key's
				// ToString becomes the parameter name.
				_Command.Parameters.Add(deParameter.Key.ToString(),deParameter.Value);
			}
			try
			{
				Result = _Command.ExecuteNonQuery();
			}
			catch (InvalidOperationException e)
			{
				throw(new Exception("执行存储过程时出错，在OLEDBAccessObj.ExecSQLCommand2中，系统提示："+e.Message));
			}
			return Result;
		}
		/// <summary>
		/// 根据传入的dataset和datatable名称，更新数据库
		/// </summary>
		/// <param name="ds">需要更新的dataset</param>
		/// <param name="dsTableName">dataset中需要更新的table名称</param>
		/// <returns>true: 更新成功，否则抛出异常</returns>
		public bool UpdateDB(DataSet ds,string dsTableName)
		{
			try
			{
				// strSQLCommand reads the shared command's text, so this only checks that some
				// text is there. For the builder to produce matching commands, that text must be
				// the SELECT the data was filled with.
				if (strSQLCommand == "")
				{
					throw(new Exception("要更新数据库，必须指定一条有效的Select命令，该命令可返回原始数据集"));
				}
				// The builder reads the adapter's SelectCommand, which is _Command. To generate
				// UPDATE and DELETE, that SELECT must return a primary key or unique column.
				OleDbCommandBuilder MyCommandBuilder = new OleDbCommandBuilder(_DataAdapter);
				_DataAdapter.InsertCommand = MyCommandBuilder.GetInsertCommand();
				_DataAdapter.UpdateCommand = MyCommandBuilder.GetUpdateCommand();
				_DataAdapter.DeleteCommand = MyCommandBuilder.GetDeleteCommand();
				if (dsTableName==null)
				{
					// Without a name, Update writes the table mapped to the default "Table", which
					// is the name GetSQLDataSet gives when its table name is null.
					_DataAdapter.Update(ds);
				}
				else
				{
					_DataAdapter.Update(ds,dsTableName);
				}
			}
			catch (System.Exception e)
			{
				throw(new Exception("更新数据库时出错，在OLEDBAccessObj.UpdateDB中，系统提示："+e.Message));
			}
			// Never returns false; failure is reported only through the rethrown exception.
			return true;
		}
		
		/// <summary>
		/// 回退对数据集的更改
		/// </summary>
		/// <param name="ds">执行回退操作的dataset</param>
		/// <param name="dsTableName">执行回退操作的dataset中包含的table名称</param>
		public void DBRejectChanges(DataSet ds,string dsTableName)
		{
			if (ds == null)
			{
				throw(new Exception("DataSet不能为null，在OLEDBAccessObj.DBRejectChanges中"));
			}
			if (dsTableName == null )
			{
				// A null name rejects pending changes in every table of the set. Otherwise only
				// the named table is reset, and an unknown name yields a null table, so
				// RejectChanges throws NullReferenceException.
				ds.RejectChanges();
			}
			else
			{
				ds.Tables[dsTableName].RejectChanges();
			}
		}
		/// <summary>
		/// 根据传入的datatable，更新数据库
		/// </summary>
		/// <param name="dt">需要更新的 datatable</param>
		/// <returns>true: 更新成功，否则抛出异常</returns>
		public bool UpdateDB(DataTable dt)
		{
			try
			{
				if (strSQLCommand == "")
				{
					throw(new Exception("要更新数据库，必须指定一条有效的Select命令，该命令可返回原始数据集"));
				}
				OleDbCommandBuilder MyCommandBuilder = new OleDbCommandBuilder(_DataAdapter);
				_DataAdapter.InsertCommand = MyCommandBuilder.GetInsertCommand();
				_DataAdapter.UpdateCommand = MyCommandBuilder.GetUpdateCommand();
				_DataAdapter.DeleteCommand = MyCommandBuilder.GetDeleteCommand();
				// The rows are written with the commands built from the current SELECT, whatever
				// the table's own TableName is.
				_DataAdapter.Update(dt);
			}
			catch (System.Exception e)
			{
				throw(new Exception("更新数据库时出错，在OLEDBAccessObj.UpdateDB中，系统提示："+e.Message));
			}
			return true;
		}
		
		/// <summary>
		/// 回退对数据集的更改
		/// </summary>
		/// <param name="dt">执行回退操作的datatable</param>
		
		public void DTRejectChanges(DataTable dt)
		{
			if (dt == null)
			{
				throw(new Exception("DataTable不能为null，在OLEDBAccessObj.DTRejectChanges中"));
			}
			// Restores every row to its original values and drops added rows, so the table matches
			// its last AcceptChanges or fill.
			dt.RejectChanges();
		}
  	/// <summary>
		/// 获取唯一ID值
		/// </summary>
		/// <param name="TableName">表名</param>
		/// <param name="ColumnName">列名</param>
		/// <returns>该列的最大值</returns>
		public int GetMaxValueFromTable(string TableName,string ColumnName)
		{
			// Only empty strings are rejected. A null name passes this check and is concatenated
			// into the SQL as an empty string.
			if (TableName == string.Empty)
			{
				throw(new Exception("传入的表名参数TableName为空，在OLEDBAccessObj.GetMaxValueFromTable中"));
			}
			if (ColumnName == string.Empty)
			{
				throw(new Exception("传入的列名参数ColumnName为空，在OLEDBAccessObj.GetMaxValueFromTable中"));
			}
			// For example, this builds "Select Max(OnlyFile.OnlyFileID) As MaxID From OnlyFile"
			// for GetNextID. Both names are placed into the SQL text as given.
			string strSQL = "Select Max(" + TableName+"."+ColumnName +") As MaxID From "+TableName;
			// Goes through ExecuteReader, so the connection must already be open.
			OleDbDataReader Reader = GetSQLDataReader(strSQL);
			// An aggregate without GROUP BY always yields exactly one row, even for an empty
			// table, so the result of Read is not checked.
			Reader.Read();
			// MAX over no rows is NULL, which is returned as 0, so GetNextID yields 1 for an empty
			// table.
			if (Reader.GetValue(0) == DBNull.Value)
			{
				Reader.Close();
				return 0;
			}
			else
			{
				// Unboxing to int works only if the provider returns an Int32; a column of another
				// numeric type throws InvalidCastException.
				int Result = (int)(Reader.GetValue(0));
				// Closed before returning in both branches, so the shared connection is free for
				// the next command.
				Reader.Close();
				return Result;
			}
		}
		/// <summary>
		/// 执行删除表的全部行
		/// </summary>
		/// <param name="TableName">数据库表的名称</param>
		public void ClearTable(string TableName)
		{

			// A null name throws NullReferenceException on Trim, while a blank name is silently
			// ignored.
			if (TableName.Trim() == string.Empty)
			{
				return;
			}
			string strSQL;
			// With no WHERE clause, this removes every row. The table name is placed into the SQL
			// as given.
			strSQL = "Delete * From " + TableName;
			this.ExecSQLCommand(strSQL);
		}
		/// <summary>
		/// 返回连接状态，只有当Connection是Open状态的时候才能返回 true
		/// </summary>
		/// <returns>有效的连接返回true；无效的连接返回false</returns>
		public bool IsConnected()
		{
			return (_Connection.State == System.Data.ConnectionState.Open);
		}
		/// <summary>
		/// 执行含有BLOB字段的SQL命令，该方法只能执行含有一个BLOB字段的命令
		/// </summary>
		/// <param name="strSQL"></param>
		/// <param name="ParameterName">参数名称，如果是access 数据库设置为null, 否则为"@参数名称"（Like DataBuffer）</param>
		/// <param name="byteValue">BLOB字段的值</param>
		public int DoWithBLOBField(string strSQL,string ParameterName,byte[] byteValue)
		{
			if (_Connection == null)	//用于操作BLOB字段的连接对象
			{
				throw(new Exception("未创建数据连接对象，在OLEDBAccessObj.DoWithBLOBField中"));
			}
			// Unlike the fill methods, this needs ConnectDB to have been called, because
			// ExecuteNonQuery needs an open connection.
			if (!this.IsConnected())
			{
				throw(new Exception("数据库连接已关闭，在OLEDBAccessObj.DoWithBLOBField"));
			}
			if (_Command == null)
			{
				_Command = new OleDbCommand();
			}
			// Rebinding and resetting to Text undo any stored-procedure state left on the shared
			// command.
			_Command.Connection = _Connection;
			_Command.CommandType = System.Data.CommandType.Text;
			_Command.CommandText = strSQL;
			// Exactly one parameter is sent, so strSQL must contain a single placeholder for the
			// BLOB value.
			_Command.Parameters.Clear();
			// The type is set explicitly to Binary instead of being inferred from the value.
			_Command.Parameters.Add(ParameterName, OleDbType.Binary).Value = byteValue;
			try
			{
				return _Command.ExecuteNonQuery();
			}
			catch (System.Exception e)
			{
				throw(new Exception("向数据库中插入BLOB字段时发生错误，在OLEDBAccessObj.DoWithBLOBField中，系统提示："+e.Message));
			}
		}
		/// <summary>
		/// 从数据库中读取出BLOB字段的内容，并将其存储到文件中。该函数只能根据一个BLOB字段进行处理
		/// </summary>
		/// <param name="strSQL">SELECT命令</param>
		/// <param name="BLOBFieldIndex">要读取的BLOB字段的索引，从0开始</param>
		/// <param name="SaveFileName">将BLOB字段写入的文件名称</param>
		public void SaveBLOBToFile(string strSQL,int BLOBFieldIndex,string SaveFileName)
		{
			// Chunks are 100 bytes, so a large field is read in many GetBytes calls instead of
			// being loaded whole.
			int StreamChunkSize = 100;
			byte[] StreamChunk = new byte[StreamChunkSize];
			long StartPosition = 0;
			FileStream fs = null;
			BinaryWriter bw;
			OleDbDataReader MyReader = null;
			try
			{
				// FileMode.Create overwrites any existing file with that name.
				fs = new FileStream(SaveFileName,FileMode.Create,FileAccess.Write);
				bw = new BinaryWriter(fs);
				// Needs an open connection, and only the first row of the result is read.
				MyReader = GetSQLDataReader(strSQL);
				// The result of Read is not checked. An empty result makes GetBytes throw, and
				// that error surfaces through the catch below.
				MyReader.Read();
				StartPosition = 0;
				long ReturnValue;
				/*
				 * 返回的读取的数据的字节数
				 * */
				ReturnValue = MyReader.GetBytes(BLOBFieldIndex,StartPosition, StreamChunk, 0, StreamChunkSize);
				// GetBytes returns how many bytes it copied, and a full 100 means more may follow.
				// For example, a 250-byte field reads 100, 100, then 50, so the loop writes two
				// full chunks and exits on the 50.
				while (ReturnValue == StreamChunkSize)
				{
					bw.Write(StreamChunk);
					bw.Flush();
					// Moves the field offset forward by one chunk to fetch the next slice.
					StartPosition += StreamChunkSize;
					ReturnValue = MyReader.GetBytes(BLOBFieldIndex,StartPosition, StreamChunk, 0, StreamChunkSize);
				}
				// Writes only the valid bytes of the last chunk. When the length is an exact
				// multiple of 100, the final read returns 0 and nothing more is written.
				bw.Write(StreamChunk,0,(int)ReturnValue);
				bw.Flush();
				// Closing the writer also closes fs, so the later Close calls here and in finally
				// have no further effect.
				bw.Close();
				fs.Close();
				MyReader.Close();
			}
			catch (Exception e)
			{
				throw(new Exception("在将BLOB字段内容存入文件时发生错误，可能的原因是：1。BLOB字段的索引号错误，2。SQL命令错误。执行的SQL命令为：" +strSQL +" 在OLEDBAccessObj.SaveBLOBToFile()中，系统提示："+e.Message));
			}
			finally
			{
				// Runs on both paths, so the reader and the file are released even when writing
				// fails; a failure can leave a partly written file on disk.
				if (MyReader != null) MyReader.Close();
				if (fs != null) fs.Close();
			}
		}
		/// <summary>
		/// 从数据库字段中读如内容，写入传入的指定内存流中
		/// </summary>
		/// <param name="strSQL"></param>
		/// <param name="BLOBFieldIndex"></param>
		/// <param name="mem"></param>
		public void SaveBLOBToMemoryStream(string strSQL,int BLOBFieldIndex,MemoryStream mem)
		{
			// Uses the same 100-byte chunk loop as SaveBLOBToFile.
			int StreamChunkSize = 100;
			byte[] StreamChunk = new byte[StreamChunkSize];
			long StartPosition = 0;
			BinaryWriter bw;
			OleDbDataReader MyReader = null;
			try
			{
				// Writing starts at mem's current position. The writer is flushed but never
				// closed, because closing it would also close the caller's MemoryStream.
				bw = new BinaryWriter(mem);
				MyReader = GetSQLDataReader(strSQL);
				MyReader.Read();
				StartPosition = 0;
				long ReturnValue;
				/*
				 * 返回的读取的数据的字节数
				 * */
				ReturnValue = MyReader.GetBytes(BLOBFieldIndex,StartPosition, StreamChunk, 0, StreamChunkSize);
				// Loops while full 100-byte chunks come back. The final read may be partial or 0,
				// as in SaveBLOBToFile.
				while (ReturnValue == StreamChunkSize)
				{
					bw.Write(StreamChunk);
					bw.Flush();
					StartPosition += StreamChunkSize;
					ReturnValue = MyReader.GetBytes(BLOBFieldIndex,StartPosition, StreamChunk, 0, StreamChunkSize);
				}
				bw.Write(StreamChunk,0,(int)ReturnValue);
				bw.Flush();
				MyReader.Close();
				// Rewinds to 0 so the caller can read straight away. Any bytes that were in mem
				// before the old position are included in that read.
				mem.Position = 0;
			}
			catch (Exception e)
			{
				throw(new Exception("在将BLOB字段内容写入内存流时发生错误，可能的原因是：1。BLOB字段的索引号错误，2。SQL命令错误。执行的SQL命令为：" +strSQL +" 在OLEDBAccessObj.SaveBLOBToMemoryStream()中，系统提示："+e.Message));
			}
			finally
			{
				// Closes the reader even if copying failed, so the connection is not left with an
				// open reader.
				if (MyReader != null) MyReader.Close();
			}
		}
		/// <summary>
		/// 根据SQL命令(包含参数)获取并返回DataSet对象,ListDictionary中参数的顺序必须与SQL命令中参数的位置对应
		/// </summary>
		/// <param name="strSQL">用于获取记录集的SQL命令，SQL命令中可以包含参数（?）</param>
		/// <param name="Parameters">SQL命令的参数</param>
		/// <param name="TableName">为DataAdapter的Fill方法提供表名</param>
		/// <returns>数据集</returns>
		public DataSet GetSQLDataSet(string strSQL,ListDictionary Parameters,string TableName)
		{
			DataSet ds;
			try
			{
				_Command.CommandType = System.Data.CommandType.Text;
				_Command.CommandText = strSQL;
				// Cleared first so only this call's parameters are sent, replacing any that
				// ExecSQLCommand2 left behind.
				_Command.Parameters.Clear();
				// Binding is by position: the first entry fills the first ? in strSQL, and so on,
				// whatever the keys are.
				foreach(DictionaryEntry deParameter in Parameters)
				{
					_Command.Parameters.Add(deParameter.Key.ToString(),deParameter.Value);
				}

				_DataSet = new DataSet();
				if (TableName==null)
				{
					_DataAdapter.Fill(_DataSet);					
				}
				else
				{
					_DataAdapter.Fill(_DataSet,TableName);
				}
				// Also kept in _DataSet, so CloseConnection disposes it just like the other
				// overload's result.
				ds = _DataSet;
			}
			catch (Exception e)
			{
				throw(new Exception("根据SQL命令返回数据集时出错，在OLEDBAccessObj.getSQLDataSet中，系统提示："+e.Message));
			}
			return ds;
		}

		/// <summary>
		/// 返回指定表中的全部列名
		/// </summary>
		/// <param name="tableName">将要返回全部列名的表名</param>
		/// <returns></returns>
		public System.Data.DataTable  GetAllColumnsInTable(string tableName)
		{
			// Opens the connection on demand and leaves it open afterwards. ConnectDB throws if no
			// connection string is set.
			if (!IsConnected() )
			{
				this.ConnectDB();
			}
			// The restrictions are catalog, schema, table and column. Only the table name is
			// fixed, so same-named tables in other schemas contribute their columns too.
			DataTable dt = _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,new Object[]{null,null,tableName,null});
			// Adds a text column next to the numeric DATA_TYPE so callers can show a readable type
			// name.
			DataColumn dc = new DataColumn("DATA_TYPE_STR",Type.GetType("System.String"));
			dt.Columns.Add(dc);
			foreach (DataRow dr in dt.Rows)
			{
				// The numeric type code is cast to OleDbType and mapped by DataTypeToStr. Codes
				// not in its switch become "UnKnowType".
				dr["DATA_TYPE_STR"] = DataTypeToStr((OleDbType)(dr["DATA_TYPE"]));
			}
			return dt;
		}
		/// <summary>
		/// 返回指定数据库中的全部表名
		/// </summary>
		/// <returns>返回一个ArrayList，其中的元素为Table名称</returns>
		public ArrayList GetAllTables()
		{
			if (!IsConnected() )
			{
				this.ConnectDB();
			}
			// The table-type restriction "TABLE" leaves out views and system tables.
			DataTable dt = _Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,new Object[]{null,null,null,"TABLE"});
			ArrayList al = new ArrayList();
			foreach (DataRow dr in dt.Rows)
			{
				// Adds the TABLE_NAME value from the schema row as is, so the list holds those
				// objects rather than copies.
				al.Add(dr["TABLE_NAME"]);
			}
			return al;
		}
		/// <summary>
		/// Maps each listed OleDbType member to its own name, so the text matches the enum member.
		/// </summary>
		private string DataTypeToStr(System.Data.OleDb.OleDbType oleValue)
		{
			switch(oleValue)
			{
				case System.Data.OleDb.OleDbType.BigInt:                                          
				{                                                                                               
					return "BigInt";                                                                  
				}                                                                                               
				case System.Data.OleDb.OleDbType.Binary:                                          
				{                                                                                               
					return "Binary";                                                                  
				}                                                                                               
				case System.Data.OleDb.OleDbType.Boolean:                                         
				{                                                                                               
					return "Boolean";                                                                 
				}                                                                                               
				case System.Data.OleDb.OleDbType.BSTR:                                            
				{            
					return "BSTR";                                                                    
				}                                                                                               
				case System.Data.OleDb.OleDbType.Char:                                            
				{                                                                                               
					return "Char";}                                                                   
				case System.Data.OleDb.OleDbType.Currency:                                        
				{                                                                                               
					return "Currency";                                                                
				}                                                                                               
				case System.Data.OleDb.OleDbType.Date:                                            
				{                                                                                               
					return "Date";                                                                    
				}                                                                                               
				case System.Data.OleDb.OleDbType.DBDate: 
				{                                                                                               
					return "DBDate";                                                                  
				}                                                                                               
				case System.Data.OleDb.OleDbType.DBTime:                                          
				{                                                                                               
					return "DBTime";                                                                  
				}                                                                                               
				case System.Data.OleDb.OleDbType.DBTimeStamp:                                     
				{                                                                                               
					return "DBTimeStamp"; 
				}                                                                                               
				case System.Data.OleDb.OleDbType.Decimal:                                         
				{                                                                                               
					return "Decimal";                                                                 
				}                                                                                               
				case System.Data.OleDb.OleDbType.Double:                                          
				{                                                                                               
					return "Double";                                                                  
				}                                                                                               
				case System.Data.OleDb.OleDbType.Empty:                                           
				{                                                                                               
					return "Empty";                                                                   
				}                                                                                               
				case System.Data.OleDb.OleDbType.Error:                                           
				{                                                                                               
					return "Error";                                                                   
				}                                                                                               
				case System.Data.OleDb.OleDbType.Filetime:                                        
				{                                                                                               
					return "Filetime";                                                                
				}                                                                                               
				case System.Data.OleDb.OleDbType.Guid:                                            
				{                                                                                               
					return "Guid";                                                                    
				}                                                                                               
				case System.Data.OleDb.OleDbType.IDispatch:                                       
				{                                                                                               
					return "IDispatch";                                                               
				}                                                                                               
				case System.Data.OleDb.OleDbType.Integer:                                         
				{                                                                                               
					return "Integer";                                                                 
				}                                                                                               
				case System.Data.OleDb.OleDbType.IUnknown:                                        
				{                                                                                               
					return "IUnknown";                                                                
				}                                                                                               
				case System.Data.OleDb.OleDbType.LongVarBinary:                                   
				{                                                                                               
					return "LongVarBinary";                                                           
				}                                                                                               
				case System.Data.OleDb.OleDbType.LongVarChar:                                     
				{                                                                                               
					return "LongVarChar";                                                             
				}                                                                                               
				case System.Data.OleDb.OleDbType.LongVarWChar:                                    
				{                                                                                               
					return "LongVarWChar";                                                            
				}                                                                                               
				case System.Data.OleDb.OleDbType.Numeric:                                         
				{                                                                                               
					return "Numeric";                                                                 
				}                                                                                               
				case System.Data.OleDb.OleDbType.PropVariant:                                     
				{                                                                                               
					return "PropVariant";                                                             
				}                                                                                               
				case System.Data.OleDb.OleDbType.Single:                                          
				{                                                                                               
					return "Single";                                                                  
				}                                                                                               
				case System.Data.OleDb.OleDbType.SmallInt:
				{
					return "SmallInt";
				}
				case System.Data.OleDb.OleDbType.TinyInt:
				{
					return "TinyInt";
				}
				case System.Data.OleDb.OleDbType.UnsignedBigInt:
				{
					return "UnsignedBigInt";
				}
				case System.Data.OleDb.OleDbType.UnsignedInt:
				{
					return "UnsignedInt";
				}
				case System.Data.OleDb.OleDbType.UnsignedSmallInt:
				{
					return "UnsignedSmallInt";
				}
				case System.Data.OleDb.OleDbType.UnsignedTinyInt:
				{
					return "UnsignedTinyInt";
				}
				case System.Data.OleDb.OleDbType.VarBinary:
				{
					return "VarBinary";
				}
				case System.Data.OleDb.OleDbType.VarChar:
				{
					return "VarChar";
				}
				case System.Data.OleDb.OleDbType.Variant:
				{
					return "Variant";
				}
				case System.Data.OleDb.OleDbType.VarNumeric:
				{
					return "VarNumeric";
				}
				case System.Data.OleDb.OleDbType.VarWChar:
				{
					return "VarWChar";
				}
				case System.Data.OleDb.OleDbType.WChar:
				{
					return "WChar";
				}
				default:
				{
					// Reached for any code outside the members listed above, such as a
					// provider-specific type.
					return "UnKnowType";
				}
			}
		}

	}
}
