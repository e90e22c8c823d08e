/*
 * Describes the transverse bulkhead report option with a fixed name; its save command is built
 * once from three option lists, the element list and the workspace facade.
 */
using System.Collections.Generic;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class TransverseBulkheadReport : IReportType
    {
        public TransverseBulkheadReport (SynchronizationContext synchronizationContext,
            ObservableList<PrescriptiveReportContent> modelInputOptions,
            ObservableList<PrescriptiveReportContent> compLoadOptions,
            ObservableList<PrescriptiveReportContent> calculatedOptions,
            List<GenericWordReportElement> elementList, 
            IWorkspaceFacade workspaceFacade)
            {
                // The command is created here and exposed read-only, so every reader gets the same
                // instance.
                SaveReportCommand = new SaveTransverseBulkheadReportCommand(synchronizationContext, modelInputOptions, compLoadOptions, calculatedOptions, elementList, workspaceFacade);
            }


        public ISaveReportCommand SaveReportCommand { get; }

        public string Name => "Transverse Bulkhead Report";
        
        
    }
    
}
