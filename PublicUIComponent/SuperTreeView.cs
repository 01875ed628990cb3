using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.IO;
using System.Text;
namespace PublicUIComponent
{
	/// <summary>
	/// SuperTreeView class inherits from TreeView and
	/// add some additional methods.
	/// </summary>
	public class SuperTreeView : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// One row per indexed node, with NodePath set to its FullPath plus a trailing "\".
		/// </summary>
		public System.Data.DataTable dtTreeNodes;//just for quick index search!
        public event NodeMoveEventHandler NodeMove;
        public delegate void NodeMoveEventHandler(object sender, NodeMoveEventArgs e);
		/// <summary>
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.Container components = null;
		//TreeNodes is used to index to or find an quick match node!
		public Hashtable TreeNodes = new Hashtable();
		// keep a node to be cutted to protect from dispose
		private SuperTreeViewNode NodeToBeCut = null;
		// keep track of the prevfullpath of node to be cutted
		private string NodeToBeCutPath = "";
		//if true it will autoexpand the tree!
		private bool _autoExpandSubTree=false;
		#region Intialize and Dispose Code
		public SuperTreeView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Init();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Initialize
		/// <summary>
		/// This Method will intilalize this component 
		/// Called in Constructor only!
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// superTreeView
			// 
			this.Size = new System.Drawing.Size(300, 300);
			this.Text = "SuperTreeView";

            this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SuperTreeView_AfterSelect);


        }
		/// <summary>
		/// This Method detailelledly intilalze this control
		/// Called in Constructor only!
		/// </summary>
		private void Init()
		{
			DataColumn colNodePath = new DataColumn("NodePath",typeof(string));
			dtTreeNodes = new DataTable("TreeNodes");
			dtTreeNodes.Columns.Add(colNodePath);
		}
		#endregion
		#region Public methods
		/// <summary>
		/// public method to add A FirstLevel Node to the Treeview
		/// Node Text will be "NewNode" + NodeCount
		/// this method will also update the DataTable in this control
		/// </summary>
		public SuperTreeViewNode AddFirstLevelNode()
		{
			// Selecting and indexing come after Nodes.Add because FullPath throws for a node not
			// yet in a TreeView. A node whose FullPath is already a key, such as a second root
			// with the same text, is added to the tree but not indexed, so FindNode keeps
			// returning the first.
			SuperTreeViewNode sNode = new SuperTreeViewNode("新节点"+SuperTreeViewNode.NodeCount.ToString());
			this.Nodes.Add(sNode);
			this.SelectedNode = sNode;
			if (TreeNodes.Contains(sNode.FullPath) == false)
			{
				TreeNodes.Add(sNode.FullPath,sNode);
				AddNodeToDataTable(sNode);
			}
			return sNode;
		}
        /// <summary>
        /// public method to add a FirstLevel Node to teh Treeview
        /// NodeText is the text of the new node
        /// this method will also update the DataTable in this control
        /// </summary>
        public SuperTreeViewNode AddFirstLevelNode(string NodeText)
        {
            SuperTreeViewNode sNode = new SuperTreeViewNode(NodeText);
            this.Nodes.Add(sNode);
            this.SelectedNode = sNode;
            if (TreeNodes.Contains(sNode.FullPath) == false)
            {
                TreeNodes.Add(sNode.FullPath, sNode);
                AddNodeToDataTable(sNode);
            }
            return sNode;
        }
		/// <summary>
		/// public method to add A Child Node to the Treeview's SelectedNode
		/// Node Text will be "NewNode" + NodeCount
		/// this method will also update the DataTable in this control
		/// </summary>
		public SuperTreeViewNode AddSelectedNodeChild()
		{
			// Without a selected node nothing is added and null is returned.
			if (this.SelectedNode == null) return null;
			SuperTreeViewNode sNode = new SuperTreeViewNode("新节点"+SuperTreeViewNode.NodeCount.ToString());
			this.SelectedNode.Nodes.Add(sNode);
			this.SelectedNode = sNode;
			if (TreeNodes.Contains(sNode.FullPath) == false)
			{
				TreeNodes.Add(sNode.FullPath,sNode);
				AddNodeToDataTable(sNode);
			}
			return sNode;
		}
        /// <summary>
        /// public method to add A Child Node to the Treeview's SelectedNode
        /// Node Text will be NodeText
        /// this method will also update the DataTable in this control
        /// </summary>
        public SuperTreeViewNode AddSelectedNodeChild(string NodeText)
        {
            if (this.SelectedNode == null) return null;
            SuperTreeViewNode sNode = new SuperTreeViewNode(NodeText);
            this.SelectedNode.Nodes.Add(sNode);
            this.SelectedNode = sNode;
            if (TreeNodes.Contains(sNode.FullPath) == false)
            {
                TreeNodes.Add(sNode.FullPath, sNode);
                AddNodeToDataTable(sNode);
            }
            return sNode;
        }
		/// <summary>
		/// public method to add A brother Node to the Treeview's SelectedNode
		/// Node Text will be "NewNode" + NodeCount
		/// this method will also update the DataTable in this control
		/// </summary>
		public SuperTreeViewNode AddSelectedNodeBrother()
		{
			// Top-level nodes get no brother here; AddFirstLevelNode adds one at the top level.
			if((this.SelectedNode == null) || (this.SelectedNode.Parent == null)) return null; //if no selected node or a root node
			SuperTreeViewNode sNode = new SuperTreeViewNode("新节点"+SuperTreeViewNode.NodeCount.ToString());
			this.SelectedNode.Parent.Nodes.Add(sNode);
			this.SelectedNode = sNode;
			if (TreeNodes.Contains(sNode.FullPath) == false)
			{
				TreeNodes.Add(sNode.FullPath,sNode);
				AddNodeToDataTable(sNode);
			}
			return sNode;
		}
        /// <summary>
        /// public method to add A brother Node to the Treeview's SelectedNode
        /// Node Text will be NodeText
        /// this method will also update the DataTable in this control
        /// </summary>
        public SuperTreeViewNode AddSelectedNodeBrother(string NodeText)
        {
            if ((this.SelectedNode == null) || (this.SelectedNode.Parent == null)) return null; //if no selected node or a root node
            SuperTreeViewNode sNode = new SuperTreeViewNode(NodeText);
            if (this.SelectedNode.Parent == null)
            {
                this.Nodes.Add(sNode);
            }
            else
            {
                this.SelectedNode.Parent.Nodes.Add(sNode);
            }
            this.SelectedNode = sNode;
            if (TreeNodes.Contains(sNode.FullPath) == false)
            {
                TreeNodes.Add(sNode.FullPath, sNode);
                AddNodeToDataTable(sNode);
            }
            return this.SelectedNode as SuperTreeViewNode;
        }
		/// <summary>
		/// public method to delete Treeview's SelectedNode
		/// this method will also update the DataTable in this control
		/// </summary>
		public void DeleteSelectedNode()
		{
			this.DeleteSelectedNodeAndIndex(true);
		}
		/// <summary>
		/// this method will delete seleccted node and it's child nodes
		/// If DeleteIndex is true, it will also delete the nodes' information in 
		/// the DataTable
		/// </summary>
		private void DeleteSelectedNodeAndIndex(bool DeleteIndex)
		{
			if (this.SelectedNode == null) return;
			if (DeleteIndex) 
				DeleteNodeIndexInfo((this.SelectedNode as SuperTreeViewNode).FullPath); //delete Node info in DataTable
			this.SelectedNode.Remove();
			this.SelectedNode = null;
		}
		/// <summary>
		/// this method will delete specified node and it's childnodes's info
		/// in DataTable
		/// </summary>
		private void DeleteNodeIndexInfo(string NodePath)
		{
			// Every row whose NodePath starts with the given path is removed, along with the
			// TreeNodes entry under the same string. Select returns an array, so removing rows
			// inside the loop does not disturb it.
			DataRow[] rows = dtTreeNodes.Select("NodePath Like '" + EscapeLikeValue(NodePath) + "%'");
			foreach (DataRow drow in rows)
			{
				TreeNodes.Remove(drow["NodePath"]);
				dtTreeNodes.Rows.Remove(drow);
			}
		}
		/// <summary>
		/// makes a value safe to be used inside a Like filter of the DataTable
		/// </summary>
		private static string EscapeLikeValue(string value)
		{
			if (value == null) return "";
			StringBuilder sb = new StringBuilder();
			foreach (char ch in value)
			{
				// In a DataTable Like pattern, * and % are wildcards and [x] stands for x itself,
				// while a quote is doubled inside the quoted value. So "a*b" becomes "a[*]b" and
				// "it's" becomes "it''s".
				if ((ch == '*') || (ch == '%') || (ch == '[') || (ch == ']')) sb.Append('[').Append(ch).Append(']');
				else if (ch == '\'') sb.Append("''");
				else sb.Append(ch);
			}
			return sb.ToString();
		}
		/// <summary>
		/// this method will rename the selectednode! if treeview is in editmode
		/// </summary>
		private void RenameSelectedNode()
		{
			if (this.SelectedNode == null) return;
			// BeginEdit throws when LabelEdit is false, so it is called only when LabelEdit is
			// true.
			if (this.LabelEdit) this.SelectedNode.BeginEdit();
		}
		/// <summary>
		/// method to add a node to the DataTable 
		/// DataTable used for searching and quick-index!
		/// </summary>
		private void AddNodeToDataTable(TreeNode tNode)
		{
			if (tNode == null) return;
			if (tNode.TreeView == null) throw new Exception("TreeNode should have been added to TreeView before it can be added to DataTable !");
			//the last \, because of the Select Like Should behave like FindNode
			DataRow drow = dtTreeNodes.NewRow();
			// The trailing "\" keeps a prefix search for "R\A\" from matching the sibling "R\AB\".
			drow["NodePath"] = tNode.FullPath + "\\"; 
			dtTreeNodes.Rows.Add(drow);
		}
		/// <summary>
		/// public method move selected node up
		/// </summary>
		public void MoveUp()
		{
			if (this.SelectedNode == null) return;
			if (this.SelectedNode.PrevNode == null) return;
			SuperTreeViewNode p = this.SelectedNode.Parent as SuperTreeViewNode;
			SuperTreeViewNode sNode = this.SelectedNode as SuperTreeViewNode;
			string PrevFullPath = sNode.FullPath;
			// The index is read before the node is removed. Removing and reinserting under the
			// same parent keeps FullPath, so the index is left as it is.
			int nodeIndex = this.SelectedNode.Index;
			if (p == null) 
			{
				this.DeleteSelectedNodeAndIndex(false);
				// After removal the previous sibling sits at nodeIndex - 1, so inserting there
				// puts the node before it.
				this.Nodes.Insert(nodeIndex-1,sNode);
			}
			else 
			{
				this.DeleteSelectedNodeAndIndex(false);
				p.Nodes.Insert(nodeIndex-1,sNode);
			}
			// Removal cleared the selection, so it is restored before NodeMove is raised.
			this.SelectedNode = sNode;
			NodeMoveEventArgs ev1 = new NodeMoveEventArgs();
			ev1.MoveType = NodeMoveType.NodeMoveUp;
			ev1.node = sNode;
			ev1.PrevPath = PrevFullPath;
			if (NodeMove != null) NodeMove(sNode, ev1);
		}
		/// <summary>
		/// public method move selected node down
		/// </summary>
		public void MoveDown()
		{
			if (this.SelectedNode == null) return;
			if (this.SelectedNode.NextNode == null) return;
			SuperTreeViewNode p = this.SelectedNode.Parent as SuperTreeViewNode;
			SuperTreeViewNode sNode = this.SelectedNode as SuperTreeViewNode;
			string PrevFullPath = sNode.FullPath;
			int nodeIndex = this.SelectedNode.Index;
			if (p==null) 
			{
				this.DeleteSelectedNodeAndIndex(false);
				// For example, moving b in [a, b, c]: removal leaves [a, c], and inserting at 2
				// gives [a, c, b].
				this.Nodes.Insert(nodeIndex+1,sNode);
			}
			else 
			{
				this.DeleteSelectedNodeAndIndex(false);
				p.Nodes.Insert(nodeIndex+1,sNode);
			}
			this.SelectedNode = sNode;
			NodeMoveEventArgs ev1 = new NodeMoveEventArgs();
			ev1.MoveType = NodeMoveType.NodeMoveDown;
			ev1.node = sNode;
			ev1.PrevPath = PrevFullPath;
			if (NodeMove != null) NodeMove(sNode, ev1);
		}
		/// <summary>
		/// public method to move selected node to left
		/// this method will also update the DataTable in this control
		/// </summary>
		public void MoveLeft()
		{
			if (this.SelectedNode == null) return;
			SuperTreeViewNode p = this.SelectedNode.Parent as SuperTreeViewNode;
			SuperTreeViewNode sNode = this.SelectedNode as SuperTreeViewNode;
			string PrevFullPath = sNode.FullPath;
			// A top-level node cannot move left.
			if (p == null) return;
			if (p.Parent == null) 
			{       
				DeleteSelectedNodeAndIndex(false);
				// Under a top-level parent the node goes to the top level just before that parent;
				// deeper in the tree it goes just after its parent.
				this.Nodes.Insert(p.Index, sNode);
				// OnNodeMove runs after the insert, when sNode.FullPath is already the new path.
				OnNodeMove(sNode.FullPath, PrevFullPath);
			}
			else
			{
				DeleteSelectedNodeAndIndex(false);
				p.Parent.Nodes.Insert(p.Index + 1, sNode);
				OnNodeMove(sNode.FullPath, PrevFullPath);
			}
			this.SelectedNode = sNode;
			NodeMoveEventArgs ev1 = new NodeMoveEventArgs();
			ev1.MoveType = NodeMoveType.NodeMoveLeft;
			ev1.node = sNode;
			ev1.PrevPath = PrevFullPath;
			if (NodeMove != null) NodeMove(sNode, ev1);
		}
		/// <summary>
		/// public method to move selected node to right
		/// this method will also update the DataTable in this control
		/// </summary>
		public void MoveRight()
		{
			if (this.SelectedNode == null) return;
			SuperTreeViewNode sNode = this.SelectedNode as SuperTreeViewNode;
			string PrevFullPath = sNode.FullPath;
			// An only child has no sibling to move under.
			if ((sNode.PrevNode == null) && (sNode.NextNode == null))return;
			//add to subnodes
			if (sNode.PrevNode != null)
			{
				SuperTreeViewNode pNode = sNode.PrevNode as SuperTreeViewNode;
				DeleteSelectedNodeAndIndex(false);
				// The node becomes the last child of its previous sibling.
				pNode.Nodes.Add(sNode);
				OnNodeMove(sNode.FullPath, PrevFullPath);
			}
			// After the branch above, the node is the last child of pNode, so NextNode is null and
			// this branch is skipped. It runs only for a first child, which goes under its next
			// sibling.
			if ((sNode.PrevNode == null) && (sNode.NextNode != null))
			{
				SuperTreeViewNode nNode = sNode.NextNode as SuperTreeViewNode;
				DeleteSelectedNodeAndIndex(false);
				nNode.Nodes.Add(sNode);
				OnNodeMove(sNode.FullPath, PrevFullPath);
			}
			this.SelectedNode = sNode;
			NodeMoveEventArgs ev1 = new NodeMoveEventArgs();
			ev1.MoveType = NodeMoveType.NodeMoveRight;
			ev1.node = sNode;
			ev1.PrevPath = PrevFullPath;
			if (NodeMove != null) NodeMove(sNode, ev1);
		}
		/// <summary>
		/// When a Node's Path is changed,which method is complement for 
		/// the node's childnodes 's path!
		/// this method be treated as a internal util method!
		/// should not be called by client!
		/// </summary>
		/// <param name="NewFullPath">the node's New fullpath</param>
		/// <param name="PrevPath">the removed NodePath</param>
		private void OnNodeMove(string NewFullPath, string PrevPath)
		{
			// Rows whose path starts with PrevPath are rewritten with NewFullPath in place of that
			// prefix.
			DataRow[] rows = dtTreeNodes.Select("NodePath Like '"+EscapeLikeValue(PrevPath)+"%'");
			string s1,s2,s3;
			SuperTreeViewNode sNode;
			foreach (DataRow drow in rows)
			{
				s2 = drow["NodePath"].ToString();
				s1 = NewFullPath;
				// For example, with PrevPath "R\A" and NewFullPath "R\B\A", row "R\A\C\" becomes
				// "R\B\A\C\".
				s3 = s1+s2.Substring(PrevPath.Length,(s2.Length-PrevPath.Length));
				sNode = TreeNodes[s2] as SuperTreeViewNode;
				TreeNodes.Remove(s2);
				// On a clash with an existing key the row keeps its old path, though the TreeNodes
				// entry under the old path is already gone.
				if (TreeNodes.Contains(s3) == false)
				{
					TreeNodes.Add(s3,sNode);
					drow["NodePath"] = s3;
				}
			}
		}
		/// <summary>
		/// cut the selected node from the tree
		/// </summary>
		public void CutNode()
		{
			if (this.SelectedNode == null) return;
			// A lone top-level node is not cut, so the tree never goes empty this way.
			if ((this.SelectedNode.Parent == null) && (this.SelectedNode.NextNode == null) && (this.SelectedNode.PrevNode == null)) return;  //No need to cut
			// The node is kept in a field while out of the tree. Its index rows stay in place so
			// PasteNode can rewrite them from NodeToBeCutPath.
			NodeToBeCut = this.SelectedNode as SuperTreeViewNode;
			NodeToBeCutPath = NodeToBeCut.FullPath;
			if (this.SelectedNode.Parent == null) 
			{
				this.Nodes.Remove(NodeToBeCut);
			}
			else
			{
				this.SelectedNode.Parent.Nodes.Remove(NodeToBeCut);
			}
			this.SelectedNode = null;
			
		}
		/// <summary>
		/// paste a node to the selected node
		/// </summary>
		public void PasteNode()
		{
			if (this.SelectedNode == null) return;
			if (NodeToBeCut == null) return;
			if (this.SelectedNode == NodeToBeCut) return;
			// The pasted node becomes the last child of the selected node. FullPath is read after
			// Add, when it reflects the new place.
			this.SelectedNode.Nodes.Add(NodeToBeCut);
			OnNodeMove(NodeToBeCut.FullPath, NodeToBeCutPath);
			NodeMoveEventArgs ev1 = new NodeMoveEventArgs();
			// A paste is reported with NodeMoveRight.
			ev1.MoveType = NodeMoveType.NodeMoveRight;
            SuperTreeViewNode sNode = NodeToBeCut;
			ev1.node = sNode;
			ev1.PrevPath = NodeToBeCutPath;
			if (NodeMove != null) NodeMove(sNode, ev1);
			// Clearing the fields makes a second paste do nothing until the next cut.
			NodeToBeCut = null;
			NodeToBeCutPath = "";
		}
		#endregion
		#region XML Tree File UTIL

		/// <summary>
		/// this method will load and build a tree from specified XML file
		/// also you can assign to which node to add sub tree nodes
		/// </summary>
		/// <param name="filename">XML file location</param>
		/// <param name="rootNode">which node to add sub nodes; null for the Top level firstnode</param>
		public void LoadFromXMLFile(string filename, SuperTreeViewNode rootNode)
		{
			XmlDocument dom = new XmlDocument();
			// With no resolver, DTDs and external entities are not fetched while loading.
			dom.XmlResolver = null;
			try
			{
				dom.Load(filename);
				this.CreateTree(dom,rootNode);
			}
			catch (Exception ex)
			{
				throw new Exception("装入XML文件："+ filename +"生成树时出错，在SuperTreeView.LoadFromXMLFile中，下次对象返回信息："+ex.Message);
			}
		}
		/// <summary>
		/// this method will load and build a tree from XML Text
		/// also you can assign to which node to add sub tree nodes
		/// </summary>
		/// <param name="xmlstr">THE XML text</param>
		/// <param name="rootNode">which node to add sub nodes; null for the Top level firstnode</param>
		public void LoadFromXMLStr(string xmlstr, TreeNode rootNode)
		{
			XmlDocument dom = new XmlDocument();
			dom.XmlResolver = null;
			try
			{
				dom.LoadXml(xmlstr);
				this.CreateTree(dom,rootNode as SuperTreeViewNode);	
			}
			catch (Exception ex)
			{
				throw new Exception("装入XML字串生成树时出错，在SuperTreeView.LoadFromXMLStr中，下次对象返回信息："+ex.Message);
			}
		}
		/// <summary>
		/// this method will save the towTree to a specified XMLFile
		/// If rootnode is null, the firstnode will be the first root node!
		/// </summary>
		public bool SaveToXMLFile(string filename, TreeNode rootNode)
		{
			XmlDocument dom = new XmlDocument();
			try
			{
				string xmlstr = this.SaveToXMLStr(rootNode);
				if (xmlstr == "")  //If Tree is Empty!
				{
					// An empty tree still gives a document with one root element, so the file can
					// be loaded again.
					xmlstr = "<个人信息管理器 NodeType=\"OnlyText\" />";
				}
				dom.LoadXml(xmlstr);
				dom.Save(filename);
				// Errors are thrown rather than reported, so this never returns false.
				return true;
			}
			catch (Exception ex)
			{
				throw new Exception("向XML文件："+ filename +"导出树结构时出错，在SuperTreeView.SaveToXMLFile中，下次对象返回信息："+ex.Message);
			}
		}
		/// <summary>
		/// this method will save the towTree to a specified XMLText
		/// If rootnode is null, the firstnode will be the first root node!
		/// </summary>
		public string SaveToXMLStr(TreeNode rootNode)
		{
			XmlDocument dom = new XmlDocument();
			try
			{
				if (this.GetNodeCount(true) == 0) return "";
				// With rootNode null, only the first top-level node and its subtree are written;
				// later top-level nodes are left out.
				if (rootNode == null) rootNode = this.Nodes[0];
				XmlElement xRoot = CreateXMLNodeFromTreeNode(rootNode,dom) as XmlElement;
				dom.AppendChild(xRoot);
				AddTreeNodeToXML(rootNode,xRoot,dom);
				return dom.OuterXml;
			}
			catch (Exception ex)
			{
				throw new Exception("将树保存到XML字串时出错，在SuperTreeView.SaveToXMLStr中，下次对象返回信息："+ex.Message);
			}
		}
		/// <summary>
		/// this method internal use only!
		/// </summary>
		private void AddTreeNodeToXML(TreeNode tNode, XmlNode xNode, XmlDocument dom)
		{
			if (tNode.GetNodeCount(false) > 0)
			{
				XmlElement subNode;
				foreach (TreeNode child in tNode.Nodes)
				{
					subNode = CreateXMLNodeFromTreeNode(child,dom) as XmlElement;
					xNode.AppendChild(subNode);
					AddTreeNodeToXML(child,subNode,dom);
				}
			}
		}
		/// <summary>
		/// Internal Use ONLY!
		/// create a Superview Node From a XMLNode
		/// </summary>

		private SuperTreeViewNode CreateSuperTreeViewNodeFromXMLNode(XmlNode xNode)
		{
			if (xNode ==null) 
				throw new Exception("不能转换为null的XML节点,在SuperTreeView.CreateSuperTreeViewNodeFromXMLNode中抛出异常.");
			string nodeStr;
			// Text and CDATA nodes take their Value, and elements take their name unless a Title
			// attribute is present.
			if (xNode.Value != null) nodeStr = xNode.Value;
			else nodeStr = xNode.Name;
			if (xNode.Attributes == null) return new SuperTreeViewNode(nodeStr); //text, CDATA: no attributes
			XmlAttribute aAtt = xNode.Attributes["Title"];
			if (aAtt != null) nodeStr = aAtt.Value;
			SuperTreeViewNode sNode = new SuperTreeViewNode(nodeStr);
			aAtt = xNode.Attributes["NodeType"];
			if (aAtt != null) sNode.NodeType = aAtt.Value;
			aAtt = xNode.Attributes["ImageIndex"];
			// A non-numeric value throws FormatException, which the Load methods wrap.
			if (aAtt != null) sNode.ImageIndex = int.Parse(aAtt.Value);
			aAtt = xNode.Attributes["SelectedImageIndex"];
			if (aAtt != null) sNode.SelectedImageIndex = int.Parse(aAtt.Value);
			return sNode;
		}
		/// <summary>
		/// this method is internal user only
		/// create a XMLnode from a given TreeNode
		/// </summary>
		private XmlNode CreateXMLNodeFromTreeNode(TreeNode tNode, XmlDocument dom)
		{
			XmlElement xmlNode;
			SuperTreeViewNode sNode = null;
			// The type is compared by exact name, so NodeType is written only for
			// SuperTreeViewNode itself, not for types derived from it.
			if (tNode.GetType().Name == "SuperTreeViewNode") 
				sNode = tNode as SuperTreeViewNode;
			xmlNode = dom.CreateElement("TreeNode");
			xmlNode.SetAttribute("Title",tNode.Text);
			if ((sNode != null) && (sNode.NodeType != "")) 
				xmlNode.SetAttribute("NodeType",sNode.NodeType);
			// -1 means no image index is set, and the attribute is then left out.
			if (tNode.ImageIndex > -1) 
				xmlNode.SetAttribute("ImageIndex",tNode.ImageIndex.ToString());
			if (tNode.SelectedImageIndex > -1)
				xmlNode.SetAttribute("SelectedImageIndex",tNode.SelectedImageIndex.ToString());
			return xmlNode;
		}


		private void AddXMLNodeToTree(XmlNode xNode, TreeNode tNode)
		{
			if ((xNode == null) || (tNode == null)) 
				throw new Exception("Should Give an valid XML DOM Node or TreeNode!");
			foreach(XmlNode xsub in xNode.ChildNodes)
			{
				// Comments are skipped; any other child, text included, becomes a tree node.
				if (xsub.NodeType != XmlNodeType.Comment)
				{
					SuperTreeViewNode sNode = CreateSuperTreeViewNodeFromXMLNode(xsub);
					tNode.Nodes.Add(sNode);
					if (TreeNodes.Contains(sNode.FullPath) == false)
					{
						TreeNodes.Add(sNode.FullPath,sNode);
						AddNodeToDataTable(sNode);
					}
					// Recursion goes as deep as the XML nesting.
					AddXMLNodeToTree(xsub,sNode);
				}
			}
		}

		private void CreateTree(XmlDocument dom,SuperTreeViewNode rootNode)
		{
			XmlNode xRoot = dom.DocumentElement;
			if (xRoot == null) return; // no Node
			SuperTreeViewNode sNode = CreateSuperTreeViewNodeFromXMLNode(xRoot);
			if (rootNode == null)
			{
				// With rootNode null, the tree and both indexes are emptied and the document root
				// becomes the only top-level node. Otherwise it is appended under rootNode and
				// existing nodes stay.
				this.Nodes.Clear();
				this.TreeNodes.Clear();
				this.dtTreeNodes.Rows.Clear();
				this.Nodes.Add(sNode);
				if (TreeNodes.Contains(sNode.FullPath) == false)
				{
					TreeNodes.Add(sNode.FullPath,sNode);
					AddNodeToDataTable(sNode);
				}
			}
			else 
			{
				rootNode.Nodes.Add(sNode);
				if (TreeNodes.Contains(sNode.FullPath) == false)
				{
					TreeNodes.Add(sNode.FullPath,sNode);
					AddNodeToDataTable(sNode);
				}
			}
			this.AddXMLNodeToTree(xRoot,sNode);
		}

		#endregion
		/// <summary>
		/// AutoExpandSubTree if set true,it will automatically expands the node!
		/// </summary>
		public bool AutoExpandSubTree
		{
			get{return this._autoExpandSubTree;}
			set{this._autoExpandSubTree=value;}
		}
		/// <summary>
		/// this method get the NodePathStr
		/// </summary>
		/// <param name="node"> the realitve tree node</param>
		/// <param name="IgnoreRootNode"> wether to ignore the Root Node's Text</param>
		/// <param name="devider">the deviders ,such as "/","\\" </param>
		public string GetNodePathStr(TreeNode node, bool IgnoreRootNode, string devider)
		{
			if (node == null) return "";
			if (node.Parent == null)
			{
				if (IgnoreRootNode) return "";
                else return node.Text;
			}
			// Texts are pushed from the node up to its root, so popping yields them root first.
			// For R\A\B and "/", this gives "R/A/B", or "A/B" when IgnoreRootNode is true.
			Stack nodestack = new Stack();
			string s1 = "";
			nodestack.Push(node.Text);
			while (node.Parent != null)
			{
				nodestack.Push(node.Parent.Text);
				node = node.Parent;
			}
			int stackcount = nodestack.Count;
			if (IgnoreRootNode)
			{
				for (int i = 0; i < stackcount; i++)
				{
					if (i > 0)
					{
						if (i == 1) s1 = nodestack.Pop().ToString();
						else s1 = s1 + devider + nodestack.Pop().ToString();
					}
					else nodestack.Pop();
				}
			}
			else 
			{
				for (int i = 0; i < stackcount; i++)
				{
					if (i > 0) s1 = s1 + devider + nodestack.Pop().ToString();
					else s1 = nodestack.Pop().ToString();
				}
			}
			return s1;
		}
		/// <summary>
		/// find a node use Quick-Indexing
		/// Must use Full path for the node you want to query
		/// </summary>
		public SuperTreeViewNode FindNode(string nodePath)
		{
			// This is an exact key lookup that returns null when the path is not indexed.
			return this.TreeNodes[nodePath] as SuperTreeViewNode;
		}


        /// <summary>
        /// the index follows a new label only when no AfterLabelEdit handler cancelled it
        /// </summary>
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            // Handlers run first, and a handler setting CancelEdit stops the index update.
            base.OnAfterLabelEdit(e);
            if (!e.CancelEdit) SuperTreeView_AfterLabelEdit(this, e);
        }
        /// <summary>
        /// after a node is renamed, update the index of the node and its childnodes
        /// </summary>
        private void SuperTreeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            // Label is null when the edit was cancelled, and an unchanged label needs no update.
            // The node still has its old Text here, since the TreeView applies the label only
            // after this event.
            if ((e.Label == null) || (e.Label == e.Node.Text)) return;
            // The trailing "\" limits the match to the node and its descendants, not siblings such
            // as "R\AB".
            DataRow[] rows = dtTreeNodes.Select("NodePath Like '" + EscapeLikeValue(e.Node.FullPath + "\\") + "%'");
            // The old Text is cut off the end of FullPath and the label put in its place: "R\A"
            // with label "B" gives "R\B", and row "R\A\C\" becomes "R\B\C\".
            string NewPath = e.Node.FullPath.Substring(0, e.Node.FullPath.Length - e.Node.Text.Length);
            NewPath += e.Label;
            string s1, s2;
            SuperTreeViewNode sNode;
            foreach (DataRow drow in rows)
            {
                s1 = drow["NodePath"].ToString();
                s2 = NewPath + s1.Substring(e.Node.FullPath.Length);
                sNode = TreeNodes[s1] as SuperTreeViewNode;
                TreeNodes.Remove(s1);
                if (TreeNodes.Contains(s2) == false)
                {
                    TreeNodes.Add(s2, sNode);
                    drow["NodePath"] = s2;
                }
            }
        }



		/// <summary>
		/// a util method for treenode level
		/// </summary>
		public int GetNodeLevel(TreeNode node)
		{
			if (node == null) return -1;
			// Top-level nodes are level 0 and their children level 1; null gives -1.
			if (node.Parent == null) return 0;
			int i = 0;
			TreeNode pNode = node.Parent;
			while (pNode != null)
			{
				i++;
				pNode = pNode.Parent;
			}
			return i;
		}
		/// <summary>
		/// to get a node's index in his borther nodes
		/// </summary>
		public int GetNodeIndexInBrothers(TreeNode node)
		{
			// This gives the same value as node.Index: 0 for a first child, and -1 for null.
			if (node == null) return -1;
			TreeNode prevNode = node.PrevNode;
			int i = 0;
			while (prevNode!= null)
			{
				i++;
				prevNode = prevNode.PrevNode;
			}
			return i;
		}
		/// <summary>
		/// afterselect; if AutoExpand = true
		/// it will automatically expand subtree of selectednode
		/// </summary>
		private void SuperTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Selecting in code also raises AfterSelect, so the Add and Move methods expand the
			// nodes they select too.
			if ((this._autoExpandSubTree) && (this.SelectedNode != null))
			{
				this.SelectedNode.Expand();
			}
		}
	}//end of class
}//end of namespace	
