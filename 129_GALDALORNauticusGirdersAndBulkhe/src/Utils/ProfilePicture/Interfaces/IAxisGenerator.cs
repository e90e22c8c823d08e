/*
 * Contract for an axis builder that exposes an observable list of axis entries, a settable unit
 * size and a Generate call.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces
{
    public interface IAxisGenerator
    {
        ObservableList<AxisEntry> AxisSource { get; }
        double CurrentSizeOfUnit { get; set; }
        void Generate();
    }
}
