/*
 * Message type that only hands a document view model to its base.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ActiveDocumentChangedMessage : DocumentMessage
    {
        public ActiveDocumentChangedMessage(IDocumentViewModel doc) : base(doc)
        {
        }
    }
}
