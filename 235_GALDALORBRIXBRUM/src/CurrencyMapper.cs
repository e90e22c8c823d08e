/*
 * Maps currency units under type code "c". CreateBusinessObject supplies Currency objects, while
 * loading and saving add nothing to the unit mapper base.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class CurrencyMapper : AbstractUnitMapper
    {
        public const string TYPE_CODE = "c";
        public override string TypeCode
        {
            get { return CurrencyMapper.TYPE_CODE; }
        }

        public CurrencyMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        /// <summary>
        /// If AbstractFind returns a non-null object of another type, this cast throws
        /// InvalidCastException.
        /// </summary>
        public Currency Find(System.Guid oid) 
        {
            return (Currency) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new Currency(oid, MapperRegistry.UnitOfWork);
        }

        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row)
        { 
            base.DoLoad(obj, row);
        }

        public override void Save(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.Save(obj, row);
        }
    }
}
