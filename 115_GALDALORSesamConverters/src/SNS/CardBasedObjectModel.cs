using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS
{
    public abstract class CardBasedObjectModel
    {
        /// <summary>
        /// To be overridden in derived classes
        /// all lists containing cards of all types should be added to returned
        ///  collection.
        /// An example of an only list containing cards of all types is "cards list"
        ///  which contains all card instances regardless of their type.
        /// </summary>
        /// <returns></returns>
        public abstract List<IList> GetAllLists();

        /// <summary>
        /// Gets all lists holding cards of a given generic type in more than one container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<List<T>> GetListsWithCards<T>()
        {
            // Only the first element of each list is type-checked, so an empty list never matches
            // and a mixed list makes Cast throw.
            return GetAllLists()
                .Where(list => list.Count > 0 && list[0] is T)
                .Select(list => list.Cast<T>().ToList())
                .ToList();
        }

        /// <summary>
        /// Gets a container (IList) holding cards of a given generic type
        /// Returns the first type that matches (IList<T>)
        /// which means that if the model contains more than one container of cards of a given generic type,
        /// not all cards will be contained in the returned container. For that case, use the GetCards, which
        /// will return all cards in single flattened list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> GetContainer<T>()
        {
            // Returns null when no list matches; the cast fails when the match implements IList<T>
            // but is not a List<T>.
            return (List<T>) GetAllLists().FirstOrDefault(list => list is IList<T>);
        }

        /// <summary>
        /// Gets a read only collection with cards of a given generic type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ReadOnlyCollection<T> GetCards<T>()
        {
            // Cards from several containers are flattened into one list, and the result is never
            // null.
            var containers = GetListsWithCards<T>();
            if (containers.Any())
            {
                return new ReadOnlyCollection<T>(containers.SelectMany(item => item).ToList());
            }

            return new ReadOnlyCollection<T>(new List<T>());
        }
    }
}
