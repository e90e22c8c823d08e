/*
 * Code-behind for a WPF user control whose grid edits CorrBhdRow rows of a typed DataSet, with
 * CorrBhdViewModel reached through DataContext. The preview key handler swaps several navigation
 * keys, runs the view model's calculate command on F5 and clears selected cells to DBNull on
 * Delete. Per-row combo boxes fill their items when the drop-down opens, from the view model or
 * from fixed lists, and their selection handlers write preset values into the row. Loaded handlers
 * set the initial selection with _selectedFromUser turned off, so those writes are skipped. The
 * grid's new-item placeholder row gets its own template, which the three row handlers attached in
 * Init keep applied as rows load, unload and are committed.
 */
namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    public partial class CalcCorrBhdRv5 : System.Windows.Controls.UserControl, IReportableView
    {
        /// <summary>
        /// Logger for this type; the catch blocks record exceptions here instead of rethrowing
        /// them.
        /// </summary>
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Assigned in dataGrid1_CurrentCellChanged; other handlers cast DataContext themselves,
        /// and some declare locals with the same name that hide this field.
        /// </summary>
        private ViewModel.CorrBhdViewModel viewModel;

        /// <summary>
        /// Gives IReportableView access to the grid defined in XAML.
        /// </summary>
        public GALDALOR.Nauticus.Commons.PresentationCore.UserControls.DataGridWithPaste ReportGrid
        {
            get { return dataGrid1; }
        }

        /// <summary>
        /// Set when the user picks a compartment sentinel entry in CompComboBox_OnDropDownClosed,
        /// and read on the next opening to choose between the full list and the list filtered by
        /// the row's x position.
        /// </summary>
        private bool _showAllCompartments;
        /// <summary>
        /// Item shown in the compartment selection box when the drop-down last opened; it is kept
        /// in the filtered list and reselected by name after the list mode changes.
        /// </summary>
        private ViewModel.CompInfo _lastCompInfo;

        /// <summary>
        /// Template for the new-item placeholder row, loaded from resources in Init.
        /// </summary>
        private System.Windows.Controls.ControlTemplate
            _newRowControlTemplate;

        /// <summary>
        /// Filled from the first row that loads, and used to give placeholder containers back their
        /// normal look.
        /// </summary>
        private System.Windows.Controls.ControlTemplate
            _defaultRowControlTemplate;


        /// <summary>
        /// True while a combo drop-down is open, so the mouse-wheel handler leaves the wheel to the
        /// list instead of scrolling the grid sideways.
        /// </summary>
        private bool comboOpen = false;
        /// <summary>
        /// Info window toggled by ButtonCorrProfile_OnClick; null when none is shown.
        /// </summary>
        private InfoCorrBhdObbebex _info;
        /// <summary>
        /// Cleared by the Loaded handlers while they set SelectedIndex from row data, so the
        /// OnSelected handlers do not treat that as a user choice and overwrite row values.
        /// </summary>
        private bool _selectedFromUser = true;

        public CalcCorrBhdRv5()
        {
            // Must run before Init, because the resource lookup and dataGrid1 both come from the
            // XAML.
            InitializeComponent();

            Init();
        }

        private void Init()
        {
            // Template used by the LoadingRow, UnloadingRow and RowEditEnding handlers below to
            // mark the placeholder row.
            _newRowControlTemplate =
                (System.Windows.Controls.ControlTemplate)FindResource("NewRow_ControlTemplate");

            if (_newRowControlTemplate == null)
            {
                throw new System.NullReferenceException(
                    "Unable to find NewRow_ControlTemplate from the resources.");
            }

            // These three handlers together keep the placeholder row on _newRowControlTemplate and
            // every other row on the default template.
            dataGrid1.LoadingRow += DataGrid_Standard_LoadingRow;
            dataGrid1.UnloadingRow += DataGrid_Standard_UnloadingRow;
            dataGrid1.RowEditEnding += DataGrid_Standard_RowEditEnding;
        }

        private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // Only reacts when the view model is of the expected type; the current item becomes
            // the view model's CurrentCalc.
            if (dataGrid1.CurrentCell.IsValid && DataContext is ViewModel.CorrBhdViewModel)
            {
                (DataContext as ViewModel.CorrBhdViewModel).CurrentCalc = dataGrid1.CurrentCell.Item;
                viewModel = DataContext as ViewModel.CorrBhdViewModel;

                // Ends any pending edit on the now-current DataRowView so the values typed into it
                // are committed to the DataRow.
                if (dataGrid1.CurrentItem is System.Data.DataRowView)
                {
                    var rowView = (System.Data.DataRowView)dataGrid1.CurrentItem;

                    if (rowView.IsEdit)
                    {
                        rowView.EndEdit();
                    }
                }
            }
        }

        private void dataGrid1_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Tab and Enter are swapped: each is marked handled and the other key is raised on the
            // focused element.
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                e.Handled = true;
                // NewKeyboardEvent raises KeyDownEvent rather than PreviewKeyDownEvent, so the
                // simulated key does not come back through this handler and cannot loop.
                NewKeyboardEvent(System.Windows.Input.Key.Enter);
            }
            else if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Enter)
            {
                e.Handled = true;
                NewKeyboardEvent(System.Windows.Input.Key.Tab);
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                e.Handled = true;
                NewKeyboardEvent(System.Windows.Input.Key.Left);
                return;
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                e.Handled = true;
                NewKeyboardEvent(System.Windows.Input.Key.Right);
                return;
            }
            else if (e.Key == System.Windows.Input.Key.Left)
            {
                e.Handled = true;

                // Modifiers are compared with ==, so only Ctrl+Alt exactly runs the move command;
                // Ctrl+Alt+Shift+Left falls through to the plain Up mapping.
                if (System.Windows.Input.Keyboard.Modifiers ==
                    (System.Windows.Input.ModifierKeys.Alt | System.Windows.Input.ModifierKeys.Control))
                {
                    var vmBase = DataContext as ViewModel.ViewModelBase;

                    if (vmBase != null)
                    {
                        // The grid is passed as the command parameter, and focus goes back to it
                        // because running the command can move focus elsewhere.
                        vmBase.MoveLeftCommand.Execute(dataGrid1);
                        dataGrid1.Focus();
                    }
                }
                else
                {
                    NewKeyboardEvent(System.Windows.Input.Key.Up);
                }

                return;
            }
            else if (e.Key == System.Windows.Input.Key.Right)
            {
                e.Handled = true;

                if (System.Windows.Input.Keyboard.Modifiers ==
                    (System.Windows.Input.ModifierKeys.Alt | System.Windows.Input.ModifierKeys.Control))
                {
                    var vmBase = DataContext as ViewModel.ViewModelBase;

                    if (vmBase != null)
                    {
                        vmBase.MoveRightCommand.Execute(dataGrid1);
                        dataGrid1.Focus();
                    }
                }
                else
                {
                    NewKeyboardEvent(System.Windows.Input.Key.Down);
                }

                return;
            }
            else if (e.Key == System.Windows.Input.Key.F5)
            {
                // Without a CorrBhdViewModel the key is left unhandled and the grid's default F5
                // handling runs.
                var vm = DataContext as ViewModel.CorrBhdViewModel;

                if (vm != null)
                {
                    // Commits the edit in progress first so the calculation sees the values just
                    // typed.
                    dataGrid1.CommitEdit();

                    // Shift+F5 calls CalculateCommand with a null parameter; plain F5 passes the
                    // grid. Each call is guarded by CanExecute with the same parameter.
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift)
                    {
                        if (vm.CalculateCommand.CanExecute(null))
                        {
                            vm.CalculateCommand.Execute(null);
                        }
                    }
                    else if (vm.CalculateCommand.CanExecute(dataGrid1))
                    {
                        vm.CalculateCommand.Execute(dataGrid1);
                    }

                    e.Handled = true;
                }

                return;
            }

            // SelectedIndex is at least 0 when a whole row is selected; in that case Delete is
            // left to the grid's own row handling.
            bool rowSelected = dataGrid1.SelectedIndex >= 0;

            // The datagrid is in cell selection mode. Clearing cell cleans also cell from datarow.
            if (e.Key == System.Windows.Input.Key.Delete &&
                System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None &&
                rowSelected == false)
            {
                bool deleted = false;

                // Clears each selected cell whose row is not being edited, writing DBNull into the
                // table column named by the grid column's SortMemberPath. Cells whose
                // SortMemberPath is not a table column are skipped.
                foreach (System.Windows.Controls.DataGridCellInfo item in dataGrid1.SelectedCells)
                {
                    if (item.Item is System.Data.DataRowView &&
                        ((System.Data.DataRowView)item.Item).IsEdit == false)
                    {
                        var currentRow =
                            ((System.Data.DataRowView)item.Item).Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

                        if (currentRow != null)
                        {
                            if (currentRow.Table.Columns.Contains(item.Column.SortMemberPath))
                            {
                                currentRow[item.Column.SortMemberPath] = System.Convert.DBNull;

                                deleted = true;
                            }
                        }
                    }
                }

                // Marked handled only if at least one cell was cleared, so the grid still gets
                // Delete when nothing matched.
                e.Handled = deleted;
            }
        }

        /// <summary>
        ///     This generates a simulated event for the current keyboard device (the primary device unless you use an override).
        ///     Uses the current keyboard focus as the target of the event.
        /// </summary>
        /// <param name="key">The key to simulate a down and up event for.</param>
        private static void NewKeyboardEvent(System.Windows.Input.Key key)
        {
            try
            {
                // Targets whatever currently has keyboard focus, which is normally the grid cell
                // that received the original key.
                System.Windows.IInputElement elemFocus = System.Windows.Input.Keyboard.FocusedElement;
                System.Windows.RoutedEvent eventTarget = System.Windows.Input.Keyboard.KeyDownEvent;

                // The timestamp is 0 and the presentation source comes from the focused element's
                // visual. Failures, for example when nothing has focus or the focused element is
                // not a Visual, are caught and logged.
                elemFocus.RaiseEvent(new System.Windows.Input.KeyEventArgs(
                                         System.Windows.Input.Keyboard.PrimaryDevice,
                                         System.Windows.PresentationSource.FromVisual((System.Windows.Media.Visual)elemFocus), 0, key) { RoutedEvent = eventTarget });
            }
            catch (System.Exception E)
            {
                System.Console.Write(E);
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Parses the part of s starting at index n as a double using the current culture; for
        /// example "X12.5" with n = 1 gives 12.5. A null string, an index past the end or bad
        /// number text is logged and gives 0.
        /// </summary>
        private double GetNumberFromParameter(string s, int n)
        {
            try
            {
                return System.Convert.ToDouble(s.Substring(n));
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception in:{0} (Problem converting {2} to string)=> {1}",
                                System.Reflection.MethodBase.GetCurrentMethod(), ex, s);
                return 0;
            }
        }

        /// <summary>
        /// Converts pasted clipboard content to an int before it reaches the cell; "7" becomes 7,
        /// while "7.5" or text fails to parse and is replaced by 0 and logged.
        /// </summary>
        private void PastingCellClipboardContentToInt32(object sender, System.Windows.Controls.DataGridCellClipboardEventArgs e)
        {
            try
            {
                int result = System.Convert.ToInt32(e.Content);
                e.Content = result;
            }
            catch (System.Exception ex)
            {
                e.Content = 0;
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void filteredDetails_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void stiffEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void StructuralMemberComboBox_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void StructuralMemberComboBox_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }


        /// <summary>
        /// Rebuilds the compartment list each time the drop-down opens, so it reflects the row's
        /// current x position and the show-all mode.
        /// </summary>
        private void CompComboBox_DropDownOpened(object sender, System.EventArgs e)
        {
            try
            {
                comboOpen = true;
                System.Windows.Controls.ComboBox combobox = sender as System.Windows.Controls.ComboBox;

                if (combobox == null)
                {
                    return;
                }

                // The current selection is read before Items.Clear, which drops it.
                object SelectedItem = combobox.SelectionBoxItem;
                var info = SelectedItem as ViewModel.CompInfo;
                _lastCompInfo = info;


                combobox.Items.Clear();
                var rowView = combobox.DataContext as System.Data.DataRowView;

                if (rowView != null)
                {
                    var currentRow = rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

                    if (currentRow == null)
                    {
                        return;
                    }

                    // This local hides the field of the same name; the field is not updated here.
                    var viewModel = DataContext as ViewModel.CorrBhdViewModel;

                    if (viewModel == null)
                    {
                        return;
                    }

                    System.Collections.Generic.List<ViewModel.CompInfo> result;

                    // Show-all mode lists every compartment and adds a "Show Less" sentinel entry
                    // at the end.
                    if (_showAllCompartments)
                    {
                        result = viewModel.GetCompartments(null);
                        result.Add(new ViewModel.CompInfo() { Name = "- Show Less Compartments -" });
                    }
                    else
                    {
                        // A row with no x position gets the full list and no sentinel, since there
                        // is nothing to filter by.
                        if (currentRow.IsmXPosMMNull())
                        {
                            result = viewModel.GetCompartments(null);
                        }
                        else
                        {
                            // Filters by x position. If the previous choice is missing from the
                            // filtered list, it is appended so the row's value stays selectable.
                            // For example, filtered [A, B] with previous C gives [A, B, C, Show
                            // All].
                            result = viewModel.GetCompartments(currentRow.mXPosMM);

                            if(_lastCompInfo != null && result.FindIndex(cmp => cmp.OID.Equals(_lastCompInfo.OID)) == -1)
                            {
                                result.Add(_lastCompInfo);
                            }

                            result.Add(new ViewModel.CompInfo() { Name = "- Show All Compartments -" });
                        }
                    }

                    foreach (ViewModel.CompInfo item in result)
                    {
                        combobox.Items.Add(item);
                    }

                    // Reselects the item whose OID equals the previous selection's; when there is
                    // none, or nothing was selected, index 0 is chosen.
                    int idx = result.FindIndex(cmp => info != null && cmp.OID.Equals(info.OID));

                    if (idx < 0)
                    {
                        idx = 0;
                    }

                    combobox.SelectedIndex = idx;
                }
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void CompComboBox_OnDropDownClosed(object sender, System.EventArgs e)
        {
            try
            {
                // Clearing comboOpen here lets the mouse wheel scroll the grid again.
                comboOpen = false;
                System.Windows.Controls.ComboBox combobox = sender as System.Windows.Controls.ComboBox;

                if (combobox == null)
                {
                    return;
                }

                // The sentinel entries act as commands. Choosing one flips the mode, and the list
                // itself is only rebuilt on the next opening.
                if (combobox.Text == "- Show All Compartments -")
                {
                    _showAllCompartments = true;
                    combobox.SelectedIndex = -1;

                    // Matches by Name rather than OID and does not stop at the first hit, so the
                    // last item with that name ends up selected.
                    for (int i = 0; i < combobox.Items.Count; i++)
                    {
                        if (_lastCompInfo != null && ((ViewModel.CompInfo)combobox.Items[i]).Name == _lastCompInfo.Name)
                        {
                            combobox.SelectedIndex = i;
                        }
                    }
                }
                else if (combobox.Text == "- Show Less Compartments -")
                {
                    _showAllCompartments = false;
                    combobox.SelectedIndex = -1;

                    bool isFound = false;

                    // This loop stops at the first item whose name matches the previous selection.
                    for (int i = 0; i < combobox.Items.Count; i++)
                    {
                        if (_lastCompInfo != null && ((ViewModel.CompInfo)combobox.Items[i]).Name == _lastCompInfo.Name)
                        {
                            combobox.SelectedIndex = i;
                            isFound = true;
                            break;
                        }
                    }

                    // When no item name matches the previous selection, a new item is added at the
                    // end and selected.
                    if (!isFound && _lastCompInfo != null)
                    {
                        combobox.Items.Add(new System.Collections.Generic.List<ViewModel.CompInfo> { _lastCompInfo });
                        combobox.SelectedIndex = combobox.Items.Count - 1;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Fills the list with every compartment once, before any drop-down opening replaces it.
        /// </summary>
        private void CompComboBox_Initialized(object sender, System.EventArgs e)
        {
            System.Windows.Controls.ComboBox combobox = sender as System.Windows.Controls.ComboBox;
            ViewModel.CorrBhdViewModel viewModel = DataContext as ViewModel.CorrBhdViewModel;
            if (combobox != null)
            {
                combobox.Items.Clear();
                foreach (ViewModel.CompInfo info in viewModel.GetCompartments(null))
                {
                    combobox.Items.Add(info);
                }
            }
        }

        /// <summary>
        /// Marks the row as wet cargo with coefficient 15; DryCargoSelected below sets dry with
        /// coefficient 18.
        /// </summary>
        private void WetCargoSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;            
            if (rowView == null)
            {
                return;
            }

            var currentRow =
                rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

            if (currentRow == null)
            {
                return;
            }
            currentRow.mDryCargoBhd = false;
            currentRow.mDryWetCargoCoeff = 15;

            // Reads mCorrBhdDimLc and assigns the same value back, so its setter runs again after
            // the coefficient changes.
            double temp = currentRow.mCorrBhdDimLc;
            currentRow.mCorrBhdDimLc = temp;
        }

        private void DryCargoSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
            if (rowView == null)
            {
                return;
            }

            var currentRow =
                rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

            if (currentRow == null)
            {
                return;
            }
            currentRow.mDryCargoBhd = true;
            currentRow.mDryWetCargoCoeff = 18;

            double temp = currentRow.mCorrBhdDimLc;
            currentRow.mCorrBhdDimLc = temp;
        }

        /// <summary>
        /// Checks the sending radio button when the row is not marked dry cargo. It only ever sets
        /// IsChecked to true; SetDryCargoValue does the same for dry rows.
        /// </summary>
        private void SetWetCargoValue(object sender, System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
            if (rowView == null)
            {
                return;
            }

            var currentRow =
                rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

            if (currentRow == null)
            {
                return;
            }

            if (currentRow.mDryCargoBhd == false)
            {
                System.Windows.Controls.RadioButton rb = sender as System.Windows.Controls.RadioButton;
                if (rb != null)
                {
                    rb.IsChecked = true;
                }
            }
        }

        private void SetDryCargoValue(object sender, System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
            if (rowView == null)
            {
                return;
            }

            var currentRow =
                rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

            if (currentRow == null)
            {
                return;
            }

            if (currentRow.mDryCargoBhd)
            {
                System.Windows.Controls.RadioButton rb = sender as System.Windows.Controls.RadioButton;
                if (rb != null)
                {
                    rb.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Each of the Item*_OnSelected handlers writes a load-condition name and its three moment
        /// factors. The writes sit between BeginEdit and EndEdit so they are committed as one edit.
        /// Nothing is written while _selectedFromUser is false.
        /// </summary>
        private void ItemA_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mLoadCondition = "Condition A";
                row.mMomentFactorBdg1 = 12;
                row.mMomentFactorBdg2 = 24;
                row.mMomentFactorBdg3 = 12;
                row.EndEdit();
            }
        }

        private void ItemB_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mLoadCondition = "Condition B";
                row.mMomentFactorBdg1 = 0;
                row.mMomentFactorBdg2 = 14.2;
                row.mMomentFactorBdg3 = 8;
                row.EndEdit();
            }
        }

        private void ItemC_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mLoadCondition = "Condition C";
                row.mMomentFactorBdg1 = 0;
                row.mMomentFactorBdg2 = 8;
                row.mMomentFactorBdg3 = 0;
                row.EndEdit();
            }
        }

        private void ItemD_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mLoadCondition = "Condition D";
                row.mMomentFactorBdg1 = 15;
                row.mMomentFactorBdg2 = 23.3;
                row.mMomentFactorBdg3 = 10;
                row.EndEdit();
            }
        }

        private void ItemE_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mLoadCondition = "Condition E";
                row.mMomentFactorBdg1 = 0;
                row.mMomentFactorBdg2 = 16.8;
                row.mMomentFactorBdg3 = 7.5;
                row.EndEdit();
            }
        }

        private void ItemF_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mLoadCondition = "Condition F";
                row.mMomentFactorBdg1 = 0;
                row.mMomentFactorBdg2 = 0;
                row.mMomentFactorBdg3 = 2;
                row.EndEdit();
            }
        }

        /// <summary>
        /// Gets the CorrBhdRow behind the event source's DataContext. Returns null when the source
        /// is not bound to a DataRowView or the row has another type.
        /// </summary>
        private GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow DataRow(System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
            if (rowView == null)
            {
                return null;
            }

            return rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;
        }

        /// <summary>
        /// Maps the stored name back to an index, so the combo items must be in the order Condition
        /// A to F at indices 0 to 5. An unknown or empty name leaves the selection as it is.
        /// </summary>
        private void ComboBoxLoadCondition_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
                if (rowView == null)
                {
                    return;
                }

                var currentRow =
                    rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

                if (currentRow != null)
                {
                    System.Windows.Controls.ComboBox comboBox = sender as System.Windows.Controls.ComboBox;
                    if (comboBox != null)
                    {
                        // Stops the Item*_OnSelected handlers from rewriting the moment factors
                        // while the selection is set from data.
                        _selectedFromUser = false;
                        if (currentRow.mLoadCondition == "Condition A")
                        {
                            comboBox.SelectedIndex = 0;
                        }

                        if (currentRow.mLoadCondition == "Condition B")
                        {
                            comboBox.SelectedIndex = 1;
                        }

                        if (currentRow.mLoadCondition == "Condition C")
                        {
                            comboBox.SelectedIndex = 2;
                        }

                        if (currentRow.mLoadCondition == "Condition D")
                        {
                            comboBox.SelectedIndex = 3;
                        }

                        if (currentRow.mLoadCondition == "Condition E")
                        {
                            comboBox.SelectedIndex = 4;
                        }

                        if (currentRow.mLoadCondition == "Condition F")
                        {
                            comboBox.SelectedIndex = 5;
                        }

                        _selectedFromUser = true;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Turns the vertical wheel into horizontal scrolling of the grid. A positive Delta moves
        /// left; for example, offset 300 with Delta 120 becomes 180.
        /// </summary>
        private void UserControl_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // While a drop-down is open the event is not handled, so the list receives the wheel.
            if (comboOpen)
            {
                return;
            }

            var scrollViewer = Utils.FindVisualChild<System.Windows.Controls.ScrollViewer>(dataGrid1);
            double d = scrollViewer.HorizontalOffset;

            scrollViewer.ScrollToHorizontalOffset(d - e.Delta);

            // Handling the event stops the grid from also scrolling vertically.
            e.Handled = true;
        }

        private void ScrollComboBox_DropDownOpened(object sender, System.EventArgs e)
        {
            comboOpen = true;
        }

        private void ScrollComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            comboOpen = false;
        }

        /// <summary>
        /// Chooses a help image from the column header text, which is read from either a TextBlock
        /// header or a string header. Headers starting with "Eff" or "Corr" get an image; any other
        /// header, including an empty one, hides the image element.
        /// </summary>
        private void ShowImageInPopup(System.Windows.Controls.DataGridCell cell)
        {
            string header = "";
            if (cell.Column.Header is System.Windows.Controls.TextBlock)
            {
                header = ((System.Windows.Controls.TextBlock)cell.Column.Header).Text;
            }
            else if (cell.Column.Header is string)
            {
                header = cell.Column.Header.ToString();
            }

            if (header.StartsWith("Eff"))
            {
                DislplayTextWithToolTip("EffBendSpan");
            }
            else if (header.StartsWith("Corr"))
            {
                DislplayTextWithToolTip("CorrBhdDimentions");
            }
            else
            {
                System.Windows.Controls.TextBlock imageObject = (System.Windows.Controls.TextBlock)FindName("PossibleImage");
                if (imageObject != null)
                {
                    imageObject.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Shows the "PossibleImage" element and points its image at a PNG in the Images folder of
        /// the Core assembly; for example, "EffBendSpan" loads Images/EffBendSpan.png. Nothing is
        /// loaded if the image element is not found.
        /// </summary>
        private void DislplayTextWithToolTip(string imgName)
        {
            System.Windows.Controls.TextBlock tb = (System.Windows.Controls.TextBlock)FindName("PossibleImage");
            if (tb != null)
            {
                tb.Visibility = System.Windows.Visibility.Visible;
                System.Windows.Controls.Image img = (System.Windows.Controls.Image)FindName("PossibleImageToolTip");
                if (img == null)
                {
                    return;
                }

                img.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/GALDALOR.Nauticus.Hull.RuleCalculator.Core;component/Images/" +
                    imgName + ".png"));
                img.Width = 300;
            }
        }

        private void ButtonCorrugationData_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
            if (rowView == null)
            {
                return;
            }

            var row = rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;
        }

        private void DataGrid_Standard_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // The first row to load supplies the default template that UnloadingRow later
            // restores.
            if (_defaultRowControlTemplate == null)
            {
                _defaultRowControlTemplate = e.Row.Template;
            }

            // UpdateLayout applies the swapped template at once, instead of waiting for the next
            // layout pass.
            if (e.Row.Item == System.Windows.Data.CollectionView.NewItemPlaceholder)
            {
                e.Row.Template = _newRowControlTemplate;
                e.Row.UpdateLayout();
            }
        }

        private void DataGrid_Standard_UnloadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // Gives the placeholder's container back its default template as it unloads, so the
            // container does not keep the placeholder look if it is reused for a data item.
            if (e.Row.Item == System.Windows.Data.CollectionView.NewItemPlaceholder &&
                e.Row.Template != _defaultRowControlTemplate)
            {
                e.Row.Template = _defaultRowControlTemplate;
            }
        }

        private void DataGrid_Standard_RowEditEnding(object sender, System.Windows.Controls.DataGridRowEditEndingEventArgs e)
        {
            var grid = sender as System.Windows.Controls.DataGrid;

            // Acts only when the row being committed is a new item. Committing it brings the
            // placeholder back, and that placeholder needs the new-row template again.
            if ((System.Windows.Data.CollectionViewSource.GetDefaultView(grid.ItemsSource)
                 as System.ComponentModel.IEditableCollectionView).IsAddingNew)
            {
                // Deferred to ApplicationIdle so the grid has already generated the row containers
                // after the commit.
                Dispatcher.BeginInvoke(new System.Windows.Threading.DispatcherOperationCallback(ResetNewItemTemplate),
                                                                                            System.Windows.Threading.DispatcherPriority.ApplicationIdle, new object[] { dataGrid1 });
            }
        }

        private object ResetNewItemTemplate(object arg)
        {
            // Takes the last item as the placeholder row, and changes its template only if it is
            // not already the new-row template.
            System.Windows.Controls.DataGridRow row = GetRow(dataGrid1, dataGrid1.Items.Count - 1);

            if (row.Template != _newRowControlTemplate)
            {
                row.Template = _newRowControlTemplate;
                row.UpdateLayout();
            }

            return null;
        }

        public static System.Windows.Controls.DataGridRow GetRow(System.Windows.Controls.DataGrid dataGrid, int index)
        {
            // The container is null while the row is virtualized. Scrolling to it and running
            // UpdateLayout makes the grid create it; the result can still be null.
            var row = (System.Windows.Controls.DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
                dataGrid.UpdateLayout();
                row = (System.Windows.Controls.DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        private void Row_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Adds one empty CorrBhdRow to the dataset's CorrBhd table each time the left mouse
            // button goes down on the element this handler is attached to.
            var vm = DataContext as ViewModel.CorrBhdViewModel;

            if (vm != null)
            {
                var ds = vm.mainViewModel.Dataset;

                var table = ds.CorrBhd;

                var row = table.NewCorrBhdRow();
                table.AddCorrBhdRow(row);
            }
        }

        public static System.Windows.Controls.DataGridCell GetCell(
            System.Windows.Controls.DataGrid dataGrid, int row, int column)
        {
            // Null when the row container cannot be produced even after scrolling to it.
            System.Windows.Controls.DataGridRow rowContainer = GetRow(dataGrid, row);

            if (rowContainer != null)
            {
                // Cell containers are generated by the row's cells presenter, so the lookup by
                // column index goes through it.
                System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = Utils.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);

                // try to get the cell but it may possibly be virtualized
                System.Windows.Controls.DataGridCell cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                    cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }

                return cell;
            }

            return null;
        }

        /// <summary>
        /// Coefficient 15 selects index 0 (wet) and any other value selects index 1 (dry), matching
        /// the 15 and 18 written by Wet_OnSelected and Dry_OnSelected.
        /// </summary>
        private void ComboBoxDryWetCargo_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var rowView = ((System.Windows.FrameworkElement)e.Source).DataContext as System.Data.DataRowView;
            if (rowView == null)
            {
                return;
            }

            var currentRow =
                rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

            if (currentRow != null)
            {
                System.Windows.Controls.ComboBox comboBox = sender as System.Windows.Controls.ComboBox;
                if (comboBox != null)
                {
                    // Stops Wet_OnSelected and Dry_OnSelected from writing back the value just
                    // read.
                    _selectedFromUser = false;
                    if (currentRow.mDryWetCargoCoeff == 15)
                    {
                        comboBox.SelectedIndex = 0;
                    }
                    else
                    {
                        comboBox.SelectedIndex = 1;
                    }

                    _selectedFromUser = true;
                }
            }
        }

        private void Wet_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                // Wrapped in BeginEdit and EndEdit so the change is committed straight away, like
                // the load-condition handlers.
                row.BeginEdit();
                row.mDryWetCargoCoeff = 15;
                row.EndEdit();
            }
        }

        private void Dry_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row != null && _selectedFromUser)
            {
                row.BeginEdit();
                row.mDryWetCargoCoeff = 18;
                row.EndEdit();
            }
        }

        private void YieldComboBox_OnDropDownOpened(object sender, System.EventArgs e)
        {
            System.Windows.Controls.ComboBox combobox = sender as System.Windows.Controls.ComboBox;
            if (combobox == null)
            {
                return;
            }

            // Cleared first so repeated openings do not add the same fixed integer choices again.
            combobox.Items.Clear();
            combobox.Items.Add(235);
            combobox.Items.Add(315);
            combobox.Items.Add(355);
            combobox.Items.Add(390);
            combobox.Items.Add(460);
        }

        //Position alternatives should update when orientation is known
        private void PosComboBox_DropDownOpened(object sender, System.EventArgs e)
        {
            var combobox = sender as System.Windows.Controls.ComboBox;

            if (combobox == null)
            {
                return;
            }

            // Drops the hint that PosComboBox_Loaded sets when the orientation is empty.
            combobox.ToolTip = null;

            var rowView =
                combobox.DataContext as
                    System.Data.DataRowView;

            if (rowView != null)
            {
                var currentRow =
                    rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

                if (currentRow == null)
                {
                    return;
                }

                // Vertical orientation offers Lower, Middle and Upper, and horizontal offers
                // Support_1, Field and Support_3. A list is rebuilt only when its first item
                // differs, so an existing choice survives repeated openings. An orientation
                // containing both words ends with the horizontal list, because that check runs
                // second.
                if (currentRow.mOrientation.Contains("Vertical") &&
                    (combobox.Items.Count == 0 || (string)combobox.Items[0] != "Lower"))
                {
                    combobox.Items.Clear();
                    combobox.Items.Add("Lower");
                    combobox.Items.Add("Middle");
                    combobox.Items.Add("Upper");
                }

                if (currentRow.mOrientation.Contains("Horizontal") &&
                    (combobox.Items.Count == 0 || (string)combobox.Items[0] != "Support_1"))
                {
                    combobox.Items.Clear();
                    combobox.Items.Add("Support_1");
                    combobox.Items.Add("Field");
                    combobox.Items.Add("Support_3");
                }
            }
        }

        private void PosComboBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var combobox = sender as System.Windows.Controls.ComboBox;

            if (combobox == null)
            {
                return;
            }

            var rowView = combobox.DataContext as System.Data.DataRowView;
            
            if (rowView == null)
            {
                return;
            }

            var currentRow = rowView.Row as GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow;

            if (currentRow == null)
            {
                return;
            }

            // A stored position is shown as the combo text. Without one, a hint is shown only when
            // orientation is set to an empty string; a null orientation gets no hint.
            if (currentRow.IsmCheckPositionNull())
            {
                if (currentRow.IsmOrientationNull() == false &&
                    currentRow.mOrientation == "")
                {
                    combobox.ToolTip = "Orientation must be set before selecting position";
                }
            }
            else
            {
                combobox.Text = currentRow.mCheckPosition;
            }
        }

        /// <summary>
        /// Copies the chosen item's text into mCheckPosition only when the row has no value yet or
        /// a different value, so reselecting the same item does not write to the row.
        /// </summary>
        private void ListBoxItem_OnSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            GALDALOR.Nauticus.Hull.RuleCalculator.Model.PressCalcDS.CorrBhdRow row = DataRow(e);

            if (row == null)
            {
                return;
            }

            var item = sender as System.Windows.Controls.ComboBoxItem;

            if (item == null)
            {
                return;
            }

            if (row.IsmCheckPositionNull() ||
                row.mCheckPosition != (string)item.Content)
            {
                row.mCheckPosition = (string)item.Content;
            }
        }

        private void ButtonCorrProfile_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Toggles the info window. A window the user has already closed is no longer
                // visible, so the next click opens a new one.
                if (_info != null && _info.IsVisible)
                {
                    _info.Close();
                    _info = null;
                }
                else
                {
                    _info = new InfoCorrBhdObbebex();
                    _info.Show();
                }
            }
            catch (System.Exception err)
            {
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), err);
            }
        }
    }
}
