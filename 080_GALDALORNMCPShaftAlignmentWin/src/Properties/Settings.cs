/*
 * Holds the user-scoped settings of the shaft alignment window, read and written through the
 * shared Settings.Default instance. Each property reads or writes the base class indexer under its
 * own name and casts the stored value. Until a value is written, the DefaultSettingValue string is
 * converted to the property's type. Changes persist only after Save, as the operating-condition
 * dialog does for the two import settings.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Win.Properties
{
    /// <summary>
    /// User settings of the shaft alignment window: number formats ("" gives the defaults), report
    /// folder and colour printing, the tilt dialog jump, and how crankshafts are imported.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that its values can be read and written from several
        /// threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string NumberFormats
        {
            get { return (string)this["NumberFormats"]; }
            set { this["NumberFormats"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string ExportReportFolder
        {
            get { return (string)this["ExportReportFolder"]; }
            set { this["ExportReportFolder"] = value; }
        }

        /// <summary>
        /// Starts as true, so reports print in colour until the user turns this off.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool IsColorPrint
        {
            get { return (bool)this["IsColorPrint"]; }
            set { this["IsColorPrint"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool IsJumpToTiltFeature
        {
            get { return (bool)this["IsJumpToTiltFeature"]; }
            set { this["IsJumpToTiltFeature"] = value; }
        }

        /// <summary>
        /// Written by DlgMatchOperatingConditionSetting from its "Ask when the operating conditions
        /// differ" check box.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ShowCrankshaftImport
        {
            get { return (bool)this["ShowCrankshaftImport"]; }
            set { this["ShowCrankshaftImport"] = value; }
        }

        /// <summary>
        /// Written by DlgMatchOperatingConditionSetting: true matches operating conditions by their
        /// order, false by their name.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool AcceptConditionMatchSettings
        {
            get { return (bool)this["AcceptConditionMatchSettings"]; }
            set { this["AcceptConditionMatchSettings"] = value; }
        }
    }
}
