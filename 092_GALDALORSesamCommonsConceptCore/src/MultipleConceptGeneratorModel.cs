using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Abstract base whose subclasses name a concept type and create concepts of it, with Parent
    /// and WorkspaceService set from outside.
    /// </summary>
    public abstract class MultipleConceptGeneratorModel
    {
        public CompositeConcept Parent { get; set; }

        public IWorkspaceService WorkspaceService { get; set; }

        public abstract Type GetConceptType();

        public abstract void CreateConcepts();

        public abstract bool CanCreateConcepts();
    }
}
