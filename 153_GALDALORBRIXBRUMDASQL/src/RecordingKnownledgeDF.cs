/*
 * Loads the recording-knowledge dataset from one stored procedure and writes its pending changes
 * back inside a caller's transaction. CommitChanges is called once per CommitMode and routes each
 * table either to BatchCommit or to row loops that hand Added, ModifiedCurrent or Deleted rows to
 * the matching data-object field. The mode decides which tables are touched and in what order.
 * Only the InsertUpdateR pass accepts the changes, so it has to run last. Fill maps the
 * procedure's numbered result sets to table names, optionally under a lock on the dataset, and
 * closes the connection when it finishes.
 */
using System.Data.SqlClient;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL{
	#region RecordingKnownledgeDF Class
	/// <summary>
	/// Data facade for the recording knowledge data set.
	/// </summary>
	public class RecordingKnownledgeDF:DataFacadeBase{
		public RecordingKnownledgeDF() {
		}
		/// <summary>
		/// One data object per table kind, created with the facade and reused by every
		/// CommitChanges call on this instance.
		/// </summary>
		private CUnitDO CUnitDO = new CUnitDO(); 
		private CPhenomenonTypeDO CPhenomenonTypeDO = new CPhenomenonTypeDO();
		private CRecordingConceptDO CRecordingConceptDO = new CRecordingConceptDO();
		private CAssociativeFunctionDO CAssociativeFunctionDO = new CAssociativeFunctionDO();
		private RAssociativeFunction_argumentsDO RAssociativeFunction_argumentsDO = new RAssociativeFunction_argumentsDO();
		private RRecordingConcept_superTypeDO RRecordingConcept_superTypeDO = new RRecordingConcept_superTypeDO();
		private RQualitativeRecordingProtocol_possibleRecordingConceptDO 
			RQualitativeRecordingProtocol_possibleRecordingConceptDO = new RQualitativeRecordingProtocol_possibleRecordingConceptDO();
		private RTypeRecordingProtocol_possibleItemTypesDO RTypeRecordingProtocol_possibleItemTypesDO = new RTypeRecordingProtocol_possibleItemTypesDO();
		private CRecordingProtocolDO CRecordingProtocolDO = new CRecordingProtocolDO();
		private CRecordingProtocolReferenceDO CRecordingProtocolReferenceDO = new CRecordingProtocolReferenceDO();
		private CPartyTypeProtocolDO CPartyTypeProtocolDO = new CPartyTypeProtocolDO();

	    /// <summary>
		/// Commit changes to a transaction - see DataFacadeBase for details on CommitModes
    	/// </summary>
		public void CommitChanges( RecordingKnownledgeData ds, System.Data.SqlClient.SqlTransaction tx, CommitMode mode) {
			// A null dataset, or one with no pending changes, returns at once without touching tx.
			// After an InsertUpdateR pass has accepted the changes, any further call also returns
			// here.
			if(ds==null) return;
			if(! ds.HasChanges()) return;
			// The Unit and PhenomenonType tables are batch-committed in both the Delete and
			// InsertUpdateC passes, with the mode passed on to BatchCommit. In the Delete pass
			// they go before every other table.
			if (mode == CommitMode.Delete || mode == CommitMode.InsertUpdateC) {
				BatchCommit(ds.CUnitTable, tx, this.CUnitDO, "Unit", mode);
				BatchCommit(ds.CPhenomenonTypeTable, tx, this.CPhenomenonTypeDO, "PhenomenonType", mode);
			}

			if (mode == CommitMode.Delete) {

				// In Delete mode, deleted link rows are removed before the parent protocols and
				// references are batch-committed, so no child row still points at a parent being
				// deleted.
				foreach (RecordingKnownledgeData.RAssociativeFunction_arguments dr in ds.RAssociativeFunction_argumentsTable.Select("", "", DataViewRowState.Deleted))
					this.RAssociativeFunction_argumentsDO.Delete(dr, tx.Connection, tx);
				// Each row call passes tx.Connection together with tx, so the data objects run on
				// the transaction's own connection; tx must therefore not be null in these passes.
				foreach (RecordingKnownledgeData.RRecordingConcept_superType dr in ds.RRecordingConcept_superTypeTable.Select("", "", DataViewRowState.Deleted))
					this.RRecordingConcept_superTypeDO.Delete(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConcept dr in ds.RQualitativeRecordingProtocol_possibleRecordingConceptTable.Select("", "", DataViewRowState.Deleted))
					this.RQualitativeRecordingProtocol_possibleRecordingConceptDO.Delete(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypesRow dr in ds.RTypeRecordingProtocol_possibleTypes.Select("", "", DataViewRowState.Deleted))
					this.RTypeRecordingProtocol_possibleItemTypesDO.Delete(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.R_PartyType_protocols dr in ds.R_PartyType_protocolsTable.Select("", "", DataViewRowState.Deleted))
					this.CPartyTypeProtocolDO.Delete(dr, tx.Connection, tx);

				// ProtocolReference rows use the BatchCommit overload that names the insert,
				// update and delete procedures explicitly, and they are committed before the
				// Protocol table.
				BatchCommit(ds.CProtocolReferenceTable, tx, this.CRecordingProtocolReferenceDO, "ProtocolReference", "SPXBMInsC_ProtocolReference", "SPXBMUpdC_ProtocolReference", "SPXBMDelC_ProtocolReference", mode);
				BatchCommit(ds.CRecordingProtocolTable, tx, this.CRecordingProtocolDO, "Protocol", mode);
			}
			else if(mode == CommitMode.InsertUpdateC) {
				// In InsertUpdateC, concepts and associative functions are inserted and then
				// updated before any link rows are inserted, the reverse of the Delete pass. The
				// link tables take only Added rows here.
				foreach (RecordingKnownledgeData.CRecordingConcept dr in ds.CRecordingConceptTable.Select("", "", DataViewRowState.Added))
					this.CRecordingConceptDO.Insert(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.CRecordingConcept dr in ds.CRecordingConceptTable.Select("", "", DataViewRowState.ModifiedCurrent))
					this.CRecordingConceptDO.Update(dr, tx.Connection, tx);				
				foreach (RecordingKnownledgeData.CAssociativeFunction dr in ds.CAssociativeFunctionTable.Select("", "", DataViewRowState.Added))
					this.CAssociativeFunctionDO.Insert(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.CAssociativeFunction dr in ds.CAssociativeFunctionTable.Select("", "", DataViewRowState.ModifiedCurrent))
					this.CAssociativeFunctionDO.Update(dr, tx.Connection, tx);				
				foreach (RecordingKnownledgeData.RAssociativeFunction_arguments dr in ds.RAssociativeFunction_argumentsTable.Select("", "", DataViewRowState.Added))
					this.RAssociativeFunction_argumentsDO.Insert(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.RRecordingConcept_superType dr in ds.RRecordingConcept_superTypeTable.Select("", "", DataViewRowState.Added))
					this.RRecordingConcept_superTypeDO.Insert(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConcept dr in ds.RQualitativeRecordingProtocol_possibleRecordingConceptTable.Select("", "", DataViewRowState.Added))
					this.RQualitativeRecordingProtocol_possibleRecordingConceptDO.Insert(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypesRow dr in ds.RTypeRecordingProtocol_possibleTypes.Select("", "", DataViewRowState.Added))
					this.RTypeRecordingProtocol_possibleItemTypesDO.Insert(dr, tx.Connection, tx);
				foreach (RecordingKnownledgeData.R_PartyType_protocols dr in ds.R_PartyType_protocolsTable.Select("", "", DataViewRowState.Added))
					this.CPartyTypeProtocolDO.Insert(dr, tx.Connection, tx);

				// Protocol rows come last in this pass, and no AcceptChanges follows, so the
				// changes stay pending for the InsertUpdateR pass.
				BatchCommit(ds.CRecordingProtocolTable, tx, this.CRecordingProtocolDO, "Protocol", mode);
			}
			else if(mode == CommitMode.InsertUpdateR) {
				BatchCommit(ds.CProtocolReferenceTable, tx, this.CRecordingProtocolReferenceDO, "ProtocolReference", "SPXBMInsC_ProtocolReference", "SPXBMUpdC_ProtocolReference", "SPXBMDelC_ProtocolReference", mode);	
				// AcceptChanges marks every row Unchanged and removes Deleted rows, which is why
				// this pass must follow the Delete and InsertUpdateC passes. It does not commit
				// tx; that stays with the caller.
				ds.AcceptChanges();
			}
	    }

	    /// <summary>
		/// Fill the recordingKnowledge with data -  further by setting trioving = true you enable
		/// a threadsafe colleagueship with a XmlDataAccess class;
		/// </summary>
		public void Fill(RecordingKnownledgeData recordingKnownledgeData,
			SqlConnection sqlConn, bool trioving)
		{	
			log2.Debug("Executing Fill");
			// The adapter names the procedure's result sets Table, Table1, Table2 and so on, and
			// the mappings below turn the first eleven into dataset table names by position.
			string sqlKomm = "SPXBMR_RecordingKnownledge";
			SqlCommand cmd = new SqlCommand(sqlKomm, sqlConn);
			cmd.CommandType = CommandType.StoredProcedure;
			SqlDataAdapter da	= new SqlDataAdapter();
			da.SelectCommand = cmd;
			
			try{
                
				if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
				// Error makes Fill throw, rather than add anything, when a result set or column
				// has no match in the dataset schema. The procedure's output and the typed dataset
				// must therefore stay in step.
				da.MissingSchemaAction = MissingSchemaAction.Error;
				
				da.TableMappings.Add("Table", "CRecordingConcept");
				da.TableMappings.Add("Table1", "CPhenomenonType");
				da.TableMappings.Add("Table2", "CUnit");
				da.TableMappings.Add("Table3", "CRecordingProtocol");
				da.TableMappings.Add("Table4", "CAssociativeFunction");
				da.TableMappings.Add("Table5", "CProtocolReference");
				da.TableMappings.Add("Table6", "RAssociativeFunction_arguments");
				da.TableMappings.Add("Table7", "RRecordingConcept_superType");
				da.TableMappings.Add("Table8", "RQualitativeRecordingProtocol_possibleRecordingConcept");
				da.TableMappings.Add("Table9", "R_PartyType_protocols");
				da.TableMappings.Add("Table10", "RTypeRecordingProtocol_possibleTypes");

				if(trioving){
					// The lock is on the dataset object itself, so it excludes only code that also
					// locks that same instance. The finally releases it even when Fill throws.
					System.Threading.Monitor.Enter(recordingKnownledgeData);
					try{
						da.Fill(recordingKnownledgeData);
					}
					finally{
						System.Threading.Monitor.Exit(recordingKnownledgeData);
					}
				}
				else
					da.Fill(recordingKnownledgeData);
				
			}
			finally{
				// Closes the connection whenever it is open, including one the caller had opened
				// before the call, so callers cannot count on it staying open.
				if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
			}
		}
	}
	#endregion RecordingKnownledgeDF Class
}
