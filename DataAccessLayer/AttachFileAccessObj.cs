/*
 * Stores and retrieves attachment rows of the Files table, including the file bytes held in its
 * FileContent BLOB column. A caller takes an ID from GetNextID, fills an Attachment whose FileName
 * is a readable disk path, and calls SaveObjAndFileToDB, which reads the whole file into memory
 * and inserts the metadata and the bytes in one statement. LoadAttachmentObjFromID returns
 * metadata only, and SaveBDFileToDisk writes the stored bytes back out to a file. Methods build
 * SQL in the inherited strSQL field and, on most failures, copy it to the clipboard before
 * rethrowing a wrapped exception.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;


namespace DataAccessLayer
{
	/// <summary>
	/// 提供Attachment对象的创建或保存方法
	/// </summary>
	public class AttachFileAccessObj:BaseAccessObj
	{
		//构造函数
		public AttachFileAccessObj(OLEDBAccessObj dbobj):base(dbobj)
		{
		}


		/// <summary>
		/// Returns one above the current largest FileID, e.g. 8 when the largest is 7; two calls
		/// made before an insert return the same value.
		/// </summary>
		public int GetNextID()
		{
			return dbObj.GetMaxValueFromTable("Files","FileID")+1;
		}


		public Attachment LoadAttachmentObjFromID(int objID)
		{
			// A missing row throws inside the try, so the catch below rewraps it as a plain
			// Exception whose message includes the not-found text.
			strSQL="Select FileID,FileName,FileSize,FileNotes From Files Where FileID="+objID;
			try
			{
				ds=dbObj.GetSQLDataSet(strSQL,"Files");
				dt=ds.Tables["Files"];
				if(dt.Rows.Count==0)
				{
					throw  new System.ApplicationException("没能找到指定ID = "+objID+"Files表记录，在AttachFileAccessObj.LoadAttachmentObjFromID中");
				}

				Attachment  obj=new Attachment();
				obj.FileID=(int)dt.Rows[0]["FileID"];
				obj.FileName=dt.Rows[0]["FileName"].ToString();
				obj.FileSize=long.Parse(dt.Rows[0]["FileSize"].ToString());
				// FileNotes stays empty for NULL; assigning a non-empty note marks the fresh
				// object HasChanged.
				if(!dt.Rows[0].IsNull("FileNotes"))
				{
					obj.FileNotes=dt.Rows[0]["FileNotes"].ToString();
				}

				return obj;
			}
			catch(System.Exception e)
			{
				Clipboard.SetDataObject(strSQL);
				
				throw new System.Exception("在从数据库中取出Attachment对象时出错，系统给出的信息为："+e.Message);
			}
		}


		public void SaveObjAndFileToDB(Attachment obj)
		{
			//如果FileObj是空
			if(obj==null) return;

			byte[] buffer;
			FileStream ostream=null;
			BinaryReader reader=null;
			try
			{
				// The file is read completely before any SQL runs, so a missing or unreadable file
				// leaves the table untouched.
				ostream=new FileStream(obj.FileName,FileMode.Open,FileAccess.Read);
				reader=new BinaryReader(ostream);
				//将文件按字节读入内存中
				buffer=reader.ReadBytes((int)ostream.Length);
			}
			catch(System.Exception e)
			{
				throw new System.Exception("在将文件读入内存时出错，在AttachFileAccessObj.SaveObjAndFileToDB中。系统返回的出错信息为："+e.Message); 
			}
			finally
			{
				//总是关闭打开的文件流
				if(reader!=null) reader.Close();
				if(ostream!=null) ostream.Close();
			}
			try
			{
				// FileSize comes from the object, not from the bytes read; the bytes travel
				// separately as the @FileContent parameter.
				strSQL=String.Format("Insert into Files(FileID,FileName,FileSize,FileNotes,FileContent) Values({0},'{1}',{2},'{3}',@FileContent)",obj.FileID,EscapeQuote(obj.FileName),obj.FileSize,EscapeQuote(obj.FileNotes));
				dbObj.DoWithBLOBField(strSQL,"FileContent",buffer);
			}
			catch(System.Exception e)
			{
				Clipboard.SetDataObject(strSQL);
				
				throw new System.Exception("在将读入内存的文件内容写到数据库中时出错，在AttachFileAccessObj.SaveObjAndFileToDB中，系统给出的信息为："+e.Message);
			}
		}

		public void SaveBDFileToDisk(Attachment obj,string SaveFileName)
		{
			try{
				strSQL="Select FileContent from Files where FileID="+obj.FileID;
				// Column index 0 selects FileContent, the only column in this query.
				dbObj.SaveBLOBToFile(strSQL,0,SaveFileName);
			}
			catch(System.Exception e)
			{
				Clipboard.SetDataObject(strSQL);

				throw new System.ApplicationException("在将数据库文件"+obj.FileName+"保存为文件"+SaveFileName+"时出错。在AttachFileAccessObj.SaveBDFileToDisk中，系统给出的信息为："+e.Message);
			}
		}


		//删除Files表记录
		public void DeleteObj(Attachment obj)
		{
			try
			{
				strSQL="Delete * from files where FileID="+obj.FileID;
				dbObj.ExecSQLCommand(strSQL);
			}
			catch(System.Exception e)
			{
				Clipboard.SetDataObject(strSQL);
				
				throw new System.Exception("在删除Files表记录时出错，在AttachFileAccessObj.DeleteObj中，系统给出的信息为："+e.Message);
			}
		}

		//删除FileID=fileID的Files表记录
		public void DeleteObj(int fileID)
		{
			try
			{
				strSQL="Delete * from files where FileID="+fileID;
				dbObj.ExecSQLCommand(strSQL);
			}
			catch(System.Exception e)
			{
				Clipboard.SetDataObject(strSQL);
				
				throw new System.Exception("在删除Files表记录时出错，在AttachFileAccessObj.DeleteObj中，系统给出的信息为："+e.Message);
			}
		}
 
		//更新Files表记录，不包括BLOB类型的FileContent
		public void UpdateAttachmentObjInDB(Attachment obj)
		{
			//如果FileObj是空
			if(obj==null) return;
			try
			{
				//保存其他属性
				strSQL="Update Files Set FileName='{0}',FileSize={1},FileNotes='{2}' where FileID={3}";
				strSQL=String.Format(strSQL,EscapeQuote(obj.FileName),obj.FileSize,EscapeQuote(obj.FileNotes),obj.FileID);

				dbObj.ExecSQLCommand(strSQL);

			}
				//监视异常
			catch(System.Exception e)
			{
				throw new System.ApplicationException("更新文件信息时出错，在AttachFileAccessObj.UpdateAttachmentObjInDB中。系统返回的出错信息为："+e.Message);
			}

		}


	}
}
