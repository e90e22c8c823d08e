/*
 * Holds per-user boolean flags, two for each applicable-rules tab, read through the string-keyed
 * indexer of ApplicationSettingsBase. Default is one shared instance wrapped by Synchronized, so
 * every caller sees the same loaded values and access to the settings collection is serialized.
 */
using System.Configuration;

namespace GALDALOR.Nauticus.ShipData.Plugin
{
    /// <summary>
    /// The user's settings of the ship data plugin: which applicable-rules tabs are hidden or inactive (none by default).
    /// </summary>
    public sealed class ShipDataSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// The cast back to ShipDataSettings works because Synchronized returns the instance it was
        /// given, now marked synchronized. A separately constructed ShipDataSettings would not be
        /// this shared instance.
        /// </summary>
        public static ShipDataSettings Default { get; } = (ShipDataSettings)Synchronized(new ShipDataSettings());

        /// <summary>
        /// Each getter indexes the settings by its own name through nameof, so renaming a property
        /// also renames its stored key, and values saved under the old name no longer load. The
        /// string default "False" is converted to bool when no user value exists.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool BulkTabInactive => (bool)this[nameof(BulkTabInactive)];

        /// <summary>
        /// Invisible and Inactive are separate flags for the same tab. Both may be true at once,
        /// and this class never ties one to the other.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool BulkTabInvisible => (bool)this[nameof(BulkTabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HarmonisedTabInactive => (bool)this[nameof(HarmonisedTabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HarmonisedTabInvisible => (bool)this[nameof(HarmonisedTabInvisible)];

        /// <summary>
        /// MELVENIX, ObbeBex and Rv5 are tab names used as they stand. Every pair below follows the
        /// same Inactive and Invisible pattern as the pairs above.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool MELVENIXTabInactive => (bool)this[nameof(MELVENIXTabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool MELVENIXTabInvisible => (bool)this[nameof(MELVENIXTabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexHSLCTabInactive => (bool)this[nameof(ObbeBexHSLCTabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexHSLCTabInvisible => (bool)this[nameof(ObbeBexHSLCTabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexOffshoreTabInactive => (bool)this[nameof(ObbeBexOffshoreTabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexOffshoreTabInvisible => (bool)this[nameof(ObbeBexOffshoreTabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexRUNAVTabInactive => (bool)this[nameof(ObbeBexRUNAVTabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexRUNAVTabInvisible => (bool)this[nameof(ObbeBexRUNAVTabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexRUYACHTTabInactive => (bool)this[nameof(ObbeBexRUYACHTTabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ObbeBexRUYACHTTabInvisible => (bool)this[nameof(ObbeBexRUYACHTTabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Rv5TabInactive => (bool)this[nameof(Rv5TabInactive)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Rv5TabInvisible => (bool)this[nameof(Rv5TabInvisible)];

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TankTabInactive => (bool)this[nameof(TankTabInactive)];

        /// <summary>
        /// There is no setter here. A new value has to be written through the indexer under the
        /// same name and stored with the base class's Save.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TankTabInvisible => (bool)this[nameof(TankTabInvisible)];
    }
}
