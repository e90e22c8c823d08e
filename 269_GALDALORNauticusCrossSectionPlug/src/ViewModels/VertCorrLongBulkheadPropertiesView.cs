/*
 * A property-grid view model for one vertically corrugated longitudinal bulkhead in a cross
 * section. Selecting a bulkhead publishes a SelectionChanged message, and Set then copies that
 * bulkhead's dimension expressions into private LengthParameter buffers. The user edits those
 * buffers, and they reach the model only when RegenerateFromParameters passes them to the 3D
 * bulkhead and publishes CrossSectionChanged. Load model, the compression flag and the
 * moment-factor overrides skip the buffers and read and write the bulkhead parameters directly;
 * override edits run inside an undo scope. Default moment factors are computed again on every
 * read, from rule commands that use a CsisShip built lazily from workspace plugins.
 */
using GALDALOR.Commons.Plugin.Messages;
using System;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.ShipRules.GALRETO;
using OBBEBEX.Sigma.ApplicationCore;
using System.Xml.Serialization;
using System.Reflection;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    // METADATA FOR SORTING
    [CategorySortOrder("General", 1)]
    [CategorySortOrder("Vertical corrugation", 2)]
    [CategorySortOrder("Upper stool", 3)]
    [CategorySortOrder("Lower stool", 4)]
    [CategorySortOrder("Properties", 5)]
    [CategorySortOrder("Moment factors", 6)]
    public class VertCorrLongBulkheadPropertiesView : Observable, IParameterProperties
    {
        /// <summary>
        /// The bulkhead currently shown. It stays null until Set receives a non-null bulkhead, and
        /// is replaced each time another bulkhead is selected.
        /// </summary>
        private VerticallyCorrugatedLongitudinalBulkhead3D _bulkhead3D;

        /// <summary>
        /// Model parameters of the shown bulkhead, or null when none is loaded. Every member that
        /// reads it handles the null case.
        /// </summary>
        private VerticallyCorrugatedLongitudinalBulkhead _bulkhead
        {
            get
            {
                return _bulkhead3D?.BulkheadParameters;
            }
        }



        #region Ship property from new DataFlowStructure

        /// <summary>
        /// Looked up again on every access rather than cached, so each use reflects the workspace
        /// that is current at that moment.
        /// </summary>
        private static PluginWorkspace Workspace
        {
            get
            {
                return PluginWorkspace.CurrentInstance();
            }
        }

        /// <summary>
        /// Proper way to retrieve CsisShip from new PluginWorkspace architecture
        /// </summary>
        public CsisShip Ship
        {
            get
            {
                // The ship is built once and cached in _ship. Later changes to the ship data,
                // frame table or compartment plugins are not picked up by this view.
                if (this._ship == null)
                {
                    // Each missing prerequisite throws NullReferenceException. The only shown
                    // caller, TryGetRuleMomentFactors, catches it, so the default moment factors
                    // then read as 0.
                    if (Workspace == null)
                    {
                        throw new NullReferenceException("Workspace not found.");
                    }

                    // Get CsisShip data
                    var shipDataPlugin = Workspace.Children
                        .OfType<ShipData.Plugin.Model.ShipData>()
                        .FirstOrDefault();

                    // For each of the three plugin types, only the first matching child of the
                    // workspace is used.
                    if (shipDataPlugin == null)
                    {
                        throw new NullReferenceException("Ship Data not found in Workspace");
                    }

                    var frameTablePlugin = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                    if (frameTablePlugin == null)
                    {
                        throw new NullReferenceException("Frame Table not found in Workspace");
                    }

                    var compAndLoadsPlugin = Workspace.Children.OfType<CompAndLoads>().FirstOrDefault();
                    if (compAndLoadsPlugin == null)
                    {
                        throw new NullReferenceException("Compartment and Loads not found in Workspace");
                    }

                    //get the ship
                    this._ship = new CsisShip(shipDataPlugin.CsisShipData.VesselId);

                    //set all the properties using parent's ShipDataPlugin as source
                    _ship.SetShipData(shipDataPlugin.CsisShipData);
                    // The ship combines three sources: the vessel id and ship data from ShipData,
                    // frames from FrameTable, and compartments and loads from CompAndLoads.
                    _ship.SetFrameTable(frameTablePlugin.CsisFrameTable);
                    _ship.SetCompAndLoads(compAndLoadsPlugin.CsisShip.CompAndLoads);
                }

                return this._ship;
            }
        }

        private CsisShip _ship;

        #endregion




        // INTERNAL PARAMETERS
        private LengthParameter _yPos = new LengthParameter();
        /// <summary>
        /// These buffers, together with _yPos, hold the user's edited expressions. Nothing here
        /// evaluates or validates them; they are handed over only in RegenerateFromParameters.
        /// </summary>
        private LengthParameter _heightCorrugation = new LengthParameter();
        private LengthParameter _flangeWidth = new LengthParameter();
        private LengthParameter _projectedWidth = new LengthParameter();


        /// <summary>
        /// The upper stool has a single height, while the lower stool has separate left and right
        /// heights. Set fills this field from StoolTop.HeightLeft.
        /// </summary>
        private LengthParameter _upperStoolHeight = new LengthParameter();
        private LengthParameter _upperStoolWidthLeft = new LengthParameter();
        private LengthParameter _upperStoolWidthMid = new LengthParameter();
        private LengthParameter _upperStoolWidthRight = new LengthParameter();

        private LengthParameter _lowerStoolHeightLeft = new LengthParameter();
        private LengthParameter _lowerStoolHeightRight = new LengthParameter();
        private LengthParameter _lowerStoolWidthLeft = new LengthParameter();
        private LengthParameter _lowerStoolWidthMid = new LengthParameter();
        private LengthParameter _lowerStoolWidthRight = new LengthParameter();



        /// <summary>
        /// If the aggregator cannot be resolved, no subscription is made, and the view changes only
        /// through explicit calls to Set.
        /// </summary>
        public VertCorrLongBulkheadPropertiesView()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
            eventAggregator?.Subscribe<SelectionChanged>(SelectionChanged);
        }


        /// <summary>
        /// Constant, like CanRegenerate, so regeneration is always offered.
        /// </summary>
        public bool IsRegenerateEnabled => true;


        // GENERAL CATEGORY 
        [Category("General")]
        [Description("Distance from center line")]
        [DisplayName("Distance from CL")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        [SortOrder(1)]
        [ReadOnly(false)]
        public string YPosition
        {
            get
            {
                return _yPos.Expression;
            }
            set
            {
                // Only the buffered expression changes; the bulkhead model is untouched until
                // regeneration. There is no equality check, so a notification is raised on every
                // assignment.
                _yPos.Expression = value;
                RaisePropertyChanged("YPosition");
            }
        }

        #region VERTICAL CORRUGATION   
        [Category("Vertical corrugation")]
        [DisplayName("Height")]
        [Description("Height")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        [SortOrder(1)]
        public string HeightCorrugation
        {
            get
            {
                return _heightCorrugation.Expression;
            }
            set
            {
                _heightCorrugation.Expression = value;
                RaisePropertyChanged("HeightCorrugation");
            }
        }

        [Category("Vertical corrugation")]
        [Description("Flange width")]
        [DisplayName("Flange width")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        [SortOrder(2)]
        public string FlangeWidth
        {
            get
            {
                return _flangeWidth.Expression;
            }
            set
            {
                _flangeWidth.Expression = value;
                RaisePropertyChanged("FlangeWidth");
            }
        }

        [Category("Vertical corrugation")]
        [Description("Projected width")]
        [DisplayName("Projected width")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        [SortOrder(3)]
        public string ProjectedWidth
        {
            get
            {
                return _projectedWidth.Expression;
            }
            set
            {
                _projectedWidth.Expression = value;
                RaisePropertyChanged("ProjectedWidth");
            }
        }

        #endregion


        [Category("Upper stool")]
        [DisplayName("Height")]
        [Description("Height")]
        [SortOrder(1)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string UpperStoolHeight
        {
            get
            {
                return _upperStoolHeight.Expression;
            }
            set
            {
                _upperStoolHeight.Expression = value;
                RaisePropertyChanged("UpperStoolHeight");
            }
        }

        [Category("Upper stool")]
        [DisplayName("Projected width left")]
        [Description("Projected width left, b1")]
        [SortOrder(2)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string UpperStoolWidthLeft
        {
            get
            {
                return _upperStoolWidthLeft.Expression;
            }
            set
            {
                _upperStoolWidthLeft.Expression = value;
                RaisePropertyChanged("UpperStoolWidthLeft");
            }
        }

        [Category("Upper stool")]
        [DisplayName("Width bottom plate")]
        [Description("Width bottom plate, bb")]
        [SortOrder(3)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string UpperStoolWidthMid
        {
            get
            {
                return _upperStoolWidthMid.Expression;
            }
            set
            {
                _upperStoolWidthMid.Expression = value;
                RaisePropertyChanged("UpperStoolWidthMid");
            }
        }

        [Category("Upper stool")]
        [DisplayName("Projected width right")]
        [Description("Projected width right, b2")]
        [SortOrder(4)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string UpperStoolWidthRight
        {
            get
            {
                return _upperStoolWidthRight.Expression;
            }
            set
            {
                _upperStoolWidthRight.Expression = value;
                RaisePropertyChanged("UpperStoolWidthRight");
            }
        }


        [Category("Lower stool")]
        [DisplayName("Height left")]
        [Description("Stool height left, h1")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        [SortOrder(1)]
        public string LowerStoolHeightLeft
        {
            get
            {
                return _lowerStoolHeightLeft.Expression;
            }
            set
            {
                _lowerStoolHeightLeft.Expression = value;
                RaisePropertyChanged("LowerStoolHeightLeft");
            }
        }

        [Category("Lower stool")]
        [DisplayName("Height right")]
        [Description("Stool height right, h2")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        [SortOrder(2)]
        public string LowerStoolHeightRight
        {
            get
            {
                return _lowerStoolHeightRight.Expression;
            }
            set
            {
                _lowerStoolHeightRight.Expression = value;
                RaisePropertyChanged("LowerStoolHeightRight");
            }
        }

        [Category("Lower stool")]
        [DisplayName("Projected width left")]
        [Description("Projected width left, b1")]
        [SortOrder(3)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string LowerStoolWidthLeft
        {
            get
            {
                return _lowerStoolWidthLeft.Expression;
            }
            set
            {
                _lowerStoolWidthLeft.Expression = value;
                RaisePropertyChanged("LowerStoolWidthLeft");
            }
        }

        [Category("Lower stool")]
        [DisplayName("Width top plate")]
        [Description("Width top plate, bt")]
        [SortOrder(4)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string LowerStoolWidthMid
        {
            get
            {
                return _lowerStoolWidthMid.Expression;
            }
            set
            {
                _lowerStoolWidthMid.Expression = value;
                RaisePropertyChanged("LowerStoolWidthMid");
            }
        }

        [Category("Lower stool")]
        [DisplayName("Projected width right")]
        [Description("Projected width right, b2")]
        [SortOrder(5)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string LowerStoolWidthRight
        {
            get
            {
                return _lowerStoolWidthRight.Expression;
            }
            set
            {
                _lowerStoolWidthRight.Expression = value;
                RaisePropertyChanged("LowerStoolWidthRight");
            }
        }

        // Moment Factor
        public string LoadModel
        {
            get
            {
                // Reading also writes "Undefined" into the model when its LoadModel is null. With
                // no bulkhead loaded, "Undefined" is returned without being stored.
                if (_bulkhead != null)
                {
                    if (_bulkhead.LoadModel == null)
                    {
                        _bulkhead.LoadModel = "Undefined";
                    }
                    return _bulkhead.LoadModel;
                }
                return "Undefined";
            }
            set
            {
                // The model is written only on a real change. The three default moment factors
                // depend on the load model, so they are re-notified and recalculated on their next
                // read. The LoadModel notification is raised even when nothing changed.
                if (_bulkhead != null && _bulkhead.LoadModel != value)
                {
                    _bulkhead.LoadModel = value;
                    RaisePropertyChanged(nameof(MomentFactor_Upper_Default));
                    RaisePropertyChanged(nameof(MomentFactor_Middle_Default));
                    RaisePropertyChanged(nameof(MomentFactor_Lower_Default));
                }
                RaisePropertyChanged(nameof(LoadModel));
            }
        }

        public bool CorrugationInCompression
        {
            get
            {
                // With no bulkhead loaded, this reads false; the setter then only raises the
                // notification.
                return _bulkhead?.CorrugationInCompression == true;
            }
            set
            {
                if (_bulkhead != null)
                {
                    _bulkhead.CorrugationInCompression = value;
                }
                RaisePropertyChanged(nameof(CorrugationInCompression));
            }
        }

        /// <summary>
        /// Creates a new rule-command object for each call and returns all three factors at once.
        /// It returns false with every factor set to 0 when Ship is null or anything throws,
        /// including the ship getter's missing-plugin exceptions. Each default property calls this
        /// separately, so a refresh of all three computes the factors three times.
        /// </summary>
        private bool TryGetRuleMomentFactors(string loadModel, out double fbdg1, out double fbdg2, out double fbdg3)
        {
            fbdg1 = fbdg2 = fbdg3 = 0d;
            try
            {
                if (Ship == null)
                {
                    return false;
                }

                GALRETOCommands_MomentFactorsCorrBhd c = new GALRETOCommands_MomentFactorsCorrBhd(Ship);
                // The load model goes through unchanged, so an unset model is sent as the string
                // "Undefined".
                c.GetBendingMomentFactorFbdg(loadModel, out fbdg1, out fbdg2, out fbdg3);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public double MomentFactor_Upper_Default
        {
            get
            {
                // The success flag is ignored. A failed lookup shows as 0 instead of being
                // distinguishable from a real factor of 0.
                TryGetRuleMomentFactors(LoadModel, out double fbdg1, out _, out _);
                return fbdg1;
            }
        }

        public double MomentFactor_Middle_Default
        {
            get
            {
                TryGetRuleMomentFactors(LoadModel, out _, out double fbdg2, out _);
                return fbdg2;
            }
        }

        public double MomentFactor_Lower_Default
        {
            get
            {
                TryGetRuleMomentFactors(LoadModel, out _, out _, out double fbdg3);
                return fbdg3;
            }
        }

        public double? MomentFactor_Upper_Override
        {
            get
            {
                // Null means "not overridden". A stored Fbdg1 value is hidden whenever its flag is
                // false.
                if (_bulkhead?.MomentFactor == null || !_bulkhead.MomentFactor.Fbdg1IsOverridden)
                {
                    return null;
                }

                return _bulkhead.MomentFactor.Fbdg1;
            }
            set
            {
                if (_bulkhead?.MomentFactor == null)
                {
                    return;
                }

                // The flag and the value change inside one undo transaction. Complete is called
                // after both writes so that they form a single undo step.
                using (GALDALOR.Commons.ModelCore.UndoTransactionScope t = Workspace.BeginUndoScope())
                {
                    // Assigning null clears only the flag and leaves the old Fbdg1 number in
                    // place. For example, setting 1.2 and then null makes the getter return null,
                    // while Fbdg1 still holds 1.2.
                    _bulkhead.MomentFactor.Fbdg1IsOverridden = value.HasValue;
                    if (value.HasValue)
                    {
                        _bulkhead.MomentFactor.Fbdg1 = value.Value;
                    }

                    t.Complete();
                }

                // Reached only when a MomentFactor exists; the early return above skips the
                // notification.
                RaisePropertyChanged(nameof(MomentFactor_Upper_Override));
            }
        }

        public double? MomentFactor_Middle_Override
        {
            get
            {
                if (_bulkhead?.MomentFactor == null || !_bulkhead.MomentFactor.Fbdg2IsOverridden)
                {
                    return null;
                }

                return _bulkhead.MomentFactor.Fbdg2;
            }
            set
            {
                if (_bulkhead?.MomentFactor == null)
                {
                    return;
                }

                using (GALDALOR.Commons.ModelCore.UndoTransactionScope t = Workspace.BeginUndoScope())
                {
                    // Same flag-then-value rule as the upper override: null clears
                    // Fbdg2IsOverridden and keeps the stored Fbdg2.
                    _bulkhead.MomentFactor.Fbdg2IsOverridden = value.HasValue;
                    if (value.HasValue)
                    {
                        _bulkhead.MomentFactor.Fbdg2 = value.Value;
                    }

                    t.Complete();
                }

                RaisePropertyChanged(nameof(MomentFactor_Middle_Override));
            }
        }

        public double? MomentFactor_Lower_Override
        {
            get
            {
                if (_bulkhead?.MomentFactor == null || !_bulkhead.MomentFactor.Fbdg3IsOverridden)
                {
                    return null;
                }

                return _bulkhead.MomentFactor.Fbdg3;
            }
            set
            {
                if (_bulkhead?.MomentFactor == null)
                {
                    return;
                }

                using (GALDALOR.Commons.ModelCore.UndoTransactionScope t = Workspace.BeginUndoScope())
                {
                    // Same rule for the lower factor: the flag follows value.HasValue, and Fbdg3
                    // is written only when a value is given.
                    _bulkhead.MomentFactor.Fbdg3IsOverridden = value.HasValue;
                    if (value.HasValue)
                    {
                        _bulkhead.MomentFactor.Fbdg3 = value.Value;
                    }

                    t.Complete();
                }

                RaisePropertyChanged(nameof(MomentFactor_Lower_Override));
            }
        }

        public bool CanRegenerate
        {
            get { return true; }
        }

        /// <summary>
        /// Trigger curve points update
        /// </summary>
        public void RegenerateFromParameters()
        {
            // Shows the busy cursor while the geometry is rebuilt.
            MouseCursor.SetBusyState();
            // Requires an earlier Set, because _bulkhead3D is assigned only there. The thirteen
            // buffers are passed positionally, so their order (position, corrugation, upper stool,
            // then lower stool) must match the callee's parameter list.
            _bulkhead3D.RegenerateFromParameters(_yPos, _heightCorrugation, _flangeWidth, _projectedWidth,
                _upperStoolHeight, _upperStoolWidthLeft, _upperStoolWidthMid , _upperStoolWidthRight,
                _lowerStoolHeightLeft, _lowerStoolHeightRight, _lowerStoolWidthLeft, _lowerStoolWidthMid, _lowerStoolWidthRight);

            // Published after regeneration so listeners see the updated geometry. The parent part
            // is passed through an as-cast, so it arrives null if the parent is not an
            // ICrossSectionPart.
            ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>().Publish(
                new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.Property, _bulkhead3D.ParentPart as GALDALOR.Commons.Plugin.Interfaces.ICrossSectionPart));
        }

        /// <summary>
        /// Update on selection changed
        /// </summary>
        /// <param name="selMessage"></param>
        public void SelectionChanged(SelectionChanged selMessage)
        {
            // Selections that are not a corrugated longitudinal bulkhead are ignored, and the
            // previously loaded bulkhead stays shown.
            var selectedObj = selMessage.Selected;
            var longBhCorDef = selectedObj as VerticallyCorrugatedLongitudinalBulkhead3D;
            if (longBhCorDef != null)
            {
                Set(longBhCorDef);
            }
        }

        /// <summary>
        /// Loads the values of the given bulkhead
        /// </summary>
        /// <param name="bulkhead"></param>
        public void Set(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            // A null argument leaves the current state unchanged.
            if(bulkhead == null)
            {
                return;
            }

            // Must be assigned before the property setters below run, because the
            // CorrugationInCompression and LoadModel setters write through _bulkhead.
            _bulkhead3D = bulkhead;

            // Initialize the properties in Module that are associated with the current bulkhead
            YPosition                   = bulkhead.BulkheadParameters.YPosition.Expression;
            // Assigning through the public properties fills each buffer and raises its change
            // notification, so the grid refreshes every row.
            HeightCorrugation           = bulkhead.BulkheadParameters.VerticalCorrugation.Height.Expression;
            FlangeWidth                 = bulkhead.BulkheadParameters.VerticalCorrugation.FlangeWidth.Expression;
            ProjectedWidth              = bulkhead.BulkheadParameters.VerticalCorrugation.WidthProj.Expression;

            LowerStoolHeightLeft        = bulkhead.BulkheadParameters.StoolInnerBottom.HeightLeft.Expression;
            LowerStoolHeightRight       = bulkhead.BulkheadParameters.StoolInnerBottom.HeightRight.Expression;
            LowerStoolWidthLeft         = bulkhead.BulkheadParameters.StoolInnerBottom.WidthLeft.Expression;
            LowerStoolWidthMid          = bulkhead.BulkheadParameters.StoolInnerBottom.WidthMid.Expression;
            LowerStoolWidthRight        = bulkhead.BulkheadParameters.StoolInnerBottom.WidthRight.Expression;

            // Only StoolTop.HeightLeft is read for the upper stool; StoolTop.HeightRight is not
            // used.
            UpperStoolHeight            = bulkhead.BulkheadParameters.StoolTop.HeightLeft.Expression;
            UpperStoolWidthLeft         = bulkhead.BulkheadParameters.StoolTop.WidthLeft.Expression;
            UpperStoolWidthMid          = bulkhead.BulkheadParameters.StoolTop.WidthMid.Expression;
            UpperStoolWidthRight        = bulkhead.BulkheadParameters.StoolTop.WidthRight.Expression;

            // These two values are written back into the same bulkhead they were read from. The
            // LoadModel setter sees no change, so it does not write or re-notify the defaults, and
            // they are notified explicitly below.
            CorrugationInCompression     = bulkhead.BulkheadParameters.CorrugationInCompression;
            LoadModel                    = bulkhead.BulkheadParameters.LoadModel;

            // The default and override factors are never assigned in Set. Notifying them makes the
            // grid re-read them for the new bulkhead, which recomputes the defaults from the rule
            // commands.
            RaisePropertyChanged(nameof(MomentFactor_Upper_Default));
            RaisePropertyChanged(nameof(MomentFactor_Middle_Default));
            RaisePropertyChanged(nameof(MomentFactor_Lower_Default));
            RaisePropertyChanged(nameof(MomentFactor_Upper_Override));
            RaisePropertyChanged(nameof(MomentFactor_Middle_Override));
            RaisePropertyChanged(nameof(MomentFactor_Lower_Override));
        }
    }
}
