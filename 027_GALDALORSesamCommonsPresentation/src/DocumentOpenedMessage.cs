/*
 * Message type that only hands a document view model to its base.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DocumentOpenedMessage : DocumentMessage
    {
        public DocumentOpenedMessage(IDocumentViewModel doc) : base(doc)
        {
        }
    }
}
