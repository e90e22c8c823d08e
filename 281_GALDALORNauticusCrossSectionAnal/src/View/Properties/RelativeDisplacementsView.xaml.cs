/*
 * Code-behind for a selection handler that catches the special import entry in a
 * relative-displacement list and asks the view model to open an import dialog. Any other selection
 * returns early and is left alone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View.Properties;

public partial class RelativeDisplacementsView
{
    public RelativeDisplacementsView() => InitializeComponent();

    private void OnRelativeDisplacementSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.OfType<IRelativeDisplacementEntry>().FirstOrDefault()?.Id != ImportNewRelativeDisplacement.StaticId)
            return;
        // Marking the event handled stops further handlers from treating the import entry as a
        // normal selection.
        e.Handled = true;
        ((ViewModel.Properties.RelativeDisplacementsViewModel)DataContext).ShowImportNewRelativeDisplacementDialog();
    }
}
