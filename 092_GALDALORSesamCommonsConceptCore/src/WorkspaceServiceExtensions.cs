using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A finite element picked in the 3D view: its element number, the assembly (super element instance) it is in,
    /// and the picked model's tag.
    /// </summary>
    public class SelectedPart : SelectedItem
    {
        public int ElementNumber { get; set; }

        public int AssemblyIndex { get; set; }

        public object Tag { get; set; }
    }

    public static class WorkspaceServiceExtensions
    {
        /// <summary>
        /// Creates a concept under the parent; with useNameAsGiven the name is kept as it is instead of the parent's
        /// suggestion from it.
        /// </summary>
        public static IConcept CreateConcept(this IWorkspaceService workspaceService, Type type, IConcept parent, string name, bool useNameAsGiven)
        {
            var concept = workspaceService.CreateConcept(type, parent, name);
            if (useNameAsGiven && name != null && concept is Concept created && created.Name != name)
            {
                created.Name = name;
            }

            return concept;
        }

        /// <summary>
        /// The finite elements selected in the 3D view.
        /// </summary>
        public static IReadOnlyList<(int ElementNumber, int AssemblyIndex, object Tag)> GetSelectedParts(this IWorkspaceService workspaceService)
        {
            return (workspaceService.GetSelectedItems() ?? Enumerable.Empty<SelectedItem>())
                .OfType<SelectedPart>()
                .Select(p => (p.ElementNumber, p.AssemblyIndex, p.Tag))
                .ToList();
        }
    }
}
