namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Commands;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

    /// <summary>
    /// Handles OBBEBEX RUYACHT functionality for applicable rules.
    /// </summary>
    public class ApplicableRulesObbeBexRUYACHTTabViewModel :
        GALDALOR.Commons.Plugin.Model.Observable,
        IApplicableRulesObbeBexRUYACHTTabViewModel,
        IDisposable
    {
        /// <summary>
        /// The applicable rules view model.
        /// </summary>
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;

        /// <summary>
        /// The service list.
        /// </summary>
        private readonly CachedDictionaryHolder<NotationRUYACHT> _serviceList;

        /// <summary>
        /// The obbebex rule set rule.
        /// </summary>
        private readonly ApplicableRules _obbeBexRUYACHTRules;

        /// <summary>
        /// The disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The vessel selection.
        /// </summary>
        private readonly HandleVesselSelectionRUYACHT _handleSelectionRUYACHT = new HandleVesselSelectionRUYACHT();

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicableRulesObbeBexRUYACHTTabViewModel"/> class.
        /// </summary>
        /// <param name="applicableRulesViewModel">The applicable rules view model.</param>
        public ApplicableRulesObbeBexRUYACHTTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            try
            {
                // The tab registers with the parent view model before the rule model is checked,
                // so it is subscribed even when the constructor returns early.
                applicableRulesViewModel.Subscribe(RuleCategory.OBBEBEX_RUYACHT, this);
                _applicableRulesViewModel = applicableRulesViewModel;

                _obbeBexRUYACHTRules = applicableRulesViewModel.ApplicableRules;
                // With no rule model the command, handler and service list are all left unset, so
                // RUYACHTClassNotationSelectionCommand and ServiceList stay null.
                if (_obbeBexRUYACHTRules == null)
                {
                    return;
                }

                RUYACHTClassNotationSelectionCommand = new ApplicableRules_ObbeBexRUYACHTTab_ClassNotationSelectionCommand(this);

                // This subscription is the one Dispose removes, so the model does not keep the tab
                // alive through the handler.
                _obbeBexRUYACHTRules.PropertyChanged += _obbeBexRUYACHTRules_PropertyChanged;

                var vesselDictionaries = new VesselDictionaries(_obbeBexRUYACHTRules);
                // The service list is built from the same rule model, so its entries follow that
                // model's rule set.
                _serviceList = new CachedDictionaryHolder<NotationRUYACHT>(vesselDictionaries.RefreshServiceRUYACHT);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Called after an undo or redo.
        /// </summary>
        public void AfterUndoRedo()
        {
        }

        /// <summary>
        /// Gets the service list.
        /// </summary>
        public IEnumerable<KeyValuePair<NotationRUYACHT, string>> ServiceList => _serviceList;

        /// <summary>
        /// Gets the ApplicableRules_ObbeBexRUYACHTTab_ClassNotationSelectionCommand
        /// </summary>
        public ApplicableRules_ObbeBexRUYACHTTab_ClassNotationSelectionCommand RUYACHTClassNotationSelectionCommand { get; private set; }

        /// <summary>
        /// Gets the applicable rules model.
        /// </summary>
        public IApplicableRules ObbeBexRUYACHTRules => _obbeBexRUYACHTRules;

        /// <summary>
        /// The is enabled.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled or not. This
        /// value is set to true in case the user is using OBBEBEX RUYACHT rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get => _isEnabled;

            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Gets a value whether tab is visible.
        /// </summary>
        public bool IsVisible => !ShipDataSettings.Default.ObbeBexRUYACHTTabInvisible;

        /// <summary>
        /// Gets a value whether tab is inactive.
        /// </summary>
        public bool IsInactive => ShipDataSettings.Default.ObbeBexRUYACHTTabInactive;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the _obbeBexRUYACHTRules.
        /// </summary>
        private void _obbeBexRUYACHTRules_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Cargo handling as property.
        /// </summary>
        public void DryCargo_PropertyChanged()
        {
            try
            {
                // All changes made while handling the selection go into one undo scope, so one
                // undo reverts them together.
                using (UndoTransactionScope tr = _applicableRulesViewModel.ApplicableRules.BeginUndoScope())
                {
                    // The static handler is called, so the _handleSelectionRUYACHT instance field
                    // plays no part here.
                    HandleVesselSelectionRUYACHT.HandleRUYACHT(_obbeBexRUYACHTRules, ServiceList);
                    tr.Complete();
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console; if Complete was not reached, the undo
                // scope is disposed without completing.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing, so the handler is removed at most
            // once.
            if (this._disposed)
            {
                return;
            }

            if (disposing && _obbeBexRUYACHTRules != null)
            {
                // The handler is only removed when the constructor found a rule model and
                // subscribed to it.
                _obbeBexRUYACHTRules.PropertyChanged -= _obbeBexRUYACHTRules_PropertyChanged;
            }

            this._disposed = true;
        }
    }
}
