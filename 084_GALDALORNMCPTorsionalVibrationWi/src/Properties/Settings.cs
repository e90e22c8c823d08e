/*
 * Typed user settings over ApplicationSettingsBase, shared through one synchronized Default
 * instance. Both switches read True until a stored user value replaces them.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Win.Properties
{
    /// <summary>
    /// User settings of the torsional vibration window: model tooltips and result chart annotations on or off.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool TooltipOn
        {
            // The indexer key must match the property name, which is the setting's name, or the
            // lookup fails.
            get { return (bool)this["TooltipOn"]; }
            // Assigning changes the value only in memory; it is stored when Save is called on the
            // settings.
            set { this["TooltipOn"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ShowAnnotations
        {
            get { return (bool)this["ShowAnnotations"]; }
            set { this["ShowAnnotations"] = value; }
        }
    }
}
