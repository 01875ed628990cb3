/*
 * Base for the table access classes: holds the OLEDBAccessObj every query goes through, plus
 * per-instance scratch fields that subclass methods overwrite on each call.
 */
using System;
using System.Data;


namespace DataAccessLayer
{
	/// <summary>
	/// 这是所有数据库访问对象的基类
	/// 风扁对象负责基本的数据库访问操作
	/// </summary>


	public class BaseAccessObj
	{
		protected string strSQL;
		protected DataSet ds;
		protected DataTable dt;
		protected DataColumn dc;
		protected DataRow dr;
		protected int i;
		protected int j;
		protected int count;

		private OLEDBAccessObj _dbObj=null;
		public OLEDBAccessObj dbObj
		{
			get
			{
				return _dbObj;
			}
			set
			{
				_dbObj = value;
			}
		}

		//这种通过构造函数传值的方式，保证数据访问对象的可用性，同时也极大的提高了工作的效率
		//也可以在每个需要它的函数中都创建一个，但这种方法很浪费系统资源
		public BaseAccessObj(OLEDBAccessObj dbobj)
		{
			_dbObj=dbobj;
			if(dbobj==null)
			{
				throw new Exception("必须传递一个有效的数据库存取对象，在BaseAccessObj构造函数中");
			}
		}

		//把字符串中的单引号转义，用于拼接SQL语句
		protected static string EscapeQuote(string s)
		{
			// Doubles single quotes so a value fits inside a quoted SQL literal, e.g. it's becomes
			// it''s; null gives an empty string.
			if(s==null) return "";
			return s.Replace("'","''");
		}

	}
}
