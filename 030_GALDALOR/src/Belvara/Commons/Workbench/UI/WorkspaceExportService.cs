/*
 * Exports the current workspace's report for the given concepts by building a
 * WorkspaceReportGenerator from the caller's services on each call.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Belvara.Commons.ApplicationCore;
using GALDALOR.Belvara.Commons.ConceptCore;
using GALDALOR.Belvara.Commons.ConceptCore.ReportGenerator;
using System.Collections.Generic;

namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    public class WorkspaceExportService : IWorkspaceExportService
    {
        public void ExportToExcel(ILocalizationService localizationService, IWorkspaceService workspaceService, IEnumerable<IConcept> concepts, IExceptionService exceptionService)
        {
            // A fresh generator is built on every call, so no state carries over from one export
            // to the next.
            var reportGenerator = new WorkspaceReportGenerator(localizationService, workspaceService, exceptionService);
            reportGenerator.GenerateReport(workspaceService.GetCurrentWorkspace(), concepts);
        }
    }
}
