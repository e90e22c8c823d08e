/*
 * Implements IPlotExportService with no members of its own.
 */
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class PlotExportService : IPlotExportService
    {
    }
}
