/*
 * Code-behind for a WPF user control that edits PressCalc rows in dataGrid1 and sends user actions
 * to the view model held in DataContext. Keyboard handlers rotate the arrow keys and swap Tab with
 * Enter by raising a new KeyDown on the focused element. Ctrl+Alt+Left/Right run the move
 * commands, and F5 commits the edit before running the calculate command. Compartment combo boxes
 * rebuild their lists each time they open, switching between a list filtered by X position and the
 * full list through sentinel entries; _showAllCompartments and _lastCompInfo carry that state from
 * the open handler to the close handler. The new-item placeholder row gets its own template, which
 * is swapped back when the row unloads and put back again after an add is committed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using static GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for CalcGeneral.xaml
    /// </summary>
    public partial class CalcGeneral : UserControl, IReportableView
    {
        /// <summary>
        /// Template for the new-item placeholder row, looked up from resources in Init.
        /// </summary>
        private ControlTemplate _newRowControlTemplate;
        /// <summary>
        /// The first row's own template, captured in the loading handler before any swap, and used
        /// to restore rows that were the placeholder.
        /// </summary>
        private ControlTemplate _defaultRowControlTemplate;
        /// <summary>
        /// One flag for the whole control, shared by every compartment combo box. It is set when
        /// the "Show All" sentinel is picked, so the next drop-down opening lists every
        /// compartment.
        /// </summary>
        private bool _showAllCompartments = false;
        /// <summary>
        /// Selection seen when a compartment drop-down last opened. The close handler uses it to
        /// put the selection back after a sentinel entry was picked.
        /// </summary>
        private CompInfo _lastCompInfo;

        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Lets report code reach the grid through IReportableView.
        /// </summary>
        public DataGridWithPaste ReportGrid => dataGrid1;

        /// <summary>
        /// InitializeComponent must run before Init, because Init reads XAML resources and
        /// subscribes to dataGrid1 events.
        /// </summary>
        public CalcGeneral()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // FindResource searches this control's resources and then up the element tree to the
            // application resources.
            _newRowControlTemplate =
                (ControlTemplate) this.FindResource("NewRow_ControlTemplate");
            if (_newRowControlTemplate == null)
            {
                throw new NullReferenceException("Unable to find NewRow_ControlTemplate from the resources.");
            }

            // The three handlers together keep the placeholder template on the placeholder row and
            // off every other row.
            dataGrid1.LoadingRow += DataGrid_Standard_LoadingRow;
            dataGrid1.UnloadingRow += DataGrid_Standard_UnloadingRow;
            dataGrid1.RowEditEnding += DataGrid_Standard_RowEditEnding;
        }

        /// <summary>
        /// Builds a list of PressCalc column descriptors and shows them in a modal cross-section
        /// dialog. Holding Ctrl+Shift+Alt instead offers to clear the BreadthInWaterline table and
        /// skips the dialog.
        /// </summary>
        private void ButtonCSData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainViewModel mainViewModel = DataContext as MainViewModel;
                if (mainViewModel == null) return;

                // Equality means exactly these three modifiers; any other combination takes the
                // normal path.
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt))
                {
                    if (MessageBox.Show("Clear BreadthInWaterline table?", "Debug",
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        mainViewModel.Dataset.BreadthInWaterline.Clear();
                    return;
                }


                //=== Add new button for Cs data ==============
                List<CrossSectDataViewModel.CsDsInfo> csDataFields = new List<CrossSectDataViewModel.CsDsInfo>
                {
                    new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mXPos"), "XPos",
                        "Longitudinal position", null)
                    
                };

                //Only add grids if the data is visible otherwise leave it out?  
                if (!mainViewModel.IsTanker && mainViewModel.IsNotHSLC)
                {
                    // These fields are added only when the view model is neither tanker nor HSLC.
                    // Each descriptor takes a column index, a label, a description and a factor.
                    // DataColumnCollection.IndexOf returns -1 for an unknown column name.
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZbot_hopper"), "Zbot hopper", "", 0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZbot_hopper"), "Z bot hopper", "", 0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZtop_hopper"), "Z top hopper", "", 0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mYTopsideTop"), "Y TopsideTop", "", 0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZTopsideTop"), "Z TopsideTop", "", 0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mYTopsideBottom"), "Y Topside Bottom", "",
                        0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZTopsideBottom"), "Z Topside Bottom", "",
                        0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZInnerBottom_CL"), "Z InnerBottom CL", "",
                        0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZDeckHatch"), "Z Deck Hatch", "", 0.001));
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mBreadth_bot"), "Breadth bot", "", 0.001));
                }
                else if (mainViewModel.IsHSLC)
                {
                    //Use this for none RV, but include hslc.
                    csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                        mainViewModel.Dataset.PressCalc.Columns.IndexOf("mBreadth_bot"), "Breadth bot", "", 0.001));
                }

                // The deck corner fields are appended after the branches, so every variant of the
                // list ends with these two.
                csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                    mainViewModel.Dataset.PressCalc.Columns.IndexOf("mYDeckCorner"), "Y Deck Corner",
                    "Y co-ordinate at deck corner", null));
                csDataFields.Add(new CrossSectDataViewModel.CsDsInfo(
                    mainViewModel.Dataset.PressCalc.Columns.IndexOf("mZDeckCorner"), "Z Deck Corner",
                    "Z co-ordinate at deck corner", null));

                // The dialog works directly on the PressCalc table with the chosen field list.
                CrossSectDataView csDataView = new CrossSectDataView
                {
                    DataContext =
                        new CrossSectDataViewModel(mainViewModel.CalcBase, mainViewModel.Dataset.PressCalc,
                            csDataFields, false)
                };

                // ShowDialog blocks until the dialog closes.
                csDataView.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the dialog is shown to the user and
                // logged, not rethrown.
                MessageBox.Show(ex.Message);
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Keeps the view model's CurrentCalc on the row item of the focused cell. When no cell is
        /// current, IsValid is false and CurrentCalc keeps its old value.
        /// </summary>
        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            if (dataGrid1.CurrentCell.IsValid &&
                DataContext is MainViewModel)
            {
                //Get current selected Row
                ((MainViewModel) DataContext).CurrentCalc = dataGrid1.CurrentCell.Item;
            }
        }

        #region "Keys Handling"

        /// <summary>
        /// Runs before the grid's own key handling. It rotates arrows: Up→Left, Down→Right,
        /// Left→Up, Right→Down. The original key is marked handled so the grid never acts on it.
        /// The substitute is raised as KeyDown, not PreviewKeyDown, so this handler does not see it
        /// again.
        /// </summary>
        private void dataGrid1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                e.Handled = true;
                NewKeyboardEvent(Key.Left);
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                NewKeyboardEvent(Key.Right);
            }
            else if (e.Key == Key.Left)
            {
                e.Handled = true;
                // Ctrl+Alt+Left runs MoveLeftCommand on the grid instead of moving the cell, then
                // gives focus back to the grid.
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                {
                    ViewModelBase mainViewModel = DataContext as ViewModelBase;
                    if (mainViewModel != null)
                    {
                        mainViewModel.MoveLeftCommand.Execute(dataGrid1);
                        dataGrid1.Focus();
                    }
                }
                else
                {
                    NewKeyboardEvent(Key.Up);
                }
            }
            else if (e.Key == Key.Right)
            {
                e.Handled = true;
                // Same as the Left case, using MoveRightCommand.
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                {
                    ViewModelBase mainViewModel = DataContext as ViewModelBase;
                    if (mainViewModel != null)
                    {
                        mainViewModel.MoveRightCommand.Execute(dataGrid1);
                        dataGrid1.Focus();
                    }
                }
                else
                {
                    NewKeyboardEvent(Key.Down);
                }
            }
            else if (e.Key == Key.F5)
            {
                // F5 acts here only when DataContext is a ReqCalcLSMViewModel. Otherwise the key
                // is left unhandled and keeps routing.
                ReqCalcLSMViewModel model = DataContext as ReqCalcLSMViewModel;
                if (model != null)
                {
                    // grid edit mode might not end until commit edit is explicity called.
                    dataGrid1.CommitEdit();
                    // Shift+F5 passes null and plain F5 passes the grid. What each parameter means
                    // is decided inside the command.
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        if (model.CalculateCommand.CanExecute(null))
                            model.CalculateCommand.Execute(null);
                    }
                    else
                    {
                        if (model.CalculateCommand.CanExecute(dataGrid1))
                            model.CalculateCommand.Execute(dataGrid1);
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// After each row is pasted, pushes the bindings of the load-scenario cell back to the row.
        /// Example: a paste spanning display columns 2..5 with colLoadScenario at display index 3
        /// runs the update; at index 6 it is skipped.
        /// </summary>
        private void dataGrid1_PasteEnding(object sender, DataGridRowClipboardEventArgs e)
        {
            // Only applies if the paste spans the target column.
            if (colLoadScenario.DisplayIndex >= e.StartColumnDisplayIndex &&
                colLoadScenario.DisplayIndex <= e.EndColumnDisplayIndex)
            {
                // GetCellContent returns null when the cell's content has not been generated, and
                // nothing is updated then.
                FrameworkElement cellContent = colLoadScenario.GetCellContent(e.Item);
                if (cellContent != null)
                {
                    // Every bound dependency property of the cell content is updated, whatever
                    // control the column template holds.
                    foreach (DependencyProperty property in
                        DependencyObjectExtensions.EnumerateDependencyProperties(cellContent))
                    {
                        BindingExpression bindingExpression =
                            BindingOperations.GetBindingExpression(cellContent, property);
                        if (bindingExpression != null)
                            bindingExpression.UpdateSource();
                    }
                }
            }
        }

        #endregion

        #region Drop Down Functions

        /// <summary>
        /// Rebuilds the combo's items every time it opens, in one of three ways, and sets comboOpen
        /// so mouse-wheel scrolling leaves the grid alone.
        /// </summary>
        private void CompComboBox_DropDownOpened(object sender, EventArgs e)
        {
            //prevent the entire dialog from being resized when the combobox is disposed and re-created
            try
            {
                comboOpen = true;
                ComboBox comboBox = sender as ComboBox;
                if (comboBox is null)
                {
                    return;
                }

                // SelectionBoxItem is read before Items.Clear, which would otherwise drop the
                // current selection.
                object selectValue = comboBox.SelectionBoxItem;
                CompInfo selectComp = selectValue as CompInfo;
                _lastCompInfo = selectComp;

                // Items are cleared before the context checks, so an early return leaves the
                // drop-down empty.
                comboBox.Items.Clear();
                var dataRowView = comboBox.DataContext as DataRowView;
                if (dataRowView != null)
                {
                    var pressCalcRow = dataRowView.Row as PressCalcRow;
                    if (pressCalcRow is null)
                    {
                        return;
                    }

                    MainViewModel mainViewModel = DataContext as MainViewModel;
                    if (mainViewModel is null)
                    {
                        return;
                    }

                    List<CompInfo> comp;

                    // Full list, with a "Show Less" sentinel at the end to leave this mode.
                    if (_showAllCompartments)
                    {
                        comp = mainViewModel.GetCompartments(null);
                        comp.Add(new CompInfo { Name = "- Show Less Compartments -"}); 
                    }
                    else if (!pressCalcRow.IsmXPosMMNull())
                    {
                        // Filtered list for the row's X position. The last selection is added back
                        // if the filter removed it, then the "Show All" sentinel is appended.
                        comp = mainViewModel.GetCompartments(pressCalcRow.mXPosMM);
                        //Add back in the last one to the displayed one to ensure it can be selected again. 
                        if (_lastCompInfo is not null && (comp.FindIndex(cmp => cmp.OID.Equals(_lastCompInfo.OID)) == -1))
                        {
                            comp.Add(_lastCompInfo);
                        }
                        comp.Add(new CompInfo { Name = "- Show All Compartments -" });
                    }
                    else
                    {
                        // Without an X position there is nothing to filter by, so all compartments
                        // are listed with no sentinel.
                        comp = mainViewModel.GetCompartments(null);
                    }

                    foreach (var cmp in comp)
                    {
                        comboBox.Items.Add(cmp);
                    }

                    // Selects the previous compartment by OID. If there was none or it is missing,
                    // i is -1 and the first item is selected, e.g. a null selection gives index 0.
                    int i = comp.FindIndex(cmp => selectComp != null && cmp.OID.Equals(selectComp.OID));
                    if (i < 0) i = 0;
                    comboBox.SelectedIndex = i;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the drop-down keeps whatever items it has by then.
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Checks whether a sentinel was picked, comparing the combo's Text with the sentinel
        /// names. The new mode only shows at the next opening; for now the selection moves back to
        /// _lastCompInfo, matched by Name.
        /// </summary>
        private void CompComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            try
            {
                comboOpen = false;
                ComboBox comboBox = sender as ComboBox;
                if (comboBox is null)
                {
                    return;
                }

                // Picking "Show All" sets the flag and moves the selection off the sentinel.
                if (comboBox.Text == "- Show All Compartments -")
                {
                    _showAllCompartments = true;
                    // With no earlier selection, nothing is left selected.
                    if (_lastCompInfo is null) comboBox.SelectedIndex = -1;
                    // There is no break, so if several items share the name, the last match wins.
                    for (int i = 0; i < comboBox.Items.Count; i++)
                    {
                        if (_lastCompInfo is not null && ((CompInfo) comboBox.Items[i]).Name ==
                            _lastCompInfo.Name)
                            comboBox.SelectedIndex = i;
                    }
                }
                else if (comboBox.Text == "- Show Less Compartments -")
                {
                    // Picking "Show Less" clears the flag and restores the earlier selection the
                    // same way.
                    _showAllCompartments = false;
                    if (_lastCompInfo is null) comboBox.SelectedIndex = -1;
                    bool found = false;
                    for (int i = 0; i < comboBox.Items.Count; i++)
                    {
                        if (_lastCompInfo is not null && ((CompInfo) comboBox.Items[i]).Name ==
                            _lastCompInfo.Name)
                        {
                            comboBox.SelectedIndex = i;
                            found = true;
                            break;
                        }
                    }

                    // If the earlier compartment is not in the current items, it is appended and
                    // selected so the choice is kept.
                    if (!found && _lastCompInfo is not null)
                    {
                        comboBox.Items.Add(_lastCompInfo);
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    }
                }
            }
            catch (Exception ex)
            {
              Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Fills a new combo box with the unfiltered compartment list. Opening the drop-down later
        /// replaces these items.
        /// </summary>
        private void CompComboBox_Initialized(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            MainViewModel mainViewModel = DataContext as MainViewModel;
            if (comboBox is not null)
            {
                comboBox.Items.Clear();
                foreach (var compInfo in mainViewModel.GetCompartments(null))
                {
                    comboBox.Items.Add(compInfo);
                }
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Keys Handling

        /// <summary>
        /// Bubbling KeyDown handler; it sees only keys no earlier handler marked as handled. It
        /// swaps Tab and Enter, rotates the arrows like the preview handler, and runs calculation
        /// on F5.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab is re-raised as Enter and Enter as Tab.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                NewKeyboardEvent(Key.Enter);
            }
            else if (e.Key == Key.Enter || e.Key == Key.Enter)
            {
                e.Handled = true;
                NewKeyboardEvent(Key.Tab);
            }
            else if (e.Key == Key.Up)
            {
                e.Handled = true;
                NewKeyboardEvent(Key.Left);
            }
            else if (e.Key == Key.Down)
            {
                e.Handled = true;
                NewKeyboardEvent(Key.Right);
            }

            else if (e.Key == Key.Left)
            {
                e.Handled = true;
                // Ctrl+Alt+Left runs MoveLeftCommand like the preview handler does; without those
                // modifiers Left is re-raised as Up.
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                {
                    ViewModelBase mainViewModel = DataContext as ViewModelBase;
                    if (mainViewModel != null)
                    {
                        mainViewModel.MoveLeftCommand.Execute(dataGrid1);
                        dataGrid1.Focus();
                    }
                }
                else
                {
                    NewKeyboardEvent(Key.Up);
                }
            }
            else if (e.Key == Key.Right)
            {
                e.Handled = true;
                // Ctrl+Alt+Right runs MoveRightCommand; without those modifiers Right is re-raised
                // as Down.
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                {
                    ViewModelBase mainViewModel = DataContext as ViewModelBase;
                    if (mainViewModel != null)
                    {
                        mainViewModel.MoveRightCommand.Execute(dataGrid1);
                        dataGrid1.Focus();
                    }
                }
                else
                {
                    NewKeyboardEvent(Key.Down);
                    return;
                }
            }
            else if (e.Key == Key.F5)
            {
                // Here F5 needs a MainViewModel rather than a ReqCalcLSMViewModel.
                MainViewModel mainViewModel = DataContext as MainViewModel;
                if (mainViewModel != null)
                {
                    // grid edit mode might not end until commit edit is explicity called.
                    dataGrid1.CommitEdit();
                    // Shift+F5 passes null to the command; plain F5 passes the grid.
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        if (mainViewModel.CalculateCommand.CanExecute(null))
                            mainViewModel.CalculateCommand.Execute(null);
                    }
                    else
                    {
                        if (mainViewModel.CalculateCommand.CanExecute(dataGrid1))
                            mainViewModel.CalculateCommand.Execute(dataGrid1);
                    }

                    e.Handled = true;
                }

                return;
            }
        }

        /// <summary>
        /// Raises a new KeyDown with the given key on whichever element has keyboard focus, with
        /// timestamp 0 and the focused element's PresentationSource. A null focused element or one
        /// that is not a Visual throws; the exception is written to the console and rethrown to the
        /// caller.
        /// </summary>
        private static void NewKeyboardEvent(Key key)
        {
            try
            {
                var focusedElement = Keyboard.FocusedElement;
                focusedElement.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice,
                    PresentationSource.FromVisual((Visual) focusedElement), 0, key)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                });
            }
            catch (Exception e)
            {
                Console.Write(e);
                throw;
            }
        }

        /// <summary>
        /// Ctrl+Shift+Alt+D toggles the view model's DebugMode.
        /// </summary>
        private void GalcGeneral_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt) &&
                e.Key == Key.D)
            {
                MainViewModel mainViewModel = DataContext as MainViewModel;
                if (mainViewModel != null)
                {
                    mainViewModel.DebugMode = !mainViewModel.DebugMode;
                }
            }
        }

        /// <summary>
        /// Set while a compartment or scroll combo box is open, so the mouse wheel scrolls the open
        /// list instead of the grid.
        /// </summary>
        private bool comboOpen = false;

        /// <summary>
        /// Turns vertical wheel movement into horizontal scrolling of the grid. Subtracting Delta
        /// means a notch down (Delta -120) moves the offset right by 120. Marking the event handled
        /// stops the default vertical scroll.
        /// </summary>
        private void UserControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (comboOpen) return;
            var originalOffset = dataGrid1.FindVisualChild<ScrollViewer>().HorizontalOffset;
            dataGrid1.FindVisualChild<ScrollViewer>().ScrollToHorizontalOffset(originalOffset - e.Delta);

            e.Handled = true;
        }

        /// <summary>
        /// These two handlers only keep comboOpen in step with the drop-down state.
        /// </summary>
        private void ScrollComboBox_DropDownOpened(object sender, EventArgs e)
        {
            comboOpen = true;
        }

        private void ScrollComboBox_DropDownClosed(object sender, EventArgs e)
        {
            comboOpen = false;
        }

        #endregion

        #region DataGrid Handling

        /// <summary>
        /// Applies a ControlTemplate to the new row
        /// </summary>
        private void DataGrid_Standard_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Captured before any swap, so even if the first loaded row is the placeholder, this
            // holds the grid's normal row template.
            if (_defaultRowControlTemplate == null)
            {
                _defaultRowControlTemplate = e.Row.Template;
            }

            // If the new row placeholder is about to show, change the template
            if (e.Row.Item == CollectionView.NewItemPlaceholder)
            {
                e.Row.Template = _newRowControlTemplate;
                // UpdateLayout applies the new template right away instead of at the next layout
                // pass.
                e.Row.UpdateLayout();
            }
        }

        /// <summary>
        /// Ensures that the DataGrid control template is returned back to its normal state
        /// </summary>
        private void DataGrid_Standard_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // If it is the old new row placeholder changing back to a normal row, return the old template
            if (e.Row.Item == CollectionView.NewItemPlaceholder && e.Row.Template != _defaultRowControlTemplate)
            {
                // Puts the normal template back on a placeholder row that is unloading, so its
                // container does not keep the placeholder look if it is reused for a data row.
                e.Row.Template = _defaultRowControlTemplate;
            }
        }

        /// <summary>
        /// Changes the grid row template back to normal after it's been changed to the new item placeholder
        /// </summary>
        private void DataGrid_Standard_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // IsAddingNew is true when the edit that is ending belongs to a newly added item.
            if ((CollectionViewSource.GetDefaultView(((DataGrid) sender).ItemsSource) as IEditableCollectionView)
                ?.IsAddingNew == true)
            {
                // Dispatcher.BeginInvoke queues the call until the dispatcher reaches ApplicationIdle, so the
                // grid finishes its own commit and row regeneration first. Only then is the
                // placeholder template applied to the last row again.
                Dispatcher.BeginInvoke((DispatcherOperationCallback) ResetNewItemTemplate, DispatcherPriority.ApplicationIdle,
                    dataGrid1);
            }
        }

        /// <summary>
        /// Dispatcher callback; the return value is required by DispatcherOperationCallback and is
        /// always null.
        /// </summary>
        private object ResetNewItemTemplate(Object arg)
        {
            // Takes the last item, where the placeholder sits after an added row has been
            // committed.
            DataGridRow dataGridRow = GetRow(dataGrid1, dataGrid1.Items.Count - 1);

            if (dataGridRow.Template != _newRowControlTemplate)
            {
                dataGridRow.Template = _newRowControlTemplate;
                dataGridRow.UpdateLayout();
            }

            return null;
        }

        /// <summary>
        /// Gets a data grid row from its index
        /// </summary>
        /// <returns>the specified row or null if any error</returns>
        public static DataGridRow GetRow(DataGrid dataGrid, int index)
        {
            // ContainerFromIndex returns null when the row has no generated container. The row is
            // then scrolled into view and layout is forced before one retry, which can still
            // return null. Items[index] throws for an index out of range.
            DataGridRow row = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
                dataGrid.UpdateLayout();
                row = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        /// <summary>
        /// Adds a new empty PressCalc row to the table on each click.
        /// </summary>
        private void Row_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainViewModel viewModel = DataContext as MainViewModel;
            if (viewModel != null)
            {   
                PressCalcDataTable table = viewModel.Dataset.PressCalc;
                PressCalcRow newRow = table.NewPressCalcRow();
                if (viewModel.IsRV5)
                {
                    // With IsRV5 set, the new row starts with this fixed OID in mComp2OID.
                    newRow.mComp2OID = "B711F553-7183-4CE2-9967-15157876A330";
                }
                table.AddPressCalcRow(newRow);

            }
        }

        /// <summary>
        /// Gets a data grid cell's DataGridCell from its row and column index
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, int row, int column)
        {
            // Finds the row first, which may scroll it into view.
            DataGridRow rowContainer = GetRow(dataGrid, row);

            if (rowContainer != null)
            {
                // The cells presenter lives inside the row's visual tree and generates the cell
                // containers.
                DataGridCellsPresenter presenter =
                    Utils.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                DataGridCell cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // Scrolls the column into view and retries once; without a layout pass in
                    // between, the retry can still return null.
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                    cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }

                return cell;
            }

            return null;
        }

        #endregion

        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based, e.g. row index 0 shows "1". They are set only when a row
            // loads, so they change only when rows are regenerated.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        private void Renumber_Click(object sender, RoutedEventArgs e)
        {
            // takes care of the DataGrid waiting for Enter to be pressed.
            try
            {
                // Items.Refresh is not allowed while an edit is in progress, so the edit is
                // cancelled first. The refresh regenerates the rows, and the loading handler then
                // renumbers the headers.
                if (dataGrid1.CancelEdit())
                {
                    dataGrid1.Items.Refresh();
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// When a row's check box loads, null values in the bow-door and machinery-casing columns
        /// are replaced with false, so the check box has a definite value to show.
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var dataRowView = ((FrameworkElement)e.Source).DataContext as DataRowView;
                if (dataRowView is null)
                {
                    return;
                }

                var pressCalcRow = dataRowView.Row as PressCalcRow;
                if (pressCalcRow is null)
                {
                    return;
                }

                if (sender is CheckBox)
                {   
                    if (pressCalcRow.IsmIsBowDoorNull()) pressCalcRow.mIsBowDoor = false;
                    if (pressCalcRow.IsmIsExposedToMachineryCasingNull()) pressCalcRow.mIsExposedToMachineryCasing = false;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }
        
        /// <summary>
        /// Converts pasted clipboard content to an int before the grid writes it to the cell.
        /// Example: "12" becomes 12, while "1.5" or "abc" makes Convert.ToInt32 throw, so 0 is
        /// stored and the failure is logged.
        /// </summary>
        private void PastingCellClipboardContentToInt32(object sender, DataGridCellClipboardEventArgs e)
        {
            try
            {
                int i = Convert.ToInt32(e.Content);
                e.Content = i;
            }
            catch (Exception ex)
            {
                e.Content = 0;
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Same conversion and fallback to 0 as PastingCellClipboardContentToInt32.
        /// </summary>
        private void PastingCellClipboardContentToInt(object sender, DataGridCellClipboardEventArgs e)
        {
            try
            {
                int i = Convert.ToInt32(e.Content);
                e.Content = i;
            }
            catch (Exception ex)
            {
                e.Content = 0;
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

    }
}
