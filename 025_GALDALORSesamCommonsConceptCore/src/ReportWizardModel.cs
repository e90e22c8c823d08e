/*
 * Base for wizards that build a Report from a source concept: CreateReport creates and names the
 * report, a subclass fills it, then it becomes the selection.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class ReportWizardModel : ValidatableObject
    {
        protected readonly Concept Source;

        protected ReportWizardModel(Concept source)
        {
            Source = source;
        }

        public void CreateReport(IWorkspaceService workspaceService)
        {
            // Assumes the current workspace is a WorkspaceBase; the cast throws for other types.
            var workspace = (WorkspaceBase)workspaceService.GetCurrentWorkspace();

            var parent = workspace.FirstValidParent(typeof(Report));
            // For example, a source named "Beam1" gives "Beam1Report".
            var conceptName = Source.Name + "Report";
            var report = (Report)workspaceService.CreateConcept(typeof(Report), parent, conceptName);

            CreateReportCore(report, workspaceService);

            workspaceService.SetSelectedConcepts(workspaceService, new[] { report });
        }

        protected abstract void CreateReportCore(Report report, IWorkspaceService workspaceService);
    }
}
