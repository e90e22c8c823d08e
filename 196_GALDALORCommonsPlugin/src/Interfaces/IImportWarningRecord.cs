/*
 * Declares two checks between warning records: same panel script ID, and full equality.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IImportWarningRecord
    {
        bool HasSamePanelScriptID(IImportWarningRecord other);
        bool IsEqualTo(IImportWarningRecord other);
    }
}
