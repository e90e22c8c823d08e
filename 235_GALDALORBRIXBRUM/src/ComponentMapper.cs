/*
 * Maps components onto the shared CItem table through a parallel set of columns ending in "2", and
 * uses C_OID2 as the object id column. A row can also be located through the holder's FunctionView
 * by a function's Oid. Insert and Delete branch on whether Fulfills is empty. When it is empty,
 * both defer to the base mapper. Otherwise Insert saves into the row FunctionView finds for each
 * function, or inserts when none is found, and Delete only clears C_OID2. DoLoad copies the scalar
 * columns, attaches parts and fulfills, then resolves classifier, whole and product type through
 * other mappers.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class ComponentMapper : AbstractItemMapper, IComponentFinder, IFinder
    {
        /// <summary>
        /// Written to mTypeCode2 on save and required by the DoFind filter, so rows saved under
        /// another code are not found.
        /// </summary>
        private const string TYPE_CODE = "c";

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public ComponentMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        public override string C_OIDColumn
        {
            get { return "C_OID2"; }
        }

        protected override DataTable Table
        {
            get { return DataSetHolder.DataSet.Tables["CItem"]; }
        }

        protected PmodDataSetHolder PmodDataSetHolder
        {
            get { return (PmodDataSetHolder)DataSetHolder; }
        }

        public Component Find(Guid oid)
        {
            return (Component)AbstractFind(oid);
        }

        /// <summary>
        /// Searches depth-first. If no row has type T and the number, each of T's main subtypes is
        /// searched in turn, recursively, and the first Oid found is returned. A null type, or no
        /// match anywhere, gives Guid.Empty.
        /// </summary>
        protected Guid DoFind(string number, ProductType type)
        {
            if (type == null)
                return Guid.Empty;

            // Quotes in the number are doubled for the filter syntax, so "O'Neil" becomes
            // "O''Neil".
            string filter = string.Format("rType2='{0}' and mNumber2='{1}' and mTypeCode2='{2}'",
                type.Oid.ToString(), number == null ? null : number.Replace("'", "''"), TypeCode);
            DataRow[] rows = Table.Select(filter);
            if (rows.Length != 0)
                return (Guid)rows[0][C_OIDColumn];

            foreach (ProductType subType in type.MainSubTypes.Data.Values)
            {
                Guid found = DoFind(number, subType);
                if (found != Guid.Empty)
                    return found;
            }
            return Guid.Empty;
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new Component(oid, this.MapperRegistry.UnitOfWork);
        }

        protected DataRow FindRowFromFunctionGuid(Guid oid)
        {
            // DataView.Find returns -1 when no row has the key, and this is turned into null.
            int index = PmodDataSetHolder.FunctionView.Find(oid);
            return index == -1 ? null : PmodDataSetHolder.FunctionView[index].Row;
        }

        protected override DataRow FindRowInDataSet(Guid oid)
        {
            // ComponentView is consulted instead of the base lookup, so component rows are found
            // by this view's sort key.
            int index = PmodDataSetHolder.ComponentView.Find(oid);
            return index == -1 ? null : PmodDataSetHolder.ComponentView[index].Row;
        }

        public override Guid Insert(IBusinessObject obj)
        {
            Component component = obj as Component;
            if (component.Fulfills.Data.Count == 0)
            {
                base.Insert(obj);
            }
            else
            {
                // Each function is handled on its own: if a row exists for it, the component is
                // written into that row; if not, the base mapper inserts one.
                foreach (Function function in component.Fulfills.Data.Values)
                {
                    DataRow row = FindRowFromFunctionGuid(function.Oid);
                    if (row == null)
                        base.Insert(obj);
                    else
                        Save(obj, row);
                }
            }
            return obj.Oid;
        }

        public override void Delete(IBusinessObject obj)
        {
            // Loading first fills Fulfills, so the branch below sees the component's functions.
            Load(obj);
            Component component = obj as Component;
            if (component.Fulfills.Data.Count == 0)
            {
                base.Delete(obj);
            }
            else
            {
                // Matching rows are not deleted; only their component id is set to DBNull, so any
                // other data in those rows stays.
                foreach (DataRow row in Table.Select(string.Format("{0}='{1}'", C_OIDColumn, obj.Oid)))
                    row[C_OIDColumn] = DBNull.Value;
            }
        }

        protected override void Fill(Guid oid)
        {
            // The base lookup is replaced by a fill of CItem through a stored procedure keyed on
            // the component's Oid.
            dataSetHolder.FillFromReference("CItem", "SPXBMR_ItemByComponentOid", oid, false);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            PmodData.CItem itemRow = (PmodData.CItem)row;
            Component component = (Component)obj;
            component.Name = itemRow.mName2;
            component.Code = itemRow.mCode2;
            component.ShortName = itemRow.mShortName2;
            component.Description = itemRow.mDescription2;
            component.Number = itemRow.mNumber2;
            component.NumberOfChildren = itemRow.mNChildren2;
            component.Level = itemRow.mLevel2;
            // Parts and fulfills are attached before the references are resolved; the three Find
            // calls below may load other objects through their mappers.
            LoadParts(component);
            LoadFulfills(component);
            if (!itemRow.IsrComponentClassifierNull())
            {
                ProductMapper productMapper = this.MapperRegistry.Product();
                component.ComponentClassifier = productMapper.Find(itemRow.rComponentClassifier);
            }
            // Whole is resolved through the registry's component mapper, so it goes through the
            // same Find path as any component.
            if (!itemRow.IsrWhole2Null())
                component.Whole = this.MapperRegistry.Component().Find(itemRow.rWhole2);
            ProductTypeMapper productTypeMapper = this.MapperRegistry.ProductType();
            if (!itemRow.IsrType2Null())
                component.ProductType = productTypeMapper.Find(itemRow.rType2);
        }

        public void LoadParts(Component component)
        {
            CollectionLoader<Item> loader = new CollectionLoader<Item>(this.MapperRegistry.Component(), Cache);
            loader.StoredProcedure = "SPXBMR_ComponentParts";
            loader.CollectionSort = "mNumber2 ASC";
            loader.Reference = component.Oid;
            loader.Table = Table;
            // This later value, rWhole2, replaces "mNumber2 ASC" before Attach runs.
            loader.CollectionSort = "rWhole2";
            loader.Attach(component.Parts);
        }

        public void LoadFulfills(Component component)
        {
            CollectionLoader<Function> loader = new CollectionLoader<Function>(this.MapperRegistry.Function(), Cache);
            loader.Reference = component.Oid;
            loader.Table = Table;
            // Fulfills is read from this same CItem table through the function mapper, sorted on
            // C_OID2.
            loader.CollectionSort = "C_OID2";
            loader.Attach(component.Fulfills);
        }

        /// <summary>
        /// Save does not call base.Save. It writes the bookkeeping columns itself: C_OID for the
        /// row, C_OID2 for the component, the user, a timestamp, and it marks the holder dirty.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            // An existing C_OID is kept, so writing a component into a function's row leaves that
            // row's own id unchanged.
            if (row.IsNull("C_OID"))
                row["C_OID"] = GuidGenerator.GetUniqueInstance().GetNextGuid();
            row["C_OID2"] = obj.Oid;
            row["C_UID"] = this.MapperRegistry.User;
            // The timestamp is only set when it is null, so a stamp already on the row is kept.
            if (row.IsNull("C_TSTAMP"))
                row["C_TSTAMP"] = new byte[] { 255, 255, 255, 255, 255, 255, 255, 255 };
            // Marking the holder dirty flags the dataset as changed.
            DataSetHolder.MarkDirty();

            Component component = (Component)obj;
            PmodData.CItem itemRow = (PmodData.CItem)row;
            itemRow.mName2 = component.Name;
            itemRow.mCode2 = component.Code;
            itemRow.mShortName2 = component.ShortName;
            itemRow.mNumber2 = component.Number;
            itemRow.mDescription2 = component.Description;
            itemRow.mTypeCode2 = TypeCode;
            itemRow.mNChildren2 = component.NumberOfChildren;
            itemRow.mLevel2 = component.Level;
            if (component.Whole != null)
                itemRow.rWhole2 = component.Whole.Oid;
            else
                itemRow.SetrWhole2Null();
            if (component.Type != null)
                itemRow.rType2 = component.Type.Oid;
            // A null Type leaves the previous column value in place rather than clearing it,
            // unlike rWhole2 and the classifier.
            if (component.ComponentClassifier != null)
                itemRow.rComponentClassifier = component.ComponentClassifier.Oid;
            else
                itemRow.SetrComponentClassifierNull();
        }
    }
}
