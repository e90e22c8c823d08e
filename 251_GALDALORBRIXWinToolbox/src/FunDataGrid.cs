using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ColumnStyles = Assetta.ColumnStyles;

namespace GALDALOR.BRIX.Win.Toolbox
{
    /// <summary>
    /// This class enhances DataGrid functionality in a number of ways:
    /// (a) Column autosizing
    /// (b) The ability to exert control over their headers
    /// (c) Full-row selection
    /// (d) The ability to create column filtering.
    /// There are also additional properties to control the resizing of columns on the grid
    /// in order to fit the grid precisely. For example, you can specify a single column that
    /// will expand or shrink (between user-specified bounds) in order to fill the grid.
    /// </summary>
    [Designer(typeof(FunDataGridDesigner))]
    public class FunDataGrid : DataGrid
    {
        /// <summary>
        /// Padding in pixels added to the measured header text so the sort glyph and cell margins
        /// still fit.
        /// </summary>
        private const int cExtraHeaderWidth = 30;
        /// <summary>
        /// Row header width used when row headers are visible but narrower than this; ResizeGrid
        /// and the filter panel both treat 30 as the minimum.
        /// </summary>
        private const int cExtraRowHeaderWidth = 30;
        /// <summary>
        /// Reserved for the vertical scroll bar, so filling the grid never pushes the last column
        /// under it.
        /// </summary>
        private const int cExtraScrollBarWidth = 21;
        /// <summary>
        /// Padding added to measured cell text for text, boolean-as-text, combo box and data-driven
        /// link label columns.
        /// </summary>
        private const int cExtraTextDataWidth = 7;
        /// <summary>
        /// Padding added to label columns and to link label columns that show fixed text.
        /// </summary>
        private const int cExtraLabelWidth = 11;

        /// <summary>
        /// If two clicks on the grid come in quick succession, treat them like a double-click
        /// </summary>
        private DateTime gridMouseDownTime;

        /// <summary>
        /// The FunRowHeaderClicked event is raised when the user clicks in a row header
        /// </summary>
        public event EventHandler FunRowHeaderClicked;

        /// <summary>
        /// The FunDoubleClicked event is raised when the user double-clicks the grid
        /// </summary>
        public event EventHandler FunDoubleClicked;

        /// <summary>
        /// The table style last passed to AutoSizeGrid; ResizeGrid does nothing until this is set,
        /// and the cast there means it must be a FunDataGridTableStyle.
        /// </summary>
        private FunDataGridTableStyle currentTableStyle;

#region Private fields
        /// <summary>
        /// Lower bound for any column that ResizeGrid stretches or shrinks; a column that would
        /// fall to this width or less is set to exactly this value.
        /// </summary>
        private int _defaultMinimumColumnWidth = 30;
        private bool mFullRowSelect = true;					// Highlight an entire row when the cursor is over a cell
        private bool _allowMultiSelect = false;	// Stores the multi-select option if turned on
        private int mSelectedRow = 0;				// Returns the current row number the user selected
        /// <summary>
        /// Row of the previous mouse down; a second click on the same row in a read-only column
        /// selects the whole row.
        /// </summary>
        private int intPreviousRow = -1;			// last row number
        /// <summary>
        /// True only while the constructor runs, so ResizeGrid ignores resize events raised during
        /// initialisation.
        /// </summary>
        private bool _onInitialise = false;			// Flags the control to indicate it has completed initialising
        #endregion

#region Public fields

        #region Property backing fields
        /// <summary>
        /// Exposed as a property but not read by the sizing code shown; per-style autosizing is
        /// controlled by FunDataGridTableStyle.AutosizeColumns.
        /// </summary>
        private bool mUseAutosizeColumns = true;// Grid will automatically shrink/expand to fit
        private bool mUseMaxSizeColumn = false;	// Grid will give taskTypeColumnStyle column any unused space
        /// <summary>
        /// Looked up with the GridColumnStyles string indexer in ResizeGrid, so it must match a
        /// column style's mapping name.
        /// </summary>
        private string mMaxSizeColumn = "";		// Name of column to expand or shrink
        #endregion
        #endregion

#region Public methods
        public FunDataGrid()
        {
            // This call is required by the Windows.Forms Designer.
            _onInitialise = true;
            // InitializeComponent subscribes CurrentCellChanged; setting FullRowSelect to false
            // next removes that handler again, so full-row selection starts off.
            InitializeComponent();
            FullRowSelect = false;
            AllowMultiSelect = false;
            // Seeds the double-click timer so the first click after construction can be compared
            // against it.
            gridMouseDownTime = DateTime.Now;
            _onInitialise = false;
        }
#endregion

#region Autosize routines
        /// <summary>
        /// Autosizes the numbered table style
        /// </summary>
        public void AutoSizeGrid(int tableStyle)
        {
            DataGridTableStyle tTableStyle;
            // An index past the end adds a new empty table style and sizes that one, rather than
            // throwing.
            if (tableStyle >= TableStyles.Count)
            {
                tTableStyle = new FunDataGridTableStyle();
                TableStyles.Add(tTableStyle);
            }
            else
            {
                tTableStyle = TableStyles[tableStyle];
            }
            AutoSizeGrid(tTableStyle);
        }

        /// <summary>
        /// Autosizes the named table style
        /// </summary>
        public void AutoSizeGrid(string tableStyle)
        {
            if (tableStyle != null && tableStyle.Length > 0)
                AutoSizeGrid(TableStyles[tableStyle]);
        }

        /// <summary>
        /// Autosizes the given table style to fit content.
        /// </summary>
        /// <param name="tableStyle">The target table style.</param>
        public void AutoSizeGrid(DataGridTableStyle tableStyle)
        {
            if (tableStyle != null && DataSource != null)
            {
                // The cast throws InvalidCastException for a plain DataGridTableStyle, so every
                // style sized here must be a FunDataGridTableStyle.
                currentTableStyle = (FunDataGridTableStyle)tableStyle;
                if (currentTableStyle.AutosizeColumns)
                {
                    for (int i = 0; i < currentTableStyle.GridColumnStyles.Count; i++) AutoSizeCol(tableStyle, i);
                }
                // Fills the grid width once the columns hold their content widths; the null
                // EventArgs is passed straight to the base OnResize.
                OnResize(null);
            }
        }

        /// <summary>
        /// Call base class OnResize override and grow / shrink grid as needed to fit.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeGrid();
        }

        /// <summary>
        /// Resize the table columns to fill the available space.
        /// </summary>
        public void ResizeGrid()
        {
            // Resizes during construction arrive before any table style is set.
            if (_onInitialise) return;
            if (currentTableStyle == null) return;
            // A style with an empty mapping name binds to no table, so the first style that has
            // one takes its place.
            if (currentTableStyle.MappingName == String.Empty)
            {
                // The cast in this foreach throws if any style in the collection is not a
                // FunDataGridTableStyle.
                foreach (FunDataGridTableStyle tStyle in TableStyles)
                    if (tStyle.MappingName != String.Empty)
                    {
                        currentTableStyle = tStyle;
                        break;
                    }
            }
            FunDataGridTableStyle tableStyle = currentTableStyle;
            int curWidth = 0;
            // Row headers count as at least cExtraRowHeaderWidth pixels, so a narrow header is
            // treated as 30 pixels wide.
            if (tableStyle.RowHeadersVisible)
            {
                if (RowHeaderWidth > cExtraRowHeaderWidth) // if row headers normal size leave them
                    curWidth = RowHeaderWidth;
                else // if row headers normal size leave them
                    curWidth = cExtraRowHeaderWidth;
            }
            // figure out how many columns there are
            for (int i = 0; i < tableStyle.GridColumnStyles.Count; i++)
            {
                // Columns without a mapping name show no data and take no width.
                if (tableStyle.GridColumnStyles[i].MappingName.Length == 0)
                    // if the maxSize grid is empty ignore it
                    continue;
                curWidth += (tableStyle.GridColumnStyles[i]).Width;
            }
            curWidth += cExtraScrollBarWidth;

            DataGridColumnStyle maxSizeColumnStyle = tableStyle.GridColumnStyles[MaxSizeColumn];
            // Spare width to hand out; it is negative when the columns are wider than the grid,
            // which shrinks the chosen columns.
            int diffWidth = this.Width - curWidth;
            // look for the column with tid of MaximizableColumnInTableStyle if MaximizableColumnInTableStyle is enabled
            if (UseMaxSizeColumn && MaxSizeColumn.Length != 0 && maxSizeColumnStyle != null)
            {
                // Example: column width 100, diffWidth -80 gives 20, which is not above 30, so the
                // column is set to 30 instead of 20.
                if (diffWidth + tableStyle.GridColumnStyles[MaxSizeColumn].Width > _defaultMinimumColumnWidth)
                {
                    tableStyle.GridColumnStyles[MaxSizeColumn].Width += diffWidth;
                }
                else
                {
                    tableStyle.GridColumnStyles[MaxSizeColumn].Width = _defaultMinimumColumnWidth;
                }

            }
            else if (tableStyle.UseMaxSizeColumns && tableStyle.MaxSizeColumns != null && tableStyle.MaxSizeColumns.Length > 0)
            {
                int columnCount = 0;
                for (int iColumn = 0; iColumn < tableStyle.MaxSizeColumns.Length; iColumn++)
                {
                    string colName = tableStyle.MaxSizeColumns[iColumn];
                    if (tableStyle.GridColumnStyles[colName] != null && tableStyle.GridColumnStyles[colName].MappingName.Length > 0) columnCount++;
                }
                if (columnCount > 0)
                {
                    // Integer division drops the remainder, so up to columnCount - 1 pixels stay
                    // unused; for example, 100 spare pixels across 3 columns gives 33 each.
                    int maxColDiff = diffWidth / columnCount;
                    for (int iColumn = 0; iColumn < tableStyle.MaxSizeColumns.Length; iColumn++)
                    {
                        string colName = tableStyle.MaxSizeColumns[iColumn];
                        // Columns with an empty mapping name pass this check and are resized too,
                        // although they were not counted in the divisor.
                        if (tableStyle.GridColumnStyles[colName] != null)
                        {
                            int colWidth = tableStyle.GridColumnStyles[colName].Width;
                            // set to max, unless that will cause column to be too small
                            if (maxColDiff + colWidth > _defaultMinimumColumnWidth)
                                tableStyle.GridColumnStyles[colName].Width += maxColDiff;
                            else
                                tableStyle.GridColumnStyles[colName].Width = _defaultMinimumColumnWidth;
                        }

                    }
                }
            }
            else if (tableStyle.UseMaxSizeColumns && tableStyle.MaxSizeColumns != null && tableStyle.MaxSizeColumns.Length == 0)
            {
                int columnCount = 0;
                foreach (DataGridColumnStyle cs in tableStyle.GridColumnStyles)
                    if (cs.MappingName.Length > 0) columnCount++;
                if (columnCount > 0)
                {
                    int maxColDiff = diffWidth / columnCount;
                    // Every column is resized here, including those with no mapping name that were
                    // left out of the count.
                    foreach (DataGridColumnStyle cs in tableStyle.GridColumnStyles)
                    {
                        int colWidth = cs.Width;
                        // set to max, unless that will cause column to be too small
                        if (maxColDiff + colWidth > _defaultMinimumColumnWidth)
                            cs.Width += maxColDiff;
                        else
                            cs.Width = _defaultMinimumColumnWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Given a particular header, row, and table style, size a column to it's maximum length.
        /// if Header is null, then use Column name as header name
        /// </summary>
        public void AutoSizeCol(int tableStyle, int col) { AutoSizeCol(TableStyles[tableStyle], col); }

        /// <summary>
        /// Sets one column to the wider of its header text and its widest cell content; any
        /// exception, such as a bad column index, is swallowed.
        /// </summary>
        public void AutoSizeCol(DataGridTableStyle style, int col)
        {
            if (DataSource == null) return;
            try
            {
                if (style.GridColumnStyles[col].MappingName.Length == 0)
                    // if the maxSize grid is empty ignore it
                    return;

                Graphics g = CreateGraphics();
                try
                {
                    // The 5000 pixel layout width stops the text from wrapping, so the whole
                    // string is measured on one line.
                    SizeF size = g.MeasureString(style.GridColumnStyles[col].HeaderText, style.HeaderFont, 5000, mSF);

                    int maxSize = (int)Math.Ceiling(size.Width) + cExtraHeaderWidth;
                    // The row count comes from the currency manager, so it reflects the current
                    // data member and any row filter.
                    int numRows = BindingContext[DataSource, DataMember].Count;

                    int newSize = 0;

                    if (style.GridColumnStyles[col] is ColumnStyles.BooleanColumn)
                        newSize = (int)Math.Ceiling(MeasureColumnWidth_BooleanColumn(g, col, numRows, style.GridColumnStyles[col]));
                    else if (style.GridColumnStyles[col] is ColumnStyles.ComboBoxColumn)
                        newSize = (int)Math.Ceiling(MeasureColumnWidth_ComboBox(g, col, numRows, style.GridColumnStyles[col]));
                    else if (style.GridColumnStyles[col] is ColumnStyles.LabelColumn)
                        newSize = (int)Math.Ceiling(MeasureColumnWidth_Label(g, col, numRows, style.GridColumnStyles[col]));
                    else if (style.GridColumnStyles[col] is ColumnStyles.LinkLabelColumn)
                        newSize = (int)Math.Ceiling(MeasureColumnWidth_LinkLabel(g, col, numRows, style.GridColumnStyles[col]));
                    else newSize = (int)Math.Ceiling(MeasureColumnWidth_Text(g, col, numRows, style.GridColumnStyles[col]));

                    // The header width is the lower bound, so a column is never narrower than its
                    // header.
                    if (newSize > maxSize) maxSize = newSize;
                    style.GridColumnStyles[col].Width = maxSize;
                }
                finally
                {
                    // Created with CreateGraphics, so it must be disposed here on every path.
                    if (g != null) g.Dispose();
                }
            }
            catch { }	// if the column style doesn't exist, just skip it
        }

        private float MeasureColumnWidth_BooleanColumn(Graphics g, int col, int numRows, DataGridColumnStyle columnStyle)
        {
            ColumnStyles.BooleanColumn boolColumn = (ColumnStyles.BooleanColumn)columnStyle;
            float maxValue = 0;
            if (boolColumn.UsingTextForDisplay)
            {
                SizeF stringSize = g.MeasureString(boolColumn.FalseText, this.Font, 5000, mSF);
                maxValue = stringSize.Width;
                stringSize = g.MeasureString(boolColumn.TrueText, this.Font, 5000, mSF);
                if (stringSize.Width > maxValue) maxValue = stringSize.Width;
                maxValue += cExtraTextDataWidth;
            }
            else
            {
                // Fixed width for a checkbox display, chosen regardless of the row count.
                maxValue = 32;
            }
            return maxValue;
        }

        private float MeasureColumnWidth_LinkLabel(Graphics g, int col, int numRows, DataGridColumnStyle columnStyle)
        {
            ColumnStyles.LinkLabelColumn linkLabel = (ColumnStyles.LinkLabelColumn)columnStyle;
            float maxValue;
            if (!linkLabel.UsingDataForText)
            {
                maxValue = 0;
                string text = linkLabel.Text.ToString();
                SizeF stringSize = g.MeasureString(text, this.Font, 5000, mSF);
                if (stringSize.Width > maxValue) maxValue = stringSize.Width;
                // Fixed link text is measured once, and this method does not look at the row
                // values.
                return maxValue += cExtraLabelWidth;
            }
            else
                return MeasureWidth_Text(g, col, numRows, columnStyle) + cExtraTextDataWidth;
        }

        private float MeasureColumnWidth_Text(Graphics g, int col, int numRows, DataGridColumnStyle columnStyle)
        {
            return MeasureWidth_Text(g, col, numRows, columnStyle) + cExtraTextDataWidth;
        }

        private float MeasureColumnWidth_Label(Graphics g, int col, int numRows, DataGridColumnStyle columnStyle)
        {
            return MeasureWidth_Text(g, col, numRows, columnStyle) + cExtraLabelWidth;
        }

        private float MeasureWidth_Text(Graphics g, int col, int numRows, DataGridColumnStyle columnStyle)
        {
            float maxValue = 0;
            if (numRows != 0)
            {
                for (int i = 0; i < numRows; i++)
                {
                    // Reads each cell through the grid indexer, so the value is formatted after
                    // any filter and sort, and a null cell would throw into AutoSizeCol's catch.
                    string text = this[i, col].ToString();
                    SizeF stringSize;
                    stringSize = g.MeasureString(text, this.Font, 5000, mSF);
                    if (stringSize.Width > maxValue) maxValue = stringSize.Width;
                }
            }
            return maxValue;
        }

        private float MeasureColumnWidth_ComboBox(Graphics g, int col, int numRows, DataGridColumnStyle columnStyle)
        {
            float maxValue = 0;
            try
            {
                if (numRows != 0)
                {
                    ColumnStyles.ComboBoxColumn comboCol = (ColumnStyles.ComboBoxColumn)columnStyle;
                    // Only an IList data source is measured; any other data source leaves maxValue
                    // at 0 and only the padding is returned.
                    System.Collections.IList list = comboCol.DataSource as System.Collections.IList;

                    if (list != null)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            object curObject = list[i];
                            Type curType = curObject.GetType();
                            // The display member is resolved by reflection for each item, so list
                            // items may be of different types.
                            System.Reflection.PropertyInfo display = curType.GetProperty(comboCol.DisplayMember);

                            if (display != null)
                            {
                                object val = display.GetValue(curObject, null);
                                string text = val.ToString();
                                SizeF stringSize = g.MeasureString(text, this.Font, 5000, mSF);
                                if (stringSize.Width > maxValue) maxValue = stringSize.Width;
                            }
                        }
                    }
                }
            }
            catch (Exception) { maxValue = 20; }
            return maxValue + cExtraTextDataWidth + 24; // 24 = dropdown width
        }
        #endregion

#region FullRowSelect and multiselect handling code

        // If TRUE, selecting any cell in a row will appear to highlight the
        // entire row.
        [
        RefreshProperties(RefreshProperties.Repaint),
        Category("FUN-dation"),
        DefaultValue(false),
        Description("Whether or not the whole row will be selected when the user clicks on the row.")
        ]
        public bool FullRowSelect
        {
            get { return mFullRowSelect; }
            set
            {
                mFullRowSelect = value;
                if (value)
                {
                    // Each true assignment adds another subscription, so setting true twice makes
                    // the handler run twice per cell change.
                    CurrentCellChanged += new EventHandler(FunDataGrid_CurrentCellChanged);
                }
                else
                {
                    CurrentCellChanged -= new EventHandler(FunDataGrid_CurrentCellChanged);
                }
            }
        }

        private void FunDataGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (!_allowMultiSelect)
            {
                // If the user cursors around the grid, we want to unselect rows as
                // the cursor moves
                if ((CurrentCell.RowNumber < ListManager.Count) && (mSelectedRow >= 0) && (mSelectedRow < ListManager.Count))
                    UnSelect(mSelectedRow);
            }
            if ((CurrentCell.RowNumber >= 0) && (CurrentCell.RowNumber < ListManager.Count))
            {
                Select(CurrentCell.RowNumber);
                mSelectedRow = CurrentCell.RowNumber;
            }
        }

        // Scroll the as if it were the user scrolling
        public void ScrollToRow(int row)
        {
            if (DataSource == null) return;
            try
            {
                // Passes the row number as the scroll position, as if the user had dragged the
                // scroll bar; any failure is ignored.
                GridVScrolled(this, new ScrollEventArgs(ScrollEventType.LargeIncrement, row));
            }
            catch { }
        }
        #endregion

#region Multiple row selection handling
        [
        RefreshProperties(RefreshProperties.Repaint),
        Category("FUN-dation"),
        DefaultValue(false),
        Description("Whether or not multiple rows can be selected using row header")
        ]
        public bool AllowMultiSelect
        {
            get { return _allowMultiSelect; }
            set { _allowMultiSelect = value; }
        }
        #endregion

        #region Mouse handling code
        /// <summary>
        /// Trap the mouse down. Selects the row where needed, drops down combo box cells
        /// and raises FunRowHeaderClicked when the row header was clicked.
        /// </summary>
        /// <param name="e">MouseEventArg contains necessary mouse info which we pass to the mouse down event</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hTest = HitTest(e.X, e.Y);
            try
            {
                if (hTest.Type == HitTestType.Cell && TableStyles.Count > 0)
                {
                    // Check the current column's calendar type
                    DataGridTableStyle tableStyle = TableStyles[0];
                    // Column styles are always looked up in the first table style, whichever table
                    // is showing.
                    DataGridColumnStyle colStyle = tableStyle.GridColumnStyles[hTest.Column];
                    if (!(hTest.Row == intPreviousRow && colStyle.ReadOnly))
                    {
                        if (hTest.Column == 0 && hTest.Row == 0 && (colStyle is ColumnStyles.LabelColumn))
                        {
                            base.OnMouseDown(e);
                            Select(hTest.Row);
                        }
                        else
                            base.OnMouseDown(e);
                    }
                    else
                    {
                        base.OnMouseDown(e);
                        Select(hTest.Row);
                    }
                    // Recorded after the base handler has moved the current cell, so it is the row
                    // just clicked.
                    intPreviousRow = CurrentRowIndex;

                    if (tableStyle != null)
                    {
                        if (colStyle is ColumnStyles.ComboBoxColumn)
                        {
                            ColumnStyles.ComboBoxColumn col = (ColumnStyles.ComboBoxColumn)colStyle;
                            // Get a FieldInfo that knows how to access protected and private members
                            try
                            {
                                Type colCrit = col.GetType();
                                // Reaches the column's embedded combo box through a non-public
                                // field by name; if the field is absent, the catch below ignores
                                // the failure.
                                System.Reflection.FieldInfo theComboField = colCrit.GetField("local0",
                                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                                ComboBox theCombo = (ComboBox)theComboField.GetValue(col);
                                if (!col.ReadOnly) theCombo.DroppedDown = true;
                            }
                            catch { }
                        }
                    }
                }
                else if (hTest.Type == HitTestType.RowHeader)
                {
                    base.OnMouseDown(e);
                    // Raised after base handling, so the grid's own row selection has already
                    // happened.
                    if (FunRowHeaderClicked != null) FunRowHeaderClicked(this, e);
                }
                else
                {
                    base.OnMouseDown(e);
                }
            }
            catch
            {
            }
            // Records the time for FunDataGridMouseDownHandler, which treats a child-control click
            // within the system double-click time as a double-click.
            gridMouseDownTime = DateTime.Now;
        }
        #endregion

        /// <summary>
        /// Trap the mouse up. If the row header was clicked, do it ourselves...
        /// If this doesn't occur, the calendar will not lose it's selection
        /// You can refresh it, but it doesn't smell right. The cell blanks and this fixes it
        /// </summary>
        /// <param name="e">MouseEventArg contains necessary mouse info which we pass to the mouse up event</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (DataSource == null)
            {
                base.OnMouseUp(e);
                return;
            }
            HitTestInfo hTest = HitTest(e.X, e.Y);
            try
            {
                // Special case to handle row sorting issue
                if (hTest.Type == HitTestType.ColumnHeader)
                {
                    // Get the currency manager then current DataRowView to obtain the reference to the target record
                    CurrencyManager cm = (CurrencyManager)(BindingContext[DataSource, DataMember]);
                    // Captured before the base handler sorts, so the same record can be found
                    // again at its new position.
                    DataRowView curRow = (DataRowView)cm.Current;

                    base.OnMouseUp(e);

                    if (cm != null)
                    {
                        // Retrieve a copy of the record list then use the IndexOf method to find the current record
                        System.Collections.ArrayList records = new System.Collections.ArrayList(cm.List);
                        // Gives -1 if the record is no longer in the list, and that value is then
                        // assigned to CurrentRowIndex.
                        int curIndex = records.IndexOf(curRow);

                        // If the current record was located, position the cursor manually
                        CurrentRowIndex = curIndex;
                        Select(curIndex);
                        GridVScrolled(this, new ScrollEventArgs(ScrollEventType.LargeIncrement, curIndex));
                    }
                }

                else if (hTest.Type == HitTestType.Cell)
                {
                    base.OnMouseUp(e);
                    DataGridTableStyle tableStyle = TableStyles[0];
                    if (tableStyle != null)
                    {
                        DataGridColumnStyle col = tableStyle.GridColumnStyles[hTest.Column];
                        if (col is ColumnStyles.LinkLabelColumn)
                            Select(hTest.Row);
                    }
                }
                else
                {
                    base.OnMouseUp(e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The table styles of the grid, edited at design time with a custom collection editor
        /// </summary>
        [
        Editor(typeof(FunDataGridTableStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public new GridTableStylesCollection TableStyles { get { return base.TableStyles; } }

        private static StringFormat mSF;

        static FunDataGrid()
        {
            // One shared typographic format is used for all measuring, which avoids the extra
            // padding of the default format.
            mSF = new StringFormat(StringFormat.GenericTypographic);
        }

        private void FunDataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            ResizeGrid();
            // A grid left at tab index 0 is taken out of the tab order when its data source
            // changes.
            if (this.TabIndex == 0)
            {
                this.TabStop = false;
            }

        }

        private void FunDataGrid_RowHeaderClick(object sender, EventArgs e)
        {
            if (FunRowHeaderClicked != null) FunRowHeaderClicked(sender, e);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.CurrentCellChanged += new EventHandler(FunDataGrid_CurrentCellChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.DataSourceChanged += new EventHandler(FunDataGrid_DataSourceChanged);
            this.DoubleClick += new EventHandler(FunDataGridDoubleClickHandler);
            this.ControlAdded += new ControlEventHandler(DataGrid_ControlAdded);
        }
        #region Autosize properties
        [
        RefreshProperties(RefreshProperties.Repaint),
        Category("FUN-dation"),
        DefaultValue(true),
        Description("Whether or not the grid will auto resize columns according to content.")
        ]
        public bool UseAutosizeColumns
        {
            get { return mUseAutosizeColumns; }
            set { mUseAutosizeColumns = value; }
        }

        [
        RefreshProperties(RefreshProperties.Repaint),
        Category("FUN-dation"),
        DefaultValue(false),
        Description("Whether or not the grid will give all extra width to a particular column on autosize.")
        ]
        public bool UseMaxSizeColumn
        {
            get { return mUseMaxSizeColumn; }
            set { mUseMaxSizeColumn = value; }
        }

        [
        RefreshProperties(RefreshProperties.Repaint),
        Category("FUN-dation"),
        DefaultValue(""),
        Description("Which column(s) to give all extra width.")
        ]
        public string MaxSizeColumn
        {
            get { return mMaxSizeColumn; }
            set { mMaxSizeColumn = value; }
        }
        #endregion

#region Mouse handling code
        private void FunDataGridMouseDownHandler(object sender, MouseEventArgs e)
        {
            if (!e.Button.Equals(MouseButtons.Left)) return;

            //check that there are two clicks in quick succession
            if (DateTime.Now < gridMouseDownTime.AddMilliseconds(SystemInformation.DoubleClickTime))
            {
                if (FunDoubleClicked != null) FunDoubleClicked(sender, e);
            }
        }

        private void FunDataGridDoubleClickHandler(object sender, EventArgs e)
        {
            if (FunDoubleClicked != null) FunDoubleClicked(sender, e);
        }

        private void DataGrid_ControlAdded(object sender, ControlEventArgs e)
        {
            // Each control added to the grid, such as a cell editor, also raises FunDoubleClicked.
            e.Control.MouseDown += new MouseEventHandler(FunDataGridMouseDownHandler);
            e.Control.DoubleClick += new EventHandler(FunDataGridDoubleClickHandler);
        }

        #endregion

        /// <summary>
        /// Checks if the mouse cursor is within the bounds of the passed string drawn at the cell location
        /// </summary>
        /// <param name="bounds">the bounds of the cell</param>
        /// <param name="text">string to verify against</param>
        /// <returns>true if contains false if not</returns>
        public bool CheckCursorWithinTextBounds(Rectangle bounds, string text)
        {
            bool isWithinBounds = false;
            Point mousePos = Control.MousePosition;
            Point cursorLoc = this.PointToClient(mousePos);
            Font font = this.Font;
            using (Graphics g = this.CreateGraphics())
            {
                //get size of the text
                Size stringSize = g.MeasureString(text, font).ToSize();
                Rectangle textBounds = new Rectangle(bounds.Location, stringSize);

                if (textBounds.Contains(cursorLoc)) isWithinBounds = true;
            }
            return isWithinBounds;
        }
    }
}
