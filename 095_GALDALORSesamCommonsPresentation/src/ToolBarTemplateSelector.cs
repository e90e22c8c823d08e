using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides a way to choose a System.Windows.DataTemplate based on the System.Object instance and the System.Windows.DependencyObject.
    /// </summary>
    public class ToolBarTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the button template.
        /// </summary>
        /// <value>
        /// The button template.
        /// </value>
        public DataTemplate ButtonTemplate { get; set; }

        /// <summary>
        /// Gets or sets the combo box template.
        /// </summary>
        /// <value>
        /// The combo box template.
        /// </value>
        public DataTemplate ComboBoxTemplate { get; set; }

        /// <summary>
        /// Gets or sets the radio button template.
        /// </summary>
        /// <value>
        /// The radio button template.
        /// </value>
        public DataTemplate RadioButtonTemplate { get; set; }

        /// <summary>
        /// Gets or sets the separator template.
        /// </summary>
        /// <value>
        /// The separator template.
        /// </value>
        public DataTemplate SeparatorTemplate { get; set; }

        /// <summary>
        /// Gets or sets the toggle button template.
        /// </summary>
        /// <value>
        /// The toggle button template.
        /// </value>
        public DataTemplate ToggleButtonTemplate { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a System.Windows.DataTemplate based on custom selection logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>Returns a System.Windows.DataTemplate or null. The default value is null.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Order matters: the radio view model derives from the toggle view model, which
            // derives from the button view model. Testing the button type earlier would give every
            // toggle and radio button the plain button template.
            if (item is ToolBarSeparatorViewModel)
            {
                return SeparatorTemplate;
            }

            if (item is ToolBarRadioButtonViewModel)
            {
                return RadioButtonTemplate;
            }

            if (item is ToolBarToggleButtonViewModel)
            {
                return ToggleButtonTemplate;
            }

            if (item is ToolBarButtonViewModel)
            {
                return ButtonTemplate;
            }

            // Combo boxes and separators derive directly from the item base, so their position
            // relative to the button checks does not change the result.
            if (item is ToolBarComboBoxViewModel)
            {
                return ComboBoxTemplate;
            }

            // Unknown items and null fall through to the base selector, which returns null. An
            // unset template property also yields null.
            return base.SelectTemplate(item, container);
        }
    }
}
