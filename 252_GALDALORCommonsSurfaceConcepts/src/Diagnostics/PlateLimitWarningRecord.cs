/*
 * Holds one plate limit warning row as strings, and offers two comparisons: a full match of the
 * row and a match on its panel only.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    /// <summary>
    /// One row of the plate limit warning and error tables.
    /// </summary>
    public class PlateLimitWarningRecord : IImportWarningRecord
    {
        public string WarningMessage { get; set; }
        public string Panel_Name { get; set; }
        public string PanelScriptID { get; set; }
        public string PlateName { get; set; }
        public string IsRootCause { get; set; }
        public string LimitID { get; set; }
        public string LimitGuidID { get; set; }

        /// <summary>
        /// Rows match on panel script id, plate name, limit id and message. Panel_Name, IsRootCause
        /// and LimitGuidID are ignored, and a record of any other type never matches.
        /// </summary>
        public bool IsEqualTo(IImportWarningRecord other)
        {
            var record = other as PlateLimitWarningRecord;
            return record != null && record.PanelScriptID == PanelScriptID && record.PlateName == PlateName && record.LimitID == LimitID
                   && record.WarningMessage == WarningMessage;
        }

        /// <summary>
        /// Only the panel script id is compared, so every plate and limit row of one panel matches.
        /// </summary>
        public bool HasSamePanelScriptID(IImportWarningRecord other)
        {
            var record = other as PlateLimitWarningRecord;
            return record != null && record.PanelScriptID == PanelScriptID;
        }
    }
}
