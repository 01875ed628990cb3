// file to trace debug info.

using System;
using System.IO;
using System.Windows.Forms;

namespace Utilities
{
	/// <summary>
	/// Writes text lines to a trace file in the application startup folder; an empty TraceFileName
	/// makes both methods return without doing anything.
	/// </summary>
	public class MyTrace
	{
		#region variables
		/// <summary>
		/// TraceFileName definition
		/// </summary>
		/// 
		public static string  TraceFileName = "Trace.txt";

		/// <summary>
		/// FileWriter definition
		/// </summary>
		/// 
		public static StreamWriter FileWriter;	
		#endregion


		#region  functions
		/// <summary>
		/// WriteLine definition
		/// </summary>
		/// 
		public static void WriteLine(string str, bool showTime)
		{
			if (TraceFileName == string.Empty)
				return;

			string traceFullPath;
			traceFullPath = Path.Combine(Application.StartupPath, TraceFileName);
			// Opens the file in append mode on each call, so every line is written and the file is
			// released before the method returns; the shared FileWriter field is left holding a
			// closed writer.
			using (FileWriter = new StreamWriter(traceFullPath, true))
			{
				if (showTime)
				  FileWriter.WriteLine(System.DateTime.Now.ToString());

				FileWriter.WriteLine(str);
				FileWriter.Close();
			}
		}

		/// <summary>
		/// ClearTraceFile definition
		/// </summary>
		/// 
		public static void ClearTraceFile()
		{
			if (TraceFileName == string.Empty)
				return;

			string traceFullPath;
			traceFullPath = Path.Combine(Application.StartupPath, TraceFileName);
			// Opening with append set to false truncates the file to zero length.
			FileWriter = new StreamWriter(traceFullPath, false);
			FileWriter.Write("");
			FileWriter.Close ();
		}
		#endregion
	}
}
