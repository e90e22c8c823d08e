/*
 * Declares an attached string property, ImagePath, that any DependencyObject can carry through the
 * static get and set pair. It defaults to null and has no change callback.
 */
using System.Windows;

namespace GALDALOR.NMCP.Common.Styles.Extensions
{
    public class ButtonExtensions
    {
        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.RegisterAttached
            (
                "ImagePath",
                typeof(string),
                typeof(ButtonExtensions),
                new PropertyMetadata(null)
            );

        public static string GetImagePath(DependencyObject obj)
        {
            // Reads the attached value back as a string, and yields null where it was never set.
            return (string)obj.GetValue(ImagePathProperty);
        }

        public static void SetImagePath(DependencyObject obj, string value)
        {
            obj.SetValue(ImagePathProperty, value);
        }
    }
}
