/*
 * Maps is-recording protocols under type code "b" and inherits all persistence from
 * CountRecordingProtocolMapper. As a result, loading and saving also cover the possible-types and
 * possible-recording-concept collections. Only object creation, the typed Find and the type code
 * differ here.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class IsRecordingProtocolMapper : CountRecordingProtocolMapper
    {
        private const string TYPE_CODE = "b";
        
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }
        
        public IsRecordingProtocolMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        public IsRecordingProtocol Find(Guid oid) 
        {
            return (IsRecordingProtocol) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new IsRecordingProtocol(oid, MapperRegistry.UnitOfWork);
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
