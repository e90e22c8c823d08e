/*
 * Describes how a job is to be bound to a processing service and which capabilities it needs. The
 * capability list fills itself during serialization. Each time the profile is serialized, it walks
 * the attached job's executable task tree and adds every required capability not yet listed. The
 * receiving side therefore gets the requirements without getting the job itself.
 */
namespace GALDALOR.BRIX.TaskExecution
{
    using GALDALOR.BRIX.TaskExecution.ExecutionModel;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The requirement list is typed by interface, so the concrete requirement classes must be
    /// declared as known types for the data contract serializer to write and read them.
    /// </summary>
    [DataContract]
    [KnownType(typeof(NamedCapabilityRequirement))]
    [KnownType(typeof(VersionedCapabilityRequirement))]
    public class JobProcessingProfile
    {
        /// <summary>
        /// Jobs are bound by service name unless a caller changes ServiceBindingMethod.
        /// </summary>
        internal JobProcessingProfile()
        {
            ServiceBindingMethod = ServiceBindingMethod.BindByServiceName;
            _capabilityRequirements = new List<ITaskProcessingCapabilityRequirement>();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext streamingContext)
        {
            // Job is not serialized, so on a received copy it is null and the list that arrived is
            // kept as is.
            if (Job == null)
                return;

            var executableTask = Job.ExecutableTask;

            if (executableTask != null && executableTask is IInspectable<IExecutableTask>)
            {
                var itask = executableTask as IInspectable<IExecutableTask>;
                itask.Inspect(t =>
                    {
                        if (t is ExecutableTaskBase)
                        {
                            var task = t as ExecutableTaskBase;
                            // Contains keeps one entry per requirement, so serializing the same
                            // profile twice adds nothing new.
                            if (task.RequiredCapability != null && 
                                !_capabilityRequirements.Contains(task.RequiredCapability))
                            {
                                _capabilityRequirements.Add(task.RequiredCapability);
                            }
                        }
                        return true;
                    });
            }
        }

        internal TaskExecutionJob Job { get; set; }

        //
        // Properties
        //

        [DataMember]
        public ServiceBindingMethod ServiceBindingMethod { get; set; }
        
        [DataMember]
        public string ServiceName { get; set; }

        /// <summary>
        /// Not a DataMember itself; its backing list is serialized, so the receiving side gets
        /// the requirements collected when the profile was serialized.
        /// </summary>
        public IEnumerable<ITaskProcessingCapabilityRequirement> ProcessingRequirements
        {
            get { return _capabilityRequirements; }
        }

        //
        // Private members
        //

        [DataMember]
        private List<ITaskProcessingCapabilityRequirement> _capabilityRequirements;
    }
}
