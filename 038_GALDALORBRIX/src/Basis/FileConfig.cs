using System;
using System.IO;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Where BRIX keeps its files for the current user: log files and offline sessions, under the
	/// user's local application data.
	/// </summary>
	public static class FileConfig
	{
		private static string Root
		{
			get { return GetApplicationPath(Environment.SpecialFolder.LocalApplicationData); }
		}

		/// <summary>
		/// The application folder under the given system folder (common or per-user application data).
		/// </summary>
		public static string GetApplicationPath(Environment.SpecialFolder folder)
		{
			return Path.Combine(Environment.GetFolderPath(folder), "MELVENIX", "Applications", "BRIX");
		}

		public static string GetLogFile(string fileName)
		{
			return Path.Combine(Root, "Log", fileName);
		}

		public static string GetHelpPath()
		{
			return Path.Combine(Root, "Help");
		}

		/// <summary>
		/// A URL or rooted path is kept as given; a relative one is taken under the base path.
		/// </summary>
		public static string ResolveURL(string url, string basePath)
		{
			if (url.IndexOf("://") > -1 || url.IndexOf(":/") > -1 || Path.IsPathRooted(url))
				return url;
			return Path.Combine(basePath, url);
		}

		public static string GetOfflineSessionFolder()
		{
			return Path.Combine(Root, "Offline");
		}

		/// <summary>The folder the offline workflow reads its process templates (*.xml) from.</summary>
		public static string GetWorkflowTemplateFolder()
		{
			return Path.Combine(Root, "WorkflowTemplates");
		}

		public static string GetUserOfflineSessionFolder(string userName)
		{
			return Path.Combine(GetOfflineSessionFolder(), userName);
		}

		/// <summary>The user's preferences file of the given name.</summary>
		public static string GetPreferencesFile(string fileName)
		{
			return Path.Combine(Root, "Preferences", fileName);
		}

		/// <summary>The folder the program runs from.</summary>
		public static string GetInstallationPath()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}
