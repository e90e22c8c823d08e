using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents one or more selected WorkspaceObjects.
    /// </summary>
    public class SelectedWorkspaceObjects : SelectedConcept
    {
        /// <summary>
        /// The selected objects when more than one is chosen.
        /// </summary>
        public IEnumerable<WorkspaceObject> Parts { get; set; }
    }
}
