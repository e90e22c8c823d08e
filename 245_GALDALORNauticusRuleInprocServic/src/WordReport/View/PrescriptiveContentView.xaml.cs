/*
 * A user control that takes a shared WordReportDialogViewModel as its DataContext. It filters its
 * prescriptive option list so that rows marked DoNotDisplay are hidden, while items of any other
 * type pass through.
 */
using System.Windows.Controls;
using GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.View
{
  public partial class PrescriptiveContentView : UserControl
  {
    public PrescriptiveContentView(WordReportDialogViewModel dataContext)
    {
      InitializeComponent();

      this.DataContext = dataContext;
    }
    private void ItemFilter(object sender, System.Windows.Data.FilterEventArgs e)
    {
      var documentRow = e.Item as Model.PrescriptiveReportContent;
      if (documentRow == null)
        return;
      e.Accepted = !documentRow.DoNotDisplay;
    }
  }
}
