using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Summary description for FunColumnUserControlBase.
	/// </summary>
	public class FunColumnUserControlBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds designer-created components; it stays null unless the designer adds some, so
		/// Dispose checks for null before disposing it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FunColumnUserControlBase()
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
			// Always reached, so the base control releases its own resources whether disposing is
			// true or false.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "FunColumnUserControlBase";
			this.Size = new System.Drawing.Size(150, 24);
		}
		#endregion

		/// <summary>
		/// This is the default method for getting the height of a column GUI component.  
		/// </summary>
		public virtual int PreferredHeight
		{
			get
			{
				// There is no usable default, so every concrete column control has to override
				// this property before a grid can size it.
				throw new NotImplementedException("Cannot invoke base class method");
			}
		}

		/// <summary>
		/// This is the default method for getting the width of a column GUI component.  
		/// </summary>
		public virtual int PreferredWidth
		{
			get
			{
				throw new NotImplementedException("Cannot invoke base class method");
			}
		}

		/// <summary>
		/// This method determines whether the data from the given DataRow can be editated 
		/// with this control based on the column it represents.
		/// </summary>
		/// <returns>A boolean indicating whether the DataRow is editable </returns>
		public virtual bool CanEdit(System.Data.DataRow editRow, string mappingName)
		{
			// By default every row can be edited; subclasses override this to refuse particular
			// rows or columns.
			return true;
		}
		/// <summary>
		/// This method determines whether the data from the given DataRow can be editated 
		/// with this control based on the column it represents.
		/// </summary>
		/// <returns>A boolean indicating whether the DataRow is editable </returns>
		public virtual bool CanEdit(Guid editRowOID, string mappingName)
		{
			return true;
		}



		/// <summary>
		/// This method is called to update the GUI component with the data in the given
		/// DataRow.  Implmeneted by concrete classes.
		/// </summary>
		/// <param name="editRow"></param>
		/// <param name="mappingName"></param>
		public virtual void UpdateGUIForEditing(System.Data.DataRow editRow, string mappingName)
		{
			// Concrete controls override only the overloads they support; calling one that is not
			// overridden throws instead of silently doing nothing.
			throw new NotImplementedException("Cannot invoke base class method");        
		}

		/// <summary>
		/// This method is called to update the GUI component with the data in the given
		/// DataRow.  Implmeneted by concrete classes.
		/// </summary>
		/// <param name="editRow"></param>
		/// <param name="mappingName"></param>
		public virtual void UpdateGUIForEditing(Guid editRowOID, string mappingName)
		{
			// The Guid overloads identify the row by its OID, not by a DataRow; none of the
			// controls shown override them, so calling these on them throws.
			throw new NotImplementedException("Cannot invoke base class method");        
		}



		/// <summary>
		/// This method retrieves the value of the column and stores in the given DataRow
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public virtual void CommitChanges(System.Data.DataRow row, string mappingName)
		{
			// Writes the edited value back into the row; the base class has no value to write, so
			// it throws.
			throw new NotImplementedException("Cannot invoke base class method");        
		}


		/// <summary>
		/// This method retrieves the value of the column and stores in the given DataRow
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public virtual void CommitChanges(Guid rowOID, string mappingName)
		{
			throw new NotImplementedException("Cannot invoke base class method");        
		}

		/// <summary>
		/// Returns the value from the given row and column as a string for a summary table.  
		/// May not be used, if this column/row combination is to be ignored.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public virtual string ValueToString(System.Data.DataRow row, string mappingName)
		{
			// Used to fill summary tables; subclasses decide how to format the column value.
			throw new NotImplementedException("Cannot invoke base class method");        
		}

		/// <summary>
		/// Returns the value from the given row and column as a string for a summary table.  
		/// May not be used, if this column/row combination is to be ignored.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="mappingName"></param>
		public virtual string ValueToString(Guid rowOID, string mappingName)
		{
			throw new NotImplementedException("Cannot invoke base class method");        
		}

		/// <summary>
		/// This is a High-Level event that a user may Add an event for processing.
		/// It invokes some time after an internal column value is changed.
		/// </summary>
		public event ColumnValueEventHandler ColumnValueChanged;        

		/// <summary>
		/// This is a low-level event that concrete, GUI controlsmay call when the column 
		/// value has changed.  This then invokes the high-level event via the delegate. 
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnColumnValueChanged(ColumnValueEventArgs e) 
		{
			// With no subscriber the event is null, so this check keeps an unhandled change from
			// throwing.
			if (this.ColumnValueChanged != null)
				this.ColumnValueChanged(this, e);
		}
	}
}
