using System;
using System.Diagnostics;
using System.IO;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// BxLogTraceListener writes messages to a simple formatted log file.
	/// </summary>
	public class BxLogTraceListener : System.Diagnostics.TextWriterTraceListener
	{
		/// <summary>
		/// No writer is opened until FileName is set.
		/// </summary>
		public BxLogTraceListener()
		{
		}

		public BxLogTraceListener(string fileName)
		{
			FileName = fileName;
		}

		public BxLogTraceListener(string fileName, string name) : base(name)
		{
			FileName = fileName;
		}

		string _fileName = String.Empty;
		public string FileName
		{
			get 
			{
				return _fileName; 
			}

			set 
			{ 
				// Only the file name part of value is used; any directory in it is dropped. An
				// empty name logs an error and keeps the current file and writer.
				string fileName = Path.GetFileName(value);
				if (fileName == null || fileName.Length == 0)
				{
					BxLog.LogError("BxLogTraceListener.FileName", "Illegal file name: ", 
						Environment.UserName, null, true);
					return;
				}
					
				_fileName = FileConfig.GetLogFile(fileName);

				//Create the directory if it doesn't already exist 
				string directory = Path.GetDirectoryName(_fileName);
				if (directory != null && directory.Length > 0)
					Directory.CreateDirectory(directory);
				
				//Create a file write stream for the log file
				TextWriter writer = null;
				try 
				{
					// Append keeps earlier entries. FileShare.Read lets others read the log but
					// not open it for writing.
					FileStream stream = new FileStream(_fileName, FileMode.Append, FileAccess.Write, FileShare.Read);
					writer = new System.IO.StreamWriter(stream);
				}
				catch (Exception )
				{
					//attemt to make the file unique by appending the process id
				}

				//Did this work well ?
				if (writer == null)
				{
					try 
					{
						string pid = Process.GetCurrentProcess().Id.ToString();
						// Retry with the process id, e.g. "app.log" in process 1234 becomes
						// "app.1234.log", and "app" becomes "app1234".
						if (Path.HasExtension(_fileName))
							_fileName = Path.ChangeExtension(_fileName, pid + Path.GetExtension(_fileName)); 
						else
							_fileName = _fileName + pid;

						FileStream stream = new FileStream(_fileName, FileMode.Append, FileAccess.Write, FileShare.Read);
						writer = new System.IO.StreamWriter(stream);
					}
					catch (Exception )
					{
					}
				}
				
				// If both attempts fail, the previous writer stays in use.
				if (writer != null)
					Writer = writer; 
			}
		}
	}
}
