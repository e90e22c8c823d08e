using System.Windows;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Model
{
    /// <summary>
    /// Shows the model's message boxes as WPF message boxes; the button, image and result values
    /// are WPF's own numbers.
    /// </summary>
    public class V20MessageBoxImplementation : IV20MessageBox
    {
        public V20MessageBoxResult Show(string message, string caption, V20MessageBoxButton button, V20MessageBoxImage image)
        {
            return (V20MessageBoxResult)MessageBox.Show(message, caption, (MessageBoxButton)button, (MessageBoxImage)image);
        }
    }
}
