using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Summary description for FunColumnEnumControl.
	/// </summary>
	public class FunColumnEnumControl : FunColumnUserControlBase
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set through EnumType; ValueToString and the combo box list both depend on it.
		/// </summary>
		private Type enumType;
		private System.Windows.Forms.ComboBox comboBox1;

		public FunColumnEnumControl()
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
			comboBox1 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(0, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(150, 21);
			this.comboBox1.TabIndex = 0;
			// 
			// FunColumnEnumControl
			// 
			this.Controls.Add(this.comboBox1);
			this.Name = "FunColumnEnumControl";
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
			object curVal = editRow[mappingName];

			// Only Int32 cells are shown; for any other value the previous selection stays.
			if (curVal is Int32)
			{
				comboBox1.SelectedValue = (int)curVal;
				// The drop-down list is widened to fit its longest entry every time a row is
				// loaded.
				comboBox1.DropDownWidth = CalculateDropDownWidth((ArrayList)comboBox1.DataSource);
			}
		}


		/// <summary>
		/// This is the height of the column GUI component.  
		/// </summary>
		public override int PreferredHeight
		{
			get
			{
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
				return comboBox1.Width;
			}
		}

		/// <summary>
		/// This method retrieves the value of the column and stores in the given DataRow
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public override void CommitChanges(System.Data.DataRow row, string mappingName)
		{
			// The unboxing cast needs SelectedValue to hold a boxed int; a null value or any other
			// type throws here.
			int val = (int)comboBox1.SelectedValue;
			row[mappingName] = val;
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

			if (value is System.Int32) 
			{
				// The stored int is turned back into its enum member name, then split into
				// readable words for display.
				result = Enum.GetName(this.enumType, value);
				result = FoundationCommon.ExpandConcatenatedString(result);
			}

			return result;
		}

		/// <summary>
		/// Gets or sets the enum that is represented in this combo box.
		/// </summary>
		public Type EnumType
		{
			set 
			{
				// Must be set before the control is used: it fills the list, sets Key and
				// DisplayValue as value and display members, and hooks the selection event.
				enumType = value;
				comboBox1.DataSource = GALDALOR.BRIX.Win.Toolbox.KeyDisplayValueItem.CreateFromEnum(enumType,false);
				comboBox1.ValueMember = "Key";
				comboBox1.DisplayMember = "DisplayValue";
				// Each assignment adds the handler again, so setting EnumType twice raises the
				// event twice for each change.
				comboBox1.SelectedIndexChanged +=new EventHandler(comboBox1_SelectedIndexChanged);
			}

			get { return enumType; }
		}

		// calculates the width of a combobox when it drops down
		// by looking for the longest string to be displayed in the list of given values
		// we add 4 pixels to each result beacuse it showed to short list box
		// originally
		private int CalculateDropDownWidth(System.Collections.ArrayList values)
		{
			int dropWidth=0;
			int string_width;
			string temp_string;
			
			// Expects every item in the list to be a KeyDisplayValueItem; any other item type
			// makes the cast throw.
			foreach(GALDALOR.BRIX.Win.Toolbox.KeyDisplayValueItem it in values)
			{
				// calculates the width of the given textstring
				temp_string = it.DisplayValue;
				using (Graphics g = comboBox1.CreateGraphics())
				{
					// Text widths of 60 and 85 pixels give 64 and 89; the widest one, 89, is
					// chosen if it is wider than the combo box.
					string_width = (int)g.MeasureString(temp_string,comboBox1.Font).Width + 4; // returns a size struct
				}
				if(string_width>dropWidth)
					dropWidth = string_width;
			}
			
			// do not return a width which is smaller than the combo box
			if(dropWidth<=comboBox1.Width)
				return comboBox1.Width;
			else
				return dropWidth;

		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnColumnValueChanged(new ColumnValueEventArgs(comboBox1.SelectedItem));        
		}
	}
}
