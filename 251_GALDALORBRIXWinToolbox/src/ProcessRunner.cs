using System.Diagnostics;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Starts a program with one argument (quoted), in the given working folder when one is set.
	/// </summary>
	public class ProcessRunner
	{
		private readonly string _fileName;
		private readonly string _workingDirectory;
		private readonly string _argument;

		public ProcessRunner(string fileName, string workingDirectory, string argument)
		{
			_fileName = fileName;
			_workingDirectory = workingDirectory;
			_argument = argument;
		}

		public Process StartProcess()
		{
			ProcessStartInfo info = new ProcessStartInfo(_fileName, "\"" + _argument + "\"");
			if (!string.IsNullOrEmpty(_workingDirectory))
				info.WorkingDirectory = _workingDirectory;
			return Process.Start(info);
		}
	}
}
