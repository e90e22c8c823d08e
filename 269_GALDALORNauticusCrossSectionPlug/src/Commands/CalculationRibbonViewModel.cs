/*
 * Serves as the single view model behind a calculation ribbon. It builds a CsisShip on demand from
 * the ship data, frame table and compartment-and-loads concepts found among the current
 * workspace's children. It shows the ship's rule category and rule edition as display strings and
 * tracks whether the results of the active cross section are out of date. The first read of
 * Current creates the instance and subscribes it to workspace-change events, which clear the
 * cached ship. CsCalcCompleted records a static completion time. CheckResultStatus compares that
 * time with the cross section's modification times and raises the notifications that the warning
 * bindings read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public class CalculationRibbonViewModel : Observable
    {
        #region Public properties
        #region Private fields

        /// <summary>
        /// Cached ship; null means the next read of Ship rebuilds it from the workspace.
        /// </summary>
        private CsisShip? _ship;
        /// <summary>
        /// Holds the one instance created lazily by Current.
        /// </summary>
        private static CalculationRibbonViewModel? _current;

        // Rule category constants
        public const string CSRH = "IACS CSR BC&OT";
        /// <summary>
        /// SelectedRules returns this for every rule category it does not match explicitly, so
        /// GetRuleRevision's OBBEBEX branch covers all of those categories.
        /// </summary>
        public const string OBBEBEX = "RendaFen";
        public const string Offshore = "MELVENIX offshore";
        public const string HSLC = "MELVENIX HSLC";
        public const string RUNAV = "MELVENIX RU-NAV";
        public const string RUYACHT = "MELVENIX RU-YACHT"; 

        #endregion

        // Helper property to get current workspace
        private static PluginWorkspace? Workspace => PluginWorkspace.CurrentInstance();

        /// <summary>
        /// Specifies whether the displayed results currently are up-to-date.
        /// </summary>
        public bool ResultsAreUpToDate { get; set; } = true;

        /// <summary>
        /// Private, so instances come only from Current. If no event aggregator resolves, no
        /// subscription is made and workspace changes never clear the cached ship.
        /// </summary>
        private CalculationRibbonViewModel()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            }
        }

        /// <summary>
        /// The getter never returns null: it either returns the cached ship or builds one, throwing
        /// NullReferenceException when the workspace or any of the three required concepts is
        /// missing.
        /// </summary>
        public CsisShip? Ship
        {
            get
            {
                if (_ship == null)
                {
                    if (Workspace == null)
                    {
                        throw new NullReferenceException("Workspace not found.");
                    }

                    // Only the first ShipData child is used; any further ones are ignored, and the
                    // same holds for the frame table and compartment-and-loads lookups below.
                    var shipDataConcepts = from child in Workspace.Children
                                           where child is ShipData.Plugin.Model.ShipData
                                           select child;
                    ShipData.Plugin.Model.ShipData? shipData = (ShipData.Plugin.Model.ShipData?)shipDataConcepts.FirstOrDefault();
                    if (shipData == null)
                    {
                        throw new NullReferenceException("Ship Data not found in Workspace");
                    }

                    var frameTableConcepts = from child in Workspace.Children
                                             where child is FrameTable.Plugin.Model.FrameTable
                                             select child;
                    FrameTable.Plugin.Model.FrameTable? frameTable = (FrameTable.Plugin.Model.FrameTable?)frameTableConcepts.FirstOrDefault();
                    if (frameTable == null)
                    {
                        throw new NullReferenceException("Frame Table not found in Workspace");
                    }

                    var compAndLoadsConcepts = from child in Workspace.Children
                                               where child is CompAndLoads
                                               select child;
                    CompAndLoads? compAndLoads = (CompAndLoads?)compAndLoadsConcepts.FirstOrDefault();
                    if (compAndLoads == null)
                    {
                        throw new NullReferenceException("Compartment and Loads not found in Workspace");
                    }

                    // The ship is keyed by the vessel id from the ship data, then receives ship
                    // data, frame table and compartment-and-loads in that order.
                    _ship = new CsisShip(shipData.CsisShipData.VesselId);
                    _ship.SetShipData(shipData.CsisShipData);
                    _ship.SetFrameTable(frameTable.CsisFrameTable);
                    _ship.SetCompAndLoads(compAndLoads.CsisShip.CompAndLoads);
                }

                return _ship;
            }

            // Assigning null clears the cache. The notifications after it make bound controls
            // re-read SelectedRules and RuleEdition, and those reads rebuild the ship through the
            // getter.
            set
            {
                _ship = value;
                CheckResultStatus();

                RaisePropertyChanged("RuleEdition");
                RaisePropertyChanged("SelectedRules");
                RaisePropertyChanged("Ship");
            }
        }

        /// <summary>
        /// The first read constructs the instance, so the workspace-change subscription starts at
        /// that moment.
        /// </summary>
        public static CalculationRibbonViewModel Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new CalculationRibbonViewModel();
                }
                return _current;
            }
        }

        /// <summary>
        /// Get active cross section part from current workspace.
        /// </summary>
        /// <returns></returns>
        private static CrossSectionPart? GetCrossSectionPart()
        {
            // Returns a part only when the workspace's current item is a cross-section
            // calculation, is a CrossSectionPart and is still among Workspace.Items; otherwise
            // null.
            if (Workspace == null)
            {
                return null;
            }

            if (Workspace.CurrentItemIsCrossSectionCalculation(out ICrossSectionPart currentItem))
            {
                var crossSectionPart = currentItem as CrossSectionPart;
                if ((crossSectionPart != null) && (Workspace.Items.Contains(crossSectionPart)))
                {
                    return crossSectionPart;
                }
            }

            return null;
        }

        /// <summary>
        /// The time is recorded only while a cross section is active. It is stored in a static
        /// field shared by every part, not per part.
        /// </summary>
        internal void CsCalcCompleted(CrossSectionAnalysisCompleted csCalcCompleted)
        {
            if (GetCrossSectionPart() != null)
            {
                _lastCalcCompleted = DateTime.Now;
                CheckResultStatus();
            }
        }

        public static void CheckResultStatus()
        {
            // Reading Current here creates the instance if it does not exist yet.
            if (Current == null)
            {
                return; //nothing to check if this view model has not been created yet
            }

            var cs = GetCrossSectionPart();

            // For these cases the method returns early, leaving ResultsAreUpToDate unchanged and
            // raising no notifications.
            if ((cs == null) || (cs.IsGeneralCrossSection) || (cs.IsTransverseBulkhead))
            {
                return; //nothing to check for general cross sections
            }           

            // Only the first structural object is inspected, and only for an analysis that already
            // holds a result.
            var resultAnalysis = cs.StructuralObjects.FirstOrDefault()?.Analyses.FirstOrDefault(o => o.AnalysisResult != null);
            if (resultAnalysis == null)
            {
                Current.ResultsAreUpToDate = true; //don't show warning if no calculation is pressent on the cs
            }
            else if ((cs.LastModifiedStructure > _lastCalcCompleted) || (cs.LastModified > _lastCalcCompleted))
            {
                // Example: if the last completion was stamped at time T and the structure was then
                // edited at T plus five minutes, LastModifiedStructure is later than the stamp and
                // the results count as stale.
                Current.ResultsAreUpToDate = false; //should show warning of out of date results in current cs
            }
            else
            {
                Current.ResultsAreUpToDate = true; //don't show warning, results are up-to-date
            }            

            if (Current != null)
            {
                Current.RaisePropertyChanged("ResultsAreUpToDate");
                Current.RaisePropertyChanged("ResultsWarningVisibility");
                Current.RaisePropertyChanged("WarningBackgroundColor");
            }
        }
        /// <summary>
        /// Initialized when the type is first used, so only edits made after that moment or after
        /// the latest completed calculation count as newer.
        /// </summary>
        private static DateTime _lastCalcCompleted = DateTime.Now;

        /// <summary>
        /// A string containing the rule category of the ship.
        /// Returns "---" when no ship is available.
        /// </summary>
        public string SelectedRules
        {
            // Maps the ship's rule category enum to one of the display constants; any category not
            // listed falls through to OBBEBEX.
            get
            {
                if (Ship == null)
                {
                    return "---";
                }

                if (Ship.ShipData.RuleCategoryEnum == RuleCategories.CSR_H)
                {
                    return CSRH;
                }
                else if (Ship.ShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_Offshore)
                {
                    return Offshore;
                }
                else if (Ship.ShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_HSLC)
                {
                    return HSLC;
                }
                else if (Ship.ShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_RUNAV)
                {
                    return RUNAV;
                }
                else if (Ship.ShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_RUYACHT)
                {
                    return RUYACHT;
                }
                else
                {
                    return OBBEBEX;
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns "--" when the category has no edition enum or when the ship's RuleEdition
        /// matches no enum value. Otherwise it passes the matching value's position to the
        /// category's ShortText.
        /// </summary>
        private string GetRuleRevision(string ruleCategory)
        {
            Array? enumValues = null;
            string editionString = "--";

            if (ruleCategory == CSRH)
            {
                enumValues = Enum.GetValues(typeof(RuleEditionsCSR_HEnum));
            }
            else if (ruleCategory == OBBEBEX)
            {
                enumValues = Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum));
            }
            else if (ruleCategory == Offshore)
            {
                enumValues = Enum.GetValues(typeof(RuleEditionsOBBEBEX_OffshoreEnum));
            }
            else if (ruleCategory == HSLC)
            {
                enumValues = Enum.GetValues(typeof(RuleEditionsOBBEBEX_HSLCEnum));
            }
            else if (ruleCategory == RUNAV)
            {
                enumValues = Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum));
            }
            else if (ruleCategory == RUYACHT)
            {
                enumValues = Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum));
            }

            if (enumValues == null)
            {
                return editionString;
            }

            int index = -1;

            // The search uses the order that Enum.GetValues returns, which is sorted by value.
            // Example: for values 0, 1 and 2 and a RuleEdition of 1, index becomes 1 and
            // ShortText(1) is used.
            for (int i = 0; i < enumValues.Length; i++)
            {
                // The unboxing cast requires the enum's underlying type to be int. Ship is read
                // through its getter, which builds the ship or throws.
                if ((int)enumValues.GetValue(i)! == Ship!.ShipData.RuleEdition)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                if (ruleCategory == CSRH)
                {
                    editionString = RuleEditionsCSR_H.ShortText(index);
                }
                else if (ruleCategory == OBBEBEX)
                {
                    editionString = RuleEditionsGALRETO.ShortText(index);
                }
                else if (ruleCategory == Offshore)
                {
                    editionString = RuleEditionsOBBEBEX_Offshore.ShortText(index);
                }
                else if (ruleCategory == HSLC)
                {
                    editionString = RuleEditionsOBBEBEX_HSLC.ShortText(index);
                }
                else if (ruleCategory == RUNAV)
                {
                    editionString = RuleEditionsOBBEBEX_RUNAV.ShortText(index);
                }
                else if (ruleCategory == RUYACHT)
                {
                    editionString = RuleEditionsOBBEBEX_RUYACHT.ShortText(index);
                }
            }

            return editionString;
        }

        /// <summary>
        /// Recomputed on every read from SelectedRules, so it follows the current ship without
        /// separate caching.
        /// </summary>
        public string RuleEdition
        {
            get
            {
                return GetRuleRevision(SelectedRules);
            }
        }

        /// <summary>
        /// Both branches return the same value, so the background does not change with result
        /// status.
        /// </summary>
        public string WarningBackgroundColor
        {
            get
            {
                if (ResultsAreUpToDate)
                {
                    return "Transparent";
                }
                else
                {
                    return "Transparent";
                }
            }
        }

        /// <summary>
        /// The warning is shown only while results are out of date; CheckResultStatus raises this
        /// property's change notification after each status update.
        /// </summary>
        public Visibility ResultsWarningVisibility
        {
            get
            {
                if (!ResultsAreUpToDate)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Created and Opened clear the ship through the setter, so status is rechecked and
        /// bindings refresh. Unload and Removed clear only the field and raise no notifications.
        /// Other actions are ignored.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Signature cannot be changed, must match IEventAggregator.Subscribe<T> signature.")]
        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.Action is WorkspaceChangeAction.Created or WorkspaceChangeAction.Opened)
            {
                Ship = null; // Set null to clear out _ship and raise to update button
            }
            else if (workspaceChanged.Action is WorkspaceChangeAction.Unload or WorkspaceChangeAction.Removed)
            {
                _ship = null;
            }
        }

        #endregion Private methods
    }
}
