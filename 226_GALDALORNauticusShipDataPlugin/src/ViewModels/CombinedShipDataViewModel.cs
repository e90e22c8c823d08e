/*
 * Presents a combined ship-data view. On selection, it copies data from the first ShipData item in
 * the current workspace into the selected CombinedShipData and hands that ship's rules and the
 * general data to the state provider. It also watches two model properties so that two derived
 * flags update. The ApplicableRules handler is swapped only when the rules instance changes, while
 * the GeneralShipData handler is removed and re-added so it is attached once. Every selection ends
 * by announcing all exposed properties, whether or not the selection was combined data.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
    using System.ComponentModel;
    using System.Linq;

    public class CombinedShipDataViewModel : Observable, IEditSelectedViewModel
    {
        /// <summary>
        /// One provider lives for the whole view model and is reconfigured by ApplySelection on
        /// each applicable selection.
        /// </summary>
        private readonly GeneralShipDataStateProvider _stateProvider;
        /// <summary>
        /// The rules object currently carrying the handler, kept so the handler can be removed when
        /// another rules object is selected.
        /// </summary>
        private ApplicableRules _oldApplicableRules;

        public CombinedShipDataViewModel()
        {
            this._stateProvider = new GeneralShipDataStateProvider();
        }

        public CombinedShipData CombinedShipData { get; set; }

        public GeneralShipDataStateProvider StateProvider => this._stateProvider;

        public GeneralShipData GeneralShipData => this.CombinedShipData?.GeneralShipData;

        public MainDimensions MainDimensions => this.CombinedShipData?.MainDimensions;

        public FlareArea FlareArea => this.CombinedShipData?.FlareArea;

        public ApplicableRules ApplicableRules => this.CombinedShipData?.ApplicableRules;

        /// <summary>
        /// False when there is no combined data or no rules; true only when the torsional moment
        /// input type is GiveValue.
        /// </summary>
        public bool IsMaxStaticTorsionalMomentGivenValue
        {
            get
            {
                if (this.CombinedShipData == null) return false;
                if (this.CombinedShipData.ApplicableRules == null) return false;
                return this.CombinedShipData.ApplicableRules.MaxStaticTorsionalMomentInput == MaxStaticTorsionalMomentInputType.GiveValue;
            }
        }

        public bool IsChkMoreThan3DecksEnabled
        {
            get
            {
                if (this.CombinedShipData?.GeneralShipData == null)
                    return false;

                // Enabled for at most three decks; for example, 3 gives true and 4 gives false.
                return this.CombinedShipData.GeneralShipData.NoOfDecks <= 3;
            }
        }

        private void _applicableRules_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GALDALOR.Commons.ModelCore.ExpressionUtilities.GetName(() => this.CombinedShipData.ApplicableRules.MaxStaticTorsionalMomentInput))
            {
                this.RaisePropertyChanged(nameof(this.IsMaxStaticTorsionalMomentGivenValue));
            }
        }

        private void _generalShipDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GALDALOR.Commons.ModelCore.ExpressionUtilities.GetName(() => this.CombinedShipData.GeneralShipData.NoOfDecks))
            {
                this.RaisePropertyChanged(nameof(this.IsChkMoreThan3DecksEnabled));
            }
        }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            // Null if the selection is not combined data; the ShipData item is then not
            // applied.
            this.CombinedShipData = selectionChanged.Selected as CombinedShipData;

            // The first ShipData in the workspace is used, taken from the workspace items rather
            // than from the selection message.
            var selectedShipData = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace.Items
                .OfType<ShipData>().FirstOrDefault();
            if (selectedShipData != null && this.CombinedShipData != null)
            {
                this.CombinedShipData.GetDataFromShip(selectedShipData);

                var applicableRules = selectedShipData.ApplicableRules;
                this._stateProvider.ApplySelection(applicableRules, this.CombinedShipData.GeneralShipData);

                // Rebinding only on a new instance keeps a single handler on the same rules object
                // across repeated selections.
                if (applicableRules != this._oldApplicableRules)
                {
                    if (this._oldApplicableRules != null)
                    {
                        this._oldApplicableRules.PropertyChanged -= this._applicableRules_PropertyChanged;
                    }
                    this._oldApplicableRules = applicableRules;
                    applicableRules.PropertyChanged += this._applicableRules_PropertyChanged;
                }

                if (this.CombinedShipData?.GeneralShipData != null)
                {
                    // Removing before adding keeps exactly one handler when the same general data
                    // is selected again; removing a handler that was never added does nothing.
                    this.CombinedShipData.GeneralShipData.PropertyChanged -= this._generalShipDataPropertyChanged;
                    this.CombinedShipData.GeneralShipData.PropertyChanged += this._generalShipDataPropertyChanged;
                }
            }

            // Notifications are raised even when the selection was not combined data, so views see
            // the null values.
            this.RaisePropertyChanged(nameof(this.StateProvider));
            this.RaisePropertyChanged(nameof(this.CombinedShipData));
            this.RaisePropertyChanged(nameof(this.GeneralShipData));
            this.RaisePropertyChanged(nameof(this.MainDimensions));
            this.RaisePropertyChanged(nameof(this.FlareArea));
            this.RaisePropertyChanged(nameof(this.ApplicableRules));
            this.RaisePropertyChanged(nameof(this.IsMaxStaticTorsionalMomentGivenValue));
            this.RaisePropertyChanged(nameof(this.IsChkMoreThan3DecksEnabled));
        }
    }
}
