/*
 * Builds a tree of business objects from one reader whose rows arrive depth first, each row
 * carrying its object id, its parent id and its child count in an "mNChildren" column. DoLoad
 * reads the first row, whose child count gives the number of top-level items, and LoadTree
 * consumes rows recursively, hanging each object on the list of its parent or in the collection
 * property named by collectionName. Objects come from the mapper, and ghosts are loaded from the
 * current reader row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Denne klasse er base klassen for loaders der skal til: Search, ....
    /// </summary>
    public class TreeLoader<T> : AbstractDataReaderCollectionLoader<T> where T : IBusinessObject
    {
        private string collectionName;
        private string parentColumn;

        public TreeLoader(DataReaderMapper mapper, ICache cache, string storedprocedure, Guid reference, string collectionName)
            : base(mapper, cache, storedprocedure, reference)
        {
            this.collectionName = collectionName;
        }

        public string ParentColumn
        {
            get { return parentColumn; }
            set { parentColumn = value; }
        }

        protected override List<Guid> DoLoad(IDataReader reader, BusinessObjectList<T> list)
        {
            Log.DebugFormat("Loading Tree for {0} oid:{1}", typeof(T).ToString(), Reference);

            List<Guid> guidList = new List<Guid>();

            Type t = typeof(T);
            PropertyInfo pi = t.GetProperty(collectionName);

            int coidcolumnindex = reader.GetOrdinal(this.Mapper.C_OIDColumn);
            // ParentColumn must be set before loading, because GetOrdinal needs the column name.
            int parentcolumnindex = reader.GetOrdinal(ParentColumn);
            int childrenColumnIndex = reader.GetOrdinal("mNChildren");
                        
            // An empty result leaves the list untouched and returns an empty Guid list.
            if (reader.Read())
                LoadTree(list, reader, guidList, this.Reference, pi, coidcolumnindex, parentcolumnindex, childrenColumnIndex);

            Log.DebugFormat("Returing {0} objects", list.Count);

            return guidList;
        }

        protected void LoadTree(BusinessObjectList<T> list, IDataReader reader, List<Guid> guidList, Guid parentGuid, PropertyInfo pi, int coidcolumnindex, int parentcolumnindex, int childrenColumnIndex)
        {
            Guid guid;

            int numChildren = 0;
            object value = reader[childrenColumnIndex];
            // On Oracle the count is parsed from its text form; other sources must return it as an
            // int, or the cast throws.
            if (Mapper.MapperRegistry.DataSource == DataSource.Oracle)
                numChildren = Convert.ToInt16(value.ToString());
            else
                numChildren = (int)value;

            // Example: the first row has mNChildren 2; row A (parent Reference, 1 child) is added
            // to list and the recursion reads A1 as A's child, which has 0 children; the loop then
            // reads B as the second top-level item.
            for (int i = 0; i < numChildren; i++)
            {
                if (reader.Read())
                {
                    guid = GetGuid(reader, coidcolumnindex);

                    Guid parentoid = GetGuid(reader, parentcolumnindex);

                    IBusinessObject found = Mapper.Find(guid);
                    BusinessObject business_object = found as BusinessObject;
                    if (business_object != null && business_object.IsGhost)
                        Mapper.LoadInternal(business_object, reader);

                    if (parentoid == parentGuid)
                    {
                        list.Add((T)found, false);
                    }
                    else
                    {
                        IBusinessObject parent = Mapper.Find(parentoid);
                        BusinessObjectCollection<T> collection = pi.GetValue(parent, null) as BusinessObjectCollection<T>;
                        collection.MarkLoading();
                        collection.Add((T)found);
                        collection.MarkLoaded();
                        // A row whose parent is not parentGuid is added to that parent's
                        // collection, and i is stepped back so it does not count toward this
                        // level's children.
                        i--;
                    }

                    guidList.Add(found.Oid);

                    BusinessObjectCollection<T> businessobjectcollection = pi.GetValue(found, null) as BusinessObjectCollection<T>;
                    businessobjectcollection.MarkLoading();
                    // The recursion reads this object's children straight after its own row, which
                    // is why rows must arrive in depth-first order.
                    LoadTree(businessobjectcollection.Data, reader, guidList, guid, pi, coidcolumnindex, parentcolumnindex, childrenColumnIndex);
                    businessobjectcollection.MarkLoaded();
                }
            }
        }

        protected override void SetUpAsyncLoader(AsyncLoader<T> asyncloader)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
