/*
 * Abstract base that implements IQueueable with serialized blob flag and reference members. It
 * starts unblobbed and leaves MessageId for each subclass to define.
 */
namespace GALDALOR.Sesam.Service.Model
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines a type that can be stored as a queue message.
    /// </summary>
    [DataContract]
    public abstract class QueueableMessage : IQueueable
    {
        protected QueueableMessage()
        {
            this.ContentIsBlobbed = false;
        }

        [DataMember]
        public bool ContentIsBlobbed { get; set; }

        [DataMember]
        public string BlobReference { get; set; }

        public abstract string MessageId { get; }
    }
}
