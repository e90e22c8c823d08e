/*
 * Flat string row for one surface warning, filled by SurfaceDiagnosisItem for both top-level and
 * edge or face records. Every field is a plain get/set string. IsRootCause holds the text "Yes" or
 * "No" as set there, and ChildID is set only on second-level records. OcxID and OcxGuidID are
 * empty strings when no external reference is present.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class SurfaceWarningRecord : IImportWarningRecord
    {
        private string _warningMessage;
        private string _Name;
        private string _PanelScriptID;
        private string _SurfaceID;
        private string _ChildID;
        private string _IsRootCause;
        private string _OcxID;
        private string _OcxGuidID;

        public string WarningMessage
        {
            get { return _warningMessage; }
            set { _warningMessage = value; }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public string PanelScriptID
        {
            get { return _PanelScriptID; }
            set { _PanelScriptID = value; }
        }

        public string SurfaceID
        {
            get { return _SurfaceID; }
            set { _SurfaceID = value; }
        }

        public string ChildID
        {
            get { return _ChildID; }
            set { _ChildID = value; }
        }

        public string IsRootCause
        {
            get { return _IsRootCause; }
            set { _IsRootCause = value; }
        }

        public string OcxID 
        {
            get { return _OcxID; }
            set { _OcxID = value; }         
        }

        public string OcxGuidID
        {
            get { return _OcxGuidID; }
            set { _OcxGuidID = value; }
        }

        /// <summary>
        /// Always false, so no record reports equality with any other, including itself.
        /// </summary>
        public bool IsEqualTo(IImportWarningRecord other)
        {
            return false;
        }

        /// <summary>
        /// True only when other is a SurfaceWarningRecord with an equal PanelScriptID by string
        /// equality; two null IDs count as equal. A null argument or another record type gives
        /// false.
        /// </summary>
        public bool HasSamePanelScriptID(IImportWarningRecord other)
        {
            SurfaceWarningRecord swr = other as SurfaceWarningRecord;

            if (swr != null && swr.PanelScriptID == this.PanelScriptID)
            {
                return true;
            }

            return false;
        }

    }
}
