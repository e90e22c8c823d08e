using System;
using System.Collections.Generic;
using System.Reflection;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Creates the view model defined by the specified input with all necessary required dependency injections.
    /// Should be used for all kind of ViewModels created within plugin.
    /// </summary>
    public class ViewModelFactory : IViewModelFactory
    {
        private readonly IContainerFacade containerFacade;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelFactory"/> class.
        /// </summary>
        public ViewModelFactory(IContainerFacade containerFacade)
        {
            this.containerFacade = containerFacade;
        }

        public TViewModel CreateViewModel<TViewModel>() where TViewModel : class
        {
            return (TViewModel)this.BuildInstance(typeof(TViewModel), null, null);
        }

        public object CreateViewModel(Type viewModelType)
        {
            return this.BuildInstance(viewModelType, null, null);
        }
        /// <summary>
        /// Fills constructor parameters from the container. A parameter that can take
        /// inputParameterType gets the argument instead; both public overloads pass null, so
        /// everything is resolved.
        /// </summary>
        private object BuildInstance(Type viewModelType, Type inputParameterType, object argument)
        {
            var ctors = viewModelType.GetConstructors();
            // Exactly one public constructor is required, so it is clear which parameters to
            // inject.
            if (ctors.Length > 1)
            {
                throw new InvalidOperationException(string.Format("ViewModel:{0} should define only one constructor.", viewModelType.Name));
            }

            if (ctors.Length == 0)
            {
                throw new InvalidOperationException(string.Format("ViewModel:{0} have to define a public constructor.", viewModelType.Name));
            }

            var args = ctors[0].GetParameters();
            var parameters = new List<object>(args.Length + 1);

            foreach (var paramInfo in args)
            {
                if (inputParameterType != null && paramInfo.ParameterType.IsAssignableFrom(inputParameterType))
                    parameters.Add(argument);
                else
                    parameters.Add(this.containerFacade.TryResolve(paramInfo.ParameterType));
            }

            // A parameter that TryResolve cannot supply is passed as whatever TryResolve returns
            // for it.
            return Activator.CreateInstance(viewModelType, parameters.ToArray());
        }
    }
}
