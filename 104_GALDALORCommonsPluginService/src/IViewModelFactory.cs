using System;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Interface describing a service that will be creating IViewModels.
    /// </summary>
    public interface IViewModelFactory
    {
        /// <summary>
        /// Creates a view model of the specified view model type.
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model to create. Should be a class.</typeparam>
        /// <returns>A new view model of the specified view model type.</returns>
        TViewModel CreateViewModel<TViewModel>() where TViewModel : class;

        /// <summary>
        /// Creates a view model of the specified view model type.
        /// </summary>
        /// <param name="viewModelType">The view model type.</param>
        /// <returns>A new view model of the specified view model type.</returns>
        object CreateViewModel(Type viewModelType);
    }
}
