using System.Windows;

namespace GALDALOR.BRIX.Explorer {
	/// <summary>
	/// Shows a message to the user and gives back the button chosen.
	/// </summary>
	public interface IMessageBox {
		MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);
	}
}
