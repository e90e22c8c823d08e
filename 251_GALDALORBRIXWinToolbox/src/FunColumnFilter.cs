/*
 * Fills a drop-down list with the distinct values of one column taken from the parent
 * FunDataGridFilter's data, and turns the user's pick into a row-filter expression kept in Filter.
 * After each pick it asks the parent to RefreshFilter. The control must sit directly inside a
 * FunDataGridFilter. TargetColumnStyle must be set before UpdateUI or any selection, because both
 * the column name and the filter expression can come from it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Summary description for FunColumnFilter.
	/// </summary>
	public class FunColumnFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox comboBox;
		private System.Windows.Forms.DataGridColumnStyle columnStyle;
		/// <summary>
		/// An empty string means this column adds no restriction; the parent reads it through
		/// Filter.
		/// </summary>
		private string filter = "";
		/// <summary>
		/// When true, the filter matches any value that contains the item (LIKE '*item*'); when
		/// false, it needs exact equality.
		/// </summary>
		private bool like = false;
		/// <summary>
		/// When null, values come from the table behind the parent's DataView, filtered by
		/// BaseFilter; otherwise this member is resolved through the BindingContext.
		/// </summary>
		private string dataMember = null;
		private string mappingName = null;
		/// <summary>
		/// An optional entry shown first in the list; picking it clears the filter, just like
		/// picking an empty value.
		/// </summary>
		private string firstItem = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FunColumnFilter()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox
			// 
			this.comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox.Location = new System.Drawing.Point(0, 0);
			this.comboBox.Name = "comboBox";
			this.comboBox.Size = new System.Drawing.Size(120, 20);
			this.comboBox.TabIndex = 0;
			this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// FunColumnFilter
			// 
			this.Controls.Add(this.comboBox);
			this.Size = new System.Drawing.Size(120, 24);
			this.ResumeLayout(false);

		}
		#endregion

		public void UpdateUI()
		{
			// Rebuilds the list from the table's current contents, so call it again after the
			// underlying data changes.
			comboBox.DataSource = GetFilterItems();
		}

		public DataGridColumnStyle TargetColumnStyle
		{
			get {return columnStyle;}
			set 
			{
				columnStyle = value;
				// Keeps the filter box lined up with its grid column when that column is resized.
				columnStyle.WidthChanged += new EventHandler(columnStyle_WidthChanged);
			}
		}

		public string DataMember
		{
			get {return dataMember;}
			set { dataMember = value; }
		}

		public string MappingName
		{
			get {return mappingName;}
			set { mappingName = value; }
		}

		public bool Like
		{
			get {return like;}
			set { like = value; }
		}

		public string FirstItem
		{
			get {return firstItem;}
			set { firstItem = value; }
		}

		/// <summary>
		/// This is null when the parent is anything else, and the methods below use it without a
		/// check.
		/// </summary>
		private FunDataGridFilter DataGridFilterCtrl
		{
			get 
			{
				return Parent as FunDataGridFilter;
			}
		}

		private ArrayList GetFilterItems()
		{
			string colName;
			if(mappingName != null)
				colName = mappingName;
			else
				colName = columnStyle.MappingName;

			ArrayList items = new ArrayList();
			
			if(firstItem != null)
				items.Add(firstItem);

			// Sorting puts equal values next to each other, so comparing each value with the
			// previous one drops duplicates: B, A, B, A sorts to A, A, B, B and yields A, B.
			// Because lastItem starts as "", empty values and DBNull (whose ToString is "") are
			// never added.
			DataView view = GetView();
			view.Sort = colName;

			string lastItem = "";
			foreach (DataRowView rowView in view)
			{
				DataRow row = rowView.Row;
				string curItem = row[colName].ToString();

				if (lastItem != curItem)
				{
					lastItem = curItem;
					items.Add(curItem);
				}
			}

			return items;
		}

		private DataView GetView()
		{
			DataTable table = null;

			if(dataMember == null)
				table = DataGridFilterCtrl.DataView.Table;
			else
			{
				if (DataGridFilterCtrl.DataSource != null)
				{
					CurrencyManager currMgr = this.BindingContext[DataGridFilterCtrl.DataSource, dataMember] as CurrencyManager;
					if (currMgr != null) 
					{
						DataView dataView = currMgr.List as DataView;
						table = dataView.Table;
					}
				}
			}

			if (table != null)
			{
				// The view is newly created, so setting its Sort and RowFilter leaves the grid's
				// own view unchanged.
				DataView dataView = DataGridFilterCtrl.DataView.Table.DataSet.DefaultViewManager.CreateDataView(table);

				// BaseFilter is applied only when the values come from the parent's table.
				if(dataMember == null || dataMember == String.Empty)
					dataView.RowFilter = DataGridFilterCtrl.BaseFilter;

				return dataView;
			}

			return null;
		}

		public string Filter
		{
			get{return filter;}
		}

		/// <summary>
		/// Single quotes are doubled so that the value stays one literal in the expression: O'Brien
		/// becomes Name='O''Brien', or Name LIKE '*O''Brien*' when Like is set.
		/// </summary>
		private void FilterOnItem(string item)
		{
			if (item.Length == 0 || item == FirstItem)
				filter = "";
			else 
			{
				if (like)
					filter = columnStyle.MappingName + " LIKE '*" + item.Replace("'", "''") + "*'";
				else	
					filter = columnStyle.MappingName + "='" + item.Replace("'", "''") + "'";
			}
			
			DataGridFilterCtrl.RefreshFilter();
			
		}

		private void columnStyle_WidthChanged(object sender, EventArgs e)
		{
			DataGridFilterCtrl.PostionAndResizeFilters();
		}

		private void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A null SelectedValue converts to "", which clears the filter.
			FilterOnItem(Convert.ToString(comboBox.SelectedValue));
		}

		public string SelectedFilterItem
		{
			get
			{
				// This follows the same rule as FilterOnItem, so the first item and empty values
				// count as no selection.
				if (Convert.ToString(comboBox.SelectedValue).Length == 0 || Convert.ToString(comboBox.SelectedValue) == FirstItem)
					return String.Empty;
				else
				return Convert.ToString(comboBox.SelectedValue);
			}
		}
	}
}
