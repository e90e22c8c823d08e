/*
 * Maps qualitative recordings onto CRecording rows: the row's concept reference and three severity
 * columns. Find creates the object through the overridable CreateBusinessObject, which throws
 * here. Find therefore works only through a subclass that overrides it, such as AbsenceMapper.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using CRecording = GALDALOR.BRIX.BRUM.DA.RecordingData.CRecording;

namespace GALDALOR.BRIX.BRUM{
  public class QualitativeRecordingMapper : RecordingRoleMapper
    ,IQualitativeRecordingFinder{
    public const string TYPE_CODE="qr";

    public QualitativeRecordingMapper(RecordingDataSetHolder dataSetHolder,MapperRegistry mapperRegistry)
      :base(dataSetHolder,mapperRegistry){
    }

    public override string TypeCode {
      get {
        return TYPE_CODE;
      }
    }

    public QualitativeRecording Find(Guid oid) {
      QualitativeRecording qualitativeRecording=
        (QualitativeRecording)
        CreateBusinessObject(oid);
      qualitativeRecording.MarkLoading();
      DoLoad(qualitativeRecording,FindRow(oid));
      qualitativeRecording.MarkLoaded();
      return qualitativeRecording;
    }

    public override IBusinessObject CreateBusinessObject(Guid oid) {
      throw new Exception("Can't create qualitative recording");
    }

    public override void DoLoad(IBusinessObject obj, DataRow row) {
      CRecording r=(CRecording)row;
      QualitativeRecording recording=(QualitativeRecording)obj;

      // The concept is always fetched through the registry. Null severity columns load as 0, so a
      // stored 0 and a null read back the same.
      recording.RecordingConcept=MapperRegistry.RecordingConcept().Find(r.rRecordingConcept);
      if(!r.IsmIntValueNull()) recording.Severity=r.mIntValue; else recording.Severity=0;
      if(!r.IsmPossibleSeverityNull()) recording.PossibleSeverity=r.mPossibleSeverity; else recording.PossibleSeverity=0;
      if(!r.IsmAvailableSeverityNull()) recording.AvailableSeverity=r.mAvailableSeverity; else recording.AvailableSeverity=0;
    }

    
    /// <summary>
    /// Writes the concept oid and the three severities; the object must have a RecordingConcept, or
    /// reading its Oid throws.
    /// </summary>
    public override void Save(IBusinessObject obj, DataRow row) {
      CRecording r=(CRecording) row;
      QualitativeRecording qualitativeRecording=(QualitativeRecording)obj;
      
      r.rRecordingConcept=qualitativeRecording.RecordingConcept.Oid;
      r.mIntValue=qualitativeRecording.Severity;
      r.mPossibleSeverity=qualitativeRecording.PossibleSeverity;
      r.mAvailableSeverity=qualitativeRecording.AvailableSeverity;
    }
  }

}
