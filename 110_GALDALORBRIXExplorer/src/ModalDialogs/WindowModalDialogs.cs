using System;
using System.Windows.Interop;

namespace GALDALOR.BRIX.Explorer.ModalDialogs {
	/// <summary>
	/// Makes each dialog as a WindowModalDialogView over the given view model, owned by the window handle given here.
	/// </summary>
	public class WindowModalDialogs : IModalDialogs {
		private readonly IntPtr _owner;

		public WindowModalDialogs(IntPtr owner) {
			_owner = owner;
		}

		public IModalDialog CreateModalDialog(object viewModel) {
			var dialog = new WindowModalDialogView(new ModalDialogViewModel(viewModel));
			// A zero handle leaves the dialog without owner.
			new WindowInteropHelper(dialog).Owner = _owner;
			return dialog;
		}
	}
}
