/*
 * Holds the plugin's user-scoped settings in one shared, synchronized instance reached through
 * Default. Each property reads and writes the settings store by a string key equal to its own
 * name. The store converts the text in DefaultSettingValue to the property's type. Values that are
 * not saved are stored per user.
 */
using System.Configuration;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Properties
{
    /// <summary>
    /// User settings of the scantlings plugin: the colour-coding legend (corner, frame, background, entry count with 0 for
    /// "limited by plot height", percent steps as "value colour" pairs), the text size of the 2D view and the YZ-grid snapping.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the instance so that reads and writes through
        /// Default are serialized across threads; every caller shares this one wrapper.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Use this accessor rather than new Settings(), so that all readers see the same loaded
        /// and changed values.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Top Left")]
        public string LegendLocation
        {
            // The indexer key must match the property name exactly, because the settings provider
            // stores and looks up values by that name; the cast assumes the stored value has the
            // property's type.
            get { return (string)this["LegendLocation"]; }
            set { this["LegendLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool LegendFrame
        {
            get { return (bool)this["LegendFrame"]; }
            set { this["LegendFrame"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LegendBackgroundColour
        {
            get { return (string)this["LegendBackgroundColour"]; }
            set { this["LegendBackgroundColour"] = value; }
        }

        /// <summary>
        /// The default text "0" is converted to an int.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LegendNumberOFEntries
        {
            get { return (int)this["LegendNumberOFEntries"]; }
            set { this["LegendNumberOFEntries"] = value; }
        }

        /// <summary>
        /// The default holds six comma-separated pairs, each a percent number, a space and a colour
        /// name, with the percents in ascending order: 0, 80, 90, 100, 110, 120.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0 DarkRed,80 Red,90 Orange,100 Green,110 Blue,120 DeepSkyBlue")]
        public string LegendPercentSteps
        {
            get { return (string)this["LegendPercentSteps"]; }
            set { this["LegendPercentSteps"] = value; }
        }

        /// <summary>
        /// The default text "12" is converted to a double.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("12")]
        public double FontSizeText
        {
            get { return (double)this["FontSizeText"]; }
            set { this["FontSizeText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UseReferencesToYZGrid
        {
            get { return (bool)this["UseReferencesToYZGrid"]; }
            set { this["UseReferencesToYZGrid"] = value; }
        }

        /// <summary>
        /// With no DefaultSettingValue, this collection stays null until it is first assigned, so
        /// readers must handle null.
        /// </summary>
        [UserScopedSetting]
        public System.Collections.Specialized.StringCollection Layers2D
        {
            get { return (System.Collections.Specialized.StringCollection)this["Layers2D"]; }
            set { this["Layers2D"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public double UVNodeSize
        {
            get { return (double)this["UVNodeSize"]; }
            set { this["UVNodeSize"] = value; }
        }

        /// <summary>
        /// The distance is kept as text with its unit, "0 mm" by default, not as a number.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0 mm")]
        public string ScantlingsMinimumDistance
        {
            get { return (string)this["ScantlingsMinimumDistance"]; }
            set { this["ScantlingsMinimumDistance"] = value; }
        }

        /// <summary>The folder of RuleCalculator.exe that the rule calculator command starts (null: the default folder).</summary>
        [UserScopedSetting]
        public string RuleCalculaterExeFilePath
        {
            // This setting has no default, so it is null until it is set.
            get { return (string)this["RuleCalculaterExeFilePath"]; }
            set { this["RuleCalculaterExeFilePath"] = value; }
        }

        /// <summary>The .nhrc file the rule calculator is started with.</summary>
        [UserScopedSetting]
        public string RuleCalculatorNhRcFile
        {
            // This setting also has no default and is null until it is set.
            get { return (string)this["RuleCalculatorNhRcFile"]; }
            set { this["RuleCalculatorNhRcFile"] = value; }
        }
    }
}
