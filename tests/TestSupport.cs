/*
 * Helpers shared by the tests: new databases built from the schema script, starting and closing
 * the main form, reaching private members by reflection, and answering modal dialogs. Answer fills
 * a queue of replies and starts a timer, and each tick takes the first visible modal form not yet
 * handled, records its text in Messages and applies the next reply. Parallel runs are turned off
 * because every test uses the same working-directory files and the same static queue.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DataAccessLayer;
using PersonalInfo;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

//测试用的数据库、主窗体、私有成员的调用与模态对话框的应答
static class TestSupport
{
	/// <summary>
	/// The Jet OLE DB provider; the database file name is appended to it.
	/// </summary>
	public const string Provider = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";

	//由程序附带的 InfoCenter.sql 新建一个数据库文件并打开
	public static OLEDBAccessObj NewDatabase(string file)
	{
		// Any existing file is replaced by an empty one before the connection opens, and the
		// script then builds the tables.
		File.WriteAllBytes(file, new byte[0]);
		OLEDBAccessObj db = new OLEDBAccessObj(Provider + file);
		db.ConnectDB();
		db.ExecSQLCommand(File.ReadAllText("InfoCenter.sql"));
		return db;
	}

	//输出目录中换上新的数据库与树文件，去掉选项文件
	public static void NewProgramFiles()
	{
		// With no options file, the form starts with the default options.
		File.Delete("PersonalInfo.cfg");
		NewDatabase("InfoCenter.mdb").CloseConnection();
		// The tree holds only the root, and its element name becomes the root label.
		File.WriteAllText("MainTree.xml", "<个人信息管理器 NodeType=\"OnlyText\" />");
	}

	//像 Main 那样创建并显示主窗体
	public static frmMain StartMainForm()
	{
		// Clearing the replies first means any dialog during startup is cancelled and recorded.
		Answer();
		frmMain form = new frmMain();
		form.Show();
		return form;
	}

	public static void Close(frmMain form)
	{
		Get<OLEDBAccessObj>(form, "dbObj").CloseConnection();
		form.Dispose();
	}

	public static object Call(object obj, string method, params object[] args)
	{
		try
		{
			// Both public and private instance methods are found. The invocation wrapper is
			// removed, so asserts and Assert.Throws see the handler's own exception.
			return obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(obj, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	public static T Get<T>(object obj, string field)
	{
		return (T)Field(obj, field).GetValue(obj);
	}

	private static FieldInfo Field(object obj, string field)
	{
		// GetField does not return the private fields of base classes, so the base types are
		// walked upward. If no type declares the field, t reaches null and the next call throws
		// NullReferenceException.
		for (Type t = obj.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f;
		}
	}

	//每个模态对话框弹出时依次取一个应答：DialogResult，或处理该窗体的 Action<Form>；没有应答时按 Cancel 关闭
	private static Queue answers = new Queue();
	/// <summary>
	/// Forms already answered, so a dialog still visible on later ticks is not answered twice.
	/// </summary>
	private static ArrayList handled = new ArrayList();
	private static Timer timer;
	/// <summary>
	/// One entry per dialog, in the order the dialogs appeared.
	/// </summary>
	public static ArrayList Messages = new ArrayList();

	public static void Answer(params object[] results)
	{
		// Each call replaces the earlier replies and messages and restarts the timer.
		answers.Clear();
		foreach (object r in results) answers.Enqueue(r);
		Messages.Clear();
		if (timer != null) timer.Dispose();
		timer = new Timer();
		// A Windows Forms timer ticks on the UI thread, including inside a modal dialog's message
		// loop.
		timer.Interval = 50;
		timer.Tick += new EventHandler(OnTick);
		timer.Start();
	}

	private static void OnTick(object sender, EventArgs e)
	{
		foreach (Form f in Application.OpenForms)
		{
			if (!f.Modal || !f.Visible || handled.Contains(f)) continue;
			handled.Add(f);
			f.VisibleChanged += new EventHandler(OnHidden);
			// A message box's text comes from its private msgbox_text field, and any other dialog
			// is recorded by its title.
			FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			Messages.Add(text == null ? f.Text : text.GetValue(f));
			// Once the queue is empty, every further dialog is closed with Cancel.
			object answer = answers.Count > 0 ? answers.Dequeue() : DialogResult.Cancel;
			if (answer is DialogResult) f.DialogResult = (DialogResult)answer;
			else ((Action<Form>)answer)(f);
			// Only one dialog is handled per tick.
			return;
		}
	}

	//文件对话框的应答：在 Mono 对话框的文件名框中填入文件名，再按它的“打开”/“保存”按钮。
	//对话框从文件所在的目录打开：该目录中若有图片，Mono 生成缩略图的线程与关闭对话框会互相等待
	public static Action<Form> PickFile(FileDialog dialog, string file)
	{
		// The directory is set before the dialog is shown, so it opens in the file's folder.
		dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(file));
		return delegate(Form f)
		{
			Get<ComboBox>(dialog, "fileNameComboBox").Text = Path.GetFullPath(file);
			typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
		};
	}

	//文件对话框每次弹出的是同一个窗体，关闭后即可再应答
	private static void OnHidden(object sender, EventArgs e)
	{
		// Removing the form from the handled list lets the same dialog be answered again the next
		// time it is shown.
		handled.Remove(sender);
		((Form)sender).VisibleChanged -= new EventHandler(OnHidden);
	}

	//在窗体的控件树中按名称找控件
	public static Control Find(Control parent, string name)
	{
		// The search covers nested controls and takes the first match; a missing name throws
		// IndexOutOfRangeException.
		return parent.Controls.Find(name, true)[0];
	}
}
