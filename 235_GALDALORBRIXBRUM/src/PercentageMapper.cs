/*
 * Maps percentage units with type code "p"; DoLoad and Save only delegate to the unit mapper base,
 * so a percentage stores nothing beyond the columns that base class handles, and Find casts the
 * shared lookup result to Percentage.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for PercentageMapper.
	/// </summary>
	public class PercentageMapper : AbstractUnitMapper
	{
		public const string TYPE_CODE = "p";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public PercentageMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		public Percentage Find(System.Guid oid)
		{
			return (Percentage) AbstractFind(oid);
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new Percentage(oid, this.MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
		}
	}
}
