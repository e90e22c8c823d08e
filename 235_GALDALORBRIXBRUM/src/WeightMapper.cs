/*
 * Maps weight units, stored with type code "w", to Mass objects; loading and saving defer entirely
 * to AbstractUnitMapper.
 */
#region using

using System;
using GALDALOR.BRIX.BRUM.DA;
using System.Data;

#endregion

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Summary description for WeightMapper.
    /// </summary>
    public class WeightMapper : AbstractUnitMapper
    {
        public const string TYPE_CODE = "w";

        #region TypeCode Member
        public override string TypeCode
        {
            get { return WeightMapper.TYPE_CODE; }
        }
        #endregion

        public WeightMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry){}

        #region Finders Methods

		/// <summary>
		/// Typed finder over AbstractFind; if the found object is not a Mass, the cast throws
		/// InvalidCastException.
		/// </summary>
		public Mass Find(Guid oid)
		{
			return (Mass)this.AbstractFind(oid);
		}

		#endregion

        #region Unit Implementation

        /// <summary>
        /// The business class built here is Mass, although the mapper and its code speak of weight,
        /// so callers of Find receive Mass instances.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new Mass(oid, this.MapperRegistry.UnitOfWork);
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
