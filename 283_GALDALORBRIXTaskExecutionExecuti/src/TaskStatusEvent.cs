using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Provides a status for a given task.
    /// </summary>
    [Serializable]
    public class TaskStatusEvent
    {
        /// <summary>
        /// Gets or sets the task this status is regarding.
        /// </summary>
        public object Task { get; set; }

        /// <summary>
        /// Gets or sets the context of the task.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Gets or sets the type of progress event being reported for the tasks.
        /// </summary>
        public TaskProgressEventType EventType { get; set; }

        /// <summary>
        /// Gets or sets the current progress state of the task.
        /// </summary>
        public double Progress { get; set; }

        /// <summary>
        /// Gets or sets the status message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// An attachment
        /// </summary>
        public object Attachment { get; set; }


    }
}
