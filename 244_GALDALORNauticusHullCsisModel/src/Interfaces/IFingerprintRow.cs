/*
 * Row contract for save metadata: program version, UTC save time, schema version, user, OS,
 * machine and a free text field. Each has an Is…Null test and a Set…Null clear, so a missing entry
 * can be told from an empty one.
 */
using System;


namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface IFingerprintRow
    {
        string SavedByProgVersion { get; set; }
        DateTime SavedUTC { get; set; }
        string XSD_Version { get; set; }
        string User { get; set; }
        string OS { get; set; }
        string Machine { get; set; }
        string Misc { get; set; }

        /// <summary>
        /// The pairs follow the property order above; SavedUTC is a DateTime, so its null flag is
        /// the only way to see that it was never set.
        /// </summary>
        bool IsSavedByProgVersionNull();
        void SetSavedByProgVersionNull();

        bool IsSavedUTCNull();
        void SetSavedUTCNull();

        bool IsXSD_VersionNull();
        void SetXSD_VersionNull();

        bool IsUserNull();
        void SetUserNull();

        bool IsOSNull();
        void SetOSNull();

        bool IsMachineNull();
        void SetMachineNull();

        bool IsMiscNull();
        void SetMiscNull();
    }
}
