/*
 * Marks a workspace concept that can build an OxyPlot model of itself for display.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OxyPlot;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public interface IPlottable : IConcept, IWorkspaceObject, IRelationalObject
    {
        PlotModel GetPlotModel();
    }
}
