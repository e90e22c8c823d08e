using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Provides a globally unique identifier for an object.
    /// </summary>
    public interface IGloballyIdentifiable
    {
        /// <summary>
        /// Gets the unique identifier of the object.
        /// </summary>
        Guid Oid { get; }
    }
}
