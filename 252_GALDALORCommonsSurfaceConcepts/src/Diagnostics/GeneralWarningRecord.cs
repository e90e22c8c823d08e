/*
 * Report record for a general warning that holds only its message text; both comparison methods
 * return false for any input, so it never matches another record.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class GeneralWarningRecord: IImportWarningRecord
    {
        private string _warningMessage;
        public string WarningMessage
        {
            get => _warningMessage;
            set => _warningMessage = value;
        }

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
