/*
 * Backs the property grid for general panels in the cross-section plugin. It shows and edits
 * bending and shear effectiveness across the scantlings panels of the selection, and shows the
 * panel's nodes and segments. It also picks one of several reusable parameter view models by panel
 * kind and forwards extra fields to the vertically corrugated bulkhead view model. The overrides
 * below are called to refresh grid bindings after selection changes, undo/redo or actions. They
 * also refresh the cached parameter view model, which the regenerate command and several flags
 * read.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class GeneralPanelPropertiesView : GeneralPanelPropertiesViewModelBase
    {
        //Backing fields of parameters dependent properties, kept only for the view items that require them
        private IParameterProperties _parametersViewModel;

        //Parameters property view models
        private readonly OuterShellPropertiesView outerShellParametersViewModel = new OuterShellPropertiesView();
        /// <summary>
        /// Each parameter view model is created once and reused. ParametersViewModel calls Set on
        /// the matching instance each time it is read, so one instance serves every panel of its
        /// kind.
        /// </summary>
        private readonly TopDeckPropertiesViewModel topDeckParametersViewModel = new TopDeckPropertiesViewModel();
        private readonly TweenDeckPropertiesViewModel deckParametersViewModel = new TweenDeckPropertiesViewModel();
        private readonly InnerBottomPropertiesViewModel innerBottomParametersViewModel = new InnerBottomPropertiesViewModel();
        private readonly InnerBottomHopperPropertiesView innerBottomHopperParametersViewModel = new InnerBottomHopperPropertiesView();
        private readonly InnerBottomSidePropertiesView innerBottomSideParametersViewModel = new InnerBottomSidePropertiesView();
        private readonly DoubleBottomGirdersPropertiesView doubleBottomGirdersParametersViewModel = new DoubleBottomGirdersPropertiesView();
        private readonly SideStringersPropertiesView sideStringersParametersViewModel = new SideStringersPropertiesView();
        private readonly TopWingTankPropertiesView topWingTankParametersViewModel = new TopWingTankPropertiesView();
        private readonly PlaneLongBulkheadPropertiesViewModel planeLongBhdParametersViewModel = new PlaneLongBulkheadPropertiesViewModel();
        private readonly VertCorrLongBulkheadPropertiesView vertCorrLongBhdParametersViewModel = new VertCorrLongBulkheadPropertiesView();
        private readonly HorCorrLongBulkheadPropertiesViewModel horCorrLongBhdParametersViewModel = new HorCorrLongBulkheadPropertiesViewModel();

        /// <summary>
        /// Choices offered for LoadModelString; index 0 is the fallback its getter names.
        /// </summary>
        private readonly List<string> _loadModelTypes = new List<string> { "Undefined", "D", "E" };

        /// <summary>
        /// The command delegates to the cached _parametersViewModel for both execution and
        /// CanExecute.
        /// </summary>
        public GeneralPanelPropertiesView()
        {
            RegenerateFromParametersCommand = new DelegateCommand(
                RegenerateFromParameters, CanRegenerateFromParameters);
        }

        [Category("Effectiveness")]
        [Description("Default bending effectiveness in percent. Can be overridden for plate.")]
        [ReadOnly(false)]
        [DisplayName("Bending [%]")]
        public double BendingEfficiency
        {
            get
            {
                // Returns -1 as a marker when nothing is selected or the selected panels disagree;
                // otherwise it returns the shared value.
                var selectedPanels = GetSelectedScantlingsPanels();
                if (selectedPanels == null || selectedPanels.Length == 0)
                    return -1;

                var firstValue = selectedPanels[0].BendingEfficiency;

                // The comparison is exact, with no tolerance. Example: efficiencies 100, 100, 90
                // give firstValue 100, Any finds 90, result -1; 100, 100, 100 gives 100.
                return selectedPanels.Any(p => Math.Abs(p.BendingEfficiency - firstValue) > 0) ? -1 : firstValue;
            }
            set
            {
                var selectedPanels = GetSelectedScantlingsPanels();
                if (selectedPanels == null || selectedPanels.Length == 0)
                    return;

                // Compares against the getter, which is -1 for mixed selections, so any in-range
                // value is applied to a mixed selection. Writing the value already shared by all
                // panels returns early, with no undo step and no results invalidation.
                if (Math.Abs(value - BendingEfficiency) <= 0)
                    return;

                // The range check comes after the equality check; an out-of-range value shows a
                // message and leaves every panel unchanged.
                if (value > 100 || value < 0)
                {
                    MessageBox.Show("A number from 0 to 100 is required.", "Information",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Data flow is suspended, and all writes share one undo scope opened on the first
                // panel, so a single undo reverts every selected panel. ts.Complete() is reached
                // only if every assignment in the loop returned normally.
                using (new SuspendDataFlowServiceScope(true))
                using (var ts = selectedPanels[0].BeginUndoScope(null, null))
                {
                    foreach (var n in selectedPanels)
                    {
                        n.BendingEfficiency = value;
                    }
                    ts.Complete();
                }

                // Notification and results invalidation run after both scopes have been disposed.
                RaisePropertyChanged("BendingEfficiency");
                SetResultsOutOfDate();
            }
        }

        [Category("Effectiveness")]
        [Description("Default shear effectiveness in percent. Can be overridden for plate.")]
        [ReadOnly(false)]
        [DisplayName("Shear [%]")]
        public double ShearEfficiency
        {
            get
            {
                // Same rules as BendingEfficiency: -1 when nothing is selected or values differ.
                var selectedPanels = GetSelectedScantlingsPanels();
                if (selectedPanels == null || selectedPanels.Length == 0)
                    return -1;

                var firstValue = selectedPanels[0].ShearEfficiency;
                return selectedPanels.Any(p => Math.Abs(p.ShearEfficiency - firstValue) > 0) ? -1 : firstValue;
            }
            set
            {
                var selectedPanels = GetSelectedScantlingsPanels();
                if (selectedPanels == null || selectedPanels.Length == 0)
                    return;
                // Same early return as BendingEfficiency; a mixed selection (getter -1) always
                // proceeds to the range check.
                if (Math.Abs(value - ShearEfficiency) <= 0)
                    return;

                if (value > 100 || value < 0)
                {
                    MessageBox.Show("A number from 0 to 100 is required.", "Information",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // One suspended data-flow scope and one undo scope cover all panels, as in
                // BendingEfficiency.
                using (new SuspendDataFlowServiceScope(true))
                using (var ts = selectedPanels[0].BeginUndoScope(null, null))
                {
                    foreach (var n in selectedPanels)
                    {
                        n.ShearEfficiency = value;
                    }
                    ts.Complete();
                }

                RaisePropertyChanged("ShearEfficiency");
                SetResultsOutOfDate();
            }
        }

        #region GeometryGroup
        /// <summary>
        /// Bool property used to indicate that the changes should be applied to the slave panel
        /// Returns true if there is no active panel - this proerty is neutral - we want to apply the same value
        /// No active panel mans multiselect is used. Since both master and slave property are treated as
        /// separate items in multiselect getting the whole property bag common from both does not work
        /// therefore the value gets written into multiple time, a bit ugly but works.
        /// </summary>
        [Category("Geometry")]
        [DisplayName("Apply to all")]
        [Description("Apply changes to all sections")]
        [Browsable(false)]
        public bool ApplyToOpposite
        {
            // Reports true when there is no GeneralPanel; the setter then does nothing, so the
            // value cannot be stored in that case.
            get { return GeneralPanel == null || GeneralPanel.IsMasterSlavePanels; }
            set
            {
                if (GeneralPanel == null)
                    return;

                GeneralPanel.IsMasterSlavePanels = value;
            }
        }

        [Category("Geometry")]
        [Description("The panel nodes.")]
        [TypeConverter(typeof(CustomNodeListConverter))]
        [ReadOnly(true)]
        [DisplayName("Nodes")]
        [Browsable(true)]
        public ICollection<UVNode> UVNodes
        {
            get
            {
                // With no panel, a fresh empty collection is returned each read.
                if (GeneralPanel == null)
                    return new ObservableCollection<UVNode>();

                // Panels under a CrossSectionCalculationPart get a read-only wrapper; the cast
                // requires their UVNodes to be an ObservableCollection<UVNode>, otherwise it
                // throws InvalidCastException.
                if (GeneralPanel.ParentPart is CrossSectionCalculationPart)
                    return new ReadOnlyObservableCollection<UVNode>((ObservableCollection<UVNode>)GeneralPanel.UVNodes);

                return GeneralPanel.UVNodes;
            }
        }

        [Category("Geometry")]
        [Description("The panel segments.")]
        [TypeConverter(typeof(ExpandableCollectionConverter))]
        [ReadOnly(true)]
        [DisplayName("Segments")]
        [Browsable(true)]
        public ReadOnlyCollection<UVSegment> UVSegments
        {
            get
            {
                // A new ReadOnlyCollection is built on each read; it wraps the panel's segment
                // list rather than copying it.
                return GeneralPanel == null
                  ? new ReadOnlyCollection<UVSegment>(new UVSegment[0])
                  : new ReadOnlyCollection<UVSegment>(GeneralPanel.UVSegments);
            }
        }

        #endregion


        public Visibility ParametersVisibility
        {
            get
            {
                // Collapsed when there is no panel.
                if (GeneralPanel3DBase == null)
                {
                    return Visibility.Collapsed;
                }

                // When the panel's parent is a MultiGeneralParametersPanel3D, the parent's
                // HasParameterDefinition decides and the panel's own flag is not consulted.
                var generalPanelParent = GeneralPanel3DBase.GetParent() as MultiGeneralParametersPanel3D;

                if (generalPanelParent != null)
                {
                    if (!generalPanelParent.HasParameterDefinition)
                        return Visibility.Collapsed;
                    return Visibility.Visible;
                }
                if (!GeneralPanel3DBase.HasParameterDefinition)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Re-raises the values an undo or redo can change and refreshes the cached parameter view
        /// model. ParametersViewModel itself is not re-raised here.
        /// </summary>
        protected override void OnUndoAndRedo()
        {
            RaisePropertyChanged("BendingEfficiency");
            RaisePropertyChanged("ShearEfficiency");
            RaisePropertyChanged("LoadModelString");
            RaisePropertyChanged("CorrugationInCompression");
            RaisePropertyChanged("MomentFactor_Upper_Default");
            RaisePropertyChanged("MomentFactor_Middle_Default");
            RaisePropertyChanged("MomentFactor_Lower_Default");
            RaisePropertyChanged("MomentFactor_Upper_Override");
            RaisePropertyChanged("MomentFactor_Middle_Override");
            RaisePropertyChanged("MomentFactor_Lower_Override");

            _parametersViewModel = ParametersViewModel;
        }

        /// <summary>
        /// Called on selection or type changes to refresh every bound property of this view.
        /// </summary>
        protected override void RaiseTypeSpecificPropertiesChanged()
        {
            RaisePropertyChanged("ApplyToOpposite");
            RaisePropertyChanged("UVNodes");
            RaisePropertyChanged("UVSegments");
            RaisePropertyChanged("BendingEfficiency");
            RaisePropertyChanged("ShearEfficiency");

            RaisePropertyChanged("ParametersVisibility");
            RaisePropertyChanged("ParametersViewModel");

            // The cache must be refreshed before IsRegenerateEnabled and
            // ShowVertCorrBhdAdditionalProp are raised, because both read _parametersViewModel.
            // Raising them first would report the previous panel's state.
            _parametersViewModel = ParametersViewModel;
            RaisePropertyChanged("IsRegenerateEnabled");
            RaisePropertyChanged("HelpImageSource");
            RaisePropertyChanged("HelpImageVisibility");
            RaisePropertyChanged("ShowVertCorrBhdAdditionalProp");
            RaisePropertyChanged("LoadModelString");
            RaisePropertyChanged("CorrugationInCompression");
            RaisePropertyChanged("MomentFactor_Upper_Default");
            RaisePropertyChanged("MomentFactor_Middle_Default");
            RaisePropertyChanged("MomentFactor_Lower_Default");
            RaisePropertyChanged("MomentFactor_Upper_Override");
            RaisePropertyChanged("MomentFactor_Middle_Override");
            RaisePropertyChanged("MomentFactor_Lower_Override");
        }

        /// <summary>
        /// Forwards a node collection change as a property change so the grid rereads UVNodes.
        /// </summary>
        protected override void UVNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("UVNodes");
        }

        /// <summary>
        /// Same as for nodes, for the segment collection.
        /// </summary>
        protected override void UVSegments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("UVSegments");
        }

        /// <summary>
        /// Branches are tested in order and the first match wins, so order decides the result.
        /// Outer shell and top deck also match by their parameter objects, not just the panel type.
        /// For example, a Deck3D with FunctionType INNERBOTT that also holds a StrengthDeck
        /// parameter gets the top deck view model, not the inner bottom one. Each read mutates the
        /// chosen shared instance through Set. Returns null when nothing matches.
        /// </summary>
        public IParameterProperties ParametersViewModel
        {
            get
            {
                if (GeneralPanel3DBase == null)
                {
                    return null;
                }

                // Parameters is enumerated here for any non-null panel, before the type-only
                // branches are reached.
                if (GeneralPanel3DBase is OuterShell3D || GeneralPanel3DBase.Parameters.OfType<OuterShell>().Any())
                {
                    outerShellParametersViewModel.Set(GeneralPanel3DBase);
                    return outerShellParametersViewModel;
                }

                if (GeneralPanel3DBase is TopDeck3D || GeneralPanel3DBase.Parameters.OfType<StrengthDeck>().Any())
                {
                    topDeckParametersViewModel.Set(GeneralPanel3DBase);
                    return topDeckParametersViewModel;
                }

                if (GeneralPanel3DBase is TopWingTank3D)
                {
                    topWingTankParametersViewModel.Set(GeneralPanel3DBase as TopWingTank3D);
                    return topWingTankParametersViewModel;
                }

                if (GeneralPanel3DBase is InnerBottomHopper3D)
                {
                    innerBottomHopperParametersViewModel.Set(GeneralPanel3DBase as InnerBottomHopper3D);
                    return innerBottomHopperParametersViewModel;
                }

                if (GeneralPanel3DBase is InnerBottomSide3D)
                {
                    innerBottomSideParametersViewModel.Set(GeneralPanel3DBase as InnerBottomSide3D);
                    return innerBottomSideParametersViewModel;
                }

                if (GeneralPanel3DBase is LongGirder3D)
                {
                    doubleBottomGirdersParametersViewModel.Set(GeneralPanel3DBase as LongGirder3D);
                    return doubleBottomGirdersParametersViewModel;
                }

                if (GeneralPanel3DBase is Stringer3D)
                {
                    sideStringersParametersViewModel.Set(GeneralPanel3DBase as Stringer3D);
                    return sideStringersParametersViewModel;
                }

                if (GeneralPanel3DBase is PlaneLongitudinalBulkhead3D)
                {
                    planeLongBhdParametersViewModel.Set(GeneralPanel3DBase as PlaneLongitudinalBulkhead3D);
                    return planeLongBhdParametersViewModel;
                }

                // Deck3D is split by FunctionType: INNERBOTT decks go to the inner bottom view
                // model here.
                if (GeneralPanel3DBase is Deck3D && (GeneralPanel3DBase as Deck3D).FunctionType == EnumSurfaceFunctionType.INNERBOTT)
                {
                    innerBottomParametersViewModel.Set(GeneralPanel3DBase as Deck3D);
                    return innerBottomParametersViewModel;
                }

                // Together with the branch above, every Deck3D not caught by an earlier branch
                // ends in one of the two deck view models.
                if (GeneralPanel3DBase is Deck3D &&
                    (GeneralPanel3DBase as Deck3D).FunctionType != EnumSurfaceFunctionType.INNERBOTT)
                {
                    deckParametersViewModel.Set(GeneralPanel3DBase as Deck3D);
                    return deckParametersViewModel;
                }

                // Vertically corrugated bulkheads are recognised through the panel's parent, and
                // the parent, not the panel, is passed to Set.
                if (GeneralPanel3DBase.GetParent() is VerticallyCorrugatedLongitudinalBulkhead3D)
                {
                    vertCorrLongBhdParametersViewModel.Set(GeneralPanel3DBase.GetParent() as VerticallyCorrugatedLongitudinalBulkhead3D);
                    return vertCorrLongBhdParametersViewModel;
                }

                // Horizontally corrugated bulkheads are matched by the panel's own type.
                if (GeneralPanel3DBase is HorizontallyCorrugatedLongitudinalBulkhead3D)
                {
                    horCorrLongBhdParametersViewModel.Set(GeneralPanel3DBase as HorizontallyCorrugatedLongitudinalBulkhead3D);
                    return horCorrLongBhdParametersViewModel;
                }

                return null;
            }
        }

        /// <summary>
        /// A new BitmapImage with a relative URI is created on every read; only the four kinds
        /// below have an image.
        /// </summary>
        public ImageSource HelpImageSource
        {
            get
            {
                // Quadrant view help images
                if (GeneralPanel3DBase is OuterShell3D)
                {
                    return new BitmapImage(new Uri(@"..\ResourceFolder\Images\createoutershell.png", UriKind.Relative));
                }
                if (GeneralPanel3DBase is InnerBottomSide3D)
                {
                    return new BitmapImage(new Uri(@"..\ResourceFolder\Images\innerbtmside.png", UriKind.Relative));
                }
                if (GeneralPanel3DBase is InnerBottomHopper3D)
                {
                    return new BitmapImage(new Uri(@"..\ResourceFolder\Images\innerbtmhopper.png", UriKind.Relative));
                }
                if (GeneralPanel3DBase is TopWingTank3D)
                {
                    return new BitmapImage(new Uri(@"..\ResourceFolder\Images\twtstandard.png", UriKind.Relative));
                }
                // Null for every other panel kind and for no panel.
                return null;
            }
        }

        public Visibility HelpImageVisibility
        {
            get
            {
                // Quadrant view help images
                if (GeneralPanel3DBase is OuterShell3D
                || GeneralPanel3DBase is InnerBottomHopper3D
                || GeneralPanel3DBase is InnerBottomSide3D
                || GeneralPanel3DBase is TopWingTank3D)
                {
                    return Visibility.Visible;
                }
                // Collapsed for every other panel kind and for no panel.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// After an action, geometry may have changed, so nodes and segments are re-raised.
        /// </summary>
        protected override void OnPerformAction()
        {
            RaisePropertyChanged("UVNodes");
            RaisePropertyChanged("UVSegments");
        }

        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            // Matches only when every selected object, or an ancestor, is a GeneralPanel3DBase,
            // and no object or ancestor is a GirderStringer3D or IGeneralPanel3DTransformed.
            return AllObjectOrAncestorIsOfType<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>(obj)
                && !AnyObjectOrAncestorIsOfType<GirderStringer3D>(obj)
                && !AnyObjectOrAncestorIsOfType<IGeneralPanel3DTransformed>(obj);
        }

        public bool ShowVertCorrBhdAdditionalProp
        {
            get
            {
                // Reads the cache, so it stays false until RaiseTypeSpecificPropertiesChanged or
                // OnUndoAndRedo has run.
                if (_parametersViewModel == null)
                {
                    return false;
                }
                return _parametersViewModel is VertCorrLongBulkheadPropertiesView;
            }
        }

        public List<string> LoadModelTypes
        {
            get { return _loadModelTypes; }
        }

        public string LoadModelString
        {
            // Reads the shared vertically corrugated view model whatever the current panel kind.
            // It holds whatever panel Set last gave it.
            get { return vertCorrLongBhdParametersViewModel != null ? vertCorrLongBhdParametersViewModel.LoadModel : LoadModelTypes[0]; }
            set
            {
                if (vertCorrLongBhdParametersViewModel == null)
                    return;

                // Writes through to that view model; the defaults below are re-raised because this
                // write can change them.
                vertCorrLongBhdParametersViewModel.LoadModel = value;

                // Since the setter above is interacting with CS scantling panel, this can have
                // an effect on the default values. Since those are dependent properties, they
                // need to be explicitly raised:
                RaisePropertyChanged("MomentFactor_Upper_Default");
                RaisePropertyChanged("MomentFactor_Middle_Default");
                RaisePropertyChanged("MomentFactor_Lower_Default");
            }
        }

        public bool CorrugationInCompression
        {
            // Forwards to the shared vertically corrugated view model; the setter raises no change
            // notification of its own.
            get { return vertCorrLongBhdParametersViewModel != null && vertCorrLongBhdParametersViewModel.CorrugationInCompression; }
            set
            {
                if (vertCorrLongBhdParametersViewModel != null)
                    vertCorrLongBhdParametersViewModel.CorrugationInCompression = value;
            }
        }

        public double MomentFactor_Upper_Default
        {
            // Read-only default moment factor, forwarded; 0 is the fallback when the view model is
            // null.
            get { return vertCorrLongBhdParametersViewModel?.MomentFactor_Upper_Default ?? 0; }
        }

        public double MomentFactor_Middle_Default
        {
            // Same forwarding and 0 fallback as the upper default.
            get { return vertCorrLongBhdParametersViewModel?.MomentFactor_Middle_Default ?? 0; }
        }

        public double MomentFactor_Lower_Default
        {
            // Same forwarding and 0 fallback as the upper default.
            get { return vertCorrLongBhdParametersViewModel?.MomentFactor_Lower_Default ?? 0; }
        }

        public double? MomentFactor_Upper_Override
        {
            // Nullable override, forwarded in both directions; the setter raises no notification
            // here.
            get { return vertCorrLongBhdParametersViewModel?.MomentFactor_Upper_Override; }
            set
            {
                if (vertCorrLongBhdParametersViewModel == null)
                    return;
                vertCorrLongBhdParametersViewModel.MomentFactor_Upper_Override = value;
            }
        }
        public double? MomentFactor_Middle_Override
        {
            // Same forwarding as the upper override.
            get { return vertCorrLongBhdParametersViewModel?.MomentFactor_Middle_Override; }
            set
            {
                if (vertCorrLongBhdParametersViewModel == null)
                    return;
                vertCorrLongBhdParametersViewModel.MomentFactor_Middle_Override = value;
            }
        }
        public double? MomentFactor_Lower_Override
        {
            // Same forwarding as the upper override.
            get { return vertCorrLongBhdParametersViewModel?.MomentFactor_Lower_Override; }
            set
            {
                if (vertCorrLongBhdParametersViewModel == null)
                    return;
                vertCorrLongBhdParametersViewModel.MomentFactor_Lower_Override = value;
            }
        }

        /// <summary>
        /// Created in the constructor; its CanExecute depends on the cached parameter view model.
        /// </summary>
        public DelegateCommand RegenerateFromParametersCommand { get; }

        /// <summary>
        /// False when no parameter view model is cached.
        /// </summary>
        public bool IsRegenerateEnabled => _parametersViewModel?.IsRegenerateEnabled ?? false;

        /// <summary>
        /// Does nothing when no parameter view model is cached.
        /// </summary>
        private void RegenerateFromParameters()
            => _parametersViewModel?.RegenerateFromParameters();

        /// <summary>
        /// False when no parameter view model is cached, which disables the command.
        /// </summary>
        private bool CanRegenerateFromParameters()
            => _parametersViewModel?.CanRegenerate ?? false;


        /// <summary>
        /// With SelectedPanels set, each selected panel's NodeSurface is cast to
        /// SurfaceConceptBase, and the cast throws for any other type. It is then mapped to its
        /// scantlings panel, and nulls are dropped, so the result can be an empty array. Without
        /// SelectedPanels, it falls back to the single _panel, or null. The effectiveness
        /// properties treat null and empty alike.
        /// </summary>
        private Panel[] GetSelectedScantlingsPanels()
        {
            if (SelectedPanels != null)
            {
                return SelectedPanels
                    .Select(p => ((SurfaceConceptBase)p.NodeSurface).GetScantlingsPanel())
                    .Where(sp => sp is not null)
                    .ToArray();
            }
            return _panel == null ? null : new[] { _panel };
        }
    }
}
