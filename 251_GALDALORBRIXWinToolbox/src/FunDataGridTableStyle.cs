/*
 * Extends the Windows Forms grid table style with per-cell tooltips and autosizing when the data
 * source changes. When the style is attached to a grid, it hooks the grid's DataSourceChanged
 * event, and also MouseMove if tooltips are on. On mouse movement it hit-tests the cell under the
 * pointer and fills one shared ToolTip, either from a per-column callback or from the cell's value
 * for certain column style types. Callbacks live in a map keyed by column style object, which the
 * column collection's CollectionChanged event keeps in step. When the data source changes and
 * AutosizeColumns is set, a FunDataGrid host is asked to autosize using this style's MappingName.
 */
using System;  
using System.Collections;  
using System.ComponentModel;  
using System.Windows.Forms;  
using System.Drawing.Design;  
using System.Drawing;  

namespace GALDALOR.BRIX.Win.Toolbox
{ 
	[Designer(typeof(FunDataGridTableStyleDesigner))] 
	public class FunDataGridTableStyle : DataGridTableStyle 
	{ 
		/// <summary>
		/// Owns the ToolTip, which registers itself in this container when it is created.
		/// </summary>
		private System.ComponentModel.IContainer components; 
        private ToolTip mToolTip;
        private string[] mMaxSizeColumns = null;
        private bool mUseToolTip = true;
        /// <summary>
        /// Maps each DataGridColumnStyle object to its CellToolTipHandler; stays null until the
        /// first SetToolTipCallback call.
        /// </summary>
        private Hashtable mToolTipCallbacks = null;
        /// <summary>
        /// Last cell the pointer was over; both start at -1, so the first cell hit always counts as
        /// new.
        /// </summary>
        private int mHitRow = -1;
        private int mHitCol = -1;
        /// <summary>
        /// Backing field for AutosizeColumns.
        /// </summary>
        public bool mAutosizeColumns = true;

        private bool mUseMaxSizeColumns = false;

		public FunDataGridTableStyle() : base() 
		{                         
			InitializeComponent();
		}

        public FunDataGridTableStyle(bool isDefaultTableStyle) : base(isDefaultTableStyle)
        {
            InitializeComponent();
        }

		public FunDataGridTableStyle(CurrencyManager listManager) : base(listManager)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hides the base property only to attach a custom collection editor for the designer; it
		/// returns the base collection itself.
		/// </summary>
		[Editor(typeof(FunColumnStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public new GridColumnStylesCollection GridColumnStyles {get {return base.GridColumnStyles;}}

		/// <summary>
		/// Delegates unchanged to the base column factory.
		/// </summary>
		protected override DataGridColumnStyle CreateGridColumn(PropertyDescriptor prop, bool isDefault)
		{
			return base.CreateGridColumn (prop, isDefault);
		}

		/// <summary>
		/// Delays are in milliseconds: a tip appears after half a second, stays up to fifty
		/// seconds, and moving to another tip reshows it after 100 ms.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			mToolTip = new ToolTip(components);
		    mToolTip.AutoPopDelay = 50000;
		    mToolTip.InitialDelay = 500;
		    mToolTip.ReshowDelay = 100;
		}

        [DefaultValue(true)]
        [Category("FUN-dation")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Whether or not the grid (when showing this tablestyle) will display ToolTips.")]
        public bool UseToolTip
        {
            get{return(mUseToolTip);}
            // Handlers move only when the value actually changes and a grid is attached; with no
            // grid only the flag is stored, and the DataGrid setter wires MouseMove later.
            set
            {
                //connect/disconnect event on grid being displayed by this TableStyle
                if(mUseToolTip != value && DataGrid != null)
                {
                    if(value)
                        DataGrid.MouseMove += new MouseEventHandler(this.Tooltip_MouseMove);
                    else
                        DataGrid.MouseMove -= new MouseEventHandler(this.Tooltip_MouseMove);
                }
                mUseToolTip = value;
            }
        }
        public override DataGrid DataGrid
        {
            get {return(base.DataGrid);}
            // Moves both event handlers from the old grid to the new one, and the MouseMove hook
            // follows UseToolTip at this moment. A null value detaches the handlers from the
            // current grid but leaves base.DataGrid pointing at it.
            set
            {
                if(UseToolTip)
                {
                    if(base.DataGrid != null)
                        base.DataGrid.MouseMove -= new MouseEventHandler(this.Tooltip_MouseMove);
                    if(value != null)
                        value.MouseMove += new MouseEventHandler(this.Tooltip_MouseMove);
                }
                if (base.DataGrid != null)
                    base.DataGrid.DataSourceChanged -= new EventHandler(FunDataGrid_DataSourceChanged);


                if (value != null)
                    value.DataSourceChanged += new EventHandler(FunDataGrid_DataSourceChanged);


                if (value != null)
                    base.DataGrid = value;
            }
        }

        /// <summary>
        /// Looks up by position: an index not below the column count gives null, as does a missing
        /// callback map or a column without a callback.
        /// </summary>
        public CellToolTipHandler GetToolTipCallback(int column)
        {
            if(mToolTipCallbacks != null && GridColumnStyles.Count > column)
                return((CellToolTipHandler)mToolTipCallbacks[GridColumnStyles[column]]);
            else
                return(null);
        }
        /// <summary>
        /// Resolves the column style to its index and reuses the index overload.
        /// </summary>
        public CellToolTipHandler GetToolTipCallback(DataGridColumnStyle column)
        {
            return(GetToolTipCallback(GridColumnStyles.IndexOf(column)));
        }
        public void SetToolTipCallback(int column, CellToolTipHandler callback)
        {
            SetToolTipCallback(GridColumnStyles[column], callback);
        }
        /// <summary>
        /// The first call creates the map and subscribes to column collection changes so entries
        /// follow removed or replaced columns. Hashtable.Add throws if the column already has a
        /// callback.
        /// </summary>
        public void SetToolTipCallback(DataGridColumnStyle column, CellToolTipHandler callback)
        {
            if (mToolTipCallbacks == null)
            {
                mToolTipCallbacks = new Hashtable(GridColumnStyles.Count);
                GridColumnStyles.CollectionChanged += new CollectionChangeEventHandler(GridCollection_Changed);
            }
            mToolTipCallbacks.Add(column, callback);
        }
        // if you add or remove a column, we have to reset our map from columns to tooltip callbacks
        private void GridCollection_Changed(object sender, CollectionChangeEventArgs e)
        {
            // Add needs no work because a new column has no callback. Remove drops that column's
            // entry. Any other action, a refresh, rebuilds the map and keeps callbacks only for
            // columns still in the collection.
            switch(e.Action)
            {
                case CollectionChangeAction.Add:
                    break;
                case CollectionChangeAction.Remove:
                    mToolTipCallbacks.Remove(e.Element);
                    break;
                default: // refresh from a different collection
                    Hashtable oldMap = mToolTipCallbacks;
                    mToolTipCallbacks = new Hashtable(GridColumnStyles.Count);
                    foreach(DataGridColumnStyle column in GridColumnStyles)
                        if(oldMap.ContainsKey(column))
                            mToolTipCallbacks.Add(column, oldMap[column]);
                    break;
            }
        }

        /// <summary>
        /// Acts only when the pointer enters a cell different from the last one. The tooltip is
        /// switched off before its text changes and back on afterwards. The text comes from the
        /// column's callback given the row, else from the cell value for the listed column style
        /// types, else an empty string. Any exception leaves the tooltip inactive. The stored cell
        /// is not reset when the pointer leaves the cells, so coming back to the same cell does not
        /// recompute the text.
        /// </summary>
        private void Tooltip_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {   	
			    DataGrid.HitTestInfo hit = DataGrid.HitTest(new Point(e.X, e.Y));
                DataGridColumnStyle dgcs = null;

			    if (hit.Type == DataGrid.HitTestType.Cell && !(hit.Row == mHitRow && hit.Column == mHitCol))
			    {
				    mHitRow = hit.Row;
				    mHitCol = hit.Column;

				    if (mToolTip.Active) {
					    mToolTip.Active = false;
				    }
				    if (mToolTipCallbacks != null && GetToolTipCallback(mHitCol)!= null)
                    {
                        mToolTip.SetToolTip(DataGrid, GetToolTipCallback(mHitCol)(mHitRow));
                    }
                    else
                    {
                        dgcs = null;
                        // Guards against a hit column beyond the styled columns; dgcs then stays
                        // null and matches none of the types below.
                        if (GridColumnStyles.Count > mHitCol)
                        {
                          dgcs = GridColumnStyles[mHitCol];
                        }
                        if (dgcs is Assetta.ColumnStyles.LabelColumn || dgcs is Assetta.ColumnStyles.DateTimePickerColumn
                            || dgcs is Assetta.ColumnStyles.LinkLabelColumn || dgcs is Assetta.ColumnStyles.DomainUpDownColumn
                            || dgcs is Assetta.ColumnStyles.FormattedTextBoxColumn || dgcs is Assetta.ColumnStyles.NumericUpDownColumn
                            || dgcs is Assetta.ColumnStyles.TextBoxColumn
                            )
                        {
                            mToolTip.SetToolTip(DataGrid, DataGrid[mHitRow, mHitCol].ToString());
                        }
                        else
                        {
                            mToolTip.SetToolTip(DataGrid, "");
                        }
                    }
				    mToolTip.Active = true;
			    }
            }
            catch(Exception)
            {
                mToolTip.Active = false;
            }
        }

        /// <summary>
        /// Makes the hovered cell current as the pointer moves, for the listed column style types.
        /// The row is checked against the count of the grid's CurrencyManager, so a row index at or
        /// past the bound list's count leaves the current cell alone. Any exception is swallowed.
        /// </summary>
        private void OneClick_MouseMove(object sender, MouseEventArgs e)
        {   	
            DataGrid.HitTestInfo hit = DataGrid.HitTest(e.X, e.Y);
            DataGridColumnStyle dgcs = null;
            CurrencyManager position = null;

            if (hit.Type == DataGrid.HitTestType.Cell)
            {
                try
                {
                    if (GridColumnStyles.Count > hit.Column)
                    {
                        dgcs = GridColumnStyles[hit.Column]; 
                        if (dgcs is Assetta.ColumnStyles.ComboBoxColumn || dgcs is Assetta.ColumnStyles.BooleanColumn
                           || dgcs is Assetta.ColumnStyles.DateTimePickerColumn || dgcs is Assetta.ColumnStyles.LinkLabelColumn
                           || dgcs is Assetta.ColumnStyles.DomainUpDownColumn || dgcs is Assetta.ColumnStyles.FormattedTextBoxColumn
                           || dgcs is Assetta.ColumnStyles.NumericUpDownColumn || dgcs is Assetta.ColumnStyles.PasswordColumn
                           || dgcs is Assetta.ColumnStyles.TextBoxColumn || dgcs is DataGridBoolColumn)
                        {
                            position = (CurrencyManager)DataGrid.BindingContext[DataGrid.DataSource, DataGrid.DataMember];
                            
                            if (hit.Row < position.Count)
                            {
                                DataGrid.CurrentCell = new DataGridCell(hit.Row, hit.Column);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }
		/// <summary>
		/// Read by FunDataGrid_DataSourceChanged to decide whether to autosize.
		/// </summary>
		[DefaultValue(true)]
		[Category("FUN-dation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Whether or not the grid will autosize the width of the columns after the data has been loaded.")]
		public bool AutosizeColumns {get {return mAutosizeColumns;} set {mAutosizeColumns = value;}}


		[Category("FUN-dation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[Description("Whether or not the grid will give all extra width to a particular set of columns on autosize.")]
		public bool UseMaxSizeColumns {get {return mUseMaxSizeColumns;} set {mUseMaxSizeColumns = value;}}


		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Which column(s) to give all extra width.")]
		[DefaultValue("")]
		[Category("FUN-dation")]
		public string[] MaxSizeColumns {get {return mMaxSizeColumns;} set {mMaxSizeColumns = value;}}

		/// <summary>
		/// Only a FunDataGrid host is autosized; it receives this style's MappingName.
		/// </summary>
		private void FunDataGrid_DataSourceChanged(object sender, EventArgs e)
		{
			FunDataGrid funDataGrid = DataGrid as FunDataGrid;
			if (funDataGrid != null && AutosizeColumns)
			{
					funDataGrid.AutoSizeGrid(MappingName);
			}
		}
    }
}
