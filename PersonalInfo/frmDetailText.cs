/*
 * Hosts a rich text editor bound to one DataAccessLayer.DetailText record and saves it through the
 * DetailTextAccessObj passed to the constructor. Edits reach the record through UpdateObj, which
 * copies the editor's plain text and RTF into it. UpdateObj runs on text changes, on leaving the
 * editor, on panel visibility changes and after each formatting action. UpdateDB writes the record
 * only when it reports HasChanged. Assigning DetailTextObject first flushes the current record
 * with UpdateDB, then loads the new one into the editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PersonalInfo
{
	/// <summary>
	/// frmDetailText 的摘要说明。
	/// </summary>
	public class frmDetailText : System.Windows.Forms.Form
	{
		private PublicUIComponent.SuperRichTextBox txtDetailText;
		/// <summary>
		/// Public, docked to fill the form, and holds the editor and every link label; its
		/// VisibleChanged event also syncs the editor into the record.
		/// </summary>
		public System.Windows.Forms.Panel pnlDetailText;
		private System.Windows.Forms.LinkLabel lnkBold;
		private System.Windows.Forms.LinkLabel lnkItalic;
		private System.Windows.Forms.LinkLabel lnkFontSizeUp;
		private System.Windows.Forms.LinkLabel lnkFontSizeDown;
		private System.Windows.Forms.LinkLabel lnkSelectFont;
		private System.Windows.Forms.LinkLabel lnkSelectColor;
		private System.Windows.Forms.LinkLabel lnkFind;
		private System.Windows.Forms.LinkLabel lnkBullet;
		private System.Windows.Forms.LinkLabel lnkSelectAll;
		private System.Windows.Forms.LinkLabel lnkPaste;
		private System.Windows.Forms.LinkLabel lnkCopy;
		private System.Windows.Forms.LinkLabel lnkCut;
		private System.Windows.Forms.LinkLabel lnkZoomIn;
		private System.Windows.Forms.LinkLabel lnkMoveToBegin;
		private System.Windows.Forms.LinkLabel lnkInsertImage;
		private System.Windows.Forms.LinkLabel lnkInsertLineNum;
		private System.Windows.Forms.LinkLabel lnkSave;
		private System.Windows.Forms.LinkLabel lnkMoveToEnd;
		private System.Windows.Forms.LinkLabel lnkClearFormat;
		private System.Windows.Forms.LinkLabel lnkPrint;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set only by the constructor; UpdateDB calls it without a null check, so it must be
        /// non-null once a changed record is saved.
        /// </summary>
        private DataAccessLayer.DetailTextAccessObj DetailSaver = null;
        /// <summary>
        /// Stays null until DetailTextObject is first given a non-null value; UpdateObj and
        /// UpdateDB do nothing while it is null.
        /// </summary>
        private DataAccessLayer.DetailText obj = null;
		public frmDetailText(DataAccessLayer.DetailTextAccessObj detailsaver)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			DetailSaver = detailsaver;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDetailText));
			this.txtDetailText = new PublicUIComponent.SuperRichTextBox();
			this.pnlDetailText = new System.Windows.Forms.Panel();
			this.lnkBold = new System.Windows.Forms.LinkLabel();
			this.lnkItalic = new System.Windows.Forms.LinkLabel();
			this.lnkFontSizeUp = new System.Windows.Forms.LinkLabel();
			this.lnkFontSizeDown = new System.Windows.Forms.LinkLabel();
			this.lnkZoomIn = new System.Windows.Forms.LinkLabel();
			this.lnkSelectFont = new System.Windows.Forms.LinkLabel();
			this.lnkSelectColor = new System.Windows.Forms.LinkLabel();
			this.lnkFind = new System.Windows.Forms.LinkLabel();
			this.lnkBullet = new System.Windows.Forms.LinkLabel();
			this.lnkMoveToBegin = new System.Windows.Forms.LinkLabel();
			this.lnkInsertImage = new System.Windows.Forms.LinkLabel();
			this.lnkInsertLineNum = new System.Windows.Forms.LinkLabel();
			this.lnkSave = new System.Windows.Forms.LinkLabel();
			this.lnkMoveToEnd = new System.Windows.Forms.LinkLabel();
			this.lnkClearFormat = new System.Windows.Forms.LinkLabel();
			this.lnkSelectAll = new System.Windows.Forms.LinkLabel();
			this.lnkPaste = new System.Windows.Forms.LinkLabel();
			this.lnkCopy = new System.Windows.Forms.LinkLabel();
			this.lnkCut = new System.Windows.Forms.LinkLabel();
			this.lnkPrint = new System.Windows.Forms.LinkLabel();
			this.pnlDetailText.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtDetailText
			// 
			this.txtDetailText.AcceptsTab = true;
			this.txtDetailText.AllowDrop = true;
			this.txtDetailText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDetailText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDetailText.HideSelection = false;
			this.txtDetailText.Location = new System.Drawing.Point(32, 56);
			this.txtDetailText.Name = "txtDetailText";
			this.txtDetailText.ShowContextMenu = false;
			this.txtDetailText.Size = new System.Drawing.Size(464, 176);
			this.txtDetailText.TabIndex = 0;
			this.txtDetailText.Text = "";
			this.txtDetailText.TextChanged += new System.EventHandler(this.txtDetailText_TextChanged);
			this.txtDetailText.Leave += new System.EventHandler(this.txtDetailText_Leave);
			// 
			// pnlDetailText
			// 
			this.pnlDetailText.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlDetailText.BackgroundImage")));
			this.pnlDetailText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlDetailText.Controls.Add(this.lnkBold);
			this.pnlDetailText.Controls.Add(this.txtDetailText);
			this.pnlDetailText.Controls.Add(this.lnkItalic);
			this.pnlDetailText.Controls.Add(this.lnkFontSizeUp);
			this.pnlDetailText.Controls.Add(this.lnkFontSizeDown);
			this.pnlDetailText.Controls.Add(this.lnkZoomIn);
			this.pnlDetailText.Controls.Add(this.lnkSelectFont);
			this.pnlDetailText.Controls.Add(this.lnkSelectColor);
			this.pnlDetailText.Controls.Add(this.lnkFind);
			this.pnlDetailText.Controls.Add(this.lnkBullet);
			this.pnlDetailText.Controls.Add(this.lnkMoveToBegin);
			this.pnlDetailText.Controls.Add(this.lnkInsertImage);
			this.pnlDetailText.Controls.Add(this.lnkInsertLineNum);
			this.pnlDetailText.Controls.Add(this.lnkSave);
			this.pnlDetailText.Controls.Add(this.lnkMoveToEnd);
			this.pnlDetailText.Controls.Add(this.lnkClearFormat);
			this.pnlDetailText.Controls.Add(this.lnkSelectAll);
			this.pnlDetailText.Controls.Add(this.lnkPaste);
			this.pnlDetailText.Controls.Add(this.lnkCopy);
			this.pnlDetailText.Controls.Add(this.lnkCut);
			this.pnlDetailText.Controls.Add(this.lnkPrint);
			this.pnlDetailText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDetailText.Location = new System.Drawing.Point(0, 0);
			this.pnlDetailText.Name = "pnlDetailText";
			this.pnlDetailText.Size = new System.Drawing.Size(512, 286);
			this.pnlDetailText.TabIndex = 1;
			this.pnlDetailText.VisibleChanged += new System.EventHandler(this.pnlDetailText_VisibleChanged);
			// 
			// lnkBold
			// 
			this.lnkBold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkBold.AutoSize = true;
			this.lnkBold.BackColor = System.Drawing.Color.Transparent;
			this.lnkBold.Location = new System.Drawing.Point(176, 8);
			this.lnkBold.Name = "lnkBold";
			this.lnkBold.Size = new System.Drawing.Size(29, 17);
			this.lnkBold.TabIndex = 1;
			this.lnkBold.TabStop = true;
			this.lnkBold.Text = "粗体";
			this.lnkBold.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBold_LinkClicked);
			// 
			// lnkItalic
			// 
			this.lnkItalic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkItalic.AutoSize = true;
			this.lnkItalic.BackColor = System.Drawing.Color.Transparent;
			this.lnkItalic.Location = new System.Drawing.Point(214, 8);
			this.lnkItalic.Name = "lnkItalic";
			this.lnkItalic.Size = new System.Drawing.Size(29, 17);
			this.lnkItalic.TabIndex = 1;
			this.lnkItalic.TabStop = true;
			this.lnkItalic.Text = "斜体";
			this.lnkItalic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkItalic_LinkClicked);
			// 
			// lnkFontSizeUp
			// 
			this.lnkFontSizeUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFontSizeUp.AutoSize = true;
			this.lnkFontSizeUp.BackColor = System.Drawing.Color.Transparent;
			this.lnkFontSizeUp.Location = new System.Drawing.Point(252, 8);
			this.lnkFontSizeUp.Name = "lnkFontSizeUp";
			this.lnkFontSizeUp.Size = new System.Drawing.Size(54, 17);
			this.lnkFontSizeUp.TabIndex = 1;
			this.lnkFontSizeUp.TabStop = true;
			this.lnkFontSizeUp.Text = "增大字体";
			this.lnkFontSizeUp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeUp_LinkClicked);
			// 
			// lnkFontSizeDown
			// 
			this.lnkFontSizeDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFontSizeDown.AutoSize = true;
			this.lnkFontSizeDown.BackColor = System.Drawing.Color.Transparent;
			this.lnkFontSizeDown.Location = new System.Drawing.Point(315, 8);
			this.lnkFontSizeDown.Name = "lnkFontSizeDown";
			this.lnkFontSizeDown.Size = new System.Drawing.Size(54, 17);
			this.lnkFontSizeDown.TabIndex = 1;
			this.lnkFontSizeDown.TabStop = true;
			this.lnkFontSizeDown.Text = "减小字体";
			this.lnkFontSizeDown.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFontSizeDown_LinkClicked);
			// 
			// lnkZoomIn
			// 
			this.lnkZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkZoomIn.AutoSize = true;
			this.lnkZoomIn.BackColor = System.Drawing.Color.Transparent;
			this.lnkZoomIn.Location = new System.Drawing.Point(361, 248);
			this.lnkZoomIn.Name = "lnkZoomIn";
			this.lnkZoomIn.Size = new System.Drawing.Size(42, 17);
			this.lnkZoomIn.TabIndex = 1;
			this.lnkZoomIn.TabStop = true;
			this.lnkZoomIn.Text = "放大镜";
			this.lnkZoomIn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkZoomIn_LinkClicked);
			// 
			// lnkSelectFont
			// 
			this.lnkSelectFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSelectFont.AutoSize = true;
			this.lnkSelectFont.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectFont.Location = new System.Drawing.Point(378, 8);
			this.lnkSelectFont.Name = "lnkSelectFont";
			this.lnkSelectFont.Size = new System.Drawing.Size(54, 17);
			this.lnkSelectFont.TabIndex = 1;
			this.lnkSelectFont.TabStop = true;
			this.lnkSelectFont.Text = "设置字体";
			this.lnkSelectFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectFont_LinkClicked);
			// 
			// lnkSelectColor
			// 
			this.lnkSelectColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSelectColor.AutoSize = true;
			this.lnkSelectColor.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectColor.Location = new System.Drawing.Point(441, 8);
			this.lnkSelectColor.Name = "lnkSelectColor";
			this.lnkSelectColor.Size = new System.Drawing.Size(54, 17);
			this.lnkSelectColor.TabIndex = 1;
			this.lnkSelectColor.TabStop = true;
			this.lnkSelectColor.Text = "字体颜色";
			this.lnkSelectColor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectColor_LinkClicked);
			// 
			// lnkFind
			// 
			this.lnkFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkFind.AutoSize = true;
			this.lnkFind.BackColor = System.Drawing.Color.Transparent;
			this.lnkFind.Location = new System.Drawing.Point(368, 32);
			this.lnkFind.Name = "lnkFind";
			this.lnkFind.Size = new System.Drawing.Size(54, 17);
			this.lnkFind.TabIndex = 1;
			this.lnkFind.TabStop = true;
			this.lnkFind.Text = "查找替换";
			this.lnkFind.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFind_LinkClicked);
			// 
			// lnkBullet
			// 
			this.lnkBullet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkBullet.AutoSize = true;
			this.lnkBullet.BackColor = System.Drawing.Color.Transparent;
			this.lnkBullet.Location = new System.Drawing.Point(441, 32);
			this.lnkBullet.Name = "lnkBullet";
			this.lnkBullet.Size = new System.Drawing.Size(54, 17);
			this.lnkBullet.TabIndex = 1;
			this.lnkBullet.TabStop = true;
			this.lnkBullet.Text = "项目编号";
			this.lnkBullet.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBullet_LinkClicked);
			// 
			// lnkMoveToBegin
			// 
			this.lnkMoveToBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMoveToBegin.AutoSize = true;
			this.lnkMoveToBegin.BackColor = System.Drawing.Color.Transparent;
			this.lnkMoveToBegin.Location = new System.Drawing.Point(223, 248);
			this.lnkMoveToBegin.Name = "lnkMoveToBegin";
			this.lnkMoveToBegin.Size = new System.Drawing.Size(54, 17);
			this.lnkMoveToBegin.TabIndex = 1;
			this.lnkMoveToBegin.TabStop = true;
			this.lnkMoveToBegin.Text = "移到开头";
			this.lnkMoveToBegin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToBegin_LinkClicked);
			// 
			// lnkInsertImage
			// 
			this.lnkInsertImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkInsertImage.AutoSize = true;
			this.lnkInsertImage.BackColor = System.Drawing.Color.Transparent;
			this.lnkInsertImage.Location = new System.Drawing.Point(154, 248);
			this.lnkInsertImage.Name = "lnkInsertImage";
			this.lnkInsertImage.Size = new System.Drawing.Size(54, 17);
			this.lnkInsertImage.TabIndex = 1;
			this.lnkInsertImage.TabStop = true;
			this.lnkInsertImage.Text = "插入图片";
			this.lnkInsertImage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkInsertImage_LinkClicked);
			// 
			// lnkInsertLineNum
			// 
			this.lnkInsertLineNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkInsertLineNum.AutoSize = true;
			this.lnkInsertLineNum.BackColor = System.Drawing.Color.Transparent;
			this.lnkInsertLineNum.Location = new System.Drawing.Point(85, 248);
			this.lnkInsertLineNum.Name = "lnkInsertLineNum";
			this.lnkInsertLineNum.Size = new System.Drawing.Size(54, 17);
			this.lnkInsertLineNum.TabIndex = 1;
			this.lnkInsertLineNum.TabStop = true;
			this.lnkInsertLineNum.Text = "插入行号";
			this.lnkInsertLineNum.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkInsertLineNum_LinkClicked);
			// 
			// lnkSave
			// 
			this.lnkSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSave.AutoSize = true;
			this.lnkSave.BackColor = System.Drawing.Color.Transparent;
			this.lnkSave.Location = new System.Drawing.Point(462, 248);
			this.lnkSave.Name = "lnkSave";
			this.lnkSave.Size = new System.Drawing.Size(29, 17);
			this.lnkSave.TabIndex = 1;
			this.lnkSave.TabStop = true;
			this.lnkSave.Text = "保存";
			this.lnkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSave_LinkClicked);
			// 
			// lnkMoveToEnd
			// 
			this.lnkMoveToEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkMoveToEnd.AutoSize = true;
			this.lnkMoveToEnd.BackColor = System.Drawing.Color.Transparent;
			this.lnkMoveToEnd.Location = new System.Drawing.Point(292, 248);
			this.lnkMoveToEnd.Name = "lnkMoveToEnd";
			this.lnkMoveToEnd.Size = new System.Drawing.Size(54, 17);
			this.lnkMoveToEnd.TabIndex = 1;
			this.lnkMoveToEnd.TabStop = true;
			this.lnkMoveToEnd.Text = "移到结尾";
			this.lnkMoveToEnd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMoveToEnd_LinkClicked);
			// 
			// lnkClearFormat
			// 
			this.lnkClearFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkClearFormat.AutoSize = true;
			this.lnkClearFormat.BackColor = System.Drawing.Color.Transparent;
			this.lnkClearFormat.Location = new System.Drawing.Point(16, 248);
			this.lnkClearFormat.Name = "lnkClearFormat";
			this.lnkClearFormat.Size = new System.Drawing.Size(54, 17);
			this.lnkClearFormat.TabIndex = 1;
			this.lnkClearFormat.TabStop = true;
			this.lnkClearFormat.Text = "清除格式";
			this.lnkClearFormat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearFormat_LinkClicked);
			// 
			// lnkSelectAll
			// 
			this.lnkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkSelectAll.AutoSize = true;
			this.lnkSelectAll.BackColor = System.Drawing.Color.Transparent;
			this.lnkSelectAll.Location = new System.Drawing.Point(320, 32);
			this.lnkSelectAll.Name = "lnkSelectAll";
			this.lnkSelectAll.Size = new System.Drawing.Size(29, 17);
			this.lnkSelectAll.TabIndex = 1;
			this.lnkSelectAll.TabStop = true;
			this.lnkSelectAll.Text = "全选";
			this.lnkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
			// 
			// lnkPaste
			// 
			this.lnkPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkPaste.AutoSize = true;
			this.lnkPaste.BackColor = System.Drawing.Color.Transparent;
			this.lnkPaste.Location = new System.Drawing.Point(272, 32);
			this.lnkPaste.Name = "lnkPaste";
			this.lnkPaste.Size = new System.Drawing.Size(29, 17);
			this.lnkPaste.TabIndex = 1;
			this.lnkPaste.TabStop = true;
			this.lnkPaste.Text = "粘贴";
			this.lnkPaste.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPaste_LinkClicked);
			// 
			// lnkCopy
			// 
			this.lnkCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkCopy.AutoSize = true;
			this.lnkCopy.BackColor = System.Drawing.Color.Transparent;
			this.lnkCopy.Location = new System.Drawing.Point(224, 32);
			this.lnkCopy.Name = "lnkCopy";
			this.lnkCopy.Size = new System.Drawing.Size(29, 17);
			this.lnkCopy.TabIndex = 1;
			this.lnkCopy.TabStop = true;
			this.lnkCopy.Text = "复制";
			this.lnkCopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCopy_LinkClicked);
			// 
			// lnkCut
			// 
			this.lnkCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkCut.AutoSize = true;
			this.lnkCut.BackColor = System.Drawing.Color.Transparent;
			this.lnkCut.Location = new System.Drawing.Point(176, 32);
			this.lnkCut.Name = "lnkCut";
			this.lnkCut.Size = new System.Drawing.Size(29, 17);
			this.lnkCut.TabIndex = 1;
			this.lnkCut.TabStop = true;
			this.lnkCut.Text = "剪切";
			this.lnkCut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCut_LinkClicked);
			// 
			// lnkPrint
			// 
			this.lnkPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkPrint.AutoSize = true;
			this.lnkPrint.BackColor = System.Drawing.Color.Transparent;
			this.lnkPrint.Location = new System.Drawing.Point(418, 248);
			this.lnkPrint.Name = "lnkPrint";
			this.lnkPrint.Size = new System.Drawing.Size(29, 17);
			this.lnkPrint.TabIndex = 1;
			this.lnkPrint.TabStop = true;
			this.lnkPrint.Text = "打印";
			this.lnkPrint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrint_LinkClicked);
			// 
			// frmDetailText
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(512, 286);
			this.Controls.Add(this.pnlDetailText);
			this.Name = "frmDetailText";
			this.Text = "frmDetailText";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.pnlDetailText.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region DetailTextObject
		/// <summary>
		/// Setting a new record saves the old one first. Setting null still saves the current
		/// record, but leaves it bound and the editor unchanged.
		/// </summary>
		public DataAccessLayer.DetailText DetailTextObject
		{
			get{return obj;}
			set
			{
				if(obj != null)
                    UpdateDB();
				if(value != null)
				{
					obj = value;
					ShowObjInForm();
				}
			}
		}

        /// <summary>
        /// If the box held text, the TextChanged handler then empties the bound record's Text and
        /// RTFText as well.
        /// </summary>
        public void ClearInput()
        {
            this.txtDetailText.Text = "";
        }

		/// <summary>
		/// Loads RTF when it is present. It falls back to plain Text when RTFText is empty or
		/// whitespace, so RTFText must not be null here. Loading raises TextChanged, which writes
		/// the editor's contents back into obj.
		/// </summary>
		private void ShowObjInForm()
		{
			if(obj.RTFText.Trim() == String.Empty)
				this.txtDetailText.Text = obj.Text;
			else
				this.txtDetailText.Rtf = obj.RTFText;
		}

        public void UpdateDB()
		{
			if(obj == null)
                return;

			// A record whose HasChanged is false is not written at all.
			if(obj.HasChanged)
			{
				DetailSaver.UpdateDBRow(obj);
				// Cleared after the write so a later UpdateDB, such as the one in the
				// DetailTextObject setter, does not write the same data again.
				obj.HasChanged = false;
			}
		}
		#endregion


		#region 文字操作

		private void SetBold()
		{
			Font originalFont = this.txtDetailText.SelectionFont;
			// RichTextBox returns a null SelectionFont when the selection mixes fonts, so the
			// toggle is skipped in that case.
			if(originalFont == null)
				return;

			// Only the Bold flag flips; other styles stay. For example, Bold|Italic becomes
			// Italic, and Italic becomes Bold|Italic.
			if(!originalFont.Bold)
				originalFont = new Font(originalFont,originalFont.Style | FontStyle.Bold);
			else
				originalFont = new Font(originalFont,originalFont.Style & ~FontStyle.Bold);
			
			this.txtDetailText.SelectionFont = originalFont;
		}

		private void SetItalic()
		{
            Font originalFont = this.txtDetailText.SelectionFont;
            if (originalFont == null)
                return;

			if(!originalFont.Italic)
				originalFont = new Font(originalFont,originalFont.Style | FontStyle.Italic);
			else
				originalFont = new Font(originalFont, originalFont.Style & ~FontStyle.Italic);
			
			this.txtDetailText.SelectionFont = originalFont;
		}


		/// <summary>
		/// Steps by one point. For example, 10 becomes 11 going up or 9 going down. A size of 1 or
		/// below is never reduced further.
		/// </summary>
		private void SetFontSize(bool IsUp)
		{
			if(this.txtDetailText.SelectionFont == null)
				return;
			float originalSize = this.txtDetailText.SelectionFont.Size;
			if(IsUp)
				originalSize += 1;
			else
			{
				if(originalSize > 1)
					originalSize -= 1;
			}

			// Rebuilt from the font name, so the new font keeps only its name, size and style, in
			// points.
			Font originalFont = new Font(this.txtDetailText.SelectionFont.Name,
				originalSize,
				this.txtDetailText.SelectionFont.Style,
				GraphicsUnit.Point);

			this.txtDetailText.SelectionFont = originalFont;
		}

        /// <summary>
        /// Format-only actions call this right after applying a style, so RTFText holds the new
        /// formatting even if no text was typed.
        /// </summary>
        private void UpdateObj()
        {
            if (this.obj != null)
            {
                    this.obj.Text = this.txtDetailText.Text;
                    this.obj.RTFText = this.txtDetailText.Rtf;
            }
        }        
		
		private void lnkBold_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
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
			this.txtDetailText.SetSelectionFontFromFontDialog();
            UpdateObj();		
		}

		private void lnkSelectColor_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            this.txtDetailText.SetSelectionColorFromColorDialog();
            UpdateObj();		
		}
		#endregion

		#region 语句块后的格式化
		private void lnkClearFormat_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            this.txtDetailText.ClearFormat();
            UpdateObj();
		}

		/// <summary>
		/// Neither this nor InsertImage calls UpdateObj. The change reaches obj only through the
		/// TextChanged, Leave or VisibleChanged handlers.
		/// </summary>
		private void lnkInsertLineNum_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtDetailText.InsertLineNum();
		}


		private void lnkInsertImage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtDetailText.InsertImage();
		}

		private void lnkMoveToBegin_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Focus goes back to the editor so typing continues at the new caret position rather
			// than on the clicked link.
			this.txtDetailText.MoveToBegin();
			this.txtDetailText.Focus();
		}

		private void lnkMoveToEnd_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtDetailText.MoveToEnd();
			this.txtDetailText.Focus();
		}
		private void lnkZoomIn_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.txtDetailText.ZoomIn();
			this.txtDetailText.Focus();
		}

        /// <summary>
        /// Prints the editor's current content. The record is not synced or saved here.
        /// </summary>
        private void lnkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtDetailText.Print();
        }
        private void lnkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            // The confirmation below appears even when nothing was written, because no record is
            // bound or it has no changes.
            UpdateDB();
			System.Windows.Forms.MessageBox.Show("数据已经被保存！",
                                "提示信息",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
			this.txtDetailText.Focus();
		}

        private void lnkCut_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtDetailText.Cut();
            this.txtDetailText.Focus();
        }

        private void lnkCopy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtDetailText.Copy();
            this.txtDetailText.Focus();
        }

        private void lnkPaste_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtDetailText.Paste();
            this.txtDetailText.Focus();
        }

        private void lnkSelectAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtDetailText.SelectAll();
            this.txtDetailText.Focus();
        }

        private void lnkFind_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtDetailText.FindAndReplace();
        }

        private void lnkBullet_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Toggles bullets for the current selection. UpdateObj then copies the changed RTF
            // into the record.
            this.txtDetailText.SelectionBullet = !this.txtDetailText.SelectionBullet;
            UpdateObj();
        }
		#endregion



		/// <summary>
		/// Keeps obj in step with every text change. Nothing is saved here; only UpdateDB writes.
		/// </summary>
		private void txtDetailText_TextChanged(object sender, System.EventArgs e)
		{
            UpdateObj();		
		}

		private void txtDetailText_Leave(object sender, System.EventArgs e)
		{
            UpdateObj();
		}

        /// <summary>
        /// Also syncs when the panel is hidden or shown, which covers a panel moved into another
        /// container.
        /// </summary>
        private void pnlDetailText_VisibleChanged(object sender, System.EventArgs e)
        {
            UpdateObj();
        }
	}
}
