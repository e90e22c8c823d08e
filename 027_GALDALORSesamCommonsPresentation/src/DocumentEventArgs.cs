/*
 * Event arguments carrying one document view model in a settable property.
 */
using System;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DocumentEventArgs : EventArgs
    {
        public IDocumentViewModel Document
        {
            get;
            set;
        }
    }
}
