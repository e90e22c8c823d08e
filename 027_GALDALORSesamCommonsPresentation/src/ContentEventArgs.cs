/*
 * Event arguments carrying one content view model in a settable property.
 */
using System;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ContentEventArgs : EventArgs
    {
        public IContentViewModel Content
        {
            get;
            set;
        }
    }
}
