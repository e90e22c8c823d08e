/*
 * Maps composite units under type code "y". CreateBusinessObject supplies CompositeUnit objects,
 * while loading and saving add nothing to the unit mapper base.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class CompositeUnitMapper : AbstractUnitMapper
    {
        public const string TYPE_CODE = "y";
        public override string TypeCode
        {
            get { return CompositeUnitMapper.TYPE_CODE; }
        }

        public CompositeUnitMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) {}

        /// <summary>
        /// If AbstractFind returns a non-null object of another type, this cast throws
        /// InvalidCastException.
        /// </summary>
        public CompositeUnit Find(System.Guid oid) 
        {
            return (CompositeUnit) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new CompositeUnit(oid, MapperRegistry.UnitOfWork);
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
