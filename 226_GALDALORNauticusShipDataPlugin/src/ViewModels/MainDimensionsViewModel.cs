/*
 * Holds the selected main dimensions for editing. Each selection change casts the selected item
 * and raises a notification, even when the cast gives null.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public class MainDimensionsViewModel : Observable, IEditSelectedViewModel
    {
        public MainDimensions MainDim { get; set; }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            MainDim = selectionChanged.Selected as MainDimensions;
            RaisePropertyChanged(nameof(MainDim));
        }
    }
}
