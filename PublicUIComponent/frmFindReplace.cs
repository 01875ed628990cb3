/*
 * A modeless find and replace dialog bound to one SuperRichTextBox, which is given at
 * construction; every button works on that box's text and selection. Find next searches from the
 * end of the current selection and wraps to the start once. Replace swaps the selection only when
 * it equals the search text, then moves on. Replace all walks the whole text from the start. Empty
 * search text or no match ends in one message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PublicUIComponent
{
	/// <summary>
	/// frmFindReplace 查找替换对话框, works on a SuperRichTextBox
	/// </summary>
	public class frmFindReplace : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFind;
		private System.Windows.Forms.Label lblReplace;
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.TextBox txtReplace;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.Button btnReplaceAll;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		// the box searched in
		private SuperRichTextBox txtBox;

		public frmFindReplace(SuperRichTextBox box)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			txtBox = box;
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
			this.lblFind = new System.Windows.Forms.Label();
			this.lblReplace = new System.Windows.Forms.Label();
			this.txtFind = new System.Windows.Forms.TextBox();
			this.txtReplace = new System.Windows.Forms.TextBox();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.btnReplace = new System.Windows.Forms.Button();
			this.btnReplaceAll = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFind
			// 
			this.lblFind.Location = new System.Drawing.Point(12, 16);
			this.lblFind.Name = "lblFind";
			this.lblFind.Size = new System.Drawing.Size(64, 16);
			this.lblFind.TabIndex = 0;
			this.lblFind.Text = "查找内容:";
			// 
			// lblReplace
			// 
			this.lblReplace.Location = new System.Drawing.Point(12, 48);
			this.lblReplace.Name = "lblReplace";
			this.lblReplace.Size = new System.Drawing.Size(64, 16);
			this.lblReplace.TabIndex = 2;
			this.lblReplace.Text = "替换为:";
			// 
			// txtFind
			// 
			this.txtFind.Location = new System.Drawing.Point(80, 12);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(200, 21);
			this.txtFind.TabIndex = 1;
			this.txtFind.Text = "";
			// 
			// txtReplace
			// 
			this.txtReplace.Location = new System.Drawing.Point(80, 44);
			this.txtReplace.Name = "txtReplace";
			this.txtReplace.Size = new System.Drawing.Size(200, 21);
			this.txtReplace.TabIndex = 3;
			this.txtReplace.Text = "";
			// 
			// btnFindNext
			// 
			this.btnFindNext.Location = new System.Drawing.Point(296, 10);
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size(88, 24);
			this.btnFindNext.TabIndex = 4;
			this.btnFindNext.Text = "查找下一个";
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			// 
			// btnReplace
			// 
			this.btnReplace.Location = new System.Drawing.Point(296, 42);
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Size = new System.Drawing.Size(88, 24);
			this.btnReplace.TabIndex = 5;
			this.btnReplace.Text = "替换";
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// btnReplaceAll
			// 
			this.btnReplaceAll.Location = new System.Drawing.Point(296, 74);
			this.btnReplaceAll.Name = "btnReplaceAll";
			this.btnReplaceAll.Size = new System.Drawing.Size(88, 24);
			this.btnReplaceAll.TabIndex = 6;
			this.btnReplaceAll.Text = "全部替换";
			this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(296, 106);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "关闭";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmFindReplace
			// 
			this.AcceptButton = this.btnFindNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(396, 142);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnReplaceAll);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.txtReplace);
			this.Controls.Add(this.txtFind);
			this.Controls.Add(this.lblReplace);
			this.Controls.Add(this.lblFind);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFindReplace";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "查找替换";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// selects the next occurrence of findText after the current selection,
		/// starting again from the beginning once; false if there is none
		/// </summary>
		public bool FindNext(string findText)
		{
			// An empty search would match everywhere, so it is reported as no match.
			if (findText.Length == 0) return false;
			// SelectedText.Length rather than SelectionLength: Mono counts line breaks twice in SelectionLength
			int pos = txtBox.Find(findText, txtBox.SelectionStart + txtBox.SelectedText.Length, RichTextBoxFinds.None);
			// Wrap example: in "ab ab" with the second "ab" selected, the search from 5 fails, and
			// the search from 0 selects the first "ab"; a sole match already selected is found and
			// selected again.
			if (pos < 0) pos = txtBox.Find(findText, 0, RichTextBoxFinds.None);
			if (pos < 0) return false;
			txtBox.Select(pos, findText.Length);
			txtBox.ScrollToCaret();
			return true;
		}

		/// <summary>
		/// replaces every occurrence of findText from the beginning, returns how many were replaced
		/// </summary>
		public int ReplaceAll(string findText, string replaceText)
		{
			// Returning 0 lets the caller show the same message as for no match.
			if (findText.Length == 0) return 0;
			int count = 0;
			int pos = txtBox.Find(findText, 0, RichTextBoxFinds.None);
			while (pos >= 0)
			{
				// Each match is selected and overwritten, so the box keeps the format of the
				// replaced run; for "aaa" with "a" replaced by "aa", matches are found at 0, 2 and
				// 4, giving "aaaaaa" and a count of 3.
				txtBox.Select(pos, findText.Length);
				txtBox.SelectedText = replaceText;
				count++;
				// go on after the replacement, so a replacement containing findText is not searched again
				pos = txtBox.Find(findText, pos + replaceText.Length, RichTextBoxFinds.None);
			}
			return count;
		}

		/// <summary>
		/// tells the user the search text is empty or not there
		/// </summary>
		private void ShowNotFound()
		{
			// One message serves both the empty-input case and the not-found case, chosen by the
			// length of the search text.
			string msg = (txtFind.Text.Length == 0) ? "请输入查找内容。" : "找不到\"" + txtFind.Text + "\"。";
			MessageBox.Show(msg, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void btnFindNext_Click(object sender, System.EventArgs e)
		{
			if (!FindNext(txtFind.Text)) ShowNotFound();
		}

		private void btnReplace_Click(object sender, System.EventArgs e)
		{
			// The compare ignores case, as the RichTextBoxFinds.None searches do, so a selection
			// left by Find next qualifies; on the first click nothing matches yet, and this only
			// finds.
			if ((txtFind.Text.Length > 0) && (String.Compare(txtBox.SelectedText, txtFind.Text, true) == 0))
				txtBox.SelectedText = txtReplace.Text;
			if (!FindNext(txtFind.Text)) ShowNotFound();
		}

		private void btnReplaceAll_Click(object sender, System.EventArgs e)
		{
			int count = ReplaceAll(txtFind.Text, txtReplace.Text);
			if (count == 0) ShowNotFound();
			else MessageBox.Show("共替换了 " + count.ToString() + " 处。", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// This is also the CancelButton, so Esc closes; a closed form is disposed, and
			// SuperRichTextBox.FindAndReplace builds a new one when it finds IsDisposed.
			this.Close();
		}
	}
}
