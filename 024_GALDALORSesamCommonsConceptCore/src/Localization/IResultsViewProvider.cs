using System;

namespace GALDALOR.Sesam.Commons.ConceptCore.Localization
{
    /// <summary>
    /// Service interface that provides results related to a ResultsView for a given type.
    /// </summary>
    public interface IResultsViewProvider
    {
        /// <summary>
        /// Gets the ResultsView for a specific model type.
        /// </summary>
        /// <param name="instanceType">The model type.</param>
        ResultsView GetResultsView(Type instanceType);
    }
}
