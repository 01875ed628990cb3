/*
 * Holds one Folder row in memory with the same text, RTF, path and HasChanged rules as DetailText,
 * plus the Attachment objects linked to it.
 */
using System;
using System.Windows.Forms;
using System.Collections;


namespace DataAccessLayer
{
	/// <summary>
	/// Folder 的摘要说明。
	/// </summary>
	public class Folder
	{
		public int FolderID=0;
		/// <summary>
		/// Set only by the three property setters; adding to or removing from AttachFiles does not
		/// touch it.
		/// </summary>
		public bool HasChanged=false;

		private string _text="";	//保存节点全部文字内容的变量
		public string Text 
		{
			get
			{
				return _text;
			}
			set
			{
				if(_text != value)
				{
					_text=value;
					HasChanged =true;
				}
			}
		}

		private string _rtf="";	//保存节点全部RTF编码格式文字内容的变量
		public string RTFText
		{
			get
			{
				return _rtf;
			}
			set
			{
				if(_rtf!=value)
				{
					_rtf=value;
					HasChanged =true;
				}
			}
		}


		private string _belongto="";	//保存节点所属的变量
		public string BelongTo
		{
			get
			{
				return _belongto;
			}
			set
			{
				// Same normalisation as DetailText.BelongTo: truncate to 255, reject empty, append
				// a backslash within 255 characters.
				if(value.Length>255)
				{
					value=value.Substring(0,255);
				}
				if(value==string.Empty) 
				{
					throw new Exception("节点的路径不能为空");
				}

				//确保以'\'结尾
				if(value.Substring(value.Length-1,1)!="\\")
				{
					value=value.Substring(0,Math.Min(value.Length,254))+"\\";
				}

				if(_belongto != value)
				{
					_belongto=value;
					HasChanged =true;
				}
			}
		}
		//最后修改日期，该字段不要用来保存建立日期
		public DateTime InputDate=DateTime.Today;

		//AttachFiles的大小为0指文件夹没有文件
		public ArrayList AttachFiles=new ArrayList();

	}
}
