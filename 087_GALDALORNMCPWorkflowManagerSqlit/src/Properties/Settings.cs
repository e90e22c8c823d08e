namespace GALDALOR.NMCP.WorkflowManager.Sqlite.Properties
{
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        /// <summary>
        /// How many times the database has been opened since it was last vacuumed.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int VacuumCounter
        {
            get => (int)this["VacuumCounter"];
            set => this["VacuumCounter"] = value;
        }
    }
}
