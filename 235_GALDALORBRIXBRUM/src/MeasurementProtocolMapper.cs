/*
 * Maps measurement protocols between business objects and rows of the recording-protocol table,
 * adding one phenomenon-type reference to what the base protocol mapper handles. Loading resolves
 * the row's rPossiblePhenomenonType through the registry's phenomenon-type mapper, and saving
 * writes that object's Oid back into the same column. Connect and Disconnect first let the base
 * class act, then attach the referenced phenomenon type to the object's unit of work or detach it.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for MeasurementProtocolMapper.
	/// </summary>
	public class MeasurementProtocolMapper : AbstractRecordingProtocolMapper
	{
		private const string TYPE_CODE = "m";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public MeasurementProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		public MeasurementProtocol Find(System.Guid oid)
		{
			return (MeasurementProtocol) AbstractFind(oid);
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new MeasurementProtocol(oid, this.MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
			MeasurementProtocol measurementProtocol = (MeasurementProtocol) obj;
			measurementProtocol.PhenomenonType = this.MapperRegistry.PhenomenonType().Find(
				((RecordingKnownledgeData.CRecordingProtocol) row).rPossiblePhenomenonType);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			// The base columns are written first; the phenomenon type must be set here, because
			// its Oid is read without a null check.
			base.Save(obj, row);
			MeasurementProtocol measurementProtocol = (MeasurementProtocol) obj;
			((RecordingKnownledgeData.CRecordingProtocol) row).rPossiblePhenomenonType = measurementProtocol.PhenomenonType.Oid;
		}

		public override void Connect(IBusinessObject obj)
		{
			base.Connect (obj);

			MeasurementProtocol measurementProtocol = obj as MeasurementProtocol;
			IUnitOfWork workX = obj.UnitOfWork;

			// An object without a unit of work keeps its phenomenon type as it is.
			if (workX == null)
				return;

			if (measurementProtocol.PhenomenonType != null)
			{
				// A loaded phenomenon type is attached to this unit of work; an unloaded one is
				// replaced by the instance the finder returns for the same Oid.
				if (measurementProtocol.PhenomenonType.IsLoaded)
					measurementProtocol.PhenomenonType.Connect(workX);
				else
					measurementProtocol.PhenomenonType = this.MapperRegistry.PhenomenonType().Find(measurementProtocol.PhenomenonType.Oid);
			}
		}

		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect (obj);

			MeasurementProtocol measurementProtocol = obj as MeasurementProtocol;
			// The phenomenon type is detached only when it reports being connected.
			if (measurementProtocol.PhenomenonType != null && measurementProtocol.PhenomenonType.IsConnected)
				measurementProtocol.PhenomenonType.Disconnect();
		}
	}
}
