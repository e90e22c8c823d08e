/*
 * Maps start functions and outcome functions, which share the StartFunction table and are told
 * apart by the mTypeCode column: "s" for a plain start function and "o" for an outcome function.
 * The table is filled from SPXBMR_StartFunctions, either for one oid on demand or in full before
 * listing or inserting. The holder's Filled flag guards the full fill.
 */
#region using

using System;
using System.Data;

using GALDALOR.BRIX.BRUM.DA;

#endregion

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for StartFunctionMapper.
	/// </summary>
	public class StartFunctionMapper : Mapper, IStartFunctionFinder, IFinder
	{
		#region Constants

		private const string TYPE_CODE="s";		

		#endregion

		#region Constructors

		public StartFunctionMapper(GenericDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) {}

		#endregion

		#region Mapper overrides

		protected override System.Data.DataTable Table
		{
			get	{ return this.dataSetHolder.DataSet.Tables["StartFunction"]; }
		}

        #region TypeCode
        public override string TypeCode
        {
            get { return StartFunctionMapper.TYPE_CODE; }
        }
        #endregion

        /// <summary>
        /// A missing row is fetched for this oid only. The type code then decides which class is
        /// instantiated, and any code other than "s" yields an OutcomeFunction.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			DataRow row = this.FindRow(oid);
			if (row == null)
				this.dataSetHolder.FillFromReference("StartFunction", "SPXBMR_StartFunctions", oid, false);
			row = this.FindRow(oid);
			if ((string)row["mTypeCode"] == StartFunctionMapper.TYPE_CODE)
				return new StartFunction(oid,this.MapperRegistry.UnitOfWork);
			else
				return new OutcomeFunction(oid,this.MapperRegistry.UnitOfWork);
		}

		#endregion

		#region StartFunctionFinder 

		public StartFunction Find(Guid oid)
		{
			StartFunction startFunc = (StartFunction)this.AbstractFind(oid);
			return startFunc;
		}

		#endregion

		#region IFinder methods

		/// <summary>
		/// Filled is set after the fill, so later calls here or in Insert skip reloading the table;
		/// each table row is then turned into an object by Find(row).
		/// </summary>
		public override ItemList<IBusinessObject> Find()
		{
            ItemList<IBusinessObject> items = new ItemList<IBusinessObject>();
			if (!this.DataSetHolder.Filled)
				((GenericDataSetHolder)this.DataSetHolder).Fill("StartFunction", "SPXBMR_StartFunctions");
			this.DataSetHolder.Filled = true;
			foreach (DataRow row in this.Table.Rows)
			{
				items.Add(this.Find(row));
			}
			return items;
		}

		#endregion

		#region Mapper Implementation

		/// <summary>
		/// Fills the table once before the base insert, using the same Filled guard as Find().
		/// </summary>
		public override Guid Insert(IBusinessObject obj)
		{
			if (!this.DataSetHolder.Filled)
				((GenericDataSetHolder)this.DataSetHolder).Fill("StartFunction", "SPXBMR_StartFunctions");
			this.DataSetHolder.Filled = true;
			return base.Insert (obj);
		}

		/// <summary>
		/// The type code is written from the runtime class, so an OutcomeFunction gets "o" together
		/// with its target link. A null Indicates or Target leaves the existing column value in
		/// place.
		/// </summary>
		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save (obj, row);
			StartFunction startFunction = (StartFunction)obj;
			row["mName"] = startFunction.Name;
			if (startFunction.Indicates != null)
				row["rIndicates"] = startFunction.Indicates.Oid;
			OutcomeFunction outcome = startFunction as OutcomeFunction;
			if (outcome != null)
			{
				if (outcome.Target != null)
					row["rTarget"] = outcome.Target.Oid;
				row["mTypeCode"] = "o";
			}
			else
			{
				row["mTypeCode"] = 
					StartFunctionMapper.TYPE_CODE;
			}
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			StartFunction startFunction = (StartFunction)obj;
			startFunction.Name = (string)row["mName"];
			if (!row.IsNull("rIndicates"))
				startFunction.Indicates = this.MapperRegistry.Protocol().Find((Guid)row["rIndicates"]);
			if ((string)row["mTypeCode"] == "o")
				if (!row.IsNull("rTarget"))
					((OutcomeFunction)startFunction).Target = this.MapperRegistry.RecordingConcept().Find((Guid)row["rTarget"]);
		}

		#endregion
	}
}
