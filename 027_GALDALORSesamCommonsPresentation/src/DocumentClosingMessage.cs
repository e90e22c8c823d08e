/*
 * Document message with a Cancel flag that receivers may set.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DocumentClosingMessage : DocumentMessage
    {
        public DocumentClosingMessage(IDocumentViewModel document) : base(document)
        {

        }

        /// <summary>
        /// False until some receiver sets it.
        /// </summary>
        public bool Cancel
        {
            get;
            set;
        }
    }
}
