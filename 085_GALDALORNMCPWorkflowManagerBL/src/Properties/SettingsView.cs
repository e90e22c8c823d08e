/*
 * Adds to the same Settings class the screen's show flags, which default to on except
 * ShowShortName, and the last project and filter values, all user-scoped so each user keeps their
 * own view. Every value is read and written by property name through the base indexer and persists
 * only when the settings are saved.
 */
namespace GALDALOR.NMCP.WorkflowManager.BL.Properties
{
    /// <summary>
    /// What the manage calculations screen shows and the filters and project it had last.
    /// </summary>
    public sealed partial class Settings
    {
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowShortName
        {
            // Off by default: the only show flag here that starts false.
            get => (bool)this["ShowShortName"];
            set => this["ShowShortName"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFunctionTree
        {
            get => (bool)this["ShowFunctionTree"];
            set => this["ShowFunctionTree"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowProject
        {
            get => (bool)this["ShowProject"];
            set => this["ShowProject"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowDrawing
        {
            get => (bool)this["ShowDrawing"];
            set => this["ShowDrawing"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int RecentProjectIndex
        {
            // Default -1, a value no list position can have, so a reader can tell that no position
            // was stored apart from the first entry at 0.
            get => (int)this["RecentProjectIndex"];
            set => this["RecentProjectIndex"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentProjectOid
        {
            // Stored separately from the index and the name; each of the three is saved on its
            // own, so they can go out of step with one another.
            get => (string)this["RecentProjectOid"];
            set => this["RecentProjectOid"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentProjectName
        {
            get => (string)this["RecentProjectName"];
            set => this["RecentProjectName"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentResponsible
        {
            // The last filter choices are plain strings, empty by default, so an empty value is
            // what a reader sees before any filter was chosen.
            get => (string)this["RecentResponsible"];
            set => this["RecentResponsible"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentUnit
        {
            get => (string)this["RecentUnit"];
            set => this["RecentUnit"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentStatus
        {
            // Saved as text, not as a status value.
            get => (string)this["RecentStatus"];
            set => this["RecentStatus"] = value;
        }
    }
}
