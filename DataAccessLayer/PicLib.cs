/*
 * Holds one picture-library record in memory: an ID, plain and RTF text, a backslash-terminated
 * path, an input date and a list of attachments. Text, RTFText and BelongTo set HasChanged only
 * when the value really changes. BelongTo is limited to 255 characters, rejects empty strings and
 * gets a trailing backslash.
 */
using System;

namespace DataAccessLayer
{
	/// <summary>
	/// 标准图片记录类，一般用于文件的子目录使用，该目录下所有附加文件，只要其扩展名为支持的图形文件，均被作为图片入库，并在图库管理中以图片缩图显示出来
	/// </summary>
	public class PicLib
	{
		/// <summary>
		/// PicLib记录的唯一编号，就是OnlyFile->PicLib表中的PicLibID列的值
		/// </summary>
		public int PicLibID=0;
		/// <summary>
		/// 属性，文本内容，大容量文本类型
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					this.HasChanged = true;
				}
			}
		}

		/// <summary>
		/// 属性，RTF文本内容
		/// </summary>
		public string RTFText
		{
			get
			{
				return _rtf;
			}
			set
			{
				if (_rtf != value)
				{
					_rtf = value;
					HasChanged = true;
				}	
			}
		}
		/// <summary>
		/// 属性，记录是否发生过改变
		/// </summary>
		public bool HasChanged=false;
		/// <summary>
		/// 属性，路径串，用于指定这个记录属于那个节点
		/// </summary>
		public string BelongTo
		{
			get
			{
				return _belongto;
			}
			set
			{
				if (value.Length>255)
				{
					value = value.Substring(0,255);
				}
				if (value == string.Empty)
				{
					throw(new Exception("节点的路径不能为空"));
				}
				if (value.Substring(value.Length-1,1) != "\\")
				{
					// For example, 300 characters not ending in a backslash are cut to 255, then
					// to 254 plus the backslash, leaving 255.
					value = value.Substring(0, Math.Min(value.Length, 254)) + "\\";
				}
				if (_belongto !=value)
				{
					_belongto = value;
					HasChanged = true;
				}
			}
		}
		/// <summary>
		/// 属性，用于保存日期
		/// </summary>
		public DateTime InputDate = DateTime.Today;
		/// <summary>
		/// 属性，用于保存所有的附加文件，不过只有支持的图形文件才被作为图片存如该记录中，否则这些文件只作为附加文件存入附加文件表中。
		/// </summary>
		public System.Collections.ArrayList AttachFiles = new System.Collections.ArrayList();

		private string _text="";
		private string _rtf="";
		private string _belongto="";

		public PicLib()
		{
		}
	}
}
