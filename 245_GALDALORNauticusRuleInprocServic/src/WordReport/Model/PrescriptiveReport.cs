/*
 * Describes the prescriptive report option, which has a fixed display name and a save command
 * built from the given content selection, plot elements and variables.
 */
using System.Collections.Generic;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Commands;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class PrescriptiveReport : Observable, IReportType
    {
        public ISaveReportCommand SaveReportCommand { get; }

        public string Name { get; } = "Prescriptive report";

        public PrescriptiveReport(SynchronizationContext synchronizationContext,
            ObservableList<PrescriptiveReportContent> contentSelection,
            List<GenericWordReportElement> resultStatusPlotElementList,
            Dictionary<string, object> variables)
        {
            // Built once, so the save command keeps reading the same list and dictionary objects
            // it received here.
            SaveReportCommand = new SavePrescriptiveReportCommand(synchronizationContext, contentSelection, resultStatusPlotElementList, variables);
        }
    }
}
