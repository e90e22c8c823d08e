/*
 * Asks the user, through a modal Yes/No message box that names the item, whether it should be
 * deleted, returning the answer as a bool.
 */
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    public class Common
    {
        #region Methods
        public static bool ConfirmDelete(string targetName)
        {
            string message = "Are you sure you want to delete " + targetName + "?";
            var button = MessageBox.Show(message, "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Only a Yes answer returns true; No returns false.
            return button == DialogResult.Yes;
        }
        #endregion

    }
}
