/*
 * Keeps typed card lists whose containers remember the source line each card came from, and lets a
 * model find cards by type across its lists. CardBasedObjectModel exposes all of its lists through
 * GetAllLists, and its helper methods filter those lists by element type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALDALOR.Sesam.Converters.Common.CardModel
{
    public class CardContainer<T> : List<T>
    {
        private IIdTransformer idTransformer;
        private readonly Dictionary<T, long> lineNumberByCard = new Dictionary<T, long>();

        public CardContainer(IIdTransformer idTransformer = null)
        {
            this.idTransformer = idTransformer ?? new DefaultIdTransformer();
        }

        public void Add(T item, int lineNumber)
        {
            // The indexer overwrites an existing entry, so re-adding an equal card keeps only its
            // latest line number.
            lineNumberByCard[item] = lineNumber;
            Add(item);
        }

        public long? GetLineNumber(T card)
        {
            if (lineNumberByCard.TryGetValue(card, out var lineNumber))
            {
                return lineNumber + 1;
            }
            return null;
        }
    }

    public abstract class CardBasedObjectModel
    {
        public abstract CardContainer<IList> GetAllLists();

        public List<List<T>> GetListsWithCards<T>()
        {
            return GetAllLists()
                .Where(list => list.Count > 0 && list[0] is T)
                .Select(list => list.Cast<T>().ToList())
                .ToList();
        }

        public CardContainer<T> GetContainer<T>()
        {
            // Returns null when no list matches.
            return (CardContainer<T>)GetAllLists().FirstOrDefault(list => list is IList<T>);
        }

        public ReadOnlyCollection<T> GetCards<T>()
        {
            var result = GetListsWithCards<T>();
            return result.Any()
                ? new ReadOnlyCollection<T>(result.SelectMany(item => item).ToList())
                : new ReadOnlyCollection<T>(new List<T>());
        }
    }
}
