/*
 * Holds the identification data from the current selection and tells bindings when it changes.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public class IdentificationDataViewModel : Observable, IEditSelectedViewModel
    {
        public IdentificationData IdentificationData
        {
            get; private set;
        }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            IdentificationData = selectionChanged.Selected as IdentificationData;
            // A selection of another type sets the property to null but raises no notification, so
            // bindings keep showing the old data.
            if (IdentificationData == null)
                return;
            RaisePropertyChanged(nameof(IdentificationData));
        }
    }
}
