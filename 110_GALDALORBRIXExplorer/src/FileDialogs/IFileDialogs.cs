using Microsoft.Win32;

namespace GALDALOR.BRIX.Explorer {
	/// <summary>
	/// Creates the file dialogs a screen shows to pick files.
	/// </summary>
	public interface IFileDialogs {
		OpenFileDialog CreateOpenFileDialog();
	}
}
