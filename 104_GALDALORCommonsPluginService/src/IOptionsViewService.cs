using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Interface describing a service that is able to keep track of different option Views registered.
    /// NOTE: This service SHOULD NOT keep track of the actual ViewModel, as then it will show the wrong ViewModel when the user goes back and forth.
    /// </summary>
    public interface IOptionsViewService
    {
        /// <summary>
        /// Register an IOptionsEntryViewModel. Need to do this in order to show the Options in the Options dialog
        /// </summary>
        /// <typeparam name="T">The type of the IOptionsEntryViewModel to register</typeparam>
        void RegisterOptionsEntry<T>() where T : IOptionsEntryViewModel;

        /// <summary>
        /// Fetch the various IOptionsEntryViewModels that has been registered
        /// </summary>
        IDictionary<IOptionsEntryViewModel, object> GetOptionsEntryViews();

    }
}
