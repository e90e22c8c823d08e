/*
 * Tree node for a model's import results that closes the results table when opened, and when a 2D
 * color plot is reset to defaults while the node is selected. At construction it subscribes to
 * color plot changes through the event aggregator taken from the service container, and Dispose
 * unsubscribes the stored tokens.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Windows.Input;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
  public class ModelResultsNode : ImportTreeNode, IDisposable
  {
    private readonly IEventAggregator _eventAggregator;
    public ImportDiagnosis ImportResult { get; }
    private readonly List<SubscriptionToken> _subscriptionTokens = [];

    public ModelResultsNode(string name, TreeNodeCategory category, ImportDiagnosis importResult, params IImportTreeNode[] children) : base(name, category, children)
    {
      ImportResult = importResult;
      OpenCommand = new DelegateCommand(OpenAction);

      _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
      // Without an aggregator the node never subscribes and the token list stays empty, so Dispose
      // loops zero times.
      if (_eventAggregator is null)
      {
        return;
      }
      _subscriptionTokens.Add(_eventAggregator.Subscribe<ColorPlotDataChanged>(OnColorPlotDataChanged));
    }

    public void Dispose()
    {
      foreach (var token in _subscriptionTokens)
      {
        _eventAggregator.Unsubscribe(token);
      }
    }

    private void CloseAction()
    {
      ImportResultsTreeViewPlugin.GridViewModel?.CloseResultsTable();
    }

    private void OpenAction()
    {
      CloseAction();
    }

    public override ICommand OpenCommand { get; }

    /// <summary>
    /// Only the selected node reacts, and 3D changes are ignored. Of the remaining cases, only
    /// RestoreDefault closes the table.
    /// </summary>
    public void OnColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged)
    {
      if (!IsSelected)
        return;

      if (colorPlotDataChanged.Is3d)
        return;

      if (colorPlotDataChanged.VerificationColorCase == VerificationColorCase.RestoreDefault)
      {
        CloseAction();
      }
    }
  }
}
