using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Service definition for exporting workspace objects.
	/// </summary>
	public interface IWorkspaceExportService
	{
		/// <summary>
		/// Exports workspace objects to an Excel workbook.
		/// </summary>
		/// <param name="localizationService">Localization service.</param>
		/// <param name="workspaceService">Workspace service.</param>
		/// <param name="concepts">Concepts to export.</param>
		void ExportToExcel( ILocalizationService localizationService, IWorkspaceService workspaceService, IEnumerable<IConcept> concepts );
	}
}
