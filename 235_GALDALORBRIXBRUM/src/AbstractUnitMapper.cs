/*
 * Maps Unit objects to rows of the unit table, storing the symbol in mName and writing type code
 * "u". A unit can be found by symbol or by code. Each lookup checks the unit of work's new objects
 * with a case-insensitive invariant comparison, then selects matching rows from the table, and if
 * both fail, fills the data set and selects again. This mapper creates its objects itself, binding
 * each new Unit to the registry's unit of work.
 */
using System;
using GALDALOR.BRIX.BRUM.DA;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM
{
    public class AbstractUnitMapper : Mapper, IUnitFinder
    {
        /// <summary>
        /// Save writes this into mTypeCode through TypeCode.
        /// </summary>
        public const string TYPE_CODE = "u";
        public override string TypeCode
        {
	        get
	        {
                return AbstractUnitMapper.TYPE_CODE;
	        }
        }

        public AbstractUnitMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base (dataSetHolder, mapperRegistry)
		{
		}

        #region Protected Find Methods
        protected override System.Data.DataTable Table
        {
            get
            {
                RecordingKnownledgeDataSetHolder dataSetHolder = (RecordingKnownledgeDataSetHolder) this.DataSetHolder;
                return dataSetHolder.RecordingKnownledgeData.CUnitTable;
            }
        }
        protected RecordingKnownledgeDataSetHolder RecordingKnownledgeDataSetHolder
        {
            get
            {
                return (RecordingKnownledgeDataSetHolder) this.DataSetHolder;
            }
        }
        /// <summary>
        /// Compares the name with each new Unit's Symbol, ignoring case under invariant culture
        /// rules; the first hit wins.
        /// </summary>
        protected Unit FindInNewObjects(string name)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (object obj in newObjects.Values)
            {
                if (obj is Unit)
                {
                    Unit test = (Unit)obj;
                    if (string.Compare(test.Symbol, name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return test;
                    }
                }
            }

            return null;
        }
        protected Unit FindInDataSet(string name)
        {
            string[] selectArgs = null;

            selectArgs = new string[1];
            // Quotes are doubled for filter syntax. A null name yields an empty format argument,
            // so the filter becomes mName=''.
            selectArgs[0] = name == null ? null : name.Replace("'", "''");

            string select = string.Format("mName='{0}'", selectArgs);
            DataRow[] candidates = Table.Select(select);
            // Only the first matching row is used; its C_OID is resolved to an object through
            // Find.
            if (candidates.Length != 0)
            {
                return (Unit)this.Find((System.Guid)candidates[0]["C_OID"]);
            }
            return null;
        }


        /// <summary>
        /// When the first two stages miss, Fill is called unconditionally, unlike in the protocol
        /// mappers, and the table is searched once more; the result is null if the unit is still
        /// absent.
        /// </summary>
        public Unit Find(string name)
        {
            Unit result;

            result = FindInNewObjects(name);
            if (result != null)
                return result;

            result = FindInDataSet(name);
            if (result != null)
                return result;

            this.RecordingKnownledgeDataSetHolder.Fill();
            result = FindInDataSet(name);
            return result;
        }

        /// <summary>
        /// Does the same scan as FindInNewObjects, but compares against Code.
        /// </summary>
        protected Unit FindInNewOjectsByCode(string code)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (object obj in newObjects.Values)
            {
                if (obj is Unit)
                {
                    Unit test = (Unit)obj;
                    if (string.Compare(test.Code, code, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return test;
                    }
                }
            }

            return null;
        }

        protected Unit FindInDataSetByCode(string code)
        {
            string[] selectArgs = null;

            selectArgs = new string[1];
            selectArgs[0] = code == null ? null : code.Replace("'", "''");

            string select = string.Format("mCode='{0}'", selectArgs);
            DataRow[] candidates = Table.Select(select);
            if (candidates.Length != 0)
            {
                return (Unit)this.Find((System.Guid)candidates[0]["C_OID"]);
            }
            return null;
        }

        /// <summary>
        /// Uses the same three stages as Find(string), keyed by mCode instead of mName.
        /// </summary>
        public Unit FindByCode(string code)
        {
            Unit result;

            result = FindInNewOjectsByCode(code);
            if (result != null)
                return result;

            result = FindInDataSetByCode(code);
            if (result != null)
                return result;

            this.RecordingKnownledgeDataSetHolder.Fill();
            result = FindInDataSetByCode(code);
            return result;
        }



        /// <summary>
        /// Fills first, then returns one object per row of the unit table, in table order.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> retList = new ItemList<IBusinessObject>();

            this.RecordingKnownledgeDataSetHolder.Fill();

            foreach (DataRow row in Table.Rows)
            {
                retList.Add(this.Find((Guid)row["C_OID"]));
            }
            return retList;
        }
        #endregion

        #region Protected Methods
        public override IBusinessObject CreateBusinessObject(System.Guid oid)
		{
			// Binds each new unit to the registry's current unit of work.
			return new Unit(oid, this.MapperRegistry.UnitOfWork);
		}

		public override void DoLoad (IBusinessObject obj, DataRow row)
		{
			Unit unit = (Unit)obj;
			RecordingKnownledgeData.CUnit unitRow = (RecordingKnownledgeData.CUnit)row;
			unit.Symbol = unitRow.mName;
			unit.SImultiple = unitRow.mMultiple;
			unit.Description = unitRow.mDescription;
            // A null code column loads as an empty string, so a later Save writes "" rather than
            // null.
            unit.Code = (unitRow.IsmCodeNull()) ? "": unitRow.mCode;
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			Unit unit = (Unit)obj;
			RecordingKnownledgeData.CUnit unitRow = (RecordingKnownledgeData.CUnit)row;
			// The symbol goes into mName, the column that the name lookups select on.
			unitRow.mTypeCode = this.TypeCode;
			unitRow.mName = unit.Symbol;
			unitRow.mDescription = unit.Description;
            unitRow.mMultiple = unit.SImultiple;
            unitRow.mCode = unit.Code;
		}



        #endregion
	}
}
