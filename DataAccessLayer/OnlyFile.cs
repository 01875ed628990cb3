/*
 * Holds one OnlyFile table record in memory: an ID, plain and RTF text, a path string, an input
 * date and an optional attachment. The Text, RTFText and BelongTo setters set HasChanged only when
 * the stored value actually changes, and nothing here clears it again.
 */
using System;

namespace DataAccessLayer
{
	/// <summary>
	/// 标准文件类型，一般用于作为文件柜、文件盒、文件夹使用
	/// </summary>
	public class OnlyFile
	{
		/// <summary>
		/// OnlyFile记录的唯一编号，就是EFrame->OnlyFile表中的OnlyFileID列
		/// </summary>
		public int OnlyFileID = 0;
		/// <summary>
		/// 属性，文件内容，大容量文本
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
					HasChanged = true;
				}
			}
		}

		/// <summary>
		/// RTF内容，便于实现大容量文本存储
		/// </summary>
		public string RTFText
		{
			get
			{
				return _rtf;
			}
			set
			{
				if (_rtf !=value)
				{
					_rtf = value;
					HasChanged = true;
				}
			}
		}
		/// <summary>
		/// 属性，类似于目录树的结构，有点类似文件系统中的文件全路径
		/// </summary>
		public string BelongTo
		{
			get
			{
				return _belongto;
			}
			set
			{
				// The path is cut to 255 characters, and an empty one is rejected. When a
				// backslash must be added, the text is cut to 254 first, so Docs\Work becomes
				// Docs\Work\ and the length stays within 255. A null value throws
				// NullReferenceException here.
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
					value = value.Substring(0,Math.Min(value.Length,254))+"\\";
				}
				if (_belongto !=value)
				{
					_belongto = value;
					HasChanged = true;
				}
			}
		}
		/// <summary>
		/// 该记录是否改变
		/// </summary>
		public bool HasChanged = false;
		
		/// <summary>
		/// 属性，时间，用于保存录入时间
		/// </summary>
		public DateTime InputDate = DateTime.Today;
		
		/// <summary>
		/// 属性，用于保存附加文件
		/// </summary>
		public Attachment AttachFile=null;
		
		private string _text = "";
		
		private string _rtf = "";
		
		private string _belongto = "";

		public OnlyFile()
		{
		}
	}
}
