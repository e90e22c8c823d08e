/*
 * Contract for a view model exposing a settable top title, routed click handlers for check boxes
 * and hyperlinks, and a parameterless template callback.
 */
using System.Windows;


namespace GALDALOR.Commons.GenericDataControl.Interface
{

    /// <summary>
    /// Actions available in the generic data
    /// </summary>
    public interface IGenericGlobalDataBaseViewModel
    {
        string TopTitle { get; set; }

        void CheckBox_Click(object sender, RoutedEventArgs routedEventArgs);
        void Hyperlink_Click(object sender, RoutedEventArgs routedEventArgs);
        void OnTemplateApplyPost();
    }
}
