/*
 * Keeps the selected Openings library for bound views. A selection of any other type is ignored,
 * so the Openings held before stays in place and no change is announced.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class OpeningsViewModel : Observable, IEditSelectedViewModel
    {
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            if (selectionChanged.Selected is Openings openings)
            {
                Openings = openings;

                RaisePropertyChanged(nameof(Openings));
            }
        }

        public Openings Openings { get; private set; }
    }
}
