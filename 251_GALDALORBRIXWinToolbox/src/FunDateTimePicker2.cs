using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A date picker whose value can be empty: Value is DBNull.Value while the check box is
	/// cleared, else the picked date; setting DBNull.Value clears the check box.
	/// </summary>
	public class FunDateTimePicker2 : DateTimePicker
	{
		public FunDateTimePicker2()
		{
			ShowCheckBox = true;
		}

		public new object Value
		{
			get { return Checked ? base.Value : DBNull.Value; }
			set
			{
				if (value == null || value is DBNull)
					Checked = false;
				else
				{
					base.Value = (DateTime)value;
					Checked = true;
				}
			}
		}
	}
}
