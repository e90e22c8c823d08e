/*
 * Routes focus events from the coordinate and object expression fields to picker modes on the view
 * model. Gaining focus in a field enables its picker, leaving any of them disables all pick modes,
 * and unloading the dialog notifies the view model. Every handler does nothing when DataContext is
 * not a SplitOrTrimStiffenersViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public partial class SplitOrTrimStiffenersView
    {
        private SplitOrTrimStiffenersViewModel _standardViewModel => DataContext as SplitOrTrimStiffenersViewModel;

        public SplitOrTrimStiffenersView()
        {
            InitializeComponent();
        }

        private void XExpression_GotFocus(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_X();
        }

        private void YExpression_GotFocus(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_Y();
        }

        private void ZExpression_GotFocus(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_Z();
        }

        private void ObjectExpression_GotFocus(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_Object();
        }

        /// <summary>
        /// One handler serves every expression field, whichever picker was active.
        /// </summary>
        private void Expression_LostFocus(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.DisableAllPickModes();
        }

        private void Dialog_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.OnUnloaded();
        }
    }
}
