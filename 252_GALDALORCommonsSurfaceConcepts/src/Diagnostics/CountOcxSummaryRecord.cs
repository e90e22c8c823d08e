/*
 * Holds the text and two counts of a summary warning as plain read/write properties backed by
 * private fields, which CountOcxSummaryDiagnosisItem fills through an object initialiser.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class CountOcxSummaryRecord : IImportWarningRecord
    {
        private string _objectSummray;
        private int _count1;
        private int _count2;

        public string ObjectSummary
        {
            get { return _objectSummray; }
            set { _objectSummray = value; }
        }

        public int Count1
        {
            get { return _count1; }
            set { _count1 = value; }
        }

        public int Count2
        {
            get { return _count2; }
            set { _count2 = value; }
        }


        /// <summary>
        /// Reports no match for any record passed in, whatever its contents.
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
