/*
 * Application settings whose one shared instance is wrapped by Synchronized, so reads and writes
 * through Default are locked across threads; each property reads and writes its value by name
 * through the base indexer.
 */
namespace GALDALOR.NMCP.WorkflowManager.BL.Properties
{
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        /// <summary>
        /// The names of the projects opened last, newest first.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentProjects
        {
            get => (global::System.Collections.Specialized.StringCollection)this["RecentProjects"];
            set => this["RecentProjects"] = value;
        }
    }
}
