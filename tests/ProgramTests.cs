/*
 * Drives the main form through its private handlers by reflection, as menus and toolbar buttons
 * would, then checks the tree, the database rows, the panels and the files on disk. xUnit builds a
 * new instance for each test, so the constructor lays down a new database and tree file and starts
 * the form, and Dispose closes them. Add and Rename finish label editing in place, and Restart
 * saves as exit does and starts a new form, so the tests can check what persists. Dialogs are
 * answered through TestSupport.Answer, and the texts they showed are compared in order with
 * TestSupport.Messages.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DataAccessLayer;
using PersonalInfo;
using PublicUIComponent;
using Xunit;

//主程序 frmMain：启动、增删改移节点、剪切粘贴、后退前进、查找、各面板、备份恢复、选项与退出
public class ProgramTests : IDisposable
{
	/// <summary>
	/// Start replaces these three fields, so nodes taken before a Restart belong to the disposed
	/// tree.
	/// </summary>
	private frmMain form;
	private SuperTreeView tree;
	private SuperTreeViewNode root;

	public ProgramTests()
	{
		TestSupport.NewProgramFiles();
		Start();
	}

	public void Dispose()
	{
		TestSupport.Close(form);
	}

	private void Start()
	{
		// StartMainForm clears Messages, so the next assert fails if any dialog appears during
		// startup.
		form = TestSupport.StartMainForm();
		tree = TestSupport.Get<SuperTreeView>(form, "superTreeView1");
		root = (SuperTreeViewNode)tree.Nodes[0];
		Assert.Empty(TestSupport.Messages);
	}

	//像退出时那样保存，再重新启动
	private void Restart()
	{
		// Close only closes the connection and disposes the form, so the session is saved here
		// first for the new form to load it.
		TestSupport.Call(form, "SaveDataToDB");
		TestSupport.Close(form);
		Start();
	}

	private OLEDBAccessObj Db
	{
		// Read anew on each use because Restart replaces the form and its connection.
		get { return TestSupport.Get<OLEDBAccessObj>(form, "dbObj"); }
	}

	private int Rows(string table)
	{
		// The table name is joined into the SQL, so only the fixed table names of the schema are
		// passed here.
		return Db.GetSQLDataTable("Select * From " + table, null).Rows.Count;
	}

	//添加节点，标签进入编辑状态，用户直接回车接受建议的名称
	private SuperTreeViewNode Add(frmMain.AddNodeType how, string type, TreeNode at)
	{
		// OnAddNode works on the selected node. The third argument is the suggested label, and the
		// new node comes back selected with its label in edit mode.
		tree.SelectedNode = at;
		TestSupport.Call(form, "OnAddNode", how, type, "新" + type);
		SuperTreeViewNode node = (SuperTreeViewNode)tree.SelectedNode;
		Assert.True(node.IsEditing);
		// EndEdit(false) accepts the suggested label, as pressing Enter would.
		node.EndEdit(false);
		return node;
	}

	private void Rename(SuperTreeViewNode node, string label)
	{
		tree.SelectedNode = node;
		// The new label is typed into the tree's private edit box, and EndEdit(false) commits it,
		// which runs the form's rename checks.
		TestSupport.Call(form, "OnRenameNode");
		TestSupport.Get<TextBox>(tree, "edit_text_box").Text = label;
		node.EndEdit(false);
	}

	private void Toolbar(string button)
	{
		// The event args are built from the named button field, so the click goes through the same
		// dispatch as a real toolbar click.
		TestSupport.Call(form, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(TestSupport.Get<ToolBarButton>(form, button)));
	}

	private void SetText(SuperTreeViewNode node, string text)
	{
		DetailText record = (DetailText)node.Tag;
		record.Text = text;
		// The record is written straight to the database, without going through the detail panel.
		TestSupport.Get<DetailTextAccessObj>(form, "DetailReader").UpdateDBRow(record);
	}

	private string TextOf(string path)
	{
		// The record is read from the database by its path string, not from any cached object.
		return TestSupport.Get<DetailTextAccessObj>(form, "DetailReader").GetObjectByPathStr(path).Text;
	}

	[Fact]
	public void StartLoadsTheTreeConnectsAndSelectsTheLastVisitedNode()
	{
		// The root label is the element name of the tree file written by NewProgramFiles.
		Assert.Equal("个人信息管理器", root.Text);
		Assert.True(Db.IsConnected());
		SuperTreeViewNode node = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		frmDetailText panel = TestSupport.Get<frmDetailText>(form, "DetailForm");
		SuperRichTextBox box = TestSupport.Get<SuperRichTextBox>(panel, "txtDetailText");
		box.Text = "Bar alpha bold words";
		// "Bar alpha " is 10 characters long, so index 10 with length 4 selects "bold".
		box.Select(10, 4);
		TestSupport.Call(panel, "lnkBold_LinkClicked", null, null);
		ConfigArgus argu = new ConfigArgus();
		argu.LastVisitedNodePath = node.FullPath;
		// An options file that names the new node makes the restarted form select it.
		DeepSerializer.BinarySerialize(argu, "PersonalInfo.cfg");
		Restart();
		SuperTreeViewNode last = (SuperTreeViewNode)tree.SelectedNode;
		Assert.Equal(node.FullPath, last.FullPath);
		panel = TestSupport.Get<frmDetailText>(form, "DetailForm");
		Assert.True(panel.pnlDetailText.Visible);
		box = TestSupport.Get<SuperRichTextBox>(panel, "txtDetailText");
		Assert.Equal("Bar alpha bold words", box.Text);
		// The bold formatting survives the restart as RTF control words around "bold".
		Assert.Contains(@"\b bold\b0", box.Rtf);
		//离开时记录取回框中的文字，回来时存入数据库，格式仍在
		tree.SelectedNode = root;
		tree.SelectedNode = last;
		Assert.Contains(@"\b bold\b0", TestSupport.Get<DetailTextAccessObj>(form, "DetailReader").GetObjectByPathStr(node.FullPath).RTFText);
		argu.LastVisitedNodePath = root.FullPath;
		DeepSerializer.BinarySerialize(argu, "PersonalInfo.cfg");
		Restart();
		// With the root saved as the last visited node, the restart selects the top node.
		Assert.Same(tree.Nodes[0], tree.SelectedNode);

		//在别的目录中启动，连不上数据库：提示错误，不显示主窗体
		TestSupport.Close(form);
		Directory.CreateDirectory("elsewhere");
		// The database is opened by its relative file name, which cannot be found from the new
		// directory.
		Directory.SetCurrentDirectory("elsewhere");
		try
		{
			TestSupport.Answer(DialogResult.OK);
			// Main is private and static, so it is invoked by reflection. The queued OK closes its
			// error box.
			typeof(frmMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
		}
		finally
		{
			// Switching back keeps the later tests in the output directory with their files.
			Directory.SetCurrentDirectory("..");
		}
		// Exactly one dialog appears, and its text names the database file.
		Assert.Contains("InfoCenter.mdb", (string)Assert.Single(TestSupport.Messages));
	}

	[Fact]
	public void AddingNodesOfEachTypeCreatesTheirRecordsAndOneRootOnly()
	{
		SuperTreeViewNode first = Add(frmMain.AddNodeType.AddChild, "OnlyText", root);
		// Each type is added as a brother of the first child, so it lands under the root and gets
		// one row in the table named after the type, keyed by its full path in BelongTo.
		foreach (string type in new string[] { "DetailText", "OnlyFile", "Folder", "PicLib" })
		{
			SuperTreeViewNode node = Add(frmMain.AddNodeType.AddBrother, type, first);
			Assert.Equal(type, node.NodeType);
			Assert.Same(root, node.Parent);
			Assert.Equal(1, Db.GetSQLDataTable("Select * From " + type + " where BelongTo = '" + node.FullPath + "'", null).Rows.Count);
		}
		tree.SelectedNode = first;
		// The add button with no type chosen adds a DetailText child to the selected node.
		Toolbar("btnAddNode");
		Assert.Equal("DetailText", ((SuperTreeViewNode)tree.SelectedNode).NodeType);
		Assert.Same(first, tree.SelectedNode.Parent);

		// Both of the following adds must be refused, leaving a single top-level node, and the two
		// messages must come in this order.
		TestSupport.Answer();
		TestSupport.Call(form, "OnAddNode", frmMain.AddNodeType.AddFirstLevel, "DetailText", "x");
		tree.SelectedNode = root;
		TestSupport.Call(form, "OnAddNode", frmMain.AddNodeType.AddBrother, "DetailText", "x");
		Assert.Single(tree.Nodes);
		Assert.Equal(new object[] { "只能有一个根节点。", "只能有一个根节点，不能给根节点添加兄弟。" }, TestSupport.Messages.ToArray());
	}

	[Fact]
	public void RenamingMovesTheRecordsBelowAndRefusesBadNames()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SuperTreeViewNode b = Add(frmMain.AddNodeType.AddChild, "Folder", a);
		SuperTreeViewNode c = Add(frmMain.AddNodeType.AddBrother, "OnlyFile", a);
		// Renaming a node moves the records of its whole subtree: the Folder record of b is found
		// under b's new path.
		Rename(a, "甲");
		Assert.Equal("甲", a.Text);
		Assert.Same(b, tree.FindNode("个人信息管理器\\甲\\" + b.Text + "\\"));
		Assert.NotNull(TestSupport.Get<FolderAccessObj>(form, "FolderReader").GetObjectByPathStr(b.FullPath));
		Assert.NotNull(TestSupport.Get<DetailTextAccessObj>(form, "DetailReader").GetObjectByPathStr(a.FullPath));

		// Three bad labels follow, each refused in turn: one with a single quote, one with square
		// brackets, and the label of the sibling c.
		TestSupport.Answer();
		Rename(a, "it's");
		Rename(a, "[乙]");
		Rename(a, c.Text);
		// Cancelling closes any edit still open after the last refusal. The label must still be 甲,
		// and the node must still be found by its path.
		a.EndEdit(true);
		Assert.Equal("甲", a.Text);
		Assert.Same(a, tree.FindNode(a.FullPath));
		Assert.Equal(new object[] { "不能在树节点中使用半角的单引号。", "不能在树节点中使用中括号。", "已存在同级的此名的节点，请重新换一个名字。" }, TestSupport.Messages.ToArray());
	}

	[Fact]
	public void DeletingANodeTakesItsSubtreeRecordsAndFilesAndTheRootClearsAll()
	{
		File.WriteAllText("attach.txt", "attached");
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "Folder", root);
		// Attaching the file adds one row to Files and one to FolderFile.
		TestSupport.Get<FolderAccessObj>(form, "FolderReader").AddFile((Folder)a.Tag, "attach.txt");
		Add(frmMain.AddNodeType.AddChild, "DetailText", a);
		SuperTreeViewNode keep = Add(frmMain.AddNodeType.AddBrother, "DetailText", a);
		string path = a.FullPath;

		// The first confirmation is answered No and the node stays. The second is answered Yes and
		// the node is deleted.
		TestSupport.Answer(DialogResult.No, DialogResult.Yes);
		tree.SelectedNode = a;
		TestSupport.Call(form, "OnDeleteNode");
		Assert.Same(tree, a.TreeView);
		tree.SelectedNode = a;
		TestSupport.Call(form, "OnDeleteNode");
		Assert.Null(a.TreeView);
		Assert.Null(tree.FindNode(path));
		// The deleted folder, its link and its stored file leave no rows behind. Only the
		// DetailText row of keep remains, because the child DetailText under a went with it.
		Assert.Equal(0, Rows("Folder") + Rows("FolderFile") + Rows("Files"));
		Assert.Equal(1, Rows("DetailText"));
		// The tree file on disk is rewritten without the deleted node.
		Assert.DoesNotContain(a.Text, File.ReadAllText("MainTree.xml"));

		// Deleting the root removes every node and every record.
		TestSupport.Answer(DialogResult.Yes);
		tree.SelectedNode = root;
		TestSupport.Call(form, "OnDeleteNode");
		Assert.Empty(tree.Nodes);
		Assert.Equal(0, Rows("DetailText"));
		Assert.Null(keep.TreeView);
	}

	//面板与节点缓存的对象在改名、删除之后不再把数据行写回旧的路径
	[Fact]
	public void RecordsStayUnderTheCurrentPathsAfterRenameAndDelete()
	{
		SuperTreeViewNode p = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SuperTreeViewNode c = Add(frmMain.AddNodeType.AddChild, "DetailText", p);
		RichTextBox box = TestSupport.Get<RichTextBox>(TestSupport.Get<frmDetailText>(form, "DetailForm"), "txtDetailText");
		// This text belongs to c, which Add left selected. Leaving c for p stores it, and then p's
		// rename changes c's path.
		box.Text = "secret";
		tree.SelectedNode = p;
		Rename(p, "P2");
		tree.SelectedNode = c;
		box.Text = "secret2";
		// Leaving c again must store secret2 under its new path, not under the one it had before
		// the rename.
		tree.SelectedNode = p;
		string child = c.FullPath;

		// The sibling just added is selected, so the Yes answer deletes it.
		Add(frmMain.AddNodeType.AddBrother, "OnlyFile", p);
		TestSupport.Answer(DialogResult.Yes);
		TestSupport.Call(form, "OnDeleteNode");
		// This node is offered the same suggested label as the one just deleted, so it can take
		// the same path. The deleted node's cached object must not remove its record.
		string added = Add(frmMain.AddNodeType.AddBrother, "OnlyFile", p).FullPath;
		tree.SelectedNode = p;
		Restart();
		Assert.Equal("secret2", TextOf(child));
		Assert.NotNull(TestSupport.Get<OnlyFileAccessObj>(form, "OnlyFileReader").GetObjectByPathStr(added));
	}

	[Fact]
	public void MovingANodeKeepsTheRecordsOfItsChildren()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "OnlyText", root);
		SuperTreeViewNode b = Add(frmMain.AddNodeType.AddBrother, "DetailText", a);
		SuperTreeViewNode c = Add(frmMain.AddNodeType.AddChild, "DetailText", b);
		SetText(c, "子节点的文字");

		tree.SelectedNode = b;
		// Moving right makes b a child of its previous brother a, and moving left puts it back
		// under the root. c's record follows each change of path.
		Toolbar("btnMoveRight");
		Assert.Same(a, b.Parent);
		Assert.Equal("子节点的文字", TextOf(c.FullPath));
		Toolbar("btnMoveLeft");
		Assert.Same(root, b.Parent);
		Assert.Equal("子节点的文字", TextOf(c.FullPath));
		// Moving up and down changes only b's position among its brothers.
		Toolbar("btnMoveUp");
		Assert.Equal(0, b.Index);
		Toolbar("btnMoveDown");
		Assert.Equal(1, b.Index);
		Restart();
		Assert.Equal("子节点的文字", TextOf("个人信息管理器\\" + b.Text + "\\" + c.Text + "\\"));

		// Three moves are refused in turn: the root's first child moved left, which would make a
		// second root; the root moved left; and the root moved right, which has no brother. The
		// messages must come in this order.
		TestSupport.Answer();
		tree.SelectedNode = tree.Nodes[0].Nodes[0];
		Toolbar("btnMoveLeft");
		tree.SelectedNode = tree.Nodes[0];
		Toolbar("btnMoveLeft");
		Toolbar("btnMoveRight");
		Assert.Equal(new object[] { "已有一个根节点，则不允许出现两个根节点。", "已是顶级节点，无法再升级。", "没有兄弟节点。" }, TestSupport.Messages.ToArray());
	}

	[Fact]
	public void CutAndPasteCarriesTheRecordsAndExitWaitsForThePaste()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SuperTreeViewNode b = Add(frmMain.AddNodeType.AddChild, "DetailText", a);
		SuperTreeViewNode target = Add(frmMain.AddNodeType.AddBrother, "OnlyText", a);
		SetText(b, "被剪切的文字");

		tree.SelectedNode = a;
		// Cutting takes the node out of the tree and holds it until it is pasted.
		TestSupport.Call(form, "OnCutNode");
		Assert.Null(a.TreeView);
		TestSupport.Answer();
		// Exit is refused while a cut node waits to be pasted.
		TestSupport.Call(form, "OnExit");
		Assert.Equal(new object[] { "有未粘贴的节点，不能退出！" }, TestSupport.Messages.ToArray());
		tree.SelectedNode = target;
		// Pasting puts a under the selected node, and b's text follows its new path.
		TestSupport.Call(form, "OnPasteNode");
		Assert.Same(target, a.Parent);
		Assert.Equal("被剪切的文字", TextOf(b.FullPath));

		tree.SelectedNode = target;
		// The node's label is copied to the clipboard.
		TestSupport.Call(form, "CopyNodeText");
		Assert.Equal(target.Text, Clipboard.GetText());
		root.Collapse();
		tree.SelectedNode = root;
		// Expanding from the collapsed root must also open a, one level further down.
		TestSupport.Call(form, "ExpandAllSubTree");
		Assert.True(a.IsExpanded);
	}

	[Fact]
	public void BackAndForwardReturnToVisitedNodes()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SuperTreeViewNode b = Add(frmMain.AddNodeType.AddBrother, "OnlyText", a);
		// Each Add selected its node, so going back returns to a, and going forward returns to b.
		Toolbar("btnBack");
		Assert.Same(a, tree.SelectedNode);
		Toolbar("btnForward");
		Assert.Same(b, tree.SelectedNode);
	}

	[Fact]
	public void FindDataListsTheMatchingNodesAndSelectsTheChosenOne()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SuperTreeViewNode b = Add(frmMain.AddNodeType.AddBrother, "DetailText", a);
		SuperTreeViewNode c = Add(frmMain.AddNodeType.AddBrother, "DetailText", a);
		SetText(a, "一个苹果");
		SetText(b, "苹果树");
		SetText(c, "香蕉");

		// The find button creates the search form, which is kept in the FindDataForm field.
		Toolbar("btnFindNode");
		Form find = TestSupport.Get<Form>(form, "FindDataForm");
		Assert.True(find.Visible);
		TestSupport.Find(find, "txtFindText").Text = "苹果";
		((Button)TestSupport.Find(find, "btnFind")).PerformClick();
		ListBox result = (ListBox)TestSupport.Find(find, "lstResult");
		// The search matches the text of DetailText records, so the list holds the full paths of a
		// and b in tree order, and c is left out.
		Assert.Equal(new object[] { a.FullPath, b.FullPath }, new ArrayList(result.Items).ToArray());
		// Choosing a result selects that node in the tree.
		result.SelectedIndex = 1;
		Assert.Same(b, tree.SelectedNode);

		// A text with no match and a text of only spaces each give their own message.
		TestSupport.Answer();
		TestSupport.Find(find, "txtFindText").Text = "葡萄";
		((Button)TestSupport.Find(find, "btnFind")).PerformClick();
		TestSupport.Find(find, "txtFindText").Text = " ";
		((Button)TestSupport.Find(find, "btnFind")).PerformClick();
		Assert.Equal(new object[] { "没有找到包含“葡萄”的数据。", "请输入要查找的内容。" }, TestSupport.Messages.ToArray());
		find.Close();
		Assert.False(find.Visible);
		// After Close, the find button shows the same form instance again.
		Toolbar("btnFindNode");
		Assert.True(find.Visible);
	}

	[Fact]
	public void DetailTextIsSavedAndComesBackAfterReselectAndRestart()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		frmDetailText panel = TestSupport.Get<frmDetailText>(form, "DetailForm");
		Assert.True(panel.pnlDetailText.Visible);
		SuperRichTextBox box = TestSupport.Get<SuperRichTextBox>(panel, "txtDetailText");
		box.Text = "第一行\n红 蓝";
		// Indices 0 to 2 are 第一行 and index 3 is the line break, so 4 with length 2 copies "红 ".
		// Pasting it at the end gives the constant below.
		box.Select(4, 2);
		TestSupport.Call(panel, "lnkCopy_LinkClicked", null, null);
		box.Select(box.TextLength, 0);
		TestSupport.Call(panel, "lnkPaste_LinkClicked", null, null);
		const string text = "第一行\n红 蓝红 ";
		Assert.Equal(text, box.Text);
		box.Select(0, 3);
		// Bold is applied and then cleared on the first three characters, and the text must stay
		// the same.
		TestSupport.Call(panel, "lnkBold_LinkClicked", null, null);
		TestSupport.Call(panel, "lnkClearFormat_LinkClicked", null, null);
		TestSupport.Answer(DialogResult.OK);
		TestSupport.Call(panel, "lnkSave_LinkClicked", null, null);
		Assert.Equal(new object[] { "数据已经被保存！" }, TestSupport.Messages.ToArray());
		// The saved record holds exactly the box's RTF.
		Assert.Equal(box.Rtf, TestSupport.Get<DetailTextAccessObj>(form, "DetailReader").GetObjectByPathStr(a.FullPath).RTFText);
		// Two visits check that leaving hides the panel and that returning reloads the text each
		// time.
		for (int visit = 0; visit < 2; visit++)
		{
			tree.SelectedNode = root;
			Assert.False(panel.pnlDetailText.Visible);
			tree.SelectedNode = a;
			Assert.Equal(text, box.Text);
		}
		Restart();
		tree.SelectedNode = tree.FindNode(a.FullPath);
		Assert.Equal(text, TestSupport.Get<RichTextBox>(TestSupport.Get<frmDetailText>(form, "DetailForm"), "txtDetailText").Text);
	}

	//文件的选择与导出经由文件对话框，这里直接给出所选的文件名
	[Fact]
	public void OnlyFileStoresAndDeletesItsFile()
	{
		// The bytes include 0 and 255, so the round trip is checked for binary content.
		File.WriteAllBytes("only.bin", new byte[] { 1, 2, 3, 0, 255 });
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "OnlyFile", root);
		frmOnlyFile panel = TestSupport.Get<frmOnlyFile>(form, "OnlyFileForm");
		TestSupport.Get<TextBox>(panel, "txtFile").Text = "only.bin";
		// Setting the file name box stands in for choosing the file in the dialog.
		TestSupport.Call(panel, "SaveFile");
		OnlyFileAccessObj reader = TestSupport.Get<OnlyFileAccessObj>(form, "OnlyFileReader");
		OnlyFile record = reader.GetObjectByPathStr(a.FullPath);
		Assert.Equal(5, record.AttachFile.FileSize);
		reader.SaveAttachFileToDisk(record.AttachFile, "only.out");
		Assert.Equal(File.ReadAllBytes("only.bin"), File.ReadAllBytes("only.out"));
		// Deleting removes the stored file row and clears the record's AttachFile.
		TestSupport.Call(panel, "DeleteFile");
		Assert.Equal(0, Rows("Files"));
		Assert.Null(reader.GetObjectByPathStr(a.FullPath).AttachFile);
		Directory.CreateDirectory("empty");
		TestSupport.Get<OpenFileDialog>(panel, "openFileDialog1").InitialDirectory = Path.GetFullPath("empty");
		TestSupport.Answer();
		// The dialog opens on an empty directory and the default answer cancels it; the Open
		// button must stay enabled afterwards.
		TestSupport.Call(panel, "OpenFileName");
		Assert.True(TestSupport.Get<Button>(panel, "btnOpen").Enabled);
	}

	[Fact]
	public void FolderAddsListsDeletesAndExportsItsFiles()
	{
		// The list shows full paths, so the expected values are full paths as well.
		string one = Path.GetFullPath(Path.Combine("files", "one.txt")), two = Path.GetFullPath(Path.Combine("files", "two.txt"));
		string export = Path.GetFullPath(Path.Combine("files", "two.out"));
		Directory.CreateDirectory("files");
		File.WriteAllText(one, "one");
		File.WriteAllText(two, "two");
		// Any export left from an earlier run is removed, so the file checked below comes from
		// this run.
		File.Delete(export);
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "Folder", root);
		frmFolder panel = TestSupport.Get<frmFolder>(form, "FolderForm");
		ListBox list = TestSupport.Get<ListBox>(panel, "lstFiles");
		OpenFileDialog open = TestSupport.Get<OpenFileDialog>(panel, "openFileDialog1");
		// Each of the two AddFile dialogs takes one of these answers, in the order queued.
		TestSupport.Answer(TestSupport.PickFile(open, one), TestSupport.PickFile(open, two));
		TestSupport.Call(panel, "AddFile");
		TestSupport.Call(panel, "AddFile");
		Assert.Equal(one + "," + two, string.Join(",", new ArrayList(list.Items).ToArray()));
		tree.SelectedNode = root;
		// Selecting the node again reloads the list from the database, and the order must be the
		// same.
		tree.SelectedNode = a;
		Assert.Equal(one + "," + two, string.Join(",", new ArrayList(list.Items).ToArray()));

		list.SelectedIndex = 0;
		TestSupport.Call(panel, "DeleteFile");
		Assert.Equal(two, string.Join(",", new ArrayList(list.Items).ToArray()));
		// Deleting one of the two files leaves one Files row and one FolderFile row.
		Assert.Equal(1, Rows("Files"));
		Assert.Equal(1, Rows("FolderFile"));
		list.SelectedIndex = 0;
		// The save dialog takes the file path, and OK closes the success box that follows.
		TestSupport.Answer(TestSupport.PickFile(TestSupport.Get<SaveFileDialog>(panel, "saveFileDialog1"), export), DialogResult.OK);
		TestSupport.Call(panel, "ExportFile");
		Assert.Equal("two", File.ReadAllText(export));
		// The first recorded entry comes from the save dialog, so the success text is the second.
		Assert.Equal("文件已经成功导出到：" + export, TestSupport.Messages[1]);
	}

	[Fact]
	public void RestoreBringsBackTheTreeAndRecordsOfTheBackup()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SetText(a, "备份前");
		string path = a.FullPath;
		// With no Backup directory the restore fails, and the database must stay connected with
		// its data unchanged.
		if (Directory.Exists("Backup")) Directory.Delete("Backup", true);
		TestSupport.Answer(DialogResult.OK);
		TestSupport.Call(form, "RestoreSystem");
		Assert.StartsWith("还原数据失败", (string)Assert.Single(TestSupport.Messages));
		Assert.True(Db.IsConnected());
		Assert.Equal("备份前", TextOf(path));
		// An options file is written first, because the backup is then expected to hold it.
		DeepSerializer.BinarySerialize(new ConfigArgus(), "PersonalInfo.cfg");
		TestSupport.Answer(DialogResult.OK);
		TestSupport.Call(form, "BackupSystem", false);
		foreach (string file in new string[] { "InfoCenter.mdb", "MainTree.xml", "PersonalInfo.cfg" })
		{
			Assert.True(File.Exists(Path.Combine("Backup", file)));
		}
		SetText(a, "备份后");
		Add(frmMain.AddNodeType.AddBrother, "OnlyText", a);
		// The changed text and the new node are saved, so the restore has something to undo.
		TestSupport.Call(form, "SaveAllTree");

		TestSupport.Answer(DialogResult.OK);
		TestSupport.Call(form, "RestoreSystem");
		Assert.Equal(new object[] { "系级恢复完成！" }, TestSupport.Messages.ToArray());
		// After the restore, the root has only its one child from the backup again.
		Assert.Single(tree.Nodes[0].Nodes);
		Assert.Equal("备份前", TextOf(path));
	}

	[Fact]
	public void OptionsApplyAtOnceAndTheDebugOptionFillsTheTrace()
	{
		File.Delete("Trace.txt");
		// The options dialog is answered by ticking Debug and auto expand and then pressing OK.
		TestSupport.Answer(new Action<Form>(delegate(Form options)
		{
			((CheckBox)TestSupport.Find(options, "ckbDebug")).Checked = true;
			((CheckBox)TestSupport.Find(options, "ckbAutoExpand")).Checked = true;
			((Button)TestSupport.Find(options, "btnOK")).PerformClick();
		}));
		TestSupport.Call(form, "ShowOptionArguForm");
		// Both options take effect at once, without a restart.
		Assert.True(tree.AutoExpandSubTree);
		Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		// The trace file was deleted first, so this line comes from the add made under the Debug
		// option.
		Assert.Contains("AddNode：DetailText", File.ReadAllText("Trace.txt"));
	}

	[Fact]
	public void ExitSavesTheLastVisitedNodeAndBacksUp()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		// The backup tree file is deleted first, so finding it again shows that exit made a new
		// backup.
		File.Delete(Path.Combine("Backup", "MainTree.xml"));
		TestSupport.Answer(DialogResult.Yes);
		TestSupport.Call(form, "OnExit");
		Assert.Equal(a.FullPath, ((ConfigArgus)DeepSerializer.BinaryDeserialize("PersonalInfo.cfg")).LastVisitedNodePath);
		Assert.Contains(a.Text, File.ReadAllText(Path.Combine("Backup", "MainTree.xml")));

		//标题栏的关闭按钮与“退出”一样询问并保存
		TestSupport.Close(form);
		Start();
		tree.SelectedNode = root;
		TestSupport.Answer(DialogResult.Yes);
		// Closing from the title bar asks the same question and saves the last visited node.
		form.Close();
		Assert.Equal(new object[] { "是否退出本系统？" }, TestSupport.Messages.ToArray());
		Assert.Equal(root.FullPath, ((ConfigArgus)DeepSerializer.BinaryDeserialize("PersonalInfo.cfg")).LastVisitedNodePath);
	}

	[Fact]
	public void CompactingShrinksTheDatabaseAndKeepsItsRecords()
	{
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "DetailText", root);
		SetText(a, "压缩后仍在");
		// A 1 MiB blob is inserted and then the whole table is cleared, so the file keeps its size
		// until it is compacted.
		Db.DoWithBLOBField("Insert into Files(FileID,FileName,FileSize,FileNotes,FileContent) Values(1,'big',0,'',@FileContent)", "FileContent", new byte[1 << 20]);
		Db.ClearTable("Files");
		long before = new FileInfo("InfoCenter.mdb").Length;
		TestSupport.Answer(DialogResult.OK);
		TestSupport.Call(form, "CompressDB");
		Assert.Equal(new object[] { "数据库压缩完成！" }, TestSupport.Messages.ToArray());
		// Compacting must at least halve the file and keep the DetailText record.
		Assert.True(new FileInfo("InfoCenter.mdb").Length < before / 2);
		Assert.Equal("压缩后仍在", TextOf(a.FullPath));
	}

	[Fact]
	public void PicLibShowsPicturesKeepsNotesAndRefusesOtherFiles()
	{
		new Bitmap(8, 6).Save("pic.png", System.Drawing.Imaging.ImageFormat.Png);
		File.WriteAllText("note.txt", "不是图片");
		SuperTreeViewNode a = Add(frmMain.AddNodeType.AddChild, "PicLib", root);
		PicLibAccessObj reader = TestSupport.Get<PicLibAccessObj>(form, "PicLibReader");
		reader.AddFile((PicLib)a.Tag, "pic.png");
		reader.AddFile((PicLib)a.Tag, "note.txt");
		// The files are added in the order picture, text file, picture.
		reader.AddFile((PicLib)a.Tag, "pic.png");
		frmPicLib panel = TestSupport.Get<frmPicLib>(form, "PicLibForm");
		// Setting the library object loads the list and shows the first picture, 8 by 6.
		panel.PicLibObject = reader.GetObjectByPathStr(a.FullPath);
		PictureBox picture = TestSupport.Get<PictureBox>(panel, "pictureBox1");
		ListBox list = TestSupport.Get<ListBox>(panel, "lstFiles");
		Assert.Equal(new Size(8, 6), picture.Image.Size);
		TestSupport.Get<RichTextBox>(panel, "txtPicNotes").Text = "第一张";

		TestSupport.Answer();
		// The next item is the text file: the picture is cleared and a message is shown. The notes
		// of the first file are stored under attachment ID 1.
		TestSupport.Call(panel, "OnNextPic");
		Assert.Equal(1, list.SelectedIndex);
		Assert.Null(picture.Image);
		Assert.StartsWith("尝试装入的文件不是图像文件", (string)Assert.Single(TestSupport.Messages));
		Assert.Equal("第一张", new AttachFileAccessObj(Db).LoadAttachmentObjFromID(1).FileNotes);
		// From index 1 the pictures go to 2, 1 and then 0.
		TestSupport.Call(panel, "OnNextPic");
		TestSupport.Call(panel, "OnPrevPic");
		TestSupport.Call(panel, "OnPrevPic");
		Assert.Equal(0, list.SelectedIndex);
		TestSupport.Call(panel, "OnStretchImage");
		Assert.Equal(PictureBoxSizeMode.StretchImage, picture.SizeMode);

		// Deleting the selected picture leaves two list items and two link rows.
		TestSupport.Call(panel, "DeletePicFile");
		Assert.Equal(2, list.Items.Count);
		Assert.Equal(2, Rows("PicLibFile"));
	}
}
