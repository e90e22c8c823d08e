/*
 * Stores two per-user string arrays, recent projects and search strings, through
 * ApplicationSettingsBase. Both read as null until a value is assigned.
 */
using System.Configuration;

public class UserSettings : ApplicationSettingsBase
{
	[UserScopedSetting()]
	[DefaultSettingValue(null)]
	public string[] MRUProjects
	{
		get
		{
			return this["MRUProjects"] as string[];
		}
		set
		{
			this["MRUProjects"] = value;
		}
	}

	[UserScopedSetting()]
	[DefaultSettingValue(null)]
	public string[] SearchStrings
	{
		get
		{
			return this["SearchStrings"] as string[];
		}
		set
		{
			this["SearchStrings"] = value;
		}
	}
}
