/*
 * Holds the FlareArea under edit; each selection stores the selected object, or null when it is
 * something else, and notifies bindings because the auto-property raises nothing itself.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    public class FlareAreaViewModel : Observable, IEditSelectedViewModel
    {
        #region Public Properties

        public FlareArea FlareArea { get; set; }
        #endregion


        #region Public Methods

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            this.FlareArea = selectionChanged.Selected as FlareArea;
            this.RaisePropertyChanged(nameof(this.FlareArea));
        }

        #endregion
    }
}
