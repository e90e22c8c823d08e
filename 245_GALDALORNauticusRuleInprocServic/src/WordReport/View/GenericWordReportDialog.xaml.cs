/*
 * Hosts the generic Word report dialog. The constructor builds a GenericWordReportDialogViewModel
 * from the injected services, makes it the DataContext, and subscribes to two aggregator messages
 * that bracket report preparation. GwrnPrepareEditorView turns the status label red with a wait
 * text and disables the whole containing window. GwrnRestoreEditorViewZoom sets the label back to
 * black and re-enables the window. Unloading the control closes the docked dialog by its title,
 * and Dispose releases the view model, the subscriptions and the Unloaded handler once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.View
{
  public partial class GenericWordReportDialog : IDisposable
  {
    #region Private fields

    private readonly IDockDialogService _dockDialogService;
    private readonly IEventAggregator _eventAggregator;
    private readonly GenericWordReportDialogViewModel _viewModel;
    /// <summary>
    /// Tokens for the two subscriptions made in the constructor; Dispose hands each back to the
    /// aggregator to unsubscribe.
    /// </summary>
    private readonly List<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();
    private bool isDisposed;
    private readonly string _dialogTitle;

    #endregion

    #region Constructor

    public GenericWordReportDialog(IDockDialogService dockDialogService, string dialogTitle, IEventAggregator eventAggregator, IWorkspaceFacade workspaceFacade, ITransverseBulkheadResultsProvider transverseBulkheadResultsProvider)
    {
      InitializeComponent();

      _viewModel = new GenericWordReportDialogViewModel(eventAggregator, workspaceFacade, transverseBulkheadResultsProvider);

      _eventAggregator = eventAggregator;
      _dockDialogService = dockDialogService;
      _dialogTitle = dialogTitle;

      _subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnPrepareEditorView>(OnGwrnPrepareEditorView));
      _subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnRestoreEditorViewZoom>(OnGwrnRestoreEditorViewZoom));

      DataContext = _viewModel;

      Unloaded += OnDialogUnloaded;
    }

    #endregion

    #region Public methods

    public void Dispose()
    {
      Dispose(true);
    }

    #endregion

    #region Protected methods

    protected virtual void Dispose(bool disposing)
    {
      if (isDisposed)
        return;

      if (disposing)
      {
        // The DataContext is cleared before the view model is disposed, so bindings detach from it
        // first. A second call returns early through the isDisposed flag.
        DataContext = null;
        _viewModel.Dispose();

        foreach (var subscriptionToken in _subscriptionTokens)
          _eventAggregator.Unsubscribe(subscriptionToken);

        Unloaded -= OnDialogUnloaded;
      }

      isDisposed = true;
    }
    #endregion

    #region Event handlers
    private void ItemFilter(object sender, FilterEventArgs e)
    {
      var documentRow = e.Item as Model.PrescriptiveReportContent;
      if (documentRow == null)
        return;
      // Rows flagged DoNotDisplay are hidden from the filtered view. Items of any other type
      // return early and keep the default acceptance.
      e.Accepted = !documentRow.DoNotDisplay;
    }

    private void OnGwrnPrepareEditorView(GwrnPrepareEditorView gwrnPrepareEditorView)
    {
      lblGenerate.Text = "Report is being prepared. Please wait...";
      lblGenerate.Foreground = new SolidColorBrush(Colors.Red);
      // Disabling the parent window blocks all input to it until GwrnRestoreEditorViewZoom
      // arrives.
      Window.GetWindow(this).IsEnabled = false;
    }

    private void OnGwrnRestoreEditorViewZoom(GwrnRestoreEditorViewZoom gwrnRestoreEditorViewZoom)
    {
      lblGenerate.Text = "Generate report";
      lblGenerate.Foreground = new SolidColorBrush(Colors.Black);
      Window.GetWindow(this).IsEnabled = true;
    }

    private void OnDialogUnloaded(object sender, RoutedEventArgs e)
    {
      // The docked dialog is closed by the title passed to the constructor; nothing happens if no
      // dock service was given.
      _dockDialogService?.Close(_dialogTitle);
    }
    #endregion
  }
}
