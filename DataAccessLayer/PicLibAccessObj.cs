/*
 * Stores picture-library entries whose key is a backslash-terminated folder path (BelongTo), and
 * links each entry to attachment files through the PicLibFile table. The inherited dbObj does all
 * database work: ExecSQLCommand2 runs named stored procedures with a parameter dictionary, and
 * ExecSQLCommand runs inline SQL. FileSaver owns the Files table and the file contents, while this
 * class handles the PicLib rows and the link rows. New IDs are computed as the current column
 * maximum plus one. Paths are normalized to end in a backslash so that LIKE 'path\%' matches a
 * node and its descendants without catching siblings whose names share a prefix.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace DataAccessLayer
{
	/// <summary>
	/// This class is designed to store PicLib objects into data storage
	/// </summary>
	public class PicLibAccessObj:BaseAccessObj
	{
		/// <summary>
		/// Handles Files rows and their binary content. GetObjectByPathStr, AddFile, DeleteFile and
		/// SaveAttachFileToDisk all delegate to it.
		/// </summary>
		private AttachFileAccessObj FileSaver;
		/// <summary>
		/// GetPicFromDB replaces this on every call, so it holds only the newest image's stream.
		/// Earlier streams stay in use through the Bitmaps built on them.
		/// </summary>
		System.IO.MemoryStream mem = new System.IO.MemoryStream();
		public PicLibAccessObj(OLEDBAccessObj dbObj):base(dbObj)
		{
			FileSaver = new AttachFileAccessObj(dbObj);
		}
		/// <summary>
		/// Inserts the main row, then one link row per attachment. The attachments must already
		/// have FileIDs in Files. An empty BelongTo makes Substring throw before any insert runs.
		/// </summary>
		public void SaveMeToDB(PicLib obj)
		{
			if(this.dbObj==null) return;
			string strSQL;
			ListDictionary ParameterValues = new ListDictionary();
			//很重要一点是对路径规范化
			if(obj.BelongTo.Substring(obj.BelongTo.Length-1, 1)!="\\")
			{
				// For example, "Pics\Cats" becomes "Pics\Cats\", so a later prefix query cannot
				// also match "Pics\Catalog\". The caller's object is changed in place.
				obj.BelongTo += @"\";
			}
			try
			{
				strSQL = "AddPicLibRecord";
				ParameterValues.Add("PicLibIDValue", obj.PicLibID);
				ParameterValues.Add("TextValue", obj.Text);
				ParameterValues.Add("BelongToValue", obj.BelongTo);
				ParameterValues.Add("InputDateValue", obj.InputDate);
				ParameterValues.Add("RTFTextValue", obj.RTFText);
				this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);
				if(obj.AttachFiles.Count > 0)
				{
					strSQL = "AddPicLibFileRecord";
					for(int i =0; i<obj.AttachFiles.Count; i++)
					{
						Attachment file = obj.AttachFiles[i] as Attachment;
						// One dictionary is reused for every row, so the main-record parameters
						// must be cleared first.
						ParameterValues.Clear();
						// The maximum is re-read after each insert, so successive link rows get
						// consecutive IDs.
						int id = dbObj.GetMaxValueFromTable("PicLibFile", "PicLibFileID") + 1;
						ParameterValues.Add("PicLibFileIDValue", id);
						ParameterValues.Add("PicLibIDValue", obj.PicLibID);
						ParameterValues.Add("FileIDValue", file.FileID);
						ParameterValues.Add("InputDateValue", obj.InputDate);
						this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);						
					}
				}
			}
			catch(Exception e)
			{
				// Only the inner message is carried into the new exception.
				throw new Exception("在执行存储过程AddPicLibRecord或AddPicLibFileRecord时出错,系统给出的信息为：" + e.Message);
			}
		}
		/// <summary>
		/// When FileListNotChange is true, only the main row is updated. When it is false, all link
		/// rows for this PicLibID are deleted and rebuilt from AttachFiles. Files rows are never
		/// touched.
		/// </summary>
		public void UpdateDBRow(PicLib obj, Boolean FileListNotChange)
		{
			if(obj == null) return;
			string strSQL;
			ListDictionary ParameterValues = new ListDictionary();
			//1. Update the line in main record 
			try
			{
				strSQL = "UpdatePicLibRecord";
				// A null Text is stored as an empty string.
				if(obj.Text == null) obj.Text = "";
				//很重要一点是对路径规范化
				if(obj.BelongTo.Substring(obj.BelongTo.Length-1, 1)!="\\")
				{
					obj.BelongTo += @"\";
				}
				ParameterValues.Add("TextValue", obj.Text);
				ParameterValues.Add("BelongToValue", obj.BelongTo);
				ParameterValues.Add("InputDateValue", obj.InputDate);
				ParameterValues.Add("RTFTextValue", obj.RTFText);
				ParameterValues.Add("PicLibIDValue", obj.PicLibID);
				this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);

				if(!FileListNotChange)
				{
					// Delete 
					strSQL = "Delete * from PicLibFile where PicLibID=" + obj.PicLibID;
					// If AttachFiles is empty, the record is left with no links after this delete.
					this.dbObj.ExecSQLCommand(strSQL);
					if(obj.AttachFiles.Count > 0)
					{
						strSQL = "AddPicLibFileRecord";
						for(int i =0; i<obj.AttachFiles.Count; i++)
						{
							Attachment file = obj.AttachFiles[i] as Attachment;
							int id = dbObj.GetMaxValueFromTable("PicLibFile", "PicLibFileID") + 1;
							ParameterValues.Clear();
							ParameterValues.Add("PicLibFileIDValue", id);
							ParameterValues.Add("PicLibIDValue", obj.PicLibID);
							ParameterValues.Add("FileIDValue", file.FileID);
							ParameterValues.Add("InputDateValue", obj.InputDate);
							this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);
						}
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception("在执行存储过程UpdatePicLibRecord时出错,系统给出的信息为：" + e.Message);
			}
		}
		/// <summary>
		/// 这个方法用于删除一个目录
		/// 删除目录比较困难，因为要删除PicLibFile和Files表中的记录，要考虑级联
		/// 同时删除目录下的所有节点
		/// </summary>
		/// <param name="BelongTo"></param>
		public void DeleteDBRow(String BelongTo)
		{
			// The order matters. The PicLibFile subquery finds rows through PicLib.BelongTo, so
			// the links must go before the PicLib rows. BelongTo is not normalized here, so "Pics"
			// also matches "Pictures\" while "Pics\" does not.
			try
			{
				string strSQL = "DeleteFileOfPicLibNode";
				ListDictionary ParameterValues = new ListDictionary();
				// A null BelongTo concatenates to just "%", which matches every path.
				ParameterValues.Add("BelongValue", BelongTo+"%");
				//这个语句将删除Files表中的记录
				this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);
				// Doubling single quotes keeps a quote in the path literal inside the SQL string.
				// A null becomes "", so both deletes below then match all rows.
				string safeBelongTo = (BelongTo ?? "").Replace("'", "''");
				strSQL = "Delete * From PicLibFile where PicLibFile.PicLibID in (Select PicLib.PicLibID From PicLib where PicLib.BelongTo Like '" + safeBelongTo + @"%')";
				this.dbObj.ExecSQLCommand(strSQL);
				//以下语句将删除PicLib表中的相应记录
				strSQL = "Delete * From PicLib where BelongTo Like '" + safeBelongTo + @"%'";
				this.dbObj.ExecSQLCommand(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("在删除PicLib记录时出错，系统给出的信息是：" + e.Message);
			}
		}

		/// <summary>
		/// A null file is ignored. A zero PicLibID throws before the database is touched. The link
		/// date is today, not the record's InputDate.
		/// </summary>
		public void AddPicLibFileRecord(long PicLibID, Attachment fileObj)
		{
			if(fileObj == null) return;
			if(PicLibID == 0L) throw new Exception("Error:PicLibID=0,In Table PicLibFile, PicLibID can not be zero!");
			string strSQL;
			ListDictionary ParameterValues = new ListDictionary();
			strSQL = "AddPicLibFileRecord";
			// This runs outside the try, so a failure while reading the maximum is not wrapped.
			int id = dbObj.GetMaxValueFromTable("PicLibFile", "PicLibFileID") + 1;
			try
			{
				ParameterValues.Add("PicLibFileIDValue", id);
				ParameterValues.Add("PicLibIDValue", PicLibID);
				ParameterValues.Add("FileIDValue", fileObj.FileID);
				ParameterValues.Add("InputDateValue", System.DateTime.Today);
				this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);
			}
			catch(Exception e)
			{
				throw new Exception("在使用存储过程AddPicLibFileRecord插入PicLibFile记录时出错，系统给出的信息：" + e.Message);
			}
		}
		/// <summary>
		/// Matching is exact, so callers must pass the backslash-terminated form. Returns null when
		/// nothing matches, or the first row when several match. Each linked attachment is then
		/// loaded from Files by its FileID.
		/// </summary>
		public PicLib GetObjectByPathStr(String strPath)
		{
			String strSQL = "Select * From PicLib where BelongTo = '" + (strPath ?? "").Replace("'", "''") + "'";
			DataSet ds = this.dbObj.GetSQLDataSet(strSQL, "PicLib");
			DataRow dr;
			PicLib obj = null;
			if(ds.Tables["PicLib"].Rows.Count > 0)
			{
				dr = ds.Tables["PicLib"].Rows[0];
				obj = this.LoadFromDataRow(dr);
				//以后就是查询文件队列 
				strSQL = "Select * From PicLibFile where PicLibID = " + obj.PicLibID;
				ds = this.dbObj.GetSQLDataSet(strSQL, "PicLibFile");
				int count = ds.Tables["PicLibFile"].Rows.Count;
				if(count > 0)
				{
					for(int i = 0; i< count; i++)
					{
						dr = ds.Tables["PicLibFile"].Rows[i];
						// The unboxing cast requires FileID to come back as Int32. Any other
						// numeric type throws InvalidCastException.
						Attachment file = FileSaver.LoadAttachmentObjFromID((int)dr["FileID"]);
						obj.AttachFiles.Add(file);
					}
				}
			}
			return obj;
		}
		/// <summary>
		/// Both paths get a trailing backslash, and FindStr selects the node and its descendants.
		/// For example, Old "A\B" and New "A\C" give NewText "A\C\", OldText "A\B\" and FindStr
		/// "A\B\%". An empty string for either path throws in Substring.
		/// </summary>
		public void RenameNodePath(String OldPathStr, String NewPathStr)
		{
			//先修改主记录
			string strSQL = "RenamePicLibNode";
			ListDictionary ParameterValues = new ListDictionary();
			// change the end of new path
			if(NewPathStr.Substring(NewPathStr.Length-1, 1)!="\\")
			{
				NewPathStr +=  "\\";
			}
			// change the end of old path
			if(OldPathStr.Substring(OldPathStr.Length-1, 1)!="\\")
			{
				OldPathStr +=  "\\";
			}

			ParameterValues.Add("NewText", NewPathStr);
			ParameterValues.Add("OldText", OldPathStr);
			ParameterValues.Add("FindStr", OldPathStr + "%");
			try
			{
				this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);				
			}
			catch(Exception e)
			{
				throw new Exception("在执行存储过程RenamePicLibNode时出错，系统给出的信息为：" + e.Message);
			}
		}
		/// <summary>
		/// This sends the same procedure and parameters as RenameNodePath. Only the error message
		/// differs.
		/// </summary>
		public void MoveNodePath(String OldPathStr, String NewPathStr)
		{
			//先修改主记录
			string strSQL = "RenamePicLibNode";//利用改名的功能即可
			ListDictionary ParameterValues = new ListDictionary();
			// change the end of new path
			if(NewPathStr.Substring(NewPathStr.Length-1, 1)!="\\")
			{
				NewPathStr +=  "\\";
			}
			// change the end of old path
			if(OldPathStr.Substring(OldPathStr.Length-1, 1)!="\\")
			{
				OldPathStr +=  "\\";
			}

			ParameterValues.Add("NewText", NewPathStr);
			ParameterValues.Add("OldText", OldPathStr);
			ParameterValues.Add("FindStr", OldPathStr + "%");
			try
			{
				this.dbObj.ExecSQLCommand2(strSQL, ParameterValues);				
			}
			catch(Exception e)
			{
				throw new Exception("在执行存储过程MovePicLibNode时出错，系统给出的信息为：" + e.Message);
			}
		}
		/// <summary>
		/// Get next id for Insert operation
		/// </summary>
		/// <returns></returns>
		public int GetNextID()
		{
			// The ID is not reserved. Two calls made before an insert return the same value.
			return this.dbObj.GetMaxValueFromTable("PicLib", "PicLibID") + 1;
		}
		/// <summary>
		/// Save the object to a dataRow
		/// </summary>
		/// <param name="dr"></param>
		/// <param name="obj"></param>
		public void SaveToDataRow(DataRow dr, PicLib obj)
		{
			// Writes the same five columns that LoadFromDataRow reads, without normalizing
			// BelongTo.
			if(dr == null || obj == null) 
				throw new Exception("PicLib.SaveToDataRow need two Argument:dr and obj ,both can not be null");
			else
			{
				dr["PicLibID"] = obj.PicLibID;
				dr["BelongTo"] = obj.BelongTo;
				dr["InputDate"] = obj.InputDate;
				dr["Text"] = obj.Text;
				dr["RTFText"] = obj.RTFText;
			}
		}
		/// <summary>
		/// 从一个DataRow中装入一个PicLib对象
		/// </summary>
		/// <param name="dr"></param>
		/// <returns></returns>
		public PicLib LoadFromDataRow(DataRow dr)
		{
			if(dr == null)
				throw new Exception("PicLib:LoadFromDataRow need an Argument:dr which can not be null");
			PicLib obj = new PicLib();
			// The casts require PicLibID to be Int32 and InputDate to be DateTime. A null
			// InputDate throws.
			obj.PicLibID = (Int32)dr["PicLibID"];
			obj.BelongTo = dr["BelongTo"].ToString();
			obj.InputDate = (DateTime)dr["InputDate"];
			// For a null Text, DBNull.ToString() gives "". AttachFiles is not filled here;
			// GetObjectByPathStr adds them afterwards.
			obj.Text = dr["Text"].ToString();
			if(dr.IsNull("RTFText"))
				obj.RTFText = "";
			else
				obj.RTFText = dr["RTFText"].ToString();
			return obj;
		}
		public void SaveAttachFileToDisk(Attachment obj, string SaveFileName)
		{
			this.FileSaver.SaveBDFileToDisk(obj, SaveFileName);
		}
		/// <summary>
		/// The file size is read from disk before the try block, so a missing file throws
		/// FileNotFoundException unwrapped. The Files row is saved first, then the link. If the
		/// link insert fails, the Files row remains.
		/// </summary>
		public Attachment AddFile(PicLib obj, string fileName)
		{
			Attachment AttachFile = new Attachment();
			// The FileID is chosen before the insert, as maximum plus one from FileSaver.
			AttachFile.FileID = this.FileSaver.GetNextID();
			AttachFile.FileName = fileName;
			FileInfo fInfo = new FileInfo(fileName);
			AttachFile.FileSize = fInfo.Length;
			try
			{
				FileSaver.SaveObjAndFileToDB(AttachFile);
				AddPicLibFileRecord(obj.PicLibID, AttachFile);
			}
			catch(Exception f)
			{
				// The rethrow keeps only the message, not the original exception type.
				throw new Exception(f.Message);
			}
			return AttachFile;
		}
		/// <summary>
		/// Delete a file from database
		/// </summary>
		/// <param name="fileID"></param>
		public void DeleteFile(int PicLibID, int fileID)
		{
			// The Files row is removed first, then the link. If the first step throws, the link
			// row is kept.
			try
			{
				this.FileSaver.DeleteObj(fileID);
				string strSQL = "Delete * From PicLibFile where PicLibID = " + PicLibID + " and FileID = " + fileID;
				this.dbObj.ExecSQLCommand(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("从数据库中删除文件对象时出错，在PicLibAccessObj.DeleteFile中，系统给出的信息：" + e.Message);
			}
		}
		/// <summary>
		/// 从数据库中读出图像文件的内容并生成Bitmap
		/// </summary>
		/// <param name="ImageFileObj"></param>
		/// <returns></returns>
		public Bitmap GetPicFromDB(Attachment ImageFileObj)
		{
			if(ImageFileObj == null) return null;
			Bitmap ret;
			// FileID is numeric, so it is concatenated directly into the query.
			string strSQL = "Select FileContent From Files where FileID=" + ImageFileObj.FileID;
			try
			{
				mem = new System.IO.MemoryStream();	//Bitmap 一直用着装入它的流，每幅图各用一个
				// Column 0 of the result is FileContent, which is copied into the new stream.
				dbObj.SaveBLOBToMemoryStream(strSQL, 0, mem);
			    ret = new Bitmap(mem);
				Size size = ret.Size;	//Mono 的 Bitmap 接受不是图像的数据，到用时才出错
			}
			catch(Exception e)
			{
				// Every failure, including database errors, is reported as NotImageTypeException
				// with the original type name prefixed to the message.
				throw new NotImageTypeException("尝试装入的文件不是图像文件:" + e.GetType().Name + "-" + e.Message);
			}
			return ret;
		}
	}
	/// <summary>
	/// GetPicFromDB throws this when the stored bytes cannot be read or used as a Bitmap.
	/// </summary>
	public class NotImageTypeException : Exception
	{
		public NotImageTypeException(string Msg) : base(Msg){}
	}
}
