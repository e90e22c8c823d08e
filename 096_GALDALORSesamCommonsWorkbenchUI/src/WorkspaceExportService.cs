/*
 * Exports the given concepts to Excel by building a report generator from the passed services and
 * generating a report for the current workspace; no state is kept between calls.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	using System.Collections.Generic;

	using GALDALOR.Sesam.Commons.ApplicationCore;
	using GALDALOR.Sesam.Commons.ConceptCore;

	public class WorkspaceExportService : IWorkspaceExportService
	{
		#region Public Methods and Operators

		public void ExportToExcel(
			ILocalizationService localizationService,
			IWorkspaceService workspaceService,
			IEnumerable<IConcept> concepts)
		{
			WorkspaceReportGenerator generator = new WorkspaceReportGenerator(localizationService, workspaceService);
			generator.GenerateReport(workspaceService.GetCurrentWorkspace(), concepts);
		}

		#endregion
	}
}
