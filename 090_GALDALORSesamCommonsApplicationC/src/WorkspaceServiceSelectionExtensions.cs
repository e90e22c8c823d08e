namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The selection of the workspace service as concepts: each selected concept is a <see cref="SelectedConcept"/>.
    /// </summary>
    public static class WorkspaceServiceSelectionExtensions
    {
        public static IEnumerable<IConcept> GetSelectedConcepts(this IWorkspaceService workspaceService)
        {
            return workspaceService.GetSelectedItems().OfType<SelectedConcept>().Select(item => item.Concept);
        }

        /// <summary>The concepts of a selection message's items.</summary>
        public static IEnumerable<IConcept> GetSelectedConcepts(this SelectionChangedMessage message)
        {
            return message.SelectedItems.OfType<SelectedConcept>().Select(item => item.Concept);
        }

        public static void SetSelectedConcepts(this IWorkspaceService workspaceService, object sender, IEnumerable<IConcept> concepts)
        {
            workspaceService.SetSelectedItems(sender, concepts.Select(concept => new SelectedConcept { Concept = concept }).ToList());
        }
    }
}
