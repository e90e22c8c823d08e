/*
 * Base mapper for recordings over the CRecording table: it cannot create objects, loads nothing,
 * and saves only what the general mapper saves.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using CRecording = GALDALOR.BRIX.BRUM.DA.RecordingData.CRecording;

namespace GALDALOR.BRIX.BRUM{
  public abstract class AbstractRecordingMapper : Mapper{

    public AbstractRecordingMapper(DataSetHolder dataSetHolder,MapperRegistry mapperRegistry)
      :base(dataSetHolder,mapperRegistry){
    }

    public override IBusinessObject CreateBusinessObject(Guid oid) {
      throw new Exception("Recording is abstract cannot be created");
    }

    public override void DoLoad(IBusinessObject obj, DataRow row) {
      
    }

    public override void Save(IBusinessObject obj, DataRow row) {
      base.Save(obj, row);
      CRecording r=(CRecording) row;
      Recording recording=(Recording) obj;
    }

    /// <summary>
    /// Casts the holder to RecordingDataSetHolder, so although the constructor accepts any
    /// DataSetHolder, another kind makes Table throw.
    /// </summary>
    protected override DataTable Table {
      get { 
        RecordingDataSetHolder recordingDataSetHolder=(RecordingDataSetHolder) dataSetHolder;
        return recordingDataSetHolder.RecordingData.CRecordingTable;
      }
    }

  }
}
