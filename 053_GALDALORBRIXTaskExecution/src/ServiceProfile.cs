using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;



namespace GALDALOR.BRIX.TaskExecution
{
    /// <summary>
    /// Profile of a service compliant to ITaskProcessor contract
    /// </summary>
    [DataContract]
    public class ServiceProfile
    {
        /// <summary>
        /// Capabilities for this processing service
        /// </summary>
        [DataMember]
        List<ProcessingCapability> _capabilities;

        internal ServiceProfile()
        {
            _capabilities = new List<ProcessingCapability>();
        }

        /// <summary>
        /// Instance Name
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Capabilities for this processing service
        /// </summary>
        public IEnumerable<ITaskProcessingCapability> Capabilities
        {
            get
            {
                // Returns a lazy cast view over the private list, so callers cannot add to it
                // except through AddCapability.
                return _capabilities.Cast<ITaskProcessingCapability>();
            }
        }

        /// <summary>
        /// Adds a capability to this service
        /// </summary>
        /// <param name="name"></param>
        /// <param name="version"></param>
        public void AddCapability(string name, System.Version version)
        {
            // A capability with the same name and version is added only once; the same name with a
            // different version is kept as a separate entry.
            bool exists = _capabilities.Exists((c) => { return (c.Name == name) && (c.SupportedVersion == version); });

            if (!exists)
                _capabilities.Add(new ProcessingCapability(name, version));
        }


        /// <summary>
        /// Represents a capability profile of a task processing service
        /// </summary>
        public class ProcessingCapability : ITaskProcessingCapability
        {
            public ProcessingCapability()
            {
            }

            public ProcessingCapability(string name, System.Version version)
            {
                Name = name;
                SupportedVersion = version;
            }

            #region ITaskProcessingCapability Members

            public string Name
            {
                get;
                set;
            }

            public System.Version SupportedVersion
            {
                get;
                private set;
            }

            /// <summary>
            /// Two capabilities are equal when their name and version match, whatever their
            /// concrete type.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is ITaskProcessingCapability))
                    return false;
                
                ITaskProcessingCapability o = obj as ITaskProcessingCapability;
                // System.Version overloads ==, so versions compare by value and two null versions
                // count as equal.
                return (Name == o.Name) && (SupportedVersion == o.SupportedVersion);
            }

            #endregion
        }

    }
}
