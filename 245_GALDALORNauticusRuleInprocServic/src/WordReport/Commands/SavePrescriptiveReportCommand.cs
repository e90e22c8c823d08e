/*
 * Adapts the shared SaveReportCommand to the prescriptive report by supplying the default file
 * name and the action that generates the report. Every ICommand and ISaveReportCommand member
 * forwards to that inner command, so enablement, event subscriptions and the prepared flag all
 * live there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    internal class SavePrescriptiveReportCommand : ISaveReportCommand
    {
        private readonly ISaveReportCommand _command;

        public SavePrescriptiveReportCommand(SynchronizationContext synchronizationContext,
            ObservableList<PrescriptiveReportContent> contentSelection, List<GenericWordReportElement> resultStatusPlotElementList, Dictionary<string, object> variables)
        {
            // The lambda captures references to the selection, plot element list and variables, so
            // changes made to those objects after construction are seen when the report runs.
            _command = new SaveReportCommand(synchronizationContext, "ReportPrescriptive", (crossSectionResults, filePathWithoutExtension) =>
            {
                // The first selected result's task model runner builds one report for all selected
                // results; CanExecute requires at least one selected position, so First has an
                // element on the normal command path.
                crossSectionResults.First().TaskModelRunner.TryRunPrescriptiveReportTaskModel(filePathWithoutExtension,
                     crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
            });
        }

        public bool CanExecute(object parameter)
        {
            return _command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _command.Execute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public void InvalidateCanExecute(object sender)
        {
            _command.InvalidateCanExecute(sender);
        }

        public bool IsReportContentPrepared
        {
            get => _command.IsReportContentPrepared;
            set => _command.IsReportContentPrepared = value;
        }
    }
}
