/*
 * Date picker that stays blank until the user picks a date, and goes blank again when Delete is
 * pressed.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class NMCPDateTimePicker : DateTimePicker
    {
        /// <summary>
        /// Set by any value change and reset when the drop-down opens, so closing the drop-down
        /// switches to the short date format only if a date was picked while it was open.
        /// </summary>
        private bool _newtime;
        public NMCPDateTimePicker()
        {
            Format = DateTimePickerFormat.Custom;
            // A single-space custom format makes the field appear empty.
            CustomFormat = " ";
        }

        protected override void OnCloseUp(EventArgs eventargs)
        {
            if (_newtime)
            {
                Format = DateTimePickerFormat.Short;
            }
        }

        protected override void OnDropDown(EventArgs eventargs)
        {
            _newtime = false;
            base.OnDropDown(eventargs);
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            _newtime = true;
            base.OnValueChanged(eventargs);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete only blanks the display; Value itself does not change.
                Format = DateTimePickerFormat.Custom;
            }
            base.OnKeyDown(e);
        }
    }
}
