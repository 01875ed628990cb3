/*
 * Reads and writes DetailText rows, each keyed by a BelongTo path ending in a backslash, so a
 * node's descendants share its path as a prefix. Inserts, updates and path renames go through
 * stored procedures with named values in a ListDictionary, while deletes and lookups build SQL
 * strings with quotes escaped. LoadFromDataRow and SaveToDataRow map between a DataRow and a
 * DetailText object.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;


namespace DataAccessLayer
{
	/// <summary>
	/// DetailTextAccessObj 的摘要说明。
	/// </summary>
	public class DetailTextAccessObj : BaseAccessObj
	{
		//构造函数，传入连接数据库的连接对象
		public DetailTextAccessObj(OLEDBAccessObj dbObj):base(dbObj)
		{
		}

		//把给定的详细文本对象实例保存到数据库中
		public void SaveMeToDB(DetailText obj)
		{
			if(dbObj == null)
			{
				return;
			}

			string strStoreProc;	//声明存储过程名

			//声明一个哈希表，用于存储过程传递参数到井数据库连接对象
			ListDictionary oListDict = new ListDictionary();
            
			// A DetailText whose BelongTo was never set still holds the empty default, and
			// Substring(-1,1) then throws ArgumentOutOfRangeException before any SQL runs.
			if(obj.BelongTo.Substring(obj.BelongTo.Length-1,1)!="\\")
			{
				obj.BelongTo+="\\";
			}

			strStoreProc = "AddDetailTextRecord";
			//取得参数列表

			oListDict.Add("DetailTextIDValue",obj.DetailTextID);
			oListDict.Add("TextValue",	obj.Text);
			oListDict.Add("BelongToValue", obj.BelongTo);
			oListDict.Add("InputDateValue", obj.InputDate);
			oListDict.Add("RTFTextValue", obj.RTFText);

			try
			{
				dbObj.ExecSQLCommand2(strStoreProc, oListDict);
			}
			catch(System.Exception ex)
			{
				throw new System.Exception("在执行存储过程AddDetailTextRecord时出错,系统给出的信息为："+ex.Message);
			}
		}

		//更细本对象在数据库中的映像
		public void UpdateDBRow(DetailText obj)
		{
			if(obj == null)
			{
				return;
			}

			string strStoreProc;	//声明存储过程名

			//声明一个哈希表，用于存储过程传递参数到井数据库连接对象
			ListDictionary oListDict = new ListDictionary();
            
			
			strStoreProc = "UpdateDetailTextRecord";
			//取得参数列表
			
            if(obj.Text==null)
			{
				obj.Text="";	//处理空字符串
			}

			if(obj.BelongTo.Substring(obj.BelongTo.Length-1,1)!="\\")
			{
				obj.BelongTo+="\\";
			}

			// ListDictionary keeps insertion order, and here the ID goes last whereas SaveMeToDB
			// puts it first; keep each order as it is when editing, since the values reach
			// ExecSQLCommand2 in this sequence.
			oListDict.Add("TextValue",	obj.Text);
			oListDict.Add("BelongToValue", obj.BelongTo);
			oListDict.Add("InputDateValue", obj.InputDate);
			oListDict.Add("RTFTextValue", obj.RTFText);
			oListDict.Add("DetailTextIDValue", obj.DetailTextID);

			try
			{
				dbObj.ExecSQLCommand2(strStoreProc, oListDict);
			}
			catch(System.Exception ex)
			{
				throw new System.Exception("在执行存储过程UpdateDetailTextRecord时出错,系统给出的信息为："+ex.Message);
			}
		}


		//从数据库中删除指定的DetailText记录
		public void DeleteDBRow(string BelongTo)
		{
			try
			{
				// The trailing % matches every path starting with BelongTo: with a\b\ it removes
				// a\b\ and a\b\c\ but not a\bc\, whereas a\b without the backslash would also
				// match a\bc\. No backslash is appended here.
				string strSQL="Delete * From DetailText where BelongTo Like '" + EscapeQuote(BelongTo) +"%'";
				
				dbObj.ExecSQLCommand(strSQL);
			}
			catch(Exception e)
			{
				throw new Exception("在删除DetailText记录时出错，系统给出的信息是："+e.Message);
			}

		}

		//通过节点路径字符串得到一个DetailText对象
		public DetailText GetObjectByPathStr(string strPath)
		{
			//返回的对象引用
			string strSQL="Select * From DetailText where BelongTo = '"+EscapeQuote(strPath)+"'";
			// The match is exact and the path is not normalised, so strPath must carry the stored
			// trailing backslash; only the first row is used, and null is returned when none
			// matches.
			DataSet oDS=dbObj.GetSQLDataSet(strSQL,"DetailText");
			if(oDS.Tables["DetailText"].Rows.Count>0)
			{
				DataRow odr=oDS.Tables["DetailText"].Rows[0];
				return LoadFromDataRow(odr);
			}
			return null;			
		}

		//用来重命名一个节点路径
		//参数1：OldPathStr		重命名前的路径字符串，以'\'结束
		//参数2：NewPathStr     重命名后的路径字符串，以'\'结束
		public void RenameNodePath(string OldPathStr,string NewPathStr)
		{
			//使用存储过程操作
			
			string strSPName = "RenameDetailTextNode";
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
				
				throw new System.Exception("在执行存储过程RenameDetailTextNode时出错，系统给出的信息为："+ex.Message);
			}
		}

		//用来移动一个节点
		//参数1：OldPathyStr		移动前的路径字符串，以'\'结束
		//参数2：NewPathStr     	移动后的路径字符串
		public void MoveNodePath(string OldPathStr,string NewPathStr)
		{			
			//使用存储过程操作			
			string strSPName = "RenameDetailTextNode"; //实际上就是重命名一个节点的存储过程
			// Identical to RenameNodePath, including the stored procedure it calls.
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
				
				throw new System.Exception("在执行存储过程RenameDetailTextNode时出错，系统给出的信息为："+ex.Message);
			}
		}

		//得到下一条详细文本记录的ID
		public int GetNextID()
		{
			return dbObj.GetMaxValueFromTable("DetailText","DetailTextID")+1;
		}

		//以对象实例为参数，把它的属性值传递到一个数据行中
		public void SaveToDataRow(DataRow dr,DetailText obj)
		{
			if(dr == null||obj == null)
			{
				throw new Exception("DetailText.SaveToDataRow need two Argument:dr and obj ,both can not be null");
			}
			
			dr["DetailTextID"]=obj.DetailTextID;
			dr["BelongTo"]    =obj.BelongTo;
			dr["InputDate"]   =obj.InputDate;
			dr["Text"]		  =obj.Text;
			dr["RTFText"]	  =obj.RTFText;

			return;
		}

		//以一个数据行为参数，返回一个详细文本对象实例
		public DetailText LoadFromDataRow(DataRow dr)
		{
			if(dr == null)
			{
				throw new Exception("DetailText:LoadFromDataRow need an Argument:dr which can not be null");
			}

			DetailText obj = new DetailText();

			
			// The unboxing casts need the columns to hold Int32 and DateTime; a NULL or another
			// type throws InvalidCastException. Values pass through the setters, so BelongTo is
			// normalised and a non-empty Text leaves HasChanged true on the loaded object.
			obj.DetailTextID=(int)dr["DetailTextID"];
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
	}
}
