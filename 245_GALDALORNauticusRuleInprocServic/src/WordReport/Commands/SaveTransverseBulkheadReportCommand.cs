using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using IWorkspaceFacade = GALDALOR.Nauticus.RuleInprocService.Model.IWorkspaceFacade;
using GALDALOR.Sesam.Commons.ApplicationCore;

// Alias to avoid conflict with the other IWorkspaceFacade

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    /// <summary>
    /// Command for displaying report for Transverse bulkhead load calculations
    /// </summary>
    /// <seealso cref="GALDALOR.Nauticus.RuleInprocService.WordReport.Commands.ISaveReportCommand" />
    internal class SaveTransverseBulkheadReportCommand : ISaveReportCommand
    {
        public bool IsReportContentPrepared { get; set; } = true;

        /// <summary>
        /// Starts with an empty handler so Invoke never meets a null delegate when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler CanExecuteChanged = (a,e) => { };

        private readonly SynchronizationContext _synchronizationContext;
        private readonly ObservableList<PrescriptiveReportContent> _modelInputOptions;
        private readonly ObservableList<PrescriptiveReportContent> _compLoadOptions;
        private readonly ObservableList<PrescriptiveReportContent> _calculatedOptions;
        private readonly List<GenericWordReportElement> _elementList;
        private readonly IWorkspaceFacade _workspaceFacade;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveTransverseBulkheadReportCommand"/> class.
        /// </summary>
        /// <param name="synchronizationContext">The synchronization context.</param>
        /// <param name="modelInputOptions">The model Input options.</param>
        /// <param name="compLoadOptions">The component load options.</param>
        /// <param name="calculatedOptions">The calculated options.</param>
        /// <param name="elementList">The element list.</param>
        /// <param name="workspaceFacade">The workspace facade.</param>
        public SaveTransverseBulkheadReportCommand(SynchronizationContext synchronizationContext,
            ObservableList<PrescriptiveReportContent> modelInputOptions,
            ObservableList<PrescriptiveReportContent> compLoadOptions,
            ObservableList<PrescriptiveReportContent> calculatedOptions,
            List<GenericWordReportElement> elementList,
            IWorkspaceFacade workspaceFacade)
        {
            _synchronizationContext = synchronizationContext;
            _modelInputOptions = modelInputOptions;
            _compLoadOptions = compLoadOptions;
            _calculatedOptions = calculatedOptions;
            _elementList = elementList;
            _workspaceFacade = workspaceFacade;
        }

        /// <summary>
        /// Invalidates the non move visible state of the <see cref="SaveTransverseBulkheadReportCommand" />.
        /// </summary>
        /// <param name="sender"></param>
        public void InvalidateCanExecute(object sender)
        {
            // CanExecuteChanged must be raised on the captured UI context; from another thread the
            // call is posted there instead of run inline.
            if (ReferenceEquals(_synchronizationContext, SynchronizationContext.Current))
            {
                InvokeCanExecuteChanged(sender);
            }
            else
            {
                _synchronizationContext.Post(InvokeCanExecuteChanged, sender);
            }
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.
        /// If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>
        /// true if this command can be executed; otherwise, false.
        /// </returns>
        public bool CanExecute(object parameter) => HasAnySelection() && IsReportContentPrepared;

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.
        /// If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // A null, non-string or empty parameter is logged and ignored rather than thrown.
            if(!(parameter is string reportFileName) || string.IsNullOrEmpty(reportFileName))
            {
                LogService.Error("Report filename is required but was not provided.");
                return;
            }
            SaveReport(reportFileName);
        }

        /// <summary>
        /// Save the BulkHeadReport.
        /// </summary>
        /// <param name="reportFileName">Name of the report.</param>
        public void SaveReport(string reportFileName)
        {
            // The wait cursor is always reset in the finally block, even when saving throws.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // An existing file is deleted before the report task writes the new one.
                if (File.Exists(reportFileName))
                {
                    File.Delete(reportFileName);
                }

                var path = Path.GetDirectoryName(reportFileName);
                var fileName = Path.GetFileNameWithoutExtension(reportFileName);

                if (path == null || string.IsNullOrEmpty(fileName))
                {
                    LogService.Error($"The path to save report {reportFileName} is not valid.");
                }
                else
                {
                    // The task receives the path without extension, e.g. "C:\r\bulk.docx" becomes
                    // "C:\r\bulk".
                    var filePath = Path.Combine(path, fileName);

                    // Ids must be unique across all three option lists, as Add throws on a
                    // duplicate key; options with empty ids are skipped.
                    var idList = new Dictionary<string, object>();
                    foreach (var options in _modelInputOptions)
                    {
                        if (!string.IsNullOrEmpty(options.Id))
                            idList.Add(options.Id, options.IsChecked);
                    }
                    foreach (var options in _compLoadOptions)
                    {
                        if (!string.IsNullOrEmpty(options.Id))
                            idList.Add(options.Id, options.IsChecked);
                    }
                    foreach (var options in _calculatedOptions)
                    {
                        if (!string.IsNullOrEmpty(options.Id))
                            idList.Add(options.Id, options.IsChecked);
                    }

                    var bulkheadResults = new TransverseBulkheadResultsProvider().GetTransverseBulkheadResultsFor(_workspaceFacade.CurrentItem);
                    // First throws when the current item has no bulkhead results.
                    bulkheadResults.First().TaskModelRunner.TryRunTransverseBulkheadReportTaskModel(filePath, bulkheadResults, _elementList, idList);
                }
            }
            catch(Exception ex)
            {
                LogService.Error($"Error saving transverse bulkhead report: {ex.Message}", ex);
                // The error is logged and then rethrown, so the caller still sees the failure.
                throw;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

        }

        private void InvokeCanExecuteChanged(object sender)
        {
            CanExecuteChanged.Invoke(sender, EventArgs.Empty);
        }

        private bool HasAnySelection()
        {
            // Calculated options are not counted here, so checking only those leaves the command
            // disabled.
            return AnyTableSelected() || AnyPlotSelected() || (_modelInputOptions?.Any(mio => mio.IsChecked) == true)
                   || (_compLoadOptions?.Any(clo => clo.IsChecked) == true);
        }

        private bool AnyTableSelected()
        {
            return AnyElementRecursive(_elementList, e => e.IsSelected == true);
        }

        private bool AnyPlotSelected()
        {
            return AnyElementRecursive(_elementList, e => e.IsSelectedPlot == true);
        }

        /// <summary>
        /// Depth-first search over the element tree; a null list counts as no selection.
        /// </summary>
        private bool AnyElementRecursive(List<GenericWordReportElement> elementList, Func<GenericWordReportElement, bool> predicate)
        {
            if (elementList == null) return false;
            foreach (var item in elementList)
            {
                if (predicate(item)) return true;
                if (item.Children != null && item.Children.Count > 0 && AnyElementRecursive(item.Children, predicate)) return true;
            }
            return false;
        }
    }
}
