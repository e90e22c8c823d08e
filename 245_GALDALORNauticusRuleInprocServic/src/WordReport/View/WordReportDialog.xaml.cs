/*
 * Hosts the Word report dialog for cross-section results. It builds a WordReportDialogViewModel
 * from the aggregator, the workspace facade and the results provider, and binds that view model as
 * the DataContext.
 */
using System;
using System.Windows.Controls;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.View
{
  public partial class WordReportDialog : IDisposable
  {
    #region Private fields

    private readonly WordReportDialogViewModel _viewModel;
    #endregion

    #region Constructor

    public WordReportDialog(IEventAggregator eventAggregator, IWorkspaceFacade workspaceFacade, ICrossSectionResultsProvider crossSectionResultsProvider)
    {
      InitializeComponent();

      _viewModel = new WordReportDialogViewModel(eventAggregator, workspaceFacade, crossSectionResultsProvider);

      DataContext = _viewModel;
    }

    #endregion

    #region Public methods

    public void Dispose()
    {
      // The DataContext is detached first, so bindings stop reading the view model before it is
      // disposed.
      DataContext = null;
      _viewModel.Dispose();
    }

    #endregion
  }
}
