/*
 * Loads and saves three boolean options as attributes of one node in the system configuration XML
 * that ConfigManager supplies. GetObject builds an instance from that document and falls back to
 * the field defaults when the node is missing. UpdateObject writes the flags back to the same node
 * and saves the file, using bool.ToString ("True"/"False"), which bool.Parse reads back.
 */
using System.Xml;
using System.Windows.Forms;

namespace PersonalInfo
{
	/// <summary>
	/// ConfigArgus 的摘要说明。
	/// </summary>
	[System.Serializable]
	public class ConfigArgus
	{
		/// <summary>
		/// 默认构造函数。
		/// </summary>
		public ConfigArgus()
		{
		}
		/// <summary>
		/// 跟踪开关。为true时生成跟踪记录。
		/// </summary>
		public bool Debug				= false;
		/// <summary>
		/// 是否在退出时自动备份用户数据
		/// </summary>
		public bool AutoBackUp			= true;
		/// <summary>
		/// 是否自动展开子树（在树列表：主视图中）。
		/// </summary>
		public bool AutoExpandSubTree	= false;
		/// <summary>
		/// 上一次访问的节点路径。
		/// </summary>
		public string LastVisitedNodePath	= "";

		/// <summary>
		/// 取系选项配置。
		/// </summary>
		/// <returns>ConfigArgus对象。</returns>
		public static ConfigArgus GetObject()
		{
			ConfigManager cm	= new ConfigManager();
			XmlDocument xmldoc	= cm.SystemConfiguration;
			if( xmldoc == null )
			{
				return null;
			}
			ConfigArgus argu	= new ConfigArgus();
			
			// A missing option node is not treated as an error: the caller gets an object with the
			// initializer defaults, AutoBackUp true and the other two false.
			XmlNode	node		= xmldoc.SelectSingleNode(ConfigManager.ConfigSet_NodeName);
			if( node == null )
			{
				return argu;
			}
			// bool.Parse accepts only "true" or "false" in any letter case, so an edited value
			// such as "1" or "yes" makes GetObject throw rather than fall back to a default.
			argu.Debug			= bool.Parse(ConfigManager.GetAttribute(node,ConfigManager.ConfigSet_Attr_Debug));
			argu.AutoBackUp		= bool.Parse(ConfigManager.GetAttribute(node,ConfigManager.ConfigSet_Attr_AutoBackUp));
			argu.AutoExpandSubTree = bool.Parse(ConfigManager.GetAttribute(node,ConfigManager.ConfigSet_Attr_AutoExpandSubTree));

			return argu;
		}

		/// <summary>
		/// 更新选取选项。
		/// </summary>
		/// <returns></returns>
		public bool UpdateObject()
		{
			ConfigManager cm	= new ConfigManager();
			XmlDocument xmldoc	= cm.SystemConfiguration;
			
			// Unlike GetObject, a missing node here is reported to the user and nothing is saved.
			XmlNode	node		= xmldoc.SelectSingleNode(ConfigManager.ConfigSet_NodeName);
			if( node == null )
			{
				System.Windows.Forms.MessageBox.Show("更新选取选项失败！");
				return false;
			}
			ConfigManager.SetAttribute(node,ConfigManager.ConfigSet_Attr_Debug,this.Debug.ToString());
			ConfigManager.SetAttribute(node,ConfigManager.ConfigSet_Attr_AutoBackUp,this.AutoBackUp.ToString());
			ConfigManager.SetAttribute(node,ConfigManager.ConfigSet_Attr_AutoExpandSubTree,this.AutoExpandSubTree.ToString());

			// Returns whatever ConfigManager reports for writing the changed document to the
			// system configuration path.
			return ConfigManager.SaveFile(xmldoc,ConfigManager.SystemConfigPath);
		}
	}
}
