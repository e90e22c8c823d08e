/*
 * A user control with no logic of its own; it makes the WordReportDialogViewModel passed in the
 * DataContext for its XAML bindings.
 */
using System.Windows.Controls;
using GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.View
{
  public partial class ShearFlowContentView : UserControl
  {
    public ShearFlowContentView(WordReportDialogViewModel dataContext)
    {
      InitializeComponent();
      this.DataContext = dataContext;
    }
  }
}
