/*
 * Lets the user browse and edit one picture library: a list of attached image files, a viewer for
 * the selected image, a notes box for each image and a rich-text description for the whole
 * library. Assigning PicLibObject fills the form from a PicLib object, and selecting an item in
 * the list loads that image through PicLibSaver. Edits are first copied into the in-memory PicLib
 * and Attachment objects and written to the database later, when focus leaves a text box, the
 * selection moves, the panel's visibility changes, the library is swapped or the user saves. The
 * list rows and PicLib.AttachFiles are kept in the same order, because several methods look up an
 * attachment in AttachFiles by the list's selected index.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataAccessLayer;
using System.IO;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace PersonalInfo
{
	/// <summary>
	/// 图片库面板
	/// </summary>
	public class frmPicLib : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fills the form and holds every visible control; its VisibleChanged handler writes
		/// pending library changes to the database.
		/// </summary>
		public System.Windows.Forms.Panel pnlPicLib;
        private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private PublicUIComponent.SuperListBox lstFiles;
        private PublicUIComponent.SuperRichTextBox txtPicNotes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		internal System.Windows.Forms.ImageList ImageList1;
        private System.Windows.Forms.ContextMenu ctxPicOpt;
        private System.Windows.Forms.MenuItem cmnuAutoSize;
        private System.Windows.Forms.MenuItem cmnuStretch;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton tbtnPrevPic;
        private System.Windows.Forms.ToolBarButton tbtnNextPic;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.ToolBarButton tbtnAddPic;
        private System.Windows.Forms.ToolBarButton tbtnDelPic;
        private System.Windows.Forms.ToolBarButton toolBarButton3;
        private System.Windows.Forms.ToolBarButton tbtnExportPic;
        private System.Windows.Forms.ToolBarButton toolBarButton4;
        private System.Windows.Forms.ToolBarButton tbtnPicSizeMode;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tbpPictureView;
		private System.Windows.Forms.Panel pnlPicView;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TabPage tbpAlbumsDescription;
		private System.Windows.Forms.LinkLabel lnkClearFormat;
		private System.Windows.Forms.LinkLabel lnkMoveToBegin;
		private System.Windows.Forms.LinkLabel lnkMoveToEnd;
		private System.Windows.Forms.LinkLabel lnkZoomIn;
		private System.Windows.Forms.LinkLabel lnkPrint;
		private System.Windows.Forms.LinkLabel lnkSave;
		private System.Windows.Forms.LinkLabel lnkSetBold;
		private System.Windows.Forms.LinkLabel lnkItalic;
		private System.Windows.Forms.LinkLabel lnkFontSizeUp;
		private System.Windows.Forms.LinkLabel lnkFontSizeDown;
		private System.Windows.Forms.LinkLabel lnkSelectFont;
        private System.Windows.Forms.LinkLabel lnkCut;
		private System.Windows.Forms.LinkLabel lnkCopy;
		private System.Windows.Forms.LinkLabel lnkPaste;
		private System.Windows.Forms.LinkLabel lnkSelectAll;
		private System.Windows.Forms.LinkLabel lnkFind;
		private System.Windows.Forms.Label label3;
        private PublicUIComponent.SuperRichTextBox txtComment;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Built in the constructor from PicLibSaver's dbObj; it is used only to write an
		/// individual attachment's changed notes.
		/// </summary>
		private DataAccessLayer.AttachFileAccessObj FileSaver;
		private DataAccessLayer.PicLibAccessObj PicLibSaver;
        private MemoryStream picMem = new MemoryStream();
        /// <summary>
        /// The library being shown; it stays null until PicLibObject is assigned, and most methods
        /// below dereference it without checking.
        /// </summary>
        private PicLib _PicLib = null;

        /// <summary>
        /// List index of the attachment that was displayed last, or -1 for none; its notes are
        /// written out when the selection moves away from it.
        /// </summary>
        private int LastFileIndex = -1;
		#region 构造函数

		/// <summary>
		/// Leaves PicLibSaver and FileSaver null, so any path that loads, adds or saves pictures
		/// needs the constructor that takes a PicLibAccessObj.
		/// </summary>
		public frmPicLib()
		{
			// 窗体设计器支持所必需的
			InitializeComponent();
		}

		/// <summary>
		/// Releases only the designer's component container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if(components != null)
				    components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPicLib));
            this.pnlPicLib = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbpPictureView = new System.Windows.Forms.TabPage();
            this.pnlPicView = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbpAlbumsDescription = new System.Windows.Forms.TabPage();
            this.lnkClearFormat = new System.Windows.Forms.LinkLabel();
            this.lnkMoveToBegin = new System.Windows.Forms.LinkLabel();
            this.lnkMoveToEnd = new System.Windows.Forms.LinkLabel();
            this.lnkZoomIn = new System.Windows.Forms.LinkLabel();
            this.lnkPrint = new System.Windows.Forms.LinkLabel();
            this.lnkSave = new System.Windows.Forms.LinkLabel();
            this.lnkSetBold = new System.Windows.Forms.LinkLabel();
            this.lnkItalic = new System.Windows.Forms.LinkLabel();
            this.lnkFontSizeUp = new System.Windows.Forms.LinkLabel();
            this.lnkFontSizeDown = new System.Windows.Forms.LinkLabel();
            this.lnkSelectFont = new System.Windows.Forms.LinkLabel();
            this.lnkCut = new System.Windows.Forms.LinkLabel();
            this.lnkCopy = new System.Windows.Forms.LinkLabel();
            this.lnkPaste = new System.Windows.Forms.LinkLabel();
            this.lnkSelectAll = new System.Windows.Forms.LinkLabel();
            this.lnkFind = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.txtComment = new PublicUIComponent.SuperRichTextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbtnPrevPic = new System.Windows.Forms.ToolBarButton();
            this.tbtnNextPic = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.tbtnAddPic = new System.Windows.Forms.ToolBarButton();
            this.tbtnDelPic = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.tbtnExportPic = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.tbtnPicSizeMode = new System.Windows.Forms.ToolBarButton();
            this.ctxPicOpt = new System.Windows.Forms.ContextMenu();
            this.cmnuAutoSize = new System.Windows.Forms.MenuItem();
            this.cmnuStretch = new System.Windows.Forms.MenuItem();
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.txtPicNotes = new PublicUIComponent.SuperRichTextBox();
            this.lstFiles = new PublicUIComponent.SuperListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.pnlPicLib.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbpPictureView.SuspendLayout();
            this.pnlPicView.SuspendLayout();
            this.tbpAlbumsDescription.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPicLib
            // 
            this.pnlPicLib.Controls.Add(this.panel1);
            this.pnlPicLib.Controls.Add(this.splitter1);
            this.pnlPicLib.Controls.Add(this.panel2);
            this.pnlPicLib.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPicLib.Location = new System.Drawing.Point(0, 0);
            this.pnlPicLib.Name = "pnlPicLib";
            this.pnlPicLib.Size = new System.Drawing.Size(640, 406);
            this.pnlPicLib.TabIndex = 0;
            this.pnlPicLib.VisibleChanged += new System.EventHandler(this.pnlPicLib_VisibleChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(640, 214);
            this.panel1.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.tbpPictureView);
            this.tabControl1.Controls.Add(this.tbpAlbumsDescription);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(640, 214);
            this.tabControl1.TabIndex = 1;
            // 
            // tbpPictureView
            // 
            this.tbpPictureView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbpPictureView.Controls.Add(this.pnlPicView);
            this.tbpPictureView.Location = new System.Drawing.Point(4, 24);
            this.tbpPictureView.Name = "tbpPictureView";
            this.tbpPictureView.Size = new System.Drawing.Size(632, 186);
            this.tbpPictureView.TabIndex = 0;
            this.tbpPictureView.Text = "查看图片";
            // 
            // pnlPicView
            // 
            this.pnlPicView.BackColor = System.Drawing.Color.White;
            this.pnlPicView.Controls.Add(this.pictureBox1);
            this.pnlPicView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPicView.Location = new System.Drawing.Point(0, 0);
            this.pnlPicView.Name = "pnlPicView";
            this.pnlPicView.Resize += new System.EventHandler(this.pnlPicView_Resize);
            this.pnlPicView.Size = new System.Drawing.Size(630, 184);
            this.pnlPicView.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(596, 160);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // tbpAlbumsDescription
            // 
            this.tbpAlbumsDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbpAlbumsDescription.Controls.Add(this.lnkClearFormat);
            this.tbpAlbumsDescription.Controls.Add(this.lnkMoveToBegin);
            this.tbpAlbumsDescription.Controls.Add(this.lnkMoveToEnd);
            this.tbpAlbumsDescription.Controls.Add(this.lnkZoomIn);
            this.tbpAlbumsDescription.Controls.Add(this.lnkPrint);
            this.tbpAlbumsDescription.Controls.Add(this.lnkSave);
            this.tbpAlbumsDescription.Controls.Add(this.lnkSetBold);
            this.tbpAlbumsDescription.Controls.Add(this.lnkItalic);
            this.tbpAlbumsDescription.Controls.Add(this.lnkFontSizeUp);
            this.tbpAlbumsDescription.Controls.Add(this.lnkFontSizeDown);
            this.tbpAlbumsDescription.Controls.Add(this.lnkSelectFont);
            this.tbpAlbumsDescription.Controls.Add(this.lnkCut);
            this.tbpAlbumsDescription.Controls.Add(this.lnkCopy);
            this.tbpAlbumsDescription.Controls.Add(this.lnkPaste);
            this.tbpAlbumsDescription.Controls.Add(this.lnkSelectAll);
            this.tbpAlbumsDescription.Controls.Add(this.lnkFind);
            this.tbpAlbumsDescription.Controls.Add(this.label3);
            this.tbpAlbumsDescription.Controls.Add(this.txtComment);
            this.tbpAlbumsDescription.Location = new System.Drawing.Point(4, 24);
            this.tbpAlbumsDescription.Name = "tbpAlbumsDescription";
            this.tbpAlbumsDescription.Size = new System.Drawing.Size(632, 186);
            this.tbpAlbumsDescription.TabIndex = 1;
            this.tbpAlbumsDescription.Text = "图片说明";
            this.tbpAlbumsDescription.Visible = false;
            // 
            // lnkClearFormat
            // 
            this.lnkClearFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkClearFormat.AutoSize = true;
            this.lnkClearFormat.BackColor = System.Drawing.Color.Transparent;
            this.lnkClearFormat.Location = new System.Drawing.Point(310, 156);
            this.lnkClearFormat.Name = "lnkClearFormat";
            this.lnkClearFormat.Size = new System.Drawing.Size(54, 17);
            this.lnkClearFormat.TabIndex = 35;
            this.lnkClearFormat.TabStop = true;
            this.lnkClearFormat.Text = "清除格式";
            this.lnkClearFormat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearFormat_LinkClicked);
            // 
            // lnkMoveToBegin
            // 
            this.lnkMoveToBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkMoveToBegin.AutoSize = true;
            this.lnkMoveToBegin.BackColor = System.Drawing.Color.Transparent;
            this.lnkMoveToBegin.Location = new System.Drawing.Point(366, 156);
            this.lnkMoveToBegin.Name = "lnkMoveToBegin";
            this.lnkMoveToBegin.Size = new System.Drawing.Size(54, 17);
            this.lnkMoveToBegin.TabIndex = 36;
            this.lnkMoveToBegin.TabStop = true;
            this.lnkMoveToBegin.Text = "移到开头";
            this.lnkMoveToBegin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToBegin_LinkClicked);
            // 
            // lnkMoveToEnd
            // 
            this.lnkMoveToEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkMoveToEnd.AutoSize = true;
            this.lnkMoveToEnd.BackColor = System.Drawing.Color.Transparent;
            this.lnkMoveToEnd.Location = new System.Drawing.Point(430, 156);
            this.lnkMoveToEnd.Name = "lnkMoveToEnd";
            this.lnkMoveToEnd.Size = new System.Drawing.Size(54, 17);
            this.lnkMoveToEnd.TabIndex = 37;
            this.lnkMoveToEnd.TabStop = true;
            this.lnkMoveToEnd.Text = "移到结尾";
            this.lnkMoveToEnd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToEnd_LinkClicked);
            // 
            // lnkZoomIn
            // 
            this.lnkZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkZoomIn.AutoSize = true;
            this.lnkZoomIn.BackColor = System.Drawing.Color.Transparent;
            this.lnkZoomIn.Location = new System.Drawing.Point(494, 156);
            this.lnkZoomIn.Name = "lnkZoomIn";
            this.lnkZoomIn.Size = new System.Drawing.Size(42, 17);
            this.lnkZoomIn.TabIndex = 32;
            this.lnkZoomIn.TabStop = true;
            this.lnkZoomIn.Text = "放大镜";
            this.lnkZoomIn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkZoomIn_LinkClicked);
            // 
            // lnkPrint
            // 
            this.lnkPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkPrint.AutoSize = true;
            this.lnkPrint.BackColor = System.Drawing.Color.Transparent;
            this.lnkPrint.Location = new System.Drawing.Point(542, 156);
            this.lnkPrint.Name = "lnkPrint";
            this.lnkPrint.Size = new System.Drawing.Size(29, 17);
            this.lnkPrint.TabIndex = 33;
            this.lnkPrint.TabStop = true;
            this.lnkPrint.Text = "打印";
            this.lnkPrint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrint_LinkClicked);
            // 
            // lnkSave
            // 
            this.lnkSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSave.AutoSize = true;
            this.lnkSave.BackColor = System.Drawing.Color.Transparent;
            this.lnkSave.Location = new System.Drawing.Point(582, 156);
            this.lnkSave.Name = "lnkSave";
            this.lnkSave.Size = new System.Drawing.Size(29, 17);
            this.lnkSave.TabIndex = 34;
            this.lnkSave.TabStop = true;
            this.lnkSave.Text = "保存";
            this.lnkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSave_LinkClicked);
            // 
            // lnkSetBold
            // 
            this.lnkSetBold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSetBold.AutoSize = true;
            this.lnkSetBold.BackColor = System.Drawing.Color.Transparent;
            this.lnkSetBold.Location = new System.Drawing.Point(355, 10);
            this.lnkSetBold.Name = "lnkSetBold";
            this.lnkSetBold.Size = new System.Drawing.Size(29, 17);
            this.lnkSetBold.TabIndex = 28;
            this.lnkSetBold.TabStop = true;
            this.lnkSetBold.Text = "粗体";
            this.lnkSetBold.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSetBold_LinkClicked);
            // 
            // lnkItalic
            // 
            this.lnkItalic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkItalic.AutoSize = true;
            this.lnkItalic.BackColor = System.Drawing.Color.Transparent;
            this.lnkItalic.Location = new System.Drawing.Point(395, 10);
            this.lnkItalic.Name = "lnkItalic";
            this.lnkItalic.Size = new System.Drawing.Size(29, 17);
            this.lnkItalic.TabIndex = 27;
            this.lnkItalic.TabStop = true;
            this.lnkItalic.Text = "斜体";
            this.lnkItalic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkItalic_LinkClicked);
            // 
            // lnkFontSizeUp
            // 
            this.lnkFontSizeUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkFontSizeUp.AutoSize = true;
            this.lnkFontSizeUp.BackColor = System.Drawing.Color.Transparent;
            this.lnkFontSizeUp.Location = new System.Drawing.Point(435, 10);
            this.lnkFontSizeUp.Name = "lnkFontSizeUp";
            this.lnkFontSizeUp.Size = new System.Drawing.Size(54, 17);
            this.lnkFontSizeUp.TabIndex = 29;
            this.lnkFontSizeUp.TabStop = true;
            this.lnkFontSizeUp.Text = "增大字体";
            this.lnkFontSizeUp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeUp_LinkClicked);
            // 
            // lnkFontSizeDown
            // 
            this.lnkFontSizeDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkFontSizeDown.AutoSize = true;
            this.lnkFontSizeDown.BackColor = System.Drawing.Color.Transparent;
            this.lnkFontSizeDown.Location = new System.Drawing.Point(499, 10);
            this.lnkFontSizeDown.Name = "lnkFontSizeDown";
            this.lnkFontSizeDown.Size = new System.Drawing.Size(54, 17);
            this.lnkFontSizeDown.TabIndex = 31;
            this.lnkFontSizeDown.TabStop = true;
            this.lnkFontSizeDown.Text = "减小字体";
            this.lnkFontSizeDown.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeDown_LinkClicked);
            // 
            // lnkSelectFont
            // 
            this.lnkSelectFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSelectFont.AutoSize = true;
            this.lnkSelectFont.BackColor = System.Drawing.Color.Transparent;
            this.lnkSelectFont.Location = new System.Drawing.Point(563, 10);
            this.lnkSelectFont.Name = "lnkSelectFont";
            this.lnkSelectFont.Size = new System.Drawing.Size(54, 17);
            this.lnkSelectFont.TabIndex = 30;
            this.lnkSelectFont.TabStop = true;
            this.lnkSelectFont.Text = "设置字体";
            this.lnkSelectFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectFont_LinkClicked);
            // 
            // lnkCut
            // 
            this.lnkCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkCut.AutoSize = true;
            this.lnkCut.BackColor = System.Drawing.Color.Transparent;
            this.lnkCut.Location = new System.Drawing.Point(403, 34);
            this.lnkCut.Name = "lnkCut";
            this.lnkCut.Size = new System.Drawing.Size(29, 17);
            this.lnkCut.TabIndex = 23;
            this.lnkCut.TabStop = true;
            this.lnkCut.Text = "剪切";
            this.lnkCut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCut_LinkClicked);
            // 
            // lnkCopy
            // 
            this.lnkCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkCopy.AutoSize = true;
            this.lnkCopy.BackColor = System.Drawing.Color.Transparent;
            this.lnkCopy.Location = new System.Drawing.Point(443, 34);
            this.lnkCopy.Name = "lnkCopy";
            this.lnkCopy.Size = new System.Drawing.Size(29, 17);
            this.lnkCopy.TabIndex = 22;
            this.lnkCopy.TabStop = true;
            this.lnkCopy.Text = "复制";
            this.lnkCopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCopy_LinkClicked);
            // 
            // lnkPaste
            // 
            this.lnkPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkPaste.AutoSize = true;
            this.lnkPaste.BackColor = System.Drawing.Color.Transparent;
            this.lnkPaste.Location = new System.Drawing.Point(483, 34);
            this.lnkPaste.Name = "lnkPaste";
            this.lnkPaste.Size = new System.Drawing.Size(29, 17);
            this.lnkPaste.TabIndex = 24;
            this.lnkPaste.TabStop = true;
            this.lnkPaste.Text = "粘贴";
            this.lnkPaste.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPaste_LinkClicked);
            // 
            // lnkSelectAll
            // 
            this.lnkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSelectAll.AutoSize = true;
            this.lnkSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.lnkSelectAll.Location = new System.Drawing.Point(523, 34);
            this.lnkSelectAll.Name = "lnkSelectAll";
            this.lnkSelectAll.Size = new System.Drawing.Size(29, 17);
            this.lnkSelectAll.TabIndex = 26;
            this.lnkSelectAll.TabStop = true;
            this.lnkSelectAll.Text = "全选";
            this.lnkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
            // 
            // lnkFind
            // 
            this.lnkFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkFind.AutoSize = true;
            this.lnkFind.BackColor = System.Drawing.Color.Transparent;
            this.lnkFind.Location = new System.Drawing.Point(563, 34);
            this.lnkFind.Name = "lnkFind";
            this.lnkFind.Size = new System.Drawing.Size(54, 17);
            this.lnkFind.TabIndex = 25;
            this.lnkFind.TabStop = true;
            this.lnkFind.Text = "查找替换";
            this.lnkFind.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFind_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(16, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 17);
            this.label3.TabIndex = 21;
            this.label3.Text = "说明：";
            // 
            // txtComment
            // 
            this.txtComment.AcceptsTab = true;
            this.txtComment.AllowDrop = true;
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtComment.HideSelection = false;
            this.txtComment.Location = new System.Drawing.Point(16, 58);
            this.txtComment.Name = "txtComment";
            this.txtComment.ShowContextMenu = false;
            this.txtComment.Size = new System.Drawing.Size(606, 84);
            this.txtComment.TabIndex = 20;
            this.txtComment.Text = "";
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
            this.txtComment.Leave += new System.EventHandler(this.txtComment_Leave);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.White;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 214);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(640, 8);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.toolBar1);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.txtPicNotes);
            this.panel2.Controls.Add(this.lstFiles);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 222);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(640, 184);
            this.panel2.TabIndex = 1;
            // 
            // toolBar1
            // 
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.toolBarButton1,
                                                                                        this.tbtnPrevPic,
                                                                                        this.tbtnNextPic,
                                                                                        this.toolBarButton2,
                                                                                        this.tbtnAddPic,
                                                                                        this.tbtnDelPic,
                                                                                        this.toolBarButton3,
                                                                                        this.tbtnExportPic,
                                                                                        this.toolBarButton4,
                                                                                        this.tbtnPicSizeMode});
            this.toolBar1.ButtonSize = new System.Drawing.Size(23, 22);
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.ImageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(640, 29);
            this.toolBar1.TabIndex = 3;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnPrevPic
            // 
            this.tbtnPrevPic.ImageIndex = 0;
            this.tbtnPrevPic.Tag = "PrevPic";
            this.tbtnPrevPic.ToolTipText = "前一幅";
            // 
            // tbtnNextPic
            // 
            this.tbtnNextPic.ImageIndex = 1;
            this.tbtnNextPic.Tag = "NextPic";
            this.tbtnNextPic.ToolTipText = "下一幅";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnAddPic
            // 
            this.tbtnAddPic.ImageIndex = 4;
            this.tbtnAddPic.Tag = "AddPic";
            this.tbtnAddPic.ToolTipText = "添加图片";
            // 
            // tbtnDelPic
            // 
            this.tbtnDelPic.ImageIndex = 5;
            this.tbtnDelPic.Tag = "DelPic";
            this.tbtnDelPic.ToolTipText = "删除图片";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnExportPic
            // 
            this.tbtnExportPic.ImageIndex = 7;
            this.tbtnExportPic.Tag = "ExportPic";
            this.tbtnExportPic.ToolTipText = "导出图片";
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnPicSizeMode
            // 
            this.tbtnPicSizeMode.DropDownMenu = this.ctxPicOpt;
            this.tbtnPicSizeMode.ImageIndex = 8;
            this.tbtnPicSizeMode.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.tbtnPicSizeMode.Tag = "PicSizeMode";
            // 
            // ctxPicOpt
            // 
            this.ctxPicOpt.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.cmnuAutoSize,
                                                                                      this.cmnuStretch});
            // 
            // cmnuAutoSize
            // 
            this.cmnuAutoSize.Index = 0;
            this.cmnuAutoSize.Text = "保持原始尺寸";
            this.cmnuAutoSize.Click += new System.EventHandler(this.cmnuAutoSize_Click);
            // 
            // cmnuStretch
            // 
            this.cmnuStretch.Index = 1;
            this.cmnuStretch.Text = "自动拉伸图像";
            this.cmnuStretch.Click += new System.EventHandler(this.cmnuStretch_Click);
            // 
            // ImageList1
            // 
            this.ImageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.ImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList1.ImageStream")));
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(24, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "图片列表：";
            // 
            // txtPicNotes
            // 
            this.txtPicNotes.AcceptsTab = true;
            this.txtPicNotes.AllowDrop = true;
            this.txtPicNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPicNotes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPicNotes.HideSelection = false;
            this.txtPicNotes.Location = new System.Drawing.Point(264, 64);
            this.txtPicNotes.Name = "txtPicNotes";
            this.txtPicNotes.ShowContextMenu = false;
            this.txtPicNotes.Size = new System.Drawing.Size(360, 96);
            this.txtPicNotes.TabIndex = 1;
            this.txtPicNotes.Text = "";
            this.txtPicNotes.TextChanged += new System.EventHandler(this.txtPicNotes_TextChanged);
            this.txtPicNotes.Leave += new System.EventHandler(this.txtPicNotes_Leave);
            // 
            // lstFiles
            // 
            this.lstFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Top)));
            this.lstFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstFiles.HorizontalScrollbar = true;
            this.lstFiles.ItemHeight = 16;
            this.lstFiles.Location = new System.Drawing.Point(24, 64);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(224, 110);
            this.lstFiles.TabIndex = 0;
            this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(264, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "图片说明：";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "*.*|*.*";
            this.saveFileDialog1.RestoreDirectory = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "支持的图像类型|*.jpg;*.bmp;*.ico;*.wmf;*.gif;*.tif;*.png|所有文件|*.*";
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // frmPicLib
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(640, 406);
            this.Controls.Add(this.pnlPicLib);
            this.Name = "frmPicLib";
            this.Text = "frmPicLib";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlPicLib.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tbpPictureView.ResumeLayout(false);
            this.pnlPicView.ResumeLayout(false);
            this.tbpAlbumsDescription.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion


		public frmPicLib(DataAccessLayer.PicLibAccessObj PicLibSaver)
		{
			InitializeComponent();

			this.PicLibSaver = PicLibSaver;
			// Shares the library accessor's database object, so attachment updates go through the
			// same connection object.
			this.FileSaver = new DataAccessLayer.AttachFileAccessObj(this.PicLibSaver.dbObj);
		}

        public DataAccessLayer.PicLib PicLibObject
        {
            get{return _PicLib;}
            // Flushes the outgoing library before replacing it, then redraws the form; the new
            // value must be non-null because ShowObjInForm reads its RTFText straight away.
            set
            {
                if(_PicLib != null)
                {
                    UpdateDB();
                }

                _PicLib = value;

                ShowObjInForm();
            }
        }

		/// <summary>
		/// Resets only the controls; _PicLib and the displayed image are left unchanged, and only
		/// adding stays enabled.
		/// </summary>
		public void ClearInput()
		{
			this.txtComment.Text="";
			this.lstFiles.Items.Clear();

			this.tbtnAddPic.Enabled = true;
			this.tbtnDelPic.Enabled = false;
			this.tbtnExportPic.Enabled = false;
		}

		private void ShowObjInForm()
		{
			// RTF is preferred; a blank RTF string falls back to the plain text, for example a
			// library saved without formatting.
			if(this._PicLib.RTFText.Trim()==string.Empty)
				this.txtComment.Text = this._PicLib.Text;
			else
				this.txtComment.Rtf = this._PicLib.RTFText;

			// Each row is tagged with its Attachment, in AttachFiles order, so row i and
			// AttachFiles[i] refer to the same file.
			this.lstFiles.Clear();

			DataAccessLayer.Attachment f;
			for(int i=0; i<this._PicLib.AttachFiles.Count;i++)
			{
				f = this._PicLib.AttachFiles[i] as DataAccessLayer.Attachment;

				this.lstFiles.Add(System.IO.Path.GetFileName(f.FileName),f);
			}

			if(this._PicLib.AttachFiles.Count>0)
			{
				f = this._PicLib.AttachFiles[0] as DataAccessLayer.Attachment;
				// The first image is loaded here before any selection; if it is not an image, the
				// method returns early and no row is selected.
				try
				{
					this.pictureBox1.Image = this.PicLibSaver.GetPicFromDB(f);
				}
				catch(NotImageTypeException ni)
				{
					MessageBox.Show(ni.Message, "出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
					this.pictureBox1.Image = null;
					return;
				}

				// Setting the index raises SelectedIndexChanged, which reloads this same image and
				// fills the notes box.
				this.lstFiles.SelectedIndex = 0;
			}
			else
			{
				this.pictureBox1.Image = null;
			}
		}

		private void AddPicFile()
		{
			// The dialog allows multiple selection, so only the first name is checked for blank,
			// and then every chosen file is added.
			if(this.openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				string FileName = this.openFileDialog1.FileName;

				if(FileName.Trim()==string.Empty)
				{
					return;
				}

				try
				{
					this.Cursor = Cursors.WaitCursor;
					DataAccessLayer.Attachment a;
					// Each file is saved to the database before it is appended to both the list
					// and AttachFiles, which keeps their indexes aligned; if one file fails, the
					// files before it stay added, but HasChanged and the buttons are not updated.
					foreach(string s in this.openFileDialog1.FileNames)
					{
						//保存一个文件会修改一次图片库
						a = this.PicLibSaver.AddFile(this._PicLib, s);
						this.lstFiles.Add(System.IO.Path.GetFileName(a.FileName),a);
						this._PicLib.AttachFiles.Add(a);
					}

					this._PicLib.HasChanged = true;

					this.tbtnDelPic.Enabled = true;
					this.tbtnExportPic.Enabled = true;
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, "出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

		private void DeletePicFile()
		{
			if(this.lstFiles.SelectedIndex == -1)
			{
				MessageBox.Show("请先选择一幅图片！", "提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			// The file ID comes from the row's tag, which was set in ShowObjInForm or AddPicFile.
			int AttachFileID = ((DataAccessLayer.Attachment)this.lstFiles.GetItemTag(this.lstFiles.SelectedIndex)).FileID;
			try
			{
				//保存一个文件会修改一次图片库
				this.PicLibSaver.DeleteFile(this._PicLib.PicLibID,AttachFileID);

				// AttachFiles is trimmed while SelectedIndex still points at the deleted row;
				// removing the list row first would shift or reset that index.
				this._PicLib.AttachFiles.RemoveAt(this.lstFiles.SelectedIndex);

				this._PicLib.HasChanged = true;
				this.lstFiles.RemoveAt(this.lstFiles.SelectedIndex);

				// Clearing the remembered index stops the selection handler from writing notes
				// back for an attachment that no longer exists.
				this.LastFileIndex = -1;

				// This raises the selection handler with -1, which disables the delete and export
				// buttons.
				this.lstFiles.SelectedIndex = -1;

				//将说明文本清空，避免从DB库中读入的文本覆盖正确的文本
				this.txtPicNotes.Text="";

				this.pictureBox1.Image = null;

				this.tbtnDelPic.Enabled = false;
				this.tbtnExportPic.Enabled = false;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		private void ExportPicFile()
		{
			if(this.lstFiles.SelectedIndex==-1)
			{
				MessageBox.Show("请先选择一幅图片！", "提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			// The saved file name defaults to the displayed file name of the selected row.
			this.saveFileDialog1.FileName = System.IO.Path.GetFileName(this.lstFiles.GetItemText(this.lstFiles.SelectedItem));

			if(this.saveFileDialog1.ShowDialog()==DialogResult.OK)
			{
				string FileName = this.saveFileDialog1.FileName;
				try
				{
					this.Cursor = Cursors.WaitCursor;
					// The attachment is found by list index in AttachFiles, so this depends on the
					// two staying in the same order.
					this.PicLibSaver.SaveAttachFileToDisk(this._PicLib.AttachFiles[this.lstFiles.SelectedIndex] as DataAccessLayer.Attachment,FileName);

					MessageBox.Show("文件已经成功导出到："+FileName,"提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, "出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

        //当图片文件列表项选择变更时显示图片并加载说明到文本框
        private void OnlstFilesSelectedIndexChanged()
        {
            // Guards against a list that has shrunk since the last selection; for example,
            // LastFileIndex 4 after the list is reloaded with 3 rows becomes -1 instead of reading
            // a missing row.
            if(LastFileIndex>this.lstFiles.Items.Count-1)
            {
                LastFileIndex = -1;
            }

            int i = this.lstFiles.SelectedIndex;

            // Saves the previously shown attachment's notes only if that object marks itself as
            // changed, then clears the flag so they are not written again.
            if(LastFileIndex!=-1)
            {
                DataAccessLayer.Attachment a1 = this.lstFiles.GetItemTag(LastFileIndex) as DataAccessLayer.Attachment;
                if(a1.HasChanged)
                {
                    FileSaver.UpdateAttachmentObjInDB(a1);
                    a1.HasChanged= false;
                }
            }

            if(i!=-1)
            {
                this.tbtnExportPic.Enabled = true;
                this.tbtnDelPic.Enabled = true;

                DataAccessLayer.Attachment a2 = this.lstFiles.GetItemTag(i) as DataAccessLayer.Attachment;

                // Assigning the notes raises txtPicNotes_TextChanged, which writes the same text
                // back into this attachment.
                this.txtPicNotes.Text = a2.FileNotes;

                // The old image is detached before it is disposed, so the PictureBox never paints
                // an image that has been disposed.
                Image shown = this.pictureBox1.Image;
                this.pictureBox1.Image = null;
                if(shown != null) shown.Dispose();
                try
                {
                    this.pictureBox1.Image = PicLibSaver.GetPicFromDB(a2);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message, "出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    this.pictureBox1.Image = null;
                }

                // Recorded only when something is selected; with no selection the previous index
                // is kept.
                LastFileIndex = this.lstFiles.SelectedIndex;
            }
            else
            {
                this.tbtnExportPic.Enabled = false;
                this.tbtnDelPic.Enabled = false;
            }
            

        }

        /// <summary>
        /// Switches to stretching and sizes the box to the viewer panel, minus its auto-scroll
        /// margin and 5 pixels; a 630×184 panel with no margin gives 625×179.
        /// </summary>
        private void OnStretchImage()
        {
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;

            this.pictureBox1.Left = 0;
            this.pictureBox1.Top = 0;

            //必须将滚动条的宽度除去
            this.pictureBox1.Width = this.pnlPicView.Width - this.pnlPicView.AutoScrollMargin.Width - 5;
            this.pictureBox1.Height = this.pnlPicView.Height - this.pnlPicView.AutoScrollMargin.Height - 5;

            this.pictureBox1.Refresh();

            // The check marks record the current mode; pnlPicView_Resize reads cmnuStretch.Checked
            // to decide whether to stretch again.
            this.cmnuAutoSize.Checked = false;
            this.cmnuStretch.Checked = true;

        }

        /// <summary>
        /// Returns to the image's natural size and moves the check mark to the auto-size item.
        /// </summary>
        private void OnAutoSizeImage()
        {
            this.pictureBox1.Refresh();
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;

            this.cmnuAutoSize.Checked = true;
            this.cmnuStretch.Checked = false;
        }

        private void OnNextPic()
        {
            // Does nothing without a selection and does not wrap; with 3 rows, index 2 stays at 2.
            int i = lstFiles.SelectedIndex;
            if(i == -1)
            {
                return;
            }

            if(i+1>=lstFiles.Items.Count)
            {
                return;
            }

            this.lstFiles.SelectedIndex = i+1;
        }

        private void OnPrevPic()
        {
            // Stops at the first row instead of wrapping to the last.
            int i = lstFiles.SelectedIndex;
            if(i == -1)
            {
                return;
            }

            if(i-1 == -1)
            {
                return;
            }

            this.lstFiles.SelectedIndex = i-1;
        }

		/// <summary>
		/// Writes the library row only when HasChanged is set, then clears it; it is called on
		/// description leave, panel visibility change, the save link and before the library is
		/// swapped.
		/// </summary>
		public void UpdateDB()
		{
			if(this._PicLib == null)
				return;

			if(this._PicLib.HasChanged)
			{
				this.PicLibSaver.UpdateDBRow(this._PicLib, true);
				
				this._PicLib.HasChanged = false;
			}
		}

		/// <summary>
		/// Stores both forms of the description; only text and RTF are copied, and HasChanged is
		/// not set here.
		/// </summary>
		private void UpdateObj()
		{
			this._PicLib.RTFText = this.txtComment.Rtf;
			this._PicLib.Text = this.txtComment.Text;
		}

        private void SetBold()
        {
            Font f,f1;

            // SelectionFont is null when the selection mixes fonts, and then nothing is changed.
            f = this.txtComment.SelectionFont;

            if(f==null)
                return;

            // Toggles bold; subtracting the flag only when it is set clears that bit, so
            // Bold|Italic (3) minus Bold (1) gives Italic (2).
            if(!f.Bold)
                f1 = new Font(f, f.Style| FontStyle.Bold);
            else
                f1 = new Font(f, (FontStyle)(f.Style- FontStyle.Bold));
            
            this.txtComment.SelectionFont= f1;
        }

        private void SetItalic()
        {
            Font f,f1;
            
            f = this.txtComment.SelectionFont;

            if(f==null)
                return;

            // Same toggle as SetBold, applied to italic.
            if(!f.Italic)
                f1 = new Font(f, f.Style| FontStyle.Italic);
            else
                f1 = new Font(f, (FontStyle)(f.Style- FontStyle.Italic));
            
            this.txtComment.SelectionFont= f1;
        }

        private void SetFontSize(bool IsUp)
        {
            if(this.txtComment.SelectionFont == null)
                return;

            float fs = this.txtComment.SelectionFont.Size;
            // Steps the size by one point; sizes of 1 or less are not reduced.
            if(IsUp)
                fs += 1;
            else
            {
                if(fs > 1)
                    fs -= 1;
            }

            // Rebuilt from name, size and style, in points.
            Font f1 = new Font(this.txtComment.SelectionFont.Name,fs,this.txtComment.SelectionFont.Style, GraphicsUnit.Point);

            this.txtComment.SelectionFont = f1;
        }

        private void lstFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnlstFilesSelectedIndexChanged();
        }

        private void txtComment_Leave(object sender, System.EventArgs e)
        {
			this.UpdateDB();
        }

        /// <summary>
        /// Runs on every edit and also while ShowObjInForm loads text, copying the description into
        /// the current library object.
        /// </summary>
        private void txtComment_TextChanged(object sender, System.EventArgs e)
        {
            UpdateObj();
        }

        private void pnlPicLib_VisibleChanged(object sender, System.EventArgs e)
        {
            this.UpdateDB();
        }

        private void lnkSetBold_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.SetBold();
            // Copies the description again after the formatting change, so the new RTF reaches the
            // library object without any typing.
            UpdateObj();
        }

        private void lnkItalic_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.SetItalic();
            UpdateObj();
        }

        private void lnkFontSizeUp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.SetFontSize(true);
            UpdateObj();
        }

        private void lnkFontSizeDown_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.SetFontSize(false);
            UpdateObj();
        }

        private void lnkSelectFont_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.SetSelectionFontFromFontDialog();
            UpdateObj();
        }

        private void lnkCut_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Clicking the link takes focus from the description box; Focus gives it back so
            // editing can continue.
            txtComment.Cut();

            txtComment.Focus();
        }

        private void lnkCopy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.Copy();
        }

        private void lnkPaste_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.Paste();
        }

        private void lnkSelectAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.SelectAll();
        }

        private void lnkFind_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.FindAndReplace();
        }

        private void lnkMoveToBegin_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.MoveToBegin();
            txtComment.Focus();
        }

        private void lnkMoveToEnd_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.MoveToEnd();
            txtComment.Focus();
        }

        private void lnkZoomIn_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.ZoomIn();
        }

        private void lnkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.Print();
        }

        private void lnkClearFormat_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtComment.ClearFormat();
        }

        private void lnkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
			// The confirmation is shown even when nothing had changed and UpdateDB wrote nothing.
			UpdateDB();
			MessageBox.Show("数据已经被保存！", "提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
            txtComment.Focus();
        }

        private void txtPicNotes_Leave(object sender, System.EventArgs e)
        {
            // Runs the selection handler for the current row, so that row's changed notes are
            // written to the database before the same image is reloaded.
            OnlstFilesSelectedIndexChanged();
        }

        private void txtPicNotes_TextChanged(object sender, System.EventArgs e)
        {
            // Notes go straight into the attachment at the selected index; with no selection, for
            // example after a delete clears the box, nothing is written.
            if(this.lstFiles.SelectedIndex != -1)
            {
                ((DataAccessLayer.Attachment)this._PicLib.AttachFiles[this.lstFiles.SelectedIndex]).FileNotes = txtPicNotes.Text;
            }
        }

        private void cmnuAutoSize_Click(object sender, System.EventArgs e)
        {
            OnAutoSizeImage();
        }

        private void cmnuStretch_Click(object sender, System.EventArgs e)
        {
            OnStretchImage();
        }

        private void pnlPicView_Resize(object sender, System.EventArgs e)
        {
            // The stretched size is tied to the panel's size, so it is recomputed only in stretch
            // mode.
            if(this.cmnuStretch.Checked)
            {
                this.OnStretchImage();
            }
        }

        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Buttons are identified by the Tag strings set in InitializeComponent; any other tag
            // is ignored.
            switch(e.Button.Tag.ToString().Trim())
            {
                case "PrevPic":
                    this.OnPrevPic();
                    break;
                case "NextPic":
                    this.OnNextPic();
                    break;
                case "AddPic":
                    this.AddPicFile();
                    break;
                case "DelPic":
                    this.DeletePicFile();
                    break;
                case "ExportPic":
                    this.ExportPicFile();
                    break;
                // Clicking the button body itself returns to the original size; stretching can be
                // chosen only from the drop-down menu.
                case "PicSizeMode":
                    this.OnAutoSizeImage();
                    break;
                default:
                    break;
            }
        }


	}
}
