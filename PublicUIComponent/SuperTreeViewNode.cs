using System.Windows.Forms;
namespace PublicUIComponent
{
	/// <summary>
	/// SuperTreeViewNode class inherits from TreeNode
	/// and keeps a node type; its FullPath ends with "\"
	/// </summary>
	public class SuperTreeViewNode : System.Windows.Forms.TreeNode
	{
		public string NodeType = "";
		public SuperTreeViewNode(string NodeText):base(NodeText)
		{
			NodeCount++;
		}
		public SuperTreeViewNode()
		{
			NodeCount++;
		}
		/// <summary>
		/// Hidden, not overridden: through a TreeNode reference the trailing backslash is missing.
		/// </summary>
		public new string FullPath
		{
			get{return base.FullPath + "\\";}
		}
		/// <summary>
		/// Counts every node ever constructed; never decremented.
		/// </summary>
		public static int NodeCount = 0;
	}
}
