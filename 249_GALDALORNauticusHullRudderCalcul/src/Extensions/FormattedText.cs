using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Documents;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Extensions
{
    /// <summary>
    /// Class for formatted text
    /// </summary>
    public static class FormattedText
    {
        /// <summary>
        /// Dependency property with property changed callback
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(string), typeof(FormattedText),
                                                new FrameworkPropertyMetadata(string.Empty,
                                                                              FrameworkPropertyMetadataOptions.AffectsMeasure,
                                                                              PropertyChangedCallback));

        /// <summary>
        /// Method for property changed callback
        /// </summary>
        /// <param name="dependencyObject">dependency object</param>
        /// <param name="dependencyPropertyChangedEventArgs">dependecy property event arguments</param>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The property can only be attached to a TextBlock. On any other element this cast
            // throws.
            SetValue((TextBlock)dependencyObject, (string)dependencyPropertyChangedEventArgs.NewValue);
        }

        /// <summary>
        /// Method for setting the value of a text block
        /// </summary>
        /// <param name="textBlock">text block</param>
        /// <param name="value">value</param>
        public static void SetValue(TextBlock textBlock, string value)
        {
            // The value is stored only when it differs from the current one. Storing it raises the
            // change callback, which calls this method again with the same string; that call skips
            // the store, so a binding on the property stays in place and the recursion stops.
            if (GetValue(textBlock) != value)
            {
                textBlock.SetValue(ValueProperty, value);
            }

            // The old inlines are removed first, so a null or empty value leaves the block blank
            // rather than showing stale text.
            textBlock.Inlines.Clear();

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // The value is treated as a XAML fragment inside a Span in the WPF presentation
            // namespace, so markup such as Bold or Italic elements is rendered. Text that is not
            // well-formed XAML makes the parse throw. A bare "<" or "&" must be escaped.
            var inline = XamlReader.Parse("<Span xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" + value + "</Span>") as Inline;

            if (inline != null)
            {
                textBlock.Inlines.Add(inline);
            }
        }

        /// <summary>
        /// Method for getting the value of a dependency object
        /// </summary>
        /// <param name="element">dependency object</param>
        /// <returns>value of dependency object</returns>
        public static string GetValue(DependencyObject element)
        {
            return (string)element.GetValue(ValueProperty);
        }
    }
}
