using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Contains a workspace object together with its selected parts.
    /// </summary>
    public class SelectedWorkspaceObjects : SelectedConcept
    {
        /// <summary>
        /// Gets the selected parts.
        /// </summary>
        public IEnumerable<WorkspaceObject> Parts { get; set; }
    }
}
