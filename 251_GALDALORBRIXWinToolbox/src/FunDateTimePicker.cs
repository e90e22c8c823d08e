using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A date time picker that can be made read-only: while read-only, a change made in the control is undone.
	/// </summary>
	public class FunDateTimePicker : DateTimePicker
	{
		public enum dtpCustomExtensions
		{
			dtpNone
		}

		private dtpCustomExtensions _formatEx = dtpCustomExtensions.dtpNone;
		private bool _readOnly;
		private bool _showButtons = true;
		private DateTime _readOnlyValue;
		private FunDateTimePicker _linkedTo;

		public FunDateTimePicker()
		{
			Format = DateTimePickerFormat.Custom;
		}

		public dtpCustomExtensions FormatEx
		{
			get { return _formatEx; }
			set { _formatEx = value; }
		}

		/// <summary>
		/// The picker whose value follows this one's; null for none.
		/// </summary>
		public FunDateTimePicker LinkedTo
		{
			get { return _linkedTo; }
			set { _linkedTo = value; }
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; _readOnlyValue = Value; }
		}

		/// <summary>
		/// Whether the drop-down button is shown; without it the value is stepped with the arrow keys.
		/// </summary>
		public bool ShowButtons
		{
			get { return _showButtons; }
			set { _showButtons = value; ShowUpDown = !value; }
		}

		protected override void OnValueChanged(EventArgs eventargs)
		{
			if (_readOnly && Value != _readOnlyValue)
			{
				Value = _readOnlyValue;
				return;
			}
			if (_linkedTo != null && _linkedTo != this)
				_linkedTo.Value = Value;
			base.OnValueChanged(eventargs);
		}
	}
}
