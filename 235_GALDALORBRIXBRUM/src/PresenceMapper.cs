/*
 * Maps presence recordings, a qualitative recording kind with type code "p", to CRecording rows of
 * the recording data set. Loading and saving go through the qualitative base mapper, and Save
 * additionally sets the row's presence flag.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for PresenceMapper.
	/// </summary>
	public class PresenceMapper : QualitativeRecordingMapper, IPresenceFinder
	{
		public const string TYPE_CODE = "p";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public PresenceMapper(RecordingDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		/// <summary>
		/// Each call builds a new Presence and loads it from the row FindRow returns, without
		/// consulting an identity map, so two calls for one Oid give two separate objects.
		/// </summary>
		public Presence Find(System.Guid oid)
		{
			Presence recording = (Presence) CreateBusinessObject(oid);
			// Loading is bracketed by MarkLoading and MarkLoaded so the object knows when DoLoad
			// is filling it.
			recording.MarkLoading();
			this.DoLoad(recording, FindRow(oid));
			recording.MarkLoaded();
			return	recording;	
		}


		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new Presence(oid, this.MapperRegistry.UnitOfWork); 
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			RecordingData.CRecording recording = (RecordingData.CRecording) row;
			Presence measurement = (Presence) obj;
			
			base.DoLoad(obj, row);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			RecordingData.CRecording recording = (RecordingData.CRecording) row;
			Presence measurement = (Presence) obj;

			base.Save(obj, row);

			// The flag is set after the base save, so it stays true whatever the base wrote.
			recording.mIsPresence = true;
		}
	}
}
