/*
 * Holds the command and context-menu logic of a 3D view model. Most toggle commands flip a private
 * flag, walk the composite model tree from Root to push that flag into Primitive3D nodes, then
 * request a redraw. Their canExecute checks compare the selected view case's name or category
 * against fixed strings. Context menus are built from arrays of colour-code commands, where null
 * entries split the commands into groups shown with separators. Mouse hovering uses one gesture
 * recognizer and handler, created on first use; _isMouseHoveringEnabled is the state shared by the
 * enable, toggle and suspend methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using OBBEBEX.One.Graphics;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using VerificationColorCase = GALDALOR.Nauticus.Commons.PresentationCore.Utils.VerificationColorCase;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels;

using Model = OBBEBEX.One.Graphics.Model;

public partial class View3D : GALDALOR.Commons.Plugin.Model.Observable,
    GALDALOR.Commons.DataFlow.IDataFlowTarget,
    GALDALOR.Commons.DataFlow.IDataFlowObject,
    GALDALOR.Nauticus.Commons.PresentationCore.UserControls.IMultiSelectViewModel
{
    /// <summary>
    /// These visibility flags start false, so the first run of each toggle command turns its
    /// feature on. Each command flips its flag and pushes it through the model tree.
    /// </summary>
    private bool _areCoordinatesVisible;
    private bool _areObjectNamesVisible;
    private bool _areNormalVectorsVisible;
    private bool _areLooseEdgesVisible;
    private bool _isMouseHoveringEnabled;
    /// <summary>
    /// Stays null until InitializeHoverGesture registers a recognizer, and that method checks it to
    /// avoid registering twice.
    /// </summary>
    private MouseHoverGestureRecognizer _mouseHoverGestureRecognizer;
    private GALDALOR.Commons.SurfaceGeometry.GraphicsModel.CustomMouseHoverHandler _mouseHoverHandler;
    /// <summary>
    /// In both colour-code arrays, a null entry marks a group boundary, which
    /// AddColorCodeCommandsToMenu turns into a separator when needed.
    /// </summary>
    private readonly ColorCodeCommand3d[] ColorCodeCommandsParent;
    private readonly ColorCodeCommand3d[] ColorCodeCommands;
    private ContextMenu _contextMenu;
    private readonly IGraphicsFactory graphicsFactory;
    protected readonly GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator eventAggregator;
    private readonly GALDALOR.Commons.Plugin.Service.IWorkspaceService workspaceService;
    private readonly GALDALOR.Sesam.Commons.ApplicationCore.IDispatcherService dispatcherService;
    private readonly GALDALOR.Commons.Plugin.Service.ICuttingPlanesService cuttingPlanesService;
    private readonly GALDALOR.Sesam.Commons.ApplicationCore.IPreferencesService preferencesService;
    private readonly GALDALOR.Commons.Plugin.Service.PluginService pluginService;
    private bool _handlingSelection;
    private bool _refreshingGraphics;
    private string _workspaceName;
    private string _workspaceDate;
    private bool gradientBackground;
    private Color backgroundColorTop;
    private Color backgroundColorBottom;
    private SelectionAndViewViewModel3D _selectionAndViewViewModel3D;
    private bool _allDrawingsVisible;
    private Model _currentDrawingsModel;
    private Dictionary<string, GALDALOR.Nauticus.Commons.PresentationCore.UserControls.IMultiSelectItem> _intersectionItems;
    private Dictionary<string, GALDALOR.Nauticus.Commons.PresentationCore.UserControls.IMultiSelectItem> _selectedIntersectionItems;
    private Collection<LegendItem> _currentLegendRows;
    private string _selectedLegendName;
    /// <summary>
    /// Used when drawing legend rows in the 2D scene.
    /// </summary>
    private const string NameOfCheckboxModel = "ColorRectangle";
    private const double fontSizeInPts = 10d;
    /// <summary>
    /// Equals fontSizeInPts converted from points to device-independent pixels: 10 pt × 96 / 72 =
    /// 13.333…
    /// </summary>
    private const double fontSizeInDIP = 13.333333333333334;
    private const int padding = 5;
    private const string isSelectedString = "✓";
    private CompositeModel scene2D;
    private LegendItem _currentHoverLegendItem;
    private Model _currentHoverPageSelectModel;
    private bool _previewInProgress;
    private bool _temporaryHoveringEnabled;
    private CutPlanes _cutPlanes;
    private readonly GALDALOR.Commons.SurfaceGeometry.GraphicsModel.WorkingSet workingSet;
    private GALDALOR.Commons.Plugin.Interfaces.IViewCase _oldViewCase;

    public SurfaceGeometryCommands Commands { get; set; }

    /// <summary>
    /// The steps run in order: request a redraw, clear the selection, clean up the local selection
    /// context, and only then flip face mode. This way no selection made in the old mode carries
    /// over into the new one.
    /// </summary>
    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeFaceSelectionStatusCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                RaiseRedrawRequest(false);
                SelectionManager.ClearSelection();
                CleanupLocalSelectionContext();
                IsFaceModeActive = !IsFaceModeActive;
            },
            canExecute: () =>
            {
                // Every link is null-conditional, so a missing workspace, display context or view
                // case makes the command unavailable instead of throwing.
                return Workspace?.DisplayContext?.SelectedViewCase?.Name != null
                       && (Workspace.DisplayContext.SelectedViewCase.Name == "CellTopology"
                           || Workspace.DisplayContext.SelectedViewCase.Name == "Compartments"
                           || Workspace.DisplayContext.SelectedViewCase.Name == "Scantlings"
                           || Workspace.DisplayContext.SelectedViewCase.Name == "ImportDiagnostics"
                           || Workspace.DisplayContext.SelectedViewCase.Name == "Geometry");
            });
    }

    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeBoundaryVisibilityCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                _areBoundariesVisible = !_areBoundariesVisible;
                SetBoundaryVisibility(Root, _areBoundariesVisible);
                RaiseRedrawRequest(true);
            },
            canExecute: () =>
            {
                // This check uses the view case's Category, unlike the other toggles here, which
                // compare its Name.
                return Workspace?.DisplayContext?.SelectedViewCase?.Category != null
                       && (Workspace.DisplayContext.SelectedViewCase.Category == "Scantlings"
                           || Workspace.DisplayContext.SelectedViewCase.Category == "Geometry");
            });
    }

    /// <summary>
    /// Depth-first walk of the tree. If a Primitive3D reports that it handled the update (returns
    /// true), its subtree is not visited. Otherwise each CompositeModel child is visited, and
    /// children that are not composite are skipped. For example, a group holding two primitives
    /// that both return true gets two calls and no deeper descent.
    /// </summary>
    private void SetBoundaryVisibility(CompositeModel model, bool isVisible)
    {
        if (model is  GALDALOR.Commons.SurfaceGeometry.Graphics.Primitive3D primitive)
        {
            if (primitive.UpdateBoundaryCurveVisibility(isVisible))
            {
                return;
            }
        }

        foreach (Model child in model.Children)
        {
            if (child is CompositeModel childModel)
            {
                SetBoundaryVisibility(childModel, isVisible);
            }
        }
    }

    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeCoordinatesVisibilityCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                _areCoordinatesVisible = !_areCoordinatesVisible;
                SetCoordinatesVisibility(Root, _areCoordinatesVisible);
                RaiseRedrawRequest(true);
            },
            canExecute: () =>
            {
                return Workspace?.DisplayContext?.SelectedViewCase?.Name != null
                       && Workspace.DisplayContext.SelectedViewCase.Name == "CellTopology";
            });
    }

    /// <summary>
    /// Same walk as SetBoundaryVisibility, except the current view case name goes to each primitive
    /// so it can decide whether coordinates apply; a null view case passes null.
    /// </summary>
    private void SetCoordinatesVisibility(CompositeModel model, bool isVisible)
    {
        if (model is  GALDALOR.Commons.SurfaceGeometry.Graphics.Primitive3D primitive)
        {
            if (primitive.UpdateCoordinatesVisibility(isVisible, _selectedViewCase?.Name))
            {
                return;
            }
        }

        foreach (Model child in model.Children)
        {
            if (child is CompositeModel childModel)
            {
                SetCoordinatesVisibility(childModel, isVisible);
            }
        }
    }

    /// <summary>
    /// Like the coordinates and normal-vector toggles, this is only available when the view case is
    /// named "CellTopology".
    /// </summary>
    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeObjectNameVisibilityCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                _areObjectNamesVisible = !_areObjectNamesVisible;
                SetObjectNameVisibility(Root, _areObjectNamesVisible);
                RaiseRedrawRequest(true);
            },
            canExecute: () =>
            {
                return Workspace?.DisplayContext?.SelectedViewCase?.Name != null
                       && Workspace.DisplayContext.SelectedViewCase.Name == "CellTopology";
            });
    }

    /// <summary>
    /// Same pruning walk; a primitive that returns true stops descent into its own children.
    /// </summary>
    private void SetObjectNameVisibility(CompositeModel model, bool isVisible)
    {
        if (model is  GALDALOR.Commons.SurfaceGeometry.Graphics.Primitive3D primitive)
        {
            if (primitive.UpdateObjectNameVisibility(isVisible, _selectedViewCase?.Name))
            {
                return;
            }
        }

        foreach (Model child in model.Children)
        {
            if (child is CompositeModel childModel)
            {
                SetObjectNameVisibility(childModel, isVisible);
            }
        }
    }

    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeNormalVectorVisibilityCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                _areNormalVectorsVisible = !_areNormalVectorsVisible;
                SetNormalVectorVisibility(Root, _areNormalVectorsVisible);
                RaiseRedrawRequest(true);
            },
            canExecute: () =>
            {
                return Workspace?.DisplayContext?.SelectedViewCase?.Name != null
                       && Workspace.DisplayContext.SelectedViewCase.Name == "CellTopology";
            });
    }

    /// <summary>
    /// Same pruning walk, passing the view case name to each primitive.
    /// </summary>
    private void SetNormalVectorVisibility(CompositeModel model, bool isVisible)
    {
        if (model is  GALDALOR.Commons.SurfaceGeometry.Graphics.Primitive3D primitive)
        {
            if (primitive.UpdateNormalVectorVisibility(isVisible, _selectedViewCase?.Name))
            {
                return;
            }
        }

        foreach (Model child in model.Children)
        {
            if (child is CompositeModel childModel)
            {
                SetNormalVectorVisibility(childModel, isVisible);
            }
        }
    }

    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeLooseEdgeVisibilityCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                _areLooseEdgesVisible = !_areLooseEdgesVisible;
                SetLooseEdgeVisibility(Root, _areLooseEdgesVisible);
                RaiseRedrawRequest(true);
            },
            canExecute: () =>
            {
                return Workspace?.DisplayContext?.SelectedViewCase?.Name != null
                       && Workspace.DisplayContext.SelectedViewCase.Name == "CellTopology";
            });
    }

    /// <summary>
    /// Same pruning walk as the boundary case, with no view case name passed.
    /// </summary>
    private void SetLooseEdgeVisibility(CompositeModel model, bool isVisible)
    {
        if (model is  GALDALOR.Commons.SurfaceGeometry.Graphics.Primitive3D primitive)
        {
            if (primitive.UpdateLooseEdgeVisibility(isVisible))
            {
                return;
            }
        }

        foreach (Model child in model.Children)
        {
            if (child is CompositeModel childModel)
            {
                SetLooseEdgeVisibility(childModel, isVisible);
            }
        }
    }

    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeShrunkObjectsCommand()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                // The setting is a static member reached through its type, so the change is not
                // limited to this view instance.
                GALDALOR.Commons.Plugin.Model.DisplayOptions.ShowShrunkObjects = !GALDALOR.Commons.Plugin.Model.DisplayOptions.ShowShrunkObjects;
                // Uses a full graphics refresh rather than only a redraw request, because showing
                // or hiding shrunk objects changes what is built, not just how it is drawn.
                RefreshGraphics(false);
            },
            canExecute: () =>
            {
                return Workspace?.DisplayContext?.SelectedViewCase?.Name != null
                       && (Workspace.DisplayContext.SelectedViewCase.Name == "CellTopology"
                           || Workspace.DisplayContext.SelectedViewCase.Name == "Compartments");
            });
    }

    /// <summary>
    /// Switches between orthographic and perspective while keeping the near and far plane
    /// distances. Perspective reuses the field of view and orthographic reuses the width.
    /// </summary>
    private GALDALOR.Commons.Plugin.Commands.DelegateCommand ChangeCameraProjection()
    {
        return new GALDALOR.Commons.Plugin.Commands.DelegateCommand(
            execute: () =>
            {
                if (Camera.Orthographic)
                {
                    Camera.SetPerspectiveProjection(Camera.FieldOfView, Camera.NearPlaneDistance,
                        Camera.FarPlaneDistance);
                }
                else
                {
                    Camera.SetOrthographicProjection(Camera.Width, Camera.NearPlaneDistance,
                        Camera.FarPlaneDistance);
                }

                // Refits the model with the current look and up directions, so the model stays
                // framed after the projection changes.
                VisualizationView.FitModelToView(Camera.LookDirection, Camera.UpDirection, 0.0);
            });
    }

    /// <summary>
    /// The trailing null never yields a separator, because a separator is only inserted before a
    /// later visible command.
    /// </summary>
    private ColorCodeCommand3d[] CreateColorCodeCommandsParent()
    {
        return
        [
            new ColorCodeCommand3d(this, (VerificationColorCase)37),
            null
        ];
    }

    /// <summary>
    /// The order of entries is the menu order; each null starts a new group.
    /// </summary>
    private ColorCodeCommand3d[] CreateColorCodeCommands()
    {
        return
        [
            new ColorCodeCommand3d(this, (VerificationColorCase)4),
            new ColorCodeCommand3d(this, (VerificationColorCase)0),
            new ColorCodeCommand3d(this, (VerificationColorCase)1),
            new ColorCodeCommand3d(this, (VerificationColorCase)2),
            new ColorCodeCommand3d(this, (VerificationColorCase)3),
            null,
            new ColorCodeCommand3d(this, (VerificationColorCase)6),
            new ColorCodeCommand3d(this, (VerificationColorCase)7),
            null,
            new ColorCodeCommand3d(this, (VerificationColorCase)8),
            new ColorCodeCommand3d(this, (VerificationColorCase)9),
            new ColorCodeCommand3d(this, (VerificationColorCase)10),
            new ColorCodeCommand3d(this, (VerificationColorCase)11),
            new ColorCodeCommand3d(this, (VerificationColorCase)13),
            new ColorCodeCommand3d(this, (VerificationColorCase)14),
            new ColorCodeCommand3d(this, (VerificationColorCase)15),
            null,
            new ColorCodeCommand3d(this, (VerificationColorCase)12),
            null,
            new ColorCodeCommand3d(this, (VerificationColorCase)16),
            new ColorCodeCommand3d(this, (VerificationColorCase)17),
            new ColorCodeCommand3d(this, (VerificationColorCase)18),
            new ColorCodeCommand3d(this, (VerificationColorCase)19),
            new ColorCodeCommand3d(this, (VerificationColorCase)20),
            new ColorCodeCommand3d(this, (VerificationColorCase)21),
            new ColorCodeCommand3d(this, (VerificationColorCase)34),
            new ColorCodeCommand3d(this, (VerificationColorCase)35),
            new ColorCodeCommand3d(this, (VerificationColorCase)36),
            new ColorCodeCommand3d(this, (VerificationColorCase)28),
            null,
            new ColorCodeCommand3d(this, (VerificationColorCase)29),
            new ColorCodeCommand3d(this, (VerificationColorCase)30),
            new ColorCodeCommand3d(this, (VerificationColorCase)31),
            new ColorCodeCommand3d(this, (VerificationColorCase)32),
            new ColorCodeCommand3d(this, (VerificationColorCase)33)
        ];
    }

    /// <summary>
    /// Adds the commands that are enabled and visible for the selected view case, and returns true
    /// if it added any. spaceCount counts commands added since the last null. A null only arms
    /// doSpace if that count is above zero, and the separator is only emitted before the next added
    /// command. So there is never a leading, trailing or doubled separator, and a group whose
    /// commands are all hidden leaves no trace. Trace [A, null, B hidden, null, C]: add A, arm,
    /// skip B, stay armed, then add a separator and C.
    /// </summary>
    private bool AddColorCodeCommandsToMenu(ColorCodeCommand3d[] commands, ItemCollection items)
    {
        var foundCommands = false;
        var spaceCount = 0;
        var doSpace = false;
        foreach (ColorCodeCommand3d colorCodeCommand in commands)
        {
            if (colorCodeCommand == null)
            {
                if (spaceCount > 0)
                {
                    doSpace = true;
                }

                spaceCount = 0;
            }
            else if (colorCodeCommand.IsEnabled() &&
                     colorCodeCommand.IsVisible(DisplayContext.SelectedViewCase))
            {
                if (doSpace)
                {
                    items.Add(new Separator());
                    doSpace = false;
                }

                foundCommands = true;
                spaceCount++;
                // CommandTarget is VisualizationView cast with as, so it is null if the view is
                // not an IInputElement.
                items.Add(new MenuItem
                {
                    Header = colorCodeCommand.DisplayTitle,
                    IsCheckable = false,
                    IsChecked = false,
                    Command = colorCodeCommand.Command(),
                    CommandTarget = VisualizationView as System.Windows.IInputElement
                });
            }
        }

        return foundCommands;
    }

    private void AddColorCodeSubmenu(ContextMenu parent)
    {
        // The parent commands go straight into the top-level menu; their return value is not
        // needed.
        AddColorCodeCommandsToMenu(ColorCodeCommandsParent, parent.Items);
        var submenu = new MenuItem
        {
            Header = "Colour plot properties",
            Icon = ContextMenuImages.CmAddPlusImage
        };
        // The submenu is attached only if at least one command was added, so an empty "Colour plot
        // properties" entry never appears.
        if (AddColorCodeCommandsToMenu(ColorCodeCommands, submenu.Items))
        {
            parent.Items.Add(submenu);
        }
    }

    /// <summary>
    /// Every entry is a routed selection command aimed at VisualizationView. InputGestureText on a
    /// WPF MenuItem only shows the shortcut text and does not bind any key.
    /// </summary>
    private void AddVisibleModelSubmenu(ContextMenu parent)
    {
        var submenu = new MenuItem
        {
            Header = "Visible model..",
            Icon = ContextMenuImages.CmAddPlusImage
        };
        submenu.Items.Add(new MenuItem
        {
            Header = "Show selection only",
            Command = SelectionRoutedCommands.ShowSelectionOnlyCommand,
            CommandTarget = VisualizationView as System.Windows.IInputElement
        });
        submenu.Items.Add(new MenuItem
        {
            Header = "Add selection",
            Command = SelectionRoutedCommands.AddSelectionToVisibleModelCommand,
            CommandTarget = VisualizationView as System.Windows.IInputElement,
            InputGestureText = "Alt+Plus"
        });
        submenu.Items.Add(new MenuItem
        {
            Header = "Remove selection",
            Command = SelectionRoutedCommands.RemoveSelectionFromVisibleModelCommand,
            CommandTarget = VisualizationView as System.Windows.IInputElement,
            InputGestureText = "Alt+Minus"
        });
        submenu.Items.Add(new Separator());
        submenu.Items.Add(new MenuItem
        {
            Header = "Show all",
            Command = SelectionRoutedCommands.ShowAllCommand,
            CommandTarget = VisualizationView as System.Windows.IInputElement
        });
        submenu.Items.Add(new MenuItem
        {
            Header = "Show complement",
            Command = SelectionRoutedCommands.ShowComplementCommand,
            CommandTarget = VisualizationView as System.Windows.IInputElement
        });
        parent.Items.Add(submenu);
    }

    /// <summary>
    /// Idempotent: once a recognizer exists, later calls return at once. The handler gets a
    /// reference back to this view, and the recognizer forwards to that handler.
    /// </summary>
    public void InitializeHoverGesture(GALDALOR.Commons.SurfaceGeometry.GraphicsModel.CustomGestureManager customGestureManager)
    {
      if (_mouseHoverGestureRecognizer != null)
        return;
      _mouseHoverHandler = new GALDALOR.Commons.SurfaceGeometry.GraphicsModel.CustomMouseHoverHandler()
      {
        View = this
      };
      _mouseHoverGestureRecognizer = new GALDALOR.Commons.SurfaceGeometry.GraphicsModel.CustomMouseHoverGestureRecognizer()
      {
        Handler = _mouseHoverHandler
      };
      customGestureManager.AddCustomGesture(_mouseHoverGestureRecognizer);
      // Model hovering starts disabled after registration, so callers must turn it on explicitly,
      // as SetMouseHoveringMode does.
      _mouseHoverHandler.IsMouseHoveringForModelEnabled = false;
    }

    /// <summary>
    /// Does nothing unless the view uses a CustomGestureManager. In that case the hover handler
    /// stays null, and SuspendHovering then does nothing.
    /// </summary>
    private void SetMouseHoveringMode(bool on)
    {
      // Reached when the gesture manager is not the custom type; the flag stored by callers still
      // changes, but no handler is created.
      if (!(VisualizationView.GestureManager is GALDALOR.Commons.SurfaceGeometry.GraphicsModel.CustomGestureManager customGestureManager))
        return;
      // Creates the handler on first use, so the lines below can assume _mouseHoverHandler is not
      // null.
      InitializeHoverGesture(customGestureManager);
      _mouseHoverHandler.IsMouseHoveringForModelEnabled = on;
      // Suspension is the inverse of on, so turning hovering off also suspends it and turning it
      // on resumes it.
      _mouseHoverHandler.SuspendHovering(!on);
    }

    /// <summary>
    /// The flag is stored before the mode is applied, so SuspendHovering sees the requested state
    /// even when no handler could be created.
    /// </summary>
    public void EnableMouseHovering(bool enable)
    {
      _isMouseHoveringEnabled = enable;
      SetMouseHoveringMode(enable);
    }

    /// <summary>
    /// Flips the stored flag and applies the new state through the same path as
    /// EnableMouseHovering.
    /// </summary>
    public void ToggleHoveringMode()
    {
      _isMouseHoveringEnabled = !_isMouseHoveringEnabled;
      SetMouseHoveringMode(_isMouseHoveringEnabled);
    }

    /// <summary>
    /// A new command object is built on each call; it is only available while
    /// _toggleHoveringEnabled is true.
    /// </summary>
    public GALDALOR.Commons.Plugin.Commands.DelegateCommand ToggleHoveringModeCommand() => new GALDALOR.Commons.Plugin.Commands.DelegateCommand(() => ToggleHoveringMode(), () => _toggleHoveringEnabled);

    /// <summary>
    /// Does nothing while hovering is off, so a suspend or resume cannot turn hovering back on. The
    /// null-conditional call covers a handler that was never created.
    /// </summary>
    private void SuspendHovering(bool suspend)
    {
      if (!_isMouseHoveringEnabled)
        return;
      _mouseHoverHandler?.SuspendHovering(suspend);
    }
}
