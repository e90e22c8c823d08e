using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    /// <summary>
    /// Same role as PusherBaseResultDefinition, but it finds existing cards by dictionary lookup,
    /// using the cards' Equals and GetHashCode. The comparer is not used.
    /// </summary>
    internal abstract class PusherBaseHashDefinition<T> : PusherBase<T>, IPusherBaseResultDefinition<T>
        where T : Card, IByValueComparable<T>, new()
    {
        /// <summary>
        /// Returns all cards that will be pasted (.SIN already has corresponded ids) 
        /// and a merge transformation dictionary.
        /// </summary>
        /// <param name="fromCards">All cards in .SIN (no reconstructions).</param>
        /// <param name="toCards">All cards in .RST script.</param>
        /// <param name="comparer">Comparer.</param>
        /// <param name="holder">Transformation holder.</param>
        /// <param name="transformation">Ref transformation for all cards that are in .SIN.</param>
        /// <param name="cardsToPaste">Cards that needs to be pasted.</param>
        public virtual void GetCardsToPaste(T[] fromCards, T[] toCards, ICardComparer<T> comparer, RefTransformations holder,
            out Dictionary<int, int> transformation, out List<T> cardsToPaste)
        {
            List<T> cardsTransformed;
            GetAllCardsToPaste(fromCards, holder, out cardsTransformed);

            transformation = new Dictionary<int, int>();

            // An empty target starts numbering at 1. Otherwise numbering starts at its maximum id
            // plus one.
            int firstId = toCards.Length == 0 ? 1 : GetFirstId(toCards);
            cardsToPaste = new List<T>();
            int n = 0;

            // Built from the target cards. If equal target cards repeat, the last one's id is
            // kept.
            var cardsToPasteHash = new Dictionary<T, int>();
            foreach (T card in toCards)
                cardsToPasteHash[card] = GetId(card);

            // Lookup costs near constant time for each card, instead of a scan of the whole
            // target.
            foreach (T fi in cardsTransformed)
            {
                int cardId = GetId(fi);
                int existingId;
                // A match maps the id to the existing id, and the card is not pasted.
                if (cardsToPasteHash.TryGetValue(fi, out existingId))
                    transformation[cardId] = existingId;
                else
                {
                    cardsToPaste.Add(fi);
                    // Cards that share an id are all pasted but get a single new id, so n grows
                    // once per id. For example, with firstId 3 and two cards with id 1, both
                    // become 3.
                    if (!transformation.ContainsKey(cardId)) // multiresult cards will think twice
                    {
                        transformation[cardId] = firstId + n;
                        n++;
                    }
                }
            }
        }
    }
}
