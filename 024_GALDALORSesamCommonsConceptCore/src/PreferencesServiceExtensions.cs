/*
 * Resolves a user folder: a stored preference is returned as is, unchecked and uncreated;
 * otherwise Personal/programName/defaultFolder is built and created if it does not exist yet.
 */
using System.IO;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public static class PreferencesServiceExtensions
	{
		public static string GetUserFolder(this IPreferencesService preferencesService, PreferenceKeys preferenceKey, string programName, string defaultFolder)
		{
			var userFolder = preferencesService.Get<string>(preferenceKey);
			if (userFolder == null)
			{
				userFolder = Path.Combine(
					Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), programName),
					defaultFolder);
				if (!Directory.Exists(userFolder))
				{
					Directory.CreateDirectory(userFolder);
				}
			}
			return userFolder;
		}
	}
}
