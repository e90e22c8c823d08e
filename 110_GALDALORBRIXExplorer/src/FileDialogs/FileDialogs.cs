using Microsoft.Win32;

namespace GALDALOR.BRIX.Explorer.FileDialogs {
	/// <summary>
	/// IFileDialogs over the WPF (Win32) common file dialogs.
	/// </summary>
	public class FileDialogs : IFileDialogs {
		public OpenFileDialog CreateOpenFileDialog() {
			return new OpenFileDialog();
		}
	}
}
