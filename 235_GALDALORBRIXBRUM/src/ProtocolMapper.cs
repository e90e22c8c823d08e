namespace GALDALOR.BRIX.BRUM
{
    using System;
    using System.Data;
    using GALDALOR.BRIX.BRUM.DA;

    /// <summary>
    /// <p>Description: A mapper/finder for Protocols</p>
    /// <p>Project: BRUM</p> 
    /// </summary>
	public class ProtocolMapper : AbstractProtocolMapper
	{
		public new const string TYPE_CODE = "p";

		/// <summary>
		/// TheAbstractProtocolMapper
		/// </summary>
		public override string TypeCode
		{
			get
			{
			    return ProtocolMapper.TYPE_CODE;
			}
		}

		/// <summary>
		/// ProtocolMapper
		/// </summary>
		/// <param name="dataSetHolder">dataSetHolder</param>
		/// <param name="mapperRegistry">mapperRegistry</param>
		public ProtocolMapper(PlanningKnownledgeDataSetHolder dataSetHolder,MapperRegistry mapperRegistry) : base(dataSetHolder,mapperRegistry)
		{
		}

		/// <summary>
		/// Table
		/// </summary>
		protected override DataTable Table
		{
			get
			{
			    PlanningKnownledgeDataSetHolder _tmp = (PlanningKnownledgeDataSetHolder)base.DataSetHolder;
			    return _tmp.PlanningKnownledgeData.CProtocolTable;
			}
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="oid">oid</param>
		/// <returns>Protocol</returns>
		public Protocol Find(System.Guid oid)
		{
		    return (Protocol) this.AbstractFind(oid);
		}

		/// <summary>
		/// FindInDataSet
		/// </summary>
		/// <param name="table">table</param>
		/// <returns>Protocols</returns>
	    private Protocols FindInDataSet(DataTable table)
		{
		   Protocols result = new Protocols();
			foreach(DataRow row in table.Rows)
			{
			    // Keeps only rows of this exact subtype, even though other protocol kinds share
			    // the table.
			    if ((string)row["mTypeCode"] == TypeCode)
			        result.Add((Protocol)this.AbstractFind((System.Guid)row["C_OID"]));
			}
			return result;
		}

		/// <summary>
		/// FindTopProtocols
		/// </summary>
		/// <returns>Protocols</returns>
		public Protocols FindTopProtocols()
		{
            // Top protocols are loaded into a separate auxiliary data set, so the main protocol
            // table is unaffected. Each row is then resolved through AbstractFind.
            PlanningKnownledgeData planningKnownledgeData = PlanningKnownledgeDataSetHolder.GetAuxiliaryDataSet("CProtocol") as PlanningKnownledgeData;
		    PlanningKnownledgeDataSetHolder.FillTable("CProtocol", "SPXBMR_TopProtocols",planningKnownledgeData, true);
		    return FindInDataSet(planningKnownledgeData.CProtocolTable);
		}

		/// <summary>
		/// CreateBusinessObject
		/// </summary>
		/// <param name="oid">oid</param>
		/// <returns>IBusinessObject</returns>
		public override IBusinessObject CreateBusinessObject(System.Guid oid)
	    {
	        return new Protocol(oid,MapperRegistry.UnitOfWork);
	    }

		/// <summary>
		/// DoLoad
		/// </summary>
		/// <param name="obj">obj</param>
		/// <param name="row">row</param>
		public override void DoLoad(IBusinessObject obj, DataRow row) 
		{
		    base.DoLoad (obj, row);
		}

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="obj">obj</param>
		/// <param name="row">row</param>
		public override void Save(IBusinessObject obj, DataRow row) 
		{
		    base.Save (obj, row);
		}
	}
}
