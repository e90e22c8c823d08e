/*
 * Holds the Materials object picked in the current selection and announces it to bound views.
 */
using System.Runtime.CompilerServices;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public class MaterialsViewModel : Observable, IEditSelectedViewModel
    {
        public Materials Materials { get; set; }

        /// <summary>
        /// The cast uses "as", so any selection that is not Materials sets the property to null;
        /// the notification is raised by hand because the auto-property setter does not raise one.
        /// </summary>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            Materials = selectionChanged.Selected as Materials;
            RaisePropertyChanged("Materials");
        }
    }
}
