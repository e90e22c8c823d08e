/*
 * Abstract base for document messages. The document is fixed at construction, since its setter is
 * private.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public abstract class DocumentMessage
    {
        protected DocumentMessage(IDocumentViewModel document)
        {
            this.Document = document;
        }

        public IDocumentViewModel Document
        {
            get;
            private set;
        }
    }
}
