/*
 * Maps software measurement protocols to rows of the recording-protocol table through the software
 * protocol base mapper, and adds the phenomenon-type reference held in rPossiblePhenomenonType.
 * DoLoad resolves that Oid through the registry's phenomenon-type finder, and Save writes the Oid
 * of the object's current phenomenon type back. Connect and Disconnect run the base step first,
 * then attach or detach the phenomenon type.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for MeasurementSoftwareProtocolMapper.
	/// </summary>
	public class MeasurementSoftwareProtocolMapper : AbstractSoftwareRecordingProtocolMapper
	{
		private const string TYPE_CODE = "n";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public MeasurementSoftwareProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		public SoftwareMeasurementProtocol Find(System.Guid oid)
		{
			return (SoftwareMeasurementProtocol) AbstractFind(oid);
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new SoftwareMeasurementProtocol(oid, this.MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
			SoftwareMeasurementProtocol measurementProtocol = (SoftwareMeasurementProtocol) obj;
			measurementProtocol.PhenomenonType = this.MapperRegistry.PhenomenonType().Find(
				((RecordingKnownledgeData.CRecordingProtocol) row).rPossiblePhenomenonType);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			// Shared protocol columns are written by the base mapper before the reference; a null
			// PhenomenonType cannot be saved, since its Oid is read directly.
			base.Save(obj, row);
			SoftwareMeasurementProtocol measurementProtocol = (SoftwareMeasurementProtocol) obj;
			((RecordingKnownledgeData.CRecordingProtocol) row).rPossiblePhenomenonType = measurementProtocol.PhenomenonType.Oid;
		}

		public override void Connect(IBusinessObject obj)
		{
			base.Connect (obj);

			SoftwareMeasurementProtocol measurementProtocol = obj as SoftwareMeasurementProtocol;
			IUnitOfWork workX = obj.UnitOfWork;

			// Nothing beyond the base step happens when the object has no unit of work.
			if (workX == null)
				return;

			if (measurementProtocol.PhenomenonType != null)
			{
				// If the phenomenon type is loaded it joins this unit of work; if not, it is
				// swapped for the finder's instance with the same Oid.
				if (measurementProtocol.PhenomenonType.IsLoaded)
					measurementProtocol.PhenomenonType.Connect(workX);
				else
					measurementProtocol.PhenomenonType = this.MapperRegistry.PhenomenonType().Find(measurementProtocol.PhenomenonType.Oid);
			}
		}

		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect (obj);

			SoftwareMeasurementProtocol measurementProtocol = obj as SoftwareMeasurementProtocol;
			// Unlike the connected check in the plain measurement mapper, any non-null phenomenon
			// type is detached here.
			if (measurementProtocol.PhenomenonType != null)
				measurementProtocol.PhenomenonType.Disconnect();
		}
	}
}
