using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Tells the user about an error.
	/// </summary>
	public static class ErrorDialog
	{
		public static DialogResult Show(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
