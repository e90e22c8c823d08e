using System.Configuration;

namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// The file handler's upload settings, read from the application's config file (section
    /// GALDALOR.Nauticus.Hull.FileHandler.SettingsFHH) with these defaults.
    /// </summary>
    internal sealed class SettingsFHH : ApplicationSettingsBase
    {
        private static readonly SettingsFHH defaultInstance = (SettingsFHH)Synchronized(new SettingsFHH());

        public static SettingsFHH Default { get { return defaultInstance; } }

        /// <summary>Files too large to read into memory are streamed through gzip instead of refused.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool AcceptLargeFiles { get { return (bool)this["AcceptLargeFiles"]; } }

        [ApplicationScopedSetting]
        [DefaultSettingValue("GZip")]
        public CompressionType UseCompression { get { return (CompressionType)this["UseCompression"]; } }
    }
}
