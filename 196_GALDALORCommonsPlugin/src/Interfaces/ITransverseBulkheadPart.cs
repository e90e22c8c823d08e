/*
 * Declares default setup plus continuity and membership queries for panels passed as object.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ITransverseBulkheadPart
    {
        void SetDefault();
        string GetContinuity(object panel);
        bool IsTransversBulkheadPanel(object panel);
    }
}
