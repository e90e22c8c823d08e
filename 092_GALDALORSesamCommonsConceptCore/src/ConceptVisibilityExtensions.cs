using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ConceptCore.ViewSettings;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Concept visibility over the view settings of a workspace.
    /// </summary>
    public static class ConceptVisibilityExtensions
    {
        /// <summary>
        /// Shows or hides the concept in every view setting of the current workspace.
        /// </summary>
        public static void SetConceptVisibility(this IWorkspaceService workspaceService, IConcept concept, Visibility visibility)
        {
            if (workspaceService?.GetCurrentWorkspace() is WorkspaceBase workspace && concept is Concept c)
            {
                foreach (var viewSetting in workspace.GetDescendants<ViewSetting>(false).ToList())
                {
                    viewSetting.SetVisibility(c, visibility != Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// Whether the view setting shows the concept.
        /// </summary>
        public static Visibility GetConceptVisibilityState(this ViewSetting viewSetting, Concept concept)
        {
            return viewSetting.IsConceptVisible(concept) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// The service container the workspace was initialized with.
        /// </summary>
        public static IContainerFacade GetContainerFacade(this IWorkspace workspace)
        {
            return (workspace as WorkspaceBase)?.ContainerFacade;
        }
    }
}
