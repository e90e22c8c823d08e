/*
 * Opens the Iterate element dialog through a WPF routed command bound on every Window. When the
 * command comes from a results grid, it also fills the dialog's view model with the element that
 * the grid row refers to. RegisterGlobalCommandBinding creates a single instance, and the static
 * handlers route to it. The command is enabled only while the current workspace item has
 * cross-section or transverse-bulkhead results. OnExecute reads panel, plate, EPP and stiffener
 * identifiers from the clicked row by reflection, opens the dialog, and hands them to
 * SearchElement. SearchElement finds the element in the analysed structure and copies its ids,
 * yield stress and dimensions into IterateEPPViewModel.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands
{
    /// <summary>
    /// A global command triggering Iterate EPP
    /// </summary>
    public class OpenIterateEPPDialogCommand : OpenDialogCommand
    {
        private static OpenIterateEPPDialogCommand _instance;

        private readonly IEventAggregator _eventAggregator;
        private readonly IRunAnalysesCommandProvider _runAnalysesCommandProvider;
        private readonly CrossSectionResultsProvider _crossSectionResultsProvider;
        private readonly TransverseBulkheadResultsProvider _transverseBulkheadResultsProvider;
        private readonly IWorkspaceFacade _workspaceFacade;

        private OpenIterateEPPDialogCommand(
            IEventAggregator eventAggregator,
            IRunAnalysesCommandProvider runAnalysesCommandProvider) :
            base("Iterate element",
                "IterateEPP")
        {
            _eventAggregator = eventAggregator;
            _runAnalysesCommandProvider = runAnalysesCommandProvider;
            // CanExecute and SearchElement both query these providers against the facade's current
            // item.
            _workspaceFacade = new WorkspaceFacade();
            _crossSectionResultsProvider = new CrossSectionResultsProvider();
            _transverseBulkheadResultsProvider = new TransverseBulkheadResultsProvider();
            // A class binding applies to every Window, so the command works from any window; a
            // second instance would register a second binding, which the guard in
            // RegisterGlobalCommandBinding prevents.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ShowIterateEPPDialog, OnExecute, OnCanExecute));
        }

        public static void RegisterGlobalCommandBinding(IEventAggregator eventAggregator, IRunAnalysesCommandProvider runAnalysesCommandProvider)
        {
            if (_instance != null)
            {
                // Later calls keep the first instance and its dependencies.
                return;
            }

            _instance = new OpenIterateEPPDialogCommand(eventAggregator, runAnalysesCommandProvider);
        }

        private static void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This handler is static so it can serve as the class binding handler; it delegates to
            // the registered instance.
            e.CanExecute = _instance.CanExecute();
        }

        private bool CanExecute()
        {

            // Either kind of result for the current item is enough to enable the command;
            // cross-section results are checked first.
            if (_crossSectionResultsProvider.GetCrossSectionResultsFor(_workspaceFacade.CurrentItem).Any())
            {
                return true;
            }
            if (_transverseBulkheadResultsProvider.GetTransverseBulkheadResultsFor(_workspaceFacade.CurrentItem).Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When trigger Iterate EPP from result table, do some initializations from the control like setting stress, EPP profile...
        /// </summary>
        /// <param name="iPanel"></param>
        /// <param name="iPlate">It could be empty</param>
        /// <param name="iEPPId">It could be empty</param>
        /// <param name="iterateEPPViewModel"></param>
        /// <param name="iStiffenerScriptId"></param>
        private void SearchElement(string iPanel, string iPanelScriptId, string iPlate, string iEPPId,
            string iStiffenerScriptId, IterateEPPViewModel iterateEPPViewModel)
        {
            // The first cross-section result is used when there is one; otherwise the first
            // transverse bulkhead result supplies the structure to search.
            var results = _crossSectionResultsProvider.GetCrossSectionResultsFor(_workspaceFacade.CurrentItem).FirstOrDefault();
            PrCrossSection mPrCrossSection = null;
            IPcStructurePart iPcStructurePart = null;

            if (_crossSectionResultsProvider.GetCrossSectionResultsFor(_workspaceFacade.CurrentItem).FirstOrDefault() != null)
            {
                // The cross-section's first analysis object is taken as the PrCrossSection, which
                // also serves as the structure part; only this path allows the stiffener search on
                // PrCrossSection lists further down.
                mPrCrossSection = (PrCrossSection) ((MPilotObject) results.CrossSection).AnalysisObjects.First();
                iPcStructurePart = mPrCrossSection;
            }
            else
            {
                iPcStructurePart = _transverseBulkheadResultsProvider
                    .GetTransverseBulkheadResultsFor(_workspaceFacade.CurrentItem).FirstOrDefault().TransverseBulkheadPart;
            }

            // Both flags start false, so if no element matches, the view model shows neither an
            // EPP nor a stiffener.
            iterateEPPViewModel.IsEPP = false;
            iterateEPPViewModel.IsStiffener = false;
            // The plate branch is taken when an EPP id is given, or when neither an EPP id nor a
            // stiffener script id is given. For example, EPP "" with stiffener "" searches by
            // panel and plate name, while EPP "P101" searches by that id.
            if (iEPPId != null && (iEPPId.Length > 0 || (iEPPId == "" && iStiffenerScriptId == "")))
            {
                IPcRectPanel rectPanel = null;
                foreach (var plate in iPcStructurePart.PcPlates)
                {
                    if (iEPPId == "")
                    {
                        // Panel names are compared with & escaped as &amp;, matching the escaping
                        // OnExecute applies to the name read from the grid; the first rectangular
                        // panel of the matching plate is used.
                        if (plate.PcPanel.Name.Replace("&", "&amp;") == iPanel &&
                            plate.Name == iPlate && plate.RectPanels.Count > 0)
                        {
                            rectPanel = plate.RectPanels.FirstOrDefault();
                            break;
                        }
                    }
                    else
                    {
                        // With an id, each plate's rectangular panels are scanned until one has
                        // that id, and the outer break stops at the plate holding the first match.
                        foreach (var item in plate.RectPanels)
                        {
                            if (item.Id == iEPPId)
                            {
                                rectPanel = item;
                                break;
                            }
                        }
                        if (rectPanel != null)
                        {
                            break;
                        }
                    }
                }
                // If no rectangular panel matched, nothing is copied and IsEPP stays false.
                if (rectPanel != null)
                {
                    iterateEPPViewModel.IsEPP = true;
                    // The ids come from the found panel rather than from the grid values, so the
                    // view model gets the unescaped panel name and the panel's script id.
                    iterateEPPViewModel.PanelId = rectPanel.PcPlate.PcPanel.Name;
                    iterateEPPViewModel.PanelScriptId = rectPanel.PcPlate.PcPanel.ScriptId;
                    iterateEPPViewModel.PlateId = rectPanel.PcPlate.Name;
                    iterateEPPViewModel.EPPId = rectPanel.Id;
                    // An iterated value is used only when it is above 0.001; for example,
                    // IterateYield 0 falls back to Yield, while IterateYield 355 is used as is.
                    // The side lengths follow the same rule.
                    iterateEPPViewModel.YieldStress = rectPanel.IterateYield > 0.001
                        ? rectPanel.IterateYield
                        : rectPanel.Yield;
                    iterateEPPViewModel.ShortSide = rectPanel.IterateShortSideLength > 0.001
                        ? rectPanel.IterateShortSideLength
                        : rectPanel.ShortSideLength;
                    iterateEPPViewModel.LongSide = rectPanel.IterateLongSideLength > 0.001
                        ? rectPanel.IterateLongSideLength
                        : rectPanel.LongSideLength;
                }
            }
            else if (!string.IsNullOrEmpty(iStiffenerScriptId) && mPrCrossSection != null)
            {
                PrGeneralStiffener oStiffener = null;
                foreach (var item in mPrCrossSection.AllPrStiffeners)
                {
                    if (iStiffenerScriptId == "")
                    {
                        if (item.prPanel.ScriptId == iPanelScriptId)
                        {
                            oStiffener = item;
                            break;
                        }
                    }
                    else if (item.ScriptId == iStiffenerScriptId && item.prPanel.ScriptId == iPanelScriptId)
                    {
                        oStiffener = item;
                        break;
                    }
                }
                // Longitudinal stiffeners are searched first; transverse ones are searched only
                // when none matched, and a transverse match also sets IsTrvStiffener.
                if (oStiffener == null)
                {
                    foreach (var item in mPrCrossSection.AllPrTransverseStiffeners)
                    {
                        if (iStiffenerScriptId == "")
                        {
                            if (item.prPanel.ScriptId == iPanelScriptId)
                            {
                                iterateEPPViewModel.IsTrvStiffener = true;
                                oStiffener = item;
                                break;
                            }
                        }
                        else if (item.ScriptId == iStiffenerScriptId && item.prPanel.ScriptId == iPanelScriptId)
                        {
                            iterateEPPViewModel.IsTrvStiffener = true;
                            oStiffener = item;
                            break;
                        }
                    }
                }
                if (oStiffener != null)
                {
                    iterateEPPViewModel.IsStiffener = true;
                    iterateEPPViewModel.PanelId = oStiffener.prPanel.Name;
                    iterateEPPViewModel.PanelScriptId = oStiffener.prPanel.ScriptId;
                    iterateEPPViewModel.PlateId = "";
                    iterateEPPViewModel.EPPId = oStiffener.Name;
                    iterateEPPViewModel.StiffenerScriptId = oStiffener.ScriptId;
                    iterateEPPViewModel.YieldStress = oStiffener.IterateYield > 0.001
                        ? oStiffener.IterateYield
                        : oStiffener.Yield;
                    // For stiffeners, the short side is the spacing and the long side is the span.
                    iterateEPPViewModel.ShortSide = oStiffener.Spacing;
                    iterateEPPViewModel.LongSide = oStiffener.Span;
                    iterateEPPViewModel.BendingSpan = oStiffener.EffectiveBendingSpan;
                    iterateEPPViewModel.ShearSpan = oStiffener.EffectiveShearSpan;
                    iterateEPPViewModel.StiffenerType = oStiffener.ProfileTypeName;
                    iterateEPPViewModel.StiffenerDimension = oStiffener.DimensionsString;
                    iterateEPPViewModel.SelectedProfile = oStiffener.GetStiffenerProfile(false).ProfileNameV20;
                }
            }
            else if (iPcStructurePart != null)
            {
                IPcStiffenerSpan iStiffenerSpan = null;
                foreach (var iStiffener in iPcStructurePart.PcStiffeners)
                {
                    foreach (var item in iStiffener.StiffenerSpans)
                    {
                        if (iStiffenerScriptId == "")
                        {
                            if (item.PcPanel.ScriptId == iPanelScriptId)
                            {
                                iStiffenerSpan = item;
                                break;
                            }
                        }
                        else if (item.ScriptId == iStiffenerScriptId && item.PcPanel.ScriptId == iPanelScriptId)
                        {
                            iStiffenerSpan = item;
                            break;
                        }
                    }
                    // With a script id the search stops at the first matching span; with an empty
                    // id the outer loop keeps going, so a match in a later stiffener replaces an
                    // earlier one.
                    if (iStiffenerScriptId != "" && iStiffenerSpan != null)
                    {
                        break;
                    }
                }
                if (iStiffenerSpan != null)
                {
                    iterateEPPViewModel.IsStiffener = true;
                    iterateEPPViewModel.PanelId = iStiffenerSpan.PcPanel.Name;
                    iterateEPPViewModel.PanelScriptId = iStiffenerSpan.PcPanel.ScriptId;
                    iterateEPPViewModel.PlateId = "";
                    iterateEPPViewModel.EPPId = iStiffenerSpan.Name;
                    iterateEPPViewModel.StiffenerScriptId = iStiffenerSpan.ScriptId;
                    iterateEPPViewModel.YieldStress = iStiffenerSpan.IterateYield > 0.001
                        ? iStiffenerSpan.IterateYield
                        : iStiffenerSpan.Yield;
                    // As in the cross-section branch, spacing and span become the short and long
                    // sides, and only the yield stress has an iterated override.
                    iterateEPPViewModel.ShortSide = iStiffenerSpan.Spacing;
                    iterateEPPViewModel.LongSide = iStiffenerSpan.Span;
                    iterateEPPViewModel.BendingSpan = iStiffenerSpan.EffectiveBendingSpan;
                    iterateEPPViewModel.ShearSpan = iStiffenerSpan.EffectiveShearSpan;
                    iterateEPPViewModel.StiffenerType = iStiffenerSpan.ProfileTypeName;
                    iterateEPPViewModel.StiffenerDimension = iStiffenerSpan.ProfileDimensionString;
                    iterateEPPViewModel.SelectedProfile = iStiffenerSpan.GetStiffenerProfile(false).ProfileNameV20;
                }
            }
        }


        private static void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            //Search elements or open a dialog with no element found if issue happens
            if (e.Parameter.GetType().ToString().Contains("ResultsGridControl"))
            {

                // The clicked element's data context is the grid row. Rows of different result
                // types may name their properties differently, so several names are tried in order
                // by reflection.
                object dataContext = ((FrameworkElement) e.OriginalSource).DataContext;

                //for MUR.
                string iPanelName = "";
                if (dataContext.GetType().GetProperty("PanelId") != null)
                {
                    // The & is escaped as &amp; to match the escaped panel names that
                    // SearchElement compares against.
                    iPanelName = dataContext.GetType().GetProperty("PanelId").GetValue(dataContext).ToString()
                        .Replace("&", "&amp;");
                }
                else if (dataContext.GetType().GetProperty("Panel") != null)
                {
                    iPanelName = dataContext.GetType().GetProperty("Panel").GetValue(dataContext).ToString()
                        .Replace("&", "&amp;");
                }

                //Get corresponding PanelScriptId.
                string iPanelScriptId = "";
                // The panel script id stays "" when the row has no PanelScriptID property, and
                // then no stiffener search can match on panel script id.
                if (dataContext.GetType().GetProperty("PanelScriptID") != null)
                {
                    iPanelScriptId = dataContext.GetType().GetProperty("PanelScriptID").GetValue(dataContext)
                        .ToString();
                }

                string iPlateName = "";
                // The plate name comes from PlateId, otherwise Name, otherwise Plate; the first of
                // these present on the row wins.
                if (dataContext.GetType().GetProperty("PlateId") != null)
                {
                    iPlateName = dataContext.GetType().GetProperty("PlateId").GetValue(dataContext).ToString();
                }
                else if (dataContext.GetType().GetProperty("Name") != null)
                {
                    iPlateName = dataContext.GetType().GetProperty("Name").GetValue(dataContext).ToString();
                }
                else if (dataContext.GetType().GetProperty("Plate") != null)
                {
                    iPlateName = dataContext.GetType().GetProperty("Plate").GetValue(dataContext).ToString();
                }

                string iEPPId = "";
                string iStiffenerScriptId = "";
                // An EPP id takes precedence; the stiffener script id is read only when the row
                // has no non-null EPP id.
                if (dataContext.GetType().GetProperty("EPPId") != null &&
                    dataContext.GetType().GetProperty("EPPId").GetValue(dataContext) != null)
                {
                    iEPPId = dataContext.GetType().GetProperty("EPPId").GetValue(dataContext).ToString();
                    // Ids shorter than three characters count as absent. For example, "12" becomes
                    // "", and with no stiffener id set, SearchElement then takes the plate-name
                    // lookup.
                    if (iEPPId.Length < 3)
                    {
                        iEPPId = "";
                    }
                }
                else if (dataContext.GetType().GetProperty("StiffenerScriptID") != null &&
                         dataContext.GetType().GetProperty("StiffenerScriptID").GetValue(dataContext) != null)
                {
                    iStiffenerScriptId = dataContext.GetType().GetProperty("StiffenerScriptID").GetValue(dataContext)
                        .ToString();

                    if (dataContext.GetType().GetProperty("Name") != null &&
                        dataContext.GetType().GetProperty("Name").GetValue(dataContext) != null)
                    {
                        dataContext.GetType().GetProperty("Name").GetValue(dataContext).ToString();
                    }
                    else if (dataContext.GetType().GetProperty("Stiffener") != null &&
                             dataContext.GetType().GetProperty("Stiffener").GetValue(dataContext) != null)
                    {
                        dataContext.GetType().GetProperty("Stiffener").GetValue(dataContext).ToString();
                    }
                }

                // A second OpenDialog call is made only when the first did not leave the dialog
                // open; the element search needs the open dialog's data context.
                _instance.OpenDialog(null);
                if (!_instance.IsDialogOpen)
                {
                    _instance.OpenDialog(null);
                }

                // If the data context is not an IterateEPPViewModel, the dialog stays open with no
                // element preselected.
                if (_instance.GetDataContext() is IterateEPPViewModel)
                {
                    var iterateEPPViewModel = ((IterateEPPViewModel) _instance.GetDataContext());
                    _instance.SearchElement(iPanelName, iPanelScriptId, iPlateName, iEPPId, iStiffenerScriptId,
                        iterateEPPViewModel);
                }
            }
            else
            {
                // Any other invocation just opens the dialog relative to the element passed as the
                // parameter, if it is one.
                _instance.OpenDialog(e.Parameter as FrameworkElement);
            }
        }

        protected override UserControl GetDialog()
        {
            // Each opening creates a new dialog view.
            return new IterateEPPDialog();
        }
    }
}
