/*
 * Toggle button that also holds a group name and a checked value.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarRadioButtonViewModel : ToolBarToggleButtonViewModel
    {
        public string GroupName
        {
            get;
            set;
        }

        public object CheckedValue
        {
            get;
            set;
        }
    }
}
