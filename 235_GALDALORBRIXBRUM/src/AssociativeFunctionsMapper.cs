/*
 * Dispatches associative-function persistence to one of two concrete mappers. Both are built once
 * in the constructor over the same dataset holder and registry, so all three mappers work on the
 * same tables. Lookups by oid read the row's mTypeCode column first: "a" goes to
 * AssociativeFunctionMapper and "r" goes to RealRangeFunctionMapper. Save and DoLoad choose the
 * mapper from the object's runtime type instead.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM 
{
    public class AssociativeFunctionsMapper : Mapper, IAssociativeFunctionFinder
    {
        private AssociativeFunctionMapper associativeFunctionMapper;
        private RealRangeFunctionMapper realRangeFunctionMapper;

        public AssociativeFunctionsMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
            associativeFunctionMapper = new AssociativeFunctionMapper(dataSetHolder, mapperRegistry);
            realRangeFunctionMapper = new RealRangeFunctionMapper(dataSetHolder, mapperRegistry);
        }

        protected override DataTable Table 
        {
            get 
            {
                DA.RecordingKnownledgeDataSetHolder holder = dataSetHolder as DA.RecordingKnownledgeDataSetHolder;
                return holder.RecordingKnownledgeData.CAssociativeFunctionTable;
            }
        }

        public override string TypeCode
        {
            // No single type code fits this dispatching mapper, so it reports null.
            get { return null; }
        }

        public AssociativeFunctionMapper AssociativeFunctionMapper
        {
            get { return associativeFunctionMapper; }
        }

        public RealRangeFunctionMapper RealRangeFunctionMapper
        {
            get { return realRangeFunctionMapper; }
        }

        /// <summary>
        /// When the row is not in the dataset yet, Fill(oid) is tried once. A row that is still
        /// missing after that throws, and so does any type code other than "a" or "r".
        /// </summary>
        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            DataRow row = FindRow(oid);
            if (row == null) 
            {
                dataSetHolder.Fill(oid);
                row = FindRow(oid);
                if (row == null)
                    throw new Exception("Unable to find object in database.  Referential integrity violated");
            }                
            string typeCode = (string) row["mTypeCode"];
            switch (typeCode)
            {
                case "a" :
                    return associativeFunctionMapper.CreateBusinessObject(oid) as AssociativeFunction;
                case "r" :
                    return realRangeFunctionMapper.CreateBusinessObject(oid) as RealRangeFunction;
                default:
                    throw new Exception("unknown type");
            }
        }

        /// <summary>
        /// Uses the same fill-and-retry row lookup as CreateBusinessObject, then hands the oid to
        /// the Find method of the sub-mapper that matches the type code.
        /// </summary>
        public AssociativeFunction Find(System.Guid oid) 
        {
            DataRow row = FindRow(oid);
            if (row == null) 
            {                
                dataSetHolder.Fill(oid);
                row = FindRow(oid);                
                if (row == null)
                    throw new Exception("Unable to find object in database.  Referential integrity violated");
            }                
            string typeCode = (string) row["mTypeCode"];
            switch (typeCode)
            {                
                case "a" :
                    return associativeFunctionMapper.Find(oid);
                case "r" :
                    return realRangeFunctionMapper.Find(oid);
                default:
                    throw new Exception("unknown type");
            }
        }

        /// <summary>
        /// Fills every row, then passes each C_OID through Find, so each row is handled by the
        /// sub-mapper its type code selects.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> result = new ItemList<IBusinessObject>();
            (DataSetHolder as DA.RecordingKnownledgeDataSetHolder).Fill();
            foreach (System.Data.DataRow row in Table.Rows)
                result.Add(Find((System.Guid) row["C_OID"]));
            return result;
        }

        public override void Save(IBusinessObject obj, System.Data.DataRow row) 
        {
            MapperFor(obj).Save(obj, row);
        }

        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row) 
        {
            MapperFor(obj).DoLoad(obj, row);
        }
        
        /// <summary>
        /// RealRangeFunction is tested before AssociativeFunction, so an object that matches both
        /// goes to the real-range mapper. Any other type throws.
        /// </summary>
        private Mapper MapperFor(IBusinessObject obj) 
        {
            if (obj is RealRangeFunction)
                return realRangeFunctionMapper;
            if (obj is AssociativeFunction)
                return associativeFunctionMapper;
            throw new Exception("No mapper available");
        }
    }
}
