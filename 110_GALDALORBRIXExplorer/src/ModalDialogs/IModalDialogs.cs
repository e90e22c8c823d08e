using GALDALOR.BRIX.Explorer.ModalDialogs;

namespace GALDALOR.BRIX.Explorer {
	/// <summary>
	/// Makes modal dialogs that show a view model, owned by the window the service was made for.
	/// </summary>
	public interface IModalDialogs {
		IModalDialog CreateModalDialog(object viewModel);
	}
}
