/*
 * Shows a grid of angle-scanning results in which each row holds a list of bow impact points, each
 * point spread over three grid columns after a leading column. When the control loads, it sets ten
 * position headers from the view model and colors the cells whose Pbi values are higher. A cell
 * maps to its point by (column − 1) / 3. The same mapping finds the point under the current cell
 * on double-click or from the context menu. Double-click passes that point to an optional
 * DoubleClickHandler callback, and the menu copies it to the rule calculator through the view
 * model. Copying from the grid rewrites the header row so that headers appear only when a whole
 * row is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for AnglesScanningControl.xaml
    /// </summary>
    public partial class AnglesScanningControl
    {
        /// <summary>
        /// One value to color: Row is the item index in the grid, Column is the 1-based point index
        /// within that row's BiPoints, and Value is that point's Pbi.
        /// </summary>
        private class SortEntry
        {
            public int Row { get; set; }

            public int Column { get; set; }

            public double Value { get; set; }
        }

        public delegate void ScanDoubleClickHandler(IBowImpactEntry aValue);

        /// <summary>
        /// Receives the bow impact point under the current cell on double-click; if no handler is
        /// assigned, a double-click does nothing.
        /// </summary>
        public ScanDoubleClickHandler DoubleClickHandler { get; set; }

        public AnglesScanningControl()
        {
            InitializeComponent();
            // The wait cursor stays until loading finishes or fails in the Loaded handler.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Any exception is logged instead of thrown, including the one raised when DataContext is
        /// not an AnglesScanningViewModel, and the wait cursor is cleared on both paths.
        /// </summary>
        private void AnglesScanningControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var aViewModel = DataContext as AnglesScanningViewModel;
                col1.Header = aViewModel.XPos1;
                col2.Header = aViewModel.XPos2;
                col3.Header = aViewModel.XPos3;
                col4.Header = aViewModel.XPos4;
                col5.Header = aViewModel.XPos5;
                col6.Header = aViewModel.XPos6;
                col7.Header = aViewModel.XPos7;
                col8.Header = aViewModel.XPos8;
                col9.Header = aViewModel.XPos9;
                col10.Header = aViewModel.XPos10;

                SortEntriesAndUpdateColors();
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                LogService.ErrorMessage("Bow impact", ex.Message, true);
            }
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Collects every Pbi value and sorts them ascending. It then colors only the cells above
        /// the midpoint between the smallest nonzero value and the largest; cells at or below that
        /// midpoint keep their default look.
        /// </summary>
        private void SortEntriesAndUpdateColors()
        {
            var aSortList = new List<SortEntry>();

            for (var aRow = 0; aRow < datagridPositions.Items.Count; aRow++)
            {
                var aEntry = datagridPositions.Items[aRow] as AnglesScanningViewModel.AngleScanningEntry;
                if (aEntry == null)
                {
                    continue;
                }
                for (var aZ = 0; aZ < aEntry.BiPoints.Count; aZ++)
                {
                    var aBi = aEntry.BiPoints[aZ];
                    // Column is stored 1-based so that the grid column can later be found as 1 +
                    // (Column − 1) * 3.
                    aSortList.Add(new SortEntry { Row = aRow, Column = aZ + 1, Value = aBi.Pbi });
                }
            }

            aSortList.Sort(delegate(SortEntry e1, SortEntry e2)
            { if (e1.Value < e2.Value) return -1; if (e1.Value > e2.Value) return 1; return 0; });

            // When the smallest and largest values are within Tolerance.Snap of each other there
            // is no range to spread colors over, so no cell is changed.
            if ((Math.Abs(aSortList[aSortList.Count - 1].Value - aSortList[0].Value) < Tolerance.Snap))
            {
                return;
            }

            var aFirst = aSortList.First(x => x.Value != 0);
            var aLast = aSortList[aSortList.Count - 1];
            
            // Example: a smallest nonzero value of 2 and a largest of 10 give a midpoint of 6.
            var aMid = aFirst.Value + (aLast.Value - aFirst.Value) / 2;

            var aColorTable = new ColorTable(ColorTableStyle.StartRedEndGreen);
            // This first pass registers every normalized value with the color mapper before any
            // color is looked up; these registered values are not clamped.
            foreach (var ae in aSortList)
            {
                if (ae.Value > aMid)
                {
                    // Normalizes into (0, 1]: with midpoint 6 and largest 10, a value of 8 gives
                    // (8 − 6) / (10 − 6) = 0.5, and the largest value gives 1.
                    var aVal = (ae.Value - aMid) / (aLast.Value - aMid);
                    aColorTable.ColorMapper.AddValue(aVal);
                    aColorTable.ColorMapper.AddUsedValue(aVal);
                }
            }

            foreach (var ae in aSortList)
            {
                if (ae.Value > aMid)
                {
                    var aVal = (ae.Value - aMid) / (aLast.Value - aMid);
                    // Clamped to the range 0.2 to 0.93 before mapping, so no color comes from the
                    // outermost ends of the table; a value of 0.1 is colored as 0.2.
                    if (aVal < 0.2) aVal = 0.2;
                    if (aVal > 0.93) aVal = 0.93;
                    var aColor = aColorTable.MapColor(aVal);
                    // get cell from DataGrid
                    var aTextBlock =
                        datagridPositions.Columns[1 + (ae.Column - 1) * 3].GetCellContent(datagridPositions.Items[ae.Row]) as TextBlock;
                    // Point 1 sits in grid column 1 and point 2 in grid column 4, because each
                    // point takes three columns. A cell that yields no TextBlock is skipped.
                    if (aTextBlock == null)
                    {
                        continue;
                    }
                    ((DataGridCell)aTextBlock.Parent).HorizontalAlignment = HorizontalAlignment.Stretch;
                    // Stretching both the cell and the text block lets the background fill the
                    // cell, while the number stays right-aligned.
                    aTextBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
                    aTextBlock.TextAlignment = TextAlignment.Right;

                    aTextBlock.Background = new SolidColorBrush(aColor);
                }
            }
        }

        /// <summary>
        /// Only the header row is changed. Its default content is cleared, and the visible headers
        /// are added back only when ShouldIncludeHeaders agrees, so a partial selection copies no
        /// header line. Data rows are copied unchanged.
        /// </summary>
        private void DataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Check if current row is header row
            if (e.IsColumnHeadersRow)
            {
                e.ClipboardRowContent.Clear();
                if (ShouldIncludeHeaders())
                {
                    foreach (var column in datagridPositions.Columns.Where(col => col.Visibility == Visibility.Visible))
                    {
                        string headerTextValue; 
                        // Check if the header content is not a string (such as TextBlock) and include the TextBlock inlines in the copied row content.
                        var textBlockHeader = column.Header as TextBlock;
                        if (textBlockHeader != null)
                        {
                            headerTextValue = GetTextFromTextBlock(textBlockHeader);
                        }
                        else
                        {
                            headerTextValue = column.Header == null ? string.Empty : column.Header.ToString();
                        }
                        e.ClipboardRowContent.Add(new DataGridClipboardCellContent(null, null, headerTextValue));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one row has every column selected, hidden columns included; an
        /// empty grid returns false.
        /// </summary>
        private bool ShouldIncludeHeaders()
        {
            // Check if all the cells in each row are selected. If so, include the header in the clipboard content.
            foreach (var item in datagridPositions.Items)
            {
                var allCellsSelected = true;
                foreach (var column in datagridPositions.Columns)
                {
                    var cellInfo = new DataGridCellInfo(item, column);
                    if (!datagridPositions.SelectedCells.Contains(cellInfo))
                    {
                        allCellsSelected = false;
                        break;
                    }
                }
                if (allCellsSelected)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the text of top-level Run inlines only; other inline types, and any runs nested
        /// inside them, add nothing.
        /// </summary>
        private string GetTextFromTextBlock(TextBlock textBlock)
        {
            var builder = new System.Text.StringBuilder();
            foreach (var inline in textBlock.Inlines)
            {
                var run = inline as Run;
                if (run != null)
                {
                    builder.Append(run.Text);
                }
            }
            return builder.ToString();
        }

        private void DatagridPositions_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // If the source is not a DataGrid, or the current item is not an entry, the code
                // below throws, and the catch logs the error.
                var aGrid = e.Source as DataGrid;
                if (aGrid.CurrentCell.Column == null)
                {
                    return;
                }
                var aColumn = aGrid.CurrentCell.Column.DisplayIndex;

                if (aColumn <= 0)
                {
                    return;
                }

                // Display index 0 holds no point: indexes 1–3 map to point 0, indexes 4–6 to point
                // 1, and so on.
                var aColumnHit = (aColumn - 1) / 3;
                var aEntry = aGrid.CurrentCell.Item as AnglesScanningViewModel.AngleScanningEntry;
                var aBiIpactEntry = aEntry.BiPoints[aColumnHit];
                if (DoubleClickHandler != null)
                {
                    DoubleClickHandler(aBiIpactEntry);
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Bow impact", ex.Message, true);
            }
        }

        private void MenuItem_CopyToRuleCalc_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid is found through the context menu's PlacementTarget, which is the
                // element the menu was opened on.
                var parent = (ContextMenu) ((MenuItem) sender).Parent;
                var datagrid = (DataGrid) parent.PlacementTarget;

                // The row and the point both come from the current cell; the first column holds no
                // point.
                if (datagrid.CurrentCell.Column == null || datagrid.CurrentCell.Column.DisplayIndex <= 0)
                {
                    return;
                }
                var entry = (AnglesScanningViewModel.AngleScanningEntry) datagrid.CurrentCell.Item;
                // Uses the same three-columns-per-point mapping as the double-click handler.
                var colIdx = (datagrid.CurrentCell.Column.DisplayIndex - 1) / 3;
                var bi = entry.BiPoints[colIdx];

                var vm = DataContext as AnglesScanningViewModel;

                if (vm == null || bi == null)
                {
                    return;
                }

                vm.CopyBowImpactEntryToRuleCalculator(bi);
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Copy to Rule Calculator failed: ", ex.Message, true);
            }
        }
    }
}
