/*
 * Creates a Plot for a source concept in a fixed order. It picks a target folder, creates and
 * names the plot, lets the subclass fill it through CreatePlotCore, then selects and opens it.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class PlotWizardModel : ValidatableObject
    {
        protected readonly Concept Source;

        protected abstract void CreatePlotCore(Plot plot, IWorkspaceService workspaceService);
        protected abstract CompositeConcept GetDefaultPlotFolder();

        protected PlotWizardModel(Concept source)
        {
            Source = source;
        }

        public void CreatePlot(IWorkspaceService workspaceService)
        {
            var workspace = (WorkspaceBase)workspaceService.GetCurrentWorkspace();
            // The workspace's first valid Plot parent is used only when the subclass returns null.
            var targetFolder = GetDefaultPlotFolder() ?? workspace.FirstValidParent(typeof (Plot));
            // A source named "Beam" yields a plot named "BeamPlot".
            var name = Source.Name + "Plot";
            var plot = (Plot)workspaceService.CreateConcept(typeof(Plot), targetFolder, name);

            // The subclass fills the plot before it is selected and opened.
            CreatePlotCore(plot, workspaceService);
            workspaceService.SetSelectedConcepts(null, new[] { plot });
            plot.Open();
        }
    }
}
