/*
 * Toolbar button data: a command with an optional parameter, an icon, a shortcut gesture and text,
 * held in plain auto-properties that ToolBarViewModel's AddButton overloads fill.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarButtonViewModel : ToolBarItemViewModel
    {
        public ICommand Command
        {
            get;
            set;
        }

        public object CommandParameter
        {
            get;
            set;
        }

        public ImageSource Icon
        {
            get;
            set;
        }

        /// <summary>
        /// The class only stores the gesture; it registers nothing.
        /// </summary>
        public InputGesture InputGesture
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }
    }
}
