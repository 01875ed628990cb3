/*
 * Edits one folder record: a rich-text note plus a list of attached files. Setting FolderObject
 * first saves the previous folder's pending changes, then loads the new folder into the editor and
 * the file list. Text and formatting edits are copied into the folder object. UpdateDB writes that
 * object through FolderSaver only when HasChanged is set, and it runs when the editor loses focus,
 * when the group box's visibility changes, and from the save link. Adding, deleting and exporting
 * attachments go through FolderSaver at once, and keep lstFiles and AttachFiles in the same order,
 * so one index addresses both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient ;
using System.IO;
using PublicUIComponent;
using DataAccessLayer;
namespace PersonalInfo
{
	public class frmFolder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private PublicUIComponent.SuperRichTextBox txtComment;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btnDeleteFile;
		private System.Windows.Forms.Button btnExportFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Only the constructor that takes a FolderAccessObj sets this; every attachment operation
		/// and UpdateDB goes through it.
		/// </summary>
		private DataAccessLayer.FolderAccessObj FolderSaver=null;
		private PublicUIComponent.SuperListBox lstFiles;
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
		private System.Windows.Forms.LinkLabel lnkClearFormat;
		private System.Windows.Forms.LinkLabel lnkMoveToBegin;
		private System.Windows.Forms.LinkLabel lnkMoveToEnd;
		private System.Windows.Forms.LinkLabel lnkZoomIn;
		private System.Windows.Forms.LinkLabel lnkPrint;
		private System.Windows.Forms.LinkLabel lnkSave;
		/// <summary>
		/// Docked to fill the form, it holds groupBox1 and so every control the form shows.
		/// </summary>
		public System.Windows.Forms.Panel pnlFolder;
		/// <summary>
		/// This is the folder being edited, null until FolderObject is assigned. UpdateObj,
		/// ShowObjInForm and the file operations dereference it without a check.
		/// </summary>
		private DataAccessLayer.Folder _Folder=null;
		/// <summary>
		/// It is built on the same dbObj as FolderSaver.
		/// </summary>
		private DataAccessLayer.AttachFileAccessObj FileSaver;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFolder()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFolder));
			this.txtComment = new PublicUIComponent.SuperRichTextBox();
			this.pnlFolder = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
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
			this.btnAddFile = new System.Windows.Forms.Button();
			this.lstFiles = new PublicUIComponent.SuperListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnDeleteFile = new System.Windows.Forms.Button();
			this.btnExportFile = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.pnlFolder.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.AcceptsTab = true;
			this.txtComment.AllowDrop = true;
			this.txtComment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtComment.HideSelection = false;
			this.txtComment.Location = new System.Drawing.Point(24, 72);
			this.txtComment.Name = "txtComment";
			this.txtComment.ShowContextMenu = false;
			this.txtComment.Size = new System.Drawing.Size(544, 72);
			this.txtComment.TabIndex = 0;
			this.txtComment.Text = "";
			this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
			this.txtComment.Leave += new System.EventHandler(this.txtComment_Leave);
			// 
			// pnlFolder
			// 
			this.pnlFolder.Controls.Add(this.groupBox1);
			this.pnlFolder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlFolder.Location = new System.Drawing.Point(0, 0);
			this.pnlFolder.Name = "pnlFolder";
			this.pnlFolder.Size = new System.Drawing.Size(632, 358);
			this.pnlFolder.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
			this.groupBox1.Controls.Add(this.lnkClearFormat);
			this.groupBox1.Controls.Add(this.lnkMoveToBegin);
			this.groupBox1.Controls.Add(this.lnkMoveToEnd);
			this.groupBox1.Controls.Add(this.lnkZoomIn);
			this.groupBox1.Controls.Add(this.lnkPrint);
			this.groupBox1.Controls.Add(this.lnkSave);
			this.groupBox1.Controls.Add(this.lnkSetBold);
			this.groupBox1.Controls.Add(this.lnkItalic);
			this.groupBox1.Controls.Add(this.lnkFontSizeUp);
			this.groupBox1.Controls.Add(this.lnkFontSizeDown);
			this.groupBox1.Controls.Add(this.lnkSelectFont);
			this.groupBox1.Controls.Add(this.lnkCut);
			this.groupBox1.Controls.Add(this.lnkCopy);
			this.groupBox1.Controls.Add(this.lnkPaste);
			this.groupBox1.Controls.Add(this.lnkSelectAll);
			this.groupBox1.Controls.Add(this.lnkFind);
			this.groupBox1.Controls.Add(this.btnAddFile);
			this.groupBox1.Controls.Add(this.lstFiles);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtComment);
			this.groupBox1.Controls.Add(this.btnDeleteFile);
			this.groupBox1.Controls.Add(this.btnExportFile);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(16, 1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(600, 342);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.VisibleChanged += new System.EventHandler(this.groupBox1_VisibleChanged);
			// 
			// lnkClearFormat
			// 
			this.lnkClearFormat.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lnkClearFormat.AutoSize = true;
			this.lnkClearFormat.BackColor = System.Drawing.Color.Transparent;
			this.lnkClearFormat.Location = new System.Drawing.Point(264, 163);
			this.lnkClearFormat.Name = "lnkClearFormat";
			this.lnkClearFormat.Size = new System.Drawing.Size(54, 17);
			this.lnkClearFormat.TabIndex = 17;
			this.lnkClearFormat.TabStop = true;
			this.lnkClearFormat.Text = "清除格式";
			this.lnkClearFormat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearFormat_LinkClicked);
			// 
			// lnkMoveToBegin
			// 
			this.lnkMoveToBegin.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lnkMoveToBegin.AutoSize = true;
			this.lnkMoveToBegin.BackColor = System.Drawing.Color.Transparent;
			this.lnkMoveToBegin.Location = new System.Drawing.Point(320, 163);
			this.lnkMoveToBegin.Name = "lnkMoveToBegin";
			this.lnkMoveToBegin.Size = new System.Drawing.Size(54, 17);
			this.lnkMoveToBegin.TabIndex = 18;
			this.lnkMoveToBegin.TabStop = true;
			this.lnkMoveToBegin.Text = "移到开头";
			this.lnkMoveToBegin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToBegin_LinkClicked);
			// 
			// lnkMoveToEnd
			// 
			this.lnkMoveToEnd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lnkMoveToEnd.AutoSize = true;
			this.lnkMoveToEnd.BackColor = System.Drawing.Color.Transparent;
			this.lnkMoveToEnd.Location = new System.Drawing.Point(384, 163);
			this.lnkMoveToEnd.Name = "lnkMoveToEnd";
			this.lnkMoveToEnd.Size = new System.Drawing.Size(54, 17);
			this.lnkMoveToEnd.TabIndex = 19;
			this.lnkMoveToEnd.TabStop = true;
			this.lnkMoveToEnd.Text = "移到结尾";
			this.lnkMoveToEnd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToEnd_LinkClicked);
			// 
			// lnkZoomIn
			// 
			this.lnkZoomIn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lnkZoomIn.AutoSize = true;
			this.lnkZoomIn.BackColor = System.Drawing.Color.Transparent;
			this.lnkZoomIn.Location = new System.Drawing.Point(448, 163);
			this.lnkZoomIn.Name = "lnkZoomIn";
			this.lnkZoomIn.Size = new System.Drawing.Size(42, 17);
			this.lnkZoomIn.TabIndex = 14;
			this.lnkZoomIn.TabStop = true;
			this.lnkZoomIn.Text = "放大镜";
			this.lnkZoomIn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkZoomIn_LinkClicked);
			// 
			// lnkPrint
			// 
			this.lnkPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lnkPrint.AutoSize = true;
			this.lnkPrint.BackColor = System.Drawing.Color.Transparent;
			this.lnkPrint.Location = new System.Drawing.Point(496, 163);
			this.lnkPrint.Name = "lnkPrint";
			this.lnkPrint.Size = new System.Drawing.Size(29, 17);
			this.lnkPrint.TabIndex = 15;
			this.lnkPrint.TabStop = true;
			this.lnkPrint.Text = "打印";
			this.lnkPrint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrint_LinkClicked);
			// 
			// lnkSave
			// 
			this.lnkSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lnkSave.AutoSize = true;
			this.lnkSave.BackColor = System.Drawing.Color.Transparent;
			this.lnkSave.Location = new System.Drawing.Point(536, 163);
			this.lnkSave.Name = "lnkSave";
			this.lnkSave.Size = new System.Drawing.Size(29, 17);
			this.lnkSave.TabIndex = 16;
			this.lnkSave.TabStop = true;
			this.lnkSave.Text = "保存";
			this.lnkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSave_LinkClicked);
			// 
			// lnkSetBold
			// 
			this.lnkSetBold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkSetBold.AutoSize = true;
			this.lnkSetBold.BackColor = System.Drawing.Color.Transparent;
			this.lnkSetBold.Location = new System.Drawing.Point(304, 16);
			this.lnkSetBold.Name = "lnkSetBold";
			this.lnkSetBold.Size = new System.Drawing.Size(29, 17);
			this.lnkSetBold.TabIndex = 10;
			this.lnkSetBold.TabStop = true;
			this.lnkSetBold.Text = "粗体";
			this.lnkSetBold.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSetBold_LinkClicked);
			// 
			// lnkItalic
			// 
			this.lnkItalic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkItalic.AutoSize = true;
			this.lnkItalic.BackColor = System.Drawing.Color.Transparent;
			this.lnkItalic.Location = new System.Drawing.Point(344, 16);
			this.lnkItalic.Name = "lnkItalic";
			this.lnkItalic.Size = new System.Drawing.Size(29, 17);
			this.lnkItalic.TabIndex = 9;
			this.lnkItalic.TabStop = true;
			this.lnkItalic.Text = "斜体";
			this.lnkItalic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkItalic_LinkClicked);
			// 
			// lnkFontSizeUp
			// 
			this.lnkFontSizeUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkFontSizeUp.AutoSize = true;
			this.lnkFontSizeUp.BackColor = System.Drawing.Color.Transparent;
			this.lnkFontSizeUp.Location = new System.Drawing.Point(384, 16);
			this.lnkFontSizeUp.Name = "lnkFontSizeUp";
			this.lnkFontSizeUp.Size = new System.Drawing.Size(54, 17);
			this.lnkFontSizeUp.TabIndex = 11;
			this.lnkFontSizeUp.TabStop = true;
			this.lnkFontSizeUp.Text = "增大字体";
			this.lnkFontSizeUp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeUp_LinkClicked);
			// 
			// lnkFontSizeDown
			// 
			this.lnkFontSizeDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkFontSizeDown.AutoSize = true;
			this.lnkFontSizeDown.BackColor = System.Drawing.Color.Transparent;
			this.lnkFontSizeDown.Location = new System.Drawing.Point(448, 16);
			this.lnkFontSizeDown.Name = "lnkFontSizeDown";
			this.lnkFontSizeDown.Size = new System.Drawing.Size(54, 17);
			this.lnkFontSizeDown.TabIndex = 13;
			this.lnkFontSizeDown.TabStop = true;
			this.lnkFontSizeDown.Text = "减小字体";
			this.lnkFontSizeDown.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeDown_LinkClicked);
			// 
			// lnkSelectFont
			// 
			this.lnkSelectFont.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkSelectFont.AutoSize = true;
			this.lnkSelectFont.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectFont.Location = new System.Drawing.Point(512, 16);
			this.lnkSelectFont.Name = "lnkSelectFont";
			this.lnkSelectFont.Size = new System.Drawing.Size(54, 17);
			this.lnkSelectFont.TabIndex = 12;
			this.lnkSelectFont.TabStop = true;
			this.lnkSelectFont.Text = "设置字体";
			this.lnkSelectFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectFont_LinkClicked);
			// 
			// lnkCut
			// 
			this.lnkCut.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkCut.AutoSize = true;
			this.lnkCut.BackColor = System.Drawing.Color.Transparent;
			this.lnkCut.Location = new System.Drawing.Point(352, 40);
			this.lnkCut.Name = "lnkCut";
			this.lnkCut.Size = new System.Drawing.Size(29, 17);
			this.lnkCut.TabIndex = 5;
			this.lnkCut.TabStop = true;
			this.lnkCut.Text = "剪切";
			this.lnkCut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCut_LinkClicked);
			// 
			// lnkCopy
			// 
			this.lnkCopy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkCopy.AutoSize = true;
			this.lnkCopy.BackColor = System.Drawing.Color.Transparent;
			this.lnkCopy.Location = new System.Drawing.Point(392, 40);
			this.lnkCopy.Name = "lnkCopy";
			this.lnkCopy.Size = new System.Drawing.Size(29, 17);
			this.lnkCopy.TabIndex = 4;
			this.lnkCopy.TabStop = true;
			this.lnkCopy.Text = "复制";
			this.lnkCopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCopy_LinkClicked);
			// 
			// lnkPaste
			// 
			this.lnkPaste.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkPaste.AutoSize = true;
			this.lnkPaste.BackColor = System.Drawing.Color.Transparent;
			this.lnkPaste.Location = new System.Drawing.Point(432, 40);
			this.lnkPaste.Name = "lnkPaste";
			this.lnkPaste.Size = new System.Drawing.Size(29, 17);
			this.lnkPaste.TabIndex = 6;
			this.lnkPaste.TabStop = true;
			this.lnkPaste.Text = "粘贴";
			this.lnkPaste.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPaste_LinkClicked);
			// 
			// lnkSelectAll
			// 
			this.lnkSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkSelectAll.AutoSize = true;
			this.lnkSelectAll.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectAll.Location = new System.Drawing.Point(472, 40);
			this.lnkSelectAll.Name = "lnkSelectAll";
			this.lnkSelectAll.Size = new System.Drawing.Size(29, 17);
			this.lnkSelectAll.TabIndex = 8;
			this.lnkSelectAll.TabStop = true;
			this.lnkSelectAll.Text = "全选";
			this.lnkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
			// 
			// lnkFind
			// 
			this.lnkFind.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lnkFind.AutoSize = true;
			this.lnkFind.BackColor = System.Drawing.Color.Transparent;
			this.lnkFind.Location = new System.Drawing.Point(512, 40);
			this.lnkFind.Name = "lnkFind";
			this.lnkFind.Size = new System.Drawing.Size(54, 17);
			this.lnkFind.TabIndex = 7;
			this.lnkFind.TabStop = true;
			this.lnkFind.Text = "查找替换";
			this.lnkFind.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFind_LinkClicked);
			// 
			// btnAddFile
			// 
			this.btnAddFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnAddFile.BackColor = System.Drawing.Color.Transparent;
			this.btnAddFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddFile.Location = new System.Drawing.Point(496, 208);
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.Size = new System.Drawing.Size(80, 24);
			this.btnAddFile.TabIndex = 3;
			this.btnAddFile.Text = "添加文件";
			this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
			// 
			// lstFiles
			// 
			this.lstFiles.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lstFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstFiles.ItemHeight = 16;
			this.lstFiles.Location = new System.Drawing.Point(24, 208);
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(448, 110);
			this.lstFiles.TabIndex = 2;
			this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(24, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 17);
			this.label1.TabIndex = 1;
			this.label1.Text = "说明：";
			// 
			// btnDeleteFile
			// 
			this.btnDeleteFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnDeleteFile.BackColor = System.Drawing.Color.Transparent;
			this.btnDeleteFile.Enabled = false;
			this.btnDeleteFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDeleteFile.Location = new System.Drawing.Point(496, 252);
			this.btnDeleteFile.Name = "btnDeleteFile";
			this.btnDeleteFile.Size = new System.Drawing.Size(80, 24);
			this.btnDeleteFile.TabIndex = 3;
			this.btnDeleteFile.Text = "删除文件";
			this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
			// 
			// btnExportFile
			// 
			this.btnExportFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnExportFile.BackColor = System.Drawing.Color.Transparent;
			this.btnExportFile.Enabled = false;
			this.btnExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExportFile.Location = new System.Drawing.Point(496, 296);
			this.btnExportFile.Name = "btnExportFile";
			this.btnExportFile.Size = new System.Drawing.Size(80, 24);
			this.btnExportFile.TabIndex = 3;
			this.btnExportFile.Text = "导出文件";
			this.btnExportFile.Click += new System.EventHandler(this.btnExportFile_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(24, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 17);
			this.label2.TabIndex = 1;
			this.label2.Text = "文件清单：";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "*.*|*.*";
			this.openFileDialog1.Multiselect = true;
			this.openFileDialog1.RestoreDirectory = true;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "*.*|*.*";
			this.saveFileDialog1.RestoreDirectory = true;
			// 
			// frmFolder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(632, 358);
			this.Controls.Add(this.pnlFolder);
			this.Name = "frmFolder";
			this.Text = "frmFolder";
			this.pnlFolder.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// InitializeComponent runs before the fields are set. FileSaver reads foldersaver.dbObj,
		/// so foldersaver must not be null.
		/// </summary>
		public frmFolder(DataAccessLayer.FolderAccessObj foldersaver)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			FolderSaver=foldersaver;
			FileSaver=new DataAccessLayer.AttachFileAccessObj(FolderSaver.dbObj);
		}
		/// <summary>
		/// The setter flushes the old folder before replacing it; otherwise its unsaved edits would
		/// be dropped. _Folder is assigned before ShowObjInForm so that any TextChanged raised
		/// while loading writes into the new folder, not the old one. The value must be non-null
		/// because ShowObjInForm dereferences it.
		/// </summary>
		public DataAccessLayer.Folder FolderObject
		{
			get{return _Folder;}
			set
			{
				if( _Folder!=null)
					UpdateDB();
				_Folder=value;
				ShowObjInForm();
			}
		}

		/// <summary>
		/// Resets only the controls and leaves _Folder and the database untouched. Delete and
		/// export are disabled because the emptied list has no selection.
		/// </summary>
		public void ClearInput()
		{
			this.txtComment.Text ="";
			this.lstFiles.Items.Clear();
			this.btnAddFile.Enabled =true;
			this.btnDeleteFile.Enabled=false; 
			this.btnExportFile.Enabled =false;
		}
		/// <summary>
		/// Stores both the plain text and the RTF of the editor. It is called from TextChanged and
		/// explicitly after each formatting link, because a format change alone is not handled
		/// through TextChanged here.
		/// </summary>
		private void UpdateObj()
		{
			this._Folder.Text =this.txtComment.Text ;
			this._Folder.RTFText =this.txtComment.Rtf ;
		}
		/// <summary>
		/// Does nothing without a folder or when HasChanged is false. Clearing the flag after the
		/// write means the repeated triggers (leave, visibility change, save link) do not rewrite
		/// an unchanged folder.
		/// </summary>
		public void UpdateDB()
		{
			if(_Folder==null)
				return;
			if(_Folder.HasChanged  )
			{
				FolderSaver.UpdateDBRow (_Folder,true);
				_Folder.HasChanged=false;
			}
		}
		/// <summary>
		/// Stored RTF takes priority. RTF that is empty or whitespace falls back to the plain Text.
		/// </summary>
		private void ShowObjInForm()
		{
			if(this._Folder.RTFText.Trim ()==string.Empty )
                this.txtComment.Text =_Folder.Text ;
			else
				this.txtComment.Rtf =this._Folder.RTFText ;
			lstFiles.Clear ();
			DataAccessLayer.Attachment at;
			// Each list item carries the attachment's FileID as its tag, added in AttachFiles
			// order; DeleteFile and ExportFile rely on that order.
			for(int n=0;n<this._Folder.AttachFiles.Count;n++)
			{
				at=_Folder.AttachFiles[n] as DataAccessLayer.Attachment;
				lstFiles.Add(at.FileName,at.FileID);
			}
		}
		private void AddFile()
		{
			if(openFileDialog1.ShowDialog ()==DialogResult.OK )
			{
				string filename=openFileDialog1.FileName ;
				if(filename.Trim ()==string.Empty )
					return;
				try
				{
					this.Cursor =Cursors.WaitCursor ;
					DataAccessLayer.Attachment at;
					// FileNames covers every file picked in the multi-select dialog. Each file is
					// stored by FolderSaver first, then appended to both the list and AttachFiles.
					// If one fails, files already added stay added, and HasChanged and the button
					// states are skipped.
					foreach(string fn in openFileDialog1.FileNames)
					{
						at=FolderSaver.AddFile(_Folder,fn);
						lstFiles.Add(at.FileName,at.FileID);
						_Folder.AttachFiles.Add(at);
					}
					_Folder.HasChanged=true;
					this.btnDeleteFile.Enabled =true;
					this.btnExportFile.Enabled =true;
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message,"提示信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				finally
				{
					this.Cursor =Cursors.Default ;
				}
			}
		}

		private void DeleteFile()
		{
			if(lstFiles.SelectedIndex==-1)
			{
				MessageBox.Show("请先选择一个文件！","提示信息",MessageBoxButtons.OK ,MessageBoxIcon.Information );
				return;
			}
			// The tag is the FileID stored by ShowObjInForm or AddFile.
			int fileid=(int)lstFiles.GetItemTag (lstFiles.SelectedIndex);
			try
			{
				// The database row is removed first, so a failure leaves the list and AttachFiles
				// unchanged.
				FolderSaver.DeleteFile (this._Folder.FolderID ,fileid);
				// This uses SelectedIndex before lstFiles.RemoveAt, since removing the list item
				// can shift or clear the selection.
				_Folder.AttachFiles.RemoveAt (lstFiles.SelectedIndex);
				_Folder.HasChanged=true;
				lstFiles.RemoveAt (lstFiles.SelectedIndex);
				lstFiles.SelectedIndex=-1;
				this.btnDeleteFile.Enabled =false;
				this.btnExportFile.Enabled =false;
				
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,"错误提示",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void ExportFile()
		{
			if(lstFiles.SelectedIndex==-1)
			{
				MessageBox.Show("请先选择一个文件！","提示信息",MessageBoxButtons.OK ,MessageBoxIcon.Information );
				return;
			}
			// The dialog is pre-filled with just the name part of the list text; for example,
			// "D:\docs\a.txt" becomes "a.txt".
			this.saveFileDialog1.FileName=Path.GetFileName(this.lstFiles.SelectedItem.ToString ());
			if(saveFileDialog1.ShowDialog ()==DialogResult.OK )
			{
				string realfilename=saveFileDialog1.FileName ;
				try
				{
					this.Cursor =Cursors.WaitCursor ;
	                // The attachment is found by the list index, which matches AttachFiles because
	                // both are filled in the same order.
	                FolderSaver.SaveAttachFileToDisk(_Folder.AttachFiles[lstFiles.SelectedIndex] as Attachment ,realfilename);
					MessageBox.Show("文件已经成功导出到："+realfilename,"提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information );
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message,"出错信息",MessageBoxButtons.OK ,MessageBoxIcon.Error );
				}
				finally
				{
					this.Cursor =Cursors.Default ;
				}
			}
		}
		private void SetBold()
		{
			Font curT=txtComment.SelectionFont ;
			// SelectionFont is null when the selection spans more than one font, so nothing is
			// toggled then.
			if(curT==null)
				return;
			// This toggles one style bit and keeps the others. For example, Bold|Italic & ~Bold
			// gives Italic.
			if(!curT.Bold)
				curT=new Font (curT,curT.Style |FontStyle.Bold );
			else
				curT=new Font (curT,curT.Style & ~FontStyle.Bold );
			txtComment.SelectionFont =curT;
		}
		private void SetItalic()
		{
			Font curT=txtComment.SelectionFont ;
			if(curT==null)
				return;
			if(!curT.Italic)
				curT=new Font (curT,curT.Style |FontStyle.Italic );
			else
				curT=new Font (curT,curT.Style & ~FontStyle.Italic );
			txtComment.SelectionFont =curT;
		}
		private void SetFontSize(bool IsUp)
		{
			if(txtComment.SelectionFont ==null)
				return;
			float size=txtComment.SelectionFont.Size ;
			if(IsUp)
                size=size+1;
			else
			{
				// Shrinking stops once the size is 1 or less: 10 becomes 9, but 1 stays 1.
				if(size>1)
					size=size-1;
			}
			// The font is rebuilt from its name, new size and style, in points.
			Font t=new Font (txtComment.SelectionFont.Name ,size,txtComment.SelectionFont.Style ,GraphicsUnit.Point  ); 
			txtComment.SelectionFont =t;
		}
		private void btnAddFile_Click(object sender, System.EventArgs e)
		{
			AddFile();
		}

		/// <summary>
		/// Delete and export are enabled only while a file is selected.
		/// </summary>
		private void lstFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lstFiles.SelectedIndex!=-1)
			{
				this.btnDeleteFile.Enabled =true;
				this.btnExportFile.Enabled =true;
			}
			else
			{
				this.btnDeleteFile.Enabled =false;
				this.btnExportFile.Enabled =false;
			}
		}

		private void btnDeleteFile_Click(object sender, System.EventArgs e)
		{
            DeleteFile();
		}

		private void btnExportFile_Click(object sender, System.EventArgs e)
		{
            ExportFile();
		}

		/// <summary>
		/// Moving focus out of the editor, for example to a button, writes any pending changes.
		/// </summary>
		private void txtComment_Leave(object sender, System.EventArgs e)
		{
			UpdateDB();
		}

		private void txtComment_TextChanged(object sender, System.EventArgs e)
		{
            UpdateObj();
		}

		/// <summary>
		/// Hiding or showing the panel also saves, so switching away from this view keeps edits.
		/// </summary>
		private void groupBox1_VisibleChanged(object sender, System.EventArgs e)
		{
			UpdateDB();
		}

        /// <summary>
        /// SetBold, SetItalic, SetFontSize and the font dialog change only formatting, so UpdateObj
        /// follows each one to capture the new RTF.
        /// </summary>
        private void lnkSetBold_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			SetBold();
			UpdateObj();
		}

		private void lnkItalic_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			SetItalic();
			UpdateObj();
		}

		private void lnkFontSizeUp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			SetFontSize(true);
			UpdateObj();
		}

		private void lnkFontSizeDown_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			SetFontSize(false);
			UpdateObj();
		}

		private void lnkSelectFont_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.SetSelectionFontFromFontDialog();
			UpdateObj();
		}

		private void lnkClearFormat_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.ClearFormat();
		}

		private void lnkMoveToBegin_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.MoveToBegin();
			this.txtComment.Focus();
		}

		private void lnkMoveToEnd_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.MoveToEnd();
			this.txtComment.Focus();
		}

		private void lnkZoomIn_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            this.txtComment.ZoomIn();
		}

		private void lnkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.Print();
		}

		/// <summary>
		/// The message appears even when UpdateDB wrote nothing because HasChanged was false.
		/// </summary>
		private void lnkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			UpdateDB();
			MessageBox.Show("数据已经被保存！","提示信息",MessageBoxButtons.OK ,MessageBoxIcon.Information );
			this.txtComment.Focus();
		}

		/// <summary>
		/// Clicking a link can take focus from the editor, so the edit links hand it back.
		/// </summary>
		private void lnkCut_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.Cut();
			this.txtComment.Focus();
		}

		private void lnkCopy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.Copy();
			this.txtComment.Focus();
		}

		private void lnkPaste_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.Paste();
			this.txtComment.Focus();
		}

		private void lnkSelectAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.SelectAll();
		}

		private void lnkFind_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtComment.FindAndReplace();
		}	
	}
}
