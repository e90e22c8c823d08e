/*
 * Opens the floating surface, outer-shell and girder dialogs of the scantlings plugin, and builds
 * a single-skin girder from the girder dialog's inputs. Each dialog command is a RelayCommand
 * created on first read. Running a command first closes every dialog of this group by title
 * through the dock dialog service. It then shows a view bound to a view model that is created
 * once, kept for the life of this instance and reused on later openings, so entered values survive
 * closing the dialog. Most of these view models are registered once in a shared
 * selection-notification list. Unloading a surface dialog clears its preview, and unloading the
 * girder dialog resets IsNewGirderDialogOpen; errors while opening a dialog are logged rather than
 * rethrown.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Commands;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using GALDALOR.Nauticus.Hull;
using System.Runtime.CompilerServices;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

public partial class Commands : ViewModelBase
{
    /// <summary>
    /// Adds a general plate on the given face and panel only while IsNewTrvPlateDialogOpen is true;
    /// otherwise nothing happens. Material, side and thickness are read from AddPlate at the moment
    /// of the call, and the plate returned through the out parameter is discarded.
    /// </summary>
    internal void CreatePlate(Face face, Panel panel)
    {
        if (IsNewTrvPlateDialogOpen)
        {
            GeneralPlateInputData inputData = new()
            {
                Material = AddPlate.Material,
                MaterialSide = (EnumMaterialSides)AddPlate.MaterialSide,
                Thickness = AddPlate.Thickness
            };

            StructuralModelCommands.AddGeneralPlateCommand(face, inputData, panel, out GeneralPlate _);
        }
    }

    /// <summary>
    /// Cached after the first read of View3D.GetCurrentInstance; if that returns null, the lookup
    /// is repeated on the next read.
    /// </summary>
    private View3D View3D
    {
        get
        {
            if (_view3D == null)
            {
                _view3D = View3D.GetCurrentInstance();
            }

            return _view3D;
        }
    }

    public RelayCommand Clear3DModelCommand
    {
        get
        {
            if (_clear3DModelCommand == null)
            {
                // The can-execute delegate always returns true, so clearing the 3D model is never
                // disabled.
                _clear3DModelCommand = new RelayCommand(Clear3DModel, (object x) => true);
            }

            return _clear3DModelCommand;
        }
    }

    public RelayCommand OuterShellDialogueCommand
    {
        get
        {
            if (_outerShellDialogueCommand == null)
            {
                _outerShellDialogueCommand = new RelayCommand(OuterShellDialogue, CanOuterShellDialogue);
                // Each time the command's executability changes, the two derived flags are
                // re-announced and the group label is swapped. For example, once
                // CanCreateNewOuterShell turns false, CanCreateOuterShell becomes false,
                // CanReplaceOuterShell becomes true and the label reads "Replace Outer Shell".
                _outerShellDialogueCommand.CanExecuteChanged += (s, e) =>
                {
                    RaisePropertyChanged(() => CanCreateOuterShell);
                    RaisePropertyChanged(() => CanReplaceOuterShell);
                    OuterShellGroupText = CanCreateOuterShell ? "Create Outer Shell" : "Replace Outer Shell";
                };
            }

            return _outerShellDialogueCommand;
        }
    }

    public RelayCommand ReplaceOuterShellDialogueCommand
    {
        get
        {
            if (_replaceOuterShellDialogueCommand == null)
            {
                // Its can-execute is the negation of the create check, so for a given model state
                // only one of the two outer-shell commands is enabled.
                _replaceOuterShellDialogueCommand = new RelayCommand(ReplaceOuterShellDialogue, CanReplaceOuterShellDialogue);
            }

            return _replaceOuterShellDialogueCommand;
        }
    }

    public RelayCommand OpenPlaneSurfaceDialogueCommand
    {
        get
        {
            if (_openPlaneSurfaceDialogueCommand == null)
            {
                // The command parameter goes to both delegates, so the mode string bound in the
                // view decides which plane dialog opens and whether the command is enabled.
                _openPlaneSurfaceDialogueCommand = new RelayCommand(p => OpenPlaneSurfaceDialogue(p), p => CanOpenPlaneSurfaceDialogue(p));
            }
            return _openPlaneSurfaceDialogueCommand;
        }
    }

    public RelayCommand ExtrudeSurfaceDialogueCommand
    {
        get
        {
            if (_extrudeSurfaceDialogueCommand == null)
            {
                _extrudeSurfaceDialogueCommand = new RelayCommand(p => ExtrudeSurfaceDialogue(p), p => CanExtrudeSurfaceDialogue(p));
            }
            return _extrudeSurfaceDialogueCommand;
        }
    }

    public RelayCommand GirderDialogueCommand
    {
        get
        {
            if (_GirderDialogueCommand == null)
            {
                _GirderDialogueCommand = new RelayCommand(GirderDialogue, CanGirderDialogue);
            }
            return _GirderDialogueCommand;
        }
    }

    /// <summary>
    /// Set to true only after the girder dialog has been shown without an exception, and reset to
    /// false when that view unloads.
    /// </summary>
    public bool IsNewGirderDialogOpen { get; private set; }

    public RelayCommand FacetSurfaceDialogueCommand
    {
        get
        {
            if (_facetSurfaceDialogueCommand == null)
            {
                _facetSurfaceDialogueCommand = new RelayCommand(p => FacetSurfaceDialogue(p), p => CanFacetSurfaceDialogue(p));
            }
            return _facetSurfaceDialogueCommand;
        }
    }

    public RelayCommand FreePlaneSurfaceDialogueCommand
    {
        get
        {
            if (_freePlaneSurfaceDialogueCommand == null)
            {
                _freePlaneSurfaceDialogueCommand = new RelayCommand(p => FreePlaneSurfaceDialogue(p), p => CanFreePlaneSurfaceDialogue(p));
            }
            return _freePlaneSurfaceDialogueCommand;
        }
    }

    public RelayCommand LimitedSurfaceDialogueCommand
    {
        get
        {
            if (_limitedSurfaceDialogueCommand == null)
            {
                _limitedSurfaceDialogueCommand = new RelayCommand(p => LimitedSurfaceDialogue(p), p => CanLimitedSurfaceDialogue(p));
            }
            return _limitedSurfaceDialogueCommand;
        }
    }

    private static void Clear3DModel(object o)
    {
        // Does nothing when there is no workspace or when its current model is not a
        // StructuralPart.
        StructuralPart currentWorkspace = PluginWorkspace.CurrentInstance()?.Current3DModel as StructuralPart;
        currentWorkspace?.Clear3DModelCommand();
    }

    public string OuterShellGroupText
    {
        get => _outerShellGroupText;
        set
        {
            _outerShellGroupText = value;
            RaisePropertyChanged(() => OuterShellGroupText);
        }
    }

    /// <summary>
    /// Both flags read the command's live can-execute result, so they are opposites. Reading either
    /// one also creates the command and hooks its change handler.
    /// </summary>
    public bool CanCreateOuterShell => OuterShellDialogueCommand?.CanExecute(null) ?? false;
    public bool CanReplaceOuterShell => OuterShellDialogueCommand?.CanExecute(null) == false;

    /// <summary>
    /// This single check drives both outer-shell commands, the derived flags and the group label.
    /// </summary>
    private static bool CanOuterShellDialogue(object p) => OuterShellViewModel.CanCreateNewOuterShell();

    private void OuterShellDialogue(object p)
    {
        try
        {
            // Opening any dialog of the group replaces whichever of the ten titled dialogs is
            // currently open.
            CloseSurfDlgs();

            // Bound to the shared AddOuterShellViewModel, which the replace dialog also wraps, so
            // both dialogs see the same shell inputs.
            OuterShellView surfView = new OuterShellView(AddOuterShellViewModel);
            surfView.Unloaded += surfDlg_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_OUTER_SHELL);
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    private static bool CanReplaceOuterShellDialogue(object p) => !CanOuterShellDialogue(p);

    private void ReplaceOuterShellDialogue(object p)
    {
        try
        {
            CloseSurfDlgs();

            var surfView = new ReplaceHullFormView( ReplaceOuterShellViewModel);
            
            // Refreshes the geometry parts before the view is shown, so the replace dialog lists
            // the model's current parts rather than those from an earlier opening.
            ReplaceOuterShellViewModel.ResourceViewModel.UpdateGeometryParts();

            surfView.Unloaded += surfDlg_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_REPLACE_OUTER_SHELL);
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    public void OpenPlaneSurfaceDialogue(object parameter)
    {
        // A parameter that is not a string becomes null here. The command's can-execute rejects
        // null and empty strings, but a direct call with null makes StartsWith throw, and that
        // exception lands in the catch below.
        _planeSurfaceDialogueMode = parameter as string;
        try
        {
            CloseSurfDlgs();
            CreatePlaneSurfaceView surfView = new CreatePlaneSurfaceView();
            // Chosen by the first letter with case-sensitive matching: "D…" opens the deck view
            // model in the XY-plane dialog, "L…" opens the side view model in the XZ-plane dialog,
            // and anything else, such as "T" or a lowercase "d", opens the transverse view model
            // in the YZ-plane dialog.
            if (_planeSurfaceDialogueMode.StartsWith("D"))
            {
                surfView.DataContext = VmDeck;
                _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_SURFACE_XY_PLANE);
            }
            else if (_planeSurfaceDialogueMode.StartsWith("L"))
            {
                surfView.DataContext = VmSide;
                _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_SURFACE_XZ_PLANE);

            }
            else
            {
                surfView.DataContext = VmTransverse;
                _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_SURFACE_YZ_PLANE);
            }

            // Here the unload hook is attached after ShowFloating, so if showing throws, no
            // preview cleanup is hooked for this view.
            surfView.Unloaded += surfDlg_Unloaded;
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    public bool CanOpenPlaneSurfaceDialogue(object parameter)
    {
        string mode = parameter as string;
        return mode != null && mode.Length > 0;
    }

    /// <summary>
    /// Skips null and instances already in the list, so each view model is notified once even
    /// though several getters call this.
    /// </summary>
    private void AddCommandsViewModel(ICommandsSelectionChanged viewModel)
    {
        if (viewModel != null && !_selectionChangedViewModels.Contains(viewModel))
        {
            _selectionChangedViewModels.Add(viewModel);
        }
    }

    public OuterShellViewModel AddOuterShellViewModel
    {
        get
        {
            // Created and registered on first read only; the replace view model below receives
            // this same instance.
            if (_addOuterShellViewModel == null)
            {
                _addOuterShellViewModel = new OuterShellViewModel();
                AddCommandsViewModel(_addOuterShellViewModel);
            }
            return _addOuterShellViewModel;
        }
    }

    public ReplaceHullFormViewModel ReplaceOuterShellViewModel
    {
        get
        {
            if (_replaceOuterShellViewModel == null)
            {
                // Not registered for selection notifications itself; only the
                // AddOuterShellViewModel it wraps is.
                _replaceOuterShellViewModel =
                    new ReplaceHullFormViewModel(AddOuterShellViewModel, new AddGeometryTo3DModelViewModel(true));
            }

            return _replaceOuterShellViewModel;
        }
    }

    /// <summary>
    /// Deck, transverse and side each have their own CreatePlaneSurfaceViewModel of the matching
    /// PlaneType, so each plane dialog keeps its own inputs.
    /// </summary>
    private CreatePlaneSurfaceViewModel VmDeck
    {
        get
        {
            if (_vmDeck == null)
            {
                _vmDeck = new CreatePlaneSurfaceViewModel(CreatePlaneSurfaceViewModel.PlaneType.Deck);
                AddCommandsViewModel(_vmDeck);
            }
            return _vmDeck;
        }
    }

    private CreatePlaneSurfaceViewModel VmTransverse
    {
        get
        {
            if (_vmTransverse == null)
            {
                _vmTransverse = new CreatePlaneSurfaceViewModel(CreatePlaneSurfaceViewModel.PlaneType.Transverse);
                AddCommandsViewModel(_vmTransverse);
            }
            return _vmTransverse;
        }
    }

    private CreatePlaneSurfaceViewModel VmSide
    {
        get
        {
            if (_vmSide == null)
            {
                _vmSide = new CreatePlaneSurfaceViewModel(CreatePlaneSurfaceViewModel.PlaneType.Side);
                AddCommandsViewModel(_vmSide);
            }
            return _vmSide;
        }
    }

    private ExtrudeSurfaceViewModel VmExtrude
    {
        get
        {
            if (_vmExtrude == null)
            {
                _vmExtrude = new ExtrudeSurfaceViewModel();
                AddCommandsViewModel(_vmExtrude);
            }
            return _vmExtrude;
        }
    }

    private FacetSurfaceViewModel VmFacet
    {
        get
        {
            if (_vmFacet == null)
            {
                _vmFacet = new FacetSurfaceViewModel();
                AddCommandsViewModel(_vmFacet);
            }
            return _vmFacet;
        }
    }

    private CreateSurfaceByPointsViewModel VmPointSurface
    {
        get
        {
            if (_vmPointSurface == null)
            {
                _vmPointSurface = new CreateSurfaceByPointsViewModel();
                AddCommandsViewModel(_vmPointSurface);
            }
            return _vmPointSurface;
        }
    }

    private GirderViewModel AddGirderViewModel
    {
        get
        {
            if (_addGirderViewModel == null)
            {
                // Receives this Commands instance. NewGirder later reads all girder inputs from
                // this view model.
                _addGirderViewModel = new GirderViewModel(this);
                AddCommandsViewModel(_addGirderViewModel);
            }
            return _addGirderViewModel;
        }
    }

    private CreateSurfaceByLimitsViewModel VmLimitedSurface
    {
        get
        {
            if (_vmLimitedSurface == null)
            {
                _vmLimitedSurface = new CreateSurfaceByLimitsViewModel();
                AddCommandsViewModel(_vmLimitedSurface);
            }
            return _vmLimitedSurface;
        }
    }

    public void ExtrudeSurfaceDialogue(object parameter)
    {
        try
        {
            CloseSurfDlgs();
            ExtrudeSurfaceView surfView = new ExtrudeSurfaceView
            {
                DataContext = VmExtrude
            };
            surfView.Unloaded += surfDlg_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_EXTRUDE_SURFACE);
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    public bool CanExtrudeSurfaceDialogue(object parameter)
    {
        return true;
    }

    private static bool CanGirderDialogue(object p) => true;

    private void GirderDialogue(object p)
    {
        try
        {
            CloseSurfDlgs();

            // The girder view gets its view model through its constructor, not through
            // DataContext.
            var surfView = new GirderView( AddGirderViewModel);
            // Uses its own unload handler, which only resets the open flag and does no preview
            // cleanup.
            surfView.Unloaded += girderDialogue_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_GIRDER);
            IsNewGirderDialogOpen = true;
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    private void girderDialogue_Unloaded(object sender, RoutedEventArgs e)
    {
        IsNewGirderDialogOpen = false;
    }

    private bool CanFacetSurfaceDialogue(object p)
    {
        return true;
    }

    private void FacetSurfaceDialogue(object p)
    {
        try
        {
            CloseSurfDlgs();
            FacetSurfaceView surfView = new FacetSurfaceView
            {
                DataContext = VmFacet
            };
            surfView.Unloaded += surfDlg_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_FACET_SURFACE);
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    private bool CanFreePlaneSurfaceDialogue(object p)
    {
        return true;
    }

    private void FreePlaneSurfaceDialogue(object p)
    {
        try
        {
            CloseSurfDlgs();
            CreateSurfaceByPointsView surfView = new CreateSurfaceByPointsView
            {
                DataContext = VmPointSurface
            };
            surfView.Unloaded += surfDlg_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_3POINTS_SURFACE);
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    private bool CanLimitedSurfaceDialogue(object p)
    {
        return true;
    }

    private void LimitedSurfaceDialogue(object p)
    {
        try
        {
            CloseSurfDlgs();
            CreateSurfaceByLimitsView surfView = new CreateSurfaceByLimitsView
            {
                DataContext = VmLimitedSurface
            };
            surfView.Unloaded += surfDlg_Unloaded;
            _dockDialogService.ShowFloating(surfView, DIALOG_TITLE_LIMITED_SURFACE);
        }
        catch (Exception ex)
        {
            LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
        }
    }

    /// <summary>
    /// Acts only when the unloaded control's DataContext is a CreateSurfaceBaseViewModel whose
    /// Preview is true. Any other sender or data context leaves everything unchanged.
    /// </summary>
    private void surfDlg_Unloaded(object sender, RoutedEventArgs e)
    {
        CreateSurfaceBaseViewModel createSurfaceBaseViewModel =
            (sender as UserControl)?.DataContext as CreateSurfaceBaseViewModel;

        if (createSurfaceBaseViewModel?.Preview == true)
        {
            createSurfaceBaseViewModel?.ClearPreview();
        }
    }

    /// <summary>
    /// Closes by title every dialog this file can open; a new dialog must add its title here to be
    /// closed when another one opens.
    /// </summary>
    private void CloseSurfDlgs()
    {
        _dockDialogService.Close(DIALOG_TITLE_SURFACE_XY_PLANE);
        _dockDialogService.Close(DIALOG_TITLE_SURFACE_XZ_PLANE);
        _dockDialogService.Close(DIALOG_TITLE_SURFACE_YZ_PLANE);
        _dockDialogService.Close(DIALOG_TITLE_EXTRUDE_SURFACE);
        _dockDialogService.Close(DIALOG_TITLE_FACET_SURFACE);
        _dockDialogService.Close(DIALOG_TITLE_3POINTS_SURFACE);
        _dockDialogService.Close(DIALOG_TITLE_LIMITED_SURFACE);        
        _dockDialogService.Close(DIALOG_TITLE_GIRDER);
        _dockDialogService.Close(DIALOG_TITLE_OUTER_SHELL);
        _dockDialogService.Close(DIALOG_TITLE_REPLACE_OUTER_SHELL);
    }

    /// <summary>
    /// Logger named after the declaring type, found through reflection on the current method.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType!);

    public delegate void AfterClipDelegate();

    /// <summary>
    /// Validates the girder dialog's inputs in a fixed order, builds SingleSkinGirderInputData,
    /// asks the helper to create the girder, then announces a workspace change. The first five
    /// checks show a message box on failure; the later checks return without any message.
    /// </summary>
    internal void NewGirder()
    {
        // Threshold compared with millimetre values. For example, if Tolerance.Snap were 0.001,
        // tol would be 1, so a 0.5 mm web height would be rejected as "not given".
        var tol = Tolerance.Snap * 1000;

        if (AddGirderViewModel.Panel == null)
        {
            MessageBox.Show("Could not add girder. No panel selected.", "Error defining girder",
                MessageBoxButton.OK);
            return;
        }

        if (AddGirderViewModel.WebHeight.ValueInMillimeter < tol)
        {
            MessageBox.Show("Could not add girder. No web height given.", "Error defining girder",
                MessageBoxButton.OK);
            return;
        }

        if (AddGirderViewModel.WebThickness.ValueInMillimeter < tol)
        {
            MessageBox.Show("Could not add girder. No web thickness given.", "Error defining girder",
                MessageBoxButton.OK);
            return;
        }

        // A face plate thickness is required only when a face plate width of at least tol is
        // given. A width of 0 skips this check whatever the thickness.
        if (AddGirderViewModel.FacePlateWidth.ValueInMillimeter >= tol &&
            AddGirderViewModel.FacePlateThickness.ValueInMillimeter < tol)
        {
            MessageBox.Show("Could not add girder. No face plate thickness given.", "Error defining girder",
                MessageBoxButton.OK);
            return;
        }

        if (AddGirderViewModel.TaperedEnd)
        {
            MessageBox.Show("Could not add girder. Tapered ends are not supported, yet.", "Error defining girder",
                MessageBoxButton.OK);
            return;
        }

        // A material id of zero or less stops creation with no message.
        if (AddGirderViewModel.Material <= 0)
        {
            return;
        }

        // These pairs are checked as either-or choices: equal values mean both or neither are set,
        // and the method returns with no message.
        if (AddGirderViewModel.PanelSideInside == AddGirderViewModel.PanelSideOutside)
        {
            return;
        }

        if (AddGirderViewModel.ProfileTypeT == AddGirderViewModel.ProfileTypeL)
        {
            return;
        }

        if (AddGirderViewModel.FacePlateTypeFB == AddGirderViewModel.FacePlateTypePlate)
        {
            return;
        }

        if (AddGirderViewModel.FlangeDirectionRight == AddGirderViewModel.FlangeDirectionLeft)
        {
            return;
        }

        SingleSkinGirderInputData sssgiData = new SingleSkinGirderInputData();
        sssgiData.Panel = AddGirderViewModel.Panel;
        // The requested name is passed through GetValidName before use, so the stored name may
        // differ from what was typed.
        sssgiData.Name = CreateSingleSkinGirderHelper.GetValidName(AddGirderViewModel.Name);

        sssgiData.Properties.IsInsidePanel = AddGirderViewModel.PanelSideInside;
        sssgiData.Properties.MaterialId = AddGirderViewModel.Material;

        // Lengths are built from the Expression text rather than from ValueInMillimeter, so the
        // girder stores the expression as entered.
        sssgiData.Properties.WebHeight = new LengthParameter(AddGirderViewModel.WebHeight.Expression);

        sssgiData.Properties.WebThickness = new LengthParameter(AddGirderViewModel.WebThickness.Expression);

        sssgiData.Properties.IsTBar = AddGirderViewModel.ProfileTypeT;
        sssgiData.Properties.HasFacePlateStiffener = AddGirderViewModel.FacePlateTypeFB;

        sssgiData.Properties.FacePlateWidth = new LengthParameter(AddGirderViewModel.FacePlateWidth.Expression);

        sssgiData.Properties.FacePlateThickness =
            new LengthParameter(AddGirderViewModel.FacePlateThickness.Expression);

        sssgiData.Properties.IsFlangeDirectionRight = AddGirderViewModel.FlangeDirectionRight;
        sssgiData.Properties.WebOrientation = AddGirderViewModel.WebOrientations;
        sssgiData.Properties.IsTaperedEnd = AddGirderViewModel.TaperedEnd;
        // Tapered-end values are copied as well, although the check above has already returned
        // whenever TaperedEnd is true.
        sssgiData.Properties.TaperedEndWebHeight = new LengthParameter(AddGirderViewModel.TaperedEndWebHeight.Expression);
        sssgiData.Properties.TaperedEndWebThickness = new LengthParameter(AddGirderViewModel.TaperedEndWebThickness.Expression);
        sssgiData.Properties.TaperedEndFacePlateWidth = new LengthParameter(AddGirderViewModel.TaperedEndFacePlateWidth.Expression);
        sssgiData.Properties.TaperedEndFacePlateThickness = new LengthParameter(AddGirderViewModel.TaperedEndFacePlateThickness.Expression);
        // The definition comes from whichever sub view model the girder dialog currently shows.
        sssgiData.Definition = AddGirderViewModel.AddGirder_CurrentViewModel.CreateInputData();

        try
        {
            CreateSingleSkinGirderHelper.ResultItem result = CreateSingleSkinGirderHelper.CreateSingleSkinGirder(sssgiData);

            // On failure the helper's message is appended to the error box, but execution
            // continues, and the workspace-changed event below is still published.
            if (!result.Success)
            {
                MessageBox.Show("Could not add girder. " + result.Message, "Error defining girder",
                    MessageBoxButton.OK);
            }

            // Published as SwitchedWorkspace with the current workspace after both success and
            // failure, so listeners refresh from the current model.
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, PluginWorkspace.CurrentInstance(), EnumWorkspaceChangedItem.None));
        }
        catch (Exception e)
        {
            // Exceptions from creation or publishing are written only to the console; no message
            // box is shown and nothing is logged through LogService.
            Console.WriteLine(e.Message);
        }
    }
}
