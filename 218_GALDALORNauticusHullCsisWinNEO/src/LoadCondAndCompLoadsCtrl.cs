/*
 * Holds the state of a Windows Forms tool control that lists loading conditions and, for the
 * selected condition, several load categories: compartment, hatch cover, containers on deck, deck,
 * wheel, point and crane loads, accelerations and dynamic sea pressure. Each category has its own
 * panel, grid, tool strip and context menu. The constructor first runs the designer setup, then
 * sets the condition type and the event-gating flags to their starting values and sets every extra
 * grid column reference to null. The controller is created on first read of Controller unless one
 * is assigned. The two prescriptive-load command objects are built on first read from that
 * controller's ship, dataset and selected vessel, so a controller must exist before either command
 * property is touched.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO {
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase {
        #region Member
        // Reference to CompartmentController
        protected EditCompartmentController _ctrl;

        //Reference to the LoadCondition data view
        protected DataView _loadCondsDataView;       
        /// <summary>
        /// One DataView per load category, matching the grids declared below by name; the
        /// constructor assigns none of them, so each is null until set.
        /// </summary>
        protected DataView _compLoadsDataView;
        protected DataView _hatchCoverLoadsDataView;
        protected DataView _contOnDeckLoadsDataView;
        protected DataView _deckLoadsDataView;
        protected DataView _wheelLoadsDataView;
        protected DataView _pointLoadsDataView;
        protected DataView _craneLoadsDataView;
        protected DataView _accelerationsDataView;
        protected DataView _dynamicSeaPressureDataView;

        // Reference to the LoadCondition which related category (LoadCondition 
        // Header or Compartment Loads) is selected in this section
        protected CLoadCondition _currentLoadCondition;

        // Current load condition type, 1=Standard load condition type, 2=Standard comp load type
        protected int _loadConditionType;

        // Current version of the Compartment and Load data, if the current dataset version is lower than this, the dataset is updated
        protected const int _currentDataVersion = 2;

        // Current load condition type.
        private ConditionTypeEnum _conditionType;

        /// <summary>
        /// Public, so code outside the control can read or change it; the constructor starts it at
        /// false.
        /// </summary>
        public bool _toolEntered;

        // To avoid bug with splitter location changing when user select load condition
        // in a disabled dialog, the size controls will be initialized only OnToolEnter
        protected bool _controlsSizeInitialized;

        // These flags are to avoid updatations in events are not required unless part of dialog 
        // processing, for example: warning message - do you want update button status/approble values
        // when user select OK or Apply in  dialog only
        protected bool _updateCellEnabling;
        /// <summary>
        /// Like _updateCellEnabling, these start true in the constructor, so the matching updates
        /// run by default until a caller clears the flag.
        /// </summary>
        protected bool _updateTankPlanSelection;
        protected bool _updateHatchCoverViewSelection;
        protected bool _updateContOnDeckViewSelection;
        protected bool _updateButtons;

        // to avoid processing of SelectedIndexChanged event when combobox selected item is changed
        // programmatically so no longer required to check which combobox is selected in SelectedIndexChanged event
        protected bool _processComboBoxSelectedIndexChanged;

        // to avoid processing of CellValueChanged event for data grids are not directly
        // edited by user in data grid, for example: DeckHeight
        protected bool _processCellValueChanged;

        // flag determines if current tool is being used from dialog or not
        private bool _usedFromDialog;

        /// <summary>
        /// Prescriptive-load command for one rule set. It stays null until HsrCommand is first
        /// read, and is then built once and reused.
        /// </summary>
        private GALDALOR.ShipRules.HSR.HSRCommand_PrescriptiveLoads _HSRCommand;
        /// <summary>
        /// Prescriptive-load command for the other rule set; the constructor does not assign it, so
        /// it starts null and is built on the first MelvenixRv5Command read.
        /// </summary>
        private GALDALOR.ShipRules.GALRETO.GALRETOCommand_PrescriptiveLoads _MelvenixRv5Command;

        /// <summary>
        /// Not assigned in the constructor, so it starts as false.
        /// </summary>
        protected bool _isReadOnly;

        #region Additional Columns for Tank Load Grid

        /// <summary>
        /// Vertical bending moment columns come as sag and hog pairs for still water and for wave,
        /// plus one wave horizontal moment column; all start null.
        /// </summary>
        private DataGridViewSWBMColumn _colStillWaterVerticalMomentButtonSag;
        private DataGridViewSWBMColumn _colStillWaterVerticalMomentButtonHog;
        private DataGridViewWaveBMColumn _colWaveVerticalMomentButtonSag;
        private DataGridViewWaveBMColumn _colWaveVerticalMomentButtonHog;
        private DataGridViewWaveHMColumn _colWaveHorizontalMomentButton;

        /// <summary>
        /// Shear force columns come in positive and negative pairs, one pair for still water and
        /// one for wave.
        /// </summary>
        private DataGridViewSWSFColumn _colStillWaterShearForceButtonPos;
        private DataGridViewSWSFColumn _colStillWaterShearForceButtonNeg;
        private DataGridViewWaveSFColumn _colWaveShearForceButtonPos;
        private DataGridViewWaveSFColumn _colWaveShearForceButtonNeg;

        /// <summary>
        /// One torsion column for still water and one for wave.
        /// </summary>
        private DataGridViewSWTMColumn _colStillWaterTorsionButton;
        private DataGridViewWaveTMColumn _colWaveTorsionButton;

        /// <summary>
        /// First group of four bi-moment columns, with names ending 1P, 2P, 1S and 2S.
        /// </summary>
        private DataGridViewBiMColumn _colBiMomentOst1P;
        private DataGridViewBiMColumn _colBiMomentOst2P;
        private DataGridViewBiMColumn _colBiMomentOst1S;
        private DataGridViewBiMColumn _colBiMomentOst2S;

        /// <summary>
        /// Second group of four bi-moment columns, using the same four name endings as the first
        /// group.
        /// </summary>
        private DataGridViewBiMColumn _colBiMomentOsa1P;
        private DataGridViewBiMColumn _colBiMomentOsa2P;
        private DataGridViewBiMColumn _colBiMomentOsa1S;
        private DataGridViewBiMColumn _colBiMomentOsa2S;

        /// <summary>
        /// One check box column and three text columns, also set to null by the constructor.
        /// </summary>
        private DataGridViewCheckBoxColumn _colFsRuMode;
        private DataGridViewTextBoxColumn _colAl;
        private DataGridViewTextBoxColumn _colAt;
        private DataGridViewTextBoxColumn _colAv;

        #endregion

        /// <summary>
        /// Extra wheel-load grid columns, declared outside the tank-load region and set to null in
        /// their own constructor block.
        /// </summary>
        private DataGridViewTextBoxColumn _colWlAxleLoad;
        private DataGridViewTextBoxColumn _colWlLoadAreasPerAxle;
        /// <summary>
        /// The wheels-in-group and moving-direction columns are combo box columns, so their cells
        /// offer a fixed choice list rather than free text.
        /// </summary>
        private DataGridViewComboBoxColumn _colWlWheelsInGroup;
        /// <summary>
        /// The cargo-handling-vehicle and harbour-only columns use the extended check box column
        /// type, and application areas is a link column.
        /// </summary>
        private DataGridViewCheckBoxColumnEx _colWlCargoHandlingVehicle;
        private DataGridViewTextBoxColumn _colWlLoadAreaAlongVehicle;
        private DataGridViewTextBoxColumn _colWlLoadAreaAcrossVehicle;
        private DataGridViewTextBoxColumn _colWlMaxTyrePressure;
        private DataGridViewComboBoxColumn _colWlMovingDirection;
        private DataGridViewCheckBoxColumnEx _colWlHarbourOnly;
        private DataGridViewLinkColumn _colWlApplicationAreas;


        // to append at end of item in ToolStripComboBox whose data are deprecated
        private const string DepreciatedPostfix = " (deprecated)";

        // to prepend before every item in ToolStripComboBox whose data are deprecated
        private const string DepreciatedPrefix = @"* ";

        /// <summary>
        /// Copy and paste handling for the hatch cover grid; it is not created in the constructor.
        /// </summary>
        protected DataGridCopyPasteManager _hatchCoverLoadsCopyPasteManager;

        // List contains CHatchCoverLoad objects, which was almost copied, and not yet pasted.
        private List<CHatchCoverLoad> _lastCopiedHatchCoverLoads;

        /// <summary>
        /// Copy and paste handling for the containers-on-deck grid.
        /// </summary>
        protected DataGridCopyPasteManager _contOnDeckLoadsCopyPasteManager;

        /// <summary>
        /// Copied container-on-deck rows are held as CHatchCoverLoad objects, the same element type
        /// as _lastCopiedHatchCoverLoads.
        /// </summary>
        private List<CHatchCoverLoad> _lastCopiedContOnDeckLoads;

        /// <summary>
        /// Deck and wheel load grids each get their own copy and paste manager, so copy state is
        /// kept per grid.
        /// </summary>
        private DataGridCopyPasteManager _deckLoadsCopyPasteManager;
        private DataGridCopyPasteManager _wheelLoadsCopyPasteManager;

        /// <summary>
        /// Wheel-load rows held between a copy and the next paste.
        /// </summary>
        private List<CWheelLoadRow> _lastCopiedWheelLoads;

        // List contains PointLoadProxy objects, which was almost copied, and not yet pasted.
        private List<PointLoadProxy> _lastCopiedPointLoads;

        // Most upper-left cell from data-grid view. that is almost copied, and not yet pasted.
        private DataGridViewCell _lastCopiedUpperLeftCell;

        /// <summary>
        /// Copy and paste handling for the point load grid, paired with _lastCopiedPointLoads.
        /// </summary>
        private DataGridCopyPasteManager _pointLoadsCopyPasteManager;

        //Crane Loads
        private DataGridCopyPasteManager _craneLoadsCopyPasteManager;

        /// <summary>
        /// Crane-load rows held between a copy and the next paste, paired with
        /// _craneLoadsCopyPasteManager.
        /// </summary>
        private List<CCraneLoadsRow> _lastCopiedCraneLoads;

        //Save "old" value of selected cell during editing block load areas on hatch covers or conteiners on deck
        //in order to restore it in case of incorrect input (leaving the cell or pushing "Cancel" button)
        protected object _oldHatchCoverLoadCellValue;
        /// <summary>
        /// Saved value of the cell being edited in the containers-on-deck grid, kept separately
        /// from the hatch cover value above so the two grids cannot overwrite each other's saved
        /// value.
        /// </summary>
        protected object _oldContOnDeckLoadCellValue;

        //Save "old" value of selected cell during editing block load areas on deck
        private object _oldDeckLoadCellValue;

        /// <summary>
        /// Saved value of the cell being edited in the wheel load grid.
        /// </summary>
        private object _oldWheelLoadCellValue;

        /// <summary>
        /// Saved value of the cell being edited in the crane load grid.
        /// </summary>
        private object _oldCraneLoadCellValue;

        #endregion // Members

        #region Designer Controls

        /// <summary>
        /// Designer container for components created by InitializeComponent.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Two grids, one for loading conditions and one for compartment loads; the other
        /// categories follow further down, each with its own panel and grid.
        /// </summary>
        protected DataGridView dataGridViewLoadingConditions;
        protected DataGridView dataGridViewCompartmentLoads;
        /// <summary>
        /// Loading-condition tool strip. It offers two create-standard buttons, plus create new,
        /// edit, copy, delete and reset sorting.
        /// </summary>
        protected ToolStrip toolStripLC;
        protected ToolStripButton toolStripLCCreateStandard;
        protected ToolStripButton toolStripLCCreateStandard2;
        protected ToolStripButton toolStripLCCreateNew;
        protected ToolStripButton toolStripLCEdit;
        protected ToolStripButton toolStripLCCopy;
        protected ToolStripButton toolStripLCDelete;
        protected ToolStripButton toolStripLCResetSorting;
        /// <summary>
        /// Header strips: one labels the loading-condition section, and the other labels
        /// compartment loads and shows a loading-condition text box.
        /// </summary>
        protected ToolStrip toolStripLCHeader;
        protected ToolStripLabel toolStripLCHeaderLabel;
        protected ToolStrip toolStripCLHeader;
        protected ToolStripLabel toolStripCLHeaderLabel;
        protected ToolStripLabel toolStripCLHeaderLoadingConditionLabel;
        protected ToolStripTextBox toolStripCLHeaderLoadingCondition;
        protected ToolStrip toolStripCL;
        protected ToolStripButton toolStripCLCreateStandard;
        protected ToolStripButton toolStripCLCreateNew;
        protected ToolStripButton toolStripCLEdit;
        protected ToolStripButton toolStripCLDelete;
        protected ToolStripButton toolStripCLResetSorting;
        protected ContextMenuStrip contextMenuStripCL;
        protected ToolStripMenuItem toolStripMenuItemCLEdit;
        protected ContextMenuStrip contextMenuStripLC;
        protected ToolStripMenuItem toolStripMenuItemLCEdit;
        /// <summary>
        /// The age, design life and total fatigue life fields each use a label, a text box and a
        /// separate unit label.
        /// </summary>
        protected ToolStripLabel toolStripLCLabelAge;
        protected ToolStripTextBox toolStripLCTextAge;
        protected ToolStripLabel toolStripLCLabelDesignLife;
        protected ToolStripTextBox toolStripLCTextDesignLife;
        protected SplitContainer splitContainer1;
        protected ToolStripButton toolStripLCRecalcTargets;
        protected ToolStripButton toolStripButtonHeaderLCInformation;
        protected ToolStripLabel toolStripLabelHeaderLCInformation;
        protected ToolStrip toolStripHL;
        protected ToolStrip toolStripCD;
        protected ToolStripButton toolStripHLCreateNew;
        protected ToolStripButton toolStripCDCreateNew;
        protected ToolStripButton toolStripHLDelete;
        protected ToolStripButton toolStripCDDelete;
        protected ToolStripButton toolStripHLResetSorting;
        protected ToolStripButton toolStripCDResetSorting;
        protected DataGridView dataGridViewHatchCoverLoads;
        protected DataGridView dataGridViewContOnDeckLoads;
        /// <summary>
        /// Container panels for the compartment, hatch cover and containers-on-deck grids.
        /// </summary>
        protected Panel panelCompartmentLoads;
        protected Panel panelHatchCoverLoads;
        protected Panel panelContOnDeckLoads;
        protected ToolStripButton toolStripButtonHeaderCLInformation;
        protected ToolStripMenuItem toolStripMenuItemCLCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemCLPasteFromClipboard;
        protected ToolStripMenuItem toolStripMenuItemLCCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemLCPasteFromClipboard;
        protected ToolStripButton toolStripHLEdit;
        protected ToolStripButton toolStripCDEdit;
        protected ContextMenuStrip contextMenuStripHL;
        protected ContextMenuStrip contextMenuStripCD;
        protected ToolStripMenuItem toolStripMenuItemHLEdit;
        protected ToolStripMenuItem toolStripMenuItemCDEdit;
        protected ToolStripMenuItem toolStripMenuItemHLCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemCDCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemHLPasteFromClipboard;
        protected ToolStripMenuItem toolStripMenuItemCDPasteFromClipboard;
        /// <summary>
        /// The compartment, hatch cover, containers-on-deck, deck, wheel and point load toggle
        /// buttons are public. The crane, accelerations and dynamic sea pressure toggles are
        /// protected.
        /// </summary>
        public ToolStripButton toolStripCLCompartmentLoads;
        public ToolStripButton toolStripCLHatchCoverLoads;
        protected DataGridViewTextBoxColumn colHatchCoverArrangement;
        protected DataGridViewComboBoxColumn colLoadTypeOnHatchCovers;
        protected DataGridViewLinkColumn colContainersOnHatchCovers;
        protected DataGridViewLinkColumn colBlockLoadsOnHatchCovers;
        protected DataGridViewTextBoxColumn colUdlForBlockLoadOnHatchCovers;
        protected DataGridViewTextBoxColumn colCogForBlockLoadOnHatchCovers;
        protected DataGridViewCheckBoxColumn colUseEnvelopeAccelerationOnHatchCovers;
        public ToolStripButton toolStripCLContOnDeckLoads;
        protected DataGridViewTextBoxColumn colContOnDeckArrangement;
        protected DataGridViewLinkColumn colContainersOnDeck;
        /// <summary>
        /// A designer-created column of the still water bending moment column type. It is separate
        /// from colStillWaterBendingMomentButton and from the null-initialized extra columns.
        /// </summary>
        protected DataGridViewSWBMColumn dataGridViewSWBMColumn1;
        private ToolTip toolTip1;
        protected ToolStripLabel toolStripLCUnitAge;
        protected ToolStripLabel toolStripLCUnitDesignLife;
        protected ToolStripTextBox toolStripLCTextTotFatLife;
        protected ToolStripLabel toolStripLCUnitTotFatLife;
        protected ToolStripLabel toolStripLCLabelTotFatLife;
        protected ToolStripLabel toolStripLabelDensityLessThan1p78;
        private ToolStripComboBox toolStripComboDensityLessThan1p78;
        private ToolStripLabel toolStripLabelFractionTimeAtSea;
        private ToolStripTextBox toolStripLCTextFractionTimeAtSea;
        private DataGridViewTextBoxColumn colCompartment;
        private DataGridViewTextBoxColumn colCompartmentTypePS;
        private DataGridViewTextBoxColumn colPressureValveEnabled;
        protected DataGridViewComboBoxColumn colLoadType;
        private DataGridViewTextBoxColumn colDensity;
        protected DataGridViewComboBoxColumn colFillCalculationUsed;
        private DataGridViewTextBoxColumn colFillingHeight;
        private DataGridViewTextBoxColumn colPressureValveSetting;
        private DataGridViewTextBoxColumn colPressureValveSettingAlt2;
        private DataGridViewTextBoxColumn colStaticOverpressure;
        private DataGridViewTextBoxColumn colBulkCargoMass;
        private DataGridViewTextBoxColumn colAngleOfRepose;
        private DataGridViewTextBoxColumn colPermeability;
        private DataGridViewTextBoxColumn colCoilLength;
        private DataGridViewTextBoxColumn colCoilDiameter;
        private DataGridViewTextBoxColumn colCoilMass;
        private DataGridViewTextBoxColumn colNoOfTiers;
        private DataGridViewTextBoxColumn colNoOfDunnages;
        private DataGridViewCheckBoxColumnEx colCoilArr;
        private DataGridViewTextBoxColumn colDunnageOutermostDist;
        private DataGridViewTextBoxColumn colBreadthOfDunnage;
        private DataGridViewCheckBoxColumnEx colKeyCoil;
        private DataGridViewTextBoxColumn colKeyCoilIndex;
        private DataGridViewTextBoxColumn colNumberOfLoadPointDunnages;
        private DataGridViewTextBoxColumn colCGDistAP;
        private DataGridViewTextBoxColumn colCGDistCL;
        private DataGridViewTextBoxColumn colCGDistBL;
        private DataGridViewTextBoxColumn colFreeSurfaceCentreAP;
        private DataGridViewTextBoxColumn colFreeSurfaceCentreCL;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewComboBoxColumn colApplication;
        private DataGridViewComboBoxColumn colCondition;
        private DataGridViewComboBoxColumn colDensityType;
        private DataGridViewCheckBoxColumnEx colPastOperation;
        private DataGridViewTextBoxColumn colFractionOfOperation;
        private DataGridViewTextBoxColumn colYearsAtSea;
        private DataGridViewTextBoxColumn colfe;
        private DataGridViewTextBoxColumn colDraught;
        private DataGridViewTextBoxColumn colDraughtAP;
        private DataGridViewTextBoxColumn colDraughtFP;
        private DataGridViewTextBoxColumn colUroll;
        private DataGridViewTextBoxColumn colTr;
        private DataGridViewTextBoxColumn colRrollgyr;
        private DataGridViewTextBoxColumn colKr;
        private DataGridViewTextBoxColumn colGM;
        private DataGridViewTextBoxColumn colCb;
        private DataGridViewTextBoxColumn colDisplacement;
        private DataGridViewTextBoxColumn colWaterPlaneArea;
        private DataGridViewCheckBoxColumnEx colIgnoreMeanStresses;
        private DataGridViewTextBoxColumn colLifeTimeFraction;
        private DataGridViewTextBoxColumn colFractionMaxPermissibleSWBM;
        private DataGridViewComboBoxColumn colStillWaterBendingMoment;
        private DataGridViewSWBMColumn colStillWaterBendingMomentButton;
        private DataGridViewWaveBMColumn colWaveBendingMomentButton;
        private DataGridViewTextBoxColumn colHeelAngleFlooded;
        /// <summary>
        /// The deck load category follows the same layout as the other categories: a panel, a grid,
        /// a tool strip with create, edit, delete and reset sorting, and a context menu with edit,
        /// copy and paste.
        /// </summary>
        public ToolStripButton toolStripCLDeckLoads;
        protected Panel panelDeckLoads;
        protected DataGridView dataGridViewDeckLoads;
        protected ToolStrip toolStripDL;
        protected ToolStripButton toolStripDLCreateStandard;
        protected ToolStripButton toolStripDLCreateNew;
        protected ToolStripButton toolStripDLEdit;
        protected ToolStripButton toolStripDLDelete;
        protected ToolStripButton toolStripDLResetSorting;
        protected ContextMenuStrip contextMenuStripDL;
        protected ToolStripMenuItem toolStripMenuItemDLEdit;
        protected ToolStripMenuItem toolStripMenuItemDLCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemDLPasteFromClipboard;
        /// <summary>
        /// Both combo box columns offer a load type: one for a load area and one for a deck load.
        /// </summary>
        protected DataGridViewComboBoxColumn colLoadTypeForLoadArea;
        protected DataGridViewComboBoxColumn colLoadTypeForDeckLoad;
        private DataGridViewTextBoxColumn colDLDeckHeight;
        private DataGridViewTextBoxColumn colDLDeckHeightTolerance;
        private DataGridViewTextBoxColumn colDLUDL;
        protected DataGridViewLinkColumn colBlockLoadAreaForDeckLoad;
        private DataGridViewCheckBoxColumnEx colUserSpecifiedLoadArea;
        /// <summary>
        /// X positions here and in the point and crane grids use DataGridViewFrameNoColumn, while
        /// the Y and Z positions use plain text columns.
        /// </summary>
        private DataGridViewFrameNoColumn colDLXAft;
        private DataGridViewFrameNoColumn colDLXFwd;
        private DataGridViewTextBoxColumn colDLYSb;
        private DataGridViewTextBoxColumn colDLYPo;
        private DataGridViewCheckBoxColumnEx colDLUseEnvelopeAcc;
        protected Panel panelWheelLoads;
        protected DataGridView dataGridViewWheelLoads;
        protected ToolStrip toolStripWL;
        protected ToolStripButton toolStripWLCreateStandard;
        protected ToolStripButton toolStripWLCreateNew;
        protected ToolStripButton toolStripWLEdit;
        protected ToolStripButton toolStripWLDelete;
        protected ToolStripButton toolStripWLResetSorting;
        private DataGridViewTextBoxColumn colWLName;
        protected ContextMenuStrip contextMenuStripWL;
        protected ToolStripMenuItem toolStripMenuItemWLEdit;
        protected ToolStripMenuItem toolStripMenuItemWLCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemWLPasteFromClipboard;
        /// <summary>
        /// Public toggles for the wheel and point load categories, alongside the protected crane
        /// toggle.
        /// </summary>
        public ToolStripButton toolStripCLWheelLoads;
        public ToolStripButton toolStripCLPointLoads;
        protected ToolStripButton toolStripCLCraneLoads;
        protected Panel panelPointLoads;
        protected DataGridView dataGridViewPointLoads;
        protected ToolStrip toolStripPL;
        protected ToolStripButton toolStripPLCreateStandard;
        protected ToolStripButton toolStripPLCreateNew;
        protected ToolStripButton toolStripPLEdit;
        protected ToolStripButton toolStripPLDelete;
        protected ToolStripButton toolStripPLResetSorting;
        protected ContextMenuStrip contextMenuStripPL;
        protected ToolStripMenuItem toolStripMenuItemPLEdit;
        protected ToolStripMenuItem toolStripMenuItemPLCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemPLPasteFromClipboard;
        /// <summary>
        /// Point-load centre of gravity, with X as a frame-number column, mass as text, and link
        /// columns for accelerations and the footprint description.
        /// </summary>
        private DataGridViewFrameNoColumn colPLXcog;
        private DataGridViewTextBoxColumn colPLMass;
        private DataGridViewTextBoxColumn colPLYcog;
        private DataGridViewTextBoxColumn colPLZcog;
        protected DataGridViewLinkColumn colPLAccelerationLink;
        protected DataGridViewLinkColumn colPLFootPrintDescription;
        /// <summary>
        /// The accelerations tool strip has create, delete and two recalculate buttons, and no edit
        /// or create-standard button.
        /// </summary>
        protected Panel panelAccelerations;
        protected DataGridView dataGridViewAccelerations;
        protected ToolStrip toolStripAC;
        protected ToolStripButton toolStripACCreateNew;
        protected ToolStripButton toolStripACDelete;
        protected ToolStripButton toolStripACRecalculateRuleValue;
        protected ToolStripButton toolStripACRecalculateInterpolated;
        protected ContextMenuStrip contextMenuStripAC;
        protected ToolStripMenuItem toolStripMenuItemACCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemACPasteFromClipboard;
        private DataGridViewTextBoxColumn colACSurge;
        private DataGridViewTextBoxColumn colACSway;
        private DataGridViewTextBoxColumn colACHeave;
        private DataGridViewTextBoxColumn colACPitch;
        private DataGridViewTextBoxColumn colACPitchAngle;
        private DataGridViewTextBoxColumn colACRoll;
        private DataGridViewTextBoxColumn colACRollAngle;
        protected ToolStripButton toolStripCLAccelerations;
        /// <summary>
        /// The dynamic sea pressure grid has rule, user and factor columns, and its tool strip has
        /// create, delete and recalculate-interpolated buttons.
        /// </summary>
        protected Panel panelDynamicSeaPressure;
        protected DataGridView dataGridViewDynamicSeaPressure;
        protected ToolStrip toolStripDP;
        protected ToolStripButton toolStripDPCreateNew;
        protected ToolStripButton toolStripDPDelete;
        protected ToolStripButton toolStripDPRecalculateInterpolated;
        protected ContextMenuStrip contextMenuStripDP;
        protected ToolStripMenuItem toolStripMenuItemDPCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemDPPasteFromClipboard;
        protected DataGridViewTextBoxColumn colDPRule;
        protected DataGridViewTextBoxColumn colDPUser;
        protected DataGridViewTextBoxColumn colDPFactor;
        protected ToolStripButton toolStripCLDynamicSeaPressure;
        /// <summary>
        /// Trading label and combo box on the loading-condition strip.
        /// </summary>
        private ToolStripLabel toolStripLCLabelTrading;
        private ToolStripComboBox toolStripLCComboBoxTrading;
        /// <summary>
        /// The crane load category has a panel, grid, tool strip and context menu like the other
        /// categories, plus a separate toolStripCraneLoads button.
        /// </summary>
        protected Panel panelCraneLoads;
        protected DataGridView dataGridViewCraneLoads;
        protected ToolStrip toolStripCrane;
        protected ToolStripButton toolStripCraneCreateStandard;
        protected ToolStripButton toolStripCraneCreateNew;
        protected ToolStripButton toolStripCraneEdit;
        protected ToolStripButton toolStripCraneDelete;
        protected ToolStripButton toolStripCraneResetSorting;
        protected ContextMenuStrip contextMenuStripCrane;
        protected ToolStripMenuItem toolStripMenuItemCraneEdit;
        protected ToolStripMenuItem toolStripMenuItemCraneCopyToClipboard;
        protected ToolStripMenuItem toolStripMenuItemCranePasteFromClipboard;
        protected ToolStripButton toolStripCraneLoads;
        /// <summary>
        /// Crane columns, with the X position as a frame-number column and the rest as text
        /// columns.
        /// </summary>
        private DataGridViewTextBoxColumn colCraneFswl;
        private DataGridViewTextBoxColumn colCraneBoom;
        private DataGridViewTextBoxColumn colCraneAngl;
        private DataGridViewFrameNoColumn colCranePosX;
        private DataGridViewTextBoxColumn colCranePosY;
        private DataGridViewTextBoxColumn colCranePosZ;
        /// <summary>
        /// A combo box selects how the reference point is calculated, next to three text columns
        /// for its X, Y and Z.
        /// </summary>
        protected DataGridViewComboBoxColumn colRefPointCalculationUsed;
        protected DataGridViewTextBoxColumn colReferencePointX;
        protected DataGridViewTextBoxColumn colReferencePointY;
        protected DataGridViewTextBoxColumn colReferencePointZ;

        #endregion // Designer Controls

        #region Constructor

        /// <summary>
        /// The constructor does not touch the DataViews, copy managers or copied-row lists, so they
        /// keep their language defaults of null.
        /// </summary>
        public LoadCondAndCompLoadsCtrl() : base() {
            // Must run first so that every designer control exists. The fields below are assigned
            // afterwards, so during designer setup they still hold their defaults of false, null
            // or zero.
            InitializeComponent();
            _currentLoadCondition = null;
            // Starts as the standard load condition type, which the field comment gives as 1.
            _loadConditionType = CCondition_Type.STANDARD_LOAD_COND_TYPE;
            // The condition type starts as Admin.
            _conditionType = ConditionTypeEnum.Admin;
            // Both are false until the tool is entered; per the field comment, sizes are
            // initialized only on tool entry.
            _toolEntered = false;
            _controlsSizeInitialized = false;
            // Every update flag starts true, so cell enabling, tank plan and view selection, and
            // button updates all run until a caller turns them off.
            _updateCellEnabling = true;
            _updateTankPlanSelection = true;
            _updateHatchCoverViewSelection = true;
            _updateContOnDeckViewSelection = true;
            _updateButtons = true;
            // Starts true so that combo box and cell value change events are handled by default;
            // code that changes values programmatically has to clear these flags to suppress that
            // handling.
            _processComboBoxSelectedIndexChanged = true;
            _processCellValueChanged = true;
            // Starts false, so the tool acts as not used from a dialog unless UsedFromDialog is
            // set.
            _usedFromDialog = false;
            // Setting this to null makes HsrCommand build a new command on its next read.
            _HSRCommand = null;

            #region Initialize Additional Columns of Tank Load Grid
            // Every extra tank-load column reference starts null. Code that reads them must handle
            // null until they are assigned.
            _colStillWaterVerticalMomentButtonSag = null;
            _colStillWaterVerticalMomentButtonHog = null;
            _colWaveVerticalMomentButtonSag = null;
            _colWaveVerticalMomentButtonHog = null;
            _colWaveHorizontalMomentButton = null;

            _colStillWaterShearForceButtonPos = null;
            _colStillWaterShearForceButtonNeg = null;
            _colWaveShearForceButtonPos = null;
            _colWaveShearForceButtonNeg = null;

            _colStillWaterTorsionButton = null;
            _colWaveTorsionButton = null;

            _colBiMomentOst1P = null;
            _colBiMomentOst2P = null;
            _colBiMomentOst1S = null;
            _colBiMomentOst2S = null;

            _colBiMomentOsa1P = null;
            _colBiMomentOsa2P = null;
            _colBiMomentOsa1S = null;
            _colBiMomentOsa2S = null;

            // The check box column and the three text columns of the tank-load grid also start
            // null.
            _colFsRuMode = null;
            _colAl = null;
            _colAt = null;
            _colAv = null;
            #endregion

            #region Initialize Additional Columns of Wheel Load Grid
            // Every extra wheel-load column starts null in the same way.
            _colWlAxleLoad = null;
            _colWlLoadAreasPerAxle = null;
            _colWlWheelsInGroup = null;
            _colWlCargoHandlingVehicle = null;
            _colWlLoadAreaAlongVehicle = null;
            _colWlLoadAreaAcrossVehicle = null;
            _colWlMaxTyrePressure = null;
            _colWlMovingDirection = null;
            _colWlHarbourOnly = null;
            _colWlApplicationAreas = null;
            #endregion
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Returns the stored controller, creating an EditCompartmentController on first read if
        /// none was assigned.
        /// </summary>
        public override IController Controller {
            get {
                // Lazy creation means a controller always exists after any read of this property.
                // CompartmentController does not create one.
                if (null == _ctrl) {
                    _ctrl = new EditCompartmentController();
                }
                return _ctrl;
            }
            // The value is cast to EditCompartmentController, so any other IController type throws
            // InvalidCastException. Assigning null clears the field, and the next get creates a
            // new controller.
            set {
                _ctrl = (EditCompartmentController)value;
            }
        }

        /// <summary>
        /// Returns the field directly with no lazy creation, so it is null until Controller has
        /// been read or assigned.
        /// </summary>
        public EditCompartmentController CompartmentController {
            get {
                return _ctrl;
            }
        }

        /// <summary>
        /// Plain accessor for _usedFromDialog, which starts false.
        /// </summary>
        public bool UsedFromDialog {
            get { return _usedFromDialog; }
            set { _usedFromDialog = value; }
        }

        /// <summary>
        /// Always false here; being virtual lets a derived control return true.
        /// </summary>
        public virtual bool IsForFeaTemplate {
            get { return false; }
        }

        /// <summary>
        /// Builds the command on first read and then returns the same instance on every later read.
        /// </summary>
        private HSRCommand_PrescriptiveLoads HsrCommand {
            get {
                // The build reads _ctrl directly instead of Controller, so a
                // NullReferenceException occurs if no controller was assigned or created first.
                if (null == _HSRCommand) {
                    // The arguments are the ship, the ship's compartment-and-loads dataset, the
                    // selected vessel id and the data version constant 2.
                    _HSRCommand = new HSRCommand_PrescriptiveLoads(_ctrl.Ship, _ctrl.Ship.CompAndLoads.DataSet, _ctrl.SelectedVesselId, _currentDataVersion);
                    // The cross-section component is assigned only here, when the command is first
                    // built. A later change on the controller is not assigned again by this
                    // getter.
                    _HSRCommand.CrossSectionComponent = _ctrl.CrossSectionComponent;
                }
                return _HSRCommand;
            }
        }

        /// <summary>
        /// Protected, so derived controls can reach it; otherwise it is built and cached the same
        /// way as HsrCommand.
        /// </summary>
        protected GALRETOCommand_PrescriptiveLoads MelvenixRv5Command {
            get {
                // Built on first read and reused afterwards. This field is never reset to null in
                // the constructor, so it relies on its default value of null.
                if (null == _MelvenixRv5Command) {
                    // The constructor arguments are the same as for the HSR command: ship,
                    // dataset, selected vessel id and data version 2. As with HsrCommand, this
                    // fails if _ctrl is still null.
                    _MelvenixRv5Command = new GALRETOCommand_PrescriptiveLoads(_ctrl.Ship, _ctrl.Ship.CompAndLoads.DataSet, _ctrl.SelectedVesselId, _currentDataVersion);
                    _MelvenixRv5Command.CrossSectionComponent = _ctrl.CrossSectionComponent;
                }
                return _MelvenixRv5Command;
            }
        }
        #endregion // Properties
    }
}
