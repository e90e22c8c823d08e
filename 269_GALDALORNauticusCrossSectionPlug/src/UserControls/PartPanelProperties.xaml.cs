/*
 * Property panel for the selected cross-section part, bound to a CrossSectionPropertiesViewModel.
 * The constructor subscribes to selection, cross-section and workspace messages. Selecting a part,
 * or a Modified change, builds a fresh view model and resets the property grid filter.
 * PropertyFilterCS decides which property categories the grid shows, from the ship's rule category
 * and the part that UpdateCsPart stores in its static CrossSectionPart. When a part becomes the
 * selected workspace item, its first analysis is renamed after the part's position and a Modified
 * message is published, which in turn refreshes the subscribed panels.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using ActiproSoftware.Windows.Data.Filtering;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for PartPanelProperties.xaml
    /// </summary>
    public partial class PartPanelProperties : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl
    {
        /// <summary>
        /// Resolved when the control is created; if the aggregator is null, nothing is subscribed
        /// and the panel keeps its initial view model.
        /// </summary>
        private readonly GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
        private CrossSectionPropertiesViewModel _vm;


        public PartPanelProperties(object selObj)
        {
            InitializeComponent();

            if (_eventAggregator != null)
            {
                _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                _eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
                _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            }
            // If selObj is not a CrossSectionPropertiesViewModel, the view model is null and the
            // panel stays empty until a cross-section part is selected.
            _vm = selObj as CrossSectionPropertiesViewModel;
            // The element named dummy gets the same context as the control, so its bindings reach
            // the view model as well.
            dummy.DataContext = _vm;
            DataContext = _vm;
        }

        private void SelectionChanged(SelectionChanged selMessage)
        {
            // Selecting anything other than a CrossSectionPart yields null; that clears the
            // filter's part but leaves the current view model in place.
            var csPart = selMessage.Selected as CrossSectionPart;
            UpdateCsPart(csPart);
        }

        private void CrossSectionChanged(GALDALOR.Commons.Plugin.Messages.CrossSectionChanged crossSectionMessage)
        {
            // Only Modified changes rebuild the view. Other actions are ignored.
            if (crossSectionMessage.Action == CrossSectionChangeAction.Modified)
            {
                var csPart = crossSectionMessage.CrossSectionPart as CrossSectionPart;
                UpdateCsPart(csPart);
            }
        }

        /// <summary>
        /// Static, so it uses no panel state; it only updates the analysis and publishes a message.
        /// </summary>
        private static void WorkspaceChanged(WorkspaceChanged workspace)
        {
            if (workspace.ChangeInfo == ChangeIncidents.Selected)
            {
                if (workspace.Workspace.CurrentItem is CrossSectionPart)
                {
                    var csPart = ((CrossSectionPart)workspace.Workspace.CurrentItem);
                    if (csPart.LongitudinalStructure != null && csPart.LongitudinalStructure.Analyses.Count > 0)
                    {
                        // Only the first analysis is considered, and only when it is a
                        // CrossSectionAnalyses.
                        var analyse = csPart.LongitudinalStructure.Analyses[0] as CrossSectionAnalyses;
                        if (analyse != null)
                        {
                            var curName = analyse.PositionString;
                            analyse.PositionString = csPart.Position.Expression;         
                            // Example: with PositionString "10" and a new expression "12", the
                            // analysis is renamed "CS_12" and a message is sent. If the expression
                            // is unchanged, nothing is published, so a repeated selection causes
                            // no refresh.
                            if (analyse.PositionString != curName)
                            {
                                analyse.Name = "CS_" + csPart.Position.Expression;
                                // The Modified message reaches CrossSectionChanged in every
                                // subscribed panel, and each one rebuilds its view model for this
                                // part.
                                ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>()
                                    .Publish(new GALDALOR.Commons.Plugin.Messages.CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.AddingSpecialPoint, csPart));
                            }
                        }
                    }
                }
            }
        }


        private void UpdateCsPart(CrossSectionPart csPart)
        {
            // The static filter part is set before the null check, so a deselection clears it;
            // FilterDefault then treats the grid as section scantlings.
            PropertyFilterCS.CrossSectionPart = csPart;
            if (csPart == null)
                return;
            // A new view model is built on every update, which ties the grid to the part just
            // passed in.
            _vm = new CrossSectionPropertiesViewModel(csPart);
            dummy.DataContext = _vm;
            DataContext = _vm;
            _vm.UpdatePositions();
            // Force grid to refresh content
            PropertyGridNy.IsFilterActive = false;
            // Turning the filter off and on again makes the grid run PropertyFilterCS once more
            // against the new part.
            PropertyGridNy.IsFilterActive = true;
        }

        private void ButtonPosition_Click(object sender, RoutedEventArgs e)
        {
            _vm?.EditCrossSection(); 
        }

        private void ButtonUpdateFromHullForm_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new UpdateFromHullform() { Owner = Application.Current.MainWindow };
            if (dlg.ShowDialog() == true)
            {
                // The busy cursor appears only after the user confirms the hull form dialog.
                MouseCursor.SetBusyState();
                _vm?.UpdateOuterShellFromHullform();
            }
        }

    }

    /// <summary>
    /// Property grid filter with no instance state. It reads the part from its static property, so
    /// every instance filters against the part last passed to UpdateCsPart.
    /// </summary>
    class PropertyFilterCS : DataFilterBase
    {
        internal static CrossSectionPart CrossSectionPart { get; set; }

        public override DataFilterResult Filter(object item, object context)
        {
            // If there is no ship data or no rules, every item is included. HSLC rules use
            // FilterHSLC, and every other category, known or not, uses FilterDefault.
            ApplicableRules shipRule = ShipData.Plugin.Model.ShipData.CurrentInstance()?.ApplicableRules;
            if (shipRule != null)
            {
                switch (shipRule.RuleCategory)
                {
                    case GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory.ShipRule:
                    case GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory.MTPRule:
                        return FilterDefault(item, context);
                    case GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.RuleCategory.OBBEBEX_HSLC:
                        return FilterHSLC(item, context);
                    default:
                        return FilterDefault(item, context);
                }
            }
            return DataFilterResult.Included;
        }

        public DataFilterResult FilterDefault(object item, object context)
        {
            // The Extension and standard span categories are hidden, together with their children,
            // only for a global model calculation part; the match is on the exact display name.
            if (IsGlobalModelCalculation)
            {
                var categoryModel = item as ICategoryModel;
                if (categoryModel != null)
                {
                    if (categoryModel.DisplayName == "Extension")
                        return DataFilterResult.ExcludedWithDescendants;
                    if (categoryModel.DisplayName == "Standard span and spacing for stiffeners")
                        return DataFilterResult.ExcludedWithDescendants;
                }
            }
            return DataFilterResult.Included;
        }

        public DataFilterResult FilterHSLC(object item, object context)
        {
            var categoryModel = item as ICategoryModel;
            if (categoryModel != null)
            {
                // Under HSLC rules the HT-steel zone height category is hidden for every part
                // type.
                if (categoryModel.DisplayName == "HT-steel zone height")
                    return DataFilterResult.ExcludedWithDescendants;
            }
            return DataFilterResult.Included;
        }

        internal bool IsSectionScantlings => !IsGlobalModelCalculation;
        /// <summary>
        /// True only when the stored part is a CrossSectionCalculationPart; a null part counts as
        /// section scantlings.
        /// </summary>
        internal bool IsGlobalModelCalculation => CrossSectionPart is CrossSectionCalculationPart;
    }

}
