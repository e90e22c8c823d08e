/*
 * Coordinates the applicable-rules editor. When an ApplicableRules object is selected, it rebuilds
 * one child tab view model per rule family, passing this object as the parent of each, builds a
 * cached rule-version list, and listens to the model's PropertyChanged. Tab view models are
 * recorded by rule category, and only the one whose key matches the model's RuleCategory is
 * enabled. A RuleCategory change re-enables tabs, refreshes the version list, picks a default
 * version and clears conflicting notations. Workspace messages forward undo/redo to enabled tabs
 * and prune cross-section cache rows whose item has left the workspace.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Input;

    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.ShipData.Plugin.Commands;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;
    using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

    using OBBEBEX.Sigma.ApplicationCore;
    using System.Linq.Expressions;

    public class ApplicableRulesViewModel : Observable, IEditSelectedViewModel, IApplicableRulesViewModel
    {
        #region Fields

        private ApplicableRules _applicableRules;

        private ApplicableRulesBulkTabViewModel _bulkViewModel;

        private CsisShipData _csisShipData;

        private ApplicableRulesMelvenixTabViewModel _melvenixViewModel;

        private ApplicableRulesHarmonisedTabViewModel _harmonisedViewModel;

        /// <summary>
        /// Cached list of rule versions, each entry keyed by an int version whose text value is
        /// searched for "IACS" when a default is chosen; a new holder is built on every new
        /// selection.
        /// </summary>
        private CachedDictionaryHolder<int> _ruleVersionList;

        private RuleVersionListProvider _ruleVersionListProvider;

        private ApplicableRulesRv5TabViewModel _rv5ViewModel;

        private ApplicableRulesObbeBexOffshoreTabViewModel _obbeBexOffshoreViewModel;

        private ApplicableRulesObbeBexHSLCTabViewModel _obbeBexHSLCViewModel;

        private ApplicableRulesObbeBexRUNAVTabViewModel _obbeBexRUNAVViewModel;

        private ApplicableRulesObbeBexRUYACHTTabViewModel _obbeBexRUYACHTViewModel;

        /// <summary>
        /// Tab view models keyed by rule category; the dictionary is replaced in
        /// CreateChildViewModels on each new selection.
        /// </summary>
        private Dictionary<RuleCategory, IApplicableRulesTabViewModel> _subscribedViewModels;

        private ApplicableRulesTankTabViewModel _tankTabViewModel;

        #endregion


        #region Constructors and Destructor

        public ApplicableRulesViewModel()
        {
            // With no event aggregator registered, the null-conditional call skips the
            // subscription, so workspace messages never reach this instance.
            var ea = ServiceContainer.Current.Resolve<IEventAggregator>();
            ea?.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }

        public void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // Undo/redo stack messages are forwarded to the tabs only while the workspace's
            // current selection is an ApplicableRules object.
            if (workspaceChanged.ChangeInfo == ChangeIncidents.ClearUndoStack ||
                workspaceChanged.ChangeInfo == ChangeIncidents.ClearRedoStack)
            {
                if (workspaceChanged.Workspace is PluginWorkspace workspace)
                {
                    if (workspace.SelectionContext.Selected is ApplicableRules)
                    {
                        AfterUndoRedo();
                    }
                }
            }

            if (workspaceChanged.ChangeInfo == ChangeIncidents.ItemRemoved ||
                workspaceChanged.ChangeInfo == ChangeIncidents.ClearWorkspaceAndItems)
            {
                // remove cross section data cache that related to the removed item
                try
                {
                    // If the current ShipData, its CSIS data, the data set or the cache table is
                    // missing, the chain yields null and nothing is removed.
                    var crossSectDataCacheTable = ShipData.CurrentInstance()?.CsisShipData?.DataSet?.CCrossSectDataCache;
                    if (crossSectDataCacheTable != null)
                    {
                        // Select() with no filter returns every row as a separate array, so
                        // marking rows deleted inside the loop does not disturb the iteration.
                        var rows = crossSectDataCacheTable.Select();
                        for (int i = 0; i < rows.Length; ++i)
                        {
                            var row = (ShipDataDS.CCrossSectDataCacheRow)rows[i];
                            // A row is kept when its mId is null or some workspace item has that
                            // ScriptableName; for example, with items A and B, a row with mId C is
                            // deleted while a row with mId A stays.
                            if (!row.IsmIdNull() && workspaceChanged.Workspace.Items.Any(wsi => wsi.ScriptableName == row.mId) == false)
                            {
                                row.Delete();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged at debug level and not rethrown, so a workspace
                    // change is never interrupted by cache cleanup.
                    LogService.Debug("Fail to remove CrossSectDataCache data from csis.\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Only enabled tabs are told, which by EnableSubscribedViews is the tab whose category
        /// matches the current RuleCategory.
        /// </summary>
        private void AfterUndoRedo()
        {
            foreach (var model in this._subscribedViewModels)
            {
                var viewModel = model.Value;
                if (viewModel.IsEnabled)
                {
                    viewModel.AfterUndoRedo();
                }
            }
        }
        #endregion


        #region Public Properties

        public ApplicableRulesRv5TabViewModel Rv5ViewModel => this._rv5ViewModel;

        public ApplicableRulesObbeBexOffshoreTabViewModel ObbeBexOffshoreViewModel => this._obbeBexOffshoreViewModel;

        public ApplicableRulesObbeBexHSLCTabViewModel ObbeBexHSLCViewModel => this._obbeBexHSLCViewModel;

        public ApplicableRulesObbeBexRUNAVTabViewModel ObbeBexRUNAVViewModel => this._obbeBexRUNAVViewModel;

        public ApplicableRulesObbeBexRUYACHTTabViewModel ObbeBexRUYACHTViewModel => this._obbeBexRUYACHTViewModel;

        public IApplicableRulesHarmonisedTabViewModel HarmonisedViewModel => this._harmonisedViewModel;

        public IApplicableRulesBulkTabViewModel BulkViewModel => this._bulkViewModel;

        public IApplicableRulesTankTabViewModel TankViewModel => this._tankTabViewModel;

        public IApplicableRulesMelvenixTabViewModel MelvenixViewModel => this._melvenixViewModel;

        public ApplicableRules ApplicableRules
        {
            get => this._applicableRules;
            private set
            {
                this._applicableRules = value;
                this.RaisePropertyChanged(nameof(this.ApplicableRules));
            }
        }

        public ICommand RuleVersionChangedCommand { get; private set; }

        public CsisShipData CsisShipData => this._csisShipData;

        /// <summary>
        /// The setter also re-announces ApplicableRules, so bindings that read the rule version
        /// from the model re-evaluate against the new list.
        /// </summary>
        public CachedDictionaryHolder<int> RuleVersionList
        {
            get => this._ruleVersionList;
            private set
            {
                this._ruleVersionList = value;
                this.RaisePropertyChanged(nameof(this.RuleVersionList));
                this.RaisePropertyChanged(nameof(this.ApplicableRules));
            }
        }


        /// <summary>
        /// Dictionary.Add throws on a second registration for the same category; registrations made
        /// while CreateChildViewModels builds the tabs land in the fresh dictionary.
        /// </summary>
        public void Subscribe(RuleCategory category, IApplicableRulesTabViewModel viewModel)
        {
            this._subscribedViewModels.Add(category, viewModel);
        }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            // Other selections are ignored, leaving the previous rules object, tabs and
            // subscription in place.
            if (!(selectionChanged.Selected is ApplicableRules applicableRules))
            {
                return;
            }

            // These visibility refreshes run even when the same object is selected again, because
            // they come before the identity check; on the very first selection Rv5ViewModel is
            // still null and they are skipped.
            this.Rv5ViewModel?.InvokeIsNAABSAVisible();
            this.Rv5ViewModel?.InvokeIsSPMVisible();

            if (this.ApplicableRules != null && this.ApplicableRules == applicableRules)
            {
                return;
            }

            // Detaching must precede the setter, which replaces the reference; otherwise the
            // handler would stay on the previous rules object.
            this.DetachEvents();
            this.ApplicableRules = applicableRules;
            this._csisShipData = applicableRules.CsisShipData;

            // Tabs are created before the command, which takes the Melvenix tab and its
            // MiscGroupHolder, and before the version list, whose provider is given this parent.
            this.CreateChildViewModels();
            this.RuleVersionChangedCommand = new ApplicableRules_RuleVersionChangedCommand(this._melvenixViewModel, this._melvenixViewModel.MiscGroupHolder);
            this.PrepareRuleVersionList();

            // The category handler is attached only after the version list has been prepared, and
            // the tabs are then enabled for the current category.
            this.AttachEvents();
            this.EnableSubscribedViews();

            // The tab properties are plain getters without notifications, so each is announced by
            // hand after the tabs are rebuilt.
            this.RaisePropertyChanged(nameof(this.MelvenixViewModel));
            this.RaisePropertyChanged(nameof(this.HarmonisedViewModel));
            this.RaisePropertyChanged(nameof(this.BulkViewModel));
            this.RaisePropertyChanged(nameof(this.TankViewModel));
            this.RaisePropertyChanged(nameof(this.Rv5ViewModel));
            this.RaisePropertyChanged(nameof(this.ObbeBexOffshoreViewModel));
            this.RaisePropertyChanged(nameof(this.ObbeBexHSLCViewModel));
            this.RaisePropertyChanged(nameof(this.ObbeBexRUNAVViewModel));
            this.RaisePropertyChanged(nameof(this.ObbeBexRUYACHTViewModel));
        }

        #endregion


        #region Methods

        private void PrepareRuleVersionList()
        {
            this._ruleVersionListProvider = new RuleVersionListProvider(this);
            // The holder receives a factory, so the list is produced from the provider rather than
            // captured once here.
            this.RuleVersionList = new CachedDictionaryHolder<int>(() => this._ruleVersionListProvider.CreateVersionList());

            // All() is true for an empty list, so an empty list also takes the reassignment
            // branch; for example, keys 10, 11, 12 with RuleVersion 9 set RuleVersion to 12, the
            // last entry in list order.
            if (this.RuleVersionList.All(rule => rule.Key != this.ApplicableRules.RuleVersion))
            {
                // if current selected rule version doesn't belong to selected rule category
                // select latest rule version for this category
                this.ApplicableRules.RuleVersion = this.RuleVersionList.LastOrDefault().Key;
            }
        }

        /// <summary>
        /// Every tab is given this object as its parent, and all previous tab instances and
        /// registrations are discarded.
        /// </summary>
        private void CreateChildViewModels()
        {
            this._subscribedViewModels = new Dictionary<RuleCategory, IApplicableRulesTabViewModel>();
            this._melvenixViewModel = new ApplicableRulesMelvenixTabViewModel(this);
            this._harmonisedViewModel = new ApplicableRulesHarmonisedTabViewModel(this);
            this._bulkViewModel = new ApplicableRulesBulkTabViewModel(this);
            this._tankTabViewModel = new ApplicableRulesTankTabViewModel(this);
            this._rv5ViewModel = new ApplicableRulesRv5TabViewModel(this);
            this._obbeBexOffshoreViewModel = new ApplicableRulesObbeBexOffshoreTabViewModel(this);
            this._obbeBexHSLCViewModel = new ApplicableRulesObbeBexHSLCTabViewModel(this);
            this._obbeBexRUNAVViewModel = new ApplicableRulesObbeBexRUNAVTabViewModel(this);
            this._obbeBexRUYACHTViewModel = new ApplicableRulesObbeBexRUYACHTTabViewModel(this);
        }

        private void DetachEvents()
        {
            if (this.ApplicableRules != null)
            {
                this.ApplicableRules.PropertyChanged -= this.ApplicableRules_PropertyChanged;
            }
        }
        private void AttachEvents()
        {
            this.ApplicableRules.PropertyChanged += this.ApplicableRules_PropertyChanged;
        }

        private void ApplicableRules_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only RuleCategory changes react here; the name is taken from the property expression
            // and compared exactly.
            if (string.Equals(e.PropertyName, GALDALOR.Commons.ModelCore.ExpressionUtilities.GetName(() => this.ApplicableRules.RuleCategory),
                StringComparison.InvariantCulture))
            {
                this.OnRuleCategoryPropertyChanged();
            }
        }

        private void OnRuleCategoryPropertyChanged()
        {
            // Tabs are switched before the list is refreshed, then a default version is chosen
            // from the refreshed list.
            this.EnableSubscribedViews();
            this.ExtractRuleVersion();
            int ruleVersionValue = 0;
            // When there are at least two entries and the last one's text contains "IACS", the
            // second-last key is chosen; for example, keys 5 and 6 with entry 6 mentioning IACS
            // give 5, while a single IACS entry gives its own key because Count is below 2.
            if ((this.RuleVersionList.Count >= 2) && this.RuleVersionList.LastOrDefault().Value.Contains("IACS"))
            {
                ruleVersionValue = this.RuleVersionList[this.RuleVersionList.Count - 2].Key;
            }
            else
            {
                ruleVersionValue = this.RuleVersionList.LastOrDefault().Key;
            }
            // set value to 0 explicitly than
            // set proper rule version when new rule category is selected
            this.ApplicableRules.RuleVersion = 0;
            this.ApplicableRules.RuleVersion = ruleVersionValue;

            this.EnsureOnlyOneNotationSelectedForRv5();

            if (!this.ApplicableRules.IsCsrH)
            {
                return;
            }

            // for CSR-H
            if (EnumExtensions.IsSet(this.ApplicableRules.BulkCarrier) && EnumExtensions.IsSet(this.ApplicableRules.Tanker))
            {
                this.ApplicableRules.BulkCarrier = BulkClassNotation.None;
            }

            // With neither set, the tanker notation gets its type's initial value.
            if (!EnumExtensions.IsSet(this.ApplicableRules.BulkCarrier) && !EnumExtensions.IsSet(this.ApplicableRules.Tanker))
            {
                this.ApplicableRules.Tanker = EnumUtils.GetInitialValue<TankerType>();
            }
        }

        /// <summary>
        /// Counts which of dry cargo, tanker and container notations are set. When the rules are
        /// GalreTo and more than one is set, the first set in the order dry cargo, tanker,
        /// container is kept and the others are reset. For example, dry cargo plus container set
        /// the tanker to None and the container flag to false.
        /// </summary>
        private void EnsureOnlyOneNotationSelectedForRv5()
        {
            int i = 0;
            i += EnumExtensions.IsSet(this.ApplicableRules.DryCargo) ? 1 : 0;
            i += EnumExtensions.IsSet(this.ApplicableRules.Tanker) ? 1 : 0;
            i += this.ApplicableRules.IsContainerCarrier ? 1 : 0;

            if (this.ApplicableRules.IsGalreTo && i > 1)
            {
                // check changed notation and bring others to their initial values.
                if (EnumExtensions.IsSet(this.ApplicableRules.DryCargo))
                {
                    this.ApplicableRules.Tanker = TankerType.None;
                    this.ApplicableRules.IsContainerCarrier = false;
                }
                else if (EnumExtensions.IsSet(this.ApplicableRules.Tanker))
                {
                    this.ApplicableRules.DryCargo = DryCargoNotation.none;
                    this.ApplicableRules.IsContainerCarrier = false;
                }
                else if (this.ApplicableRules.IsContainerCarrier)
                {
                    this.ApplicableRules.DryCargo = DryCargoNotation.none;
                    this.ApplicableRules.Tanker = TankerType.None;
                }
            }
        }

        /// <summary>
        /// Exactly the tab whose key equals the current RuleCategory is enabled; every other
        /// registered tab is disabled.
        /// </summary>
        private void EnableSubscribedViews()
        {
            foreach (var model in this._subscribedViewModels)
            {
                var isEnabled = model.Key == this.ApplicableRules.RuleCategory;
                model.Value.IsEnabled = isEnabled;
            }
        }

        private void ExtractRuleVersion()
        {
            // The holder reference does not change, so bindings are notified by hand after the
            // cached list is refreshed.
            this.RuleVersionList.Refresh();
            this.RaisePropertyChanged(nameof(this.RuleVersionList));
        }
        #endregion
    }
}
