using System;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     Interface for all services that allow opening <see cref="DialogViewModel" />s.
/// </summary>
public interface IDialogService
{
#region methods

	/// <summary>
	///     Shows the dialog.
	/// </summary>
	/// <typeparam name="TViewModel">The type of the view model.</typeparam>
	/// <param name="viewModelInitializer">The view model initializer.</param>
	/// <param name="modal">if set to <c>true</c> [modal].</param>
	/// <returns>The view model.</returns>
	TViewModel ShowDialog<TViewModel>(Action<TViewModel>? viewModelInitializer = null, bool modal = true)
	where TViewModel : DialogViewModel;
	#endregion methods
}
