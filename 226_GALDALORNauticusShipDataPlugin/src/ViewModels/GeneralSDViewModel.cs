/*
 * Exposes the selected GeneralShipData and one state provider to its view. A selection stores the
 * object, or null for other types. When the message's Item is a ShipData, its rules and that
 * general data, possibly null, go to the provider's ApplySelection; otherwise the provider keeps
 * its previous state. Both properties are then announced, since neither raises notifications
 * itself.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    public class GeneralSDViewModel : Observable, IEditSelectedViewModel
    {
        private readonly GeneralShipDataStateProvider _stateProvider;

        public GeneralSDViewModel()
        {
            this._stateProvider = new GeneralShipDataStateProvider();
        }

        public GeneralShipData GeneralShipData { get; set; }

        public GeneralShipDataStateProvider StateProvider => this._stateProvider;

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            this.GeneralShipData = selectionChanged.Selected as GeneralShipData;

            if (selectionChanged.Item is ShipData shipData)
            {
                var applicableRules = shipData.ApplicableRules;
                this._stateProvider.ApplySelection(applicableRules, this.GeneralShipData);
            }

            this.RaisePropertyChanged(nameof(this.StateProvider));
            this.RaisePropertyChanged(nameof(this.GeneralShipData));
        }
    }
}
