/*
 * Adds typed settings to the same partial Settings class: every property casts the object the base
 * indexer returns for its name, and the default attributes give the value used until a user value
 * is saved. User-scoped properties have setters and are stored per user; the connection string is
 * application-scoped and read-only. The indexer key must equal the property name, since the base
 * class finds the setting by that name.
 */
namespace GALDALOR.NMCP.WorkflowManager.BL.Properties
{
    /// <summary>
    /// Settings the workflow manager reads: the default local database and auto-recovery.
    /// </summary>
    public sealed partial class Settings
    {
        /// <summary>
        /// Application scope gives it no setter here; the |DataDirectory| token stays in the string
        /// for the data layer to resolve.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=|DataDirectory|workflow.db")]
        public string DefaultSqliteDbConnection => (string)this["DefaultSqliteDbConnection"];

        /// <summary>
        /// The stored text "False" is converted to bool when loaded, so the (bool) cast unboxes a
        /// real bool.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoRecovery
        {
            get => (bool)this["AutoRecovery"];
            set => this["AutoRecovery"] = value;
        }

        /// <summary>
        /// Empty by default, so a caller sees an empty string, not null, until a folder is chosen.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AutoRecoveryFolder
        {
            get => (string)this["AutoRecoveryFolder"];
            set => this["AutoRecoveryFolder"] = value;
        }

        /// <summary>
        /// The default 10 is converted from text to int when loaded, so the (int) cast unboxes an
        /// int.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int AutoRecoveryTime
        {
            get => (int)this["AutoRecoveryTime"];
            set => this["AutoRecoveryTime"] = value;
        }
    

        /// <summary>
        /// The folders the engine library's excitation, mass elastic and crankshaft files were
        /// last imported from.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EngineExcitationPath
        {
            // Like the other folder paths below, this stays empty until something sets it; each
            // setter changes only the in-memory value, which persists when the settings are saved.
            get => (string)this["EngineExcitationPath"];
            set => this["EngineExcitationPath"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EngineMassElasticPath
        {
            get => (string)this["EngineMassElasticPath"];
            set => this["EngineMassElasticPath"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CrankshaftPath
        {
            get => (string)this["CrankshaftPath"];
            set => this["CrankshaftPath"] = value;
        }
    

        /// <summary>
        /// The company logo put on the reports.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LogoFile
        {
            // Holds a file path as text; nothing here checks that the file exists.
            get => (string)this["LogoFile"];
            set => this["LogoFile"] = value;
        }

        /// <summary>
        /// The folder calculation tools are checked out to.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ToolCheckOutPath
        {
            get => (string)this["ToolCheckOutPath"];
            set => this["ToolCheckOutPath"] = value;
        }

        /// <summary>
        /// The folders the data converter searched, and its last source and target folders.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection DataConvertFromFolders
        {
            // The getter hands back the held collection itself, so changes made to it in place are
            // kept with the settings.
            get => (global::System.Collections.Specialized.StringCollection)this["DataConvertFromFolders"];
            set => this["DataConvertFromFolders"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DataConvertFromPath
        {
            // The source and target folders are separate keys, so setting one leaves the other as
            // it was.
            get => (string)this["DataConvertFromPath"];
            set => this["DataConvertFromPath"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DataConvertToPath
        {
            get => (string)this["DataConvertToPath"];
            set => this["DataConvertToPath"] = value;
        }
    

        /// <summary>
        /// The title new projects get, and whether the configuration dialog opens at start.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("New project")]
        public string ProjectTitleDefaultText
        {
            // The text "New project" comes from the attribute until a user value is saved.
            get => (string)this["ProjectTitleDefaultText"];
            set => this["ProjectTitleDefaultText"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowConfigDialog
        {
            get => (bool)this["ShowConfigDialog"];
            set => this["ShowConfigDialog"] = value;
        }
    }
}
