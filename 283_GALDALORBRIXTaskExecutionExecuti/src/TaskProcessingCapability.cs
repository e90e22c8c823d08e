using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Represents a capability that a task processor is capable of handling.
    /// </summary>
    public interface ITaskProcessingCapability
    {
        /// <summary>
        /// The capability language.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The version of the capability language supported.
        /// </summary>
        Version SupportedVersion { get; }

    }

    /// <summary>
    /// Interface encapsulating behaviour required for matching capability requirements between
    /// entities.
    /// </summary>
    public interface ITaskCapabilitiesRequirementsMatching
    {
        /// <summary>
        /// Determines if the capabilities are satisfied between the capability requirement provider
        /// and the capabilities provided.
        /// </summary>
        /// <param name="capabilities">The capabilities being provided.</param>
        /// <returns>True if requirements are matched, false otherwise.</returns>
        bool MatchCapabilitiesWithRequirements(IEnumerable<ITaskProcessingCapability> capabilities);
    }

    /// <summary>
    /// Represents a capability a task processor requires.
    /// </summary>
    public interface ITaskProcessingCapabilityRequirement
    {
        /// <summary>
        /// Indicates whether or not the capability specified is acceptable.
        /// </summary>
        /// <param name="capability">The capability we need to check.</param>
        /// <returns>True if capability is met, false otherwise.</returns>
        bool Matches(ITaskProcessingCapability capability);
    }
}
