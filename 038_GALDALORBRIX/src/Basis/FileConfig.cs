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
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
					"MELVENIX", "Applications", "BRIX");
			}
		}

		public static string GetLogFile(string fileName)
		{
			return Path.Combine(Root, "Log", fileName);
		}

		public static string GetOfflineSessionFolder()
		{
			return Path.Combine(Root, "Offline");
		}

		public static string GetUserOfflineSessionFolder(string userName)
		{
			return Path.Combine(GetOfflineSessionFolder(), userName);
		}
	}
}
