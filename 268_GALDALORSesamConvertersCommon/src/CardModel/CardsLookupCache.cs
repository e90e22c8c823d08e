/*
 * Indexes cards by an id that is read from each card once, at construction, so each lookup is a
 * single dictionary probe. When an id is absent, GetCard throws a KeyNotFoundException that names
 * the card type and the id.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Common.CardModel
{
    public class CardsLookupCache<TId, TCard>
    {
        private readonly Dictionary<TId, TCard> cache = new Dictionary<TId, TCard>();

        public CardsLookupCache(IEnumerable<TCard> cards, Func<TCard, TId> getId)
        {
            foreach (var card in cards)
            {
                var id = getId(card);
                // Dictionary.Add throws on a duplicate id, so construction fails if two cards
                // share one.
                cache.Add(id, card);
            }
        }

        public TCard GetCard(TId id)
        {
            if (cache.ContainsKey(id))
            {
                return cache[id];
            }

            throw new KeyNotFoundException(GetMessageForException(typeof(TCard).Name, id));
        }

        public bool ContainsId(TId id) => cache.ContainsKey(id);

        private string GetMessageForException(string cardName, object id)
        {
            var message = $"Failed to find {cardName} with id {id}.";
            return message;
        }
    }
}
