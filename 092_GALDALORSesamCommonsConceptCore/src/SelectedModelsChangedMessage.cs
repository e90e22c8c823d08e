using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class SelectedModelsChangedMessage
    {
        public SelectedModelsChangedMessage(IEnumerable<Concept> oldConcepts, IEnumerable<WorkspaceObject> parts)
        {
            // Both sequences are required, so Concepts never has to deal with a null Parts; an
            // empty sequence is accepted and gives no Concepts.
            if (oldConcepts == null)
                throw new ArgumentNullException("oldConcepts");
            if (parts == null)
                throw new ArgumentNullException("parts");

            this.OldConcepts = oldConcepts;
            // Stored as given. Concepts is evaluated from this sequence again on every read,
            // skipping parts with no Concept ancestor, so a lazy or changing sequence can give
            // different results each time.
            this.Parts = parts;
        }

        /// <summary>
        /// Retrives the previously selected Concepts.
        /// </summary>
        public IEnumerable<Concept> OldConcepts { get; private set; }

        /// <summary>
        /// Retrives the Parts.
        /// </summary>
        public IEnumerable<WorkspaceObject> Parts { get; private set; }

        /// <summary>
        /// Retrives the distinct Concepts that the Parts belong to.
        /// </summary>
        public IEnumerable<Concept> Concepts { get { return Parts.Select(w => w.GetAncestor<Concept>(true)).Where(x => x != null).Distinct(); } }
    }
}
