using System.IO;
using System.Windows.Forms;


namespace GALDALOR.NMCP.Common.Win
{
	public static class Util
	{
		/// <summary>
		/// Checks if the file size permits the attachment (used when adding a file)
		/// </summary>
		/// <param name="file">Filename to check</param>
		/// <param name="report">Indicates whether to give report about the permission</param>
		/// <param name="max">Maximum allowed file size</param>
		/// <param name="denywarn">Warning to give about denied attachment (1=ask whether to add anyway, 0=inform)</param>
		/// <returns>True if the file can be attached, false if file is too large</returns>
		public static bool AllowAttachment(string file, bool report, double max, int denywarn) 
		{
			// The empty-file check runs only if the size check passed, so the user sees at most
			// one of the two messages.
			return CheckMaximumFileSize(max, file, denywarn) && CheckEmptyFileSize(file);
		}

		/// <summary>
		/// The same check against the attachment size limit and warning of the workflow database.
		/// </summary>
		public static bool AllowAttachment(string file, bool report = true)
		{
			return AllowAttachment(file, report, WorkflowManager.BL.Utility.GetMaximumAttachmentSize(), WorkflowManager.BL.Utility.GetDenyWarn());
		}


		/// <summary>
		/// Checks if the file size permits the using it as drawing (used when adding a file)
		/// </summary>
		/// <param name="file">Filename to check</param>
		/// <param name="report">Indicates whether to give report about the permission</param>
		/// <param name="max">Maximum allowed file size</param>
		/// <param name="denywarn">Warning to give about denied attachment (1=ask whether to add anyway, 0=inform)</param>
		/// <returns>True if the file can be attached, false if file is too large</returns>
		public static bool AllowDrawing(string file, bool report, double max, int denywarn) 
		{
			return CheckMaximumFileSize(max, file, denywarn);
		}


		/// <summary>
		/// Checks if the file size exceedes maximum 
		/// </summary>
		/// <param name="max">Maximum file size</param>
		/// <param name="file">Name of the file to check (full name)</param>
		/// <param name="denywarn">Warning to give about denied attachment (1=ask whether to add anyway, 0=inform)</param>
		/// <returns>True if file is not larger than maximum, false if it exceedes maximum</returns>
		private static bool CheckMaximumFileSize(double max, string file, int denywarn) 
		{
			// FileInfo.Length throws when the file does not exist; callers must pass an existing
			// path.
			FileInfo fi = new FileInfo(file);
			double fis = (double)(fi.Length / 1024.0);
			// A max of 0 disables the size limit. Sizes are compared in kB, e.g. 2048 bytes is 2.0
			// kB.
			bool stu = max == 0 || ((fi.Length / 1024.0) <= max);
			string m =  "The file is larger than maximum allowed.\n\n" + 
				"File name:\t" + fi.FullName + "\n" + 
				"Maximum size:\t" + max.ToString("F0") + " kB\n" + 
				"Actual size:\t" + fis.ToString("F0") + " kB\n" + 
				(denywarn == ASSETMANAGER_DENYATTACHMENT ? "Add the file anyway?" : ""); 

			// With denywarn 1 the user may accept an oversized file; answering Yes makes the check
			// pass.
			if (!stu && denywarn == ASSETMANAGER_DENYATTACHMENT) 
				stu = MessageBox.Show(m, "Nauticus Machinery", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
			// With denywarn 0 the file is refused after an information dialog; any other value
			// refuses it silently.
			if (!stu && denywarn == 0) MessageBox.Show(m, "Nauticus Machinery", 
																		 MessageBoxButtons.OK, MessageBoxIcon.Information);
			return stu;
		}

		/// <summary>
		/// Checks if the file size greater than 0
		/// </summary>
		/// <param name="file">Name of the file to check (full name)</param>
		/// <returns>True is file size is greater than 0, false if its not</returns>
		private static bool CheckEmptyFileSize(string file) 
		{
			FileInfo fi = new FileInfo(file);
			bool emptyFile = fi.Length != 0;
			if (!emptyFile)
				MessageBox.Show("Empty files are not allowed", "Nauticus Machinery", 
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			
			return emptyFile;
		}

		private const int ASSETMANAGER_DENYATTACHMENT = 1;

		/// <summary>
		/// Unlocks file by trying to open it
		/// </summary>
		/// <param name="dlg">The openfilediaog which is causing the file lock</param>
		public static void UnlockOpenFileDialog(OpenFileDialog dlg) 
		{
			try 
			{
				// Opening and closing the selected stream releases the dialog's hold on the file;
				// failures are ignored because the caller does not need the stream.
				dlg.OpenFile().Close();
			} 
			catch {}  // No need to check for the file opening abilities
		}
	}
}
