using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GALDALOR.Nauticus.Hull.Basis
{
	/// <summary>
	/// Per-user settings: each file id is one XML file of key/value pairs in the user's hull
	/// config folder (HullPath.AppDataUserHullConfigPath).
	/// </summary>
	public static class UserSettings
	{
		private static readonly object Locker = new object();

		/// <summary>
		/// The stored value, or defaultValue when the file or key is missing or unreadable.
		/// </summary>
		public static string GetSetting(string fileId, string key, string defaultValue)
		{
			lock (Locker)
			{
				string value;
				return Load(fileId).TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		/// <summary>
		/// Stores the value; false when the settings file can't be written.
		/// </summary>
		public static bool TrySaveSetting(string fileId, string key, string value)
		{
			lock (Locker)
			{
				try
				{
					var settings = Load(fileId);
					settings[key] = value ?? "";
					new XElement("UserSettings",
						settings.Select(s => new XElement("Setting", new XAttribute("Key", s.Key), new XAttribute("Value", s.Value))))
						.Save(SettingsFile(fileId));
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		private static string SettingsFile(string fileId)
		{
			return Path.Combine(HullPath.AppDataUserHullConfigPath(), Misc.RemoveInvalidPathChar(fileId) + ".xml");
		}

		private static Dictionary<string, string> Load(string fileId)
		{
			var settings = new Dictionary<string, string>();
			try
			{
				string file = SettingsFile(fileId);
				if (File.Exists(file))
				{
					foreach (var s in XElement.Load(file).Elements("Setting"))
						settings[(string)s.Attribute("Key")] = (string)s.Attribute("Value");
				}
			}
			catch (Exception)
			{
			}
			return settings;
		}
	}
}
