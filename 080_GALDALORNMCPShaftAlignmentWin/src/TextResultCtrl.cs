using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using CellStyles = GALDALOR.NMCP.ShaftAlignment.Model.CellStyles;

    /// <summary>
    /// Result in text.
    /// </summary>
    public partial class TextResultCtrl : UserControl
    {
        /// <summary>
        /// All results from calculation
        /// </summary>
        private Results _results = null;
        private string _lastResultCategory = ""; // Last showned, needed if changed condition
        private string _lastResultCondition = ""; // Last showned, needed if changed condition
        private const string SelectAll = "Select all";
        private bool _isMultiSelectMode = false;
        private List<int> _savedCheckedConditionIndices = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public TextResultCtrl()
        {
            // Setting SelectedIndex below raises the filter handler while _results is still null,
            // which is why that handler checks for null.
            InitializeComponent();
            tscbResultFilter.Items.Clear();
            tscbResultFilter.Items.AddRange(Results.ResultFilterItems);
            tscbResultFilter.SelectedIndex = 0;
        }

        /// <summary>
        /// Get or set last selected result category
        /// </summary>
        public string SelectedCategory
        {
            get => _lastResultCategory;
            set => _lastResultCategory = value;
        }

        /// <summary>
        /// Get or set last selected conditions
        /// </summary>
        public string SelectedConditions
        {
            get => _lastResultCondition;
            set => _lastResultCondition = value;
        }

        /// <summary>
        /// Used update contol with new data
        /// </summary>
        public void Initialize(Results newResults)
        {
            _results = newResults;
            _savedCheckedConditionIndices = null;
            checkedListBoxConditions.Items.Clear();

            if (_results != null)
                UpdateUserInterface();
        }

        /// <summary>
        /// Clear data
        /// </summary>
        public void ClearData()
        {
            rtfResult.Text = "";
            tscbCategory.Items.Clear();
            tscbConditions.Items.Clear();
        }

        /// <summary>
        /// Select last viewed result if it exist in new Result.
        /// </summary>
        public void SelectLastView()
        {
            // Both values must be non-empty. Setting Text selects the matching item and raises
            // SelectedIndexChanged, which runs SetResults.
            if (_lastResultCategory != "" && _lastResultCondition != "")
            {
                tscbCategory.Text = _lastResultCategory;
                tscbConditions.Text = _lastResultCondition;
            }
        }

        /// <summary>
        /// Used update display of textresult content
        /// </summary>
        public void UpdateUserInterface()
        {
            BackColor = Color.White;
            rtfResult.Text = "";
            tscbResultFilter.Visible = false;
            // The filter is reset before the categories are refilled, so any clearing done by the
            // filter handler does not undo the refill.
            tscbResultFilter.Text = Results.ResultFilterItems[0];

            if (_results != null && ModelUtilities.HasOpenShaftResults(_results.GetAvailableGraphicResultTypes()))
                tscbResultFilter.Visible = true; // Show filter for text result

            tscbCategory.Items.Clear();
            // Expects _results to be set; Initialize calls this only when it is.
            foreach (string category in _results.GetAvailableTextResultTypes())
            {
                tscbCategory.Items.Add(category);
            }

            // Get all operating conditions
            tscbConditions.Items.Clear();
            foreach (OperatingCondition op in _results.OperatingConditions)
            {
                tscbConditions.Items.Add(op.Index + " - " + op.Name);
            }

            // Runs last, because setting Text on a drop-down list selects only an item that
            // already exists.
            SelectLastView();
        }

        /// <summary>
        /// Set result in text result control
        /// </summary>
        private void tscbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
             SetResults();
        }

        /// <summary>
        /// Set condition in text result control
        /// </summary>
        private void tscbConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isMultiSelectMode)
                SetResults();
        }

        /// <summary>
        /// Make print of result
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintResult();
        }

        /// <summary>
        /// Make print of result
        /// </summary>
        private void PrintResult()
        {
            rtfResult.ShowPrintPreviewDialog(1000, 900);
        }

        private int SelectedConditionIndex()
        {
            // Items read "Index - Name", so the text before the first space is the index: "3 -
            // Name" gives 3. This throws on text with no space.
            return Convert.ToInt32(tscbConditions.Text.Substring(0, tscbConditions.Text.IndexOf(" ")));
        }

        /// <summary>
        /// Set selected results in control
        /// </summary>
        public void SetResults()
        {
            // With a single condition there is nothing to choose, so it is selected to let the
            // result show at once.
            if( tscbConditions.Items.Count == 1)
                tscbConditions.SelectedIndex = 0; // default, only one item in list

            if (tscbCategory.SelectedItem != null)
            {
                string categoryName = tscbCategory.SelectedItem.ToString();

                // Multi-condition select result
                if (IsMultiConditionSelectResult(categoryName))
                {
                    EnterMultiSelectMode();
                    PopulateCheckedListBoxConditions();
                    SetMultiConditionResults();
                    UpdateConditionsDisplayText();
                    // Only the category is saved here. _lastResultCondition keeps the last single
                    // condition so it can be restored on leaving multi-select.
                    _lastResultCategory = tscbCategory.Text;
                    // The early return is required. The combo now shows text like "1;3" with no
                    // space, and SelectedConditionIndex would fail on it.
                    return;
                }
                else
                {
                    // Exit multi-select mode if we were in it
                    bool wasMultiSelect = _isMultiSelectMode;
                    ExitMultiSelectMode();

                    // Restore previously selected condition if coming from multi-select
                    if (wasMultiSelect && !string.IsNullOrEmpty(_lastResultCondition))
                    {
                        // Find the matching item in the condition list
                        if (tscbConditions.Items.Contains(_lastResultCondition))
                        {
                            tscbConditions.SelectedItem = _lastResultCondition;
                        }
                    }
                }

                // Input data, Material list or result for all conditions
                if (!IsConditionIndependentResult(categoryName))
                {
                    rtfResult.Text = _results.GetTextResult(tscbCategory.Text, 1);
                    _lastResultCategory = tscbCategory.Text;
                    _lastResultCondition = tscbConditions.Text;
                    tscbConditions.Visible = false;
                }
                else
                {
                    tscbConditions.Visible = true;
                }
            }

            if (tscbCategory.Text != "" && tscbConditions.Text != "")
            {
                rtfResult.Text = _results.GetTextResult(tscbCategory.Text, SelectedConditionIndex());
                _lastResultCategory = tscbCategory.Text;
                _lastResultCondition = tscbConditions.Text;
            }
        }

        /// <summary>
        /// Set width of Rich Text Box based on control size
        /// </summary>
        private void TextResultCtrl_SizeChanged(object sender, EventArgs e)
        {
            // The margins keep the text box inside the control next to the tool strip, 35 px in
            // width and 5 px in height.
            rtfResult.Width = Width - 35;
            rtfResult.Height = Height - toolStrip1.Height - 5;
        }

        private void tscbResultFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            tscbCategory.Items.Clear();
            // A new filter changes the category list, so the condition selection is cleared with
            // it.
            tscbConditions.SelectedIndex = -1;

            if (_results != null)
                CellStyles.SetResultCategory(tscbCategory, tscbResultFilter.Text, _results.GetAvailableTextResultTypes());
        }

        /// <summary>
        /// Check if the result category requires condition selection.
        /// Returns false for results that don't depend on a selected condition.
        /// </summary>
        private bool IsConditionIndependentResult(string categoryName)
        {
            return !(categoryName == "Input data - all data" ||
                    categoryName == "Input data - compressed table" ||
                    categoryName == "Material list" ||
                    categoryName == "Bearing reactions in vertical (all conditions)");
        }

        /// <summary>
        /// Check if the result category supports multi-condition select.
        /// </summary>
        private bool IsMultiConditionSelectResult(string categoryName)
        {
            return categoryName == "Shaft generator reactions (selected conditions)";
        }

        /// <summary>
        /// Enter multi-select mode. Collapses the ComboBox to 1px height;
        /// the user clicks it to open the CheckedListBox overlay.
        /// </summary>
        private void EnterMultiSelectMode()
        {
            if (_isMultiSelectMode)
                return;

            // The flag is set before the items are cleared, so any SelectedIndexChanged raised
            // here does not run SetResults.
            _isMultiSelectMode = true;

            // Collapse ComboBox drop-down to 1px height
            tscbConditions.DropDownHeight = 1;
            tscbConditions.MaxDropDownItems = 1;
            tscbConditions.IntegralHeight = false;
            tscbConditions.Items.Clear();
            tscbConditions.Visible = true;
        }

        /// <summary>
        /// Exit multi-select mode and restore normal ComboBox behavior.
        /// Saves the current CheckedListBox check state so it can be restored later.
        /// </summary>
        private void ExitMultiSelectMode()
        {
            if (!_isMultiSelectMode)
                return;

            _isMultiSelectMode = false;
            // The check state must be saved before the list box is cleared. After the clear,
            // GetSelectedConditionIndices returns an empty list.
            _savedCheckedConditionIndices = GetSelectedConditionIndices();

            checkedListBoxConditions.Visible = false;
            checkedListBoxConditions.Items.Clear();

            // Restore normal drop-down height (8 items + integral height)
            tscbConditions.DropDownHeight = 106;
            tscbConditions.MaxDropDownItems = 8;
            tscbConditions.IntegralHeight = true;
            tscbConditions.Items.Clear();

            if (_results != null)
            {
                // The combo lists every condition, while the checked list holds only active ones.
                foreach (OperatingCondition op in _results.OperatingConditions)
                {
                    tscbConditions.Items.Add(op.Index + " - " + op.Name);
                }
            }
        }

        /// <summary>
        /// Populate the CheckedListBox with conditions and check state.
        /// Priority: _savedCheckedConditionIndices → Results.ShaftGeneratorSelectedConditionIndices → all checked.
        /// Skips repopulation if already populated.
        /// </summary>
        private void PopulateCheckedListBoxConditions()
        {
            // Already populated
            if (checkedListBoxConditions.Items.Count > 0)
                return;

            checkedListBoxConditions.Items.Clear();
            // Item 0 is always "Select all", which is why the loops over conditions start at 1.
            checkedListBoxConditions.Items.Add(SelectAll);

            // Add one entry per active operating condition
            foreach (OperatingCondition op in _results.OperatingConditions)
            {
                if (op.Active)
                    checkedListBoxConditions.Items.Add(op.Index + " - " + op.Name);
            }

            // Determine which conditions should be checked:
            // Priority: _savedCheckedConditionIndices → Results.ShaftGeneratorSelectedConditionIndices → all checked
            List<int> indicesToRestore = _savedCheckedConditionIndices ?? _results?.ShaftGeneratorSelectedConditionIndices;

            if (indicesToRestore != null && indicesToRestore.Count > 0)
            {
                for (int i = 1; i < checkedListBoxConditions.Items.Count; i++)
                {
                    string itemText = checkedListBoxConditions.Items[i].ToString();
                    int conditionIndex = int.Parse(itemText.Substring(0, itemText.IndexOf(" ")));
                    checkedListBoxConditions.SetItemChecked(i, indicesToRestore.Contains(conditionIndex));
                }

                // Recalculate Select all state: checked only if all conditions are checked
                bool allChecked = true;
                for (int i = 1; i < checkedListBoxConditions.Items.Count; i++)
                {
                    if (!checkedListBoxConditions.GetItemChecked(i))
                    {
                        allChecked = false;
                        break;
                    }
                }

                // "Select all" is checked only when every condition is checked.
                checkedListBoxConditions.SetItemChecked(0, allChecked);
            }
            else
            {
                // No saved state — check all
                for (int i = 0; i < checkedListBoxConditions.Items.Count; i++)
                {
                    checkedListBoxConditions.SetItemChecked(i, true);
                }
            }
        }

        /// <summary>
        /// Toggle the CheckedListBox visibility when the ComboBox is clicked.
        /// </summary>
        private void tscbConditions_Click(object sender, EventArgs e)
        {
            if (!_isMultiSelectMode)
                return;

            checkedListBoxConditions.Visible = !checkedListBoxConditions.Visible;

            if (checkedListBoxConditions.Visible)
            {
                // Position the CheckedListBox below the TscbConditions ComboBox,
                // using the same X offset: toolStrip1.Location.X + tscbConditions.Bounds.X, toolStrip1.Location.Y + toolStrip1.Height
                Rectangle cbBounds = tscbConditions.Bounds;
                Point toolStripLoc = toolStrip1.Location;
                // Bounds is relative to the tool strip, so the tool strip location is added to
                // place the overlay in control coordinates, just under the combo.
                checkedListBoxConditions.Location = new Point(
                    toolStripLoc.X + cbBounds.X,
                    toolStripLoc.Y + toolStrip1.Height);
                checkedListBoxConditions.Width = cbBounds.Width;
                UpdateCheckedListBoxHeight(checkedListBoxConditions);
                checkedListBoxConditions.Focus();
                checkedListBoxConditions.Select();
                // Brings the overlay in front of the text box, which fills the control.
                checkedListBoxConditions.BringToFront();
            }
        }

        /// <summary>
        /// Toggle all conditions when "Select all" is checked/unchecked.
        /// Update "Select all" state when individual items change.
        /// </summary>
        private void checkedListBoxConditions_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the new state is stored. After the handler returns, the item
            // takes e.NewValue.
            if (e.Index == 0)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    for (int i = 1; i < checkedListBoxConditions.Items.Count; i++)
                    {
                        checkedListBoxConditions.SetItemChecked(i, true);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    for (int i = 1; i < checkedListBoxConditions.Items.Count; i++)
                    {
                        checkedListBoxConditions.SetItemChecked(i, false);
                    }
                }

                return;
            }

            // Individual item changed — update "Select all" state
            if (checkedListBoxConditions.GetItemCheckState(0) == CheckState.Checked)
            {
                // Indeterminate marks a partial selection. CheckedItems still includes it, which
                // is why GetSelectedConditionIndices skips "Select all" by its text.
                checkedListBoxConditions.SetItemCheckState(0, CheckState.Indeterminate);
            }
        }

        /// <summary>
        /// After mouse up (user finished toggling), hide the overlay and recalculate results.
        /// </summary>
        private void checkedListBoxConditions_MouseUp(object sender, MouseEventArgs e)
        {
            // CheckOnClick is true, so each click has already toggled an item. The results are
            // recalculated after every click.
            checkedListBoxConditions.Visible = false;
            UpdateConditionsDisplayText();
            SetMultiConditionResults();
        }

        /// <summary>
        /// Collect selected condition indices from the CheckedListBox (excluding "Select all").
        /// </summary>
        private List<int> GetSelectedConditionIndices()
        {
            var indices = new List<int>();

            for (int i = 0; i < checkedListBoxConditions.CheckedItems.Count; i++)
            {
                string itemText = checkedListBoxConditions.CheckedItems[i].ToString();

                if (itemText == SelectAll)
                    continue;

                string conditionIndex = itemText.Substring(0, itemText.IndexOf(" "));
                indices.Add(int.Parse(conditionIndex));
            }

            return indices;
        }

        /// <summary>
        /// Update the ComboBox display text to show selected condition indices.
        /// Single condition: show the index number; multiple: show semicolon-separated indices.
        /// </summary>
        private void UpdateConditionsDisplayText()
        {
            var indices = GetSelectedConditionIndices();
            // Indices 1, 3 and 4 give "1;3;4". No checked condition leaves the combo empty.
            string displayText = string.Join(";", indices);
            tscbConditions.Items.Clear();
            if (!string.IsNullOrEmpty(displayText))
            {
                tscbConditions.Items.Add(displayText);
                // This raises SelectedIndexChanged, but the multi-select flag keeps SetResults
                // from running.
                tscbConditions.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Get selected condition indices and call Results.GetTextResultForConditions().
        /// </summary>
        private void SetMultiConditionResults()
        {
            var indices = GetSelectedConditionIndices();

            // Save state before any potential repopulation
            _savedCheckedConditionIndices = indices;

            // Persist selected condition indices to Results so the selection can be restored later
            if (_results != null)
                _results.ShaftGeneratorSelectedConditionIndices = indices;

            if (indices.Count > 0 && _results != null)
            {
                rtfResult.Text = _results.GetTextResultForConditions(tscbCategory.Text, indices);
            }
            else
            {
                rtfResult.Text = "";
            }
        }

        /// <summary>
        /// Set height of CheckedListBox based on number of items
        /// </summary>
        private void UpdateCheckedListBoxHeight(CheckedListBox chlBox)
        {
            if (chlBox == null || chlBox.Items == null)
                return;

            int count = chlBox.Items.Count;

            // Fewer than 4 items get a fixed 84 px. More than 16 are capped at 16 rows plus 4 px.
            // For example, 10 items at 15 px each give 154 px.
            if (count < 4)
                chlBox.Height = 6 * 14;
            else if (count > 16)
                 // Limit height for large list
                chlBox.Height = 16 * chlBox.ItemHeight + 4;
            else
                chlBox.Height = count * chlBox.ItemHeight + 4;
        }
    }
}
