using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Extensions
{
    /// <summary>
    /// Provides attached property used to format text using html formatting markup
    /// </summary>
    /// <example>
    /// <code>
    /// <TextBlock local:FormattedText.Value="This is your username in <Bold>bold</Bold> and <Italic>italic</Italic>." />
    /// </code>
    /// </example>
    public static class FormattedText
    {
        /// <summary>
        /// AffectsMeasure makes the TextBlock lay out again when the formatted text changes its
        /// size.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
                "Value", typeof(string), typeof(FormattedText), new FrameworkPropertyMetadata(string.Empty,
                FrameworkPropertyMetadataOptions.AffectsMeasure, PropertyChangedCallback));

        private static void PropertyChangedCallback(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Assumes the property is only attached to a TextBlock; any other element fails this
            // cast.
            SetValue((TextBlock)dependencyObject, (string)dependencyPropertyChangedEventArgs.NewValue);
        }

        /// <summary>
        /// Sets the Value property
        /// </summary>
        /// <param name="textBlock">element to formatt</param>
        /// <param name="value">text value to be formated</param>
        public static void SetValue(TextBlock textBlock, string value)
        {
            textBlock.SetValue(ValueProperty, value);
            // Old inlines are removed first so a null or empty value leaves the block blank.
            textBlock.Inlines.Clear();

            if (string.IsNullOrEmpty(value))
                return;

            // The value is parsed as XAML inside a Span, so it must be well formed markup;
            // unescaped characters such as a lone ampersand or angle bracket make the parse throw.
            var inline = XamlReader.Parse("<Span xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" + value + "</Span>") as Inline;

            if (inline != null)
                textBlock.Inlines.Add(inline);

        }

        /// <summary>
        /// Gets the fomated content of an element
        /// </summary>
        /// <param name="element">element to get the formated value from</param>
        /// <returns></returns>
        public static string GetValue(DependencyObject element)
        {
            return (string)element.GetValue(ValueProperty);
        }
    }
}
