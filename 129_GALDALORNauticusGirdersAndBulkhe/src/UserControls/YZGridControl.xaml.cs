/*
 * Shows an editable table of Y and Z grid lines and a 2D section plot that uses those positions as
 * labelled coordinate-grid lines. The constructor creates its own YZPositionsViewModel and
 * subscribes to checkout and workspace messages. On load the view model runs SetModelGrid, Init2D
 * builds the outline and calls Update2DGrid, and the table is enabled or disabled from the
 * multi-user or checkout state. Committed edits only set _need2dUpdate, and the plot is redrawn at
 * the next current-cell change or structure-change message. Deleting rows and changing the
 * symmetry combo redraw it at once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.DataGrid;
using System.Windows.Shapes;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.ViewModel;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using System.Collections;
using WSI = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for YZGridControl.xaml
    /// </summary>
    public partial class YZGridControl : UserControl, IUserControl
    {
        #region Fields

        // Workspace
        private readonly WSI _workspaceService = ServiceContainer.Current.Resolve<WSI>();
        /// <summary>
        /// Set when a cell or row edit is committed and cleared at the start of Update2DGrid. It
        /// lets the plot refresh wait until the grid has moved to another cell, and it gates the
        /// refresh in WorkspaceChanged.
        /// </summary>
        private bool _need2dUpdate;

        /// <summary>
        /// Explicit IUserControl member that hands back the element's own WPF Tag value.
        /// </summary>
        object IUserControl.Tag
        {
            get
            {
                return Tag;
            }
        }

        /// <summary>
        /// Read through the view model on every access, so nothing is cached. It is null when
        /// DataContext is not a YZPositionsViewModel or when that view model's CurrentGrid is null.
        /// </summary>
        private YZGrid _yzGrid
        {
            get
            {
                return (DataContext as YZPositionsViewModel)?.CurrentGrid;
            }
        }

        #endregion Fields

        #region Constructors

        // constructor
        public YZGridControl()
        {
            this.InitializeComponent();

            // The control creates its own view model and does not inherit one from its parent.
            // Handlers still test DataContext with as/is before using it.
            this.DataContext = new YZPositionsViewModel();

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
            eventAggregator.Subscribe<GALDALOR.Commons.Plugin.Messages.WorkspaceChanged>(WorkspaceChanged);

            // Starts false, so no deferred redraw happens until an edit is committed.
            _need2dUpdate = false;
        }

        #endregion Constructors

        #region Event Handling Methods - User Control


        /// <summary>
        /// SetModelGrid runs before Init2D, so the grid lines that Update2DGrid reads at the end of
        /// Init2D are the ones present after that call.
        /// </summary>
        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as YZPositionsViewModel)?.SetModelGrid();

            //-------------------------------------------------
            // YZGrid visualization - BEGIN

            Init2D();

            //---------------------------------------------------
            // YZGrid visualization - END


            try
            {
                // Only an exact Ctrl+Shift+Alt combination at load time opens the extra windows.
                // The empty catch below swallows any failure here, for example a null CurrentGrid,
                // so the rest of loading still runs.
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt))
                {
                    if (DataContext is YZPositionsViewModel)
                    {
                        // One window is opened for each axis that has at least one grid line. The
                        // columns are generated from the line objects, and copying includes the
                        // headers.
                        if (((YZPositionsViewModel)DataContext).CurrentGrid.GridLinesY.Count > 0)
                        {
                            Grid lineContainer = new Grid();
                            lineContainer.Children.Add(new DataGrid()
                            {
                                ItemsSource = ((YZPositionsViewModel)DataContext).CurrentGrid.GridLinesY,
                                AutoGenerateColumns = true,
                                ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader
                            });
                            Window tw = new Window();
                            tw.Content = lineContainer;
                            tw.Title = "Y/Z grid - YPositions";
                            tw.Show();
                        }
                        if (((YZPositionsViewModel)DataContext).CurrentGrid.GridLinesZ.Count > 0)
                        {
                            Grid lineContainer = new Grid();
                            lineContainer.Children.Add(new DataGrid()
                            {
                                ItemsSource = ((YZPositionsViewModel)DataContext).CurrentGrid.GridLinesZ,
                                AutoGenerateColumns = true,
                                ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader
                            });
                            Window tw = new Window();
                            tw.Content = lineContainer;
                            tw.Title = "Y/Z grid - ZPositions";
                            tw.Show();
                        }
                    }
                }
            }
            catch { }

            // Workspace context
            if (PluginStorageService.IsMultiUserEnabled)
            {
                // Use current user only
                this.gridYZGrid.IsEnabled = false;
            }
            else
            {
                // Use shared ship data and libraries
                var workspace = ServiceContainer.Current.Resolve<WSI>().CurrentWorkspace as PluginWorkspace;
                // In single-user mode with shared ship data, the table is editable only when the
                // GirdersAndBulkheads ancestor of the current grid is checked out to the current
                // user; the returned checkoutUser is not used. If the workspace is not a
                // PluginWorkspace or does not share data, IsEnabled is left as it is. In
                // multi-user mode the table starts disabled, and MultiUserMessage can enable it
                // later.
                if (workspace != null && workspace.UseSharedShipDataAndLibraries)
                {
                    var checkoutUser = string.Empty;
                    var hullgirders = _yzGrid?.GetAncestor<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>();
                    this.gridYZGrid.IsEnabled = workspace.IsCheckedOutToCurrentUser(hullgirders, out checkoutUser);
                }
            }

            // Log messages in the "YZ grid" category are cleared on both load and unload.
            LogService.ClearMessageCategory("YZ grid");
        }


        /// <summary>
        /// Messages whose item group holds no GirdersAndBulkheads are ignored. ForceCheckout
        /// disables the table and ForceCheckIn enables it. Any other action leaves the enabled
        /// state unchanged.
        /// </summary>
        private void MultiUserMessage(MultiUserMessage message)
        {
            // Ignore messages not concerning girders and bulkheads
            if (!message.ItemGroup.Any(item => item is GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads))
            {
                return;
            }

            // Ppdate UI according to checkout/checkin
            switch (message.Action)
            {
                case EnumMultiUserAction.ForceCheckout: // Unavailable
                    this.gridYZGrid.IsEnabled = false;
                    break;
                case EnumMultiUserAction.ForceCheckIn:  // Available
                    this.gridYZGrid.IsEnabled = true;
                    break;
            }
        }


        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Empties the drawing. Init2D rebuilds it on the next load.
            drwHost.Clear();

            LogService.ClearMessageCategory("YZ grid");
        }

        #endregion Event Handling Methods - User Control

        #region 2D Visualization - YZ grid plot

        /// <summary>
        /// Rebuilds the drawing from scratch: style, section outline, view settings, then the
        /// coordinate grid. B is the half breadth and D the depth, both in metres, with 21 used for
        /// either one when no ship data is found or its value is not above 0.1.
        /// </summary>
        private void Init2D()
        {
            drwHost.Clear();

            //---------------------------------------------------------
            // configure style of polyline colors
            var lstyl = drwHost.CurrentDrawing.StyleManager.GetCompatibleStyles(typeof(LineStyle)).First() as LineStyle;
            if (lstyl != null)
            {
                lstyl.StrokeWidth = 4.0;
                lstyl.Color = System.Windows.Media.Colors.Brown;
            }

            //---------------------------------------------------------
            // get ship's B and D to enable YZ plot be adjusted
            double B = 21, D = 21;
            var workspace = _workspaceService?.CurrentWorkspace as PluginWorkspace;
            var ship = workspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            // The first two rule-set flags take the half breadth from Bwl, and every other case
            // takes it from B; D is used the same way in all three branches. Example: Bwl 32.2 and
            // D 18 give B = 16.1 and D = 18, while a Bwl of 0 keeps B = 21.
            if (ship != null)
            {
                if (ship.ApplicableRules.IsObbeBexHSLC)
                {
                    if (ship.MainDimensions.Bwl.ValueInMeter > 0.1)
                        B = ship.MainDimensions.Bwl.ValueInMeter / 2;
                    if (ship.MainDimensions.D.ValueInMeter > 0.1)
                        D = ship.MainDimensions.D.ValueInMeter;
                }
                else if (ship.ApplicableRules.IsObbeBexRUNAV)
                {
                    if (ship.MainDimensions.Bwl.ValueInMeter > 0.1)
                        B = ship.MainDimensions.Bwl.ValueInMeter / 2;
                    if (ship.MainDimensions.D.ValueInMeter > 0.1)
                        D = ship.MainDimensions.D.ValueInMeter;
                }
                else
                {
                    if (ship.MainDimensions.B.ValueInMeter > 0.1)
                        B = ship.MainDimensions.B.ValueInMeter / 2;
                    if (ship.MainDimensions.D.ValueInMeter > 0.1)
                        D = ship.MainDimensions.D.ValueInMeter;
                }
            }

            //---------------------------------------------------------
            // create figures
            var orig = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(00.0, 0.0));
            // The points on each side are the origin, 3 m short of the side on the bottom, the
            // bottom corner at ±B, 3 m up the side, and the top at depth D. With the default 21
            // the right side gets (18,0), (21,0), (21,3) and (21,21), and the left side mirrors
            // these at -21.
            var oir1 = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(B - 3.0, 0.0));
            var oaaa = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(B, 0.0));
            var oson = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(B, 3.0));
            var oups = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(B, D));
            var osir = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(-B + 3.0, 0.0));
            var obev = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(-B, 0.0));
            var ofar = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(-B, 3.0));
            var odar = Factory.CreateFreePoint(drwHost.CurrentDrawing, new System.Windows.Point(-B, D));

            //---------------------------------------------------------
            // hide figures not required
            orig.Visible = false;
            // All the points are hidden, so only the lines and arcs built from them are visible.
            oir1.Visible = false;
            oaaa.Visible = false;
            oson.Visible = false;
            oups.Visible = false;
            osir.Visible = false;
            obev.Visible = false;
            ofar.Visible = false;
            odar.Visible = false;

            //---------------------------------------------------------
            // add figures to drawing
            drwHost.CurrentDrawing.Figures.Add(orig);
            drwHost.CurrentDrawing.Figures.Add(oir1);
            drwHost.CurrentDrawing.Figures.Add(oaaa);
            drwHost.CurrentDrawing.Figures.Add(oson);
            drwHost.CurrentDrawing.Figures.Add(oups);
            drwHost.CurrentDrawing.Figures.Add(osir);
            drwHost.CurrentDrawing.Figures.Add(obev);
            drwHost.CurrentDrawing.Figures.Add(ofar);
            drwHost.CurrentDrawing.Figures.Add(odar);

            //---------------------------------------------------------
            // add lines
            var line_orig_oir1 = Factory.CreatePolyline(drwHost.CurrentDrawing, new List<IFigure>() { orig, oir1 });
            // Each side runs from the origin along the bottom, through a corner arc, then straight
            // up to D. The arc's point list is ordered differently on the two sides: (B,0), (B,3),
            // (B-3,0) on one and (-B,0), (-B+3,0), (-B,3) on the other.
            var arc_oir1_oaaa_oson = Factory.CreateArc(drwHost.CurrentDrawing, new List<IFigure>() { oaaa, oson, oir1 });
            var line_oson_oups = Factory.CreatePolyline(drwHost.CurrentDrawing, new List<IFigure>() { oson, oups });
            var line_orig_osir = Factory.CreatePolyline(drwHost.CurrentDrawing, new List<IFigure>() { orig, osir });
            var arc_obev_osir_ofar = Factory.CreateArc(drwHost.CurrentDrawing, new List<IFigure>() { obev, osir, ofar });
            var line_ofar_odar = Factory.CreatePolyline(drwHost.CurrentDrawing, new List<IFigure>() { ofar, odar });

            //---------------------------------------------------------
            // add figures to drawing
            drwHost.CurrentDrawing.Figures.Add(line_orig_oir1);
            drwHost.CurrentDrawing.Figures.Add(arc_oir1_oaaa_oson);
            drwHost.CurrentDrawing.Figures.Add(line_oson_oups);
            drwHost.CurrentDrawing.Figures.Add(line_orig_osir);
            drwHost.CurrentDrawing.Figures.Add(arc_obev_osir_ofar);
            drwHost.CurrentDrawing.Figures.Add(line_ofar_odar);

            //---------------------------------------------------------
            // configure arrow head
            line_orig_oir1.Shape.StrokeEndLineCap = System.Windows.Media.PenLineCap.Triangle;
            // A triangle end cap gives every stroke a pointed end.
            arc_oir1_oaaa_oson.Shape.StrokeEndLineCap = System.Windows.Media.PenLineCap.Triangle;
            line_oson_oups.Shape.StrokeEndLineCap = System.Windows.Media.PenLineCap.Triangle;
            line_orig_osir.Shape.StrokeEndLineCap = System.Windows.Media.PenLineCap.Triangle;
            arc_obev_osir_ofar.Shape.StrokeEndLineCap = System.Windows.Media.PenLineCap.Triangle;
            line_ofar_odar.Shape.StrokeEndLineCap = System.Windows.Media.PenLineCap.Triangle;

            //---------------------------------------------------------
            // update figures
            drwHost.CurrentDrawing.Recalculate();
            // Flipping X draws the horizontal axis mirrored left to right.
            drwHost.CurrentDrawing.CoordinateSystem.IsFlipX = true;

            //---------------------------------------------------------
            // another settings
            Behavior.Default = new Dragger();
            drwHost.Focusable = true;
            drwHost.CurrentDrawing.SetDefaultBehavior();

            //---------------------------------------------------------
            // controlling vieww
            if (drwHost.DrawingControl.Drawing != null)
            {
                drwHost.DrawingControl.Drawing.Recalculate();
                // Extends the view to B+1 by D+1, a 1 m margin around the outline. Update2DGrid
                // runs right after and zooms again to a fixed 22 by 22, and that later call is the
                // one left in effect.
                drwHost.DrawingControl.Drawing.CoordinateSystem.ZoomExtend(true, B + 1, D + 1);
            }

            //-------------------------------------------------------------
            // Update coordinate grid
            Update2DGrid();
        }

        /// <summary>
        /// The flag is cleared first, so even a failed refresh is not retried until another edit
        /// sets it. Y positions feed the drawing's X grid and Z positions feed its Y grid. An empty
        /// list is passed as null, which means no lines on that axis. Any exception only goes to
        /// the console.
        /// </summary>
        private void Update2DGrid()
        {
            try
            {
                _need2dUpdate = false;

                if (!(DataContext is YZPositionsViewModel vm))
                    return;

                var YPositionsList = new List<KeyValuePair<double, string>>();
                var ZPositionsList = new List<KeyValuePair<double, string>>();

                YPositionsList.AddRange(GetKeyValuePairListYZ(vm.CurrentGrid.GridLinesY));
                ZPositionsList.AddRange(GetKeyValuePairListYZ(vm.CurrentGrid.GridLinesZ));

                this.drwHost.CurrentDrawing.CoordinateGrid.GridLines.Xgrid = (YPositionsList.Count > 0) ? YPositionsList : null;
                this.drwHost.CurrentDrawing.CoordinateGrid.GridLines.Ygrid = (ZPositionsList.Count > 0) ? ZPositionsList : null;
                drwHost.DrawingControl.Drawing.Recalculate();
                // The zoom uses a fixed extent that does not depend on the ship's B and D.
                drwHost.DrawingControl.Drawing.CoordinateSystem.ZoomExtend(true, 22.0, 22.0);
            }
            catch (Exception e)
            {
                Console.WriteLine("Update Y/Z plot failed!  " + e.Message);
            }
        }

        private static IEnumerable<KeyValuePair<double, string>> GetKeyValuePairListYZ(IEnumerable<GridLine> positions)
        {
            // Each line becomes its position in metres paired with a two-line label: its name,
            // then its millimetre value followed by " mm". Example: a line named Y1 at 2.5 m whose
            // millimetre value is 2500 gives the key 2.5 and the label "Y1\n2500 mm".
            return positions.Select(p => new KeyValuePair<double, string>(p.GetValueInMeter(), p.ScriptableName + '\n' + p.GetValueInMillimeter().ToString() + @" mm"));
        }

        #endregion 2D Visualization - YZ grid plot

        #region Event Handling Methods - YZ Grid

        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete is allowed only when a view model is present and at least one row is
            // selected. Handled stops the query from routing further.
            e.CanExecute = (DataContext is YZPositionsViewModel && this.YZGrid.SelectedItems.Count > 0);
            e.Handled = true;
        }

        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (_yzGrid != null)
                {
                    // OfType drops any selected item that is not a GridLineInputViewModel, so only
                    // real grid-line rows reach Delete. The plot is then redrawn at once instead
                    // of being deferred.
                    var deleteList = this.YZGrid.SelectedItems.OfType<GridLineInputViewModel>().ToList();
                    (DataContext as YZPositionsViewModel)?.Delete(deleteList);
                    Update2DGrid();
                }
            }
            catch (Exception ex)
            {
                LogService.Error("Error deleting Y/Z grid row.", ex);
            }
            // The command is marked handled even when the delete failed and was only logged.
            e.Handled = true;
        }

        /// <summary>
        /// Expander expand .
        /// </summary>
        /// <param name="sender">
        /// Control sending event.
        /// </param>
        /// <param name="e">
        /// Parameter passed with event.
        /// </param>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            (DataContext as YZPositionsViewModel)?.Expand();
        }

        /// <summary>
        /// Expander  collapse.
        /// </summary>
        /// <param name="sender">
        /// Control sending event.
        /// </param>
        /// <param name="e">
        /// Parameter passed with event.
        /// </param>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            (DataContext as YZPositionsViewModel)?.Collapse();
        }

        private void YZGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // This event is raised before the cell's value is committed, so the redraw only sets
            // the flag here and waits for CurrentCellChanged.
            if (e.EditAction == DataGridEditAction.Commit)
                _need2dUpdate = true;
        }

        private void YZGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            // Runs the deferred redraw once a committed edit is pending.
            if (_need2dUpdate)
            {
                Update2DGrid();
            }
        }

        private void YZGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                if (e.Row.Item is GridLineInputViewModel vm)
                {
                    // On commit, a blank or whitespace-only name is replaced with "no-name" before
                    // the redraw is flagged. This keeps every plot label with a visible name.
                    if (string.IsNullOrWhiteSpace(vm.Name))
                    {
                        vm.Name = "no-name";
                    }
                }
                _need2dUpdate = true;
            }
        }

        private void comboSym_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Redraws only when one item replaces another. The first selection, where nothing is
            // removed, and a cleared selection, where nothing is added, do not redraw.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                Update2DGrid();
            }
        }

        #endregion Event Handling Methods - YZ Grid

        #region Event Handling Methods - Workspace
        /// <summary>
        /// Redraws only for a structure change while the workspace's current item is a
        /// GirdersAndBulkheads and a committed edit is still pending. Other changes leave the plot
        /// as it is.
        /// </summary>
        [SuppressMessage("Maintainability", "RCS1146:Use conditional access.", Justification = "Original code")]
        private void WorkspaceChanged(WorkspaceChanged message)
        {
            // Normal change: need update
            if (message.ChangeInfo == ChangeIncidents.StructureChange &&
                _workspaceService.CurrentWorkspace.CurrentItem is GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads &&
                _need2dUpdate)
            {
                Update2DGrid();
            }
        }

        #endregion Event Handling Methods - Workspace
    }
}
