/*
 * Exposes the scantling-editing commands, lookup lists and workspace helpers of a view model. The
 * constructor builds the child view models and the DelegateCommands, resolves the dock dialog
 * service and the event aggregator, and subscribes to application messages. Add-node and import
 * messages set two flags, and CanRunAnyCommand combines those flags with the type and cache state
 * of the workspace's current item to decide whether a command may run. The helpers read the plugin
 * workspace's children: they assemble a CsisShip from ship data, frame table and compartments,
 * fetch the structural part, or find the frame number of the next bulkhead after the current cross
 * section.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using DynamicGeometry;
using Point = System.Windows.Point;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using Microsoft.Win32;
using Size = System.Windows.Size;
using System.ComponentModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.ViewModel;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

/// <summary>
/// View model to handle commands for scantlings
/// </summary>
public partial class Commands : ViewModelBase
{
	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_OUTER_SHELL = "Outer shell";

	/// <summary>
	/// DIALOG_TITLE_REPLACE_OUTER_SHELL
	/// </summary>
	public const string DIALOG_TITLE_REPLACE_OUTER_SHELL = "Replace Outer shell";


	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_GIRDER = "Girder";

	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_SURFACE_XY_PLANE = "Surface in XY-plane";

	/// <summary>
	/// Dialog
	/// </summary>
	public const string DIALOG_TITLE_SURFACE_XZ_PLANE = "Surface in XZ-plane";

	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_SURFACE_YZ_PLANE = "Surface in YZ-plane";

	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_EXTRUDE_SURFACE = "Extrude surface";

	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_FACET_SURFACE = "Faceted surface";

	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_3POINTS_SURFACE = "Surface by 3 points";

	/// <summary>
	/// DialogTitle
	/// </summary>
	public const string DIALOG_TITLE_LIMITED_SURFACE = "Surface limited by corners";

	private const string DIALOG_TITLE_NEW_PLATES = "New plates";
	private const string DIALOG_TITLE_NEW_PLATE_SEAMS = "New plate seams";
	private const string DIALOG_TITLE_NEW_CUTOUT = "New cut out";
	private const string DIALOG_TITLE_NEW_LONG_STIFFENERS = "New longitudinal stiffeners";
	private const string DIALOG_TITLE_NEW_STIFFENERS = "New stiffeners";
	private const string DIALOG_TITLE_NEW_TRV_STIFFENERS = "New transverse stiffeners";
	private const string DIALOG_TITLE_NEW_GENERAL_PATH_STIFFENERS = "New general path stiffeners";
	private const string DIALOG_TITLE_COPY_SCANTLINGS = "Copy/translate";
	private const string DIALOG_TITLE_SPLITORTRIM_SCANTLINGS = "Split/Trim stiffeners";
	private const string DIALOG_TITLE_NEW_MAINFRAME = "New main frame";
	private const string DIALOG_TITLE_SPLIT_AT_Z = "Split at Z";
	private const string DIALOG_TITLE_SPLIT_AT_Y = "Split at Y";
	private const string DIALOG_TITLE_SPLIT_AT_X = "Split at X";
	private const string DIALOG_TITLE_MOVE_END_NODES = "Move end nodes";
	private const string DIALOG_TITLE_SPLIT_AT_CURVEDISTANCE = "Split at distance from plate start";
	private const string DIALOG_TITLE_ALIGN_NODES_Z = "Align multiple Nodes at Z";
	private const string DIALOG_TITLE_ALIGN_NODES_Y = "Align multiple Nodes at Y";
	private const string DIALOG_TITLE_ALIGN_NODES_X = "Align multiple Nodes at X";
	private const string DIALOG_TITLE_NEW_DETAILED_CUTOUT = "New opening";
	private const string DIALOG_TITLE_EDIT_NODE_COORDINATES = "Edit node coordinates";

	/// <summary>
	/// Resolved once in the constructor from ServiceContainer and never reassigned afterwards.
	/// </summary>
	private readonly GALDALOR.Commons.Plugin.Container.Services.IDockDialogService _dockDialogService;
	/// <summary>
	/// May be null when the container cannot resolve it; the constructor then skips all
	/// subscriptions, so InAddNodeMode and InImportMode stay false for the life of the instance.
	/// </summary>
	private readonly IEventAggregator eventAggregator;

	private object _selectedItem;

	private Stiffener _selectedStiffener;
	private Panel _selectedPanel;
	internal DateTime lastTimeCsisCompartmentUpdate;
	private AddStiffenersViewModel _addStiffeners;
	private AddStiffenersViewModel2D _addStiffeners2D;
	private AddPlateSeamViewModel _addPlateSeams;
	private SplitOrTrimStiffenersViewModel _splitOrTrimStiffenersViewModel;

	/// <summary>
	/// View
	/// </summary>
	private DrawingHost _drawingHost;

	/// <summary>
	/// View
	/// </summary>
	private Drawing _curDrawing;

	/// <summary>
	/// For behaviors
	/// </summary>
	private Behavior _selectBehavior;

	/// <summary>
	/// _drawLineBehavior
	/// </summary>
	private readonly Behavior _drawLineBehavior = new SegmentCreator();

	/// <summary>
	/// _drawPolyLineBehavior
	/// </summary>
	private readonly Behavior _drawPolyLineBehavior = new PolylineCreator();

	/// <summary>
	/// _drawRectangleBehavior
	/// </summary>
	private readonly Behavior _drawRectangleBehavior = new RectangleCreator();

	private bool _isNewPlateDialogOpen;
	private bool _isNewTrvPlateDialogOpen;
	private bool _isNewPlateSeamDialogOpen;
	private bool _isNewCutOutDialogOpen;
	private bool _isNewDetailedCutOutDialogOpen;
	private bool _isNewLongStiffenersDialogOpen;
	private bool _isNewTrvStiffenersDialogOpen;
	private bool _isNewGeneralStiffenersDialogOpen;
	private bool _startCopyScantlings;
	private bool _isCopyScantlingsDialogOpen;
	private bool _isEditNodeCoordinatesDialogOpen;
	private bool _isSplitOrTrimScantlingsDialogOpen;
	private bool _isNewMainFrameDialogOpen;

	/// <summary>
	/// Combined once per instance from the user's temp folder and a fixed file name, so every
	/// instance points at the same file path.
	/// </summary>
	private readonly string _tmpImageFile = Path.Combine(Path.GetTempPath(), "NHtmpImage.png");

	private bool _isColorPickerOpen = false;
	private const string ColorPickerTitle = "Pick a color";
	private readonly List<ICommandsSelectionChanged> _selectionChangedViewModels = new List<ICommandsSelectionChanged>();
	private BackgroundColorPicker _backgroundColorPickerView;

	/// <summary>
	/// Nullable so that "no location chosen yet" is a separate state from any real point; the
	/// constructor sets it to null explicitly.
	/// </summary>
	private Point? _splitAtLocation;
	private bool _startSplitAtResult;
	private bool _isSplitAtYDialogOpen;
	private bool _isSplitAtZDialogOpen;
	private bool _startMoveEndNodesResult;
	private bool _isMoveEndNodesDialogOpen;
	private bool _isSplitAtCurveDistanceDialogOpen;
	private bool _isAlignNodesDialogOpen;

	private View3D _view3D;
	private CreatePlaneSurfaceViewModel _vmDeck;
	private CreatePlaneSurfaceViewModel _vmTransverse;
	private CreatePlaneSurfaceViewModel _vmSide;
	private ExtrudeSurfaceViewModel _vmExtrude;
	private FacetSurfaceViewModel _vmFacet;
	private CreateSurfaceByPointsViewModel _vmPointSurface;
	private CreateSurfaceByLimitsViewModel _vmLimitedSurface;
	private RelayCommand _clear3DModelCommand;
	private RelayCommand _outerShellDialogueCommand;
    private RelayCommand _replaceOuterShellDialogueCommand;
    private RelayCommand _openPlaneSurfaceDialogueCommand;
	private RelayCommand _extrudeSurfaceDialogueCommand;
	private RelayCommand _GirderDialogueCommand;
	private RelayCommand _facetSurfaceDialogueCommand;
	private RelayCommand _freePlaneSurfaceDialogueCommand;
	private RelayCommand _limitedSurfaceDialogueCommand;
	private string _planeSurfaceDialogueMode;
	private OuterShellViewModel _addOuterShellViewModel;
    private ReplaceHullFormViewModel _replaceOuterShellViewModel;
    private GirderViewModel _addGirderViewModel;
	private string _outerShellGroupText = "Outer Shell";

    /// <summary>
    /// Creates the child view models first, then the commands whose handlers use them, and only
    /// then resolves services and subscribes. The trvStiffener, plate, detailed cut-out, trim
    /// stiffener and node-coordinate view models receive this instance, so they are created against
    /// a partly built object.
    /// </summary>
    public Commands()
	{
		// Initialize command objects and view models.
		ProfileOrientationViewModel = new StiffenerOrientationVM();
		AddGeneralPathStiffeners = new AddGeneralPathStiffenerViewModel();
		AddTrvStiffeners = new AddTrvStiffenersViewModel(this);

		AddPlate = new PlateDataViewModel(this);
		AddCutOut = new AddCutOutViewModel();
		AddDetailedCutOut = new AddDetailedCutOutViewModel(this);
		CopyTrvStiffenerViewModel = new CopyTrvStiffenerViewModel();
		EditNodeCoordinatesViewModel = new EditNodeCoordinatesViewModel(this);
		SetValueViewModel = new GALDALOR.Nauticus.CrossSection.Plugin.ViewModels.SetValueViewModel();
		MoveEndNodesViewModel = new MoveEndNodesViewModel();
		AlignNodesViewModel = new AlignNodesViewModel();
		//Command initializations
		CutOutCommand = new DelegateCommand(AddCutOutCmd, CanAddCutOut);
		UndoCommand = new DelegateCommand(Undo, CanUndo);
		RedoCommand = new DelegateCommand(Redo, CanRedo);
		SelectCommand = new DelegateCommand(Select, CanSelect);
		DrawLineCommand = new DelegateCommand(DrawLine, CanDrawLine);
		DrawPolyLineCommand = new DelegateCommand(DrawPolyLine, CanDrawPolyLine);
		DrawRectangleCommand = new DelegateCommand(DrawRectangle, CanDrawRectangle);
		NewPlateCommand = new DelegateCommand(NewPlate, CanNewPlate);
		NewStiffenerCommand = new DelegateCommand(NewStiffener, CanNewStiffener);
		ChooseNodeCommand = new DelegateCommand(ChooseNode, CanChooseNode);
		ChooseObjectCommand = new DelegateCommand(ChooseObject, CanChooseObject);
		ChooseStiffenerCommand = new DelegateCommand(ChooseStiffener, CanChooseStiffener);
		NewTrvStiffenerCommand = new DelegateCommand(NewTrvStiffener, CanNewTrvStiffener);
		// Uses CanNewTrvStiffener as its can-execute check, so the new main frame command is
		// enabled exactly when the new transverse stiffener command is.
		NewMainFrameCommand = new DelegateCommand(NewMainFrame, CanNewTrvStiffener);
		ClippImageCommand = new DelegateCommand(ClipBackgroundImage, CanClipBackgroundImage);
		AddBackgroundImageCommand = new DelegateCommand(AddBackgroundImage, CanAddBackgroundImage);
		StartRuleCalculatorCommand = new DelegateCommand(StartRuleCalculator, CanStartRuleCalculator);
		Start3DBeamCommand = new DelegateCommand(Start3DBeam, CanStartStart3DBeam);
		// The lambda reads CanCreateOuterShell each time the can-execute state is queried, not
		// once at construction.
		AddGeometryResourceTo3DModelCommand = new DelegateCommand(AddGeometryResourceTo3DModel, () => CanCreateOuterShell);
		MirrorCommand = new DelegateCommand(Mirror, CanMirror);
		DeleteStarboardCommand = new DelegateCommand(DeleteStarboard, CanDeleteStarboard);
		NewPlatePartCommand = new DelegateCommand(NewPlatePart, CanNewPlatePart);
		NewTrvPlatePartCommand = new DelegateCommand(NewTrvPlatePart, CanNewTrvPlatePart);
		NewPlateSeamCommand = new DelegateCommand(NewPlateSeam, CanNewPlateSeam);
		NewPlateSeamPartCommand = new DelegateCommand(NewPlateSeamPart, CanNewPlateSeamPart);
		NewCutOutPartCommand = new DelegateCommand(NewCutOutPart, CanNewCutOutPart);
		NewDetailedCutOutPartCommand = new DelegateCommand(NewDetailedCutOutPart, CanNewDetailedCutOutPart);
		NewLongStiffenerPartCommand = new DelegateCommand(NewLongStiffenerPart, CanNewLongStiffenerPart);
		NewTrvStiffenerPartCommand = new DelegateCommand(NewTrvStiffenerPart, CanNewTrvStiffenerPart);
		NewGeneralPathStiffenerCommand = new DelegateCommand(NewGeneralPathStiffenerPart, CanNewGeneralPathStiffenerPart);
		NewMainFramePartCommand = new DelegateCommand(NewMainFramePart, CanNewMainFramePart);
		CopyStiffenerCommand = new DelegateCommand(StartCopyScantlings, CanStartCopyScantlings);
		SplitScantlingsCommand = new DelegateCommand(StartSplitOrTrimScantlings, CanStartSplitOrTrimScantlings);
		SplitAtYCommand = new DelegateCommand(StartSplitAtY, CanStartSplitAtY);
		SplitAtZCommand = new DelegateCommand(StartSplitAtZ, CanStartSplitAtZ);
		MoveEndNodes = new DelegateCommand(StartMoveEndNodes, CanStartMoveEndNodes);
		SplitAtCurveDistanceCommand = new DelegateCommand(StartSplitAtCurveDistance, CanStartSplitAtCurveDistance);
		AlignNodesCommand = new DelegateCommand(StartAlignNodes, CanStartAlignNodes);

		// These compartment commands are created without a can-execute predicate, unlike the
		// scantling commands above.
		EditCompartmentsCommand = new DelegateCommand(EditCompartments);
		AutoMapCompartmentsCommand = new DelegateCommand(AutoMapCompartments);
		MapCompartmentsCommand = new DelegateCommand(MapCompartments);
		UndoMapCompartmentsCommand = new DelegateCommand(UndoMapCompartments);
		CreateCompartmentsCommand = new DelegateCommand(CreateCompartments);
		JoinCompartmentsCommand = new DelegateCommand(JoinCompartments);
		UndoJoinCompartmentsCommand = new DelegateCommand(UndoJoinCompartments);
		DeleteCompartmentsCommand = new DelegateCommand(DeleteCompartments);
		UpdateCompartmentsCommand = new DelegateCommand(UpdateCsisCompartmentsFrom3DModel);

		EditNodeCoordinatesCommand = new DelegateCommand(StartEditNodeCoordinates, CanStartEditNodeCoordinates);

		// Services for use with dockable dialogs
		_dockDialogService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Container.Services.IDockDialogService>();
		eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

		_splitAtLocation = null;
		// Without an aggregator no messages arrive, so the selection, colour picker, add-node and
		// import handlers below are never called.
		if (eventAggregator != null)
		{
			// The add-node and import messages drive the InAddNodeMode and InImportMode flags that
			// CanRunAnyCommand reads.
			eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
			eventAggregator.Subscribe<BackgroundColorPickerRequested>(OnBackgroundColorPickerRequested);
			eventAggregator.Subscribe<AddNodeModeChanged>(AddNodeModeChanged);
			eventAggregator.Subscribe<ImportModelCompleted>(OnImportModelCompleted);
			eventAggregator.Subscribe<ImportModelIsImporting>(OnImportModelIsImporting);
		}
	}

	/// <summary>
	/// Applies four checks in order and returns true only if none of them blocks: add-node mode,
	/// import mode, a current item that is not a T, and a cached item whose model is not loaded.
	/// For example, a current item of type T that implements ISupportLocalCache but is still
	/// loading returns false even when both mode flags are clear.
	/// </summary>
	private bool CanRunAnyCommand<T>()
		where T : GeometryPartConceptModel
	{
		if (InAddNodeMode) // Disable all commands while in Add node mode.
		{
			return false;
		}

		if (InImportMode) // Disable all commands while importing.
		{
			return false;
		}

		// A null Workspace or a null CurrentItem also fails this test, because null is never a T,
		// so the cache check below always has a non-null item.
		if (Workspace?.CurrentItem is not T)
		{
			return false;
		}

		// Items that do not implement ISupportLocalCache skip this check and count as ready.
		if (Workspace.CurrentItem is ISupportLocalCache cache && cache.EnumCacheState != EnumCacheState.ModelLoaded)
		{
			return false;
		}

		return true;
	}
	public bool InAddNodeMode
	{
		get;
		private set;
	}

	/// <summary>
	/// Only AddNodeMode.Enabled turns the flag on. Disabled and any other value, including values
	/// added to the enum later, turn it off.
	/// </summary>
	private void AddNodeModeChanged(AddNodeModeChanged message)
	{
		switch (message.Mode)
		{
			case AddNodeMode.Enabled:
				InAddNodeMode = true;
				break;
			case AddNodeMode.Disabled:
				InAddNodeMode = false;
				break;
			default:
				InAddNodeMode = false;
				break;
		}
	}

	public bool InImportMode
	{
		get;
		private set;
	}

	/// <summary>
	/// A single boolean, not a counter: one ImportModelCompleted message clears it no matter how
	/// many importing messages came before.
	/// </summary>
	private void OnImportModelIsImporting(ImportModelIsImporting message)
	{
		InImportMode = true;
	}

	private void OnImportModelCompleted(ImportModelCompleted message)
	{
		InImportMode = false;
	}

	/// <summary>
	/// Builds a new list on each get, with the entry keyed -1 ("From defined zones") always first
	/// and then the entries of Materials.MaterialSelectionList in their original order.
	/// </summary>
	public List<KeyValuePair<int, string>> MaterialList
	{
		get
		{
			List<KeyValuePair<int, string>> materials = new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(-1, "From defined zones")
			};
			materials.AddRange(Materials.MaterialSelectionList);
			return materials;
		}
	}

	/// <summary>
	/// ToList returns a copy, so callers can change the returned list without touching
	/// Materials.MaterialSelectionList.
	/// </summary>
	public List<KeyValuePair<int, string>> MaterialListWithoutDefineFromZonesOption
	{
		get
		{
			return Materials.MaterialSelectionList.ToList();
		}
	}

	/// <summary>
	/// Keys 0, 1 and 2 map to Centre, Right and Left. A new list is returned on each get.
	/// </summary>
	public static List<KeyValuePair<int, string>> MaterialSideList
	{
		get
		{
			return new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(0, "Centre"),
				new KeyValuePair<int, string>(1, "Right"),
				new KeyValuePair<int, string>(2, "Left")
			};
		}
	}

	/// <summary>
	/// Uses the same keys as MaterialSideList but swaps the labels: key 2 is shown as Right and key
	/// 1 as Left.
	/// </summary>
	public static List<KeyValuePair<int, string>> MaterialSideList_2DRightHanded
	{
		get
		{
			return new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(0, "Centre"),
				new KeyValuePair<int, string>(2, "Right"),
				new KeyValuePair<int, string>(1, "Left")
			};
		}
	}

	/// <summary>
	/// Uses the same keys 0, 1 and 2 but labels the sides In and Out for 3D use.
	/// </summary>
	public static List<KeyValuePair<int, string>> MaterialSideList3D
	{
		get
		{
			return new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(0, "Centre"),
				new KeyValuePair<int, string>(1, "In"),
				new KeyValuePair<int, string>(2, "Out")
			};
		}
	}

	/// <summary>
	/// Throws NullReferenceException with a message when the current workspace is not a
	/// PluginWorkspace, or when it has no ShipData, FrameTable or CompAndLoads child. When a type
	/// occurs more than once, only its first child is used.
	/// </summary>
	private CsisShip GetCsisShip()
	{
		CompositeConcept pluginWorkspace = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
		if (pluginWorkspace == null)
		{
			throw new NullReferenceException("Workspace not found.");
		}

		var shipData = pluginWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
		if (shipData == null)
		{
			throw new NullReferenceException("Ship Data not found in Workspace");
		}

		var frameTable = pluginWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
		if (frameTable == null)
		{
			throw new NullReferenceException("Frame Table not found in Workspace");
		}

		CompAndLoads compAndLoads = pluginWorkspace.Children.OfType<CompAndLoads>().FirstOrDefault();
		if (compAndLoads == null)
		{
			throw new NullReferenceException("Compartment and Loads not found in Workspace");
		}

		// Builds a new CsisShip on every call from the vessel id, then copies in ship data, frame
		// table and compartments, so changes made to the result do not reach the workspace objects
		// through this method.
		CsisShip csisShip = new CsisShip(shipData.CsisShipData.VesselId);

		csisShip.SetShipData(shipData.CsisShipData);
		csisShip.SetFrameTable(frameTable.CsisFrameTable);
		csisShip.SetCompAndLoads(compAndLoads.CsisShip.CompAndLoads);
		return csisShip;
	}

	/// <summary>
	/// Throws only when there is no PluginWorkspace. A workspace without a StructuralPart child
	/// returns null, so callers must check the result.
	/// </summary>
	private static StructuralPart GetGlobal3DModel()
	{
		CompositeConcept pluginWorkspace = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
		if (pluginWorkspace == null)
		{
			throw new NullReferenceException("Workspace not found.");
		}

		StructuralPart structuralPart = pluginWorkspace.Children.OfType<StructuralPart>().FirstOrDefault();

		return structuralPart;
	}

	/// <summary>
	/// Function to find the greater position of free positions that is grater then current position.
	/// </summary>
	/// <returns></returns>
	private string FindGreaterPosition()
	{
		// Returns the frame number of the next bulkhead position after the current cross section,
		// or null when the current item is not a CrossSectionPart, its position expression is
		// empty, the frame table or the girders-and-bulkheads child is missing, or no location has
		// a bulkhead.
		if (!(Workspace.CurrentItem is CrossSectionPart currenttrv))
		{
			return null;
		}

		if (string.IsNullOrEmpty(currenttrv.PositionExpression))
		{
			return null;
		}

		List<double> allPositions = new List<double>();

		var frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
		GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads girdersAndBulkheads = Workspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
		if (frameTable != null && girdersAndBulkheads != null)
		{
			// Special case for a transverse bulkhead: if the selected compartment's bounding box
			// ends at the bulkhead's own X (in metres, within Tolerance.Default), the frame at the
			// bulkhead itself is returned. The value is multiplied by 1000 to convert metres to
			// millimetres, so 45.6 m is passed as 45600.
			if (Workspace.CurrentItem is TransverseBulkheadPart currentTBH)
			{
				if (Workspace.SelectionContext.Selected is GALDALOR.Commons.SurfaceGeometry.Compartment selectedComp)
				{
					if (System.Math.Abs(selectedComp.BoundingBox.MaxPoint.X - currentTBH.Position.ValueInMeter) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Default)
					{
						return frameTable.GetFrameNoAtPos(currentTBH.Position.ValueInMeter * 1000);
					}
				}
			}

			// Stays 0 if neither branch below assigns it, for example when the distance to the
			// last position is exactly Snap1D.
			double greaterValue = 0;
			// Converts the frame number of each location with HasBulkhead to a position with
			// GetPosOfFrameNo. The list keeps the order of Locations, and the check below treats
			// its last element as the final bulkhead.
			allPositions.AddRange(girdersAndBulkheads.GirderPositions.Locations.Where(item => item.HasBulkhead).Select(item => frameTable.GetPosOfFrameNo(item.XPosition)).ToList());

			if (allPositions.Count > 0)
			{
				// When the current section sits on the last bulkhead within Snap1D, that position
				// is used, so the result is the frame number at the current position itself.
				if (System.Math.Abs(allPositions[allPositions.Count - 1] - currenttrv.Position.ValueInMillimeter) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
				{
					greaterValue = allPositions[allPositions.Count - 1];
				}

				// Adding Tolerance.Default keeps a bulkhead at the current position from counting
				// as greater.
				double minX = currenttrv.Position.ValueInMillimeter + GALDALOR.Commons.SurfaceGeometry.Tolerance.Default;
				// Otherwise the method takes the smallest position above minX. With positions
				// 10000, 20000 and 30000 and a current position of 15000, the candidates are 20000
				// and 30000, so 20000 is chosen. With a current position of 35000 there are no
				// candidates, FirstOrDefault yields 0, and the frame at position 0 is returned.
				if (System.Math.Abs(allPositions[allPositions.Count - 1] - currenttrv.Position.ValueInMillimeter) > GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
				{
					greaterValue = allPositions.Where(i => i > minX).OrderBy(i => i).FirstOrDefault();
				}

				string frameNumber = frameTable.GetFrameNoAtPos(greaterValue);
				allPositions.Clear();
				return frameNumber;
			}

			// Reached when no girder location has a bulkhead, so there is no position to compare
			// against.
			return null;
		}

		return null;
	}
}
