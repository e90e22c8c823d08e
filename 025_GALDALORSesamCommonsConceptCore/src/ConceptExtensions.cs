/*
 * Adds a CreateLink extension to concepts. It creates a link concept inside a composite concept
 * that refers back to the given concept, and moves it to a chosen child position. The creation,
 * the move and the reference all happen inside one undo scope.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class ConceptExtensions
    {
        public static void CreateLink(this Concept concept, CompositeConcept target, Int32 index)
        {
            // The link type is the first concrete ReferentialConceptBase subclass known to the
            // object factory whose name starts with the concept's type name; for example, a
            // Picture would match PictureReference.
            Type linkType = concept.GetObjectFactory().GetObjectTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(ReferentialConceptBase))).FirstOrDefault(t => t.Name.StartsWith(concept.GetType().Name));
            if (linkType == null)
            {
                // No matching link type means no concept is created.
                return;
            }

            WorkspaceService workspaceService = (WorkspaceService)concept.GetWorkspaceService();
            using (var scope = concept.BeginUndoScope())
            {
                ReferentialConceptBase link = (ReferentialConceptBase)workspaceService.CreateConcept(linkType, target);

                // change target index
                int oldIndex = target.Children.IndexOf(link);
                if (oldIndex != index)
                {
                    target.Children.Remove(link);
                    if (oldIndex < index)
                    {
                        // Removing the link shifts every later position down by one, so a target
                        // after the old position is decremented; for example, an old index of 2
                        // and a requested index of 5 inserts at 4.
                        index--;
                    }
                    target.Children.Insert(index, link);
                }

                link.SetReference(concept);
                scope.Complete();
            }
        }
    }
}
