using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the ModelView for a toolbar button in the MVVM pattern.
    /// </summary>
    public class ToolBarButtonViewModel : ToolBarItemViewModel
    {
        /// <summary>
        /// Gets or sets the command that is invoked when the toolbar button is pressed.
        /// </summary>
        /// <value>The command of this button.</value>
        /// <seealso cref="ICommand.CanExecute"/>
        public ICommand Command { get; set; }

        /// <summary>
        /// Gets or sets the parameter to pass to the Command property.
        /// </summary>
        /// <value>The command parameter.</value>
        public object CommandParameter { get; set; }

        /// <summary>
        /// Gets or sets the icon for the toolbar item. Might be used by the toolbar to display an image instead of the
        /// Text. But this is dependent on the actual toolbar used. 
        /// </summary>
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Gets or sets the input gesture that is associated with the command for the toolbar item.
        /// </summary>
        public InputGesture InputGesture { get; set; }

        /// <summary>
        /// Gets or sets the text that is displayed as the toolbar item.
        /// </summary>
        public string Text { get; set; }
    }
}
