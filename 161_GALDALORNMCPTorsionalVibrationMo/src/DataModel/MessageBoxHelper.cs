/*
 * Shows a Windows Forms message box and returns the user's choice; when unit testing, it shows
 * nothing and returns Cancel.
 */
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public class MessageBoxHelper
    {
        public static DialogResult Show(bool isUnitTesting, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (!isUnitTesting)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }
            else
            {
                return DialogResult.Cancel;
            }
        }
    }
}
