/*
 * Separator menu entry built with no string provider, icon provider or context.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class MenuSeparatorViewModel : MenuItemViewModel
    {
        public MenuSeparatorViewModel()
            : base(null, null, null)
        {
        }
    }
}
