/*
 * Decides whether a processing capability meets a task's requirement, by comparing names
 * case-insensitively and, in the versioned subclass, by also checking the capability's version
 * against a range.
 */
using System;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{

    public abstract class CapabilityRequirement : ITaskProcessingCapabilityRequirement
    {
        public abstract bool Matches(ITaskProcessingCapability capability);
    }

    public class NamedCapabilityRequirement : CapabilityRequirement
    {
        public string RequiredCapabilityName { get; set; }

        public override bool Matches(ITaskProcessingCapability capability)
        {
            return capability.Name.Equals(RequiredCapabilityName, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    public class VersionedCapabilityRequirement : NamedCapabilityRequirement
    {
        public Version MaxVersion { get; set; }
        public Version MinVersion { get; set; }

        public override bool Matches(ITaskProcessingCapability capability)
        {
            // Both bounds are inclusive. For example, with MinVersion 1.0 and MaxVersion 2.0, a
            // supported version of 1.5 matches, while 2.1 does not.
            return base.Matches(capability) &&
                           (capability.SupportedVersion >= MinVersion) &&
                           (capability.SupportedVersion <= MaxVersion);
        }
    }
}
