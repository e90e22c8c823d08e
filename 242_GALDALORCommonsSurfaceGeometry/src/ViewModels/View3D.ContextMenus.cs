/*
 * Builds the right-click context menus of the 3D view as WPF ContextMenu objects bound to routed
 * commands. There are two menus: a view menu and a selection menu. Each call replaces the shared
 * _contextMenu field with a fresh menu, fills it, and then raises change notification for
 * ContextMenu so listeners pick up the finished instance. In a finite element view, both methods
 * hand the empty menu to the current item's 3D model facade instead of adding their own items.
 * Otherwise, a shared block of camera, view option and selection-mode items is assembled, and the
 * selection menu adds editing and deletion entries ahead of it.
 */
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using log4net;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    public partial class View3D :Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        /// <summary>
        /// Adds the view context menu and show it.
        /// </summary>
        public void AddAndShowViewContextMenu()
        {
            // A new menu is created on every call rather than cleared and refilled, so any menu
            // built earlier is left unchanged and the field simply points at the new one.
            _contextMenu = new ContextMenu();

            // Only the non-finite-element branch adds items here; the else branch lets the model
            // facade populate the menu.
            if (!IsFiniteElementView)
            {
                // The color code submenu is added only when the selection manager exists and
                // reports zero selected models. If SelectionManager or its result is null, the
                // lifted comparison null == 0 is false, so the submenu is skipped rather than
                // shown.
                if (SelectionManager?.GetSelectedModels()?.ToList().Count == 0)
                {
                    AddColorCodeSubmenu(_contextMenu);
                }

                // Every item targets VisualizationView, so its routed command is raised from the
                // view and handled there, not from wherever keyboard focus happens to be when the
                // menu opens.
                _contextMenu.Items.Add(new MenuItem
                {
                    Header = "Fit camera to selection",
                    Command = CameraRoutedCommands.FitCameraToSelectionCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmFitToViewImage
                });

                // The visible-model submenu comes right after the camera fit item, so it sits in
                // the top group of the menu.
                AddVisibleModelSubmenu(_contextMenu);
                // Camera presets and display toggles are collected in a submenu that is attached
                // to the main menu further down, after a separator.
                var viewOptionsMenu = new MenuItem
                {
                    Header = "View options",
                    Icon = ContextMenuImages.CmViewSettingsImage
                };

                // Iso view is bound to the same ResetCameraCommand as the Reset view item below;
                // only the header and icon differ.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Iso view",
                    Command = VisualizationCommands.ResetCameraCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmIsoViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Front view",
                    Command = VisualizationCommands.FrontViewCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmFrontViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Side view",
                    Command = VisualizationCommands.SideViewCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmSideViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Top view",
                    Command = VisualizationCommands.TopViewCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmTopViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Reset view",
                    Command = VisualizationCommands.ResetCameraCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmResetViewImage
                });
                // Unlike its neighbours, this item has no icon.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Change background color",
                    Command = GlobalCommands.ChangeBackgroundColor,
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new Separator());
                // The check state is the inverse of Camera.Orthographic. A perspective camera
                // therefore shows a tick, and ChangeCameraProjection() is called now to supply the
                // command for this menu instance.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Perspective",
                    IsCheckable = true,
                    IsChecked = !Camera.Orthographic,
                    Command = ChangeCameraProjection(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new Separator());
                // Each checkable item copies its IsChecked value from the current field when the
                // menu is built. The tick is a snapshot taken at build time, and the next call to
                // this method reads the fields again.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Boundaries",
                    IsCheckable = true,
                    IsChecked = _areBoundariesVisible,
                    Command = ChangeBoundaryVisibilityCommand(),
                    CommandTarget = VisualizationView
                });
                // The gap toggle reads its state from DisplayOptions.ShowShrunkObjects instead of
                // a private flag like the other toggles.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Gap between objects",
                    IsCheckable = true,
                    IsChecked = DisplayOptions.ShowShrunkObjects,
                    Command = ChangeShrunkObjectsCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Show coordinates",
                    IsCheckable = true,
                    IsChecked = _areCoordinatesVisible,
                    Command = ChangeCoordinatesVisibilityCommand(),
                    CommandTarget = VisualizationView,
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Show object names",
                    IsCheckable = true,
                    IsChecked = _areObjectNamesVisible,
                    Command = ChangeObjectNameVisibilityCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Show normal vectors",
                    IsCheckable = true,
                    IsChecked = _areNormalVectorsVisible,
                    Command = ChangeNormalVectorVisibilityCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "View only loose edges",
                    IsCheckable = true,
                    IsChecked = _areLooseEdgesVisible,
                    Command = ChangeLooseEdgeVisibilityCommand(),
                    CommandTarget = VisualizationView
                });

                // Separators split the menu into groups: camera and visibility first, then view
                // options, then clipping planes, then selection mode and hovering.
                _contextMenu.Items.Add(new Separator());
                _contextMenu.Items.Add(viewOptionsMenu);
                _contextMenu.Items.Add(new Separator());
                _contextMenu.Items.Add(new MenuItem()
                {
                    Header = "Set clipping planes",
                    Command = Commands.SetCuttingPlanesCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmShowClippingPlanes
                });
                _contextMenu.Items.Add(new Separator());
                // The ?. chain yields a nullable bool, hence the == true. If Workspace, its
                // selection context or the help context is null, the test is false and the generic
                // "Face selection mode" label is used. Only a help context starting with "8_2"
                // switches the label; the command and check state are identical either way.
                var title = Workspace?.SelectionContext?.CurrentHelpContext?.StartsWith("8_2") == true
                ? "Surface Patch selection mode" : "Face selection mode";
                _contextMenu.Items.Add(new MenuItem
                {
                    Header = title,
                    IsCheckable = true,
                    IsChecked = IsFaceModeActive,
                    Command = ChangeFaceSelectionStatusCommand(),
                    CommandTarget = VisualizationView
                });
                // Hovering reflects _isMouseHoveringEnabled and is toggled through the command
                // returned by ToggleHoveringModeCommand().
                _contextMenu.Items.Add(new MenuItem
                {
                    Header = "Hovering",
                    IsCheckable = true,
                    IsChecked = _isMouseHoveringEnabled,
                    Command = ToggleHoveringModeCommand(),
                    CommandTarget = VisualizationView
                });
            }
            else
            {
                // Finite element views get their menu from the model facade for the current item.
                // If no facade is returned, nothing is added and the empty menu is still published
                // below.
                IModel3DFacade cad3DModel = GetModel3DFacade(Workspace.CurrentItem);
                if (cad3DModel != null)
                {
                    cad3DModel.CreateContextMenu(_contextMenu);
                }
            }

            // Notification is raised only after all items are added, so anything bound to
            // ContextMenu sees the complete menu.
            RaisePropertyChanged(nameof(ContextMenu));
        }

        /// <summary>
        /// Adds the selection context menu and show it.
        /// </summary>
        public void AddAndShowSelectionContextMenu()
        {
            // As in the view menu, a new instance replaces the stored one before any items are
            // added.
            _contextMenu = new ContextMenu();
            if (!IsFiniteElementView)
            {
                // The selection menu opens with a 2D-view entry, which the view menu does not
                // have.
                _contextMenu.Items.Add(new MenuItem()
                {
                    Header = "Open in 2D view",
                    Command = GlobalCommands.OpenPanelIn2D,
                    CommandTarget = VisualizationView
                });
                _contextMenu.Items.Add(new Separator());
                // Copy is offered only when the workspace reports that the current item is the
                // global model. It gets its own trailing separator, so no empty group appears when
                // it is left out.
                if (Workspace.CurrentItemIsGlobalModel())
                {
                    var copyMenu = new MenuItem
                    {
                        Header = "Copy",
                        Command = Commands.CopyTranslate3DDialogCommand,
                        CommandTarget = VisualizationView
                    };
                    _contextMenu.Items.Add(copyMenu);
                    _contextMenu.Items.Add(new Separator());
                }

                // Modelling and compartment items are inserted next, so they appear between the
                // copy or 2D entries and the delete entry.
                AddModellingContextMenuItems();
                AddCompartmentsContextMenuItems();
                // Unlike the view menu, these lines dereference Workspace.SelectionContext without
                // null checks. With an empty selection, firstSelectedItem is null.
                var firstSelectedItem = Workspace.SelectionContext.SelectedObjects.Count > 0 ?
                     Workspace.SelectionContext.SelectedObjects[0] : null;
                // The specialised delete label needs three things: a help context starting with
                // "8_2", a non-empty selection, and a first selected object that is not a Concept.
                // For example, with that help context and a Concept selected first, the generic
                // "Delete" label is used. Both labels invoke ApplicationCommands.Delete on the
                // view.
                if ((Workspace.SelectionContext.CurrentHelpContext?.StartsWith("8_2") == true)
                    && firstSelectedItem != null && !(firstSelectedItem is Concept))
                {
                    _contextMenu.Items.Add(new MenuItem
                    {
                        Header = "Delete surface patch",
                        Command = ApplicationCommands.Delete,
                        CommandTarget = VisualizationView,
                        Icon = ContextMenuImages.CmDeleteImage
                    });
                }
                else
                {
                    _contextMenu.Items.Add(new MenuItem
                    {
                        Header = "Delete",
                        Command = ApplicationCommands.Delete,
                        CommandTarget = VisualizationView,
                        Icon = ContextMenuImages.CmDeleteImage
                    });
                }
                // From this separator down, the items repeat the view menu's camera, visibility,
                // view option, clipping and selection-mode entries. The color code submenu is the
                // one item not repeated.
                _contextMenu.Items.Add(new Separator());
                _contextMenu.Items.Add(new MenuItem
                {
                    Header = "Fit camera to selection",
                    Command = CameraRoutedCommands.FitCameraToSelectionCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmFitToViewImage
                });
                // The visible-model submenu is added here too, so it is reachable whether or not
                // anything is selected.
                AddVisibleModelSubmenu(_contextMenu);
                var viewOptionsMenu = new MenuItem
                {
                    Header = "View options",
                    Icon = ContextMenuImages.CmViewSettingsImage
                };

                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Iso view",
                    Command = VisualizationCommands.ResetCameraCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmIsoViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Front view",
                    Command = VisualizationCommands.FrontViewCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmFrontViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Side view",
                    Command = VisualizationCommands.SideViewCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmSideViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Top view",
                    Command = VisualizationCommands.TopViewCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmTopViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Reset view",
                    Command = VisualizationCommands.ResetCameraCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmResetViewImage
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Change background color",
                    Command = GlobalCommands.ChangeBackgroundColor,
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new Separator());
                // The check state is again taken from the camera at build time: ticked when the
                // projection is not orthographic.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Perspective",
                    IsCheckable = true,
                    IsChecked = !Camera.Orthographic,
                    Command = ChangeCameraProjection(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new Separator());
                // These toggles read the same private flags as in the view menu, so both menus
                // show the same tick states for a given moment.
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Boundaries",
                    IsCheckable = true,
                    IsChecked = _areBoundariesVisible,
                    Command = ChangeBoundaryVisibilityCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Gap between objects",
                    IsCheckable = true,
                    IsChecked = DisplayOptions.ShowShrunkObjects,
                    Command = ChangeShrunkObjectsCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Show coordinates",
                    IsCheckable = true,
                    IsChecked = _areCoordinatesVisible,
                    Command = ChangeCoordinatesVisibilityCommand(),
                    CommandTarget = VisualizationView,
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Show object names",
                    IsCheckable = true,
                    IsChecked = _areObjectNamesVisible,
                    Command = ChangeObjectNameVisibilityCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "Show normal vectors",
                    IsCheckable = true,
                    IsChecked = _areNormalVectorsVisible,
                    Command = ChangeNormalVectorVisibilityCommand(),
                    CommandTarget = VisualizationView
                });
                viewOptionsMenu.Items.Add(new MenuItem
                {
                    Header = "View only loose edges",
                    IsCheckable = true,
                    IsChecked = _areLooseEdgesVisible,
                    Command = ChangeLooseEdgeVisibilityCommand(),
                    CommandTarget = VisualizationView
                });

                _contextMenu.Items.Add(new Separator());
                _contextMenu.Items.Add(viewOptionsMenu);
                _contextMenu.Items.Add(new Separator());
                _contextMenu.Items.Add(new MenuItem()
                {
                    Header = "Set clipping planes",
                    Command = Commands.SetCuttingPlanesCommand,
                    CommandTarget = VisualizationView,
                    Icon = ContextMenuImages.CmShowClippingPlanes
                });
                _contextMenu.Items.Add(new Separator());
                // The same help-context test as above chooses between two separately built items.
                // They differ only in header text, and both call
                // ChangeFaceSelectionStatusCommand() and reflect IsFaceModeActive.
                if (Workspace.SelectionContext.CurrentHelpContext?.StartsWith("8_2") == true)
                {
                    _contextMenu.Items.Add(new MenuItem
                    {
                        Header = "Surface patch selection mode",
                        IsCheckable = true,
                        IsChecked = IsFaceModeActive,
                        Command = ChangeFaceSelectionStatusCommand(),
                        CommandTarget = VisualizationView
                    });
                }
                else
                {
                    _contextMenu.Items.Add(new MenuItem
                    {
                        Header = "Face selection mode",
                        IsCheckable = true,
                        IsChecked = IsFaceModeActive,
                        Command = ChangeFaceSelectionStatusCommand(),
                        CommandTarget = VisualizationView
                    });
                }
                // Hovering is the last item in both menus, just after the selection-mode entry.
                _contextMenu.Items.Add(new MenuItem
                {
                    Header = "Hovering",
                    IsCheckable = true,
                    IsChecked = _isMouseHoveringEnabled,
                    Command = ToggleHoveringModeCommand(),
                    CommandTarget = VisualizationView
                });
            }
            else
            {
                // The finite element path matches the view menu: the facade fills the menu, and a
                // null facade leaves it empty.
                var creator = GetModel3DFacade(Workspace.CurrentItem);
                if (creator != null)
                {
                    creator.CreateContextMenu(_contextMenu);
                }
            }

            // The property notification is the final step, after either branch has finished
            // filling the menu.
            RaisePropertyChanged(nameof(ContextMenu));
        }
    }
}
