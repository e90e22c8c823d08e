using System;

namespace GALDALOR.Sesam.Commons.ConceptCore.ConceptModel
{
    /// <summary>
    /// Generates names for concepts.
    /// </summary>
    public interface IConceptNameGenerator
    {
        /// <summary>
        /// Generates the concept name based on desired name and parent.
        /// </summary>
        /// <returns>The concept name.</returns>
        /// <param name="parent">The parent concept.</param>
        /// <param name="suggestedName">Desired name.</param>
        string GenerateConceptName(ICompositeConcept parent, string suggestedName);

        /// <summary>
        /// Generates the concept name based on the type.
        /// </summary>
        /// <returns>The concept name based on type.</returns>
        /// <param name="parent">Parent.</param>
        /// <param name="childConceptType">Child concept type.</param>
        string GenerateConceptName(ICompositeConcept parent, Type childConceptType);
    }

    /// <summary>
    /// An interface that defines the behaviour of a CompositeConcepts that have local results for execution tasks. 
    /// </summary>
    public interface ICompositeExecutablePart
    {
        /// <summary>
        /// Set to true if the standard result evaluation should not run on this object
        /// </summary>
        bool AreResultsUpToDate { get; }

        /// <summary>
        /// Have to implement this method and return a execution task and return the context that should be sent to the HandleExecutionCompleted method
        /// </summary>
        /// <param name="task">The task to be run</param>
        /// <param name="context">The context to be sent to the HandleExecutionCompleted method</param>
        void GetExecutionModel(out OBBEBEX.One.TaskExecution.ExecutionModel.IExecutableTask task, out object context, bool throwException = true);

        /// <summary>
        /// Handle the completed execution results 
        /// </summary>
        void HandleExecutionCompleted(object context);
    }
}
