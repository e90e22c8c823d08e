/*
 * Message type that only hands a document view model to its base.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DocumentClosedMessage : DocumentMessage
    {
        public DocumentClosedMessage(IDocumentViewModel doc) : base(doc)
        {
        }
    }
}
