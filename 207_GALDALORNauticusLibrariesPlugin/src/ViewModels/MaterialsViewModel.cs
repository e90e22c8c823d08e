/*
 * Takes a selected object and keeps it when it is a Materials library. It then copies the current
 * ship data's ApplicableRules.IsObbeBexHSLC flag onto that library and refreshes each entry of its
 * MaterialList, setting the flag first. Bound views are told about the change afterwards.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class MaterialsViewModel : Observable, IEditSelectedViewModel
    {
        public Materials Materials { get; set; }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            // Any other selection type yields null here. The notification at the end still runs,
            // so views drop the library they showed before.
            Materials = selectionChanged.Selected as Materials;

            if (Materials != null)
            {
                Materials.IsHSLC = ShipData.Plugin.Model.ShipData.CurrentInstance().ApplicableRules.IsObbeBexHSLC;

                foreach (var material in Materials.MaterialList)
                {
                    material.Refresh();
                }
            }

            RaisePropertyChanged(nameof(Materials));
        }
    }
}
