/*
 * Groups cards of one type into lists keyed by an integer id, so that several cards sharing an id
 * stay together in the order they were added and are looked up as one list.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    public class CardContainer<T> where T : Card
    {
        #region Private methods

        private readonly IDictionary<int, List<T>> elementCards = new Dictionary<int, List<T>>();

        #endregion

        #region Public methods

        public bool ContainsKey(int id)
        {
            return elementCards.ContainsKey(id);
        }

        /// <summary>
        /// The list for an id is created on its first card; later cards with the same id are
        /// appended, never replaced.
        /// </summary>
        public void AddCard(int id, T card)
        {
            if (!elementCards.ContainsKey(id))
            {
                elementCards[id] = new List<T>();
            }
            elementCards[id].Add(card);
        }

        public bool TryGetValue(int id, out List<T> beuslos)
        {
            return elementCards.TryGetValue(id, out beuslos);
        }

        #endregion
    }
}
