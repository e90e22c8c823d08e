using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// PlanningKnownledgeDF is responsible for saving all changed data
	/// in a PlanningKnownledgeData dataset back into the database.
	/// </summary>
	public class PlanningKnownledgeDF:DataFacadeBase
	{
		public void CommitChanges(PlanningKnownledgeData ds, SqlTransaction tx, GALDALOR.BRIX.BRUM.CommitMode mode)
		{

			// Only handle dataset if it has changes
			if (ds != null && ds.HasChanges()) 
			{
				// The order differs per mode. Link rows and references are committed before
				// protocols. A mode with no case here writes nothing.
				switch (mode)
				{
					case GALDALOR.BRIX.BRUM.CommitMode.InsertUpdateC:
					{
						BatchCommitRTable(ds.R_Protocol_applicableTypes,tx , rProtocol_applicableTypesDO, "R_Protocol_applicableTypes", mode);
						BatchCommit(ds.CProtocolReferenceTable, tx , CProtocolReferenceDO, "ProtocolReference", "SPXBMInsC_ProtocolReference", "SPXBMUpdC_ProtocolReference", "SPXBMDelC_ProtocolReference", mode);
						BatchCommit(ds.CProtocolTable, tx, CProtocolDO, "Protocol", mode);
						break;
					}
					case GALDALOR.BRIX.BRUM.CommitMode.Delete:
					{
						// Delete mode writes only the protocol table.
						BatchCommit(ds.CProtocolTable, tx, CProtocolDO, "Protocol", mode);						
						break;
					}
					case GALDALOR.BRIX.BRUM.CommitMode.InsertUpdateR:
					{
						BatchCommitRTable(ds.R_Protocol_applicableTypes,tx , rProtocol_applicableTypesDO, "R_Protocol_applicableTypes", mode);
						BatchCommit(ds.CProtocolReferenceTable, tx , CProtocolReferenceDO, "ProtocolReference", "SPXBMInsC_ProtocolReference", "SPXBMUpdC_ProtocolReference", "SPXBMDelC_ProtocolReference", mode);																
						// Only InsertUpdateR accepts changes here, so after the other modes the caller
						// still sees pending changes.
						ds.AcceptChanges();
						break;
					}
				}
			}
		}

		private CProtocolDO CProtocolDO = new CProtocolDO();
		private CProtocolReferenceDO CProtocolReferenceDO = new CProtocolReferenceDO();
		private RProtocol_applicableTypesDO rProtocol_applicableTypesDO = new RProtocol_applicableTypesDO();



	}
}
