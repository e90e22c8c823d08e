namespace GALDALOR.NMCP.WorkflowManager.BL.Properties
{
    /// <summary>
    /// Settings the workflow manager reads: the default local database and auto-recovery.
    /// </summary>
    public sealed partial class Settings
    {
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=|DataDirectory|workflow.db")]
        public string DefaultSqliteDbConnection => (string)this["DefaultSqliteDbConnection"];

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoRecovery
        {
            get => (bool)this["AutoRecovery"];
            set => this["AutoRecovery"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AutoRecoveryFolder
        {
            get => (string)this["AutoRecoveryFolder"];
            set => this["AutoRecoveryFolder"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int AutoRecoveryTime
        {
            get => (int)this["AutoRecoveryTime"];
            set => this["AutoRecoveryTime"] = value;
        }
    }
}
