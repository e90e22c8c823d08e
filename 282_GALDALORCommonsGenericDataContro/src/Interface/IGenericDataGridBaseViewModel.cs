/*
 * Declares the handlers a data grid's view model supplies for checkbox clicks, hyperlink clicks
 * and loading.
 */
using System.Windows;

namespace GALDALOR.Commons.GenericDataControl.Interface
{
    public interface IGenericDataGridBaseViewModel
    {
        void CheckBox_Click(object sender, RoutedEventArgs routedEventArgs);
        void Hyperlink_Click(object sender, RoutedEventArgs routedEventArgs);
        void DoLoaded();
    }
}
