/*
 * Button that adds a source object and the name of its bool member holding the checked state.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarToggleButtonViewModel : ToolBarButtonViewModel
    {
        public object DataContext
        {
            get;
            set;
        }

        public string IsCheckedPath
        {
            get;
            set;
        }
    }
}
