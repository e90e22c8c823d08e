/*
 * DataGridView subclass with static helpers that give a grid a shared look and behaviour and add
 * clipboard copy and paste. FormatDataGridView sets styles, hooks the cell-leave, dirty-state and
 * paint handlers, optionally hooks key-up and data-error handlers, and attaches a context menu
 * with a Paste item. Ctrl+C copies the current cell's text. Ctrl+V pastes a tab- and
 * newline-separated block starting at the current cell, while the menu's Paste writes every
 * clipboard value down the current column. Each pasted string goes through TrySetCellValue, which
 * tries a Quantity parse using the header's or the cell's unit before a general type conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Control for showing data in a grid view control
    /// </summary>
    public class NMCPDataGridView : DataGridView
    {
        /// <summary>
        /// These fixed names let AttachPasteColumnContextMenu recognise its own menu and item, so a
        /// repeat call doesn't add a second Paste entry.
        /// </summary>
        private const string PasteColumnContextMenuName = "PasteColumnContextMenu";
        private const string PasteColumnMenuItemName = "PasteColumnMenuItem";

        /// <summary>
        /// This event will be fired when a grid cell has loss focus.
        /// </summary>
        [Description("The event will be fired when a grid cell has loss focus.(Only for TextBox, Checkbox and StyledComboBox editing cell)")]
        public event CommitOrCancelCellEditEventHandler CommitOrCancelCellEdit;

        /// <summary>
        /// Datagridview default active cell style.
        /// </summary>
        public static DataGridViewCellStyle DefaultNewCellStyle
        {
            // Each get builds a new style object, so grids never share an instance and changing
            // one grid's style leaves the others alone.
            get
            {
                return new DataGridViewCellStyle()
                {
                    BackColor = Color.Gainsboro,
                    ForeColor = Color.Black,
                    SelectionBackColor = Color.FromArgb(0, 102, 179),
                    SelectionForeColor = Color.White
                };
            }
        }

        /// <summary>
        /// Datagridview default inactive cell style.
        /// </summary>
        public static DataGridViewCellStyle DefaultDisableCellStyle
        {
            get
            {
                return new DataGridViewCellStyle()
                {
                    BackColor = Color.LightGray,
                    ForeColor = Color.Gray,
                    SelectionBackColor = Color.LightGray,
                    SelectionForeColor = Color.Gray
                };
            }
        }

        /// <summary>
		/// Style for alternating rows
		/// </summary>
        private static DataGridViewCellStyle AlternatingCellStyle
        {
            get
            {
                return new DataGridViewCellStyle()
                {
                    BackColor = Color.White,
                    ForeColor = Color.Black,
                    SelectionBackColor = Color.FromArgb(0, 102, 179),
                    SelectionForeColor = Color.White
                };
            }
        }

        /// <summary>
        /// Custom paint mothod for datagridview
        /// </summary>
        private static void DataGridViewPaintFocusRectangle(object sender, PaintEventArgs e)
        {
            // The as-cast limits drawing to NMCPDataGridView senders. While the grid has focus, a
            // 2-pixel red frame is drawn one pixel inside the current cell; e.g. a cell at (10,20)
            // sized 100x24 gets a frame at (11,21) sized 98x22.
            var dgv = sender as NMCPDataGridView;
            if (dgv != null)
            {
                if (dgv.CurrentCell != null)
                {
                    if (dgv.Focused)
                    {
                        var rect = dgv.GetCellDisplayRectangle(dgv.CurrentCell.ColumnIndex, dgv.CurrentCell.RowIndex, false);
                        rect.X += 1;
                        rect.Y += 1;
                        rect.Width -= 2;
                        rect.Height -= 2;
                        e.Graphics.DrawRectangle(new Pen(Color.Red, 2), rect);
                    }
                }
            }
        }

        /// <summary>
        /// Format datagridview
        /// </summary>
        public static void FormatDataGridView(NMCPDataGridView dataGridView, bool allowMultiSelect = false, bool allowKeyUPEvent = true, bool allowDataErrorEvent = true)
        {
            // Every handler below is attached with +=, so this should run once per grid; a second
            // call would attach the cell-leave, dirty-state, paint, key-up and data-error handlers
            // twice. Only the context menu attach guards against repeats.
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.DefaultCellStyle = DefaultNewCellStyle;
            dataGridView.AlternatingRowsDefaultCellStyle = AlternatingCellStyle;
            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = Color.Gainsboro;
            dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = Color.Navy;
            dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView.BackgroundColor = Color.White;
            dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.BorderStyle = BorderStyle.Fixed3D;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.RowHeadersVisible = false;
            dataGridView.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridView.MultiSelect = allowMultiSelect;
            // CellLeave raises CommitOrCancelCellEdit, and the dirty-state handler commits check
            // box and combo box edits as soon as they change.
            dataGridView.CellLeave += dataGridView.NMCPDataGridView_CellLeave;
            dataGridView.CurrentCellDirtyStateChanged += dataGridView.NMCPDataGridView_CurrentCellDirtyStateChanged;
            var linkColor = Color.FromArgb(108, 192, 255);
            // Link columns get one colour for their normal, active and visited states, so clicked
            // links don't change colour.
            foreach (var column in dataGridView.Columns)
            {
                var grdLinkColumn = column as DataGridViewLinkColumn;
                if (grdLinkColumn != null)
                {
                    grdLinkColumn.ActiveLinkColor = linkColor;
                    grdLinkColumn.LinkColor = linkColor;
                    grdLinkColumn.VisitedLinkColor = linkColor;
                }
            }
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Numeric "N" formats are switched to fixed-point "F" with the first precision
                // digit kept, e.g. "N2" becomes "F2", dropping group separators, and a bare "N"
                // becomes "F". Such columns also become unsortable and right-aligned in both cell
                // and header.
                if (column.DefaultCellStyle.Format != "" && column.DefaultCellStyle.Format.Substring(0, 1) == "N")
                {
                    string precision = column.DefaultCellStyle.Format.Length > 1 ? column.DefaultCellStyle.Format.Substring(1, 1) : "";
                    string newFormat = "F" + precision;
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.DefaultCellStyle.Format = newFormat;
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }
            // Paint draws the focus frame over the current cell after each repaint.
            dataGridView.Paint += DataGridViewPaintFocusRectangle;
            AttachPasteColumnContextMenu(dataGridView);

            if (allowKeyUPEvent)
            {
                dataGridView.KeyUp += dataGridView.NMCPDataGridView_KeyUp;
            }

            if (allowDataErrorEvent)
            {
                // With a DataError handler attached that does nothing, the grid shows no default
                // error dialog when a value fails to convert.
                dataGridView.DataError += dataGridView.NMCPDataGridView_DataError;
            }
        }

        public static void SetDisableBehavior(DataGridView dgv)
        {
            if (dgv == null) { return; }
            // On EnabledChanged, an enabled grid gets the normal and alternating styles with
            // visual-style headers. A disabled grid gets the grey style on every row, grey header
            // text and no current cell. Both branches set ReadOnly to true.
            dgv.EnabledChanged += (s, e) =>
            {
                if (dgv.Enabled)
                {
                    dgv.DefaultCellStyle = DefaultNewCellStyle;
                    dgv.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                    dgv.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.ControlText;
                    dgv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                    dgv.AlternatingRowsDefaultCellStyle = AlternatingCellStyle;

                    dgv.ReadOnly = true;
                    dgv.EnableHeadersVisualStyles = true;
                }
                else
                {
                    dgv.DefaultCellStyle = DefaultDisableCellStyle;
                    dgv.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                    dgv.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.GrayText;
                    dgv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
                    // Clearing CurrentCell removes the highlighted selection while the grid is
                    // disabled.
                    dgv.CurrentCell = null;
                    dgv.ReadOnly = true;
                    dgv.EnableHeadersVisualStyles = false;
                    dgv.AlternatingRowsDefaultCellStyle = DefaultDisableCellStyle;
                }
            };
        }

        /// <summary>
        /// Property update action after user click CheckBoxCell or ComboBoxCell 
        /// </summary>
        private void NMCPDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
            try { 
		    var dataGridView = sender as DataGridView;
		    if (dataGridView != null)
		    {
		        if (dataGridView.IsCurrentCellDirty)
		        {
		            // Committing as soon as a check box or combo box cell turns dirty pushes the
		            // new value into the cell without waiting for the user to leave it. Any
		            // exception is swallowed.
		            if (dataGridView.CurrentCell is DataGridViewCheckBoxCell || dataGridView.CurrentCell is DataGridViewComboBoxCell)
		            {
		                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
		            }
		        }
		    }
            } catch { }
        }

		/// <summary>
		/// Custom Event handler to allow user to modify cell value
		/// </summary>
        private void NMCPDataGridView_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
		    // The handler acts only when CommitOrCancelCellEdit has subscribers and the cell being
		    // left is still in edit mode with valid row and column indices.
		    if (this.CommitOrCancelCellEdit == null) { return; }
		    var dgv = (DataGridView)sender;
		    if (dgv == null ||
		        !dgv.IsCurrentCellInEditMode ||
		        e.RowIndex < 0 ||
		        e.ColumnIndex < 0)
		    {
		        return;
            }
            try { 
		        var cell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
		        if (cell is DataGridViewTextBoxCell || cell is DataGridViewCheckBoxCell)
		        {
		            // The indices reported to subscribers are taken from CurrentCell, not from e.
		            var eventArg = new CommitOrCancelCellEditEventArgs {
		                CellColumnIndex = CurrentCell.ColumnIndex,
		                CellRowIndex = CurrentCell.RowIndex
		            };
		            // Text cells pass the edited text as a string, and check box cells pass it as
		            // a bool.
		            if (cell is DataGridViewTextBoxCell) { eventArg.EditedFormattedValue = cell.EditedFormattedValue.ToString(); }
		            else if (cell is DataGridViewCheckBoxCell) { eventArg.EditedFormattedValue = (bool)cell.EditedFormattedValue; }
		            // The subscriber either sets Cancel to discard the edit or supplies Value,
		            // which is written into the cell. If it sets neither, the cell receives null,
		            // the default of Value.
		            this.CommitOrCancelCellEdit(cell, eventArg);
		            if (eventArg.Cancel) { dgv.CancelEdit(); }
		            else { cell.Value = eventArg.Value; }
		            // The commit runs in both branches, so the cancelled or replaced value is what
		            // the grid keeps.
		            dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            } catch { }
        }

        /// <summary>
        ///     Setting the the header row, normal datagridview has ColumnHeadersHeightSizeMode of ColumnHeadersHeightSizeMode.DisableResizing, this format will allow user to format the header that has more than one line in order to show additional spacings.
        /// </summary>
        public static void FormatDataGridViewTwoRowHeader(NMCPDataGridView dataGridView, bool allowMultiSelect = false, bool allowKeyUPEvent = true, bool allowDataErrorEvent = true)
        {
            // After the common formatting, headers auto-size and wrap text, overriding the
            // DisableResizing and no-wrap settings applied by FormatDataGridView.
            FormatDataGridView(dataGridView, allowMultiSelect, allowKeyUPEvent, allowDataErrorEvent);
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        }

        public NMCPDataGridView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Designer-style defaults: users can't add or delete rows, only single selection is
        /// allowed, rows are 24 pixels high, and fixed fonts are set. FormatDataGridView later
        /// replaces the default and header styles.
        /// </summary>
        private void InitializeComponent()
        {
	        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
	        var dataGridViewCellStyle2 = new DataGridViewCellStyle();
	        var dataGridViewCellStyle3 = new DataGridViewCellStyle();
	        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
	        this.SuspendLayout();
	        // 
	        // NMCPDataGridView
	        // 
	        this.AllowUserToAddRows = false;
	        this.AllowUserToDeleteRows = false;
	        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
	        dataGridViewCellStyle1.BackColor = SystemColors.Control;
	        dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F);
	        dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
	        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
	        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
	        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
	        this.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
	        this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
	        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
	        dataGridViewCellStyle2.BackColor = SystemColors.Window;
	        dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
	        dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
	        dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
	        dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
	        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
	        this.DefaultCellStyle = dataGridViewCellStyle2;
	        this.MultiSelect = false;
	        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
	        dataGridViewCellStyle3.BackColor = SystemColors.Control;
	        dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
	        dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
	        dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
	        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
	        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
	        this.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
	        this.RowTemplate.Height = 24;
	        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
	        this.ResumeLayout(false);
        }

        private void NMCPDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //Don't have to do anything which will allow datagridview to stay on editmode without throw any exception.
        }

        private void NMCPDataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            SupportCopyPaste(e);
        }

        public void SupportCopyPaste(KeyEventArgs e)
        {
            // Only Ctrl+C and Ctrl+V with no Shift or Alt do anything. The method is public so
            // other key handlers can reuse it.
            if (e.Control && !e.Shift && !e.Alt)
            {
                if (e.KeyCode == Keys.C)
                {
                    CopyClipboard();
                }

                if (e.KeyCode == Keys.V)
                {
                    PasteClipboard();
                }
            }
        }

        private void CopyClipboard()
        {
            // The formatted display text is preferred, and the raw value is used only when the
            // formatted value is null.
            if (CurrentCell != null)
                Clipboard.SetDataObject(new DataObject((CurrentCell.FormattedValue ?? CurrentCell.Value).ToString()));
        }

        private void PasteClipboard()
        {
            try
            {
                if (CurrentCell == null)
                {
                    return;
                }

                // Each clipboard line is a grid row and each tab-separated field is a column.
                // Pasting starts at the current cell and moves right within a row and down per
                // line. E.g. "1\t2\n3\t4" at column 1, row 5 fills (1,5), (2,5), (1,6) and (2,6).
                var clipboardRows = ParseClipboardRows(Clipboard.GetText());
                if (clipboardRows.Count == 0)
                {
                    return;
                }

                var failCount = 0;
                var currentRowIndex = CurrentCell.RowIndex;
                var startingColumnIndex = CurrentCell.ColumnIndex;

                foreach (var clipboardRow in clipboardRows)
                {
                    if (currentRowIndex >= RowCount)
                    {
                        break;
                    }

                    for (var columnOffset = 0; columnOffset < clipboardRow.Length; columnOffset++)
                    {
                        if (startingColumnIndex + columnOffset >= ColumnCount)
                        {
                            break;
                        }

                        var currentCell = this[startingColumnIndex + columnOffset, currentRowIndex];
                        // Read-only cells and failed conversions each count as one failure but
                        // don't stop the paste; a single message reports the total at the end.
                        if (!currentCell.ReadOnly)
                        {
                            if (!TrySetCellValue(currentCell, clipboardRow[columnOffset]))
                            {
                                failCount++;
                            }
                        }
                        else
                        {
                            failCount++;
                        }
                    }
                    currentRowIndex++;
                }

                if (failCount > 0)
                {
                    MessageBox.Show($@"{failCount} update(s) failed due to read-only column or incompatible data format");
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("The data you pasted is in the wrong format for the cell");
            }
        }

        #region Paste individual column
        public static void PasteColumnFromClipboard(DataGridView dgv)
        {
            if (dgv == null || dgv.CurrentCell == null)
            {
                return;
            }

            try
            {
                // Unlike the block paste, all fields are flattened row by row into one list and
                // written down the current column only. E.g. "a\tb\nc" at row 3 writes a, b and c
                // into rows 3, 4 and 5 of that column.
                var clipboardRows = ParseClipboardRows(Clipboard.GetText());
                if (clipboardRows.Count == 0)
                {
                    return;
                }

                var clipboardValues = new List<string>();
                foreach (var clipboardRow in clipboardRows)
                {
                    foreach (var cellValue in clipboardRow)
                    {
                        clipboardValues.Add(cellValue);
                    }
                }

                var columnIndex = dgv.CurrentCell.ColumnIndex;
                var rowIndex = dgv.CurrentCell.RowIndex;
                var failCount = 0;
                foreach (var cellValue in clipboardValues)
                {
                    // Values beyond the last row are dropped without counting as failures.
                    if (rowIndex >= dgv.RowCount)
                    {
                        break;
                    }

                    var currentCell = dgv[columnIndex, rowIndex];
                    if (!currentCell.ReadOnly)
                    {
                        if (!TrySetCellValue(currentCell, cellValue))
                        {
                            failCount++;
                        }
                    }
                    else
                    {
                        failCount++;
                    }

                    rowIndex++;
                }

                if (failCount > 0)
                {
                    MessageBox.Show($@"{failCount} update(s) failed due to read-only column or incompatible data format");
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("The data you pasted is in the wrong format for the cell");
            }
        }

        public static void AttachPasteColumnContextMenu(DataGridView dgv)
        {
            if (dgv == null)
            {
                return;
            }

            // Removing before adding keeps exactly one CellMouseDown handler even when this runs
            // again on the same grid. That handler makes a right-click move the current cell, so
            // Paste targets the clicked cell.
            dgv.CellMouseDown -= DataGridView_CellMouseDownSetCurrentCell;
            dgv.CellMouseDown += DataGridView_CellMouseDownSetCurrentCell;

            // An existing context menu is reused and gets the Paste item appended to its items;
            // otherwise a new, named menu is created for the grid.
            var contextMenu = dgv.ContextMenuStrip;
            if (contextMenu == null)
            {
                contextMenu = new ContextMenuStrip();
                contextMenu.Name = PasteColumnContextMenuName;
                dgv.ContextMenuStrip = contextMenu;
            }

            if (contextMenu.Items.ContainsKey(PasteColumnMenuItemName))
            {
                return;
            }

            var pasteColumnItem = new ToolStripMenuItem("Paste");
            pasteColumnItem.Name = PasteColumnMenuItemName;
            pasteColumnItem.Click += DataGridView_PasteColumnClick;
            contextMenu.Items.Add(pasteColumnItem);
        }

        private static List<string[]> ParseClipboardRows(string clipboardText)
        {
            // CRLF and lone CR are normalised to LF before splitting into lines, and each line is
            // split on tabs. Empty lines are dropped, so a trailing newline adds no row. Null or
            // empty text gives an empty list, which both paste paths treat as nothing to do.
            var clipboardRows = new List<string[]>();
            if (string.IsNullOrEmpty(clipboardText))
            {
                return clipboardRows;
            }

            var normalized = clipboardText.Replace("\r\n", "\n").Replace('\r', '\n');
            foreach (var row in normalized.Split(new[] { '\n' }))
            {
                if (row.Length == 0)
                {
                    continue;
                }

                clipboardRows.Add(row.Split(new[] { '\t' }));
            }

            return clipboardRows;
        }

        private static bool TrySetCellValue(DataGridViewCell cell, string value)
        {
            // Empty input clears the cell: string cells get an empty string and every other type
            // gets null. Otherwise a Quantity parse is tried first, then Convert.ChangeType in the
            // current culture, which converts to the underlying type when the target is nullable,
            // e.g. int? becomes int. Any exception gives false instead of propagating.
            if (cell == null)
            {
                return false;
            }

            var cellValueType = GetCellValueType(cell);
            if (string.IsNullOrEmpty(value))
            {
                cell.Value = cellValueType == typeof(string) ? string.Empty : null;
                return true;
            }

            try
            {
                object parsedQuantity;
                if (TryParseQuantityValue(cell, value, cellValueType, out parsedQuantity))
                {
                    cell.Value = parsedQuantity;
                    return true;
                }

                cell.Value = Convert.ChangeType(value, Nullable.GetUnderlyingType(cellValueType) ?? cellValueType, System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static Type GetCellValueType(DataGridViewCell cell)
        {
            // The type comes from the cell's ValueType first, then from the bound item's property
            // named by the column's DataPropertyName, and falls back to string when neither gives
            // one.
            if (cell.ValueType != null)
            {
                return cell.ValueType;
            }

            var dataItem = cell.OwningRow?.DataBoundItem;
            var propertyName = cell.OwningColumn?.DataPropertyName;
            if (dataItem != null && !string.IsNullOrEmpty(propertyName))
            {
                var property = dataItem.GetType().GetProperty(propertyName);
                if (property != null)
                {
                    return property.PropertyType;
                }
            }

            return typeof(string);
        }

        private static bool TryParseQuantityValue(DataGridViewCell cell, string value, Type targetType, out object parsedValue)
        {
            parsedValue = null;
            // Non-Quantity targets return false at once. Text that parses as a number after the
            // decimal separator is adjusted is joined with a unit, taken from the header brackets
            // or else from the cell or the type. E.g. header "Length [m]" with "2.5" parses "2.5
            // m".
            if (targetType == null || !typeof(Quantity).IsAssignableFrom(targetType))
            {
                return false;
            }

            double numericValue;
            var l10n = new Localization();
            var formatted = l10n.FormatDecimalSeparator(value);
            if (double.TryParse(formatted, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out numericValue))
            {
                var unitToken = GetDisplayUnitFromHeader(cell?.OwningColumn);
                if (string.IsNullOrEmpty(unitToken))
                {
                    unitToken = GetQuantityDisplayUnit(cell, targetType);
                }

                if (!string.IsNullOrEmpty(unitToken))
                {
                    try
                    {
                        parsedValue = Quantity.Parse(numericValue.ToString() + " " + unitToken, targetType, System.Globalization.CultureInfo.CurrentCulture);
                        return true;
                    }
                    catch
                    {
                        // Fall back to parsing the original text below.
                    }
                }
            }

            try
            {
                // The raw text may carry its own unit, e.g. "3 ft", so it is parsed as-is when the
                // unit-joined attempt is skipped or fails.
                parsedValue = Quantity.Parse(value, targetType, System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }
            catch
            {
            }

            // As a last resort the cell's current unit is appended to the raw text. An exception
            // from this parse reaches TrySetCellValue, which turns it into false.
            if (cell?.Value is Quantity currentQuantity)
            {
                parsedValue = Quantity.Parse(value + " " + currentQuantity.GetDisplayUnitName(), targetType, System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }

            return false;
        }

        private static string GetDisplayUnitFromHeader(DataGridViewColumn column)
        {
            if (column == null || string.IsNullOrEmpty(column.HeaderText))
            {
                return string.Empty;
            }

            // The unit is the text inside the first pair of square brackets, trimmed; e.g. "Depth
            // [ ft ]" gives "ft", and a header without brackets gives an empty string.
            var match = Regex.Match(column.HeaderText, @"\[(.*?)\]");
            if (!match.Success)
            {
                return string.Empty;
            }

            return match.Groups[1].Value.Trim();
        }

        private static string GetQuantityDisplayUnit(DataGridViewCell cell, Type targetType)
        {
            // The cell's current Quantity unit wins over the unit of a newly created instance.
            if (cell?.Value is Quantity currentQuantity)
            {
                return currentQuantity.GetDisplayUnitName();
            }

            try
            {
                // Creating an instance needs a public parameterless constructor. Any failure
                // yields an empty unit, so parsing falls back to the raw text.
                var createdQuantity = Activator.CreateInstance(targetType) as Quantity;
                return createdQuantity?.GetDisplayUnitName() ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        private static void DataGridView_CellMouseDownSetCurrentCell(object sender, DataGridViewCellMouseEventArgs e)
        {
            var dgv = sender as DataGridView;
            // Only right-clicks on a real cell move the current cell; clicks on headers, where an
            // index is -1, are ignored.
            if (dgv != null && e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                dgv.CurrentCell = dgv[e.ColumnIndex, e.RowIndex];
            }
        }

        private static void DataGridView_PasteColumnClick(object sender, EventArgs e)
        {
            // The target grid is found from the clicked item through its owning context menu to
            // the control the menu was opened on, so one static handler serves every grid.
            var menuItem = sender as ToolStripItem;
            var menu = menuItem?.Owner as ContextMenuStrip;
            var dgv = menu?.SourceControl as DataGridView;
            if (dgv != null)
            {
                PasteColumnFromClipboard(dgv);
            }
        }
        #endregion
    }
}
