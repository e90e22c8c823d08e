/*
 * Abstract base for the Word report dialog view models. It holds the aggregator and workspace
 * facade, and its detailed, summary and unselect commands defer to derived classes. Report
 * generation runs as a message chain over Leaves: index 0 first asks for the editor view to be
 * prepared, and each leaf selected for a plot is opened and a plot file is requested. Each
 * GwrnCreatedPlotFile stores the returned file and advances the chain. Moving past the last leaf
 * restores the editor and calls ContinueSaveReport. Helpers cover option checking, recursive
 * selection tests, the save dialog, the report folder, timestamped names and a busy cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Commands;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel
{
  public abstract class BaseDialogViewModel : Observable, IDisposable
  {
    #region Protected fields

    protected readonly IEventAggregator _eventAggregator;
    protected readonly IWorkspaceFacade _workspaceFacade;
    /// <summary>
    /// Tokens of the four subscriptions made in the constructor. Because the list is protected,
    /// derived classes can add their own tokens, and Dispose releases those too.
    /// </summary>
    protected readonly List<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();
    protected string _reportFileName;
    protected bool isDisposed;

    #endregion

    #region Abstract properties

    /// <summary>
    /// Flat list that the plot chain walks by index; every message handler checks the index against
    /// its Count before using it.
    /// </summary>
    public abstract List<GenericWordReportElement> Leaves { get; }
    protected abstract string DefaultFileNamePrefix { get; }
    public abstract bool HasContentSelected { get; } // Only leaves in Left Treeview checked
    protected abstract IReportType CurrentReportType { get; }

    #endregion

    #region Abstract methods

    protected abstract void ContinueSaveReport();
    public abstract void SetGwrDetailed();
    public abstract void SetGwrSummary();
    public abstract void UnselectAll();
    protected abstract void SetReportContentPrepared(bool isPrepared);

    #endregion

    #region Constructor

    /// <summary>
    /// Both services are required. Subscribing here makes the handlers live as soon as the object
    /// exists, before any derived constructor body runs.
    /// </summary>
    protected BaseDialogViewModel(IEventAggregator eventAggregator, IWorkspaceFacade workspaceFacade)
    {
      if (eventAggregator == null)
        throw new ArgumentNullException(nameof(eventAggregator));
      if (workspaceFacade == null)
        throw new ArgumentNullException(nameof(workspaceFacade));

      _eventAggregator = eventAggregator;
      _workspaceFacade = workspaceFacade;

      _subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnOpenedLeaf>(OnGwrnOpenedLeaf));
      _subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnPreparedEditorView>(OnGwrnPreparedEditorView));
      _subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnCreatedPlotFile>(OnGwrnCreatedPlotFile));
      _subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnResultsTreeUpdated>(OnGwrnResultsTreeUpdated));
    }
    #endregion

    #region Commands

    private ICommand _gwrDetailedCommand;
    private ICommand _gwrSummaryCommand;
    private ICommand _gwrUnselectCommand;

    /// <summary>
    /// Each flag is passed by value when its command is first created and cached, so setting it
    /// later does not change that command.
    /// </summary>
    public bool CanExecuteGwrDetailedCommand { get; set; } = true;
    public ICommand GwrDetailedCommand
    {
      get
      {
        return _gwrDetailedCommand ?? (_gwrDetailedCommand = new CommandHandler(
                 () =>
                 {
                   SetGwrDetailed();
                 }, CanExecuteGwrDetailedCommand));
      }
    }

    public bool CanExecuteGwrSummaryCommand { get; set; } = true;
    public ICommand GwrSummaryCommand
    {
      get
      {
        return _gwrSummaryCommand ?? (_gwrSummaryCommand = new CommandHandler(
                 () =>
                 {
                   SetGwrSummary();
                 }, CanExecuteGwrSummaryCommand));
      }
    }

    public bool CanExecuteGwrUnselectCommand { get; set; } = true;
    public ICommand GwrUnselectCommand
    {
      get
      {
        return _gwrUnselectCommand ?? (_gwrUnselectCommand = new CommandHandler(
                 () =>
                 {
                   UnselectAll();
                 }, CanExecuteGwrUnselectCommand));
      }
    }

    #endregion

    #region ISaveReportCommand
    protected ISaveReportCommand _saveReportCommand;

    public ISaveReportCommand SaveReportCommand
    {
      get
      {
        // The command is taken lazily from the current report type and then cached. If
        // CurrentReportType is null, the getter returns null and tries again on the next read. A
        // later change of report type does not replace a cached command unless the setter is used.
        if (_saveReportCommand == null && CurrentReportType != null)
        {
          _saveReportCommand = CurrentReportType.SaveReportCommand;
        }
        return _saveReportCommand;
      }

      set
      {
        _saveReportCommand = value;
        RaisePropertyChanged("SaveReportCommand");
      }
    }
    #endregion
    #region Properties
    protected IWorkspaceItem _currentWorkspaceItem;

    protected IWorkspaceItem CurrentWorkspaceItem
    {
      get
      {
        return _currentWorkspaceItem;
      }
      set
      {
        // Interface references compare by identity, so OnCurrentWorkspaceItemChanged runs only
        // when a different object is assigned.
        if (_currentWorkspaceItem == value)
          return;
        _currentWorkspaceItem = value;
        OnCurrentWorkspaceItemChanged();
      }
    }

    protected virtual void OnCurrentWorkspaceItemChanged()
    {
    }
    protected virtual void OnGwrnResultsTreeUpdated(GwrnResultsTreeUpdated message)
    {
      // Each results tree update re-reads the facade's current item, which fires the change hook
      // only if that item differs.
      CurrentWorkspaceItem = _workspaceFacade.CurrentItem;
    }

    #endregion

    #region NEXT: PICTURE OR SAVE REPORT
    /// <summary>
    /// The argument is the index just finished, and -1 starts a new run. With three leaves, -1
    /// becomes 0 and the editor view is prepared. Calls with 0 and 1 become 1 and 2 and process
    /// those leaves. A call with 2 becomes 3, which equals Count, so the report is marked prepared,
    /// the editor is restored and the save continues. Arguments below -1 do nothing.
    /// </summary>
    protected void ContinueWithPicturesOrSaveReport(int leafIndex)
    {
      leafIndex++;
      if (leafIndex < 0)
        return;
      if (leafIndex == 0)
      {
        SetReportContentPrepared(false);
        // No leaf is opened yet; the chain resumes in OnGwrnPreparedEditorView when that message
        // comes back with index 0.
        _eventAggregator.Publish(new GwrnPrepareEditorView(leafIndex));
      }
      else if (leafIndex < Leaves.Count())
      {
        //next leaf...
        OpenLeaf2TakePicture(leafIndex);
      }
      else
      {
        //Last leaf...
        SetReportContentPrepared(true);
        // restore editor view page
        _eventAggregator.Publish(new GwrnRestoreSavedLeaf());
        // The generic dialog also listens for this message to restore its label and re-enable its
        // window.
        _eventAggregator.Publish(new GwrnRestoreEditorViewZoom());

        //SAVE REPORT
        ContinueSaveReport();
      }
    }
    #endregion

    #region EVENT HANDLER

    private void OnGwrnCreatedPlotFile(GwrnCreatedPlotFile gwrnCreatedPlotFile)
    {
      // The plot file is stored on the leaf before the chain advances, so ContinueSaveReport sees
      // every generated picture. An out-of-range index ends the chain and clears the override
      // cursor.
      if (gwrnCreatedPlotFile.LeafIndex >= 0 && gwrnCreatedPlotFile.LeafIndex < Leaves.Count())
      {
        Leaves[gwrnCreatedPlotFile.LeafIndex].PlotFile = gwrnCreatedPlotFile.PlotFile;
        ContinueWithPicturesOrSaveReport(gwrnCreatedPlotFile.LeafIndex);
      }
      else
      {
        //Illegal situation...
        System.Windows.Input.Mouse.OverrideCursor = null;
      }
    }
    private void OnGwrnOpenedLeaf(GwrnOpenedLeaf gwrnOpenedLeaf)
    {
      // The plot request is sent only after the leaf reports that it has opened, which keeps
      // opening and capture in order.
      if (gwrnOpenedLeaf.LeafIndex >= 0 && gwrnOpenedLeaf.LeafIndex < Leaves.Count())
      {
        //Next (postponed) operation after opening Leaf...
        _eventAggregator.Publish(new GwrnCreatePlotFile(gwrnOpenedLeaf.LeafIndex));
      }
      else
      {
        //Illegal situation...
        System.Windows.Input.Mouse.OverrideCursor = null;
      }
    }

    private void OnGwrnPreparedEditorView(GwrnPreparedEditorView gwrnPreparedEditorView)
    {
      // An out-of-range index here is ignored, and the cursor is left as it is.
      if (gwrnPreparedEditorView.LeafIndex >= 0 && gwrnPreparedEditorView.LeafIndex < Leaves.Count())
      {
        //Next call, take Picture...
        OpenLeaf2TakePicture(gwrnPreparedEditorView.LeafIndex);
      }
    }

    /// <summary>
    /// This method is a Chain Of Responsibility... (First call)
    /// </summary>
    /// <param name="leafIndex"></param>
    private void OpenLeaf2TakePicture(int leafIndex)
    {
      if (leafIndex >= 0 && leafIndex < Leaves.Count())
      {
        // A leaf not chosen for a plot gets an empty PlotFile, and the chain calls straight on to
        // the next index. A run of such leaves therefore advances without sending any messages.
        if (Leaves[leafIndex].IsSelectedPlot.GetValueOrDefault())
        {
          Console.WriteLine("Create plot for " + Leaves[leafIndex].Path);
          _eventAggregator.Publish(new GwrnOpenLeaf(leafIndex, Leaves[leafIndex].OpenCommand));
        }
        else
        {
          Leaves[leafIndex].PlotFile = string.Empty;
          ContinueWithPicturesOrSaveReport(leafIndex);
        }
      }
      else
      {
        // Reached only for an invalid index; clearing the override cursor ends the run.
        System.Windows.Input.Mouse.OverrideCursor = null;
      }
    }

    #endregion

    #region HELPERS
    /// <summary>
    /// Hidden options keep their state. A visible option becomes checked only if it is enabled and
    /// the predicate agrees. Because of short-circuit evaluation, the predicate is not called for
    /// disabled options, and these always end unchecked.
    /// </summary>
    protected void SetOptionsChecked(ObservableList<PrescriptiveReportContent> options, Func<PrescriptiveReportContent, bool> predicate)
    {
      if (options == null)
        return;

      foreach (var option in options)
      {
        if (!option.DoNotDisplay)
        {
          option.IsChecked = option.IsEnabled && predicate(option);
        }
      }
    }

    /// <summary>
    /// Depth-first search that tests a parent before its children and returns on the first match. A
    /// null list, or no match, yields false.
    /// </summary>
    protected bool AnyElementRecursive(List<GenericWordReportElement> elementList,
      Func<GenericWordReportElement, bool> predicate)
    {
      if (elementList == null)
        return false;

      foreach (var element in elementList)
      {
        if (predicate(element))
        {
          return true;
        }

        if (element.Children != null && element.Children.Count > 0)
        {
          if (AnyElementRecursive(element.Children, predicate))
          {
            return true;
          }
        }
      }
      return false;
    }

    protected bool AnyPlotSelectedRecursive(List<GenericWordReportElement> elementList)
    {
      return AnyElementRecursive(elementList, e => e.IsSelectedPlot.GetValueOrDefault());
    }

    protected bool AnyTableSelectedRecursive(List<GenericWordReportElement> elementList)
    {
      return AnyElementRecursive(elementList, e => e.IsSelected.GetValueOrDefault());
    }

    /// <summary>
    /// defaultDirectory is dereferenced, so it must not be null. The dialog is owned by the
    /// application's main window and asks before overwriting. On cancel, selectedFileName is null
    /// and the result is false.
    /// </summary>
    protected bool ShowSaveReportDialog(string defaultFileName, System.IO.DirectoryInfo defaultDirectory, out string selectedFileName)
    {
      var savefiledialog = new SaveFileDialog
      {
        OverwritePrompt = true,
        DefaultExt = ".docx",
        InitialDirectory = defaultDirectory.FullName,
        FileName = defaultFileName + ".docx",
        Filter = "Word Report (.docx)|*.docx",
        Title = "Word Report",
      };
      var result = savefiledialog.ShowDialog(System.Windows.Application.Current.MainWindow);
      selectedFileName = result == true ? savefiledialog.FileName : null;
      return result == true;
    }

    /// <summary>
    /// Builds a map from Id to checked state across all the given lists, skipping null lists and
    /// options with an empty Id. Dictionary.Add throws if the same Id appears twice, within one
    /// list or across lists.
    /// </summary>
    protected Dictionary<string, object> CollectReportOptions(params ObservableList<PrescriptiveReportContent>[] optionLists)
    {
      var reportOptions = new Dictionary<string, object>();
      foreach (var optionList in optionLists)
      {
        if (optionList != null)
        {
          foreach (var option in optionList)
          {
            if (!string.IsNullOrEmpty(option.Id))
            {
              reportOptions.Add(option.Id, option.IsChecked);
            }
          }
        }
      }
      return reportOptions;
    }

    protected System.IO.DirectoryInfo GetOrCreateReportDirectory()
    {
      // A new facade instance is created here instead of using the injected one. The folder is the
      // Report subfolder of its workspace directory and is created on first use.
      var workspaceFacade = new WorkspaceFacade();
      WorkspaceInfo.InitializeSpecialVesselFolder(workspaceFacade.ShipData.CsisShipData.VesselId);
      var reportDirectory = new System.IO.DirectoryInfo(System.IO.Path.Combine(workspaceFacade.WorkspaceDirectory.FullName, "Report"));
      if (!reportDirectory.Exists)
        reportDirectory.Create();
      return reportDirectory;
    }

    protected string GenerateTimestampedFileName(string baseFileName, string suffix = "")
    {
      // The hour has no leading zero and the minutes have two digits, so 9:05 gives 905 and 14:30
      // gives 1430. The result is the base name, then the suffix, then an underscore and the
      // timestamp, with no extension.
      string timestamp = string.Format("{0:yyyy-MM-dd_Hmm}", DateTime.Now);
      return baseFileName + suffix + "_" + timestamp;
    }

    /// <summary>
    /// Shows the wait cursor while the action runs. A failure is logged and rethrown unchanged, and
    /// the cursor override is cleared in every case.
    /// </summary>
    protected void ExecuteWithBusyCursor(Action action)
    {
      try
      {
        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        action();
      }
      catch (Exception e)
      {
        LogService.Error($"Error during report generation: {e.Message}", e, true, false);
        throw;
      }
      finally
      {
        System.Windows.Input.Mouse.OverrideCursor = null;
      }
    }

    protected void SetLeafSelection(
      Func<GenericWordReportElement, bool> tableSelector = null,
      Func<GenericWordReportElement, bool> plotSelector = null)
    {
      // A null selector leaves its flag untouched, so callers can set table selection, plot
      // selection or both in one pass over Leaves.
      if (Leaves is null)
        return;

      foreach (var leaf in Leaves)
      {
        if (tableSelector != null)
          leaf.IsSelected = tableSelector(leaf);

        if (plotSelector != null)
          leaf.IsSelectedPlot = plotSelector(leaf);
      }
    }

#endregion

    #region IDisposable

    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      // The flag turns repeated calls into no-ops. The protected virtual overload lets derived
      // classes release their own resources and then call down to this one.
      if (isDisposed)
        return;

      if (disposing)
      {
        foreach (var subscriptionToken in _subscriptionTokens)
          _eventAggregator.Unsubscribe(subscriptionToken);
      }

      isDisposed = true;
    }

    #endregion
  }
}
