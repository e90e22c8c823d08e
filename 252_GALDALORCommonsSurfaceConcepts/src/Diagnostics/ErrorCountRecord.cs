/*
 * Report record holding a count summary text and its number, produced by
 * ErrorCounterDiagnosisItem.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class ErrorCountRecord: IImportWarningRecord
    {
        private string _countSummary;
        private int _counter;

        public string CountSummary
        {
            get => _countSummary;
            set => _countSummary = value;
        }

        public int Counter
        {
            get => _counter;
            set => _counter = value;
        }

        /// <summary>
        /// Both comparison methods return false for any input, so a count record never matches
        /// another record.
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
