/*
 * Overrides the list factory, so a ListObject holding RelationalObject items is backed by a
 * RelationalList instead of the base list.
 */
namespace GALDALOR.Commons.ObservableModel
{
    public class RelationalListObject<T>  : ListObject<T> where T : RelationalObject
    {
        /// <summary>
        /// Creates the list.
        /// </summary>
        /// <returns></returns>
        protected override ObservableList<T> CreateList()
        {
            // The RelationalList is returned through the ObservableList return type that the
            // override requires.
            return new RelationalList<T>();
        }
    }
}
