/*
 * Locates SystemConfig.xml beside the program and gives helpers to load it, read and set element
 * attributes, and save it back. SystemConfiguration loads a new document from disk on each get, so
 * edits to it persist only once SaveFile writes that same document.
 */
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace PersonalInfo
{
	/// <summary>
	/// ConfigManager 读写系统的XML配置文件。
	/// </summary>
	public class ConfigManager
	{
		/// <summary>
		/// 系统配置文件的路径。
		/// </summary>
		public static string SystemConfigPath = Path.Combine(Application.StartupPath, "SystemConfig.xml");
		/// <summary>
		/// 选项配置节点及其属性名。
		/// </summary>
		public const string ConfigSet_NodeName					= "ConfigSet";
		public const string ConfigSet_Attr_Debug				= "Debug";
		public const string ConfigSet_Attr_AutoBackUp			= "AutoBackUp";
		public const string ConfigSet_Attr_AutoExpandSubTree	= "AutoExpandSubTree";

		/// <summary>
		/// 系统配置文档，没有配置文件时为null。
		/// </summary>
		public XmlDocument SystemConfiguration
		{
			get
			{
				// Callers get null rather than an exception when the file is missing, and must
				// check for it.
				if( !File.Exists(SystemConfigPath) )
				{
					return null;
				}
				XmlDocument xmldoc	= new XmlDocument();
				xmldoc.Load(SystemConfigPath);
				return xmldoc;
			}
		}

		/// <summary>
		/// 取节点的属性值。
		/// </summary>
		public static string GetAttribute(XmlNode node,string name)
		{
			// A missing attribute makes the indexer return null, so reading Value then throws.
			return node.Attributes[name].Value;
		}

		/// <summary>
		/// 设置节点的属性值。
		/// </summary>
		public static void SetAttribute(XmlNode node,string name,string value)
		{
			((XmlElement)node).SetAttribute(name,value);
		}

		/// <summary>
		/// 保存配置文档，成功时返回true。
		/// </summary>
		public static bool SaveFile(XmlDocument xmldoc,string path)
		{
			try
			{
				xmldoc.Save(path);
				return true;
			}
			catch( System.Exception )
			{
				// Any save failure, such as a locked or unwritable path, is reported as false
				// instead of being thrown.
				return false;
			}
		}
	}
}
