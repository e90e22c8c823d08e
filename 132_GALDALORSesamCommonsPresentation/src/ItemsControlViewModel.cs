/*
 * Abstract intermediate base for view models whose controls hold children; it adds nothing to
 * ControlViewModel.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public abstract class ItemsControlViewModel : ControlViewModel
    {
        #region Constructors and Destructors

        protected ItemsControlViewModel(string id)
            : base(id)
        {
        }

        #endregion
    }
}
