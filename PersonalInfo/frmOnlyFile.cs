/*
 * Edits one OnlyFile record in a Windows form: a rich-text description plus at most one attached
 * file. Assigning OnlyFileObject first writes the previous record through UpdateDB, then loads the
 * new one into the controls with ShowObjInForm. UpdateObj copies the text box's RTF and plain text
 * into the record after each text change or formatting action, and UpdateDB writes the record when
 * the box loses focus or the save link is clicked. The attachment follows an open, save, delete or
 * export cycle through AttachFileAccessObj and OnlyFileAccessObj. The enabled state of the four
 * buttons shows which step is currently allowed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DataAccessLayer;

namespace PersonalInfo
{
	public class frmOnlyFile : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Panel pnlOnlyFile;
		private PublicUIComponent.SuperRichTextBox txtFileDetail;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnSaveFile;
		private System.Windows.Forms.Button btnDeleteFile;
		private System.Windows.Forms.Button btnExportFile;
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
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Attachment built by SaveFile. It is reset to null when a new path is picked or the
		/// attachment is deleted.
		/// </summary>
		private DataAccessLayer.Attachment FileObj = null;
		/// <summary>
		/// Built by the parameterised constructor from OnlyFileSaver.dbObj, so attachments and
		/// records use the same database object.
		/// </summary>
		private DataAccessLayer.AttachFileAccessObj FileSaver;
		
		private DataAccessLayer.OnlyFileAccessObj OnlyFileSaver;
        /// <summary>
        /// Record being edited; null until OnlyFileObject is assigned.
        /// </summary>
        private DataAccessLayer.OnlyFile _OnlyFile = null;

		/// <summary>
		/// Leaves OnlyFileSaver and FileSaver null; only the other constructor sets up the data
		/// access objects.
		/// </summary>
		public frmOnlyFile()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmOnlyFile));
			this.pnlOnlyFile = new System.Windows.Forms.Panel();
			this.lnkClearFormat = new System.Windows.Forms.LinkLabel();
			this.lnkMoveToBegin = new System.Windows.Forms.LinkLabel();
			this.lnkMoveToEnd = new System.Windows.Forms.LinkLabel();
			this.lnkZoomIn = new System.Windows.Forms.LinkLabel();
			this.lnkPrint = new System.Windows.Forms.LinkLabel();
			this.lnkSetBold = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSaveFile = new System.Windows.Forms.Button();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnDeleteFile = new System.Windows.Forms.Button();
			this.btnExportFile = new System.Windows.Forms.Button();
			this.btnOpen = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtFileDetail = new PublicUIComponent.SuperRichTextBox();
			this.lnkItalic = new System.Windows.Forms.LinkLabel();
			this.lnkFontSizeUp = new System.Windows.Forms.LinkLabel();
			this.lnkFontSizeDown = new System.Windows.Forms.LinkLabel();
			this.lnkSelectFont = new System.Windows.Forms.LinkLabel();
			this.lnkCut = new System.Windows.Forms.LinkLabel();
			this.lnkCopy = new System.Windows.Forms.LinkLabel();
			this.lnkPaste = new System.Windows.Forms.LinkLabel();
			this.lnkSelectAll = new System.Windows.Forms.LinkLabel();
			this.lnkFind = new System.Windows.Forms.LinkLabel();
			this.lnkSave = new System.Windows.Forms.LinkLabel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.pnlOnlyFile.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlOnlyFile
			// 
			this.pnlOnlyFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlOnlyFile.BackgroundImage")));
			this.pnlOnlyFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlOnlyFile.Controls.Add(this.lnkClearFormat);
			this.pnlOnlyFile.Controls.Add(this.lnkMoveToBegin);
			this.pnlOnlyFile.Controls.Add(this.lnkMoveToEnd);
			this.pnlOnlyFile.Controls.Add(this.lnkZoomIn);
			this.pnlOnlyFile.Controls.Add(this.lnkPrint);
			this.pnlOnlyFile.Controls.Add(this.lnkSetBold);
			this.pnlOnlyFile.Controls.Add(this.groupBox1);
			this.pnlOnlyFile.Controls.Add(this.label1);
			this.pnlOnlyFile.Controls.Add(this.txtFileDetail);
			this.pnlOnlyFile.Controls.Add(this.lnkItalic);
			this.pnlOnlyFile.Controls.Add(this.lnkFontSizeUp);
			this.pnlOnlyFile.Controls.Add(this.lnkFontSizeDown);
			this.pnlOnlyFile.Controls.Add(this.lnkSelectFont);
			this.pnlOnlyFile.Controls.Add(this.lnkCut);
			this.pnlOnlyFile.Controls.Add(this.lnkCopy);
			this.pnlOnlyFile.Controls.Add(this.lnkPaste);
			this.pnlOnlyFile.Controls.Add(this.lnkSelectAll);
			this.pnlOnlyFile.Controls.Add(this.lnkFind);
			this.pnlOnlyFile.Controls.Add(this.lnkSave);
			this.pnlOnlyFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlOnlyFile.Location = new System.Drawing.Point(0, 0);
			this.pnlOnlyFile.Name = "pnlOnlyFile";
			this.pnlOnlyFile.Size = new System.Drawing.Size(560, 325);
			this.pnlOnlyFile.TabIndex = 0;
			// 
			// lnkClearFormat
			// 
			this.lnkClearFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkClearFormat.AutoSize = true;
			this.lnkClearFormat.BackColor = System.Drawing.Color.Transparent;
			this.lnkClearFormat.Location = new System.Drawing.Point(232, 160);
			this.lnkClearFormat.Name = "lnkClearFormat";
			this.lnkClearFormat.Size = new System.Drawing.Size(54, 17);
			this.lnkClearFormat.TabIndex = 7;
			this.lnkClearFormat.TabStop = true;
			this.lnkClearFormat.Text = "清除格式";
			this.lnkClearFormat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearFormat_LinkClicked);
			// 
			// lnkMoveToBegin
			// 
			this.lnkMoveToBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMoveToBegin.AutoSize = true;
			this.lnkMoveToBegin.BackColor = System.Drawing.Color.Transparent;
			this.lnkMoveToBegin.Location = new System.Drawing.Point(296, 160);
			this.lnkMoveToBegin.Name = "lnkMoveToBegin";
			this.lnkMoveToBegin.Size = new System.Drawing.Size(54, 17);
			this.lnkMoveToBegin.TabIndex = 8;
			this.lnkMoveToBegin.TabStop = true;
			this.lnkMoveToBegin.Text = "移到开头";
			this.lnkMoveToBegin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToBegin_LinkClicked);
			// 
			// lnkMoveToEnd
			// 
			this.lnkMoveToEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMoveToEnd.AutoSize = true;
			this.lnkMoveToEnd.BackColor = System.Drawing.Color.Transparent;
			this.lnkMoveToEnd.Location = new System.Drawing.Point(360, 160);
			this.lnkMoveToEnd.Name = "lnkMoveToEnd";
			this.lnkMoveToEnd.Size = new System.Drawing.Size(54, 17);
			this.lnkMoveToEnd.TabIndex = 6;
			this.lnkMoveToEnd.TabStop = true;
			this.lnkMoveToEnd.Text = "移到结尾";
			this.lnkMoveToEnd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToEnd_LinkClicked);
			// 
			// lnkZoomIn
			// 
			this.lnkZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkZoomIn.AutoSize = true;
			this.lnkZoomIn.BackColor = System.Drawing.Color.Transparent;
			this.lnkZoomIn.Location = new System.Drawing.Point(424, 160);
			this.lnkZoomIn.Name = "lnkZoomIn";
			this.lnkZoomIn.Size = new System.Drawing.Size(42, 17);
			this.lnkZoomIn.TabIndex = 4;
			this.lnkZoomIn.TabStop = true;
			this.lnkZoomIn.Text = "放大镜";
			this.lnkZoomIn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkZoomIn_LinkClicked);
			// 
			// lnkPrint
			// 
			this.lnkPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkPrint.AutoSize = true;
			this.lnkPrint.BackColor = System.Drawing.Color.Transparent;
			this.lnkPrint.Location = new System.Drawing.Point(472, 160);
			this.lnkPrint.Name = "lnkPrint";
			this.lnkPrint.Size = new System.Drawing.Size(29, 17);
			this.lnkPrint.TabIndex = 5;
			this.lnkPrint.TabStop = true;
			this.lnkPrint.Text = "打印";
			this.lnkPrint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrint_LinkClicked);
			// 
			// lnkSetBold
			// 
			this.lnkSetBold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSetBold.AutoSize = true;
			this.lnkSetBold.BackColor = System.Drawing.Color.Transparent;
			this.lnkSetBold.Location = new System.Drawing.Point(280, 8);
			this.lnkSetBold.Name = "lnkSetBold";
			this.lnkSetBold.Size = new System.Drawing.Size(29, 17);
			this.lnkSetBold.TabIndex = 3;
			this.lnkSetBold.TabStop = true;
			this.lnkSetBold.Text = "粗体";
			this.lnkSetBold.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSetBold_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.btnSaveFile);
			this.groupBox1.Controls.Add(this.txtFile);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.btnDeleteFile);
			this.groupBox1.Controls.Add(this.btnExportFile);
			this.groupBox1.Controls.Add(this.btnOpen);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(24, 192);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(520, 120);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "文件管理";
			// 
			// btnSaveFile
			// 
			this.btnSaveFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSaveFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSaveFile.Location = new System.Drawing.Point(224, 72);
			this.btnSaveFile.Name = "btnSaveFile";
			this.btnSaveFile.Size = new System.Drawing.Size(80, 24);
			this.btnSaveFile.TabIndex = 3;
			this.btnSaveFile.Text = "保存";
			this.btnSaveFile.Click += new System.EventHandler(this.btnSaveFile_Click);
			// 
			// txtFile
			// 
			this.txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFile.BackColor = System.Drawing.Color.White;
			this.txtFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFile.Location = new System.Drawing.Point(64, 40);
			this.txtFile.Name = "txtFile";
			this.txtFile.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(392, 21);
			this.txtFile.TabIndex = 2;
			this.txtFile.Text = "";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 17);
			this.label2.TabIndex = 1;
			this.label2.Text = "文件名:";
			// 
			// btnDeleteFile
			// 
			this.btnDeleteFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDeleteFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDeleteFile.Location = new System.Drawing.Point(320, 72);
			this.btnDeleteFile.Name = "btnDeleteFile";
			this.btnDeleteFile.Size = new System.Drawing.Size(80, 24);
			this.btnDeleteFile.TabIndex = 3;
			this.btnDeleteFile.Text = "删除";
			this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
			// 
			// btnExportFile
			// 
			this.btnExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExportFile.Location = new System.Drawing.Point(416, 72);
			this.btnExportFile.Name = "btnExportFile";
			this.btnExportFile.Size = new System.Drawing.Size(80, 24);
			this.btnExportFile.TabIndex = 3;
			this.btnExportFile.Text = "导出";
			this.btnExportFile.Click += new System.EventHandler(this.btnExportFile_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOpen.Location = new System.Drawing.Point(464, 38);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(32, 24);
			this.btnOpen.TabIndex = 3;
			this.btnOpen.Text = "…";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(24, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 17);
			this.label1.TabIndex = 1;
			this.label1.Text = "文件说明:";
			// 
			// txtFileDetail
			// 
			this.txtFileDetail.AcceptsTab = true;
			this.txtFileDetail.AllowDrop = true;
			this.txtFileDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFileDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFileDetail.HideSelection = false;
			this.txtFileDetail.Location = new System.Drawing.Point(24, 56);
			this.txtFileDetail.Name = "txtFileDetail";
			this.txtFileDetail.ShowContextMenu = false;
			this.txtFileDetail.Size = new System.Drawing.Size(520, 96);
			this.txtFileDetail.TabIndex = 0;
			this.txtFileDetail.Text = "";
			this.txtFileDetail.TextChanged += new System.EventHandler(this.txtFileDetail_TextChanged);
			this.txtFileDetail.Leave += new System.EventHandler(this.txtFileDetail_Leave);
			// 
			// lnkItalic
			// 
			this.lnkItalic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkItalic.AutoSize = true;
			this.lnkItalic.BackColor = System.Drawing.Color.Transparent;
			this.lnkItalic.Location = new System.Drawing.Point(320, 8);
			this.lnkItalic.Name = "lnkItalic";
			this.lnkItalic.Size = new System.Drawing.Size(29, 17);
			this.lnkItalic.TabIndex = 3;
			this.lnkItalic.TabStop = true;
			this.lnkItalic.Text = "斜体";
			this.lnkItalic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkItalic_LinkClicked);
			// 
			// lnkFontSizeUp
			// 
			this.lnkFontSizeUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFontSizeUp.AutoSize = true;
			this.lnkFontSizeUp.BackColor = System.Drawing.Color.Transparent;
			this.lnkFontSizeUp.Location = new System.Drawing.Point(360, 8);
			this.lnkFontSizeUp.Name = "lnkFontSizeUp";
			this.lnkFontSizeUp.Size = new System.Drawing.Size(54, 17);
			this.lnkFontSizeUp.TabIndex = 3;
			this.lnkFontSizeUp.TabStop = true;
			this.lnkFontSizeUp.Text = "增大字体";
			this.lnkFontSizeUp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeUp_LinkClicked);
			// 
			// lnkFontSizeDown
			// 
			this.lnkFontSizeDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFontSizeDown.AutoSize = true;
			this.lnkFontSizeDown.BackColor = System.Drawing.Color.Transparent;
			this.lnkFontSizeDown.Location = new System.Drawing.Point(424, 8);
			this.lnkFontSizeDown.Name = "lnkFontSizeDown";
			this.lnkFontSizeDown.Size = new System.Drawing.Size(54, 17);
			this.lnkFontSizeDown.TabIndex = 3;
			this.lnkFontSizeDown.TabStop = true;
			this.lnkFontSizeDown.Text = "减小字体";
			this.lnkFontSizeDown.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeDown_LinkClicked);
			// 
			// lnkSelectFont
			// 
			this.lnkSelectFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSelectFont.AutoSize = true;
			this.lnkSelectFont.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectFont.Location = new System.Drawing.Point(488, 8);
			this.lnkSelectFont.Name = "lnkSelectFont";
			this.lnkSelectFont.Size = new System.Drawing.Size(54, 17);
			this.lnkSelectFont.TabIndex = 3;
			this.lnkSelectFont.TabStop = true;
			this.lnkSelectFont.Text = "设置字体";
			this.lnkSelectFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectFont_LinkClicked);
			// 
			// lnkCut
			// 
			this.lnkCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkCut.AutoSize = true;
			this.lnkCut.BackColor = System.Drawing.Color.Transparent;
			this.lnkCut.Location = new System.Drawing.Point(320, 32);
			this.lnkCut.Name = "lnkCut";
			this.lnkCut.Size = new System.Drawing.Size(29, 17);
			this.lnkCut.TabIndex = 3;
			this.lnkCut.TabStop = true;
			this.lnkCut.Text = "剪切";
			this.lnkCut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCut_LinkClicked);
			// 
			// lnkCopy
			// 
			this.lnkCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkCopy.AutoSize = true;
			this.lnkCopy.BackColor = System.Drawing.Color.Transparent;
			this.lnkCopy.Location = new System.Drawing.Point(360, 32);
			this.lnkCopy.Name = "lnkCopy";
			this.lnkCopy.Size = new System.Drawing.Size(29, 17);
			this.lnkCopy.TabIndex = 3;
			this.lnkCopy.TabStop = true;
			this.lnkCopy.Text = "复制";
			this.lnkCopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCopy_LinkClicked);
			// 
			// lnkPaste
			// 
			this.lnkPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkPaste.AutoSize = true;
			this.lnkPaste.BackColor = System.Drawing.Color.Transparent;
			this.lnkPaste.Location = new System.Drawing.Point(400, 32);
			this.lnkPaste.Name = "lnkPaste";
			this.lnkPaste.Size = new System.Drawing.Size(29, 17);
			this.lnkPaste.TabIndex = 3;
			this.lnkPaste.TabStop = true;
			this.lnkPaste.Text = "粘贴";
			this.lnkPaste.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPaste_LinkClicked);
			// 
			// lnkSelectAll
			// 
			this.lnkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSelectAll.AutoSize = true;
			this.lnkSelectAll.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectAll.Location = new System.Drawing.Point(440, 32);
			this.lnkSelectAll.Name = "lnkSelectAll";
			this.lnkSelectAll.Size = new System.Drawing.Size(29, 17);
			this.lnkSelectAll.TabIndex = 3;
			this.lnkSelectAll.TabStop = true;
			this.lnkSelectAll.Text = "全选";
			this.lnkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
			// 
			// lnkFind
			// 
			this.lnkFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFind.AutoSize = true;
			this.lnkFind.BackColor = System.Drawing.Color.Transparent;
			this.lnkFind.Location = new System.Drawing.Point(488, 32);
			this.lnkFind.Name = "lnkFind";
			this.lnkFind.Size = new System.Drawing.Size(54, 17);
			this.lnkFind.TabIndex = 3;
			this.lnkFind.TabStop = true;
			this.lnkFind.Text = "查找替换";
			this.lnkFind.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFind_LinkClicked);
			// 
			// lnkSave
			// 
			this.lnkSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSave.AutoSize = true;
			this.lnkSave.BackColor = System.Drawing.Color.Transparent;
			this.lnkSave.Location = new System.Drawing.Point(512, 160);
			this.lnkSave.Name = "lnkSave";
			this.lnkSave.Size = new System.Drawing.Size(29, 17);
			this.lnkSave.TabIndex = 5;
			this.lnkSave.TabStop = true;
			this.lnkSave.Text = "保存";
			this.lnkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSave_LinkClicked);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.RestoreDirectory = true;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "*.*|*.*";
			this.saveFileDialog1.RestoreDirectory = true;
			// 
			// frmOnlyFile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(560, 325);
			this.Controls.Add(this.pnlOnlyFile);
			this.Name = "frmOnlyFile";
			this.Text = "frmOnlyFile";
			this.pnlOnlyFile.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

        public frmOnlyFile(DataAccessLayer.OnlyFileAccessObj onlyFileSaver)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            OnlyFileSaver = onlyFileSaver;
            FileSaver = new DataAccessLayer.AttachFileAccessObj(OnlyFileSaver.dbObj);
        }
        public DataAccessLayer.OnlyFile OnlyFileObject
        {
            // The outgoing record is written before the field is replaced, so unsaved edits to it
            // are not lost when switching records.
            set
            {
                if (_OnlyFile != null)
                {
                    UpdateDB();
                }
                _OnlyFile = value;
                ShowObjInForm();
            }

            get
            {
                return _OnlyFile;
            }
        }
        /// <summary>
        /// Resets the controls to the no-attachment state without touching _OnlyFile.
        /// </summary>
        public void ClearInput()
        {
            txtFileDetail.Text = "";
            txtFile.Text = "";
            btnSaveFile.Enabled = false;
            btnOpen.Enabled = true;
            btnDeleteFile.Enabled = false;
            btnExportFile.Enabled = false;
        }

        /// <summary>
        /// Keeps both forms of the description: RTFText with formatting and Text as plain text.
        /// </summary>
        private void UpdateObj()
        {
            _OnlyFile.RTFText = txtFileDetail.Rtf;
            _OnlyFile.Text = txtFileDetail.Text;
        }
        /// <summary>
        /// With no attachment only Open is enabled; with one, Delete and Export are enabled and
        /// Open is disabled, so a record never gets a second attachment.
        /// </summary>
        private void ShowObjInForm()
        {
            if (_OnlyFile == null)
            {
                return;
            }

            if (_OnlyFile.AttachFile == null)
            {
                txtFile.Text = "";
                btnSaveFile.Enabled = false;
                btnOpen.Enabled = true;
                btnDeleteFile.Enabled = false;
                btnExportFile.Enabled = false;
            }
            else
            {
                txtFile.Text = _OnlyFile.AttachFile.FileName;
                btnSaveFile.Enabled = false;
                btnOpen.Enabled = false;
                btnDeleteFile.Enabled = true;
                btnExportFile.Enabled = true;

            }

            // An RTFText that is empty or only whitespace means the plain Text is shown instead;
            // otherwise the RTF is loaded.
            if (_OnlyFile.RTFText.Trim() == string.Empty)
            {
                txtFileDetail.Text = _OnlyFile.Text;
                return;
            }
            txtFileDetail.Rtf = _OnlyFile.RTFText;
        }
        /// <summary>
        /// Writes the row only when HasChanged is set, then clears the flag so repeated calls do
        /// nothing until the record changes again.
        /// </summary>
        public void UpdateDB()
        {
			if (_OnlyFile == null)
			{
				return;
			}
            if (_OnlyFile.HasChanged)
			{
				OnlyFileSaver.UpdateDBRow(_OnlyFile);
                _OnlyFile.HasChanged = false;
			}
        }

		/// <summary>
		/// Cancel leaves everything as it was. OK only puts the path into txtFile and enables Save;
		/// nothing is stored until SaveFile runs.
		/// </summary>
		private void OpenFileName()
		{
			string fn = "";
			if(openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				fn = openFileDialog1.FileName;
				txtFile.Text = fn;
			}
			else
				return;
			FileObj = null;
			btnOpen.Enabled = false;
			btnDeleteFile.Enabled = false;
			btnExportFile.Enabled = false;
			btnSaveFile.Enabled = true;
		}
		
		/// <summary>
		/// The path comes from the read-only txtFile, which only OpenFileName fills. The new FileID
		/// is taken from GetNextID before the file on disk is checked.
		/// </summary>
		private void SaveFile()
		{
			string fn = txtFile.Text.Trim();
			if (fn == string.Empty)
			{
				MessageBox.Show("请选择一个文件！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			FileObj = new Attachment();
			FileObj.FileID = FileSaver.GetNextID();
			FileObj.FileName = fn;
			try
			{
				// FileInfo.Length throws for a missing file or an invalid path, and both cases are
				// reported as an illegal file name.
				FileInfo fil = new FileInfo(fn);
				FileObj.FileSize = fil.Length;
			}
			catch
			{
				MessageBox.Show("非法的文件名："+fn,"出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// The record points at the new attachment and takes the current plain text before
			// anything is written.
			_OnlyFile.AttachFile = FileObj;
            _OnlyFile.Text = txtFileDetail.Text;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// The attachment is stored first and the record row second, so the row refers to
				// an attachment that has already been written. If either call fails, the
				// attachment link is set back to null, but the Text assigned above stays.
				FileSaver.SaveObjAndFileToDB(FileObj);
				OnlyFileSaver.UpdateDBRow(_OnlyFile);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				_OnlyFile.AttachFile = null;
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
            
			btnSaveFile.Enabled = false;
			btnOpen.Enabled = false;
			btnDeleteFile.Enabled = true;
			btnExportFile.Enabled = true;
		}
		
		/// <summary>
		/// If the database delete throws, the record keeps its attachment and the buttons stay
		/// unchanged.
		/// </summary>
		private void DeleteFile()
		{
			if (_OnlyFile == null || _OnlyFile.AttachFile == null)
				return;
			try
			{
				FileSaver.DeleteObj(_OnlyFile.AttachFile);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			_OnlyFile.AttachFile = null;
			FileObj = null;
			// The row is written directly rather than through UpdateDB, so the cleared attachment
			// is stored regardless of HasChanged.
			OnlyFileSaver.UpdateDBRow(_OnlyFile);
			txtFile.Text = "";
			btnSaveFile.Enabled = false;
			btnOpen.Enabled = true;
			btnDeleteFile.Enabled = false;
			btnExportFile.Enabled = false;

		}
		
		/// <summary>
		/// The suggested name is the file part of the stored path, for example "C:\docs\a.txt"
		/// gives "a.txt".
		/// </summary>
		private void ExportFile()
		{
			if (_OnlyFile.AttachFile == null)
				return;
			string fn = "";
			int FileID = 0;
			saveFileDialog1.FileName = Path.GetFileName(_OnlyFile.AttachFile.FileName);
			if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				fn = saveFileDialog1.FileName;
				FileID = _OnlyFile.AttachFile.FileID;
				// A FileID of 0 ends the export silently, without a message.
				if (FileID == 0)
				{
					return;
				}
				try
				{
					this.Cursor = Cursors.WaitCursor;
					OnlyFileSaver.SaveAttachFileToDisk(_OnlyFile.AttachFile,fn);
					MessageBox.Show("文件已经成功导出到："+fn,"提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"出错信息",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				finally
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// SelectionFont is null when the selection mixes fonts, and then nothing happens.
		/// Otherwise only the Bold bit is toggled for the whole selection, for example
		/// Bold|Underline becomes Underline.
		/// </summary>
		private void SetBold()
		{
			System.Drawing.Font CurrentFont;
			System.Drawing.Font NewFont;
			CurrentFont = txtFileDetail.SelectionFont;
			if (CurrentFont == null)
				return;
			if (CurrentFont.Bold == false)
			{
				NewFont = new Font(CurrentFont,CurrentFont.Style | FontStyle.Bold);
			}
			else
			{
				NewFont = new Font(CurrentFont,CurrentFont.Style & ~FontStyle.Bold);
			}
			txtFileDetail.SelectionFont = NewFont;
		}
		
		/// <summary>
		/// Same toggle as SetBold, applied to the Italic bit.
		/// </summary>
		private void SetItalic()
		{
			System.Drawing.Font CurrentFont;
			System.Drawing.Font NewFont;
			CurrentFont = txtFileDetail.SelectionFont;
			if (CurrentFont == null)
				return;
			if (CurrentFont.Italic == false)
			{
				NewFont = new Font(CurrentFont,CurrentFont.Style | FontStyle.Italic);
			}
			else
			{
				NewFont = new Font(CurrentFont,CurrentFont.Style & ~FontStyle.Italic);
			}
			txtFileDetail.SelectionFont = NewFont;
		}
		
		/// <summary>
		/// Steps the size by one point. Going down it only subtracts while the size is above 1: 9
		/// becomes 8, 1 stays 1, 1.5 becomes 0.5.
		/// </summary>
		private void SetFontSize(bool IsUp)
		{
			if (txtFileDetail.SelectionFont == null)
				return;
			
			float TheSize = txtFileDetail.SelectionFont.Size;
			if (IsUp == true)
			{
				TheSize ++;
			}
			else
			{
				if (TheSize > 1)
					TheSize --;
			}
			// The font is rebuilt from name, size and style in points, so other properties of the
			// old Font object are not carried over.
			Font NewFont = new Font(txtFileDetail.SelectionFont.Name,TheSize,
				txtFileDetail.SelectionFont.Style,
				GraphicsUnit.Point);
		
			txtFileDetail.SelectionFont = NewFont;
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileName();
		}

		private void btnSaveFile_Click(object sender, System.EventArgs e)
		{
			SaveFile();
		}

		private void btnDeleteFile_Click(object sender, System.EventArgs e)
		{
			DeleteFile();
		}

		private void btnExportFile_Click(object sender, System.EventArgs e)
		{
			ExportFile();
		}

		private void txtFileDetail_Leave(object sender, System.EventArgs e)
		{
			UpdateDB();
		}

		/// <summary>
		/// Each change in the box refreshes the record in memory only; the database is written
		/// later by UpdateDB.
		/// </summary>
		private void txtFileDetail_TextChanged(object sender, System.EventArgs e)
		{
			UpdateObj();
        }

		/// <summary>
		/// UpdateObj runs after the formatting change so the record's RTFText includes the new
		/// formatting.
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
			txtFileDetail.SetSelectionFontFromFontDialog();
			UpdateObj();
        }

		/// <summary>
		/// Focus goes back to the text box after the link click, so the user can keep typing.
		/// </summary>
		private void lnkCut_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.Cut();
			txtFileDetail.Focus();
		}

		private void lnkCopy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.Copy();
			txtFileDetail.Focus();
		}

		private void lnkPaste_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.Paste();
			txtFileDetail.Focus();
		}

		private void lnkSelectAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.SelectAll();
		}

		private void lnkFind_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.FindAndReplace();
		}

		private void lnkClearFormat_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.ClearFormat();
		}

		private void lnkMoveToBegin_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.MoveToBegin();
			txtFileDetail.Focus();
		}

		private void lnkMoveToEnd_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.MoveToEnd();
			txtFileDetail.Focus();
		}

		private void lnkZoomIn_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.ZoomIn();
		}

		private void lnkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			txtFileDetail.Print();
		}

		/// <summary>
		/// The confirmation appears even when UpdateDB wrote nothing because the record had not
		/// changed.
		/// </summary>
		private void lnkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.UpdateDB();
			MessageBox.Show("数据已经被保存！","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
			txtFileDetail.Focus();
		}

    }
}
