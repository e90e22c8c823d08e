using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;

namespace GALDALOR.Commons.IO.Commands
{
    /// <summary>
    /// For value cards, the new ids are placed after the largest id already in the target, and
    /// every source card is pasted, with no check for duplicates.
    /// </summary>
    internal abstract class PusherBaseResultValues<T> : PusherBase<T> where T : Card, new()
    {
        /// <summary>
        /// Returns all cards that will be pasted (.SIN already has corresponded ids) 
        /// and a merge transformation dictionary.
        /// </summary>
        /// <param name="fromCards">All cards in .SIN (no reconstructions).</param>
        /// <param name="toCards">All cards in .RST script.</param>
        /// <param name="holder">Transformation holder.</param>
        /// <param name="transformation">Ref transformation for all cards that are in .SIN.</param>
        /// <param name="cardsToPaste">Cards that needs to be pasted.</param>
        public void GetCardsToPaste(T[] fromCards, T[] toCards, RefTransformations holder,
            out Dictionary<int, int> transformation, out List<T> cardsToPaste)
        {
            List<T> cardsTransformed;
            GetAllCardsToPaste(fromCards, holder, out cardsTransformed);

            transformation = new Dictionary<int, int>();

            // An empty target starts numbering at 1. Otherwise numbering starts at its maximum id
            // plus one, for example max 7 gives 8.
            int firstId = toCards.Length == 0 ? 1 : GetFirstId(toCards);
            // Every card that passes the filter is pasted. Only the transformation map is kept
            // unique.
            cardsToPaste = new List<T>(cardsTransformed);
            foreach (var fi in cardsTransformed)
            {
                // Several cards can share one master id. The first card's position decides the new
                // id, so later cards with the same id reuse it.
                if (!transformation.ContainsKey(GetId(fi)))
                    transformation[GetId(fi)] = firstId + GetIdToPaste(fromCards, fi);
            }
        }
    }
}
