namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using GALDALOR.Commons.ComponentModel;

    /// <summary>
    /// Factory that knows how to create view models that are instantiated based on the 
    /// constructors injection pattern.
    /// </summary>
    public class ViewModelFactory : IViewModelFactory
    {
        private readonly IContainerFacade containerFacade;

        public ViewModelFactory(IContainerFacade containerFacade)
        {
            this.containerFacade = containerFacade;
        }

        /// <summary>
        /// Creates <see cref="ViewModelBase"/> based on type injection.
        /// </summary>
        /// <typeparam name="TViewModel">Type of a view model.</typeparam>
        /// <returns> Instance of the view model.</returns>
        public TViewModel CreateViewModel<TViewModel>() where TViewModel : ViewModelBase
        {
            return (TViewModel)this.BuildInstance(typeof(TViewModel), null, null);
        }

        /// <summary>
        /// Creates <see cref="ViewModelBase"/> based on a runtime type.
        /// </summary>
        /// <param name="type">The view model type.</param>
        /// <returns> Instance of the view model.</returns>
        public object CreateViewModel(Type type)
        {
            return this.BuildInstance(type, null, null);
        }

        private object BuildInstance(Type viewModelType, Type inputParameterType, object argument)
        {
            // Only public constructors are returned here, so non-public ones are ignored.
            var ctors = viewModelType.GetConstructors();

            // The injected type must have exactly one public constructor; zero or several throw.
            if (ctors.Length > 1)
            {
                throw new ViewModelFactoryException(viewModelType.Name + " should define only one constructor.", null);
            }

            if (ctors.Length == 0)
            {
                throw new ViewModelFactoryException(viewModelType.Name + " have to define a public constructor.", null);
            }

            ParameterInfo[] infos = ctors[0].GetParameters();
            // The extra slot leaves room beyond the constructor's parameter count.
            var args = new List<object>(infos.Length + 1);

            foreach (var i in infos)
            {
                // Both public callers pass null here, so every parameter is resolved from the
                // container.
                if (inputParameterType != null && i.ParameterType.IsAssignableFrom(inputParameterType))
                {
                    args.Add(argument);
                }
                else
                {
                    // An unresolved dependency is passed as whatever TryResolve returns, and the
                    // constructor receives it unchanged.
                    args.Add(this.containerFacade.TryResolve(i.ParameterType));
                }
            }

            // Activator matches the constructor by argument types. A null argument matches any
            // reference-type parameter.
            return Activator.CreateInstance(viewModelType, args.ToArray());
        }
        
    }
}
