using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    /// <summary>
    /// Pusher base for cards that have no master references (e.g. in these cards there is a concept of comparing card
    /// content rather than card id, like RDNODREA etc).
    /// </summary>
    internal abstract class PusherBaseResultDefinition<T> : PusherBase<T>, IPusherBaseResultDefinition<T>
        where T : Card, IByValueComparable<T>, new()
    {
        /// <summary>
        /// Definition cards that equal an existing target card by value are reused: they are not
        /// pasted, and their id is mapped to the existing id.
        /// </summary>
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
            // n counts only the cards actually pasted, so new ids are dense. With firstId 5 and
            // three new cards, the ids are 5, 6 and 7.
            int n = 0;

            for (int i = 0; i < cardsTransformed.Count; i++)
            {
                // if card is present in this script file - no need to add it, 
                // just find its position and save transformation
                bool card_not_present = true;
                // A linear scan for each card, so the cost is the source count times the target
                // count. The first match wins.
                for (int j = 0; j < toCards.Length; j++)
                {
                    if (comparer.Compare(cardsTransformed[i], toCards[j]))
                    {
                        // A later source card with the same id overwrites this entry.
                        transformation[GetId(cardsTransformed[i])] = GetId(toCards[j]);
                        card_not_present = false;
                        break;
                    }
                }
                
                // card not in script
                if (card_not_present)
                {
                    cardsToPaste.Add(cardsTransformed[i]);
                    transformation[GetId(cardsTransformed[i])] = firstId + n;
                    n++;
                }
            }
        }
    }
}
