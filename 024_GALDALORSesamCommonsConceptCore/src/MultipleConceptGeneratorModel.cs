using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The base model for multiple concept generation feature.
    /// Create a derived class to implement the one of your choice.
    /// </summary>
    public abstract class MultipleConceptGeneratorModel
    {
        /// <summary>
        ///  Gets or sets the Parent concept to perform feature on.
        /// </summary>
        public CompositeConcept Parent { get; set; }

        /// <summary>
        ///  Gets or sets the IWorkspaceService to perform feature on.
        /// </summary>
        public IWorkspaceService WorkspaceService { get; set; }

        /// <summary>
        /// Gets the type of the concepts to create.
        /// </summary>
        public abstract Type GetConceptType();

        /// <summary>
        /// Function to create the concepts.
        /// </summary>
        public abstract void CreateConcepts();

        /// <summary>
        /// Determines whether the concepts can be created.
        /// </summary>
        public abstract bool CanCreateConcepts();
    }
}
