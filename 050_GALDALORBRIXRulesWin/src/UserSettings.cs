using System.Configuration;

/// <summary>
/// Per-user settings. Both arrays default to null, so callers get null until a value has been
/// saved.
/// </summary>
public class UserSettings : ApplicationSettingsBase
{
    /// <summary>
    /// The list of MRU projects
    /// </summary>
    [UserScopedSetting()]
    [DefaultSettingValue(null)]
    public string[] MRUProjects
    {
        get { return (this["MRUProjects"] as string[]); }
        set { this["MRUProjects"] = value; }
    }

    /// <summary>
    /// The list of search strings
    /// </summary>
    [UserScopedSetting()]
    [DefaultSettingValue(null)]
    public string[] SearchStrings
    {
        get { return (this["SearchStrings"] as string[]); }
        set { this["SearchStrings"] = value; }
    }
}
