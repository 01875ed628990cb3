/*
 * Searches the Text column of four tables for the typed text and lists the BelongTo path of each
 * matching row. Picking a path selects the tree node found for it. The database object and tree
 * come from the constructor and are kept for every search. Closing only hides the form, so the
 * owner can show the same instance again with its last results.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PublicUIComponent;
using DataAccessLayer;

namespace PersonalInfo
{
	/// <summary>
	/// frmFindNode 查找数据：在各节点保存的文字中查找，列出所属节点，选中一项即在树中选中该节点。
	/// </summary>
	public class frmFindNode : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFindText;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lstResult;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		//保存文字内容的各数据表
		private static readonly string[] DataTables = new string[]{"DetailText","OnlyFile","Folder","PicLib"};
		private OLEDBAccessObj dbObj;
		private SuperTreeView tree;

		public frmFindNode(OLEDBAccessObj dbobj,SuperTreeView treeView)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			dbObj=dbobj;
			tree=treeView;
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtFindText = new System.Windows.Forms.TextBox();
			this.btnFind = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lstResult = new System.Windows.Forms.ListBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "查找内容：";
			// 
			// txtFindText
			// 
			this.txtFindText.Location = new System.Drawing.Point(84, 12);
			this.txtFindText.Name = "txtFindText";
			this.txtFindText.Size = new System.Drawing.Size(200, 21);
			this.txtFindText.TabIndex = 1;
			this.txtFindText.Text = "";
			// 
			// btnFind
			// 
			this.btnFind.Location = new System.Drawing.Point(296, 11);
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(72, 23);
			this.btnFind.TabIndex = 2;
			this.btnFind.Text = "查找";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(198, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "包含该内容的节点（选中即定位）：";
			// 
			// lstResult
			// 
			this.lstResult.HorizontalScrollbar = true;
			this.lstResult.ItemHeight = 16;
			this.lstResult.Location = new System.Drawing.Point(12, 64);
			this.lstResult.Name = "lstResult";
			this.lstResult.Size = new System.Drawing.Size(356, 160);
			this.lstResult.TabIndex = 4;
			this.lstResult.SelectedIndexChanged += new System.EventHandler(this.lstResult_SelectedIndexChanged);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(296, 232);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 23);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "关闭";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmFindNode
			// 
			this.AcceptButton = this.btnFind;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(380, 266);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtFindText);
			this.Controls.Add(this.btnFind);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lstResult);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmFindNode";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "查找数据";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFindNode_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		//在各数据表的文字中查找，列出所属节点
		private void FindData()
		{
			// The input is trimmed, so text of only spaces counts as empty and leaves the previous
			// results in the list.
			string findText=txtFindText.Text.Trim();
			if(findText == string.Empty)
			{
				MessageBox.Show("请输入要查找的内容。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			// Each table's matches are appended in turn, so one path appears once per matching
			// row, possibly in several tables.
			lstResult.Items.Clear();
			foreach(string table in DataTables)
			{
				// Like '%…%' matches the text anywhere in the field; doubling each single quote
				// keeps input such as it's inside the SQL string literal.
				string strSQL="Select BelongTo From "+table+" where Text Like '%"+findText.Replace("'","''")+"%'";
				foreach(DataRow dr in dbObj.GetSQLDataSet(strSQL,table).Tables[table].Rows)
				{
					lstResult.Items.Add(dr["BelongTo"].ToString());
				}
			}

			if(lstResult.Items.Count == 0)
			{
				MessageBox.Show("没有找到包含“"+findText+"”的数据。","提示信息",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}

		//在树中选中所选结果对应的节点
		private void SelectResultNode()
		{
			// The handler also runs when no item is selected, which gives -1 here.
			if(lstResult.SelectedIndex == -1) {return;}

			SuperTreeViewNode node=tree.FindNode(lstResult.SelectedItem.ToString());
			// A path with no node in the tree leaves the current selection unchanged.
			if(node != null)
			{
				tree.SelectedNode=node;
			}
		}

		private void btnFind_Click(object sender, System.EventArgs e)
		{
			FindData();
		}

		private void lstResult_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectResultNode();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		//关闭时只隐藏，主窗体再次显示同一表单
		private void frmFindNode_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The close button calls Close() and so also ends up here, which keeps the form
			// undisposed.
			e.Cancel=true;
			Hide();
		}
	}
}
