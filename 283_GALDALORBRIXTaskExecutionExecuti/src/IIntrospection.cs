using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Provides a simple interface for inspecting the internal state of an object.
    /// </summary>
    public interface IInspectable<T>
    {
        /// <summary>
        /// Inspects an object.
        /// </summary>
        /// <param name="inspector">The inspector method takes an object of type <typeparamref name="T">T</typeparamref> 
        /// as a parameter and provides a boolean indicating whether or not the inspection has been sucessful.</param>
        /// <returns>True if object inspection has been successful, false otherwise.</returns>
        bool Inspect(Predicate<T> inspector);
    }

    /// <summary>
    /// Provides functionality for searching within an object.
    /// </summary>
    public interface ISearchable<T>
    {
        /// <summary>
        /// Finds the first object satisfying the condition specified.
        /// </summary>
        /// <param name="condition">The predicate which evaluates validity to
        /// the condition.</param>
        /// <returns>The first instance T.</returns>
        T FindFirst(Predicate<T> condition);

        /// <summary>
        /// Finds all objects satisfying a given condition.
        /// </summary>
        /// <param name="condition">The condition that must be satifisfied for an object to
        /// be considered a match</param>
        /// <returns>A collection of T objects going up the chain.</returns>
        IEnumerable<T> FindAll(Predicate<T> condition);
    }
}
