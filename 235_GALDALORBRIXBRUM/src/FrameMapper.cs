/*
 * Maps frame units under type code "z". CreateBusinessObject supplies Frame objects, while loading
 * and saving add nothing to the unit mapper base.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class FrameMapper : AbstractUnitMapper
    {
        public const string TYPE_CODE = "z";
        public override string TypeCode
        {
            get { return FrameMapper.TYPE_CODE; }
        }

        public FrameMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        /// <summary>
        /// If AbstractFind returns a non-null object of another type, this cast throws
        /// InvalidCastException.
        /// </summary>
        public Frame Find(System.Guid oid) 
        {
            return (Frame) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new Frame(oid, MapperRegistry.UnitOfWork);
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
