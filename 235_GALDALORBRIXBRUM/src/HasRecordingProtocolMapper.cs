/*
 * Maps has-recording protocols under type code "h" and inherits all persistence from
 * IsRecordingProtocolMapper. Through that chain, DoLoad and Save also handle the possible-types
 * and possible-recording-concept collections set up by the count and qualitative protocol mappers.
 * Only object creation, the typed Find and the type code differ.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class HasRecordingProtocolMapper : IsRecordingProtocolMapper
    {
        private const string TYPE_CODE = "h";
        
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }
        
        public HasRecordingProtocolMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        public HasRecordingProtocol Find(Guid oid) 
        {
            return (HasRecordingProtocol) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new HasRecordingProtocol(oid, MapperRegistry.UnitOfWork);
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
