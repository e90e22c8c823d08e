/*
 * A WPF dialog in which the user builds a list of transverse planes, one per girder position, and
 * closes with OK or Cancel. The constructor sets a fresh view model as the DataContext and looks
 * up the first frame table and the first girders-and-bulkheads model in the current workspace,
 * whose sorted girder positions feed the combo box. Choosing a position in the combo converts its
 * frame number through the frame table into a metre value and an ID on the grid row, then appends
 * a blank row and starts editing it. The mouse and key handlers keep the plane list at no more
 * than one blank row, and OK drops a trailing row that has no ID. The _newRowPressed flag links
 * the row-adding handler to the selection handler: the first selection change after a row is added
 * is skipped once and the flag is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateTransverseBulkheadDlg.xaml
    /// </summary>
    public partial class CreateTransverseBulkheadDlg : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The view model the window binds to; the handlers get it back by casting DataContext
        /// rather than using this field.
        /// </summary>
        private CreateTransverseBulkheadViewModel crViewModel = new CreateTransverseBulkheadViewModel();
        /// <summary>
        /// Resolved once when the window is built; the constructor only reads the workspace when
        /// this is not null.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Taken as the first frame table among the workspace children, or null if there is none;
        /// the selection handler uses it to turn frame numbers into positions.
        /// </summary>
        private readonly GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable _frameTable;
        /// <summary>
        /// The first girders-and-bulkheads model in the workspace, or null; it supplies the girder
        /// positions and is read again after the girder positions window closes.
        /// </summary>
        private readonly GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads _girdersNBulkheads;
        private List<GirderPosition> _girderPosList = new List<GirderPosition>();

        private double _xCor;
        public string _xText;

        public GirderPosition GirderPosition { get; set; }

        /// <summary>
        /// Source list for the girder position combo; the setter raises PropertyChanged so the
        /// combo refreshes when BtnAdd_OnClick replaces the list.
        /// </summary>
        public List<GirderPosition> GirderPosList
        {
            get { return _girderPosList; }
            set
            {
                _girderPosList = value;
                NotifyPropertyChanged("GirderPosList");
            }
        }
        /// <summary>
        /// Set when a click adds a blank plane and cleared by the next selection change, which it
        /// causes to be skipped.
        /// </summary>
        private bool _newRowPressed;

        public event PropertyChangedEventHandler PropertyChanged;

        public CreateTransverseBulkheadDlg()
        {
            // The XAML must load before DataContext is set so that the bindings exist for the view
            // model.
            InitializeComponent();
            DataContext = crViewModel;

            if (_workspaceService != null)
            {
                _frameTable =
                    _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>()
                        .FirstOrDefault();

                _girdersNBulkheads =
                    _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>()
                        .FirstOrDefault();

                if (_girdersNBulkheads != null)
                {
                    // The list is copied with ToList, so later changes to the model's locations
                    // show up only when GirderPosList is assigned again.
                    GirderPosList = _girdersNBulkheads.GirderPositions.GetSortedLocationList()
                        .ToList();
                }
            }
        }

        /// <summary>
        /// Added for adding new row for x position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnPreviewMouseDownX(Object sender, MouseButtonEventArgs e)
        {
            try
            {
                CreateTransverseBulkheadViewModel planeVM = DataContext as CreateTransverseBulkheadViewModel;
                if (planeVM != null)
                {
                    // Prevent adding more than one plane without an x position
                    if (planeVM.PlaneList.Count(item => (string.IsNullOrEmpty(item.XPositionParameter.Expression))) < 1)
                    {
                        // A row is added only when no plane has an empty X expression; with rows
                        // "A" and "", the count is 1, so no row is added and the click is
                        // swallowed instead.
                        planeVM.PlaneList.Add(new TransversePlane());
                        _newRowPressed = true;
                    }
                    else
                    {

                        // Marking the event handled stops the mouse-down from reaching the grid,
                        // and clearing the flag lets the next selection change be processed
                        // normally.
                        e.Handled = true;
                        _newRowPressed = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Added for adding new row for girder positions xlocation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnPreviewMouseDown(Object sender, MouseButtonEventArgs e)
        {
            try
            {
                // count is an int?, null when GirderPositions is null; in C# null < 1 is false, so
                // no location is added in that case.
                int? count = _girdersNBulkheads.GirderPositions?.LocationList.Count(item => item.XPosition == "");
                if (count < 1)
                {
                    _girdersNBulkheads.GirderPositions.LocationList.Add(new GirderPosition());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Remove transverse planes from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XPositions_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // With one row left, Delete swaps it for a fresh empty plane instead of removing
                // it, so the grid always keeps a row to type into.
                if (XPositions.Items.Count == 1)
                {
                    CreateTransverseBulkheadViewModel planeVM = DataContext as CreateTransverseBulkheadViewModel;
                    if (planeVM != null)
                    {
                        planeVM.PlaneList.Clear();
                        planeVM.PlaneList.Add(new TransversePlane());
                    }
                }
                else
                {
                    // Removal happens only when the current row is not in edit mode, so Delete
                    // pressed inside a cell edits its text instead of removing the row.
                    DataGridRow dtRow = XPositions.ItemContainerGenerator.ContainerFromItem(XPositions.CurrentItem) as DataGridRow;
                    if (dtRow != null && !dtRow.IsEditing)
                    {
                        (DataContext as CreateTransverseBulkheadViewModel)?.PlaneList.RemoveAt(
                            XPositions.SelectedIndex);
                    }
                }

                // A single row here is the blank plane, so OK stays disabled until at least two
                // rows exist.
                BtnOk.IsEnabled = XPositions.Items.Count > 1;
            }
        }

        /// <summary>
        /// Returns the cell at the given row and column of the XPositions grid, or null when the
        /// row or its cells presenter can't be found.
        /// </summary>
        public DataGridCell GetCell(int row, int column)
        {
            DataGridRow rowContainer = GetRow(row);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                {
                    return null;
                }

                // try to find the cell
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // A virtualized cell may have no container yet; scrolling its column into view
                    // creates one, and the lookup is then tried once more.
                    XPositions.ScrollIntoView(rowContainer, XPositions.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }

                return cell;
            }

            return null;
        }

        /// <summary>
        /// A row that is not yet realized is scrolled into view and looked up again; index must be
        /// inside Items, because Items[index] throws otherwise.
        /// </summary>
        public DataGridRow GetRow(int index)
        {
            DataGridRow row = (DataGridRow)XPositions.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                XPositions.ScrollIntoView(XPositions.Items[index]);
                row = (DataGridRow)XPositions.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handles a left click on any cell so that the click focuses it at once.
            GridColumnFastEdit(sender as DataGridCell);
        }

        /// <summary>
        /// Cells that are null, already editing, read-only or not focusable are left alone; the
        /// others get focus, and for check box cells the cell, or its row when the grid selects
        /// full rows, is selected as well.
        /// </summary>
        private static void GridColumnFastEdit(DataGridCell cell)
        {
            if (cell == null || cell.IsEditing || cell.IsReadOnly || !cell.Focusable)
            {
                return;
            }

            DataGrid datGrid = FindVisualParent<DataGrid>(cell);
            if (datGrid == null)
            {
                return;
            }

            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            if (cell.Content is CheckBox)
            {
                if (datGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    if (!cell.IsSelected)
                    {
                        cell.IsSelected = true;
                    }
                }
                else
                {
                    DataGridRow row = FindVisualParent<DataGridRow>(cell);
                    if (row != null && !row.IsSelected)
                    {
                        row.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds a parent of a given item on the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="element">A direct or indirect child of the
        /// queried item.</param>
        /// <returns>The first parent item that matches the submitted
        /// type parameter. If not matching item can be found, a null
        /// reference is being returned.</returns>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // The walk starts with the element itself, so an element that is already of type T is
            // returned as it is.
            while (element != null)
            {
                T correctlyTyped = element as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                element = VisualTreeHelper.GetParent(element) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// A depth-first search that returns the first descendant of type T in child order, or null
        /// when the subtree holds none.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// OK does nothing when the plane list is empty; otherwise a last plane with no XPosID is
        /// taken to be the blank row, removed, and the dialog closes with true.
        /// </summary>
        private void BtnOk_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            CreateTransverseBulkheadViewModel planeVM = DataContext as CreateTransverseBulkheadViewModel;
            if (planeVM != null)
            {
                if (planeVM.PlaneList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(planeVM.PlaneList[planeVM.PlaneList.Count - 1].XPosID))
                    {
                        DialogResult = true;
                    }
                    else
                    {
                        planeVM.PlaneList.RemoveAt(planeVM.PlaneList.Count - 1);
                        DialogResult = true;
                    }
                }
            }
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            // Setting DialogResult closes the window and returns false from ShowDialog.
            DialogResult = false;
        }

        public void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// The same lookup as GetCell(int, int), but for any DataGrid passed in and not only
        /// XPositions.
        /// </summary>
        public DataGridCell GetCell(int row, int column, DataGrid datGrid)
        {
            DataGridRow rowContainer = GetRow(row, datGrid);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                {
                    return null;
                }

                // try to find the cell
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    datGrid.ScrollIntoView(rowContainer, datGrid.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }

                return cell;
            }

            return null;
        }

        /// <summary>
        /// Works like GetRow(int) on the given grid, including the scroll-and-retry for rows that
        /// are not yet realized.
        /// </summary>
        public DataGridRow GetRow(int index, DataGrid dGrid)
        {
            DataGridRow row = (DataGridRow)dGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                dGrid.ScrollIntoView(dGrid.Items[index]);
                row = (DataGridRow)dGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        private void XPositions_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any pending edit on the grid is dropped before the click is handled.
            XPositions.CancelEdit();
        }



        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When a row was just added, this selection change is ignored and the flag is
                // cleared, so only the next one is processed.
                if (_newRowPressed == false)
                {
                    _xCor = 0;
                    _xText = "";
                    ComboBox combo = sender as ComboBox; if (combo == null) return;

                    GirderPosition selectedXPos = combo.SelectedItem as GirderPosition;

                    if (selectedXPos != null && selectedXPos.XPosition != "")
                    {
                        TransversePlane datRow = XPositions.CurrentItem as TransversePlane;
                        if (datRow != null)
                        {
                            // The chosen frame number is stored as the expression of the grid's
                            // current row.
                            datRow.XPositionParameter.Expression = selectedXPos.XPosition;
                        }

                        // The frame table position is divided by 1000 to give the metre value; a
                        // position of 12500 gives 12.5 and the ID "TrvBhd12.5".
                        _xCor = _frameTable.GetPosOfFrameNo(selectedXPos.XPosition) / 1000;
                        TransversePlane selectedRow = XPositions.SelectedItem as TransversePlane;
                        if (selectedRow != null)
                        {
                            selectedRow.XPositionParameter.ValueInMeter = _xCor;
                            selectedRow.XPosID = "TrvBhd" + _xCor;
                        }
                        NotifyPropertyChanged("XText");

                        CreateTransverseBulkheadViewModel planeVM = DataContext as CreateTransverseBulkheadViewModel;
                        if (planeVM != null)
                        {
                            // Prevent adding more than one plane with x position = 0
                            if (planeVM.PlaneList.Count(item => (Math.Abs(item.XPositionParameter.ValueInMeter) < Tolerance.Snap1D)) < 1)
                            {
                                planeVM.PlaneList.Add(new TransversePlane());
                            }

                            // The first cell of the last row gets focus and is put into edit mode,
                            // ready for the next entry.
                            var cell = GetCell(XPositions.Items.Count - 1, 0);
                            if (cell != null)
                            {
                                cell.Focus();
                                cell.IsEditing = true;
                            }
                        }

                        // Items[0] throws if the grid is empty; that exception is caught below and
                        // written to the console.
                        TransversePlane firstXpos = XPositions.Items[0] as TransversePlane;
                        if (firstXpos != null)
                        {
                            // OK is enabled once the first row has an ID, which this handler sets
                            // whenever a position is chosen.
                            BtnOk.IsEnabled = XPositions.Items.Count > 0 && firstXpos.XPosID != null;
                        }
                    }
                }
                else
                {
                    _newRowPressed = false;
                }

            
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void BtnAdd_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                var journalService = ServiceContainer.Current.Resolve<IJournalService>();

                // The girder positions window is owned by the main window, so it opens modally
                // over the application.
                var _glocationWindow = new GALDALOR.Commons.SurfaceGeometry.UserControls.GirderPositionsWindow() { Owner = Application.Current.MainWindow };

                var result = _glocationWindow.ShowDialog();
                // ShowDialog returns a nullable bool; the list is reloaded whenever it comes back
                // true or false, so the combo picks up edits made in that window.
                if (result == true || result == false)
                {
                    GirderPosList = _girdersNBulkheads.GirderPositions.GetSortedLocationList().ToList();
                }

              
               
               
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
