-- InfoCenter.mdb 的表与保存的查询。生成：sqlite3 InfoCenter.mdb < InfoCenter.sql
-- 保存的查询放在表 MSysSavedQueries 中，参数按调用者添加参数的顺序依次绑定。
CREATE TABLE DetailText (DetailTextID INT PRIMARY KEY, Text TEXT, BelongTo TEXT, InputDate DATETIME, RTFText TEXT);
CREATE TABLE Folder (FolderID INT PRIMARY KEY, Text TEXT, BelongTo TEXT, InputDate DATETIME, RTFText TEXT);
CREATE TABLE FolderFile (FolderFileID INT PRIMARY KEY, FolderID INT, FileID INT, InputDate DATETIME);
CREATE TABLE OnlyFile (OnlyFileID INT PRIMARY KEY, Text TEXT, BelongTo TEXT, InputDate DATETIME, FileID INT, FileName TEXT, FileLength INT, RTFText TEXT);
CREATE TABLE PicLib (PicLibID INT PRIMARY KEY, Text TEXT, BelongTo TEXT, InputDate DATETIME, RTFText TEXT);
CREATE TABLE PicLibFile (PicLibFileID INT PRIMARY KEY, PicLibID INT, FileID INT, InputDate DATETIME);
CREATE TABLE Files (FileID INT PRIMARY KEY, FileName TEXT, FileSize INT, FileNotes TEXT, FileContent BLOB);
CREATE TABLE MSysSavedQueries (Name TEXT PRIMARY KEY, SqlText TEXT);
INSERT INTO MSysSavedQueries VALUES
('AddDetailTextRecord', 'INSERT INTO DetailText (DetailTextID, Text, BelongTo, InputDate, RTFText) VALUES (?, ?, ?, ?, ?)'),
('UpdateDetailTextRecord', 'UPDATE DetailText SET Text = ?, BelongTo = ?, InputDate = ?, RTFText = ? WHERE DetailTextID = ?'),
('RenameDetailTextNode', 'UPDATE DetailText SET BelongTo = ? || substr(BelongTo, length(?) + 1) WHERE BelongTo LIKE ?'),
('AddFolderRecord', 'INSERT INTO Folder (FolderID, Text, BelongTo, InputDate, RTFText) VALUES (?, ?, ?, ?, ?)'),
('UpdateFolderRecord', 'UPDATE Folder SET Text = ?, BelongTo = ?, InputDate = ?, RTFText = ? WHERE FolderID = ?'),
('AddFolderFileRecord', 'INSERT INTO FolderFile (FolderFileID, FolderID, FileID, InputDate) VALUES (?, ?, ?, ?)'),
('RenameFolderNode', 'UPDATE Folder SET BelongTo = ? || substr(BelongTo, length(?) + 1) WHERE BelongTo LIKE ?'),
('DeleteFileOfFolderNode', 'DELETE FROM Files WHERE FileID IN (SELECT FolderFile.FileID FROM FolderFile, Folder WHERE FolderFile.FolderID = Folder.FolderID AND Folder.BelongTo LIKE ?)'),
('AddOnlyFileRecord', 'INSERT INTO OnlyFile (OnlyFileID, Text, BelongTo, InputDate, FileID, FileName, FileLength, RTFText) VALUES (?, ?, ?, ?, ?, ?, ?, ?)'),
('UpdateOnlyFileRecord', 'UPDATE OnlyFile SET Text = ?, BelongTo = ?, InputDate = ?, FileID = ?, FileName = ?, FileLength = ?, RTFText = ? WHERE OnlyFileID = ?'),
('RenameOnlyFileNode', 'UPDATE OnlyFile SET BelongTo = ? || substr(BelongTo, length(?) + 1) WHERE BelongTo LIKE ?'),
('DeleteFileOfOnlyFileNode', 'DELETE FROM Files WHERE FileID IN (SELECT FileID FROM OnlyFile WHERE BelongTo LIKE ?)'),
('AddPicLibRecord', 'INSERT INTO PicLib (PicLibID, Text, BelongTo, InputDate, RTFText) VALUES (?, ?, ?, ?, ?)'),
('UpdatePicLibRecord', 'UPDATE PicLib SET Text = ?, BelongTo = ?, InputDate = ?, RTFText = ? WHERE PicLibID = ?'),
('AddPicLibFileRecord', 'INSERT INTO PicLibFile (PicLibFileID, PicLibID, FileID, InputDate) VALUES (?, ?, ?, ?)'),
('RenamePicLibNode', 'UPDATE PicLib SET BelongTo = ? || substr(BelongTo, length(?) + 1) WHERE BelongTo LIKE ?'),
('DeleteFileOfPicLibNode', 'DELETE FROM Files WHERE FileID IN (SELECT PicLibFile.FileID FROM PicLibFile, PicLib WHERE PicLibFile.PicLibID = PicLib.PicLibID AND PicLib.BelongTo LIKE ?)');
