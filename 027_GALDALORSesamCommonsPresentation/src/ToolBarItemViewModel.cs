/*
 * Abstract base for toolbar entries, giving each a description and an automation id.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public abstract class ToolBarItemViewModel
    {
        public string Description
        {
            get;
            set;
        }

        public string AutomationId
        {
            get;
            set;
        }
    }
}
