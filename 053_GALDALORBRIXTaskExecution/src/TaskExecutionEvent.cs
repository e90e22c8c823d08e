/*
 * Carries one job notification between service and clients as a data contract: job id, state,
 * progress, message details, and optional error and task status data. An arbitrary attachment
 * object travels with it. Just before serialization, the attachment is turned into an XML element
 * plus its type name. On the receiving side it is rebuilt the first time Attachment is read.
 */
namespace GALDALOR.BRIX.TaskExecution
{
    using GALDALOR.BRIX.TaskExecution.ExecutionModel;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

    [DataContract]
    public class TaskExecutionEvent
    {
        [DataMember]
        public Guid JobId;
        [DataMember]
        public string JobName;
        [DataMember]
        public DateTime Time;
        [DataMember]
        public TaskExecutionEventType EventType;
        [DataMember]
        public TaskExecutionJobState JobState;
        [DataMember]
        public double Progress;
        [DataMember]
        public string Processor;
        [DataMember]
        public string MessageType;
        [DataMember]
        public string Message;
        [DataMember]
        public string Source;
        [DataMember]
        public string StackTrace;

        [DataMember]
        public TaskStatus TaskStatusEvent;
        [DataMember]
        public ErrorInformation ErrorInfo;

        /// <summary>
        /// Data attached to this event object. It is transferred as XML, so it
        /// may be large.
        /// </summary>
        private object _attachment;
        [DataMember]
        private XmlElement _attachmentElement;
        [DataMember]
        private string _attachmentTypeId;

        public TaskExecutionEvent()
        {

        }

        public TaskExecutionEvent(Guid jobId, TaskExecutionEventType type, string message)
        {
            JobId = jobId;
            EventType = type;
            Message = message;
            // Time is the creating machine's local time, and JobState starts as None until a
            // caller sets it.
            Time = DateTime.Now;
            JobState = TaskExecutionJobState.None;
        }

        public static TaskExecutionEvent New(Guid jobId, TaskExecutionEventType type,
                                                   TaskExecutionJobState state, string message)
        {
            TaskExecutionEvent result = new TaskExecutionEvent()
            {
                JobId = jobId,
                EventType = type,
                JobState = state,
                Message = message,
                Time = DateTime.Now
            };
            return result;
        }

        public bool JobHasCompleted
        {
            // Aborted counts as completed here, while Faulted does not and is reported by
            // JobHasFailed instead.
            get { return (JobState == TaskExecutionJobState.Completed || JobState == TaskExecutionJobState.Aborted); }
        }

        public bool JobHasFailed
        {
            get { return (JobState == TaskExecutionJobState.Faulted); }
        }

        public object Attachment
        {
            get
            {
                // The attachment is rebuilt on the first read after deserialization. If the XML is
                // absent or its type cannot be resolved, the value stays null and each later read
                // tries again.
                if (_attachment == null)
                    _DeserializeAttachment();
                return _attachment;
            }
            set { _attachment = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3} {4} {5} {6}",
                Time, EventType, JobState, Progress, Processor, MessageType, Message);
        }

        //
        // Serialization and deserialization
        //

        [OnSerializing]
        private void OnSerializing(StreamingContext streamingContext)
        {
            // Runs just before the data contract serializer writes the object. The attachment is
            // written with XmlSerializer for its runtime type, so that type must be
            // XML-serializable. Its full type name is stored so the reader can find it.
            if (_attachment != null)
            {
                _attachmentTypeId = _attachment.GetType().FullName;
                Stream s = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(_attachment.GetType());
                serializer.Serialize(s, _attachment);
                s.Seek(0, SeekOrigin.Begin);

                XmlDocument doc = new XmlDocument();
                doc.Load(s);
                s.Close();

                _attachmentElement = doc.DocumentElement;
            }
        }

        private void _DeserializeAttachment()
        {
            if (_attachmentElement != null)
            {
                Type type = _GetAttachmentType();
                if (type != null)
                {
                    Stream s = new MemoryStream();
                    XmlWriter w = XmlWriter.Create(s);
                    // The stored element is written back to a stream because XmlSerializer reads
                    // from a stream or reader, not from an XmlElement.
                    _attachmentElement.WriteTo(w);
                    w.Close();

                    s.Seek(0, SeekOrigin.Begin);
                    XmlSerializer serializer = new XmlSerializer(type);
                    _attachment = serializer.Deserialize(s);
                    s.Close();
                }
            }
        }

        private Type _GetAttachmentType()
        {
            Type result = null;

            if (!String.IsNullOrEmpty(_attachmentTypeId))
            {
                // Type.GetType with a name that has no assembly part only searches the calling
                // assembly and the core library. All loaded assemblies are then scanned, and the
                // first one defining the name wins.
                result = Type.GetType(_attachmentTypeId);
                if (result == null)
                {
                    AppDomain domain = AppDomain.CurrentDomain;
                    Assembly[] assemblies = domain.GetAssemblies();

                    foreach (Assembly asm in assemblies)
                    {
                        result = asm.GetType(_attachmentTypeId);
                        if (result != null)
                            break;
                    }
                }
            }
            return result;
        }
    }
}
