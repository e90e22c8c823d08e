/*
 * Lets a workspace concept report whether it can build a plot wizard model and then build one.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public interface IProvidesPlotWizardModel : IConcept, IWorkspaceObject, IRelationalObject
    {
        bool CanCreatePlotWizardModel();
        PlotWizardModel CreatePlotWizardModel();
    }
}
