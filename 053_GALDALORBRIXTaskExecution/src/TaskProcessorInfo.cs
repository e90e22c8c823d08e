namespace GALDALOR.BRIX.TaskExecution
{
    using GALDALOR.BRIX.TaskExecution.ExecutionModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Task processor info
    /// </summary>
    [DataContract]
    public class TaskProcessorInfo
    {
        /// <summary>
        /// Task processor id
        /// </summary>
        [DataMember]
        public string ProcessorId;
        /// <summary>
        /// Task processor state
        /// </summary>
        [DataMember]
        public TaskProcessorState State;
        /// <summary>
        /// Meassage with additional information about processor state.
        /// </summary>
        [DataMember]
        public string StateInfo;
    }
}
