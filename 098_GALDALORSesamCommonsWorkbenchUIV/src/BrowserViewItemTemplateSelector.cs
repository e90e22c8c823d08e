using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// Data template selector for browser items.
    /// </summary>
    public class BrowserViewItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the default template.
        /// </summary>
        /// <value>
        /// The default template.
        /// </value>
        public DataTemplate DefaultTemplate { get; set; }

        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Every item gets the same template; the item and container are never inspected, so
            // per-type looks come only from extender templates.
            return DefaultTemplate;
        }
    }
}
