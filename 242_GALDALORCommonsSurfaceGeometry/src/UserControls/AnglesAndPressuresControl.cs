/*
 * Window where the user enters points for bow impact angle and pressure work in a data grid bound
 * to AnglesPressureViewModel, and opens a scanning tool window to pick points. The Create command
 * reads X01 and XBow as frame numbers and TBal and ZDeck as plain numbers, converts the frame
 * numbers to positions through the workspace's FrameTable, divides all four by 1000 and hands them
 * to a new AnglesScanningControl. A double click in that scan window calls back into
 * ScanDoubleClickHandler, which multiplies by 1000 to convert back and writes the picked point
 * into the grid's list. The scan window is held in _scanningCtrl, which Create and Cancel close
 * before replacing it or leaving. The grid handlers commit rows, control clipboard headers and
 * send a row to the rule calculator.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using Span = System.Windows.Documents.Span;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for AnglesAndPressuresControl.xaml
    /// </summary>
    public partial class AnglesAndPressuresControl : Window
    {
        /// <summary>
        /// Resolved once, when the window is constructed. Create and the scan callback both read
        /// CurrentWorkspace through it at the moment they run, so each sees the workspace that is
        /// current at that time.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        /// <summary>
        /// Create and Cancel close this window and set the field to null before a new one is built
        /// or this window closes.
        /// </summary>
        private AnglesScanningControl _scanningCtrl;

        /// <summary>
        /// Constructor
        /// </summary>
        public AnglesAndPressuresControl()
        {
            InitializeComponent();

            // The handlers below test DataContext with is/as before using it. When it is not an
            // AnglesPressureViewModel, they log or return.
            DataContext = AnglesPressureViewModel.Current;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                datagridPositions.Focus();

                const string tooltip = "Copy/Paste of X,Y,Z values to Rule Calculator is possible to do in one operation";
                colXTxt.ToolTip = tooltip;
                colYTxt.ToolTip = tooltip;
                colZTxt.ToolTip = tooltip;

                // Header inlines and tooltips come from the view model. colAlfaOBBEBEX and
                // colLCName are shown only when IsOBBEBEX is true. Hidden, unlike Collapsed, keeps
                // their width in the layout. The clipboard header code skips them because it
                // copies only Visible columns.
                if (DataContext is AnglesPressureViewModel anglesPressureViewModel)
                {
                    colWaterlineTxt.Inlines.AddRange(anglesPressureViewModel.WaterlineAngleName);
                    colWaterlineTxt.ToolTip = "Waterline angle ( Copy/Paste to Rule Calculator )";

                    colAlfaOBBEBEXTxt.Inlines.AddRange(anglesPressureViewModel.AlfaOBBEBEXName);
                    colAlfaOBBEBEXTxt.ToolTip = "Flare angle";

                    colImpactTxt.Inlines.AddRange(anglesPressureViewModel.ImpactAngleName);
                    colImpactTxt.ToolTip = anglesPressureViewModel.IsOBBEBEX
                        ? "90 - Flare angle ( Copy/Paste to Rule Calculator )"
                        : "Impact angle ( Copy/Paste to Rule Calculator )";

                    colAlfaOBBEBEX.Visibility = anglesPressureViewModel.IsOBBEBEX ? Visibility.Visible : Visibility.Hidden;
                    colLCName.Visibility = anglesPressureViewModel.IsOBBEBEX ? Visibility.Visible : Visibility.Hidden;

                    colPTxt.ToolTip = "Bow impact pressure";
                }
                else
                {
                    LogService.ErrorMessage("Bow impact", "Angles and pressures control loaded with errors");
                }
            }
            catch (Exception exception)
            {
                // Setup errors are logged but not rethrown, so the window still opens with
                // whatever headers were set before the failure.
                LogService.ErrorMessage("Bow impact", exception.Message, exception, true);
            }
        }

        private void datagridPositions_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            try
            {
                // Only a move that leaves a cell in the Z column for a cell of an
                // AnglePressureEntry row commits the edited row. Finishing Z by tabbing or
                // clicking onward therefore stores the whole row.
                if (e.RemovedCells.Count > 0 && e.AddedCells.Count > 0)
                {
                    if (e.RemovedCells[0].Column == colZ)
                    {
                        if (e.RemovedCells[0].Item is AnglePressureEntry removedRow && e.AddedCells[0].Item is AnglePressureEntry)
                        {
                            RowCompleted();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Bow impact", ex.Message, ex, true);
                throw;
            }
        }

        private void RowCompleted()
        {
            try
            {
                // Commits the pending row edit. The false argument keeps the grid in editing mode
                // instead of leaving it. Any error is logged and swallowed.
                datagridPositions.CommitEdit(DataGridEditingUnit.Row, false);
            }
            catch (Exception exception)
            {
                LogService.ErrorMessage("Bow impact", exception.Message, exception, true);
            }
        }

        private void BtnCreate_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                // Close existing plot window
                if (_scanningCtrl != null)
                {
                    _scanningCtrl.Close();
                    _scanningCtrl = null;
                }

                _scanningCtrl = new AnglesScanningControl();

                // These throws carry no message. The catch below turns them into the generic
                // "Unable to open Scan tool window" entry and resets the cursor.
                if (!(DataContext is AnglesPressureViewModel anglesPressureViewModel))
                    throw new Exception();

                var workspace = (GALDALOR.Commons.Plugin.Model.PluginWorkspace)_workspaceService.CurrentWorkspace;
                var frameTableModel = workspace.Children.OfType<FrameTable>().FirstOrDefault();
                if (frameTableModel == null)
                    throw new Exception();

                // The four inputs are checked in turn. The first failure logs its own message,
                // clears any override cursor and returns, and the scan window is not shown.
                double x01;
                double xbow;
                double tbal;
                double zdeckM;

                //x=, xBow, Tbal, zdeck

                if (!frameTableModel.GetPosOfFrameNo(anglesPressureViewModel.X01, out x01, out _))
                {
                    LogService.ErrorMessage("Bow impact", "Wrong format on X01 value", true);
                    Mouse.OverrideCursor = null;

                    return;
                }

                if (!frameTableModel.GetPosOfFrameNo(anglesPressureViewModel.XBow, out xbow, out _))
                {
                    LogService.ErrorMessage("Bow impact", "Wrong format on XBow value", true);
                    Mouse.OverrideCursor = null;

                    return;
                }

                // TBal and ZDeck are parsed in the invariant culture with only a decimal point
                // allowed. "12.5" gives 12.5, while "-3", "1,000", " 7" and "12,5" all fail and
                // stop here.
                if (!double.TryParse(anglesPressureViewModel.TBal, NumberStyles.AllowDecimalPoint,
                    CultureInfo.InvariantCulture, out tbal))
                {
                    LogService.ErrorMessage("Bow impact", "Wrong format on Tbal value", true);
                    Mouse.OverrideCursor = null;
                    return;
                }

                if (!double.TryParse(anglesPressureViewModel.ZDeck, NumberStyles.AllowDecimalPoint,
                    CultureInfo.InvariantCulture, out zdeckM))
                {
                    LogService.ErrorMessage("Bow impact", "Wrong format on Deck Z value", true);
                    Mouse.OverrideCursor = null;
                    return;
                }

                // Reached only when all four inputs parsed, so earlier format errors in the Bow
                // impact category are cleared only on success.
                LogService.ClearMessageCategory("Bow impact");

                // All four values are divided by 1000 for the scan view model; for example, a
                // frame position of 12500 becomes 12.5. ScanDoubleClickHandler multiplies by 1000
                // to go back.
                _scanningCtrl.DataContext = new AnglesScanningViewModel(x01 / 1000, xbow / 1000, tbal / 1000, zdeckM / 1000);
                AnglesScanningControl.ScanDoubleClickHandler scanDoubleClickHandler = ScanDoubleClickHandler;

                _scanningCtrl.DoubleClickHandler = scanDoubleClickHandler;
                _scanningCtrl.WindowStyle = WindowStyle.ToolWindow;
                // Making this window the owner ties the tool window to it in WPF: it stays above
                // this window and closes with it.
                _scanningCtrl.Owner = this;
                _scanningCtrl.Show();
            }
            catch (Exception)
            {
                LogService.ErrorMessage("Bow impact", "Unable to open Scan tool window", true);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Updates the AnglePressureList with a new x,z position
        /// </summary>
        /// <param name="biEntry"></param>
        public void ScanDoubleClickHandler(IBowImpactEntry biEntry)
        {
            // Called by the scan window on double click. It does nothing if the workspace has no
            // FrameTable or if the data context is not the expected view model.
            var workspace = (GALDALOR.Commons.Plugin.Model.PluginWorkspace)_workspaceService.CurrentWorkspace;
            var frameTableModel = workspace.Children.OfType<FrameTable>().FirstOrDefault();
            var anglesPressureViewModel = DataContext as AnglesPressureViewModel;
            if (anglesPressureViewModel == null || frameTableModel == null) return;

            AnglePressureEntry anglePressureEntry;
            // Only use last entry if it doesn't have any angles
            if (anglesPressureViewModel.AnglePressureList.Count > 0)
            {
                anglePressureEntry = anglesPressureViewModel.AnglePressureList[anglesPressureViewModel.AnglePressureList.Count - 1];
                // The test is on XVal. The last row is reused when its XVal is null or empty;
                // otherwise a new row is appended. An empty list always gets a new row.
                if (!string.IsNullOrEmpty(anglePressureEntry.XVal))
                {
                    anglePressureEntry = new AnglePressureEntry();
                    anglesPressureViewModel.AnglePressureList.Add(anglePressureEntry);
                }
            }
            else
            {
                anglePressureEntry = new AnglePressureEntry();
                anglesPressureViewModel.AnglePressureList.Add(anglePressureEntry);
            }

            // Scan coordinates are scaled back by 1000. The frame table turns X into a frame
            // number. Z is truncated toward zero to a whole number: 3.4567 gives 3456, and -0.0015
            // gives -1, not -2.
            anglePressureEntry.XVal = frameTableModel.GetFrameNoAtPos(biEntry.X * 1000);
            anglePressureEntry.ZVal = ((long)(biEntry.Z * 1000)).ToString();
            anglesPressureViewModel.RaisePropertyChangeExt("AnglePressureList");
        }

        private void BtnCancel_Click(object sender, ExecuteRoutedEventArgs e)
        {

            // Closes the scan tool window first, then this window. KeyDown calls this with null
            // arguments, which it never reads.
            if (_scanningCtrl != null)
            {
                _scanningCtrl.Close();
                _scanningCtrl = null;
            }

            Close();
        }

        private void Reset(object sender, ExecuteRoutedEventArgs e)
        {
            if (DataContext is AnglesPressureViewModel anglesPressureViewModel)
            {
                anglesPressureViewModel.Reset();
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Both Escape and Enter close the scan window and this window. Each marks the key
            // handled so it goes no further.
            if (e.Key == Key.Escape)
            {
                BtnCancel_Click(this, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                BtnCancel_Click(this, null);
                e.Handled = true;
            }
        }

        private void UserControl_Activated(object sender, EventArgs e)
        {

            //Ensure text for ZVal is displayed. Not sure why setter trigger this.
            var anglesPressureViewModel = DataContext as AnglesPressureViewModel;
            if (anglesPressureViewModel == null)
                return;

            // Each non-empty ZVal is assigned to itself. Null entries and empty values are left
            // alone.
            foreach (var entry in anglesPressureViewModel.AnglePressureList)
            {
                if (entry != null && !string.IsNullOrEmpty(entry.ZVal))
                {
                    entry.ZVal = entry.ZVal;
                }
            }
        }

        private void DataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Only the header row is rewritten. Its default content is cleared, and headers are
            // added back only when at least one row is fully selected, so copying single cells
            // yields no header line.
            if (e.IsColumnHeadersRow)
            {
                e.ClipboardRowContent.Clear();

                if (ShouldIncludeHeaders())
                {
                    foreach (var column in datagridPositions.Columns)
                    {
                        if (column.Visibility == Visibility.Visible)
                        {
                            // Header text is taken from visible columns only. TextBlock headers
                            // built from inlines are flattened by GetTextFromTextBlock.
                            string headerText;
                            if (column.Header is TextBlock textBlock)
                            {
                                headerText = GetTextFromTextBlock(textBlock); 
                            }
                            else
                            {
                                // Headers that are not a TextBlock use ToString; for a plain
                                // string header this is the text itself.
                                headerText = column.Header.ToString();
                            }
                            e.ClipboardRowContent.Add(new DataGridClipboardCellContent(null, null, headerText));
                        }
                    }
                }
            }
        }

        private bool ShouldIncludeHeaders()
        {
            // A row counts as fully selected only if every column in Columns, hidden ones
            // included, has its cell in SelectedCells. The first such row returns true.
            foreach (var item in datagridPositions.Items)
            {
                bool isRowSelected = true;
                foreach (var column in datagridPositions.Columns)
                {
                    var cellInfo = new DataGridCellInfo(item, column);
                    if (!datagridPositions.SelectedCells.Contains(cellInfo))
                    {
                        isRowSelected = false;
                        break;
                    }
                }
                if (isRowSelected)
                {
                    return true;
                }
            }
            return false;
        }

        private string GetTextFromTextBlock(TextBlock textBlock)
        {
            StringBuilder sb = new StringBuilder();
            // Only top-level Run inlines add text. A Span or other inline, and any Run nested
            // inside one, adds nothing.
            foreach (var inline in textBlock.Inlines)
            {
                if (inline is Run run)
                {
                    sb.Append(run.Text);
                }
            }
            return sb.ToString();
        }

        private void MenuItem_CopyToRuleCalc_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The casts assume the menu item sits directly in a ContextMenu placed on a
                // DataGrid. A failed cast or an empty selection throws, and the catch below logs
                // it.
                var menuItem = (MenuItem)sender;
                var contextMenu = (ContextMenu)menuItem.Parent;
                var datagrid = (DataGrid)contextMenu.PlacementTarget;

                // Only the row of the first selected cell is copied, whatever other cells are
                // selected.
                var item = (AnglePressureEntry)datagrid.SelectedCells[0].Item;
                var colNr = datagrid.CurrentCell.Column.DisplayIndex;

                if(!(DataContext is AnglesPressureViewModel anglesPressureViewModel))
                    return;
                if(item == null)
                    return;
                
                anglesPressureViewModel.CopyBowImpactEntryToRuleCalculator(item);
            }
            catch (System.Exception ex)
            {
                LogService.ErrorMessage("Copy to Rule Calculator failed: ", ex.Message, true);
            }
        }
    }
}
