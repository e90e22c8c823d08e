/*
 * Maps simple recordings, whose single recorded value is stored in whichever of the int, real,
 * blob or string columns of the recording row fits its runtime type.
 */
#region using

using System;
using System.Globalization;

using GALDALOR.BRIX.BRUM.DA;

#endregion

namespace GALDALOR.BRIX.BRUM
{
    public class SimpleRecordingMapper : AbstractRecordingMapper
    {
        public const string TYPE_CODE = "x";

        public SimpleRecordingMapper(DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #region TypeCode Member
        public override string TypeCode
        {
            get { return SimpleRecordingMapper.TYPE_CODE; }
        }
        #endregion

        /// <summary>
        /// Columns are checked in the fixed order int, real, blob, string, and the first non-null
        /// one wins. A non-null blob throws NotImplementedException, and a row with all four null
        /// loads a null value.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row)
        {
            base.DoLoad(obj, row);
            RecordingData.CRecording recordingRow = (RecordingData.CRecording)row;
            SimpleRecording sr = (SimpleRecording)obj;
            if (!recordingRow.IsmIntValueNull())
            {
                sr.RecordedValue = recordingRow.mIntValue;
            }
            else if (!recordingRow.IsmRealValueNull())
            {
                sr.RecordedValue = recordingRow.mRealValue;
            }
            else if (!recordingRow.IsmBlobValueNull())
            {
                throw new NotImplementedException("BLOB deserialization not implemented");
            }
            else if (!recordingRow.IsmStringValueNull())
            {
                sr.RecordedValue = recordingRow.mStringValue;
            }
            else
                sr.RecordedValue = null;
        }

        /// <summary>
        /// Only the column for the value's type is written; the other value columns keep whatever
        /// the row held. float, double and decimal all go to mRealValue as decimal, so 2.5f is
        /// stored as 2.5m. Any other type, such as a long 5L, throws ArgumentException.
        /// </summary>
        public override void Save(IBusinessObject obj, System.Data.DataRow row)
        {
            base.Save(obj, row);
            SimpleRecording sr = (SimpleRecording)obj;
            RecordingData.CRecording recordingRow = (RecordingData.CRecording)row;
            object recordedValue = sr.RecordedValue;
            if (recordedValue is string)
            {
                recordingRow.mStringValue = recordedValue.ToString();
            }
            else if (recordedValue is int)
            {
                recordingRow.mIntValue = Convert.ToInt32(recordedValue, CultureInfo.InvariantCulture);
            }
            else if (recordedValue is double || recordedValue is float || recordedValue is decimal)
            {
                recordingRow.mRealValue = Convert.ToDecimal(recordedValue, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException(String.Format("SimpleRecordingMapper.Save: Unexpected type {0}.", recordedValue.GetType().ToString()));
            }
        }

        /// <summary>
        /// Follows the same loading order as RejectedRecordingMapper.Find: the core is set after
        /// MarkLoading, then DoLoad runs, then MarkLoaded.
        /// </summary>
        public SimpleRecording Find(System.Guid oid, RecordingCore core)
        {
            SimpleRecording recording = (SimpleRecording)this.CreateBusinessObject(oid);
            recording.MarkLoading();
            recording.Core = core;
            this.DoLoad(recording, this.FindRow(oid));
            recording.MarkLoaded();
            return recording;
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new SimpleRecording(oid, this.MapperRegistry.UnitOfWork);
        }
    }
}
