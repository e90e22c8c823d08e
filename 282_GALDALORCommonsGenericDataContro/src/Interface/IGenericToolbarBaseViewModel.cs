using System.Windows;

namespace GALDALOR.Commons.GenericDataControl.Interface
{
    /// <summary>
    /// Actions available in the generic data control
    /// </summary>
    public interface IGenericToolbarBaseViewModel
    {
        /// <summary>
        /// One shared handler for all toolbar buttons; the sender identifies the button.
        /// </summary>
        void ToolbarButton_Click(object sender, RoutedEventArgs routedEventArgs);
    }
}
