/*
 * Maps OnlyFile objects to and from the OnlyFile table through the OLEDBAccessObj passed to the
 * constructor. Inserts, updates, renames and moves go through stored procedures with positional
 * parameters, lookups use parameterized SQL text, and deletion uses both. Records are addressed by
 * their backslash-terminated BelongTo path, and the prefix operations match every path under a
 * node through a LIKE pattern ending in %. New IDs come from the current maximum OnlyFileID plus
 * one, and attachment files are written to disk by a separate AttachFileAccessObj built on the
 * same database object.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;

namespace DataAccessLayer
{
	/// <summary>
	/// 处理OnlyFile表的类
	/// </summary>
	public class OnlyFileAccessObj:BaseAccessObj
	{
		/// <summary>
		/// Built on the same OLEDBAccessObj as this class and used only by SaveAttachFileToDisk.
		/// </summary>
		AttachFileAccessObj FileSaver;
		/// <summary>
		/// 构造函数，使用已建立的数据库连接进行构造
		/// </summary>
		/// <param name="dbObj">OLEDBAccessObj</param>
		public OnlyFileAccessObj(OLEDBAccessObj dbObj):base(dbObj)
		{
			FileSaver  = new AttachFileAccessObj(dbObj);
		}
		/// <summary>
		/// 将OnlyFile对象存入OnlyFile表中
		/// </summary>
		/// <param name="obj">实例化的OnlyFile对象</param>
		public void SaveMeToDB(OnlyFile obj)
		{
			// Without a database object this returns silently instead of throwing.
			if (dbObj==null)
			{
				return ;
			}
			string strSQL;
			ListDictionary Parameters = new ListDictionary();
			// On a fresh OnlyFile, BelongTo is still empty, so Substring with a start of -1
			// throws; BelongTo must be assigned before saving.
			if (obj.BelongTo.Substring(obj.BelongTo.Length-1,1) !="\\")
			{
				obj.BelongTo = obj.BelongTo+"\\"; 
			}
			strSQL = "AddOnlyFileRecord";
			// ExecSQLCommand2 binds these by position, so this insertion order is what maps them
			// onto AddOnlyFileRecord's parameters. The keys serve only as names.
			Parameters.Add("OnlyFileIDValue",obj.OnlyFileID);
			Parameters.Add("TextValue",obj.Text);
			Parameters.Add("BelongToValue",obj.BelongTo);
			Parameters.Add("InputDateValue",obj.InputDate);

			// No attachment is stored as FileID 0, an empty name and length 0. LoadFromDataRow
			// reads FileID 0 back as no attachment.
			if (obj.AttachFile==null)
			{
				Parameters.Add("FileIDValue",0);
				Parameters.Add("FileNameValue","");
				Parameters.Add("FileLengthValue",0);
			}
			else
			{
				Parameters.Add("FileIDValue",obj.AttachFile.FileID);
				Parameters.Add("FileNameValue",obj.AttachFile.FileName);
				Parameters.Add("FileLengthValue",obj.AttachFile.FileSize);
			}
			Parameters.Add("RTFTextValue",obj.RTFText);
			try
			{
				dbObj.ExecSQLCommand2(strSQL,Parameters);
			}
			catch (Exception e)
			{
				// Wrapping keeps only the message, not the original exception type.
				throw(new Exception("在执行存储过程AddOnlyFileRecord时出错,系统给出的信息为："+e.Message));
			}
			
		}
		/// <summary>
		/// 根据OnlyFile对象的属性，更新OnlyFile表中对应的记录行
		/// </summary>
		/// <param name="obj">实例化的OnlyFile对象</param>
		public void UpdateDBRow(OnlyFile obj)
		{
			// A null object is ignored. Unlike SaveMeToDB, this does not check dbObj.
			if (obj == null)
			{
				return;
			}
			
			string strSQL;
			ListDictionary Parameters = new ListDictionary();
			
			strSQL = "UpdateOnlyFileRecord";

			if (obj.Text == null)
			{
				obj.Text ="";
			}
			if (obj.BelongTo.Substring(obj.BelongTo.Length-1,1) !="\\")
			{
				obj.BelongTo = obj.BelongTo+"\\"; 
			}
			Parameters.Add("TextValue",obj.Text);
			Parameters.Add("BelongToValue",obj.BelongTo);
			Parameters.Add("InputDateValue",obj.InputDate);
			if (obj.AttachFile ==null)
			{
				Parameters.Add("FileIDValue",0);
				Parameters.Add("FileNameValue","");
				Parameters.Add("FileLengthValue",0);
			}
			else
			{
				Parameters.Add("FileIDValue",obj.AttachFile.FileID);
				Parameters.Add("FileNameValue",obj.AttachFile.FileName);
				Parameters.Add("FileLengthValue",obj.AttachFile.FileSize);
			}
			Parameters.Add("RTFTextValue",obj.RTFText);
			// OnlyFileIDValue is added last here, whereas SaveMeToDB adds it first. With
			// positional binding, each list has to follow its own procedure's parameter order.
			Parameters.Add("OnlyFileIDValue",obj.OnlyFileID);
			try
			{
				dbObj.ExecSQLCommand2(strSQL,Parameters);
			}
			catch (Exception e)
			{
				throw(new Exception("在执行存储过程UpdateOnlyFileRecord时出错,系统给出的信息为："+e.Message));
			}
		}
		/// <summary>
		/// 删除OnlyFile表中指定路径下的记录
		/// </summary>
		/// <param name="BelongTo">根据属性进行删除,简单地讲就是类似删除指定路径下目录中的一部分文件的意思</param>
		public void DeleteDBRow(string BelongTo)
		{
			try
			{
				/*
				 1.要查找属性相当于上面参数的附加文件数据，并删除
				 2.删除OnlyFile表中的记录
				 */
				string strSQL = "DeleteFileOfOnlyFileNode";
				ListDictionary Parameters = new ListDictionary();
				// The procedure runs before the OnlyFile rows are deleted. A BelongTo of A\B\
				// gives the pattern A\B\%, which matches the node and every path below it; a null
				// BelongTo gives just %, which matches every row in both statements.
				Parameters.Add("BelongValue",BelongTo+"%");
				dbObj.ExecSQLCommand2(strSQL,Parameters);
				// Each single quote in the path is doubled before the path goes into the SQL text,
				// and a null path is treated as empty.
				strSQL = "Delete * From OnlyFile where BelongTo Like '"+(BelongTo ?? "").Replace("'","''")+"%'";
				dbObj.ExecSQLCommand(strSQL);
			}
			catch (Exception e)
			{
				throw(new Exception("在删除OnlyFile记录时出错，系统给出的信息是："+e.Message));
			}
		}
		/// <summary>
		/// 根据一个属性BelongTo来读取OnlyFile表中的一条记录
		/// </summary>
		/// <param name="strPath"></param>
		/// <returns>返回指定路径记录的OnlyFile记录封装的对象</returns>
		public OnlyFile GetObjectByPathStr(string strPath)
		{
			string strSQL;
			// An exact match on the stored path, so strPath must carry the trailing backslash that
			// the BelongTo setter adds.
			strSQL = "Select * From OnlyFile where BelongTo = ?";
			ListDictionary Parameters = new ListDictionary();
			// A null path is sent as an empty string.
			Parameters.Add("BelongToValue",strPath == null ? "" : strPath);
			DataSet ds = dbObj.GetSQLDataSet(strSQL,Parameters,"OnlyFile");
			// When several rows share the path, only the first is returned; when none match, null
			// is returned.
			if (ds.Tables["OnlyFile"].Rows.Count>0)
			{
				DataRow dr = ds.Tables["OnlyFile"].Rows[0];
				/*
				 * 将dr转换为OnlyFile记录的实例对象 
				 * */
				return LoadFromDataRow(dr);
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// 将OnlyFile表中的一个节点通过存储过程换一个名字
		/// </summary>
		/// <param name="OldPathStr">原始目录路径</param>
		/// <param name="NewPathStr">重命名后的目录路径</param>
		/// <exception>如果参数不完整抛出错误</exception>
		public void RenameNodePath(string OldPathStr,string NewPathStr)
		{

			string strSQL;
			ListDictionary Parameters = new ListDictionary();
			// Both paths get a trailing backslash so the prefix matches whole nodes only. A\B
			// becomes A\B\ with FindStr A\B\%, which does not catch a sibling such as A\BC\. An
			// empty or null path throws from Substring.
			if (NewPathStr.Substring(NewPathStr.Length-1,1)!="\\")
			{
				NewPathStr = NewPathStr + "\\";
			} 
			if (OldPathStr.Substring(OldPathStr.Length-1,1) != "\\")
			{
				OldPathStr = OldPathStr +"\\";
			}
			strSQL = "RenameOnlyFileNode";
			Parameters.Add("NewText",NewPathStr);
			Parameters.Add("OldText",OldPathStr);
			Parameters.Add("FindStr",OldPathStr+"%");
			try
			{
				dbObj.ExecSQLCommand2(strSQL,Parameters);
			}
			catch (Exception e)
			{
				throw(new Exception("在执行存储过程RenameOnlyFileNode时出错，系统给出的信息为："+e.Message));
			}
		}
		/// <summary>
		/// 将OnlyFile表中的一个节点通过存储过程换一个位置
		/// </summary>
		/// <param name="OldPathStr">原始目录路径</param>
		/// <param name="NewPathStr">移动后的目录路径</param>
		/// <exception>如果参数不完整抛出错误</exception>
		public void MoveNodePath(string OldPathStr,string NewPathStr)
		{

			string strSQL;
			ListDictionary Parameters = new ListDictionary();
			if (NewPathStr.Substring(NewPathStr.Length-1,1)!="\\")
			{
				NewPathStr = NewPathStr + "\\";
			} 
			if (OldPathStr.Substring(OldPathStr.Length-1,1) != "\\")
			{
				OldPathStr = OldPathStr +"\\";
			}
			// Uses the same procedure and parameters as RenameNodePath, so moving and renaming do
			// the same thing in the database.
			strSQL = "RenameOnlyFileNode";
			Parameters.Add("NewText",NewPathStr);
			Parameters.Add("OldText",OldPathStr);
			Parameters.Add("FindStr",OldPathStr+"%");
			try
			{
				dbObj.ExecSQLCommand2(strSQL,Parameters);
			}
			catch (Exception e)
			{
				throw(new Exception("在执行存储过程MoveOnlyFileNode时出错，系统给出的信息为："+e.Message));
			}
		}
		/// <summary>
		/// 查找当前OnlyFileID的最大值，然后返回在此基础的基础上加1的值，用于对OnlyFileID赋值以便插入到OnlyFileID
		/// </summary>
		/// <returns>int，OnlyFileID的新值</returns>
		public int GetNextID()
		{
			// The maximum plus one, so an empty table gives 0 + 1 = 1.
			return dbObj.GetMaxValueFromTable("OnlyFile","OnlyFileID")+1;
		}
		/// <summary>
		/// 将OnlyFile对象obj的属性根据各个字段的数据类型保存到DataRow对象dr中
		/// </summary>
		/// <param name="dr">DataRow对象</param>
		/// <param name="obj">OnlyFile对象</param>
		public void SaveToDataRow(DataRow dr,OnlyFile obj)
		{
			if (dr == null || obj ==null)
			{
				throw(new Exception("OnlyFile.SaveToDataRow need two Argument:dr and obj ,both can not be null"));
			}
			dr["OnlyFileID"] = obj.OnlyFileID;
			dr["BelongTo"] = obj.BelongTo;
			dr["InputDate"] = obj.InputDate;
			dr["Text"] = obj.Text;
			dr["RTFText"] = obj.RTFText;
			// Mirrors SaveMeToDB: no attachment is stored as FileID 0.
			if (obj.AttachFile == null)
			{
				dr["FileID"] = 0;
				dr["FileName"] = "";
				dr["FileLength"] = 0;
			}
			else
			{
				dr["FileID"] = obj.AttachFile.FileID;
				dr["FileName"] = obj.AttachFile.FileName;
				dr["FileLength"] = obj.AttachFile.FileSize;
			}

		}
		/// <summary>
		/// 将dr对象中的数据转换我OnlyFile对象
		/// </summary>
		/// <param name="dr">DataRow对象</param>
		/// <returns>OnlyFile对象实例化的对象</returns>
		public OnlyFile LoadFromDataRow(DataRow dr)
		{
			if (dr == null)
			{
				throw(new Exception("OnlyFile:LoadFromDataRow need an Argument:dr which can not be null"));
			}
			OnlyFile obj = new OnlyFile();
			// These casts need the columns to come back as Int32 and DateTime; other types throw
			// InvalidCastException.
			obj.OnlyFileID = (int)dr["OnlyFileID"];
			// Goes through the BelongTo setter, which throws on an empty stored path and adds a
			// missing trailing backslash. Because the new object's path starts empty, this always
			// sets HasChanged, so a freshly loaded object reports a change.
			obj.BelongTo = dr["BelongTo"].ToString();
			obj.InputDate = (DateTime)dr["InputDate"];
			// A NULL Text column becomes an empty string through DBNull's ToString.
			obj.Text = dr["Text"].ToString();
			// Only a positive FileID creates an Attachment; otherwise AttachFile stays null.
			if ((int)dr["FileID"]>0)
			{
				obj.AttachFile = new Attachment();
				obj.AttachFile.FileID = (int)dr["FileID"];
				obj.AttachFile.FileName = dr["FileName"].ToString();
				// Parsed through its string form, so any numeric column type for FileLength
				// converts to long.
				obj.AttachFile.FileSize = Int64.Parse(dr["FileLength"].ToString());
			}
			if (dr.IsNull("RTFText"))
			{
				obj.RTFText = "";
			}
			else
			{
				obj.RTFText = dr["RTFText"].ToString();
			}
			return obj;
		}
		/// <summary>
		/// 保存文件内容到磁盘文件中
		/// </summary>
		/// <param name="obj">Attachment对象</param>
		/// <param name="SaveFileName">磁盘文件全路径文件名</param>
		public void SaveAttachFileToDisk(Attachment obj,string SaveFileName)
		{
			FileSaver.SaveBDFileToDisk(obj , SaveFileName);
		}
	}
}
