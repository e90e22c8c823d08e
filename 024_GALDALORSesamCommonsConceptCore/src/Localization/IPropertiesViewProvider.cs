using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore.Localization
{
    /// <summary>
    /// Service interface that provides a PropertiesView for a given type.
    /// </summary>
    public interface IPropertiesViewProvider
    {
        /// <summary>
        /// Gets the PropertiesView for a specific model type.
        /// </summary>
        /// <param name="instanceType">The model type.</param>
        PropertiesView GetPropertiesView(Type instanceType);
    }
}
