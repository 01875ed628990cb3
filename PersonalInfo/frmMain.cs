/*
 * This is the main window of a tree-based information manager. The node structure is saved to an
 * XML file next to the executable. Each typed node (DetailText, OnlyFile, Folder, PicLib) is
 * linked to a database row whose BelongTo field holds the node's full path. Init loads the
 * configuration and the tree, opens one shared OLE DB connection, builds one accessor per table,
 * and builds one editor form per node type; each form's panel is re-parented into pnlWorkPlace.
 * Selecting a node shows the matching panel and loads or creates its row. Because rows are keyed
 * by path, renames, moves and deletes also rewrite or remove rows, and then the tree file is saved
 * again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using PublicUIComponent;
using DataAccessLayer;
using Utilities;

namespace PersonalInfo
{
	/// <summary>
	/// Startup order matters: the constructor builds the controls and then runs Init. Main uses the
	/// outcome of Init to decide whether the message loop starts.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		//定义树操作类型，用来确定树的重命名事件是否执行
		private enum TreeOperationStatus
		{
			/// <summary>
			/// superTreeView1_BeforeLabelEdit cancels every label edit unless the status is
			/// RenameNode. Label editing can therefore only begin through OnRenameNode, and
			/// OnEndEdit's finally block puts the status back to None.
			/// </summary>
			None=0,AddNode,DeleteNode,MoveNode,RenameNode
		}

		//定义添加节点类型
		public enum AddNodeType
		{
			/// <summary>
			/// OnAddNode accepts AddFirstLevel only while the tree is empty. AddBrother is refused
			/// when the selected node has no parent, so the tree keeps a single root.
			/// </summary>
			AddFirstLevel=0,AddBrother=1,AddChild=2
		}

		//定义树总数据存储文件名
		private const string MainTreeFile="MainTree.xml";
		//定义系统查询条件用的连接字符串
		private const string ConnectStr=@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=InfoCenter.mdb;Persist Security Info=False";
		//定义配置文件名
		private const string ConfigFileName="PersonalInfo.cfg";

		#region 窗体设计器生成的代码
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuSystem;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuBackup;
		private System.Windows.Forms.MenuItem mnuRestore;
		private System.Windows.Forms.MenuItem mnuCompressDB;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuOption;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// OnAddNode picks ImageIndex/SelectedImageIndex pairs from this list by node type (indices
		/// 2 through 11). Reordering the images in the resource therefore changes which icon each
		/// node type shows.
		/// </summary>
		internal System.Windows.Forms.ImageList ImageListTreeNode;
		internal System.Windows.Forms.ImageList ImageListSystemFunc;
		private System.Windows.Forms.ToolBarButton btnExit;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton btnBack;
		private System.Windows.Forms.ToolBarButton btnForward;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton btnAddNode;
		/// <summary>
		/// This is the drop-down menu of btnAddNode. Clicking the button face itself goes through
		/// toolBar1_ButtonClick and always adds a DetailText child.
		/// </summary>
		private System.Windows.Forms.ContextMenu ctxAddChildNode;
		private System.Windows.Forms.ToolBarButton btnRename;
		private System.Windows.Forms.ToolBarButton btnDeleteNode;
		private System.Windows.Forms.ToolBarButton btnMoveUp;
		private System.Windows.Forms.ToolBarButton btnMoveDown;
		private System.Windows.Forms.ToolBarButton btnMoveRight;
		private System.Windows.Forms.ToolBarButton btnMoveLeft;
		private System.Windows.Forms.ToolBarButton btnFindNode;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel pnlWorkPlace;
		/// <summary>
		/// This is the tree control that holds the whole node hierarchy. Its node FullPath strings
		/// are the keys that link nodes to database rows through BelongTo.
		/// </summary>
		private SuperTreeView superTreeView1;

		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ContextMenu ctxTreeOpt;
		private System.Windows.Forms.MenuItem mnuAddChildText;
		private System.Windows.Forms.MenuItem mnuAddChildDetail;
		private System.Windows.Forms.MenuItem mnuAddChildFile;
		private System.Windows.Forms.MenuItem mnuAddChildFolder;
		private System.Windows.Forms.MenuItem mnuAddChildPicLib;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuAddBrotherText;
		private System.Windows.Forms.MenuItem mnuAddBrotherDetail;
		private System.Windows.Forms.MenuItem mnuAddBrotherFile;
		private System.Windows.Forms.MenuItem mnuAddBrotherFolder;
		private System.Windows.Forms.MenuItem mnuAddBrotherPicLib;
		private System.Windows.Forms.MenuItem mnuCopyNodeText;
		private System.Windows.Forms.MenuItem mnuExpandAllSubTree;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuCutNode;
		private System.Windows.Forms.MenuItem mnuPasteNode;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuAddChild;
		private System.Windows.Forms.MenuItem mnuAddChildDetailTextNode;
		private System.Windows.Forms.MenuItem mnuAddChildOnlyFileNode;
		private System.Windows.Forms.MenuItem mnuAddChildFolderNode;
		private System.Windows.Forms.MenuItem mnuAddChildOnlyTextNode;
		private System.Windows.Forms.MenuItem mnuAddChildPicLibNode;
		private System.Windows.Forms.MenuItem mnuAddBrother;
		private System.Windows.Forms.MenuItem mnuAddBrotherDetailTextNode;
		private System.Windows.Forms.MenuItem mnuAddBrotherOnlyFileNode;
		private System.Windows.Forms.MenuItem mnuAddBrotherFolderNode;
		private System.Windows.Forms.MenuItem mnuAddBrotherOnlyTextNode;
		private System.Windows.Forms.MenuItem mnuAddBrotherPicLibNode;
		private System.Windows.Forms.MenuItem mnuAddFirstLevel;
		private System.Windows.Forms.MenuItem mnuAddFirstLevelDetail;
		private System.Windows.Forms.MenuItem mnuAddFirstLevelFile;
		private System.Windows.Forms.MenuItem mnuAddFirstLevelFolder;
		private System.Windows.Forms.MenuItem mnuAddFirstLevelText;
		private System.Windows.Forms.MenuItem mnuAddFirstLevelPicLib;
		private System.Windows.Forms.MenuItem mnuDeleteNode;
		private System.Windows.Forms.MenuItem mnuRenameNode;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuNodeMoveUp;
		private System.Windows.Forms.MenuItem mnuNodeMoveDown;
		private System.Windows.Forms.MenuItem mnuNodeMoveLeft;
		private System.Windows.Forms.MenuItem mnuNodeMoveRight;
		private System.ComponentModel.IContainer components;
		#endregion
		
		#region 定义表示系统状况的成员变量

		/// <summary>
		/// The settings are deserialized from the binary config file at startup, or defaulted when
		/// the file is missing. Debug, AutoBackUp and AutoExpandSubTree are read where they are
		/// needed, and LastVisitedNodePath is rewritten by OnExit before the whole object is
		/// serialized back.
		/// </summary>
		private ConfigArgus sysArgu;		//定义系统配置参数
		//定义各类节点的表单
		private frmDetailText DetailForm;
		/// <summary>
		/// These editor forms are never shown as windows of their own. Only their panels are used,
		/// after Init moves them into pnlWorkPlace. Each form holds the data object of the node
		/// currently shown.
		/// </summary>
		private frmOnlyFile OnlyFileForm;
		private frmFolder FolderForm;
		private frmPicLib PicLibForm;
		//定义树操作状态变量
		private TreeOperationStatus curOperationStatus=TreeOperationStatus.None;
		//定义节点数据查询表单
		private frmFindNode FindDataForm;

		#endregion

		#region 定义操作数据库表用的属性

		/// <summary>
		/// A single connection is shared by all four accessors and by the find form. RestoreSystem
		/// and CompressDB close it around file operations and reconnect afterwards.
		/// </summary>
		private OLEDBAccessObj dbObj;
		private DetailTextAccessObj DetailReader;
		private OnlyFileAccessObj OnlyFileReader;
		private FolderAccessObj FolderReader;	
		private PicLibAccessObj PicLibReader;

		#endregion

		#region 定义后退、前进处理用的对象
		//定义后退、前进处理用的对象
		private OperationRecorder BackForwardObj;
		//记录是否是动作层次对应的事件
		private bool CanAddToHistory=false;
		#endregion

		//记录树节点的移动是否是剪切粘贴
		private bool IsInNodeMove=false;
		/// <summary>
		/// This flag is true from OnCutNode until OnPasteNode. While it is set, every exit path
		/// (toolbar, menu, window close, OnExit) refuses to quit.
		/// </summary>
		private bool IsInNodeCut=false;
		//记录退出是否已经确认并保存
		private bool IsExiting=false;

		/// <summary>
		/// Windows Forms and the clipboard call in CopyNodeText need the single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Init returns early on a database failure, before DetailForm is assigned. A null
			// DetailForm therefore means startup failed and the error was already shown, so
			// Application.Run is skipped.
			frmMain form=new frmMain();
			//初始化失败时 Init 已提示错误，不再显示主窗体
			if(form.DetailForm != null) {Application.Run(form);}
		}

		/// <summary>
		/// The designer setup must run before Init, because Init uses superTreeView1, pnlWorkPlace
		/// and the toolbar buttons.
		/// </summary>
		public frmMain()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			Init();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here, when called from Dispose() rather than
			// from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.btnExit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.btnBack = new System.Windows.Forms.ToolBarButton();
			this.btnForward = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.btnAddNode = new System.Windows.Forms.ToolBarButton();
			this.ctxAddChildNode = new System.Windows.Forms.ContextMenu();
			this.mnuAddChildText = new System.Windows.Forms.MenuItem();
			this.mnuAddChildDetail = new System.Windows.Forms.MenuItem();
			this.mnuAddChildFile = new System.Windows.Forms.MenuItem();
			this.mnuAddChildFolder = new System.Windows.Forms.MenuItem();
			this.mnuAddChildPicLib = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherText = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherDetail = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherFile = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherFolder = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherPicLib = new System.Windows.Forms.MenuItem();
			this.btnRename = new System.Windows.Forms.ToolBarButton();
			this.btnDeleteNode = new System.Windows.Forms.ToolBarButton();
			this.btnMoveUp = new System.Windows.Forms.ToolBarButton();
			this.btnMoveDown = new System.Windows.Forms.ToolBarButton();
			this.btnMoveLeft = new System.Windows.Forms.ToolBarButton();
			this.btnMoveRight = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.btnFindNode = new System.Windows.Forms.ToolBarButton();
			this.ImageListSystemFunc = new System.Windows.Forms.ImageList(this.components);
			this.panel3 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuSystem = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuBackup = new System.Windows.Forms.MenuItem();
			this.mnuRestore = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuCompressDB = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuOption = new System.Windows.Forms.MenuItem();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pnlWorkPlace = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panel4 = new System.Windows.Forms.Panel();
			this.superTreeView1 = new PublicUIComponent.SuperTreeView();
			this.ctxTreeOpt = new System.Windows.Forms.ContextMenu();
			this.mnuCopyNodeText = new System.Windows.Forms.MenuItem();
			this.mnuExpandAllSubTree = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuCutNode = new System.Windows.Forms.MenuItem();
			this.mnuPasteNode = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuAddChild = new System.Windows.Forms.MenuItem();
			this.mnuAddChildDetailTextNode = new System.Windows.Forms.MenuItem();
			this.mnuAddChildOnlyFileNode = new System.Windows.Forms.MenuItem();
			this.mnuAddChildFolderNode = new System.Windows.Forms.MenuItem();
			this.mnuAddChildOnlyTextNode = new System.Windows.Forms.MenuItem();
			this.mnuAddChildPicLibNode = new System.Windows.Forms.MenuItem();
			this.mnuAddBrother = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherDetailTextNode = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherOnlyFileNode = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherFolderNode = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherOnlyTextNode = new System.Windows.Forms.MenuItem();
			this.mnuAddBrotherPicLibNode = new System.Windows.Forms.MenuItem();
			this.mnuAddFirstLevel = new System.Windows.Forms.MenuItem();
			this.mnuAddFirstLevelDetail = new System.Windows.Forms.MenuItem();
			this.mnuAddFirstLevelFile = new System.Windows.Forms.MenuItem();
			this.mnuAddFirstLevelFolder = new System.Windows.Forms.MenuItem();
			this.mnuAddFirstLevelText = new System.Windows.Forms.MenuItem();
			this.mnuAddFirstLevelPicLib = new System.Windows.Forms.MenuItem();
			this.mnuDeleteNode = new System.Windows.Forms.MenuItem();
			this.mnuRenameNode = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuNodeMoveUp = new System.Windows.Forms.MenuItem();
			this.mnuNodeMoveDown = new System.Windows.Forms.MenuItem();
			this.mnuNodeMoveLeft = new System.Windows.Forms.MenuItem();
			this.mnuNodeMoveRight = new System.Windows.Forms.MenuItem();
			this.ImageListTreeNode = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(576, 40);
			this.panel1.TabIndex = 0;
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.btnExit,
																						this.toolBarButton1,
																						this.btnBack,
																						this.btnForward,
																						this.toolBarButton2,
																						this.btnAddNode,
																						this.btnRename,
																						this.btnDeleteNode,
																						this.btnMoveUp,
																						this.btnMoveDown,
																						this.btnMoveLeft,
																						this.btnMoveRight,
																						this.toolBarButton3,
																						this.btnFindNode});
			this.toolBar1.ButtonSize = new System.Drawing.Size(39, 38);
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.ImageListSystemFunc;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(576, 45);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// btnExit
			// 
			this.btnExit.ImageIndex = 0;
			this.btnExit.Tag = "Exit";
			this.btnExit.ToolTipText = "退出";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnBack
			// 
			this.btnBack.Enabled = false;
			this.btnBack.ImageIndex = 10;
			this.btnBack.Tag = "Back";
			this.btnBack.ToolTipText = "后退";
			// 
			// btnForward
			// 
			this.btnForward.Enabled = false;
			this.btnForward.ImageIndex = 11;
			this.btnForward.Tag = "Forward";
			this.btnForward.ToolTipText = "前进";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnAddNode
			// 
			this.btnAddNode.DropDownMenu = this.ctxAddChildNode;
			this.btnAddNode.ImageIndex = 1;
			this.btnAddNode.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.btnAddNode.Tag = "AddChildNode";
			this.btnAddNode.ToolTipText = "增加详细信息型子节点";
			// 
			// ctxAddChildNode
			// 
			this.ctxAddChildNode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mnuAddChildText,
																							this.mnuAddChildDetail,
																							this.mnuAddChildFile,
																							this.mnuAddChildFolder,
																							this.mnuAddChildPicLib,
																							this.menuItem3,
																							this.mnuAddBrotherText,
																							this.mnuAddBrotherDetail,
																							this.mnuAddBrotherFile,
																							this.mnuAddBrotherFolder,
																							this.mnuAddBrotherPicLib});
			// 
			// mnuAddChildText
			// 
			this.mnuAddChildText.Index = 0;
			this.mnuAddChildText.Text = "纯文本型（儿子）";
			this.mnuAddChildText.Click += new System.EventHandler(this.mnuAddChildOnlyTextNode_Click);
			// 
			// mnuAddChildDetail
			// 
			this.mnuAddChildDetail.Index = 1;
			this.mnuAddChildDetail.Text = "详细信息型（儿子）";
			this.mnuAddChildDetail.Click += new System.EventHandler(this.mnuAddChildDetailTextNode_Click);
			// 
			// mnuAddChildFile
			// 
			this.mnuAddChildFile.Index = 2;
			this.mnuAddChildFile.Text = "文件型（儿子）";
			this.mnuAddChildFile.Click += new System.EventHandler(this.mnuAddChildOnlyFileNode_Click);
			// 
			// mnuAddChildFolder
			// 
			this.mnuAddChildFolder.Index = 3;
			this.mnuAddChildFolder.Text = "文件夹型（儿子）";
			this.mnuAddChildFolder.Click += new System.EventHandler(this.mnuAddChildFolderNode_Click);
			// 
			// mnuAddChildPicLib
			// 
			this.mnuAddChildPicLib.Index = 4;
			this.mnuAddChildPicLib.Text = "图片型（儿子）";
			this.mnuAddChildPicLib.Click += new System.EventHandler(this.mnuAddChildPicLibNode_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.Text = "-";
			// 
			// mnuAddBrotherText
			// 
			this.mnuAddBrotherText.Index = 6;
			this.mnuAddBrotherText.Text = "纯文本型（兄弟）";
			this.mnuAddBrotherText.Click += new System.EventHandler(this.mnuAddBrotherOnlyTextNode_Click);
			// 
			// mnuAddBrotherDetail
			// 
			this.mnuAddBrotherDetail.Index = 7;
			this.mnuAddBrotherDetail.Text = "详细信息型（兄弟）";
			this.mnuAddBrotherDetail.Click += new System.EventHandler(this.mnuAddBrotherDetailTextNode_Click);
			// 
			// mnuAddBrotherFile
			// 
			this.mnuAddBrotherFile.Index = 8;
			this.mnuAddBrotherFile.Text = "文件型（兄弟）";
			this.mnuAddBrotherFile.Click += new System.EventHandler(this.mnuAddBrotherOnlyFileNode_Click);
			// 
			// mnuAddBrotherFolder
			// 
			this.mnuAddBrotherFolder.Index = 9;
			this.mnuAddBrotherFolder.Text = "文件夹型（兄弟）";
			this.mnuAddBrotherFolder.Click += new System.EventHandler(this.mnuAddBrotherFolderNode_Click);
			// 
			// mnuAddBrotherPicLib
			// 
			this.mnuAddBrotherPicLib.Index = 10;
			this.mnuAddBrotherPicLib.Text = "图片型（兄弟）";
			this.mnuAddBrotherPicLib.Click += new System.EventHandler(this.mnuAddBrotherPicLibNode_Click);
			// 
			// btnRename
			// 
			this.btnRename.ImageIndex = 2;
			this.btnRename.Tag = "Rename";
			this.btnRename.ToolTipText = "节点改名";
			// 
			// btnDeleteNode
			// 
			this.btnDeleteNode.ImageIndex = 3;
			this.btnDeleteNode.Tag = "DeleteNode";
			this.btnDeleteNode.ToolTipText = "删除节点";
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.ImageIndex = 4;
			this.btnMoveUp.Tag = "MoveUp";
			this.btnMoveUp.ToolTipText = "上移";
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.ImageIndex = 5;
			this.btnMoveDown.Tag = "MoveDown";
			this.btnMoveDown.ToolTipText = "下移";
			// 
			// btnMoveLeft
			// 
			this.btnMoveLeft.ImageIndex = 6;
			this.btnMoveLeft.Tag = "MoveLeft";
			this.btnMoveLeft.ToolTipText = "升级";
			// 
			// btnMoveRight
			// 
			this.btnMoveRight.ImageIndex = 7;
			this.btnMoveRight.Tag = "MoveRight";
			this.btnMoveRight.ToolTipText = "降级";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnFindNode
			// 
			this.btnFindNode.ImageIndex = 12;
			this.btnFindNode.Tag = "FindNode";
			this.btnFindNode.ToolTipText = "查找数据";
			// 
			// ImageListSystemFunc
			// 
			this.ImageListSystemFunc.ImageSize = new System.Drawing.Size(32, 32);
			this.ImageListSystemFunc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListSystemFunc.ImageStream")));
			this.ImageListSystemFunc.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panel3
			// 
			this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 249);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(576, 32);
			this.panel3.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(8, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(177, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "提示：右击树可以弹出下拉菜单";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(368, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(202, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "示例工作室 开发";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuSystem,
																					  this.mnuTools});
			// 
			// mnuSystem
			// 
			this.mnuSystem.Index = 0;
			this.mnuSystem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuExit});
			this.mnuSystem.Text = "系统功能";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 0;
			this.mnuExit.Text = "退出";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 1;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuBackup,
																					 this.mnuRestore,
																					 this.menuItem1,
																					 this.mnuCompressDB,
																					 this.menuItem2,
																					 this.mnuOption});
			this.mnuTools.Text = "工具";
			// 
			// mnuBackup
			// 
			this.mnuBackup.Index = 0;
			this.mnuBackup.Text = "备份数据";
			this.mnuBackup.Click += new System.EventHandler(this.mnuBackup_Click);
			// 
			// mnuRestore
			// 
			this.mnuRestore.Index = 1;
			this.mnuRestore.Text = "恢复数据";
			this.mnuRestore.Click += new System.EventHandler(this.mnuRestore_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// mnuCompressDB
			// 
			this.mnuCompressDB.Index = 3;
			this.mnuCompressDB.Text = "压缩数据库";
			this.mnuCompressDB.Click += new System.EventHandler(this.mnuCompressDB_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// mnuOption
			// 
			this.mnuOption.Index = 5;
			this.mnuOption.Text = "选项…";
			this.mnuOption.Click += new System.EventHandler(this.mnuOption_Click);
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.White;
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 40);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(576, 8);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.pnlWorkPlace);
			this.panel2.Controls.Add(this.splitter2);
			this.panel2.Controls.Add(this.panel4);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 48);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(576, 201);
			this.panel2.TabIndex = 2;
			// 
			// pnlWorkPlace
			// 
			this.pnlWorkPlace.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.pnlWorkPlace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlWorkPlace.BackgroundImage")));
			this.pnlWorkPlace.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlWorkPlace.Location = new System.Drawing.Point(200, 0);
			this.pnlWorkPlace.Name = "pnlWorkPlace";
			this.pnlWorkPlace.Size = new System.Drawing.Size(376, 201);
			this.pnlWorkPlace.TabIndex = 2;
			// 
			// splitter2
			// 
			this.splitter2.BackColor = System.Drawing.Color.White;
			this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitter2.Location = new System.Drawing.Point(192, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(8, 201);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.SystemColors.Control;
			this.panel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel4.BackgroundImage")));
			this.panel4.Controls.Add(this.superTreeView1);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(192, 201);
			this.panel4.TabIndex = 0;
			// 
			// superTreeView1
			// 
			this.superTreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.superTreeView1.AutoExpandSubTree = true;
			this.superTreeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.superTreeView1.ContextMenu = this.ctxTreeOpt;
			this.superTreeView1.HideSelection = false;
			this.superTreeView1.ImageList = this.ImageListTreeNode;
			this.superTreeView1.Location = new System.Drawing.Point(16, 12);
			this.superTreeView1.Name = "superTreeView1";
			this.superTreeView1.SelectedImageIndex = 1;
			this.superTreeView1.Size = new System.Drawing.Size(160, 176);
			this.superTreeView1.TabIndex = 0;
			this.superTreeView1.Text = "SuperTreeView";
			this.superTreeView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.superTreeView1_BeforeLabelEdit);
			this.superTreeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.superTreeView1_KeyDown);
			this.superTreeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.superTreeView1_MouseDown);
			this.superTreeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.superTreeView1_AfterSelect);
			this.superTreeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.superTreeView1_AfterLabelEdit);
			this.superTreeView1.Click += new System.EventHandler(this.superTreeView1_Click);
			this.superTreeView1.NodeMove += new PublicUIComponent.SuperTreeView.NodeMoveEventHandler(this.superTreeView1_NodeMove);
			// 
			// ctxTreeOpt
			// 
			this.ctxTreeOpt.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuCopyNodeText,
																					   this.mnuExpandAllSubTree,
																					   this.menuItem4,
																					   this.mnuCutNode,
																					   this.mnuPasteNode,
																					   this.menuItem5,
																					   this.mnuAddChild,
																					   this.mnuAddBrother,
																					   this.mnuAddFirstLevel,
																					   this.mnuDeleteNode,
																					   this.mnuRenameNode,
																					   this.menuItem6,
																					   this.mnuNodeMoveUp,
																					   this.mnuNodeMoveDown,
																					   this.mnuNodeMoveLeft,
																					   this.mnuNodeMoveRight});
			// 
			// mnuCopyNodeText
			// 
			this.mnuCopyNodeText.Index = 0;
			this.mnuCopyNodeText.Text = "复制节点文本";
			this.mnuCopyNodeText.Click += new System.EventHandler(this.mnuCopyNodeText_Click);
			// 
			// mnuExpandAllSubTree
			// 
			this.mnuExpandAllSubTree.Index = 1;
			this.mnuExpandAllSubTree.Text = "展开全部子树";
			this.mnuExpandAllSubTree.Click += new System.EventHandler(this.mnuExpandAllSubTree_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// mnuCutNode
			// 
			this.mnuCutNode.Index = 3;
			this.mnuCutNode.Text = "剪切节点";
			this.mnuCutNode.Click += new System.EventHandler(this.mnuCutNode_Click);
			// 
			// mnuPasteNode
			// 
			this.mnuPasteNode.Enabled = false;
			this.mnuPasteNode.Index = 4;
			this.mnuPasteNode.Text = "粘贴节点";
			this.mnuPasteNode.Click += new System.EventHandler(this.mnuPasteNode_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 5;
			this.menuItem5.Text = "-";
			// 
			// mnuAddChild
			// 
			this.mnuAddChild.Index = 6;
			this.mnuAddChild.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuAddChildDetailTextNode,
																						this.mnuAddChildOnlyFileNode,
																						this.mnuAddChildFolderNode,
																						this.mnuAddChildOnlyTextNode,
																						this.mnuAddChildPicLibNode});
			this.mnuAddChild.Text = "增加子节点";
			// 
			// mnuAddChildDetailTextNode
			// 
			this.mnuAddChildDetailTextNode.Index = 0;
			this.mnuAddChildDetailTextNode.Text = "详细信息型";
			this.mnuAddChildDetailTextNode.Click += new System.EventHandler(this.mnuAddChildDetailTextNode_Click);
			// 
			// mnuAddChildOnlyFileNode
			// 
			this.mnuAddChildOnlyFileNode.Index = 1;
			this.mnuAddChildOnlyFileNode.Text = "文件型";
			this.mnuAddChildOnlyFileNode.Click += new System.EventHandler(this.mnuAddChildOnlyFileNode_Click);
			// 
			// mnuAddChildFolderNode
			// 
			this.mnuAddChildFolderNode.Index = 2;
			this.mnuAddChildFolderNode.Text = "文件夹型";
			this.mnuAddChildFolderNode.Click += new System.EventHandler(this.mnuAddChildFolderNode_Click);
			// 
			// mnuAddChildOnlyTextNode
			// 
			this.mnuAddChildOnlyTextNode.Index = 3;
			this.mnuAddChildOnlyTextNode.Text = "纯文本型";
			this.mnuAddChildOnlyTextNode.Click += new System.EventHandler(this.mnuAddChildOnlyTextNode_Click);
			// 
			// mnuAddChildPicLibNode
			// 
			this.mnuAddChildPicLibNode.Index = 4;
			this.mnuAddChildPicLibNode.Text = "图片型";
			this.mnuAddChildPicLibNode.Click += new System.EventHandler(this.mnuAddChildPicLibNode_Click);
			// 
			// mnuAddBrother
			// 
			this.mnuAddBrother.Index = 7;
			this.mnuAddBrother.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuAddBrotherDetailTextNode,
																						  this.mnuAddBrotherOnlyFileNode,
																						  this.mnuAddBrotherFolderNode,
																						  this.mnuAddBrotherOnlyTextNode,
																						  this.mnuAddBrotherPicLibNode});
			this.mnuAddBrother.Text = "增加兄弟节点";
			// 
			// mnuAddBrotherDetailTextNode
			// 
			this.mnuAddBrotherDetailTextNode.Index = 0;
			this.mnuAddBrotherDetailTextNode.Text = "详细信息型";
			this.mnuAddBrotherDetailTextNode.Click += new System.EventHandler(this.mnuAddBrotherDetailTextNode_Click);
			// 
			// mnuAddBrotherOnlyFileNode
			// 
			this.mnuAddBrotherOnlyFileNode.Index = 1;
			this.mnuAddBrotherOnlyFileNode.Text = "文件型";
			this.mnuAddBrotherOnlyFileNode.Click += new System.EventHandler(this.mnuAddBrotherOnlyFileNode_Click);
			// 
			// mnuAddBrotherFolderNode
			// 
			this.mnuAddBrotherFolderNode.Index = 2;
			this.mnuAddBrotherFolderNode.Text = "文件夹型";
			this.mnuAddBrotherFolderNode.Click += new System.EventHandler(this.mnuAddBrotherFolderNode_Click);
			// 
			// mnuAddBrotherOnlyTextNode
			// 
			this.mnuAddBrotherOnlyTextNode.Index = 3;
			this.mnuAddBrotherOnlyTextNode.Text = "纯文本型";
			this.mnuAddBrotherOnlyTextNode.Click += new System.EventHandler(this.mnuAddBrotherOnlyTextNode_Click);
			// 
			// mnuAddBrotherPicLibNode
			// 
			this.mnuAddBrotherPicLibNode.Index = 4;
			this.mnuAddBrotherPicLibNode.Text = "图片型";
			this.mnuAddBrotherPicLibNode.Click += new System.EventHandler(this.mnuAddBrotherPicLibNode_Click);
			// 
			// mnuAddFirstLevel
			// 
			this.mnuAddFirstLevel.Index = 8;
			this.mnuAddFirstLevel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.mnuAddFirstLevelDetail,
																							 this.mnuAddFirstLevelFile,
																							 this.mnuAddFirstLevelFolder,
																							 this.mnuAddFirstLevelText,
																							 this.mnuAddFirstLevelPicLib});
			this.mnuAddFirstLevel.Text = "增加一级节点";
			// 
			// mnuAddFirstLevelDetail
			// 
			this.mnuAddFirstLevelDetail.Index = 0;
			this.mnuAddFirstLevelDetail.Text = "详细信息型";
			this.mnuAddFirstLevelDetail.Click += new System.EventHandler(this.mnuAddFirstLevelDetail_Click);
			// 
			// mnuAddFirstLevelFile
			// 
			this.mnuAddFirstLevelFile.Index = 1;
			this.mnuAddFirstLevelFile.Text = "文件型";
			this.mnuAddFirstLevelFile.Click += new System.EventHandler(this.mnuAddFirstLevelFile_Click);
			// 
			// mnuAddFirstLevelFolder
			// 
			this.mnuAddFirstLevelFolder.Index = 2;
			this.mnuAddFirstLevelFolder.Text = "文件夹型";
			this.mnuAddFirstLevelFolder.Click += new System.EventHandler(this.mnuAddFirstLevelFolder_Click);
			// 
			// mnuAddFirstLevelText
			// 
			this.mnuAddFirstLevelText.Index = 3;
			this.mnuAddFirstLevelText.Text = "纯文本型";
			this.mnuAddFirstLevelText.Click += new System.EventHandler(this.mnuAddFirstLevelText_Click);
			// 
			// mnuAddFirstLevelPicLib
			// 
			this.mnuAddFirstLevelPicLib.Index = 4;
			this.mnuAddFirstLevelPicLib.Text = "图片型";
			this.mnuAddFirstLevelPicLib.Click += new System.EventHandler(this.mnuAddFirstLevelPicLib_Click);
			// 
			// mnuDeleteNode
			// 
			this.mnuDeleteNode.Index = 9;
			this.mnuDeleteNode.Text = "删除节点";
			this.mnuDeleteNode.Click += new System.EventHandler(this.mnuDeleteNode_Click);
			// 
			// mnuRenameNode
			// 
			this.mnuRenameNode.Index = 10;
			this.mnuRenameNode.Text = "节点改名";
			this.mnuRenameNode.Click += new System.EventHandler(this.mnuRenameNode_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 11;
			this.menuItem6.Text = "-";
			// 
			// mnuNodeMoveUp
			// 
			this.mnuNodeMoveUp.Index = 12;
			this.mnuNodeMoveUp.Text = "节点上移";
			this.mnuNodeMoveUp.Click += new System.EventHandler(this.mnuNodeMoveUp_Click);
			// 
			// mnuNodeMoveDown
			// 
			this.mnuNodeMoveDown.Index = 13;
			this.mnuNodeMoveDown.Text = "节点下移";
			this.mnuNodeMoveDown.Click += new System.EventHandler(this.mnuNodeMoveDown_Click);
			// 
			// mnuNodeMoveLeft
			// 
			this.mnuNodeMoveLeft.Index = 14;
			this.mnuNodeMoveLeft.Text = "节点升级";
			this.mnuNodeMoveLeft.Click += new System.EventHandler(this.mnuNodeMoveLeft_Click);
			// 
			// mnuNodeMoveRight
			// 
			this.mnuNodeMoveRight.Index = 15;
			this.mnuNodeMoveRight.Text = "节点降级";
			this.mnuNodeMoveRight.Click += new System.EventHandler(this.mnuNodeMoveRight_Click);
			// 
			// ImageListTreeNode
			// 
			this.ImageListTreeNode.ImageSize = new System.Drawing.Size(16, 16);
			this.ImageListTreeNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListTreeNode.ImageStream")));
			this.ImageListTreeNode.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "*.xml";
			this.openFileDialog1.Filter = "XML文件|*.xml|所有文件|*.*";
			this.openFileDialog1.RestoreDirectory = true;
			this.openFileDialog1.Title = "打开文件";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "xml";
			this.saveFileDialog1.Filter = "XML文件|*.xml|所有文件|*.*";
			this.saveFileDialog1.RestoreDirectory = true;
			this.saveFileDialog1.Title = "保存文件";
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(576, 281);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel3);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.Text = "个人信息管理器";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region 定义内部实现方法
		//初始化
		private void Init()
		{
			//读取系统配置文件
			string fileName=Path.Combine(Application.StartupPath,ConfigFileName);
			// With no config file, a default ConfigArgus is used. It is written to disk for the
			// first time when the user confirms exit.
			if(File.Exists(fileName))
			{
				// The as-cast yields null if the file holds some other type. The first use,
				// sysArgu.Debug inside the try block below, would then throw and take the error
				// path that ends startup.
				sysArgu=DeepSerializer.BinaryDeserialize(fileName) as ConfigArgus;
			}
			else
			{
				sysArgu=new ConfigArgus();
			}

			//读取主树信息
			string treeFileName=Path.Combine(Application.StartupPath,MainTreeFile);
			// The tree is loaded before the database is opened. A tree load failure is therefore
			// not caught by the try block below.
			superTreeView1.LoadFromXMLFile(treeFileName,null);
			//展开一级树
			if(superTreeView1.GetNodeCount(false) > 0)
			{
				// Only the first top-level node is expanded. By the single-root rule in OnAddNode
				// this is normally the whole tree's root.
				superTreeView1.Nodes[0].Expand();
			}

			//创建数据库访问对象
			try
			{
                dbObj=new OLEDBAccessObj();
				// This connection string is set separately from the ConnectStr constant. That
				// constant is used only by CompressDB.
				dbObj.ConnectionStr="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=InfoCenter.mdb";
				dbObj.ConnectDB();
				// All four accessors wrap the same dbObj, so a later CloseConnection/ConnectDB on
				// dbObj affects every one of them.
				DetailReader=new DetailTextAccessObj(dbObj);
				OnlyFileReader=new OnlyFileAccessObj(dbObj);
				FolderReader=new FolderAccessObj(dbObj);
				PicLibReader=new PicLibAccessObj(dbObj);

				if(sysArgu.Debug)
				{
					MyTrace.WriteLine("-------------------------------------------",false);
					MyTrace.WriteLine("打开PersonalInfo时间："+DateTime.Now.ToString(),false);
				}

				//初始化几个成员属性
				superTreeView1.AutoExpandSubTree=sysArgu.AutoExpandSubTree;
			}
			catch(Exception e)
			{
				// After the message, the method returns without creating the forms. Main sees
				// DetailForm still null and never shows the window.
				MessageBox.Show(e.Message,"错误提示",MessageBoxButtons.OK,MessageBoxIcon.Error);
				Application.Exit();
				return;
			}

			//创建数据显示表单
			DetailForm=new frmDetailText(DetailReader);
			OnlyFileForm=new frmOnlyFile(OnlyFileReader);
			FolderForm=new frmFolder(FolderReader);
			PicLibForm=new frmPicLib(PicLibReader);
			// The find form gets both the connection and the tree, so it can query the tables and
			// then locate nodes in this tree.
			FindDataForm=new frmFindNode(dbObj,superTreeView1);

			//固定数据显示面板的父容器
			DetailForm.pnlDetailText.Parent=this.pnlWorkPlace;
			// Re-parenting moves each form's panel into the main window's work area. The
			// Show*Panel methods then switch between the four panels by toggling Visible only.
			OnlyFileForm.pnlOnlyFile.Parent=this.pnlWorkPlace;
			FolderForm.pnlFolder.Parent=this.pnlWorkPlace;
			PicLibForm.pnlPicLib.Parent=this.pnlWorkPlace;
			//初始时隐藏所有显示数据的面板
			HideAllPanel();

			//创建链接操作的链接对象
			BackForwardObj=new OperationRecorder();
		}

		//系统退出事件
		private void OnExit()
		{
			// Exit is silently ignored while a node label is being edited. The user must first
			// finish or cancel the edit.
			if(superTreeView1.SelectedNode != null && superTreeView1.SelectedNode.IsEditing)
			{
				return; //这里做退出程序的特殊处理，不能在编辑节点时退出程序
			}
			if(IsInNodeCut)
			{
				MessageBox.Show("有未粘贴的节点，不能退出！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			//提示用户是否退出
			DialogResult result=MessageBox.Show("是否退出本系统？","提示信息",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			// Only the Yes answer saves anything. Answering No leaves the application running with
			// no state changed.
			if(result == DialogResult.Yes)
			{
				superTreeView1.Focus();
				SaveDataToDB();

				if(sysArgu.Debug)
				{
					MyTrace.WriteLine("",false);
					MyTrace.WriteLine("程序退出时间："+DateTime.Now.ToString(),false);
					MyTrace.WriteLine("-------------------------------------------",false);
					MyTrace.WriteLine("",false);
				}

				//存储关键配置信息
				if(superTreeView1.SelectedNode != null)
				{
					// The selected node's full path is stored so that frmMain_Load and
					// RestoreSystem can reselect it with FindNode next time.
					sysArgu.LastVisitedNodePath=(superTreeView1.SelectedNode as SuperTreeViewNode).FullPath;
				}
				else
				{
					// An empty string is the "nothing selected" marker. frmMain_Load and
					// RestoreSystem skip FindNode when they see it.
					sysArgu.LastVisitedNodePath="";
				}
				// The configuration is written before the optional automatic backup runs.
				// BackupSystem calls SaveDataToDB again before copying.
				DeepSerializer.BinarySerialize(sysArgu,Path.Combine(Application.StartupPath,ConfigFileName));

				//自动备份
				if(sysArgu.AutoBackUp)
				{
					BackupSystem(true);
				}
	
				// The flag is set before Application.Exit. If frmMain_Closing runs during
				// shutdown, it returns at once instead of cancelling and prompting a second time.
				IsExiting=true;
				Application.Exit();
			}
		}

		//隐藏所有的数据显示面板
		private void HideAllPanel()
		{
			// Hides every data panel. This is used when no typed node is shown, for example after
			// a delete, a cut, a restore, or when an OnlyText node is selected.
			DetailForm.pnlDetailText.Visible=false;
			OnlyFileForm.pnlOnlyFile.Visible=false;
			FolderForm.pnlFolder.Visible=false;
			PicLibForm.pnlPicLib.Visible=false;
		}

		//各数据显示面板保存其中的对象，在节点路径或数据行改变之前调用
		private void SaveAllPanels()
		{
			// All four forms write their current objects, not just the visible one. This is why it
			// is called before RenameNodePath, MoveNodePath or DeleteDBRow rewrite rows by path:
			// pending edits land in the row under its old path first.
			DetailForm.UpdateDB();
			OnlyFileForm.UpdateDB();
			FolderForm.UpdateDB();
			PicLibForm.UpdateDB();
		}

		//显示详细信息面板
		private void ShowDetailTextPanel()
		{
			// When the panel is already visible nothing is touched. Otherwise exactly this panel
			// is left visible and the other three are hidden; the three sibling methods below
			// follow the same pattern.
			if(DetailForm.pnlDetailText.Visible) {return;}

			DetailForm.pnlDetailText.Visible=true;
			OnlyFileForm.pnlOnlyFile.Visible=false;
			FolderForm.pnlFolder.Visible=false;
			PicLibForm.pnlPicLib.Visible=false;
		}

		//显示文件面板
		private void ShowOnlyFilePanel()
		{
			// Same pattern, for the file panel.
			if(OnlyFileForm.pnlOnlyFile.Visible) {return;}

			DetailForm.pnlDetailText.Visible=false;
			OnlyFileForm.pnlOnlyFile.Visible=true;
			FolderForm.pnlFolder.Visible=false;
			PicLibForm.pnlPicLib.Visible=false;
		}

		//显示文件夹面板
		private void ShowFolderPanel()
		{
			// Same pattern, for the folder panel.
			if(FolderForm.pnlFolder.Visible) {return;}

			DetailForm.pnlDetailText.Visible=false;
			OnlyFileForm.pnlOnlyFile.Visible=false;
			FolderForm.pnlFolder.Visible=true;
			PicLibForm.pnlPicLib.Visible=false;
		}

		//显示图片面板
		private void ShowPicLibPanel()
		{
			// Same pattern, for the picture panel.
			if(PicLibForm.pnlPicLib.Visible) {return;}

			DetailForm.pnlDetailText.Visible=false;
			OnlyFileForm.pnlOnlyFile.Visible=false;
			FolderForm.pnlFolder.Visible=false;
			PicLibForm.pnlPicLib.Visible=true;
		}
		
		//删除节点以及其所有子节点
		private void DeleteNode(SuperTreeViewNode node)
		{
			// A null node is ignored without a message.
			if(node == null) {return;}

			// Rows are deleted by the node's FullPath in all four tables, whatever the node's
			// type. The tree removal then uses DeleteSelectedNode rather than the argument, so
			// callers must pass the currently selected node, as OnDeleteNode does. If a DB delete
			// throws, the node stays in the tree and the error is shown.
			try
			{
				//先删除数据库中相应的数据行
				DetailReader.DeleteDBRow(node.FullPath);
				OnlyFileReader.DeleteDBRow(node.FullPath);
				FolderReader.DeleteDBRow(node.FullPath);
				PicLibReader.DeleteDBRow(node.FullPath);
			
				//删除节点
				superTreeView1.DeleteSelectedNode();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		//删除树和树下的所有数据表
		private void DeleteRootNode()
		{
			// This exception escapes to OnDeleteNode's catch block, because it is thrown before
			// the local try.
			if(DetailReader == null) {throw new Exception("DetailReader cann't be null");}
			
			// The seven tables are cleared one after another through DetailReader's dbObj, and
			// then the tree is emptied. If one ClearTable fails, the later tables and the tree are
			// left as they are. The error is reported here, not rethrown, so OnDeleteNode still
			// treats the delete as finished.
			try
			{
				//删除数据库中数据
				DetailReader.dbObj.ClearTable("DetailText");
				DetailReader.dbObj.ClearTable("Files");
				DetailReader.dbObj.ClearTable("Folder");
				DetailReader.dbObj.ClearTable("FolderFile");
				DetailReader.dbObj.ClearTable("OnlyFile");
				DetailReader.dbObj.ClearTable("PicLib");
				DetailReader.dbObj.ClearTable("PicLibFile");

				//删除树节点
				superTreeView1.Nodes.Clear();
			}
			catch(Exception e)
			{
				MessageBox.Show("在清空数据库表时出错，系统给出的信息为："+e.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		//展开所有子树
		private void ExpandAllSubTree()
		{
			// Nothing happens when no node is selected. Otherwise the selected node's whole
			// subtree is expanded, not just one level.
			if(superTreeView1.SelectedNode==null) { return; }

			superTreeView1.SelectedNode.ExpandAll();
		}

		//节点改名完成处理
		private void OnEndEdit(NodeLabelEditEventArgs e)
		{
			// This runs from AfterLabelEdit. e.Label is null when the edit ended without new text.
			// The checks run in order: forbidden characters, sibling name clash, and then the path
			// rewrite for a real rename.
			SuperTreeViewNode tempNode=e.Node as SuperTreeViewNode;

			//处理与SQL语句冲突的问题
			if(e.Label!=null)
			{
				// A rejected label cancels the edit, so the node keeps its previous text and
				// editing ends. The user must start a rename again.
				if(e.Label.IndexOf("'") != -1)
				{
					MessageBox.Show("不能在树节点中使用半角的单引号。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
					e.CancelEdit=true;
					return;
				}
				if(e.Label.IndexOf("[")!=-1 || e.Label.IndexOf("]")!=-1)
				{
					MessageBox.Show("不能在树节点中使用中括号。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
					e.CancelEdit=true;
					return;
				}
			}

			//同级节点名称不能相同
			if(e.Label==null)
			{
				// With no new label, the node's current text is still checked against its
				// siblings. A new node's default name could clash. On a clash the edit is closed
				// and reopened, so the user must type another name.
				if(IsTextExistInBrotherNodes(tempNode, e.Node.Text))
				{
					MessageBox.Show("已存在同级的此名的节点，请重新换一个名字。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
					tempNode.EndEdit(true);
					tempNode.BeginEdit();
					return;
				}
				else {superTreeView1.LabelEdit=false; return;}
			}
			else
			{
				// Same sibling check for the typed label. Cancelling and calling BeginEdit again
				// puts the node back into editing with its old text.
				if(IsTextExistInBrotherNodes(tempNode, e.Label))
				{
					MessageBox.Show("已存在同级的此名的节点，请重新换一个名字。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
					e.CancelEdit=true;
					tempNode.EndEdit(true);
					tempNode.BeginEdit();
					return;
				}
			}

			//正常编辑完成节点名称
			tempNode.EndEdit(false);

			//处理编辑完的节点
			switch(curOperationStatus)
			{
				case TreeOperationStatus.AddNode:
					superTreeView1.LabelEdit=false;
					break;
				case TreeOperationStatus.RenameNode:
					try
					{
						#region 这段代码用来修改数据库中与主树关联的数据
						//确定修改类型，并调用相应方法处理
						string oldPath=tempNode.FullPath;
						// An unchanged name needs no database work. The return still passes
						// through the finally block, which resets the status. Otherwise the new
						// path swaps the last segment: oldPath "\Root\Work\" with Text "Work" has
						// length 11; removing "Work\" (5 chars) leaves "\Root\", which gives
						// "\Root\Job\" for the label "Job".
						if(e.Label==tempNode.Text)
						{
							superTreeView1.LabelEdit=false;
							return;
						}
						else
						{
							//计算节点名称改名后的路径"\父路径\新名称"
							string newPath=oldPath.Substring(0,oldPath.Length-(tempNode.Text+"\\").Length)+e.Label+"\\";
						
							//记录操作信息
							if(sysArgu.Debug)
							{
								// The trace entries are written only when the Debug option is on.
								MyTrace.WriteLine("",false);
								MyTrace.WriteLine("节点改名：",true);
								MyTrace.WriteLine("oldPath："+oldPath,false);
								MyTrace.WriteLine("NewPath："+newPath,false);
							}
							//修改数据表关联字段
							SaveAllPanels();
							// Each table is renamed in its own try block, so one failure does not
							// stop the others. Nothing is rolled back, and the tables can end up
							// with different paths for the same node.
							try{DetailReader.RenameNodePath(oldPath,newPath);}
							catch(Exception ex)
							{
								MessageBox.Show("在更新数据库DetailText表中的BelongTo字段时出错,系统给出的信息为："+ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
							try{OnlyFileReader.RenameNodePath(oldPath,newPath);}
							catch(Exception ex)
							{
								MessageBox.Show("在更新数据库OnlyFile表中的BelongTo字段时出错,系统给出的信息为："+ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
							try{FolderReader.RenameNodePath(oldPath,newPath);}
							catch(Exception ex)
							{
								MessageBox.Show("在更新数据库Folder表中的BelongTo字段时出错,系统给出的信息为："+ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
							try{PicLibReader.RenameNodePath(oldPath,newPath);}
							catch(Exception ex)
							{
								MessageBox.Show("在更新数据库PicLib表中的BelongTo字段时出错,系统给出的信息为："+ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
							}

							//处理当前节点相关的变化
							switch(tempNode.NodeType)
							{
								// The object held by the visible form also gets the new path.
								// Otherwise a later UpdateDB would write the old BelongTo back.
								case "DetailText":
									DetailForm.DetailTextObject.BelongTo=newPath;
									break;
								case "OnlyFile":
									OnlyFileForm.OnlyFileObject.BelongTo=newPath;
									break;
								case "Folder":
									FolderForm.FolderObject.BelongTo=newPath;
									break;
								case "PicLib":
									PicLibForm.PicLibObject.BelongTo=newPath;
									break;
							}
						}
						#endregion
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
					finally
					{
						// The finally block runs on success, on the unchanged-name return and on
						// errors. Further label edits are then blocked by BeforeLabelEdit until
						// OnRenameNode is called again.
						curOperationStatus=TreeOperationStatus.None;
						superTreeView1.LabelEdit=false;
					}
					break;
			}
		}
		
		//添加节点
		private void OnAddNode(AddNodeType AddType,string NodeType,string NodeText)
		{
			//定义新添加的节点
			SuperTreeViewNode newNode=null;

			//没有父节点的话就不能添加子节点
			if(superTreeView1.SelectedNode == null && AddType != AddNodeType.AddFirstLevel)
			{
				// Child and brother additions need a selected node. First-level additions do not.
				return;
			}

			//如果当前节点正在编辑的话，则结束编辑
			if(AddType != AddNodeType.AddFirstLevel && superTreeView1.SelectedNode.IsEditing)
			{
				// A pending edit on the selected node is committed before the new node is
				// inserted.
				superTreeView1.SelectedNode.EndEdit(false);
			}

			//根据新节点的添加方式添加节点
			switch(AddType)
			{
				case AddNodeType.AddFirstLevel:
					// A first-level node is accepted only when the tree has no nodes, which keeps
					// a single root.
					if(superTreeView1.GetNodeCount(false) == 0)
					{
						// The default name appends SuperTreeViewNode.NodeCount to the prefix. For
						// example, with prefix "新文本" and a NodeCount of 7 the label is "新文本7". The
						// same scheme is used for children and brothers below.
						newNode=superTreeView1.AddFirstLevelNode(NodeText+SuperTreeViewNode.NodeCount);
					}
					else
					{
						MessageBox.Show("只能有一个根节点。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
				break;
				case AddNodeType.AddChild:
					newNode=superTreeView1.AddSelectedNodeChild(NodeText+SuperTreeViewNode.NodeCount);
					break;
				case AddNodeType.AddBrother:
					// The root cannot get a brother, because that would create a second top-level
					// node.
					if(superTreeView1.SelectedNode.Parent == null)
					{
						MessageBox.Show("只能有一个根节点，不能给根节点添加兄弟。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
					newNode=superTreeView1.AddSelectedNodeBrother(NodeText+SuperTreeViewNode.NodeCount);
					break;
			}
			//设置节点类型
			newNode.NodeType=NodeType;
			//设置节点图标
			switch(newNode.NodeType)
			{
				// Icon pairs by type are: OnlyText 2/3, DetailText 4/5, OnlyFile 6/7, Folder 8/9,
				// PicLib 11/10. An unlisted type keeps the control's default images.
				case "OnlyText":
					newNode.ImageIndex=2;
					newNode.SelectedImageIndex=3;
					break;
				case "DetailText":
					newNode.ImageIndex=4;
					newNode.SelectedImageIndex=5;
					break;
				case "OnlyFile":
					newNode.ImageIndex=6;
					newNode.SelectedImageIndex=7;
					break;
				case "Folder":
					newNode.ImageIndex=8;
					newNode.SelectedImageIndex=9;
					break;
				case "PicLib":
					newNode.ImageIndex=11;
					newNode.SelectedImageIndex=10;
					break;
			}
			//设置新节点为选中节点
			superTreeView1.SelectedNode=newNode;

			//记录操作信息
			if(sysArgu.Debug)
			{
				// The trace entries are written only in Debug mode and record the type and default
				// text of the new node.
				MyTrace.WriteLine("",false);
				MyTrace.WriteLine("AddNode："+newNode.NodeType,true);
				MyTrace.WriteLine("Text："+newNode.Text,false);
			}

			//隐藏原先显示的面板
			HideAllPanel();
			//创建新节点时对应显示表单的创建过程
			switch(newNode.NodeType)
			{
				// Typed nodes get a database row right away, under the default-name path. OnlyText
				// nodes have no row. The OnRenameNode call at the end then opens label editing in
				// RenameNode mode, so the name the user types is applied to that row through
				// RenameNodePath.
				case "DetailText":
					DoWithNewDetailTextNode(newNode);
					break;
				case "Folder":
					DoWithNewFolderNode(newNode);
					break;
				case "OnlyFile":
					DoWithNewOnlyFileNode(newNode);
					break;
				case "PicLib":
					DoWithNewPicLibNode(newNode);
					break;
			}

			//处理后退和前进按钮状态，并添加到操作日志对象中
			AddTreeNodeToHistory(superTreeView1.SelectedNode as SuperTreeViewNode);
			//设置操作状态,并进入节点编辑状态
			OnRenameNode();
		}

		//创建新节点初始化
		#region
		private void DoWithNewDetailTextNode(SuperTreeViewNode newNode)
		{
			// The row is created under the node's current FullPath, with a new ID and today's
			// date, and saved at once. Node.Tag caches the object, so OnClickDetailTextNode later
			// skips the database lookup.
			DetailText dt=new DetailText();
			dt.DetailTextID=DetailReader.GetNextID();
			dt.BelongTo=newNode.FullPath;
			dt.InputDate=DateTime.Today;
			DetailReader.SaveMeToDB(dt);

			newNode.Tag=dt;
			DetailForm.DetailTextObject=dt;
			//显示有关的面板
			ShowDetailTextPanel();
		}

		/// <summary>
		/// Same creation pattern for a file-type node, using OnlyFileReader and the file panel.
		/// </summary>
		private void DoWithNewOnlyFileNode(SuperTreeViewNode newNode)
		{
			OnlyFile of=new OnlyFile();
			of.OnlyFileID=OnlyFileReader.GetNextID();
			of.BelongTo=newNode.FullPath;
			of.InputDate=DateTime.Today;
			OnlyFileReader.SaveMeToDB(of);

			newNode.Tag=of;
			OnlyFileForm.OnlyFileObject=of;
			//显示有关的面板
			ShowOnlyFilePanel();
		}

		/// <summary>
		/// Same creation pattern for a folder-type node, using FolderReader and the folder panel.
		/// </summary>
		private void DoWithNewFolderNode(SuperTreeViewNode newNode)
		{
			Folder f=new Folder();
			f.FolderID=FolderReader.GetNextID();
			f.BelongTo=newNode.FullPath;
			f.InputDate=DateTime.Today;
			FolderReader.SaveMeToDB(f);

			newNode.Tag=f;
			FolderForm.FolderObject=f;
			//显示有关的面板
			ShowFolderPanel();
		}

		/// <summary>
		/// Same creation pattern for a picture-library node, using PicLibReader and the picture
		/// panel.
		/// </summary>
		private void DoWithNewPicLibNode(SuperTreeViewNode newNode)
		{
			PicLib pl=new PicLib();
			pl.PicLibID=PicLibReader.GetNextID();
			pl.BelongTo=newNode.FullPath;
			pl.InputDate=DateTime.Today;
			PicLibReader.SaveMeToDB(pl);

			newNode.Tag=pl;
			PicLibForm.PicLibObject=pl;
			//显示有关的面板
			ShowPicLibPanel();
		}
		#endregion

		//删除节点
		private void OnDeleteNode()
		{
			// The flag decides in the finally block whether the selection is cleared. An early
			// return or a No answer leaves the selection and panel as they were.
			bool DeleteFinished=false; // 节点是否删除完成标志，用来决定是否隐藏当前的面板

			try
			{
				//选中节点为空时退出
				if(superTreeView1.SelectedNode == null) {return;}

				//记录调试信息
				if(sysArgu.Debug)
				{
					MyTrace.WriteLine("",false);
					MyTrace.WriteLine("Delete Node："+superTreeView1.SelectedNode.Text,true);
				}

				// Pending panel edits are written before anything is removed.
				SaveAllPanels();
				//删除树和树下的所有数据表
				if(superTreeView1.SelectedNode == superTreeView1.Nodes[0])
				{
					// The root is recognised by reference equality with Nodes[0]. Deleting it
					// clears every data table, so it gets a warning-level prompt.
					DialogResult result=MessageBox.Show("删除根节点将导致清空所有数据，真的进行吗？","提示信息",
						MessageBoxButtons.YesNo,MessageBoxIcon.Warning);
					if(result == DialogResult.Yes)
					{
						DeleteRootNode();
						DeleteFinished=true;
					}
				}
				else
				{
					DialogResult result=MessageBox.Show("删除此节点将导致其子节点同时被删除，真的进行吗？","提示信息",
						MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					if(result == DialogResult.Yes)
					{
						// The tree file is saved after either branch, even when the user answered
						// No.
						DeleteNode(superTreeView1.SelectedNode as SuperTreeViewNode);
						DeleteFinished=true;
					}
				}
				//保存树到文件
				SaveAllTree();
			}
			catch(Exception e)
			{
				MessageBox.Show("在删除节点时发生错误,系统给出的信息为："+e.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				//是否完成删除动作
				if(DeleteFinished)
				{
					// Clearing the selection and hiding the panels ensures no panel keeps showing
					// an object whose row was deleted.
					superTreeView1.SelectedNode=null; //设置当前选中节点为空，后退、前进生效
					HideAllPanel();					  //隐藏所有数据显示Panel
				}
			}
		}

		//重命名当前节点
		private void OnRenameNode()
		{
			// Without a selection, no rename is started.
			if(superTreeView1.SelectedNode==null) {return;}

			//允许执行节点的编辑
			superTreeView1.LabelEdit=true;
			// The status must be RenameNode before BeginEdit. Otherwise
			// superTreeView1_BeforeLabelEdit cancels the edit at once.
			curOperationStatus=TreeOperationStatus.RenameNode;

			//在当前节点开始编辑
			superTreeView1.SelectedNode.BeginEdit();
		}

		//保存整棵树
		private void SaveAllTree()
		{
			// Save errors are shown rather than thrown, so callers such as OnDeleteNode and
			// OnNodeMove carry on as if the save succeeded.
			try
			{
				superTreeView1.SaveToXMLFile(Path.Combine(Application.StartupPath,MainTreeFile),null);
			}
			catch(Exception e)
			{
				MessageBox.Show("保存树到文件："+MainTreeFile+"时发生错误，下层组件返回的信息为："+e.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		
		//复制节点Text属性到剪贴板
		private void CopyNodeText()
		{
			if(superTreeView1.SelectedNode==null) {return;}

			// Only the label text is placed on the clipboard, not the node or its data.
			Clipboard.SetDataObject(superTreeView1.SelectedNode.Text);
		}

		//节点剪切事件
		private void OnCutNode()
		{
			//如果没有选中节点或为根节点，则不能剪切
			if(superTreeView1.SelectedNode==null || superTreeView1.SelectedNode.Parent==null) {return;}
			
			// The cut node and its parent are traced only in Debug mode.
			if(sysArgu.Debug)
			{
				MyTrace.WriteLine("",false);
				MyTrace.WriteLine("CutNode："+superTreeView1.SelectedNode.Text,true);
				MyTrace.WriteLine("ParentNode："+superTreeView1.SelectedNode.Parent.Text,false);
			}
			//剪切节点
			IsInNodeCut=true;
			// The flag is set before the control removes the node. From here the exit paths refuse
			// to quit until a paste clears the flag.
			superTreeView1.CutNode();
			//节点剪切后，相关表单的变更
			DetailForm.DetailTextObject=null;

			//修改菜单项
			mnuCutNode.Enabled=false;
			// The cut and paste menu items are toggled so that only one cut is pending at a time.
			// OnPasteNode swaps them back.
			mnuPasteNode.Enabled=true;
			//隐藏显示面板
			HideAllPanel();
		}

		//节点粘贴事件
		private void OnPasteNode()
		{
			// The paste goes relative to the selected node. The keyboard path calls this without
			// checking IsInNodeCut or the menu state.
			if(superTreeView1.SelectedNode==null) {return;}

			if(sysArgu.Debug)
			{
				MyTrace.WriteLine("",false);
				MyTrace.WriteLine("PasteNode:ParentNode="+superTreeView1.SelectedNode.Text,false);
			}

			// After the control pastes, the menu items return to the no-cut state, and the flag is
			// cleared below.
			superTreeView1.PasteNode();
			mnuCutNode.Enabled=true;
			mnuPasteNode.Enabled=false;

			//展开当前节点
			superTreeView1.SelectedNode.Expand();

			//修改标志位
			IsInNodeCut=false;
		}

		//数据查找
		private void FindNode()
		{
			// A single find form instance, created in Init, is reused. Show is non-modal, so the
			// main window stays usable.
			FindDataForm.Show();
		}

		//选中某个节点时相关面板的显示
		private void OnAfterSelectedNode(SuperTreeViewNode node)
		{
			// The node type string selects the panel loader. OnlyText and unknown types just hide
			// all panels.
			if(node==null) {return;};

			switch(node.NodeType)
			{
				case "OnlyText":
					HideAllPanel();
					break;
				case "DetailText":
					OnClickDetailTextNode(node);
					break;
				case "OnlyFile":
					OnClickOnlyFileNode(node);
					break;
				case "Folder":
					OnClickFolderNode(node);
					break;
				case "PicLib":
					OnClickPicLibNode(node);
					break;
				default:
					HideAllPanel(); //默认时隐藏所有面板
					break;
			}
			//设置后退、前进状态
			if(CanAddToHistory)
			{
				//把当前选中节点加到历史记录对象中
				BackForwardObj.AddOpt(node);
				// The history entry is added only when a tree click or key press set
				// CanAddToHistory. The flag is consumed here, so programmatic selections such as
				// Back/Forward or Load do not record entries.
				btnBack.Enabled=true;
				btnForward.Enabled=false;

				CanAddToHistory=false;
			}
		}
		
		//单击文件夹型节点的处理过程
		private void OnClickFolderNode(SuperTreeViewNode node)
		{
			// The data object is loaded lazily. On the first visit (Tag null) the row is looked up
			// by path, or created if missing, and cached in Tag. On later visits the cached
			// object's BelongTo is refreshed from FullPath, because the node may have been moved
			// or renamed since it was cached.
			ShowFolderPanel();
			Folder tempFolder;

			if(node.Tag == null)
			{
				tempFolder=FolderReader.GetObjectByPathStr(node.FullPath);
				if(tempFolder==null)
				{
					tempFolder=new Folder();
					tempFolder.FolderID=FolderReader.GetNextID();
					tempFolder.BelongTo=node.FullPath;
					tempFolder.InputDate=DateTime.Today;
					FolderReader.SaveMeToDB(tempFolder);
				}

				node.Tag=tempFolder;
			}
			else
			{
				tempFolder=node.Tag as Folder;
				tempFolder.BelongTo=node.FullPath;
			}

			FolderForm.FolderObject=tempFolder;
		}

		//单击图片节点的处理过程
		private void OnClickPicLibNode(SuperTreeViewNode node)
		{
			// Same lazy load-or-create pattern as OnClickFolderNode, for picture-library rows.
			ShowPicLibPanel();
			PicLib tempPicLib;
			if(node.Tag == null)
			{
				tempPicLib=PicLibReader.GetObjectByPathStr(node.FullPath);
				if(tempPicLib==null)
				{
					tempPicLib=new PicLib();
					tempPicLib.PicLibID=PicLibReader.GetNextID();
					tempPicLib.BelongTo=node.FullPath;
					tempPicLib.InputDate=DateTime.Today;
					PicLibReader.SaveMeToDB(tempPicLib);
				}

				node.Tag=tempPicLib;
			}
			else
			{
				tempPicLib=node.Tag as PicLib;
				tempPicLib.BelongTo=node.FullPath;
			}

			PicLibForm.PicLibObject=tempPicLib;
		}

		//单击详细信息节点的处理过程
		private void OnClickDetailTextNode(SuperTreeViewNode node)
		{
			// Same lazy load-or-create pattern, for detail-text rows.
			ShowDetailTextPanel();
			DetailText tempDetail;
			if(node.Tag == null)
			{
				tempDetail=DetailReader.GetObjectByPathStr(node.FullPath);
				if(tempDetail==null)
				{
					tempDetail=new DetailText();
					tempDetail.DetailTextID=DetailReader.GetNextID();
					tempDetail.BelongTo=node.FullPath;
					tempDetail.InputDate=DateTime.Today;
					DetailReader.SaveMeToDB(tempDetail);
				}

				node.Tag=tempDetail;
			}
			else
			{
				tempDetail=node.Tag as DetailText;
				tempDetail.BelongTo=node.FullPath;
			}

			DetailForm.DetailTextObject=tempDetail;
		}

		//单击文件节点的处理过程
		private void OnClickOnlyFileNode(SuperTreeViewNode node)
		{
			// Same lazy load-or-create pattern, for file rows.
			ShowOnlyFilePanel();
			OnlyFile tempFile;
			if(node.Tag == null)
			{
				tempFile=OnlyFileReader.GetObjectByPathStr(node.FullPath);
				if(tempFile==null)
				{
					tempFile=new OnlyFile();
					tempFile.OnlyFileID=OnlyFileReader.GetNextID();
					tempFile.BelongTo=node.FullPath;
					tempFile.InputDate=DateTime.Today;
					OnlyFileReader.SaveMeToDB(tempFile);
				}

				node.Tag=tempFile;
			}
			else
			{
				tempFile=node.Tag as OnlyFile;
				tempFile.BelongTo=node.FullPath;
			}

			OnlyFileForm.OnlyFileObject=tempFile;
		}

		//添加操作日志和更新后退、前进状态
		private void AddTreeNodeToHistory(SuperTreeViewNode node)
		{
			// Any new history entry ends the ability to go forward, so Forward is disabled and
			// Back is enabled.
			BackForwardObj.AddOpt(node);
			btnBack.Enabled=true;
			btnForward.Enabled=false;
		}

		//后退、前进动作
		private void BackOrForward(bool IsBack)
		{
			//防止此次操作修改历史记录
			CanAddToHistory=false;

			//执行后退、前进动作
			SuperTreeViewNode TargetNode;
			// If the first step returns the node already selected, it steps once more. This is
			// because the selected node was itself the last entry added to the history.
			if(IsBack)
			{
				TargetNode=BackForwardObj.Back() as SuperTreeViewNode;
				if(TargetNode == superTreeView1.SelectedNode)
				{
					TargetNode=BackForwardObj.Back() as SuperTreeViewNode;
				}
			}
			else
			{
				TargetNode=BackForwardObj.Forward() as SuperTreeViewNode;
				if(TargetNode == superTreeView1.SelectedNode)
				{
					TargetNode=BackForwardObj.Forward() as SuperTreeViewNode;
				}
			}

			//根据后退、前进结果修改相应状态
			if(TargetNode == null)
			{
				// A null result means the end of the history in that direction, so only that
				// direction's button is disabled.
				if(IsBack)
				{ 
					btnBack.Enabled=false;   //已退到最前面一级
				}
				else
				{
					btnForward.Enabled=false; //已退到最后一级
				}
			}
			else
			{
				if(IsBack) //设置前进状态
				{
					btnForward.Enabled=true;
				}
				else
				{
					btnBack.Enabled=true;
				}

				// Setting the selection raises AfterSelect, which shows the matching panel.
				// CanAddToHistory was cleared at the top, so this navigation is not recorded as a
				// new entry.
				superTreeView1.SelectedNode=TargetNode;
			}
		}

		//系统备份和恢复部分
		private void BackupSystem(bool Silent) //Silent == true时为自动备份
		{
			// Silent is true only for the automatic backup at exit. In that case the success
			// message is skipped, but errors are still shown.
			try
			{
                // The tree file and the selected node's data are saved first, so the backup
                // reflects the current state.
                Cursor=Cursors.WaitCursor;

				//先保存数据库中数据
				SaveDataToDB();
			
				//调用备份数据库组件
				SystemMaintain.BackupSystemFile();

				//弹出提示是否自动备份
				if(!Silent)
				{MessageBox.Show("数据已经被保存！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);}
			}
			catch(Exception ex)
			{
				MessageBox.Show("备份系统时出错，下层组件返回的信息为："+ex.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
                Cursor=Cursors.Default;
			}
		}

		//恢复系统
		private void RestoreSystem()
		{
			// The order matters. Panels are flushed, the connection is closed so the files can be
			// replaced, the files are restored, and the app reconnects. Then the configuration and
			// tree are reloaded, the history is reset and the selection cleared, so no cached Tag
			// objects or old history entries survive.
			try
			{
                Cursor=Cursors.WaitCursor;
				// Pending panel edits are saved before the connection is closed, because UpdateDB
				// needs an open connection.
				SaveAllPanels();
				
				//断开与数据库的链接
				dbObj.CloseConnection();

				//调用恢复数据库组件
				SystemMaintain.RestoreSystemFile();

				//重新连接数据库
				dbObj.ConnectDB();

				//重新读取系统配置文件
				if(File.Exists(Path.Combine(Application.StartupPath,ConfigFileName)))
				{
					sysArgu=DeepSerializer.BinaryDeserialize(Path.Combine(Application.StartupPath,ConfigFileName)) as ConfigArgus;
				}
				else
				{
					sysArgu=new ConfigArgus();
				}

				//重新读取树结构
				superTreeView1.LoadFromXMLFile(Path.Combine(Application.StartupPath,MainTreeFile),null);

				//重新初始化后退、前进功能中要用到的东东
				BackForwardObj.Init();
				// Both navigation buttons are disabled because the history was just reset.
				btnBack.Enabled=false;
				btnForward.Enabled=false;
				superTreeView1.SelectedNode=null;

				//展开主树的根节点
				superTreeView1.Nodes[0].Expand();

				//隐藏所有数据显示
				HideAllPanel();

				//写提示信息到跟踪文件
				if(sysArgu.Debug)
				{
					MyTrace.WriteLine("-----------------------------------------",false);
					MyTrace.WriteLine("数据恢复："+DateTime.Now.ToString(),false);
				}

				//找到上一次访问的节点路径，选中该节点
				if(sysArgu.LastVisitedNodePath!="")
				{
					// The last visited node is read from the restored configuration, not from the
					// session that was running.
					superTreeView1.SelectedNode=superTreeView1.FindNode(sysArgu.LastVisitedNodePath);
				}
			
				//弹出对话框显示操作完成
				MessageBox.Show("系级恢复完成！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// After a failure anywhere in the sequence, the connection is reopened if it was
				// left closed, so the accessors stay usable.
				if(!dbObj.IsConnected()) {dbObj.ConnectDB();}
			}
			finally
			{
                Cursor=Cursors.Default;
			}
		}

		//压缩数据库
		private void CompressDB()
		{
			// The connection must be closed before compaction so the database file is not in use.
			// The compaction uses the ConnectStr constant and the fixed file name, not dbObj's own
			// connection string.
			this.Cursor=Cursors.WaitCursor;
			try
			{
				//断开与数据库的链接
				dbObj.CloseConnection();

				//调用压缩数据库组件
				SystemMaintain.CompactAndRepairDB(ConnectStr,"InfoCenter.mdb");

				//重新连接数据库
				dbObj.ConnectDB();

				//弹出提示对话框
				MessageBox.Show("数据库压缩完成！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Same recovery as in RestoreSystem: the connection is reopened if the failure
				// left it closed.
				if(!dbObj.IsConnected()) {dbObj.ConnectDB();}
			}
			finally
			{
				this.Cursor=Cursors.Default;
			}
		}

		//选项
		private void ShowOptionArguForm()
		{
			// The dialog gets the live sysArgu object. Of the settings, only AutoExpandSubTree is
			// pushed into a control afterwards; Debug and AutoBackUp are read where they are used.
			frmOptionalArgu OptionArguForm=new frmOptionalArgu();
			OptionArguForm.ArguObject=sysArgu;

			OptionArguForm.ShowDialog();
			OptionArguForm.Dispose();

			OptionArguForm=null;

			//将系统参数应用到程序中
			superTreeView1.AutoExpandSubTree=sysArgu.AutoExpandSubTree;
		}

		//保存数据到数据库中
		private void SaveDataToDB()
		{
			//保存当前树
			SaveAllTree();

			//修改节点对象的BelongTo属性值
			SuperTreeViewNode node;
			// The tree file is always saved. The selected node's row is saved only when a node is
			// selected.
			if(superTreeView1.SelectedNode==null) {return;}

			node=superTreeView1.SelectedNode as SuperTreeViewNode;

			// Only the form matching the selected node's type is refreshed and saved. OnlyText and
			// unknown types have no row. This relies on OnAfterSelectedNode having loaded that
			// form's object when the node was selected.
			switch(node.NodeType)
			{
                case "DetailText":
					DetailForm.DetailTextObject.BelongTo=node.FullPath;
					DetailForm.UpdateDB();
					break;
				case "OnlyFile":
					OnlyFileForm.OnlyFileObject.BelongTo=node.FullPath;
					OnlyFileForm.UpdateDB();
					break;
				case "Folder":
					FolderForm.FolderObject.BelongTo=node.FullPath;
					FolderForm.UpdateDB();
					break;
				case "PicLib":
					PicLibForm.PicLibObject.BelongTo=node.FullPath;
					PicLibForm.UpdateDB();
					break;
			}
		}

		//能否升级
		private bool CanMoveLeft(SuperTreeViewNode node,ref string errMsg)
		{
			// A null node returns false and leaves errMsg as the caller passed it.
			if(node == null) {return false;}

			//判断操作是否正确
			SuperTreeViewNode Parent=node.Parent as SuperTreeViewNode;
			// Promotion makes the node a sibling of its parent. For example, B in Root\A\B becomes
			// Root\B. For A in Root\A, the parent is the root, so promotion would create a second
			// top-level node and is refused below.
			if(Parent == null)
			{ // 顶级节点无法升级
				errMsg="已是顶级节点，无法再升级。";
				return false;
			}
			if(Parent.Parent == null)
			{ // 不允许出现多个根节点
				errMsg="已有一个根节点，则不允许出现两个根节点。";
				return false;
			}
			//父节点文本和子节点文本相同
			if(Parent.Text == node.Text)
			{  
				errMsg="父节点文本与子节点文本一样，不允许升级。";
				return false;
			}
			//父节点文本和子节点的兄弟们，不允许有一样的Text
			if(IsTextExistInBrotherNodes(Parent,node.Text))
			{  
				errMsg="父节点文本的兄弟节点文本与子节点文本一样，不允许升级。";
				return false;
			}
			
			return true;
		}

		//判断某节点儿子们的Text属性是否有与strText相同的节点
		private bool IsTextExistInChildNodes(SuperTreeViewNode node,string strText)
		{
			// Only direct children are compared, using exact, case-sensitive text equality.
			foreach(SuperTreeViewNode cNode in node.Nodes)
			{
				if(cNode.Text==strText)
				{
					return true;
				}
			}

			return false;
		}

		//判断某节点兄弟们的Text属性是否有与strText相同的节点
		private bool IsTextExistInBrotherNodes(SuperTreeViewNode node,string strText)
		{
			// Top-level nodes are compared against the tree's own collection. The node itself is
			// skipped by comparing Index values, so a node never clashes with its own name.
			TreeNodeCollection tnc;
			if(node.Parent==null)
			{
				tnc=superTreeView1.Nodes;
			}
			else
			{
				tnc=node.Parent.Nodes;
			}

			foreach(SuperTreeViewNode cNode in tnc)
			{
				if(cNode.Index!=node.Index && cNode.Text==strText)
				{
					return true;
				}
			}

			return false;
		}
		//能否降级
		private bool CanMoveRight(SuperTreeViewNode node,ref string errMsg)
		{
			// Demotion needs a sibling to become the new parent. A node with no siblings is
			// refused.
			if(node==null) {return false;}

			//判断基本条件
			if(node.PrevNode==null && node.NextNode==null)
			{
				errMsg="没有兄弟节点。";
				return false;
			}

			SuperTreeViewNode otherNode;
			bool bBrotherExist=false;
			// The previous sibling is checked as the new parent. If the node is the first child,
			// the next sibling is checked instead. Either way, the demoted node must not collide
			// with that sibling's existing children.
			if(node.PrevNode != null)
			{ //以前一个节点作为儿子
				otherNode=node.PrevNode as SuperTreeViewNode;
				bBrotherExist=IsTextExistInChildNodes(otherNode,node.Text);
				if(bBrotherExist) {errMsg="发现降级后同级兄弟中有同样文本内容的节点，不允许降级。";}
				
				return !bBrotherExist;
			}
			else
			{ //以后一个节点作为儿子
				if(node.PrevNode==null && node.NextNode!=null)
				{
					otherNode=node.NextNode as SuperTreeViewNode;
					bBrotherExist=IsTextExistInChildNodes(otherNode,node.Text);
					if(bBrotherExist) {errMsg="发现降级后同级兄弟中有同样文本内容的节点，不允许降级。";}
					
					return !bBrotherExist;
				}
			}

			return true;
		}

		//节点移动完成事件处理
		private void OnNodeMove(NodeMoveEventArgs e)
		{
			// The moved node becomes the selection. IsInNodeMove is set by the move callers, so
			// the AfterSelect raised here does not reload panels or add history.
			SuperTreeViewNode node=e.node;
			if(superTreeView1.SelectedNode != node)
			{
				superTreeView1.SelectedNode=node; //被移动的节点作为当前节点
			}

			//记录调试信息
			if(sysArgu.Debug)
			{
				MyTrace.WriteLine("",false);
				MyTrace.WriteLine(e.MoveType.ToString(),true);
				MyTrace.WriteLine("PrevPath="+e.PrevPath,false);
				MyTrace.WriteLine("NewPath="+e.node.FullPath,false);
			}

			//处理具体节点更新
			if(e.MoveType==NodeMoveType.AsSelfSubNode || e.MoveType == NodeMoveType.NoMove)
			{return;}
			// Pending edits are flushed, and then each table's BelongTo paths are moved from
			// PrevPath to the new FullPath, each table in its own try block. A failure in one
			// table is reported without stopping the others.
			SaveAllPanels();
			try
			{
				DetailReader.MoveNodePath(e.PrevPath,e.node.FullPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show("在更新数据库DetailText表中的BelongTo字段时出错，系统给出的信息为："+ex.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			try
			{
				OnlyFileReader.MoveNodePath(e.PrevPath,e.node.FullPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show("在更新数据库OnlyFile表中的BelongTo字段时出错，系统给出的信息为："+ex.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			try
			{
				FolderReader.MoveNodePath(e.PrevPath,e.node.FullPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show("在更新数据库Folder表中的BelongTo字段时出错，系统给出的信息为："+ex.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			try
			{
				PicLibReader.MoveNodePath(e.PrevPath,e.node.FullPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show("在更新数据库PicLib表中的BelongTo字段时出错，系统给出的信息为："+ex.Message,"错误信息",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			//处理当前节点相关的变化
			switch(node.NodeType)
			{
				// The selected form's in-memory object gets the new path, so its next UpdateDB
				// does not write the old path back.
				case "DetailText":
					DetailForm.DetailTextObject.BelongTo=e.node.FullPath;
					break;
				case "OnlyFile":
					OnlyFileForm.OnlyFileObject.BelongTo=e.node.FullPath;
					break;
				case "Folder":
					FolderForm.FolderObject.BelongTo=e.node.FullPath;
					break;
				case "PicLib":
					PicLibForm.PicLibObject.BelongTo=e.node.FullPath;
					break;
			}
			//保存整个树
			SaveAllTree();
		}
		#endregion

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// This holds the refusal text filled in by CanMoveLeft or CanMoveRight.
			string errMsg="";

			// All toolbar actions are ignored while a label is being edited.
			if(superTreeView1.SelectedNode != null && superTreeView1.SelectedNode.IsEditing)
			{
				return;
			}

			// The dispatch uses the Tag strings assigned to each button in InitializeComponent.
			// Separators have no Tag, but the toolbar does not raise ButtonClick for them.
			switch(e.Button.Tag.ToString())
			{
				case "Exit":
					if(IsInNodeCut)
					{
						MessageBox.Show("有未粘贴的节点，不能退出！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
					OnExit();
					break;
				case "AddChildNode":
					// The button face always adds a DetailText child. The other types and
					// placements come from its drop-down menu.
					OnAddNode(AddNodeType.AddChild,"DetailText","新详细信息");
					break;
				case "DeleteNode":
					OnDeleteNode();
					break;
				case "Rename":
					OnRenameNode();
					break;
				case "MoveUp":
					// IsInNodeMove suppresses OnAfterSelectedNode while the control rearranges
					// nodes. The database update comes through the NodeMove event handled by
					// OnNodeMove. BeginUpdate/EndUpdate batch the repaint.
					IsInNodeMove=true;
					superTreeView1.BeginUpdate();
					superTreeView1.MoveUp();
					superTreeView1.EndUpdate();
					IsInNodeMove=false;
					break;
				case "MoveDown":
					IsInNodeMove=true;
					superTreeView1.BeginUpdate();
					superTreeView1.MoveDown();
					superTreeView1.EndUpdate();
					IsInNodeMove=false;
					break;
				case "MoveLeft":
					// Promotion and demotion are validated here first, because the control's
					// MoveLeft/MoveRight do not enforce the single-root and unique-name rules.
					if(!CanMoveLeft(superTreeView1.SelectedNode as SuperTreeViewNode,ref errMsg))
					{
						MessageBox.Show(errMsg,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					IsInNodeMove=true;
					superTreeView1.BeginUpdate();
					superTreeView1.MoveLeft();
					superTreeView1.EndUpdate();
					IsInNodeMove=false;
					break;
				case "MoveRight":
					if(!CanMoveRight(superTreeView1.SelectedNode as SuperTreeViewNode,ref errMsg))
					{
						MessageBox.Show(errMsg,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					IsInNodeMove=true;
					superTreeView1.BeginUpdate();
					superTreeView1.MoveRight();
					superTreeView1.EndUpdate();
					IsInNodeMove=false;
					break;
				case "Back":
					BackOrForward(true);
					break;
				case "Forward":
					BackOrForward(false);
					break;
				case "FindNode":
					FindNode();
					break;
			}
		}

		/// <summary>
		/// Each add handler pairs a placement with a type key and a default label. The type key
		/// strings must match the cases in OnAddNode, OnAfterSelectedNode and SaveDataToDB.
		/// </summary>
		private void mnuAddFirstLevelDetail_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddFirstLevel,"DetailText","新详细资料");
		}

		private void mnuAddFirstLevelFile_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddFirstLevel,"OnlyFile","新文件");
		}

		private void mnuAddFirstLevelFolder_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddFirstLevel,"Folder","新文件夹");
		}

		private void mnuAddFirstLevelText_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddFirstLevel,"OnlyText","新文本");
		}

		private void mnuAddFirstLevelPicLib_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddFirstLevel,"PicLib","新相册");
		}

		/// <summary>
		/// The brother variants are refused in OnAddNode when the selected node is the root.
		/// </summary>
		private void mnuAddBrotherDetailTextNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddBrother,"DetailText","新详细资料");
		}

		private void mnuAddBrotherOnlyFileNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddBrother,"OnlyFile","新文件");
		}

		private void mnuAddBrotherFolderNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddBrother,"Folder","新文件夹");
		}

		private void mnuAddBrotherOnlyTextNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddBrother,"OnlyText","新文本");
		}

		private void mnuAddBrotherPicLibNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddBrother,"PicLib","新相册");
		}

		/// <summary>
		/// The child variants do nothing in OnAddNode when no node is selected.
		/// </summary>
		private void mnuAddChildDetailTextNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddChild,"DetailText","新详细资料");
		}

		private void mnuAddChildOnlyFileNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddChild,"OnlyFile","新文件");
		}

		private void mnuAddChildFolderNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddChild,"Folder","新文件夹");
		}

		private void mnuAddChildOnlyTextNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddChild,"OnlyText","新文本");
		}

		private void mnuAddChildPicLibNode_Click(object sender, System.EventArgs e)
		{
			OnAddNode(AddNodeType.AddChild,"PicLib","新相册");
		}

		private void mnuDeleteNode_Click(object sender, System.EventArgs e)
		{
			OnDeleteNode();
		}

		private void mnuRenameNode_Click(object sender, System.EventArgs e)
		{
			OnRenameNode();
		}

		private void mnuCopyNodeText_Click(object sender, System.EventArgs e)
		{
			CopyNodeText();
		}

		private void mnuExpandAllSubTree_Click(object sender, System.EventArgs e)
		{
			ExpandAllSubTree();
		}

		private void mnuCutNode_Click(object sender, System.EventArgs e)
		{
			OnCutNode();
		}

		private void mnuPasteNode_Click(object sender, System.EventArgs e)
		{
			OnPasteNode();
		}

		/// <summary>
		/// These are context-menu copies of the toolbar move actions, with the same IsInNodeMove
		/// bracketing around the control's move.
		/// </summary>
		private void mnuNodeMoveUp_Click(object sender, System.EventArgs e)
		{
			IsInNodeMove=true;
			superTreeView1.BeginUpdate();
			superTreeView1.MoveUp();
			superTreeView1.EndUpdate();
			IsInNodeMove=false;
		}

		private void mnuNodeMoveDown_Click(object sender, System.EventArgs e)
		{
			IsInNodeMove=true;
			superTreeView1.BeginUpdate();
			superTreeView1.MoveDown();
			superTreeView1.EndUpdate();
			IsInNodeMove=false;
		}

		/// <summary>
		/// Promotion from the context menu uses the same CanMoveLeft validation as the toolbar.
		/// </summary>
		private void mnuNodeMoveLeft_Click(object sender, System.EventArgs e)
		{
			string errMsg="";
			if(!CanMoveLeft(superTreeView1.SelectedNode as SuperTreeViewNode,ref errMsg))
			{
				MessageBox.Show(errMsg,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			IsInNodeMove=true;
			superTreeView1.BeginUpdate();
			superTreeView1.MoveLeft();
			superTreeView1.EndUpdate();
			IsInNodeMove=false;
		}

		/// <summary>
		/// Demotion from the context menu uses the same CanMoveRight validation as the toolbar.
		/// </summary>
		private void mnuNodeMoveRight_Click(object sender, System.EventArgs e)
		{
			string errMsg="";
			if(!CanMoveRight(superTreeView1.SelectedNode as SuperTreeViewNode,ref errMsg))
			{
				MessageBox.Show(errMsg,"错误信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			IsInNodeMove=true;
			superTreeView1.BeginUpdate();
			superTreeView1.MoveRight();
			superTreeView1.EndUpdate();
			IsInNodeMove=false;
		}

		private void superTreeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//如果不是节点移动状态，才执行选中节点处理，不然的话会因为在控件中增加节点而
			//触发此事件，引起不必要的历史记录产生
			if(!IsInNodeMove)
			{
				OnAfterSelectedNode(e.Node as SuperTreeViewNode);
			}
		}

		/// <summary>
		/// This forwards the control's move notification, raised after it has moved a node, to
		/// OnNodeMove.
		/// </summary>
		private void superTreeView1_NodeMove(object sender, PublicUIComponent.NodeMoveEventArgs e)
		{
			OnNodeMove(e);
		}

		/// <summary>
		/// Every label edit that was allowed to start ends up in OnEndEdit, including edits on
		/// newly added nodes.
		/// </summary>
		private void superTreeView1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			OnEndEdit(e);
		}

		/// <summary>
		/// The last visited node is reselected once the window loads. CanAddToHistory is still
		/// false, so this selection is not recorded in the history.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			//找到上一次访问的节点路径，选中该节点
			if(sysArgu.LastVisitedNodePath!="")
			{
				superTreeView1.SelectedNode=superTreeView1.FindNode(sysArgu.LastVisitedNodePath);
			}
		}

		/// <summary>
		/// When OnExit has already confirmed, the close proceeds. Otherwise the close is always
		/// cancelled, and OnExit decides whether to prompt, save and call Application.Exit.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(IsExiting) {return;}
			if(superTreeView1.SelectedNode != null && superTreeView1.SelectedNode.IsEditing)
			{
				e.Cancel=true; //这里做退出程序的特殊处理，不能在编辑节点时退出程序
				return;
			}
			if(IsInNodeCut)
			{
				MessageBox.Show("有未粘贴的节点，不能退出！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				e.Cancel=true;
				return;
			}
			//由标题栏关闭窗口时，与“退出”一样询问并保存
			e.Cancel=true;
			OnExit();
		}

		/// <summary>
		/// This arms a single history entry, which the next OnAfterSelectedNode call consumes.
		/// </summary>
		private void superTreeView1_Click(object sender, System.EventArgs e)
		{
			CanAddToHistory=true;
		}

		private void superTreeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any mouse button selects the node under the cursor, so the context menu acts on the
			// node that was right-clicked. A history entry is added on each press, even when the
			// node was already selected.
			SuperTreeViewNode node=superTreeView1.GetNodeAt(e.X,e.Y) as SuperTreeViewNode;
			if(node != null)
			{
				superTreeView1.SelectedNode=node;
				AddTreeNodeToHistory(superTreeView1.SelectedNode as SuperTreeViewNode);
			}
		}

		private void superTreeView1_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// This blocks every label edit not started by OnRenameNode, such as the control's own
			// click-to-edit.
			if(curOperationStatus != TreeOperationStatus.RenameNode)
			{
				e.CancelEdit=true;
			}
		}

		/// <summary>
		/// The cut check here duplicates the one inside OnExit, so the message appears before the
		/// exit prompt is reached.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			if(IsInNodeCut)
			{
				MessageBox.Show("有未粘贴的节点，不能退出！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			OnExit();
		}

		private void mnuBackup_Click(object sender, System.EventArgs e)
		{
			// A manual backup shows a confirmation message, unlike the silent automatic backup at
			// exit.
			BackupSystem(false);
		}

		private void mnuRestore_Click(object sender, System.EventArgs e)
		{
			RestoreSystem();
		}

		private void mnuCompressDB_Click(object sender, System.EventArgs e)
		{
			CompressDB();
		}

		private void mnuOption_Click(object sender, System.EventArgs e)
		{
			ShowOptionArguForm();
		}

		private void superTreeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//删除键
			if(e.KeyCode==Keys.Delete && superTreeView1.SelectedNode!=null)
			{
				// Delete goes through the same confirmation flow as the toolbar. It returns before
				// arming history, because the selection is cleared afterwards anyway.
				OnDeleteNode();
				return;
			}
			//复制
			if(e.Control && e.KeyCode==Keys.C)
			{
				CopyNodeText();
			}
			//剪切
			if(e.Control && e.KeyCode==Keys.X)
			{
				OnCutNode();
			}
			//粘贴
			if(e.Control && e.KeyCode==Keys.V)
			{
				OnPasteNode();
			}
			//记录操作步骤为后退、前进做准备
			CanAddToHistory=true;
		}
	}
}
