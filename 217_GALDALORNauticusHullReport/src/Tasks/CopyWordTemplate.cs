using System;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using System.IO;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
	/// <summary>
	/// Copies a Word template to a report file whose name is made unique by appending "(n)" before
	/// the extension.
	/// </summary>
	public class CopyWordTemplate : Task
	{

		// Path based input
		#region Input

		/// <summary>
		/// Indicates the file name of the Word template file to be copied.
		/// Must be a valid file name string. If file name not found, return error.
		/// </summary>
		private string templateFileName = string.Empty;
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "TemplateFileName")]
		public string TemplateFileName
		{
			get
			{
				return templateFileName;
			}
			set
			{
				templateFileName = value;
			}
		}

		/// <summary>
		/// Indicates the path of the Word template file to be copied.
		/// Must be a valid path only string. If path not found, return error.
		/// If path is gotten from a path string, must end with '\'
		/// </summary>
		private string templatePath = string.Empty;
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "TemplatePath")]
		public string TemplatePath
		{
			get
			{
				return templatePath;
			}
			set
			{
				templatePath = value;
			}
		}

		/// <summary>
		/// Indicates the file name of the Word report file to be created.
		/// If no file name is given, the template file name is used. If the file already exists,
		/// a serial number starting from 1 is added before the extension:
		/// [template name](1).docx
		/// </summary>
		private string reportFileName = string.Empty;
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "ReportFileName")]
		public string ReportFileName
		{
			get
			{
				return reportFileName;
			}
			set
			{
				reportFileName = value;
			}
		}

		/// <summary>
		/// Indicates the path of the Word report file to be created.
		/// If no path is given, use template path.
		/// If path is gotten from a path string, must end with '\'
		/// </summary>
		private string reportPathOnly = string.Empty;
		[TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Static, "ReportPath")]
		public string ReportPath
		{
			get
			{
				return reportPathOnly;
			}
			set
			{
				reportPathOnly = value;
			}
		}

		/// <summary>
		/// Output report path and filename.
		/// </summary>
		private string reportPathAndFileName = string.Empty;
		[TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Static, "Rep.PathAndFileName")]
		public string ReportPathAndFileName
		{
			get
			{
				return reportPathAndFileName;
			}
			set
			{
				reportPathAndFileName = value;
			}
		}
		#endregion Input

		// eng task property
		#region Execution

		/// <summary>
		/// Copies the Word template file to a new report file.
		/// </summary>
		/// <param name="context"></param>

		public override void Execute(IExecutionContext context)
		{
			base.Execute(context);

			string path = null;
			if (TemplateFileName != null)
			{
				// Each input is first taken as a context key; when that key holds no string, the
				// property text itself is used as the value.
				path = context[TemplateFileName] as string;
			}
			if (path == null)
			{
				path = TemplateFileName;
			}

			string templatePath = null;
			if (TemplatePath != null)
			{
				templatePath = context[TemplatePath] as string;
			}
			if (templatePath == null)
			{
				templatePath = TemplatePath;
			}

			string reportFileName = null;
			if (ReportFileName != null)
			{
				reportFileName = context[ReportFileName] as string;
			}
			if (reportFileName == null)
			{
				reportFileName = ReportFileName;
			}

			string reportPath = null;
			if (ReportPath != null)
			{
				reportPath = context[ReportPath] as string;
			}
			if (reportPath == null)
			{
				reportPath = ReportPath;
			}

			if (!string.IsNullOrEmpty(templatePath))
			{
				templatePath = templatePath.Trim();
				// A one-character path is left unchanged, so a bare "." or drive letter gets no
				// separator added.
				if (templatePath.Length > 1)
				{
					if (!templatePath.EndsWith("\\")
						&& !templatePath.EndsWith("/"))
					{
						// Lets go with forward slash. 
						templatePath = templatePath + Path.AltDirectorySeparatorChar.ToString();
					}
				}
			}

			string templateFileNameAndPath;
			string reportFileNameAndPath;

			RuleErrorList errorList = context["ErrorList"] as RuleErrorList;
			ExecuteStatic(templatePath, path, ref reportPath, ref reportFileName, 
				out templateFileNameAndPath, out reportFileNameAndPath, errorList);

			// Update the report filename output variable.
			ReportFileName = Path.GetFileName(reportFileNameAndPath);
			// The output is written only when an output key was configured.
			if (!string.IsNullOrEmpty(ReportPathAndFileName))
			{
				context[ReportPathAndFileName] = reportFileNameAndPath;
			}

			context["ErrorList"] = errorList;

		}

		/// <summary>
		/// Takes word template input static, where combination of wordTemplatePath and templateFile 
		/// combined give the path and fileame for the word template. The repPath and repFileName gives
		/// the path and fileame for the resulting documents. 
		/// </summary>
		/// <param name="wordTemplatePath"></param>
		/// <param name="wordTemplateFileName"></param>
		/// <param name="reportPath"></param>
		/// <param name="repFileName"></param>
		/// <param name="templateFileNameAndPath"></param>
		/// <param name="reportFileNameAndPath"></param>
		/// <param name="errorList"></param>
		public static void ExecuteStatic(string wordTemplatePath, string wordTemplateFileName, 
			ref string reportPath, ref string repFileName, out string templateFileNameAndPath, 
			out string reportFileNameAndPath, RuleErrorList errorList)
		{
			// GetFullPath makes a relative template path absolute against the process working
			// directory.
			templateFileNameAndPath = Path.GetFullPath(Path.Combine(wordTemplatePath, wordTemplateFileName));
			reportFileNameAndPath = null;

			if (File.Exists(templateFileNameAndPath))
			{
				// Default report path is the template path where ReportFileName is template FileName + attempt number (1).
				if (string.IsNullOrEmpty(reportPath))
				{
					reportPath = Path.GetDirectoryName(templateFileNameAndPath);
				}

				if (string.IsNullOrEmpty(repFileName))
				{
					repFileName = wordTemplateFileName;
				}
				else
				{
					// A rooted report name that still has a separator is split: an existing
					// directory replaces the report path, otherwise only its file name is kept.
					if (Path.IsPathRooted(repFileName))
					{
						if (repFileName.Contains(@"\") || repFileName.Contains("/"))
						{
							// Both filename and path is specified. 
							// Lets split it into filename and path, assuming full path is the meaning here.
							string fullPath = Path.GetDirectoryName(repFileName);

							if (!string.IsNullOrEmpty(fullPath) && Directory.Exists(fullPath))
							{
								// Path.Combine ignores the first argument when the second is
								// rooted, so the full name from repFileName is used as given.
								reportPath = string.Empty;
							}
							else
							{
								// We do not allow setting reportFile with other directorypath without have the
								// same directory path as the rules/dng file. 
								repFileName = Path.GetFileName(repFileName);
							}
						}
					}
				}

				if (!string.IsNullOrEmpty(reportPath))
				{
					if (reportPath.Length > 1)
					{
						if (!reportPath.EndsWith("\\")
							&& !reportPath.EndsWith("/"))
						{
							// Lets go with forward slash. 
							reportPath = reportPath + Path.AltDirectorySeparatorChar.ToString();
						}
					}
				}

				// Example: report path "C:/Out/" and name "R.docx" become "C:/Out/R.docx", which
				// GetUniqueFileName may turn into "C:/Out/R(1).docx".
				reportFileNameAndPath = Path.Combine(reportPath, repFileName);

				//Check if file exists with its full path name
				FileInfo info = GetUniqueFileName(reportFileNameAndPath);

				if (info != null)
				{
					reportFileNameAndPath = info.FullName;
					try
					{
						// File.Copy without overwrite throws when the target appeared after the
						// uniqueness check; that lands in the catch below.
						File.Copy(templateFileNameAndPath, reportFileNameAndPath);
						// A template marked read-only passes that attribute on to the copy, which
						// would then be unwritable when the tables are filled.
						if ((File.GetAttributes(reportFileNameAndPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							File.SetAttributes(reportFileNameAndPath, FileAttributes.Normal);
						}

					}
					catch (Exception)
					{
						errorList.Add(new Common.Message(
							"Error in task OpenWordTemplate: File name: " + repFileName + " could not be created at the path: " + reportPath,
							"Copying of template file failed", Common.MessageType.Error, null));
					}
				}
				else
				{
					errorList.Add(new Common.Message(
						"Error in task OpenWordTemplate: File name: " + repFileName + " could not be created at the path: " + reportPath,
						"Wrong filename or path of report file", Common.MessageType.Error, null));
					return;
				}
			}
			else
			{
				// With no template path the error is only recorded; with a path the template is
				// known to be missing and the run is stopped by the exception.
				if(string.IsNullOrEmpty(wordTemplatePath))
				{
					string errorMessage = "Error in task OpenWordTemplate: No template path is specified for template file: "
						+ wordTemplateFileName;
					errorList.Add(new Common.Message(errorMessage, "Incomplete input to CopyWordTemplate task",
							Common.MessageType.Error, null));
					return;
				}
				else
				{
					string errorMessage = "Error in task OpenWordTemplate: Template file not found. '" + templateFileNameAndPath + "'";
					errorList.Add(new Common.Message(errorMessage, "Wrong filename or path of Word template",
						Common.MessageType.Error, null));
					throw new Common.MelvenixException(errorMessage, null, null, Common.MessageType.Error);
				}
			}
		}

		/// <summary>
		/// Help method for finding unused file name by adding (1), (2), etc. to original filename before extension
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private static FileInfo GetUniqueFileName(string path)
		{
			try
			{
				string directory = Path.GetDirectoryName(path);

				if (string.IsNullOrEmpty(directory))
				{
					return null;
				}

				string name = Path.GetFileNameWithoutExtension(path);
				string ext = Path.GetExtension(path);

				for (int i = 1; i < int.MaxValue; i++)
				{
					if (!File.Exists(path))
					{
						return new FileInfo(path);
					}

					// Each try is built from the original name, so tries read R(1), R(2), and
					// never R(1)(2).
					path = Path.Combine(directory, name + "(" + i + ")" + ext);
				}
			}
			catch (Exception)
			{
				return null;
			}
			return new FileInfo(path);
		}
		#endregion Execution
	}
}
