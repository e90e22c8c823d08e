/*
 * Maps Time units, which carry type code "t" in the unit table; creation builds a Time object, and
 * loading and saving add nothing to AbstractUnitMapper's behaviour.
 */
#region using

using System;
using System.Data;

using GALDALOR.BRIX.BRUM.DA;

#endregion

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for TimeMapper.
	/// </summary>
	public class TimeMapper : AbstractUnitMapper
	{

        /// <summary>
        /// UnitMapper.MapperBy uses this constant as a case label, so changing it changes which
        /// unit rows are routed here.
        /// </summary>
        public const string TYPE_CODE = "t";

        #region TypeCode Member
        public override string TypeCode
        {
            get { return TimeMapper.TYPE_CODE; }
        }
        #endregion

        public TimeMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) {}

		#region Unit Finder Methods

		/// <summary>
		/// Typed finder over AbstractFind; the cast throws InvalidCastException if the object found
		/// for the oid is not a Time.
		/// </summary>
		public Time Find(Guid oid)
		{
            return (Time)this.AbstractFind(oid);
		}

		#endregion

		#region AbstractUnitMapper Methods

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new Time(oid, this.MapperRegistry.UnitOfWork);
        }

		#endregion

		#region Mapper Implementations

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
        }

		#endregion
	}
}
