/*
 * Loads and saves rejected recordings as rows of the recording table, adding to the role mapper's
 * columns a rejection date and an optional reference to the rejecting recording core.
 */
#region using

using GALDALOR.BRIX.BRUM.DA;

#endregion

namespace GALDALOR.BRIX.BRUM
{
	public class RejectedRecordingMapper : RecordingRoleMapper
	{
        public const string TYPE_CODE = "rr";

        public RejectedRecordingMapper(RecordingDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }

        #region TypeCode Member
        public override string TypeCode
        {
            get { return RejectedRecordingMapper.TYPE_CODE; }
        }
        #endregion

        /// <summary>
        /// Core is assigned between MarkLoading and MarkLoaded and before DoLoad, so the core is
        /// already in place while the row's values are loaded.
        /// </summary>
        public RejectedRecording Find(System.Guid oid, RecordingCore core)
        {
            RejectedRecording recording = (RejectedRecording)this.CreateBusinessObject(oid);
            recording.MarkLoading();
            recording.Core = core;
            this.DoLoad(recording, this.FindRow(oid));
            recording.MarkLoaded();
            return recording;
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new RejectedRecording(oid, this.MapperRegistry.UnitOfWork);
        }

        /// <summary>
        /// mValidityEndedOn serves as the rejection date; the rejection link is resolved through
        /// the registry only when rRejection is not null.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row)
        {
            base.DoLoad(obj, row);
            RejectedRecording recording = (RejectedRecording)obj;
            RecordingData.CRecording recordingRow = (RecordingData.CRecording)row;
            recording.RejectedOn = recordingRow.mValidityEndedOn;
            if (!recordingRow.IsrRejectionNull())
                recording.Rejection = this.MapperRegistry.RecordingCore().Find(recordingRow.rRejection);
        }

        /// <summary>
        /// Leaves rRejection as it was when there is no rejection, and sets mIsRejected on every
        /// save regardless of what the base wrote.
        /// </summary>
        public override void Save(IBusinessObject obj, System.Data.DataRow row)
        {
            base.Save(obj, row);
            RejectedRecording recording = (RejectedRecording)obj;
            RecordingData.CRecording recordingRow = (RecordingData.CRecording)row;
            recordingRow.mValidityEndedOn = recording.RejectedOn;
            if (recording.Rejection != null)
                recordingRow.rRejection = recording.Rejection.Oid;

            recordingRow.mIsRejected = true;
        }
	}
}
