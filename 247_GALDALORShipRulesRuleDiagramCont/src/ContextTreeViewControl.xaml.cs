/*
 * A WPF user control that shows the children of a root DataObjectReference in a tree view and
 * exports that tree to an Excel worksheet through COM interop. RegenTree swaps in a new root and
 * rebinds the tree, and both the sort and copy handlers read ContextRoot. Exports reuse one Excel
 * application and worksheet across calls and remember where the next block starts, so repeated
 * exports are laid out side by side. Sorting reorders second-level nodes only and then rebinds the
 * tree.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.ShipRules.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for ContextTreeViewControl.xaml
    /// </summary>
    public partial class ContextTreeViewControl : UserControl
    {
        /// <summary>
        /// Created on the first export and reused by every later one.
        /// </summary>
        private Excel.Application _excelApp;

        private Excel.Worksheet _dataSheet;

        public void InitContextCommands()
        {
        }

        private DataObjectReference _contextRoot = new DataObjectReference();

        public DataObjectReference ContextRoot
        {
            get { return _contextRoot; }
            set { _contextRoot = value; }
        }

        /// <summary>
        /// The start row is only reset to 2, never advanced, so each export block begins on the
        /// same rows; only the start column moves.
        /// </summary>
        private long _nextRow = 2;
        private long _nextCol = 1;

        public ContextTreeViewControl()
        {
            InitializeComponent();

            InitContextCommands();
        }

        public void RegenTree(DataObjectReference rootObject)
        {
            // Clearing the DataContext first makes the tree rebind even when the same Children
            // collection is assigned again, as happens after sorting.
            treeView1.DataContext = null;

            _contextRoot = rootObject;
            treeView1.DataContext = _contextRoot.Children;
        }

        private void CopyToExcel2Levels(object sender, RoutedEventArgs e)
        {
            CopyToExcel(2);
        }

        private void CopyToExcel4Levels(object sender, RoutedEventArgs e)
        {
            CopyToExcel(4);
        }

        private void CopyToExcel(int numberOfLevels)
        {
            // Nothing is exported when there is no root or it has no children.
            if (ContextRoot != null && ContextRoot.Children.Count > 0)
            {
                try
                {
                    if (_excelApp == null) _excelApp = new Excel.ApplicationClass();
                    // A fresh workbook is opened when no worksheet is cached, and the layout
                    // position restarts at row 2, column 1.
                    if (_excelApp.ActiveSheet == null || _dataSheet == null)
                    {
                        _excelApp.Workbooks.Add(Type.Missing);
                        _dataSheet = (Excel.Worksheet)_excelApp.ActiveSheet;
                        _nextRow = 2;
                        _nextCol = 1;
                    }

                    long currRow = _nextRow;
                    long currCol = _nextCol;

                    // Shifts the Value and Type columns past the indented name columns. With 2
                    // levels this is 0, so names go in columns c and c+1, Value in c+2 and Type in
                    // c+3. With 4 levels it is 2, so names use c to c+3, Value goes in c+4 and
                    // Type in c+5.
                    long extraColumns = numberOfLevels - 2;
                    foreach (DataObjectReference l1 in ContextRoot.Children)
                    {
                        // The row is advanced before each write, so the first data row is 3. Each
                        // node gets its own row in depth-first order, with its depth shown by the
                        // column of its name.
                        currRow = currRow + 1;
                        var sheet = _dataSheet;
                        if (sheet == null) continue;

                        sheet.Cells[currRow, currCol].Value = l1.Name;
                        sheet.Cells[currRow, currCol + 2 + extraColumns].Value = l1.Value;
                        sheet.Cells[currRow, currCol + 3 + extraColumns].Value = l1.Type;

                        if (numberOfLevels >= 2)
                        {
                            foreach (DataObjectReference l2 in l1.Children)
                            {
                                currRow = currRow + 1;
                                sheet.Cells[currRow, currCol + 1].Value = l2.Name;
                                sheet.Cells[currRow, currCol + 2 + extraColumns].Value = l2.Value;
                                sheet.Cells[currRow, currCol + 3 + extraColumns].Value = l2.Type;

                                if (numberOfLevels >= 3)
                                {
                                    foreach (DataObjectReference l3 in l2.Children)
                                    {
                                        currRow = currRow + 1;
                                        sheet.Cells[currRow, currCol + 2].Value = l3.Name;
                                        sheet.Cells[currRow, currCol + 2 + extraColumns].Value = l3.Value;
                                        sheet.Cells[currRow, currCol + 3 + extraColumns].Value = l3.Type;

                                        if (numberOfLevels >= 4)
                                        {
                                            foreach (DataObjectReference l4 in l3.Children)
                                            {
                                                currRow = currRow + 1;
                                                sheet.Cells[currRow, currCol + 3].Value = l4.Name;
                                                sheet.Cells[currRow, currCol + 2 + extraColumns].Value = l4.Value;
                                                sheet.Cells[currRow, currCol + 3 + extraColumns].Value = l4.Type;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The next export starts 6 + extraColumns to the right. For example, a 2-level
                    // export starting at column 1 moves the next one to column 7, and a 4-level
                    // export moves it to column 9.
                    _nextCol = currCol + 6 + extraColumns;
                    _excelApp.Visible = true;

                    if (_dataSheet != null)
                        _dataSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                }
                catch
                {
                }
            }
        }

        private void SortAlphabetically(object sender, RoutedEventArgs e)
        {
            if (ContextRoot != null && ContextRoot.Children.Count > 0)
            {
                foreach (var l1 in ContextRoot.Children)
                {
                    // The children of each first-level node are reordered by Name and the list is
                    // replaced; the first-level order itself is unchanged.
                    var l1C = l1.Children.OrderBy(item => item.Name).ToList();
                    l1.Children = l1C;
                }
                // Rebinding is needed so the tree shows the new child lists.
                RegenTree(_contextRoot);
            }
        }
    }
}
