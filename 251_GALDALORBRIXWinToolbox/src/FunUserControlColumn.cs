/*
 * Hosts a single FunColumnUserControlBase in a DataGrid column: the grid calls Edit to lay that
 * one control over the current cell, while Paint draws every other cell as text obtained from the
 * control's ValueToString. Rows reach the control either as the DataRow or, when
 * SendRowOIDToUserControl is set, as the Guid in the row's C_OID column. The control reports edits
 * through ColumnValueChanged, which stores the new value and marks the column as editing. Commit
 * then calls CommitChanges and raises ValueChanged only if the new value's text differs from the
 * value before the commit. ColumnUserControl must be assigned before the column joins a grid,
 * because SetDataGridInColumn does nothing while it is null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;


namespace GALDALOR.BRIX.Win.Toolbox
{
    public delegate string CellToolTipHandler( int row );

    public delegate void ColumnValueEventHandler( object sender, ColumnValueEventArgs e );

	/// <summary>
	/// Data grid column that displays and edits its values with a user control.
	/// </summary>
	public class FunUserControlColumn : System.Windows.Forms.DataGridColumnStyle
	{
        /// <summary>
        /// The user control used to display and edit the cell value.
        /// </summary>
        private FunColumnUserControlBase columnUserControl = null;
        /// <summary>
        /// Last value reported by the user control during the current edit; Edit resets it to null
        /// and Commit compares it against the text from before the commit.
        /// </summary>
        private object _newValue;
        /// <summary>
        /// Set only when the user control reports a change, so Commit skips CommitChanges for a
        /// cell that was shown but not changed.
        /// </summary>
        bool isEditing;

        /// <summary>
        /// If this flag is true the grid cell where the user control is currently displayed
        /// will also display a textbox about the size of a user control.
        /// That textbox is only used to paint. Every mouse action will be handled by the 
        /// user control itselfe.
        /// </summary>
        private bool _showTextBoxWhenEditable = false;
        /// <summary>
        /// If true the row's oid is sent to ValueToString, CommitChanges and UpdateGUIForEditing.
        /// Otherwise these methods are called with the data row as argument.
        /// </summary>
        private bool _sendRowOIDToUserControl = false;


        public FunUserControlColumn( PropertyDescriptor prop ) : base( prop )
		{
		}

		public FunUserControlColumn( )
			: base( null )
		{			
		}

		#region overrides
        protected override void Abort(int rowNum)
        {
            // Hides the control by collapsing its bounds and detaches the change handler,
            // committing nothing.
            this.isEditing = false;
            this.columnUserControl.Bounds = Rectangle.Empty;
            this.columnUserControl.ColumnValueChanged -= new ColumnValueEventHandler(columnUserControl_ColumnValueChanged);
            this.Invalidate();
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // The control is hidden and unsubscribed before the editing check, so it leaves the
            // cell even when nothing changed.
            this.columnUserControl.Bounds = Rectangle.Empty;
            this.columnUserControl.ColumnValueChanged -= new ColumnValueEventHandler(columnUserControl_ColumnValueChanged);

            if (!this.isEditing)
                return true;

            this.isEditing = false;
            try
            {
                DataRowView drv = dataSource.Current as DataRowView;
                DataRow dr = dataSource.Current as DataRow;
                if (drv != null)
                    dr = drv.Row;

                // oldValue is read before CommitChanges runs, so it holds the cell's text as it
                // was before this edit.
                string oldValue;
                if (_sendRowOIDToUserControl)
                {
                    // This path needs the row to have a C_OID column holding a Guid; if it does
                    // not, the cast throws and the catch below aborts the edit.
                    oldValue = columnUserControl.ValueToString((Guid)(dr["C_OID"]), MappingName);
                    columnUserControl.CommitChanges((Guid)(dr["C_OID"]), MappingName);
                }
                else
                {
                    oldValue = columnUserControl.ValueToString(dr, MappingName);
                    columnUserControl.CommitChanges(dr, MappingName);
                }
                // Worked cases: a new value of 5 with old text "5" raises nothing, because
                // 5.ToString() equals "5"; a null new value with old text "" raises nothing; a
                // null new value with old text "abc" raises ValueChanged carrying null.
                if ((_newValue == null && oldValue != string.Empty) || (_newValue != null && _newValue.ToString() != oldValue))
                    OnValueChanged(new ColumnValueEventArgs(this._newValue));
            }
            catch (Exception)
            {
                // Any exception, including one from a null row or a failed CommitChanges, aborts
                // the edit and reports the failed commit to the grid by returning false.
                Abort(rowNum);
                return false;
            }

            this.Invalidate();
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            DataRowView drv = source.Current as DataRowView;
            DataRow dr = source.Current as DataRow;
            if (drv != null)
                dr = drv.Row;
            if (dr != null)
            {
                // isEditable holds the grid's ReadOnly flag; when it or the column's ReadOnly is
                // true, the control stays hidden and the cell shows only the text Paint draws.
                bool isEditable = DataGridTableStyle.DataGrid.ReadOnly;
                if ( ReadOnly || isEditable )
                {
                    columnUserControl.Visible = false;
                }
                else if (cellIsVisible && columnUserControl.CanEdit( dr, MappingName ) )
                {
                    // The control is inset 2 pixels on every side: a cell at (10, 40) sized 100 by
                    // 20 gives the control (12, 42) sized 96 by 16, the same box Paint draws when
                    // ShowTextBoxWhenEditable is set.
                    columnUserControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4);
                    if (_sendRowOIDToUserControl)
                        columnUserControl.UpdateGUIForEditing((Guid)(dr["C_OID"]), MappingName);
                    else
                        columnUserControl.UpdateGUIForEditing(dr, MappingName);
                    columnUserControl.Visible = true;
                    // Subscribed only when the control is shown; Commit and Abort remove this
                    // subscription again.
                    columnUserControl.ColumnValueChanged += new ColumnValueEventHandler(columnUserControl_ColumnValueChanged);
                    this._newValue = null;
                }
                else
                {
                    // A cell that is not visible, or a row the control cannot edit, still updates
                    // the control's GUI for that row, but the control stays hidden.
                    if (_sendRowOIDToUserControl)
                        columnUserControl.UpdateGUIForEditing((Guid)(dr["C_OID"]), MappingName);
                    else
                        columnUserControl.UpdateGUIForEditing(dr, MappingName);
                    columnUserControl.Visible = false;
                }
                if (columnUserControl.Visible)
                    this.DataGridTableStyle.DataGrid.Invalidate(bounds);
            }
        }

        /// <summary>
        /// All size queries return the user control's preferred sizes whatever the cell value, so
        /// row height follows the hosted control.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return this.columnUserControl.PreferredHeight;
        }

        protected override Size GetPreferredSize(System.Drawing.Graphics g, object value)
        {
            return new Size(this.columnUserControl.PreferredWidth, this.columnUserControl.PreferredHeight);
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object value)
        {
            return this.columnUserControl.PreferredHeight;
        }

        protected override void Paint(System.Drawing.Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            // The shorter overloads forward to the full Paint with a red background brush, a blue
            // text brush and no right alignment.
            this.Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(System.Drawing.Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            this.Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
        {
            bool readonlyEditMode = DataGridTableStyle.DataGrid.ReadOnly;
            g.FillRectangle(backBrush, bounds);

            // Only a DataView source is painted; for any other list the cell keeps just its filled
            // background.
            DataView dv = source.List as DataView;
            if (dv == null) return;
            DataRowView drv = dv[rowNum];
            DataRow dr = drv.Row;

            string oldValue = string.Empty;
            if (_sendRowOIDToUserControl)
                oldValue = columnUserControl.ValueToString((Guid)dr["C_OID"], MappingName);
            else
                oldValue = columnUserControl.ValueToString(dr, MappingName);

            // Custom painting
            Rectangle paintRectangle = bounds;
            // In a read-only grid every cell shows its text, in grey when DisabledWhenReadOnly is
            // set. In an editable grid only cells the control can edit show text, and all other
            // cells show just the background.
            if (readonlyEditMode)
            {
                Brush localBrush;
                if (_disabledWhenReadOnly)
                    localBrush = new SolidBrush(FunGuiStandard.OurGreyColor);
                else
                    localBrush = foreBrush;
                g.DrawString(oldValue, DataGridTableStyle.DataGrid.Font, localBrush, paintRectangle.X + 1, paintRectangle.Y + 3);
            }
            else if ( columnUserControl.CanEdit( dr, MappingName ) )
            {
                if ( _showTextBoxWhenEditable )
                {
                    // Uses the same 2 pixel inset as Edit, so the painted box sits where the
                    // hosted control appears.
                    paintRectangle.Offset(2, 2);
                    paintRectangle.Height -= 4;
                    paintRectangle.Width -= 4;

                    if (ReadOnly)
                    {
                        g.DrawString(oldValue, DataGridTableStyle.DataGrid.Font, foreBrush, paintRectangle.X + 1, paintRectangle.Y + 3);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.White, paintRectangle);
                        ControlPaint.DrawBorder3D(g, paintRectangle, Border3DStyle.Sunken);

                        g.DrawString(oldValue, DataGridTableStyle.DataGrid.Font, Brushes.Black, paintRectangle.X + 1, paintRectangle.Y + 3);
                    }
                }
                else
                {
                    g.DrawString(oldValue, DataGridTableStyle.DataGrid.Font, foreBrush, paintRectangle.X + 1, paintRectangle.Y + 3);
                }
            }
        }

        protected override void  SetDataGridInColumn(DataGrid value)
        {
            // With no user control set, neither the base call nor any reparenting happens.
            // Otherwise the control moves from its current parent into the new grid's Controls, or
            // is only removed when the column leaves its grid (value null).
            if (this.columnUserControl != null)
            {
                base.SetDataGridInColumn(value);
                if (this.columnUserControl.Parent != null)
                {
                    this.columnUserControl.Parent.Controls.Remove(this.columnUserControl);
                }
                if (value != null)
                {
                    value.Controls.Add(this.columnUserControl);
                }
            }
        }
		#endregion

		#region properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FunColumnUserControlBase ColumnUserControl
        {
            get { return this.columnUserControl; }
            set 
            {
                this.columnUserControl = value;
                // Set the PersonalizeUserControl to invisible, otherwise it will be painted on
                // coordinates 0/0 in the upper left corner of the WinForm.
                if ( value != null ) this.columnUserControl.Visible = false;
            }
        }

        public bool ShowTextBoxWhenEditable
        {
            get { return _showTextBoxWhenEditable; }
            set { _showTextBoxWhenEditable = value; }
        }

        public bool SendRowOIDToUserControl
        {
            get { return _sendRowOIDToUserControl; }
            set { _sendRowOIDToUserControl = value; }
        }

        private bool _disabledWhenReadOnly = false;
        public bool DisabledWhenReadOnly
        {
            get { return _disabledWhenReadOnly; }
            set { _disabledWhenReadOnly = value; }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised from Commit with the user control's last reported value when that value's text
        /// differs from the text before the commit.
        /// </summary>
        public event ColumnValueEventHandler ValueChanged;
        private void columnUserControl_ColumnValueChanged(object sender, ColumnValueEventArgs e)
        {
            // ColumnStartedEditing tells the grid that this cell is being edited, so the grid
            // later calls Commit or Abort for it.
            this.isEditing = true;
            this._newValue = e.ColumnValue;
            this.ColumnStartedEditing(this.columnUserControl);
        }
        private void OnValueChanged(ColumnValueEventArgs e)
        {
            if (this.ValueChanged != null)
                ValueChanged(this, e);
        }

        #endregion
    }
}
