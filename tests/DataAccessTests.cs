/*
 * Tests DataAccessLayer against a scratch database. xUnit creates a new class instance for each
 * fact, so the db field is set up again from TestSupport.NewDatabase for every test, and Dispose
 * closes its connection. The tests cover connecting, plain and parameterised SQL, saved queries,
 * DataSet updates, BLOB round trips and schema listing. They also cover the per-table access
 * objects keyed by node path with their attached files, and DeepSerializer round trips.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using DataAccessLayer;
using Xunit;

//DataAccessLayer：OLEDBAccessObj 经由 Jet OLE DB 替身访问数据库，各访问对象的存取，DeepSerializer
public class DataAccessTests : IDisposable
{
	private OLEDBAccessObj db = TestSupport.NewDatabase("scratch.mdb");

	public void Dispose()
	{
		db.CloseConnection();
	}

	[Fact]
	public void OpeningAMissingFileFailsAndClosedConnectionReopens()
	{
		OLEDBAccessObj missing = new OLEDBAccessObj(TestSupport.Provider + "nothere.mdb");
		Exception e = Assert.ThrowsAny<Exception>(() => missing.ConnectDB());
		Assert.Contains("nothere.mdb", e.Message);
		// The field is already connected, so a second ConnectDB throws exactly System.Exception.
		Assert.Throws<Exception>(() => db.ConnectDB());
		db.CloseConnection();
		Assert.False(db.IsConnected());
		Assert.True(db.ConnectDB());
	}

	[Fact]
	public void QueriesParametersAndSavedQueries()
	{
		// An empty table gives 0 as its maximum, which the access objects' next-ID logic relies
		// on.
		Assert.Equal(0, db.GetMaxValueFromTable("DetailText", "DetailTextID"));
		ListDictionary args = new ListDictionary();
		args.Add("DetailTextIDValue", 7);
		// The quote, question mark and @ must arrive literally in the row, not be taken as
		// placeholders.
		args.Add("TextValue", "it's ? @here");
		args.Add("BelongToValue", "根\\A\\");
		args.Add("InputDateValue", new DateTime(2004, 5, 6));
		args.Add("RTFTextValue", "");
		// Runs the saved query by name, binding the dictionary values in order.
		db.ExecSQLCommand2("AddDetailTextRecord", args);
		Assert.Equal(7, db.GetMaxValueFromTable("DetailText", "DetailTextID"));

		ListDictionary find = new ListDictionary();
		find.Add("x", "根\\A\\");
		// The '?' inside quotes is literal text; only the bare ? takes the value under key "x".
		DataRow row = db.GetSQLDataSet("Select * From DetailText where BelongTo = ? And Text <> '?'", find, "DetailText").Tables["DetailText"].Rows[0];
		Assert.Equal(7, (int)row["DetailTextID"]);
		Assert.Equal("it's ? @here", row["Text"]);
		Assert.Equal(new DateTime(2004, 5, 6), (DateTime)row["InputDate"]);
		Assert.Equal(1, db.GetSQLDataTable("Select Text From DetailText", null).Rows.Count);
		Assert.Equal(1, db.GetSQLDataSet("Select Text From DetailText", null).Tables[0].Rows.Count);

		// Returns the affected row count, here the single row inserted above.
		Assert.Equal(1, db.ExecSQLCommand("Delete * From DetailText where DetailTextID=7"));
		Assert.ThrowsAny<Exception>(() => db.ExecSQLCommand2("NoSuchQuery", new ListDictionary()));
	}

	[Fact]
	public void UpdateDBWritesChangedRowsAndRejectChangesUndoes()
	{
		db.ExecSQLCommand("Insert into Files(FileID,FileName,FileSize,FileNotes) Values(1,'a.txt',3,'')");
		DataSet ds = db.GetSQLDataSet("Select FileID,FileName,FileSize,FileNotes From Files", "Files");
		ds.Tables["Files"].Rows[0]["FileNotes"] = "changed";
		ds.Tables["Files"].Rows.Add(new object[] { 2, "b.txt", 4, "new" });
		// One modified and one added row are both written back through the named table.
		Assert.True(db.UpdateDB(ds, "Files"));
		DataTable dt = db.GetSQLDataTable("Select FileID,FileName,FileSize,FileNotes From Files", "Files");
		Assert.Equal(2, dt.Rows.Count);
		Assert.Equal("changed", dt.Rows[0]["FileNotes"]);

		dt.Rows[1].Delete();
		dt.Rows[0]["FileNotes"] = "again";
		// This restores the deleted row as well as the edited value, which is why Rows[1] can be
		// deleted again below.
		db.DTRejectChanges(dt);
		Assert.Equal("changed", dt.Rows[0]["FileNotes"]);
		dt.Rows[1].Delete();
		// After the delete is written, only FileID 1 is left, so the maximum is 1.
		Assert.True(db.UpdateDB(dt));
		Assert.Equal(1, db.GetMaxValueFromTable("Files", "FileID"));

		db.ClearTable("Files");
		Assert.Equal(0, db.GetMaxValueFromTable("Files", "FileID"));
	}

	[Fact]
	public void BlobRoundTripsThroughFileAndMemory()
	{
		foreach (int size in new int[] { 0, 250, 300 })
		{
			byte[] content = new byte[size];
			// Seeding with the size keeps each buffer's content the same on every run; size 0
			// checks an empty BLOB.
			new Random(size).NextBytes(content);
			db.ClearTable("Files");
			db.DoWithBLOBField("Insert into Files(FileID,FileName,FileSize,FileNotes,FileContent) Values(1,'f',0,'',@FileContent)", "FileContent", content);
			db.SaveBLOBToFile("Select FileContent From Files where FileID=1", 0, "blob.out");
			Assert.Equal(content, File.ReadAllBytes("blob.out"));
			MemoryStream mem = new MemoryStream();
			db.SaveBLOBToMemoryStream("Select FileContent From Files where FileID=1", 0, mem);
			Assert.Equal(content, mem.ToArray());
		}
		//读取失败时不再占用输出文件
		Assert.Throws<Exception>(() => db.SaveBLOBToFile("Select FileContent From Files where FileID=2", 0, "blob.out"));
		File.WriteAllText("blob.out", "");
	}

	[Fact]
	public void SchemaListsTablesAndColumnTypes()
	{
		ArrayList tables = db.GetAllTables();
		// The names come back in alphabetical order.
		Assert.Equal(new string[] { "DetailText", "Files", "Folder", "FolderFile", "OnlyFile", "PicLib", "PicLibFile" }, tables.ToArray());
		DataTable columns = db.GetAllColumnsInTable("Files");
		Assert.Equal("FileID", columns.Rows[0]["COLUMN_NAME"]);
		// Rows follow the column order FileID, FileName, FileSize, FileNotes, FileContent, so row
		// 4 is FileContent.
		Assert.Equal("Integer", columns.Rows[0]["DATA_TYPE_STR"]);
		Assert.Equal("WChar", columns.Rows[1]["DATA_TYPE_STR"]);
		Assert.Equal("Binary", columns.Rows[4]["DATA_TYPE_STR"]);
	}

	[Fact]
	public void AccessObjectsSaveLoadRenameAndDeleteWithFiles()
	{
		DetailTextAccessObj details = new DetailTextAccessObj(db);
		FolderAccessObj folders = new FolderAccessObj(db);
		OnlyFileAccessObj onlyFiles = new OnlyFileAccessObj(db);
		PicLibAccessObj picLibs = new PicLibAccessObj(db);
		File.WriteAllText("attach.txt", "attached");

		DetailText dt = new DetailText();
		dt.DetailTextID = details.GetNextID();
		// Saved without a trailing backslash, yet found below under "根\A\B\".
		dt.BelongTo = "根\\A\\B";
		dt.Text = "text";
		details.SaveMeToDB(dt);
		Folder folder = new Folder();
		folder.FolderID = folders.GetNextID();
		folder.BelongTo = "根\\A\\F\\";
		// The folder starts with the attachment stored as FileID 5; AddFile later adds a second
		// one, making the count 2.
		folder.AttachFiles.Add(new AttachFileAccessObj(db).LoadAttachmentObjFromID(SaveFile(db, 5)));
		folders.SaveMeToDB(folder);
		folders.AddFile(folder, "attach.txt");
		OnlyFile of = new OnlyFile();
		of.OnlyFileID = onlyFiles.GetNextID();
		of.BelongTo = "根\\A\\O\\";
		onlyFiles.SaveMeToDB(of);
		PicLib pl = new PicLib();
		pl.PicLibID = picLibs.GetNextID();
		pl.BelongTo = "根\\A\\P\\";
		picLibs.SaveMeToDB(pl);
		picLibs.AddFile(pl, "attach.txt");

		Assert.Equal("text", details.GetObjectByPathStr("根\\A\\B\\").Text);
		Assert.Equal(2, folders.GetObjectByPathStr("根\\A\\F\\").AttachFiles.Count);
		// Index 1 is the attachment that AddFile added from attach.txt.
		folders.SaveAttachFileToDisk(folders.GetObjectByPathStr("根\\A\\F\\").AttachFiles[1] as Attachment, "export.txt");
		Assert.Equal("attached", File.ReadAllText("export.txt"));

		details.RenameNodePath("根\\A\\", "根\\Z\\");
		folders.RenameNodePath("根\\A\\", "根\\Z\\");
		// Prefixes without a trailing backslash are also expected to move everything beneath them.
		onlyFiles.RenameNodePath("根\\A", "根\\Z");
		picLibs.MoveNodePath("根\\A\\", "根\\Z\\");
		Assert.Null(details.GetObjectByPathStr("根\\A\\B\\"));
		Assert.Equal("text", details.GetObjectByPathStr("根\\Z\\B\\").Text);
		Assert.NotNull(onlyFiles.GetObjectByPathStr("根\\Z\\O\\"));
		Assert.Single(picLibs.GetObjectByPathStr("根\\Z\\P\\").AttachFiles);

		// Deleting by the "根\Z\" prefix must also remove the linked Files, FolderFile and
		// PicLibFile rows, which the loop checks.
		folders.DeleteDBRow("根\\Z\\");
		picLibs.DeleteDBRow("根\\Z\\");
		onlyFiles.DeleteDBRow("根\\Z\\");
		details.DeleteDBRow("根\\Z\\");
		Assert.Null(folders.GetObjectByPathStr("根\\Z\\F\\"));
		Assert.Null(picLibs.GetObjectByPathStr("根\\Z\\P\\"));
		foreach (string table in new string[] { "Files", "FolderFile", "PicLibFile", "DetailText", "OnlyFile" })
		{
			Assert.Equal(0, db.GetSQLDataTable("Select * From " + table, null).Rows.Count);
		}
	}

	/// <summary>
	/// Stores attach.txt as a Files row with the given ID and returns that ID, so the call can feed
	/// LoadAttachmentObjFromID; 8 is the length of "attached".
	/// </summary>
	private static int SaveFile(OLEDBAccessObj db, int id)
	{
		Attachment a = new Attachment();
		a.FileID = id;
		a.FileName = "attach.txt";
		a.FileSize = 8;
		new AttachFileAccessObj(db).SaveObjAndFileToDB(a);
		return id;
	}

	[Fact]
	public void DeepSerializerRoundTrips()
	{
		// Mixes a non-ASCII string, an int and a bool, so element types survive each format.
		ArrayList graph = new ArrayList(new object[] { "个人", 3, true });
		DeepSerializer.SoapSerialize(graph, "graph.soap");
		Assert.Equal(graph, (ArrayList)DeepSerializer.SoapDeserialize("graph.soap"));
		DeepSerializer.BinarySerialize(graph, "graph.bin");
		Assert.Equal(graph, (ArrayList)DeepSerializer.BinaryDeserialize("graph.bin"));
		Assert.Equal(graph, (ArrayList)DeepSerializer.BinaryDeserializeFromMemory(DeepSerializer.BinarySerializeToMemory(graph)));
		// A missing file surfaces as exactly System.Exception.
		Assert.Throws<Exception>(() => DeepSerializer.BinaryDeserialize("nothere.bin"));
	}
}
