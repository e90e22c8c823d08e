/*
 * Holds the user-scoped defaults of the shaft alignment model behind one shared instance. Each
 * property reads and writes the settings store under its own name. A change lasts beyond the
 * session only after Save is called on Default.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model.Properties
{
    /// <summary>
    /// User settings of the shaft alignment model: default material values (steel, sea water, oil, SI
    /// units) and the stored number formats ("" gives the default formats).
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized on it,
        /// and every caller shares this one object through Default.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// A default value string is converted to the property type the first time the setting is
        /// read with nothing stored for the user.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("7850")]
        public double Density
        {
            // The indexer key must match the property name exactly, and the cast assumes the
            // stored value is a double.
            get { return (double)this["Density"]; }
            set { this["Density"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1025")]
        public double WaterDensity
        {
            get { return (double)this["WaterDensity"]; }
            set { this["WaterDensity"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("900")]
        public double OilDensity
        {
            get { return (double)this["OilDensity"]; }
            set { this["OilDensity"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("206000000000")]
        public double ElasticModulus
        {
            get { return (double)this["ElasticModulus"]; }
            set { this["ElasticModulus"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("79200000000")]
        public double ShearModulus
        {
            get { return (double)this["ShearModulus"]; }
            set { this["ShearModulus"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string NumberFormats
        {
            get { return (string)this["NumberFormats"]; }
            set { this["NumberFormats"] = value; }
        }
    }
}
