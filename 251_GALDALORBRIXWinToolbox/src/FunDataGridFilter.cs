/*
 * A panel that lines up its child filter controls under the columns of a target grid and turns
 * their expressions into the row filter of the grid's bound view. Setting BaseFilter calls
 * RefreshFilter, which builds one combined expression through AddFilter and hands it to SetFilter.
 * SetFilter writes it to the DataView and refreshes the currency manager. The view is found only
 * when the grid's DataSource is a DataSet. On resize the panel copies the grid's width and left
 * edge, then repositions each filter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace GALDALOR.BRIX.Win.Toolbox
{
    public class FunDataGridFilter : Panel
    {
        private DataGrid targetGrid;

        /// <summary>
        /// Disposed together with the panel only when it is not null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Expression that starts every combined filter; column filters are ANDed after it.
        /// </summary>
        private string baseFilter = "";

        public FunDataGridFilter()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Call this function to ensure the UI is up to date.
        /// </summary>
        public void UpdateUI()
        {
            foreach (Control control in this.Controls)
            {
                FunColumnFilter columnFilter = control as FunColumnFilter;
                if (columnFilter != null) columnFilter.UpdateUI();
            }
        }

        private void InitializeComponent()
        {
            this.Name = "DataGridFilterCtrl";
            this.Resize += new System.EventHandler(DataGridFilterCtrl_Resize);
        }

        /// <summary>
        /// Null when no grid is set or its source is not a DataSet, and that null makes DataView
        /// null, so SetFilter does nothing.
        /// </summary>
        internal DataSet DataSource
        {
            get 
            {
                if (targetGrid != null)
                    return targetGrid.DataSource as DataSet;
                else
                    return null;
            }
        }

        private string DataMember
        {
            get { if (targetGrid != null) return targetGrid.DataMember; else return ""; }
        }

        /// <summary>
        /// The manager comes from this panel's own BindingContext; the result is null unless the
        /// bound list is a DataView.
        /// </summary>
        internal DataView DataView
        {
            get
            {
                if (DataSource != null)
                {
                    CurrencyManager manager = this.BindingContext[DataSource, DataMember] as CurrencyManager;
                    if (manager != null)
                    {
                        DataView view = manager.List as DataView;
                        return view;
                    }
                }
                return null;
            }
        }

        public DataGrid TargetGrid
        {
            set { targetGrid = value; }
            get { return targetGrid; }
        }

        public string BaseFilter
        {
            get { return baseFilter; }
            // Reapplies the whole filter at once, so setting this alone updates the grid.
            set
            {
                baseFilter = value;
                RefreshFilter();
            }
        }

        /// <summary>
        /// The expression is rebuilt from scratch each time, in Controls order. With base "A=1" and
        /// column filters "B=2" and "C=3", the result is "((A=1) AND (B=2)) AND (C=3)".
        /// </summary>
        internal void RefreshFilter()
        {
            string filter = baseFilter;
            foreach (Control control in this.Controls)
            {
                FunColumnFilter columnFilter = control as FunColumnFilter;
                if (columnFilter != null) AddFilter(ref filter, columnFilter);
            }
            SetFilter(filter);
        }

        /// <summary>
        /// Set the visual filter we display and which filters away the rows in the grid
        /// </summary>
        /// <param name="filter">Filter which test the data.</param>
        internal void SetFilter(string filter)
        {
            if (DataView != null)
            {
                // The manager refresh that follows makes bound controls reread the filtered list.
                DataView.RowFilter = filter;
                CurrencyManager manager = this.BindingContext[DataSource, DataMember] as CurrencyManager;
                if (manager != null) manager.Refresh();
            }
        }

        /// <summary>
        /// Add filter from columnFilterCtrl onto exsting filter
        /// </summary>
        /// <param name="filter">string to which to append data</param>
        /// <param name="columnFilterCtrl">New filter</param>
        internal void AddFilter(ref string filter, FunColumnFilter columnFilterCtrl)
        {
            // Column filters with an empty expression add nothing.
            if (columnFilterCtrl.Filter.Length > 0) AddFilter(ref filter, columnFilterCtrl.Filter);
        }

        private void DataGridFilterCtrl_Resize(object sender, System.EventArgs e)
        {
            if (targetGrid != null)
            {
                this.Width = targetGrid.Width;
                this.Left = targetGrid.Left;
                PostionAndResizeFilters();
            }
        }

        /// <summary>
        /// Runs in two passes. The first pass gives each column filter the panel's height and its
        /// column's left edge and width, and remembers the Top of the last one. The second pass
        /// moves every control tagged with a column style to that Top; if there are no column
        /// filters, that Top is 0.
        /// </summary>
        public void PostionAndResizeFilters()
        {
            int top = 0;
            foreach (Control control in this.Controls)
            {
                FunColumnFilter columnFilter = control as FunColumnFilter;
                if (columnFilter != null)
                {
                    columnFilter.Height = this.Height;
                    columnFilter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
                    columnFilter.Left = ColumnStyleLeft(columnFilter.TargetColumnStyle);
                    columnFilter.Width = columnFilter.TargetColumnStyle.Width;
                    top = columnFilter.Top;
                }
            }
            foreach (Control control in this.Controls)
            {
                if (control.Tag is DataGridColumnStyle)
                {
                    DataGridColumnStyle colStyle = control.Tag as DataGridColumnStyle;
                    control.Top = top;
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
                    control.Left = ColumnStyleLeft(colStyle);
                    control.Width = colStyle.Width;
                }
            }
        }

        /// <summary>
        /// The x offset is the row header width plus the widths of the mapped columns before the
        /// target. Headers of width 20 count as 30; with earlier widths 50, an unmapped column, and
        /// 60, the result is 30+50+60=140.
        /// </summary>
        private int ColumnStyleLeft(DataGridColumnStyle targetColumnStyle)
        {
            DataGridTableStyle tableStyle = targetColumnStyle.DataGridTableStyle;
            int left = 0;

            if (targetGrid.RowHeadersVisible)
            {
                if (targetGrid.RowHeaderWidth > 30) // if row headers normal size leave them
                    left = targetGrid.RowHeaderWidth;
                else // if row headers normal size leave them
                    left = 30;
            }
            foreach (DataGridColumnStyle colStyle in tableStyle.GridColumnStyles)
            {
                // Unmapped columns are skipped, matching the width sum in the grid's ResizeGrid.
                if (colStyle.MappingName == String.Empty)
                    // if the maxSize grid is empty ignore it
                    continue;
                if (colStyle == targetColumnStyle)
                    break;
                left += colStyle.Width;
            }
            return left;
        }

        private void AddFilter(ref string filter, string filterToAdd)
        {
            if (filterToAdd.Length > 0)
            {
                // Both sides are bracketed so an OR inside either one keeps its grouping.
                if (filter.Length > 0) filter = "(" + filter + ") AND (" + filterToAdd + ")";
                else filter = filterToAdd;
            }
        }
    }
}
