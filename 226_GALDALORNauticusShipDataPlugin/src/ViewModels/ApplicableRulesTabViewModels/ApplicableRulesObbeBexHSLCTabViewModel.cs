/*
 * Registers with the parent view model under RuleCategory.OBBEBEX_HSLC and takes its shared
 * ApplicableRules object. From that object it builds five notation lists (passenger, cargo,
 * patrol, service and crew), using the refresh methods of one VesselDictionaries instance.
 * DryCargo_PropertyChanged passes the rules and all five lists to
 * HandleVesselSelectionHSLC.HandleHSLC inside an undo scope. The constructor attaches a handler to
 * the rules object's PropertyChanged event, and Dispose removes that handler again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    /// <summary>
    /// Tab for the OBBEBEX_HSLC rule category, holding one notation list per craft type built from
    /// the shared rules.
    /// </summary>
    public class ApplicableRulesObbeBexHSLCTabViewModel : GALDALOR.Commons.Plugin.Model.Observable, IApplicableRulesObbeBexHSLCTabViewModel, IApplicableRulesTabViewModel, IDisposable
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;
        private readonly CachedDictionaryHolder<NotationHSLC> _passengerList;
        private readonly CachedDictionaryHolder<NotationHSLC> _cargoList;
        private readonly CachedDictionaryHolder<NotationHSLC> _patrolList;
        private readonly CachedDictionaryHolder<NotationHSLC> _serviceList;
        private readonly CachedDictionaryHolder<NotationHSLC> _crewList;
        private readonly ApplicableRules _obbeBexHSLCRules;
        private bool _disposed;
        private readonly HandleVesselSelectionHSLC _handleSelectionHSLC = new HandleVesselSelectionHSLC();
        private bool _isEnabled;

        public ApplicableRulesObbeBexHSLCTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            // Any exception during construction is written to the console and swallowed, so the
            // object can still exist with some fields left null.
            try
            {
                // Subscription runs before the null check below, so the tab is registered even
                // when there are no rules.
                applicableRulesViewModel.Subscribe(RuleCategory.OBBEBEX_HSLC, this);
                _applicableRulesViewModel = applicableRulesViewModel;

                _obbeBexHSLCRules = applicableRulesViewModel.ApplicableRules;

                // With no rules the constructor stops here. The command and all five lists stay
                // null, and so do the list properties that return them.
                if (_obbeBexHSLCRules == null)
                    return;

                HSLCClassNotationSelectionCommand = new ApplicableRules_ObbeBexHSLCTab_ClassNotationSelectionCommand(this);

                _obbeBexHSLCRules.PropertyChanged += _obbeBexHSLCRules_PropertyChanged;

                // All five holders share this one VesselDictionaries instance, and each uses one
                // of its refresh methods as its factory.
                var vesselDictionaries = new VesselDictionaries(_obbeBexHSLCRules);
                    
                _passengerList = new CachedDictionaryHolder<NotationHSLC>(vesselDictionaries.RefreshPassengerCraft);
                _cargoList = new CachedDictionaryHolder<NotationHSLC>(vesselDictionaries.RefreshCargoCraft);
                _patrolList = new CachedDictionaryHolder<NotationHSLC>(vesselDictionaries.RefreshPatrolCraft);
                _serviceList = new CachedDictionaryHolder<NotationHSLC>(vesselDictionaries.RefreshService);
                _crewList = new CachedDictionaryHolder<NotationHSLC>(vesselDictionaries.RefreshCrew);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void AfterUndoRedo()
        {
        }

        public IEnumerable<KeyValuePair<NotationHSLC, string>> PassengerList => _passengerList;

        public IEnumerable<KeyValuePair<NotationHSLC, string>> CargoList => _cargoList;

        public IEnumerable<KeyValuePair<NotationHSLC, string>> PatrolList => _patrolList;

        public IEnumerable<KeyValuePair<NotationHSLC, string>> ServiceList => _serviceList;

        public IEnumerable<KeyValuePair<NotationHSLC, string>> CrewList => _crewList;

        public ApplicableRules_ObbeBexHSLCTab_ClassNotationSelectionCommand HSLCClassNotationSelectionCommand { get; private set; }

        public IApplicableRules ObbeBexHSLCRules => _obbeBexHSLCRules;

        /// <summary>
        /// Notifies bindings on every set, even when the value is unchanged.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;

            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsVisible => !ShipDataSettings.Default.ObbeBexHSLCTabInvisible;

        public bool IsInactive => ShipDataSettings.Default.ObbeBexHSLCTabInactive;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void _obbeBexHSLCRules_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public void DryCargo_PropertyChanged()
        {
            try
            {
                // The undo scope is opened on the parent's current ApplicableRules. Complete is
                // reached only when HandleHSLC returns without throwing; any exception is written
                // to the console instead.
                using (UndoTransactionScope undoTS = _applicableRulesViewModel.ApplicableRules.BeginUndoScope(null))
                {
                    HandleVesselSelectionHSLC.HandleHSLC(_obbeBexHSLCRules,
                                                         PassengerList,
                                                         CargoList,
                                                         PatrolList,
                                                         ServiceList,
                                                         CrewList);
                    undoTS.Complete();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. The handler is removed only on
        /// explicit disposal and only if rules were present, because the constructor attaches it
        /// only in that case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing && _obbeBexHSLCRules != null)
            {
                _obbeBexHSLCRules.PropertyChanged -= _obbeBexHSLCRules_PropertyChanged;
            }

            _disposed = true;
        }
    }
}
