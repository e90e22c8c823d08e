using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// "VIEW" on a "CONCEPT".
    /// Used when you want to render (or display, or view) a concept in the current view. 
    /// </summary>
    public class RenderRequestMessage
    {
        public RenderRequestMessage(Concept concept)
        {
            Concept = concept;
        }

        /// <summary>
        /// A request for the concept, keeping the selection of the view when <paramref name="reservePreviousSelection"/>.
        /// </summary>
        public RenderRequestMessage(Concept concept, bool reservePreviousSelection)
        {
            Concept = concept;
            ReservePreviousSelection = reservePreviousSelection;
        }

        public Concept Concept { get; private set; }

        public bool ReservePreviousSelection { get; private set; }

        /// <summary>
        /// Mutates this message and returns it, so the call can be chained after the constructor.
        /// </summary>
        public RenderRequestMessage WithPreviousSelectionReserved()
        {
            ReservePreviousSelection = true;
            return this;
        }
    }
}
