/*
 * Wraps a task so it can travel with a job. Before data contract serialization, the task (or, if
 * none is set, the executable task) is written as an XML element together with its full type name.
 * On the receiving side, the object is rebuilt lazily on first access to Task or ExecutableTask.
 * Jobs that ask for progress before the task exists are queued and subscribed once it has been
 * rebuilt. Only types implementing ITask or IExecutableTask are rebuilt.
 */
namespace GALDALOR.BRIX.TaskExecution
{
    using Weldetec.TaskExecution;
    using GALDALOR.BRIX.TaskExecution.ExecutionModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

    [DataContract]
    class TaskMessage
    {
        /// <summary>
        /// The data contract serializer does not run constructors, so a received message starts
        /// with a null notification list and a false flag. The null checks further down cover that
        /// case.
        /// </summary>
        internal TaskMessage() 
        {
            _task = null;
            SingleThreaded = false;
            _notifications = new List<TaskExecutionJob>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="task">Task data</param>
        /// <param name="isSingleThreaded">Indicates if task must be executed in the caller's thread</param>
        internal TaskMessage(ITask task, bool isSingleThreaded)
        {
            _task = task;
            TaskElement = null;
            SingleThreaded = isSingleThreaded;
            _notifications = new List<TaskExecutionJob>();
        }

        public ITask Task
        {
            get
            {
                // Reading either property rebuilds both fields from one XML object, so an object
                // implementing both interfaces fills both.
                if (_task == null)
                    _DeserializeTask();
                return _task;
            }
            set
            {
                _task = value;
            }
        }

        public IExecutableTask ExecutableTask
        {
            get
            {
                if (_executableTask == null)
                    _DeserializeTask();
                return _executableTask;
            }
            set
            {
                _executableTask = value;
            }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext streamingContext)
        {
            // Serialize Task data
            if (_task != null)
            {
                // _task takes precedence, and the executable task is written only when no ITask is
                // set. Only the root element and the full type name are transmitted.
                TypeId = _task.GetType().FullName;
                Stream s = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(_task.GetType());
                serializer.Serialize(s, _task);
                s.Seek(0, SeekOrigin.Begin);

                XmlDocument doc = new XmlDocument();
                doc.Load(s);
                s.Close();

                TaskElement = doc.DocumentElement;
            }
            else if (_executableTask != null)
            {
                TypeId = _executableTask.GetType().FullName;
                Stream s = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(_executableTask.GetType());
                serializer.Serialize(s, _executableTask);
                s.Seek(0, SeekOrigin.Begin);

                XmlDocument doc = new XmlDocument();
                doc.Load(s);
                s.Close();

                TaskElement = doc.DocumentElement;
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext streamingContext)
        {
        }

        internal void SubscribeForProgressNotification(TaskExecutionJob job)
        {
            // This reads the field rather than the Task property, so the call never triggers
            // deserialization. Until a task exists, the job waits in the list for
            // _DeserializeTask.
            ITask task = _task;

            if (task != null)
            {
                task.NotifyProgress(job.ProgressUpdate, job.JobContext);
            }
            else
            {
                if (_notifications == null)
                    _notifications = new List<TaskExecutionJob>();
                _notifications.Add(job);
            }
        }

        private void _DeserializeTask()
        {
            // The flag is set only when there was XML to read. It is set even if the type could
            // not be resolved, so a failed lookup is not retried.
            if (_deserializedTask)
                return;

            if (TaskElement != null)
            {
                Type type = _GetTaskType();
                if (type != null)
                {
                    Stream s = new MemoryStream();
                    XmlWriter w = XmlWriter.Create(s);
                    TaskElement.WriteTo(w);
                    w.Close();

                    s.Seek(0, SeekOrigin.Begin);
                    XmlSerializer serializer = new XmlSerializer(type);
                    object response = serializer.Deserialize(s);
                    // If the rebuilt object lacks one of the two interfaces, the matching field
                    // stays null.
                    _task = response as ITask;
                    _executableTask = response as IExecutableTask;

                    // Subscribe for progress notifications
                    if (_notifications != null && _task != null)
                    {
                        // Queued jobs are subscribed only when the rebuilt object is an ITask.
                        // Otherwise the list is replaced by an empty one and those jobs receive no
                        // progress notifications.
                        foreach (var job in _notifications)
                        {
                            _task.NotifyProgress(job.ProgressUpdate, job.JobContext);
                        }
                    }
                    else
                        _notifications = new List<TaskExecutionJob>();
                }
                _deserializedTask = true;
            }
        }

        private Type _GetTaskType()
        {
            Type result = null;

            if (!String.IsNullOrEmpty(TypeId))
            {
                // A type name without an assembly part may not resolve here, so every loaded
                // assembly is searched next and the first match is taken.
                result = Type.GetType(TypeId);
                if (result == null)
                {
                    AppDomain domain = AppDomain.CurrentDomain;
                    Assembly[] assemblies = domain.GetAssemblies();

                    foreach (Assembly asm in assemblies)
                    {
                        result = asm.GetType(TypeId);
                        if (result != null)
                            break;
                    }
                }
            }
            // A resolved type that implements neither task interface is discarded. No XML is
            // deserialized into it, and both task fields stay null.
            if (result != null && !_IsTaskType(result))
                result = null;
            return result;
        }

        private static bool _IsTaskType(Type type)
        {
            // Either interface is enough, which matches the two branches in OnSerializing that
            // write a task.
            return typeof(ITask).IsAssignableFrom(type) || typeof(IExecutableTask).IsAssignableFrom(type);
        }

        // Task data if task is not an executable task
        private bool _deserializedTask = false;
        private ITask _task;

        // Executable task data.
        private IExecutableTask _executableTask;

        // Indicates if the task must be executed in the caller's thread.
        [DataMember]
        public bool SingleThreaded;

        // Jobs waiting for progress notifications. Once the task is
        // deserialized, it subscribes each of them to progress changes.
        private List<TaskExecutionJob> _notifications;

        // Serialization helpers
        [DataMember]
        private XmlElement TaskElement;
        /// <summary>
        /// Holds the full type name without an assembly name, which _GetTaskType resolves on the
        /// receiving side.
        /// </summary>
        [DataMember]
        private string TypeId;
    }
}
