using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace OBBEBEX.Sigma.ConceptCore.ConceptModel
{
    /// <summary>
    /// Exposed interface between Concepts (Tekla, Revit, etc.) and the Application.
    /// This is used to enable the Concept to add resolutions types to the extension container.
    /// </summary>
    public interface IExtensionContainerProvider
    {
        /// <summary>
        /// Used by CADConcepts to add instances of types in the application layer to the extension container.
        /// </summary>
        /// <param name="conceptType">The concept type.</param>
        IExtensionContainer GetExtensionContainer(Type conceptType);
    }
}
