/*
 * Creates a report from a source concept. CreateReport makes a Report named after the source, lets
 * the subclass fill it, then selects it.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    public abstract class ReportWizardModel : ValidatableObject
    {
        protected readonly Concept Source;

        /// <summary>
        /// Static, so one value is shared by all wizard instances and subclasses.
        /// </summary>
        protected static string DefaultDataFieldX { get; set; }

        protected ReportWizardModel(Concept source)
        {
            this.Source = source;
        }

        protected abstract void CreateReportCore(Report report, IWorkspaceService workspaceService);

        protected abstract CompositeConcept GetDefaultReportFolder();

        public void CreateReport(IWorkspaceService workspaceService)
        {
            var workspace = (WorkspaceBase)workspaceService.GetCurrentWorkspace();
            // A subclass may return null to fall back to the workspace's first valid parent for a
            // Report. The name is the source name plus "Report", so "Hull" gives "HullReport".
            var parent = this.GetDefaultReportFolder() ?? workspace.FirstValidParent(typeof(Report));
            var name = this.Source.Name + "Report";
            var report = (Report)workspaceService.CreateConcept(typeof(Report), parent, name);

            this.CreateReportCore(report, workspaceService);

            workspaceService.SetSelectedConcepts(workspaceService, new[] { report });
        }
    }
}
