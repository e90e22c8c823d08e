/*
 * Maps length units under type code "l". CreateBusinessObject supplies Length objects, while
 * loading and saving add nothing to the unit mapper base.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class LengthMapper : AbstractUnitMapper
    {
        public const string TYPE_CODE = "l";
        public override string TypeCode
        {
            get { return LengthMapper.TYPE_CODE; }
        }

        public LengthMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        /// <summary>
        /// If AbstractFind returns a non-null object of another type, this cast throws
        /// InvalidCastException.
        /// </summary>
        public Length Find(System.Guid oid) 
        {
            return (Length) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new Length(oid, MapperRegistry.UnitOfWork);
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
