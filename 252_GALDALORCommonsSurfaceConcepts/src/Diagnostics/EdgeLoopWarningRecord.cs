/*
 * Mutable string record for one edge-loop warning row. EdgeLoopDiagnosisItem fills it for either a
 * face-level or an edge-level entry, and sets EdgeID only on edge-level rows. Every field is a
 * plain string, including IsRootCause, which holds Yes or No.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class EdgeLoopWarningRecord : IImportWarningRecord
    {
        #region private variables
        private string _warningMessage;
        private string _Name;
        private string _PanelScriptID;
        private string _FaceID;
        private string _EdgeID;
        private string _IsRootCause;
        private string _OcxID;
        private string _OcxGuidID;


        #endregion

        #region public properties

        public string WarningMessage
        {
            get => _warningMessage;
            set => _warningMessage = value;
        }
        public string Name
        {
            get => _Name;
            set => _Name = value;
        }

        public string PanelScriptID
        {
            get => _PanelScriptID;
            set => _PanelScriptID = value;
        }
        public string FaceID
        {
            get => _FaceID;
            set => _FaceID = value;
        }
        public string EdgeID
        {
            get => _EdgeID;
            set => _EdgeID = value;
        }
        public string IsRootCause
        {
            get => _IsRootCause;
            set => _IsRootCause = value;
        }
        public string OcxID
        {
            get => _OcxID;
            set => _OcxID = value;
        }
        public string OcxGuidID
        {
            get => _OcxGuidID;
            set => _OcxGuidID = value;
        }


        #endregion

        #region public methods
        /// <summary>
        /// Returns false for every input, so no record, not even this one, is reported as equal to
        /// another.
        /// </summary>
        public bool IsEqualTo(IImportWarningRecord other)
        {
            return false;
        }
        public bool HasSamePanelScriptID(IImportWarningRecord other)
        {
            // True only for another EdgeLoopWarningRecord whose PanelScriptID matches by ordinal
            // string comparison; two null IDs count as a match.
            return other is EdgeLoopWarningRecord warningRecord && warningRecord.PanelScriptID == this.PanelScriptID;
        }
        #endregion
    }
}
