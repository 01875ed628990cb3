/*
 * Persists Folder rows and their links to attachments, which are kept in a FolderFile table
 * joining FolderID to FileID. A private AttachFileAccessObj sharing the same connection object
 * handles the Files table, so adding a file means saving its bytes there first and then inserting
 * the link. Loading a folder means reading its Folder row, then its links, then each Attachment.
 * Paths end in a backslash, and deletes and renames use a path% pattern to cover a folder and all
 * its descendants.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace DataAccessLayer
{
	/// <summary>
	/// 负责管理Folder对象的存取
	/// </summary>
	public class FolderAccessObj : BaseAccessObj
	{
		/// <summary>
		/// Built on this object's dbObj, so Files and FolderFile work goes through the same
		/// connection object.
		/// </summary>
		private AttachFileAccessObj FileSaver;
		public FolderAccessObj(OLEDBAccessObj dbObj) :base(dbObj)
		{
			FileSaver = new AttachFileAccessObj(dbObj);
			return;
		}


		//把给定的Folder对象实例保存到数据库中
		public void SaveMeToDB(Folder obj)
		{
			if(dbObj == null)
			{
				return;
			}

			string strStoreProc;	//声明存储过程名

			//声明一个哈希表，用于存储过程传递参数到井数据库连接对象
			ListDictionary oListDict = new ListDictionary();
            
			if(obj.BelongTo.Substring(obj.BelongTo.Length-1,1)!="\\")
			{
				obj.BelongTo+="\\";
			}

			//防止影响外面对于obj的使用，所以把添加记录放在FolderFile前面
			try
			{
				strStoreProc = "AddFolderRecord";
				//取得参数列表
				oListDict.Add("FolderIDValue",obj.FolderID);
				oListDict.Add("TextValue",	obj.Text);
				oListDict.Add("BelongToValue", obj.BelongTo);
				oListDict.Add("InputDateValue", obj.InputDate);
				oListDict.Add("RTFTextValue", obj.RTFText);

				dbObj.ExecSQLCommand2(strStoreProc, oListDict);

				//处理AttachFiles的保存问题
				if(obj.AttachFiles.Count>0)
				{
					strStoreProc = "AddFolderFileRecord";
					//取得参数列表
					//AttachFiles是指已经保存到数据库的文件记录
					foreach(object f in obj.AttachFiles)
					{
						//强制类型转换指已经保存到数据库的文件记录
						Attachment fileObj=f as Attachment;
						oListDict.Clear();
						// Each link ID is one above the maximum read just before its insert, so
						// sequential inserts get consecutive IDs, e.g. 4 then 5 when the maximum
						// starts at 3. An element that is not an Attachment becomes null through
						// as and fails at FileID.
						int n=dbObj.GetMaxValueFromTable("FolderFile","FolderFileID")+1;
						oListDict.Add("FolderFileIDValue",n);
						oListDict.Add("FolderIDValue",	obj.FolderID);
						oListDict.Add("FileIDValue", fileObj.FileID);
						oListDict.Add("InputDateValue", obj.InputDate);
						dbObj.ExecSQLCommand2(strStoreProc, oListDict);
					}
				}
			}
			catch(System.Exception ex)
			{
				// If a link insert fails, the Folder row and the links already written remain;
				// nothing here undoes them.
				throw new System.Exception("在执行存储过程AddFolderRecord或AddFolderFileRecord时出错,系统给出的信息为："+ex.Message);
			}
		}


		//更新本对象在数据库中的映像
		//参数FileListNotChange指示文件列表是否发生变化
		//AttachFiles的内容是否发生变化，如果是则需要更新FolderFile表
		public void UpdateDBRow(Folder obj,bool FileListNotChange)
		{
			if(obj == null)
			{
				return;
			}
			string strStoreProc;	//声明存储过程名

			//声明一个哈希表，用于存储过程传递参数到井数据库连接对象
			ListDictionary oListDict = new ListDictionary();			
			
			try
			{
				strStoreProc = "UpdateFolderRecord";
				//取得参数列表
			
                if(obj.Text==null)
				{
					obj.Text="";	//处理空字符串
				}

				if(obj.BelongTo.Substring(obj.BelongTo.Length-1,1)!="\\")
				{
					obj.BelongTo+="\\";
				}

				oListDict.Add("TextValue",	obj.Text);
				oListDict.Add("BelongToValue", obj.BelongTo);
				oListDict.Add("InputDateValue", obj.InputDate);
				oListDict.Add("RTFTextValue", obj.RTFText);
				oListDict.Add("FolderIDValue", obj.FolderID);

				dbObj.ExecSQLCommand2(strStoreProc, oListDict);


				// The flag is inverted: false means the list changed, so every link for this
				// folder is deleted and rebuilt from AttachFiles; the Files rows themselves are
				// kept.
				if(!FileListNotChange)
				{
					//删除FolderFile中相关记录
					string temp;
					temp="Delete * from FolderFile where FolderID="+ obj.FolderID;
					dbObj.ExecSQLCommand(temp);

					//再次查询操作
					//处理AttachFiles的保存问题
					if(obj.AttachFiles.Count>0)
					{
						strStoreProc = "AddFolderFileRecord";
						//取得参数列表
						//AttachFiles是指已经保存到数据库的文件记录
						foreach(object f in obj.AttachFiles)
						{
							//强制类型转换指已经保存到数据库的文件记录
							Attachment fileObj=f as Attachment;
							int n=dbObj.GetMaxValueFromTable("FolderFile","FolderFileID")+1;
							//清空文本哈希表
							oListDict.Clear();
							oListDict.Add("FolderFileIDValue",n);
							oListDict.Add("FolderIDValue",	obj.FolderID);
							oListDict.Add("FileIDValue", fileObj.FileID);
							oListDict.Add("InputDateValue", obj.InputDate);
							dbObj.ExecSQLCommand2(strStoreProc, oListDict);
						}
					}
				}//end of if
	
			}
			catch(System.Exception ex)
			{
				// The message names UpdateFolderRecord even when the failure came from the link
				// rebuild.
				throw new System.Exception("在执行存储过程UpdateFolderRecord时出错,系统给出的信息为："+ex.Message);
			}

		}


		//从数据库中删除指定的Folder记录
		public void DeleteDBRow(string BelongTo)
		{
			try
			{
				//在删除文件夹前先删除与该文件夹相关的附件和附件记录
				string strStoreProc;	//声明存储过程名

				//声明一个哈希表，用于存储过程传递参数到井数据库连接对象
				ListDictionary oListDict = new ListDictionary();
            
				// The stored procedure runs first with BelongTo% as a parameter value, so no quote
				// doubling is applied to it. Link rows are deleted next through a subquery over
				// Folder, and Folder rows go last because that subquery needs them to find the
				// FolderIDs.
				strStoreProc = "DeleteFileOfFolderNode";
				//取得参数列表
				oListDict.Add("BelongValue", BelongTo+"%");
				
				//删除FolderFile和Files表的记录
				dbObj.ExecSQLCommand2(strStoreProc, oListDict);
				//先删除FolderFile中相关记录
				string temp;
				temp="Delete * From FolderFile where FolderFile.FolderID in (Select Folder.FolderID From Folder where Folder.BelongTo Like '" + EscapeQuote(BelongTo) +"%')";
				dbObj.ExecSQLCommand(temp);


				//最后删除Folder中关于文件夹的信息
				temp="Delete * From Folder where BelongTo Like '" + EscapeQuote(BelongTo) +"%'";
			
				dbObj.ExecSQLCommand(temp);
			}
			catch(Exception e)
			{
				throw new Exception("在删除Folder记录时出错，系统给出的信息是："+e.Message);
			}
		}

		//插入一个文件对象到FolderFile表
		//参数FolderID指各个Folder对象的主关键字
		//fileObj是文件属性对象
		public void AddFolderFileRecord(long FolderID,Attachment fileObj)
		{
			if(fileObj==null) return;
			// Zero is the default FolderID of a new Folder, so this rejects an object that was
			// never given an ID.
			if(FolderID == 0)
			{
				throw new Exception("Error:FolderID=0,In Table FolderFile, FolderID can not be zero!");
			}

			string strStoreProc;	//声明存储过程名

			//声明一个哈希表，用于存储过程传递参数到井数据库连接对象
			ListDictionary oListDict = new ListDictionary();
            
			strStoreProc = "AddFolderFileRecord";
			// Computed outside the try, so a failure reading the maximum reaches the caller
			// unwrapped.
			int n=dbObj.GetMaxValueFromTable("FolderFile","FolderFileID")+1;		
			//取得参数列表
			try
			{
				oListDict.Add("FolderFileIDValue",n);
				oListDict.Add("FolderIDValue",	FolderID );
				oListDict.Add("FileIDValue", fileObj.FileID);
				oListDict.Add("InputDateValue", DateTime.Today);

				dbObj.ExecSQLCommand2(strStoreProc, oListDict);
			}
			catch(System.Exception ex)
			{
				throw new System.Exception("在使用存储过程AddFolderFileRecord插入FolderFile记录时出错，系统给出的信息："+ex.Message);
			}
		}


		//通过节点路径字符串得到一个Folder对象
		//注意：FileList是根据传递的字符串查询后形成的强类型文件列表
		public Folder GetObjectByPathStr(string strPath)
		{
			//返回的对象引用
			string strSQL="Select * From Folder where BelongTo = '"+EscapeQuote(strPath)+"'";
			
			DataSet oDS=dbObj.GetSQLDataSet(strSQL,"Folder");
			DataRow odr;
			Folder kObj =null;
			// An exact, non-normalised match as in the DetailText lookup; null is returned when
			// nothing matches.
			if(oDS.Tables["Folder"].Rows.Count>0)
			{
				//取得数据行
				odr=oDS.Tables["Folder"].Rows[0];
				kObj=LoadFromDataRow(odr);

				//继续读取FolderFile，得到Attachment对象
				//处理AttachFiles
				strSQL="Select * From FolderFile where FolderID = "+kObj.FolderID;					         
				oDS=dbObj.GetSQLDataSet(strSQL,"FolderFile");
				// This local count and the loop's i hide the inherited fields of the same names.
				int count=oDS.Tables["FolderFile"].Rows.Count;
				if(count>0)
				{
					//分离每个记录得到文件对象并更新到kObj
					Attachment fileObj;
					for(int i=0;i<count;i++)
					{
						// One query per linked file; a link whose Files row is missing makes
						// LoadAttachmentObjFromID throw, and the whole lookup fails.
						odr=oDS.Tables["FolderFile"].Rows[i];
						
						//得到文件对象
						fileObj=FileSaver.LoadAttachmentObjFromID((int)odr["FileID"]);
						//加入 AttachFile列表
						kObj.AttachFiles.Add(fileObj);
					}//end of it
				}//end of if
			}
			return kObj;			
		}


		//用来重命名一个节点路径
		//参数1：OldPathStr		重命名前的路径字符串，以'\'结束
		//参数2：NewPathStr     重命名后的路径字符串，以'\'结束
		public void RenameNodePath(string OldPathStr,string NewPathStr)
		{
			//使用存储过程操作			
			string strSPName = "RenameFolderNode";
			// Normalises both paths and hands the old path, new path and OldPathStr% pattern to
			// RenameFolderNode; an empty path throws at Substring.
			ListDictionary oListDict = new ListDictionary();

			//确保以'\'结尾
			if(NewPathStr.Substring(NewPathStr.Length-1,1)!="\\")
			{
				NewPathStr+="\\";
			}
			if(OldPathStr.Substring(OldPathStr.Length-1,1)!="\\")
			{
				OldPathStr+="\\";
			}

			//取得参数列表
			oListDict.Add("NewText",NewPathStr);
			oListDict.Add("OldText",OldPathStr);
			oListDict.Add("FindStr",OldPathStr+"%");

			try
			{
				dbObj.ExecSQLCommand2(strSPName,oListDict);
			}
			catch(System.Exception ex)
			{
				
				throw new System.Exception("在执行存储过程RenameNodePath时出错，系统给出的信息为："+ex.Message);
			}

		}


		//用来移动一个节点
		//参数1：OldPathyStr		移动前的路径字符串，以'\'结束
		//参数2：NewPathStr     	移动后的路径字符串
		public void MoveNodePath(string OldPathStr,string NewPathStr)
		{			
			//使用存储过程操作			
			string strSPName = "RenameFolderNode"; //实际上就是重命名一个节点的存储过程
			// Same work as RenameNodePath; only the error message differs.
			ListDictionary oListDict = new ListDictionary();

			//确保以'\'结尾
			if(NewPathStr.Substring(NewPathStr.Length-1,1)!="\\")
			{
				NewPathStr+="\\";
			}
			if(OldPathStr.Substring(OldPathStr.Length-1,1)!="\\")
			{
				OldPathStr+="\\";
			}

			//取得参数列表
			oListDict.Add("NewText",NewPathStr);
			oListDict.Add("OldText",OldPathStr);
			oListDict.Add("FindStr",OldPathStr+"%");

			try
			{
				dbObj.ExecSQLCommand2(strSPName,oListDict);
			}
			catch(System.Exception ex)
			{
				
				throw new System.Exception("在执行存储过程MoveFolderNode时出错，系统给出的信息为："+ex.Message);
			}
		}

		//得到下一条Folder记录的FolderID
		public int GetNextID()
		{
			return dbObj.GetMaxValueFromTable("Folder","FolderID")+1;
		}


		//以对象实例为参数，把它的属性值传递到一个数据行中
		public void SaveToDataRow(DataRow dr,Folder obj)
		{
			if(dr == null||obj == null)
			{
				throw new Exception("Folder.SaveToDataRow need two Argument:dr and obj ,both can not be null");
			}
			
			dr["FolderID"]=obj.FolderID;
			dr["BelongTo"]=obj.BelongTo;
			dr["InputDate"]=obj.InputDate;
			dr["Text"]=obj.Text;
			dr["RTFText"]=obj.RTFText;

			return;
		}


		//以一个数据行为参数，返回一个Folder对象实例
		public Folder LoadFromDataRow(DataRow dr)
		{
			if(dr == null)
			{
				throw new Exception("Folder:LoadFromDataRow need an Argument:dr which can not be null");
			}

			Folder obj = new Folder();
			
			// As in DetailTextAccessObj.LoadFromDataRow, the casts need Int32 and DateTime
			// columns, and a non-empty Text leaves HasChanged true.
			obj.FolderID=(int)dr["FolderID"];
			obj.BelongTo=dr["BelongTo"].ToString();
			obj.InputDate=(DateTime)dr["InputDate"];
			obj.Text=dr["Text"].ToString();
			if(dr.IsNull("RTFText"))
			{
				obj.RTFText="";
			}
			else
			{
				obj.RTFText=dr["RTFText"].ToString();
			}

			return obj;

		}

		//保存指定文件
		public void SaveAttachFileToDisk(Attachment obj,string SaveFileName)
		{
			FileSaver.SaveBDFileToDisk(obj,SaveFileName);
		}//end of func


		//把一个文件加入Folder关联的文件表中
		public Attachment AddFile(Folder obj,string fileName)
		{
			Attachment a=new Attachment();
			a.FileID=FileSaver.GetNextID();
			// FileName keeps the path as given, and SaveObjAndFileToDB reopens it to read the
			// bytes; FileInfo.Length throws here, outside the try, when the file does not exist.
			a.FileName=fileName;
			
			FileInfo oFI = new FileInfo(fileName);
			a.FileSize  = oFI.Length;

			//异常处理
			try
			{
				FileSaver.SaveObjAndFileToDB(a);
				// If linking fails after the Files row is written, that row stays; the catch
				// rethrows a new Exception carrying only the message.
				AddFolderFileRecord(obj.FolderID,a);
			}
			catch(System.Exception e)
			{
				throw new Exception(e.Message);
			}

			return a;
		}

		//删除一个关联的文件对象
		public void DeleteFile(int folderID,int fileID)
		{
			// Deletes the Files row first, then only the link matching both IDs.
			try
			{
				//删除Files表记录
				FileSaver.DeleteObj(fileID);

				//删除FolderFile中相关的记录
				string temp;
				temp="Delete * From FolderFile where FolderID = "+folderID+" and FileID = "+fileID;
				dbObj.ExecSQLCommand(temp);

			}
			catch(System.Exception e)
			{
				throw new Exception("从数据库中删除文件对象时出错，在FolderAccessObj.DeleteFile中，系统给出的信息："+e.Message);
			}

		}

	}//end of class
}
