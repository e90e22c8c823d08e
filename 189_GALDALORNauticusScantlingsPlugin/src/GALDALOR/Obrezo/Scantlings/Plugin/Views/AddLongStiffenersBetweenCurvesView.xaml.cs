/*
 * Code-behind for the between-curves stiffener inputs. Focusing an expression box turns on the
 * matching pick mode in an AddStiffenerPathModelCurves_ViewModel data context, and leaving any box
 * turns every pick mode off.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddLongStiffenersBetweenCurvesView.xaml
    /// </summary>
    public partial class AddLongStiffenersBetweenCurvesView
    {
        public AddLongStiffenersBetweenCurvesView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Null when the data context is of another type, so each handler below then does nothing.
        /// </summary>
        private AddStiffenerPathModelCurves_ViewModel _standardViewModel => DataContext as AddStiffenerPathModelCurves_ViewModel;

        private void StartAtExpression_GotFocus(object sender, RoutedEventArgs e) => _standardViewModel?.EnablePicker_StartAt();
        private void EndAtExpression_GotFocus(object sender, RoutedEventArgs e) => _standardViewModel?.EnablePicker_EndAt();
        private void End1Expression_GotFocus(object sender, RoutedEventArgs e) => _standardViewModel?.EnablePicker_End1();
        private void End2Expression_GotFocus(object sender, RoutedEventArgs e) => _standardViewModel?.EnablePicker_End2();
        private void Expression_LostFocus(object sender, RoutedEventArgs e) => _standardViewModel?.DisableAllPickModes();
    }
}
