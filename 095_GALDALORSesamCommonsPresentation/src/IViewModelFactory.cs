using System;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     Interface for all view model factories.
/// </summary>
public interface IViewModelFactory
{
	/// <summary>
	///     Creates the view model.
	/// </summary>
	/// <typeparam name="TViewModel">The type of the view model.</typeparam>
	/// <returns></returns>
	TViewModel CreateViewModel<TViewModel>() where TViewModel : ViewModelBase;

	/// <summary>
	///     Creates the view model.
	/// </summary>
	/// <param name="type">The type.</param>
	/// <returns></returns>
	object? CreateViewModel(Type type);
}
