/*
 * Lets XAML set rich text on a TextBlock through the attached Value property. Each change clears
 * the block's inlines, wraps the new string in a WPF Span element, parses it with XamlReader and
 * adds the result as the block's only inline, so markup inside the string, such as bold tags, is
 * rendered rather than shown as text. A null or empty string leaves the block with no inlines.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using  System.Windows.Markup;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Extensions
{
    public static class FormattedText
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            "Value", typeof (string), typeof (FormattedText),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure, PropertyChangedCallback));

        /// <summary>
        /// Runs on every change of Value; the cast means the property can only be attached to a
        /// TextBlock.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            SetValue((TextBlock)dependencyObject, (string)dependencyPropertyChangedEventArgs.NewValue);
        }

        public static void SetValue(TextBlock textBlock, string value)
        {
            textBlock.SetValue(ValueProperty, value);

            textBlock.Inlines.Clear();
            if (string.IsNullOrEmpty(value)) return;

            var myResourceDictionary = XamlReader.Parse("<Span xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" + value + "</Span>") as Inline;
            if (myResourceDictionary != null)
                textBlock.Inlines.Add(myResourceDictionary);
        }

        public static string GetValue(DependencyObject element)
        {
            return (string)element.GetValue(ValueProperty);
        }
    }
}
