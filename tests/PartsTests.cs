/*
 * Tests the reusable parts on their own: the tree view's XML round trip and path lookup, rich text
 * box editing, the back and forward recorder, the trace file and the options file. Each test
 * builds its object directly and checks it with asserts. Only the options test shows a message
 * box; TestSupport.Answer cancels it and records its text. The tests share files in the working
 * directory, and the options test puts the settings file back in its finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PersonalInfo;
using PublicUIComponent;
using Utilities;
using Xunit;

//PublicUIComponent、Utilities 与选项配置文件
public class PartsTests
{
	[Fact]
	public void SuperTreeViewSavesAndLoadsXmlAndFindsNodesByPath()
	{
		SuperTreeView tree = new SuperTreeView();
		// Each TreeNode element becomes a node whose label is Title, and NodeType and ImageIndex
		// are carried onto it. Here 根 holds 甲 and 乙, and 乙 holds 丙.
		tree.LoadFromXMLStr("<TreeNode Title=\"根\" NodeType=\"OnlyText\"><TreeNode Title=\"甲\" NodeType=\"DetailText\" ImageIndex=\"4\" /><TreeNode Title=\"乙\"><TreeNode Title=\"丙\" /></TreeNode></TreeNode>", null);
		// Paths start at the root label, use backslashes and end with one.
		SuperTreeViewNode c = tree.FindNode("根\\乙\\丙\\");
		Assert.Equal("根/乙/丙", tree.GetNodePathStr(c, false, "/"));
		// Passing true leaves out the root label, so 根/乙/丙 becomes 乙/丙.
		Assert.Equal("乙/丙", tree.GetNodePathStr(c, true, "/"));
		// Levels count from 0 at the root: 根 is 0, 乙 is 1 and 丙 is 2.
		Assert.Equal(2, tree.GetNodeLevel(c));
		Assert.Equal(1, tree.GetNodeIndexInBrothers(c.Parent));
		Assert.Equal("DetailText", tree.FindNode("根\\甲\\").NodeType);

		tree.SaveToXMLFile("tree.xml", null);
		SuperTreeView copy = new SuperTreeView();
		copy.LoadFromXMLFile("tree.xml", null);
		// Comparing the two saved strings checks that every node and attribute survives the file
		// round trip.
		Assert.Equal(tree.SaveToXMLStr(null), copy.SaveToXMLStr(null));
		Assert.Equal(4, copy.FindNode("根\\甲\\").ImageIndex);
		// Assert.Throws matches the exact type, so malformed XML must surface as a plain
		// Exception, not a subclass.
		Assert.Throws<Exception>(() => copy.LoadFromXMLStr("<不是XML", null));

		//没有 NodeMove 的订阅者也能移动；元素中的文字成为节点
		tree.SelectedNode = tree.FindNode("根\\甲\\");
		// 甲 starts at index 0 and moving it down puts it below 乙, at index 1.
		tree.MoveDown();
		Assert.Equal(1, tree.FindNode("根\\甲\\").Index);
		copy.LoadFromXMLStr("<TreeNode Title=\"根\">说明<TreeNode Title=\"甲\" /></TreeNode>", null);
		// The text comes before the child element, so its node takes index 0.
		Assert.Equal(0, copy.FindNode("根\\说明\\").Index);
	}

	[Fact]
	public void SuperRichTextBoxEditsWithoutDialogs()
	{
		SuperRichTextBox box = new SuperRichTextBox();
		box.ShowContextMenu = false;
		Assert.Null(box.ContextMenu);
		box.Text = "first\nsecond\nthird";
		box.Select(0, 3);
		box.SelectionFont = new Font(box.Font, FontStyle.Bold);
		// Reading SelectionFont needs the same range selected again after ClearFormat.
		box.ClearFormat();
		box.Select(0, 3);
		Assert.False(box.SelectionFont.Bold);

		// "first\n" takes indices 0 to 5, so 7 plus 8 covers "econd\nth". Every line the selection
		// touches gets a number, and the untouched "first" keeps none.
		box.Select(7, 8);
		box.InsertLineNum();
		Assert.Equal("first\n1. second\n2. third", box.Text);
		box.MoveToBegin();
		Assert.Equal(0, box.SelectionStart);
		box.MoveToEnd();
		Assert.Equal(box.TextLength, box.SelectionStart);
		float normal = box.ZoomFactor;
		// Four steps raise the zoom, and the fifth brings it back to the starting factor.
		for (int i = 0; i < 4; i++) box.ZoomIn();
		Assert.True(box.ZoomFactor > normal);
		box.ZoomIn();
		Assert.Equal(normal, box.ZoomFactor);

		//\'B0 后紧跟 C 时仍是“°”与“C”
		box.Text = "30°C 中";
		// Assigning Rtf to itself sends the text through the RTF writer and reader, so the degree
		// sign must come back as one character before C.
		box.Rtf = box.Rtf;
		Assert.Equal("30°C 中", box.Text);

		box.Text = "banana";
		// The find form works on the box it is given, so no dialog is shown.
		frmFindReplace find = new frmFindReplace(box);
		// Each of the three a's becomes aa, giving baanaanaa. The inserted text is not searched
		// again, so the count stays 3.
		Assert.Equal(3, find.ReplaceAll("a", "aa"));
		Assert.Equal("baanaanaa", box.Text);
		Assert.False(find.FindNext("x"));
	}

	[Fact]
	public void OperationRecorderKeepsFiftyStepsAndDropsForwardOnANewStep()
	{
		OperationRecorder recorder = new OperationRecorder();
		object[] visited = new object[60];
		// Sixty distinct objects are recorded in order.
		for (int i = 0; i < 60; i++) recorder.AddOpt(visited[i] = new object());
		// The two Back calls that follow must still give 59 and then 58, so repeating the current
		// object leaves no second entry for it.
		recorder.AddOpt(visited[59]);
		Assert.Same(visited[59], recorder.Back());
		Assert.Same(visited[58], recorder.Back());
		Assert.Same(visited[58], recorder.Forward());
		// A new step after going back drops the forward history.
		recorder.AddOpt("new");
		Assert.Null(recorder.Forward());
		int steps = 0;
		while (recorder.Back() != null) steps++;
		// Only 50 steps are kept out of the 61 added.
		Assert.Equal(50, steps);
	}

	[Fact]
	public void TraceFileIsWrittenAndCleared()
	{
		// Passing true writes the line to the file named by TraceFileName, under the startup path.
		MyTrace.WriteLine("一行", true);
		Assert.Contains("一行", File.ReadAllText(Path.Combine(Application.StartupPath, MyTrace.TraceFileName)));
		// Clearing empties the file but keeps it, because the ReadAllText that follows needs it to
		// exist.
		MyTrace.ClearTraceFile();
		Assert.Equal("", File.ReadAllText(Path.Combine(Application.StartupPath, MyTrace.TraceFileName)));
	}

	[Fact]
	public void OptionsAreReadFromAndWrittenToTheSettingsFile()
	{
		// The file is saved here and written back in finally, so later tests see the settings as
		// shipped.
		string saved = File.ReadAllText(ConfigManager.SystemConfigPath);
		try
		{
			ConfigArgus argu = ConfigArgus.GetObject();
			Assert.True(argu.AutoBackUp);
			Assert.False(argu.Debug);
			argu.Debug = true;
			Assert.True(argu.UpdateObject());
			Assert.True(ConfigArgus.GetObject().Debug);

			// A settings file with another root element makes UpdateObject return false and show
			// the error box. The Answer call with no replies cancels that box.
			File.WriteAllText(ConfigManager.SystemConfigPath, "<Other />");
			TestSupport.Answer();
			Assert.False(argu.UpdateObject());
			Assert.Equal(new object[] { "更新选取选项失败！" }, TestSupport.Messages.ToArray());
		}
		finally
		{
			File.WriteAllText(ConfigManager.SystemConfigPath, saved);
		}
	}
}
