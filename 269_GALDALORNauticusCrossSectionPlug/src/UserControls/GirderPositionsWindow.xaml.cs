/*
 * Runs a dialog that edits the girder position list of the first `GirdersAndBulkheads` found in
 * the current workspace, shown sorted by frame number through `TransBulksView`. New rows get a
 * suggested "Trv" name, an empty X position and the webframe/bulkhead defaults passed to the
 * constructor. A committed row edit is cancelled if its position or name is empty or its position
 * is already used. When the window closes, rows whose X position is blank are removed from the
 * list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GirderPositionsWindow.xaml
    /// </summary>
    public partial class GirderPositionsWindow : Window
    {
        /// <summary>
        /// Field initializers run before either constructor body, so this service is available when
        /// the constructor checks it.
        /// </summary>
        private readonly IWorkspaceService _workspaceService =
            ServiceContainer.Current.Resolve<IWorkspaceService>();

        private IUndoRedoService _undoRedoService =
            ServiceContainer.Current.Resolve<IUndoRedoService>();

        private readonly CollectionViewSource _clViewSourceCrossSections = new CollectionViewSource();

        #region TransBulk collection views
        private readonly CollectionViewSource _clViewSourceTransBulks = new CollectionViewSource();

        /// <summary>
        /// Bound from XAML through `DataContext = this`; it stays null when the constructor returns
        /// early, because no source is ever assigned.
        /// </summary>
        public System.ComponentModel.ICollectionView TransBulksView => _clViewSourceTransBulks.View;
        #endregion

        private readonly ShipData.Plugin.Model.ShipData _shipData;
        private readonly GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads _girdersNBulkheads;
        private readonly CrossPosNTransBulkPos _crossPosNTransBulkPos;

        /// <summary>
        /// These defaults are applied to each new row in `DgTrvBhd_OnAddingNewItem`; the
        /// parameterless constructor leaves both false.
        /// </summary>
        private bool _defaultIsWebframe=false, _defaultIsBulkhead=false;

        public GirderPositionsWindow()
        {
            InitializeComponent();

            // The window is its own DataContext so that the markup can bind to `TransBulksView`.
            DataContext = this;

            if (null == _workspaceService) return;
            

            // Only the first ShipData and GirdersAndBulkheads in the workspace are used; if either
            // is missing, the window opens empty.
            _shipData = _workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

            _girdersNBulkheads =  _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
            if (null == _shipData || null == _girdersNBulkheads) return;


            // Wraps the ship data set and its `CTransBulkPositions` table, then empties the
            // wrapper's `TransBulkPositionsList`.
            _crossPosNTransBulkPos = new CrossPosNTransBulkPos
            {
                ShipDataDs = _shipData.CsisShipData.DataSet,
                _transBulkPositionsDataTable = _shipData.CsisShipData.DataSet.CTransBulkPositions
            };
            _crossPosNTransBulkPos.TransBulkPositionsList.Clear();

            _clViewSourceTransBulks.Source = _girdersNBulkheads.GirderPositions.LocationList;
            // Sorting is applied in the view only, so the underlying list order is unchanged;
            // frames 12, 3 and 7 display as 3, 7 and 12.
            _clViewSourceTransBulks.SortDescriptions.Add(new System.ComponentModel.SortDescription("FrameNo", System.ComponentModel.ListSortDirection.Ascending));
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but the defaults are stored first, so they
        /// hold even when the window opens empty.
        /// </summary>
        public GirderPositionsWindow(bool webframe, bool bulkhead)
        {
            InitializeComponent();

            DataContext = this;

            _defaultIsWebframe = webframe;
            _defaultIsBulkhead = bulkhead;

            if (null == _workspaceService) return;


            _shipData = _workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

            _girdersNBulkheads = _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
            if (null == _shipData || null == _girdersNBulkheads) return;


            _crossPosNTransBulkPos = new CrossPosNTransBulkPos
            {
                ShipDataDs = _shipData.CsisShipData.DataSet,
                _transBulkPositionsDataTable = _shipData.CsisShipData.DataSet.CTransBulkPositions
            };
            _crossPosNTransBulkPos.TransBulkPositionsList.Clear();

            _clViewSourceTransBulks.Source = _girdersNBulkheads.GirderPositions.LocationList;
            _clViewSourceTransBulks.SortDescriptions.Add(new System.ComponentModel.SortDescription("FrameNo", System.ComponentModel.ListSortDirection.Ascending));
        }

        private void BtnOk_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                // Setting `DialogResult` closes a window opened with `ShowDialog`; on a window
                // that was not shown as a dialog it throws, and the exception is only written to
                // the console.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void DgTrvBhd_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                // Cancelled edits are not validated; only commits are checked.
                if (e.EditAction != DataGridEditAction.Commit) return;

                var curRow = e.Row.Item as GirderPosition;

                // Only exactly empty strings are rejected here; a position made of spaces passes
                // this check and is removed later by the whitespace filter in
                // `GirderPositionsWindow_OnClosed`.
                if (curRow.XPosition == "" || curRow.DynamicName=="")
                {
                    DgTrvBhd.CancelEdit();
                    return;
                }
                // The edited row is counted along with the others, so one other row at the same
                // position gives a count of 2, which is treated as a duplicate.
                var xPosCount = _girdersNBulkheads.GirderPositions.LocationList.Count(dd => dd.XPosition == curRow.XPosition);

                if (xPosCount > 1)
                {
                    // The duplicate is reported on the console only, and the edit is then
                    // cancelled.
                    Console.WriteLine($"{curRow.XPosition} already exists",
                        "Position exists",
                        MessageBoxButton.OK, MessageBoxImage.Error);

                    DgTrvBhd.CancelEdit();
                    return;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void DgTrvBhd_OnAddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            // The name is derived from the "Trv" prefix so that it does not clash with names
            // already in the list.
            var elname = DynamicObject.SuggestNewElementName("Trv", _girdersNBulkheads.GirderPositions.LocationList);

            // The X position starts empty, so a new row that is never filled in is dropped when
            // the window closes.
            e.NewItem = new GirderPosition(elname, string.Empty, _defaultIsWebframe, _defaultIsBulkhead, false, false, false);
        }

        private void GirderPositionsWindow_OnClosed(object sender, EventArgs e)
        {
            try
            {
                // `ToList` snapshots the blank rows first, so that removing them does not modify
                // the collection while it is being enumerated.
                var incompleteElsList = _girdersNBulkheads.GirderPositions.LocationList.Where(p=> string.IsNullOrWhiteSpace(p.XPosition)).ToList();
                if (incompleteElsList.Count > 0)
                {
                    foreach (var el in incompleteElsList) _girdersNBulkheads.GirderPositions.LocationList.Remove(el);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
