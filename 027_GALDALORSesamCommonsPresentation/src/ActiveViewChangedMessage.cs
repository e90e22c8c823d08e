/*
 * Message holding two settable content view models, one activated and one deactivated; either may
 * be null.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ActiveViewChangedMessage
    {
        public IContentViewModel ActivatedView
        {
            get;
            set;
        }

        public IContentViewModel DeactivatedView
        {
            get;
            set;
        }
    }
}
