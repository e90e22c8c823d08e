/*
 * Bundles a Concept with a sequence of workspace objects into a message whose two properties can
 * be set only by its constructor.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class SetSelectedModelsMessage
    {
        public SetSelectedModelsMessage(Concept concept, IEnumerable<WorkspaceObject> parts)
        {
            this.Concept = concept;
            this.Parts = parts;
        }

        public Concept Concept { get; private set; }

        /// <summary>
        /// Stores the sequence reference as passed, so if a lazy query is passed in, it is
        /// re-evaluated each time the sequence is enumerated.
        /// </summary>
        public IEnumerable<WorkspaceObject> Parts { get; private set; }
    }
}
