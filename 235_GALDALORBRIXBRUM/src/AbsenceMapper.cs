/*
 * Maps absence recordings. Find builds an Absence and loads it through the qualitative-recording
 * logic inherited from the base mapper. Save writes the same columns as a qualitative recording
 * and then flags the row as an absence.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using CRecording = GALDALOR.BRIX.BRUM.DA.RecordingData.CRecording;

namespace GALDALOR.BRIX.BRUM{
  public class AbsenceMapper : QualitativeRecordingMapper{
    /// <summary>
    /// Hides the base constant, so this mapper reports type code "a" rather than "qr".
    /// </summary>
    public new const string TYPE_CODE="a";
    public override string TypeCode {
      get { return AbsenceMapper.TYPE_CODE; }
    }

    public AbsenceMapper(RecordingDataSetHolder dataSetHolder,MapperRegistry mapperRegistry)
      :base(dataSetHolder,mapperRegistry){
    }

    public Absence Find(Guid oid) {
      Absence absence=(Absence)CreateBusinessObject(oid);
      absence.MarkLoading();
      DoLoad(absence,FindRow(oid));
      absence.MarkLoaded();
      return absence;
    }

    public override IBusinessObject CreateBusinessObject(Guid oid) {
      return new Absence(oid,MapperRegistry.UnitOfWork);
    }

    public override void DoLoad(IBusinessObject obj, DataRow row) {
      CRecording r=(CRecording) row;
      Absence absence=(Absence) obj;
      base.DoLoad(obj,row);
    }

    public override void Save(IBusinessObject obj, DataRow row) {
      CRecording r=(CRecording) row;
      Absence absence=(Absence) obj;
      base.Save(obj,row);
      // Every row saved through this mapper is flagged, whatever the object holds.
      r.mIsAbsence=true;
    }
  }
}
