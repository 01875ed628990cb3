/*
 * Backs up and restores three data files between the program directory and its Backup subfolder,
 * and compacts a Jet database in place. Backup and restore both send every copy through CopyFile,
 * which deletes an existing target first and may create the Backup folder. Any failure is rethrown
 * as a new exception whose message includes the original message. CompactAndRepairDB resolves the
 * file against the program directory, compacts it through JRO into a .bak file, then replaces the
 * original with that file.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// SystemMaintain 的摘要说明。
	/// </summary>
	public class SystemMaintain
	{
		/// <summary>
		/// 程序所在目录
		/// </summary>
		static string filePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

		// 备份数据
		public static void BackupSystemFile()
		{
			try
			{
				CopyFile(Path.Combine(filePath, "InfoCenter.mdb"), Path.Combine(filePath, "Backup", "InfoCenter.mdb"));
				CopyFile(Path.Combine(filePath, "MainTree.xml"), Path.Combine(filePath, "Backup", "MainTree.xml"));
				CopyFile(Path.Combine(filePath, "PersonalInfo.cfg"), Path.Combine(filePath, "Backup", "PersonalInfo.cfg"));
			}
			catch(Exception ex)
			{
				throw new Exception("备份数据时失败，" + ex.Message);
			}
		}

		public static void CopyFile(string sourceFileName, string destFileName)
		{
			try
			{
				// If both files exist, the target is deleted first, because File.Copy without
				// overwrite throws when the target exists; otherwise only the Backup folder is
				// ensured.
				if (File.Exists(destFileName) && File.Exists(sourceFileName))
					File.Delete(destFileName);
				else
					if(!Directory.Exists(Path.Combine(filePath, "Backup")))
					Directory.CreateDirectory(Path.Combine(filePath, "Backup"));

				File.Copy(sourceFileName, destFileName);
			}
			catch (Exception ex)
			{
				throw new Exception("操作文件：" + sourceFileName + "---" + destFileName + "时失败，系统给出的信息为：" + ex.Message);
			}
		}

		// 恢复备份的数据
		public static void RestoreSystemFile()
		{
			string appPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

			try
			{
				CopyFile(Path.Combine(appPath, "Backup", "InfoCenter.mdb"), Path.Combine(appPath, "InfoCenter.mdb"));
				CopyFile(Path.Combine(appPath, "Backup", "MainTree.xml"), Path.Combine(appPath, "MainTree.xml"));
				CopyFile(Path.Combine(appPath, "Backup", "PersonalInfo.cfg"), Path.Combine(appPath, "PersonalInfo.cfg"));
			}
			catch(Exception ex)
			{
				throw new Exception("还原数据失败，" + ex.Message);
			}
		}

		// 压缩和修复数据库
		public static void CompactAndRepairDB(string connectionString, string DBFileName)
		{
			// Path.Combine leaves a rooted DBFileName unchanged, while a bare name resolves inside
			// the program directory.
			DBFileName = Path.Combine(filePath, DBFileName);
			if(!File.Exists(DBFileName))
				throw new ApplicationException("找不到文件：" + DBFileName);

			// For example, InfoCenter.mdb compacts into InfoCenter.mdb.bak in the same folder.
			string tempDataBaseName = DBFileName + ".bak";

			try
			{
				// 获得JRO类型
				Type typeJRO = Type.GetType("JRO.JetEngine, DataAccessLayer") ?? Type.GetTypeFromProgID("JRO.JetEngine");
				// 创建一个JRO对象
				object JROObj = Activator.CreateInstance(typeJRO);
				// 压缩数据库至临时数据库
				object[] CompactArgs = new object[]{connectionString, 
					"Provider=Microsoft.Jet.OLEDB.4.0;" +	"Data Source=" + tempDataBaseName + ";" + "Jet OLEDB:Engine Type=5"};
				// Compaction writes a new file, so the original is deleted and replaced only after
				// this call returns without error.
				JROObj.GetType().InvokeMember("CompactDatabase",    
					BindingFlags.InvokeMethod,  
					null,   
					JROObj,
					CompactArgs);    

				// 删除原始数据库文件
				File.Delete(DBFileName);
				// 将临时数据库文件改名为原始数据库
				File.Move(tempDataBaseName, DBFileName);

				if (System.Runtime.InteropServices.Marshal.IsComObject(JROObj)) System.Runtime.InteropServices.Marshal.ReleaseComObject(JROObj);

				JROObj = null;
			}
			catch(Exception ex)
			{
				throw new ApplicationException("在压缩和修复数据库时出错，系统给出的信息为：" + ex.Message);
			}
		}
	}
}
