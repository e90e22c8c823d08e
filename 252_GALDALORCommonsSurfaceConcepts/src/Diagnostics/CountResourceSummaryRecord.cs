/*
 * Stores a summary text and one object count as mutable properties over private fields, which
 * CountResourceSummaryDiagnosisItem fills.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class CountResourceSummaryRecord : IImportWarningRecord
    {
        private string _objectSummray;
        private int _objectCount;

        public string ObjectSummary
        {
            get { return _objectSummray; }
            set { _objectSummray = value; }
        }

        public int ObjectCount
        {
            get { return _objectCount; }
            set { _objectCount = value; }
        }


        /// <summary>
        /// Both comparison methods answer false for every argument, so no record counts as equal to
        /// another or as sharing a panel script ID.
        /// </summary>
        public bool IsEqualTo(IImportWarningRecord other)
        {
            return false;
        }

        public bool HasSamePanelScriptID(IImportWarningRecord other)
        {
            return false;
        }

    }
}
