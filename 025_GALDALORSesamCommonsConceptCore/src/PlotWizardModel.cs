/*
 * Base for wizards that build a plot from a source concept. CreatePlot creates a plot named after
 * the source, with a Plot suffix, in the workspace's first valid plot parent. It then lets the
 * subclass fill the plot, selects it, and opens it.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class PlotWizardModel : ValidatableObject
    {
        protected readonly Concept Source;

        protected PlotWizardModel(Concept source)
        {
            Source = source;
        }

        protected abstract void CreatePlotCore(Plot plot, IWorkspaceService workspaceService);

        public void CreatePlot(IWorkspaceService workspaceService)
        {
            CompositeConcept plots = ((WorkspaceBase)workspaceService.GetCurrentWorkspace()).FirstValidParent(typeof(Plot));
            string name = Source.Name + "Plot";
            Plot plot = (Plot)workspaceService.CreateConcept(typeof(Plot), plots, name);

            CreatePlotCore(plot, workspaceService);

            workspaceService.SetSelectedConcepts(null, new[] { plot });
            plot.Open();
        }
    }
}
