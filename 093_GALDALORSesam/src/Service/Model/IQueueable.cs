namespace GALDALOR.Sesam.Service.Model
{
    /// <summary>
    /// Contract for messages exposing a blob flag, blob reference and message id.
    /// </summary>
    public interface IQueueable
    {
        bool ContentIsBlobbed { get; set; }

        string BlobReference { get; set; }

        string MessageId { get; }
    }
}
