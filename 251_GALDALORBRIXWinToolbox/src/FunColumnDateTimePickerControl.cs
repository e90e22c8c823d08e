using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Summary description for FunColumnDateTimePickerControl.
	/// </summary>
	public class FunColumnDateTimePickerControl : FunColumnUserControlBase
	{
		private System.ComponentModel.Container components = null;
		private FunDateTimePicker funDateTimePicker1;

		public FunColumnDateTimePickerControl()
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
				if(components != null)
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
			funDateTimePicker1 = new GALDALOR.BRIX.Win.Toolbox.FunDateTimePicker();
			this.SuspendLayout();
			// 
			// funDateTimePicker1
			// 
			this.funDateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.funDateTimePicker1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.funDateTimePicker1.FormatEx = FunDateTimePicker.dtpCustomExtensions.dtpNone;
			this.funDateTimePicker1.LinkedTo = null;
			this.funDateTimePicker1.Location = new System.Drawing.Point(0, 0);
			this.funDateTimePicker1.Name = "funDateTimePicker1";
			this.funDateTimePicker1.ReadOnly = false;
			this.funDateTimePicker1.ShowButtons = true;
			this.funDateTimePicker1.Size = new System.Drawing.Size(150, 20);
			this.funDateTimePicker1.TabIndex = 0;
			this.funDateTimePicker1.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.funDateTimePicker1.CloseUp += new System.EventHandler(this.funDateTimePicker1_CloseUp);
			this.funDateTimePicker1.ValueChanged += new System.EventHandler(this.funDateTimePicker1_ValueChanged);
			// 
			// FunColumnDateTimePickerControl
			// 
			this.Controls.Add(this.funDateTimePicker1);
			this.Name = "FunColumnDateTimePickerControl";
			this.ResumeLayout(false);

		}
		#endregion
        

		/// <summary>
		/// This method is called to update the GUI component with the data in the given
		/// DataRow.  Implmeneted by concrete classes.
		/// </summary>
		/// <param name="editRow"></param>
		/// <param name="mappingName"></param>
		public override void UpdateGUIForEditing(System.Data.DataRow editRow, string mappingName)
		{
			object dateObj = editRow[mappingName];

			// A null or DBNull cell opens the picker at the current time, so the editor never
			// starts out empty.
			if (dateObj == null || dateObj == DBNull.Value) 
			{
				funDateTimePicker1.Value = System.DateTime.Now;
			}
			else if (dateObj is System.DateTime)
			{
				// Values of any other type are ignored and the picker keeps whatever value it
				// already showed.
				funDateTimePicker1.Value = (System.DateTime) dateObj;
			}	
		}


		/// <summary>
		/// This is the height of the column GUI component.  
		/// </summary>
		public override int PreferredHeight
		{
			get
			{
				// Fixed height matching the picker's designer height of 20.
				return 20;
			}
		}

		/// <summary>
		/// This is the width of the column GUI component.  
		/// </summary>
		public override int PreferredWidth
		{
			get
			{
				return funDateTimePicker1.Width;
			}
		}

		/// <summary>
		/// This method retrieves the value of the column and stores in the given DataRow
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public override void CommitChanges(System.Data.DataRow row, string mappingName)
		{
			DateTime dt = funDateTimePicker1.Value;
			// Always stores a DateTime; this editor never writes DBNull back to the row.
			row[mappingName] = dt;
		}
	
		/// <summary>
		/// Returns the value from the given row and column as a string for a summary table.  
		/// May not be used, if this column/row combination is to be ignored.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public override string ValueToString(System.Data.DataRow row, string mappingName)
		{
			string result = "";
			
			object value = row[mappingName];

			if (value is System.DateTime) 
			{
				// Gives the date part only in the current culture's short format, even though the
				// picker also edits the time; anything that is not a DateTime becomes an empty
				// string.
				result = ((System.DateTime) value).ToShortDateString();
			}

			return result;
		}

		/// <summary>
		/// The value-changed and close-up handlers both raise ColumnValueChanged, so a single pick
		/// can notify subscribers twice.
		/// </summary>
		private void funDateTimePicker1_ValueChanged(object sender, System.EventArgs e)
		{
			OnColumnValueChanged(new ColumnValueEventArgs(funDateTimePicker1.Value));        
		}

		private void funDateTimePicker1_CloseUp(object sender, System.EventArgs e)
		{
			OnColumnValueChanged(new ColumnValueEventArgs(funDateTimePicker1.Value));        
		}

	}
}
