/*
 * Sets type code "rr" and makes saving and loading do nothing, while CreateBusinessObject and Find
 * return null; subclasses such as QualitativeRecordingMapper replace these.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM{
  public abstract class RecordingRoleMapper : AbstractRecordingMapper{
    public const string TYPE_CODE="rr";
    
    public override string TypeCode {
      get { return TYPE_CODE; }
    }

    public RecordingRoleMapper(RecordingDataSetHolder dataSetHolder,MapperRegistry mapperRegistry)
      :base(dataSetHolder,mapperRegistry){
    }

    public override void Save(IBusinessObject obj, DataRow row) {
    }
    public override IBusinessObject CreateBusinessObject(Guid oid) {
      return null;
    }
    public override void DoLoad(IBusinessObject obj, DataRow row) {
    }

    public Function Find(Guid oid) {
      return null;
    }
  }
}
