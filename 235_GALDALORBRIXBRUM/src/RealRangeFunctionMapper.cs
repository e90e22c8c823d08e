/*
 * Maps real-range functions, associative functions with type code "r", adding an upper bound, a
 * lower bound and a phenomenon-type reference to the columns the base mapper handles. DoLoad reads
 * these three columns after the base load, and Save writes them after the base save.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for RealRangeFunctionMapper.
	/// </summary>
	public class RealRangeFunctionMapper : AssociativeFunctionMapper
	{
		public const string TYPE_CODE = "r";

		public RealRangeFunctionMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : 
			base(dataSetHolder, mapperRegistry) 
		{
		}

		public override string TypeCode
		{
			get 
			{
				return TYPE_CODE;
			}
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new RealRangeFunction(oid, this.MapperRegistry.UnitOfWork); 
		}

		public RealRangeFunction Find(System.Guid oid)
		{
			RealRangeFunction rt = (RealRangeFunction) AbstractFind(oid);
			return rt;		
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
			RealRangeFunction realRangeFunction = (RealRangeFunction) obj;
			// Direct casts require non-null values; a DBNull in any of these three columns makes
			// the cast throw InvalidCastException.
			realRangeFunction.UpperBound = (double) row["mRealUpperBound"];
			realRangeFunction.LowerBound = (double) row["mRealLowerBound"];
			realRangeFunction.PhenomenonType = this.MapperRegistry.PhenomenonType().Find((System.Guid) row["rPhenomenonType"]);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			RealRangeFunction realRangeFunction = (RealRangeFunction) obj;
			row["mRealUpperBound"] = realRangeFunction.UpperBound;
			row["mRealLowerBound"] = realRangeFunction.LowerBound;
			// Save expects a phenomenon type, as its Oid is read without a null check.
			row["rPhenomenonType"] = realRangeFunction.PhenomenonType.Oid;
		}
	}
}
