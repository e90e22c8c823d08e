using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore.Localization
{
    /// <summary>
    /// Service interface that provides a ListView for a given type.
    /// </summary>
    public interface IListViewProvider
    {
        /// <summary>
        /// Gets the ListView for a given type.
        /// </summary>
        /// <param name="type">The model type.</param>
        ListView GetListView(Type type);
    }
}
