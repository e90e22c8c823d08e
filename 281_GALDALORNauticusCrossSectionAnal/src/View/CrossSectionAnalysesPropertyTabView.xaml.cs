/*
 * Code-behind of a WPF view that asks its view model to refresh the shown properties whenever the
 * analysis selection changes.
 */
using System.Windows;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View;

public partial class CrossSectionAnalysesPropertyTabView
{
    public CrossSectionAnalysesPropertyTabView() => InitializeComponent();

    private void OnAnalysisSelectionChanged(object sender, RoutedEventArgs e)
        => (DataContext as CrossSectionAnalysesPropertyTabViewModel)?.RefreshProperties();
}
