using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// OrganisationKnownledgeDF is responsible for fetching the
	/// OrganizationKnownledge from the database and putting
	/// it into an OrganisationKnownledgeData dataset.
	/// It is also responsible for saving all changed data back into
	/// the database.
	/// </summary>
	public class OrganisationKnownledgeDF:DataFacadeBase
	{
		/// <summary>
		/// Inserts are written before updates. Only Added and ModifiedCurrent rows are handled, so
		/// deleted party types are not sent to the database. AcceptChanges then runs in every mode,
		/// which also clears any pending deletions.
		/// </summary>
		public void CommitChanges(OrganisationKnownledgeData ds, SqlTransaction tx, GALDALOR.BRIX.BRUM.CommitMode mode)
		{

			// Only handle dataset if it has changes
			if (ds != null && ds.HasChanges()) 
			{
			
				// Execute individual statements
				//----- PartyTypes --------
				OrganisationKnownledgeData.CPartyType dr;
			
				// Handle inserts
				DataRow[] rows = ds.CPartyTypeTable.Select("", "", DataViewRowState.Added);
				for (int n=0; n < rows.Length; n++) 
				{
				
					// Each row is passed with the transaction's own connection, so every statement
					// runs inside tx.
					dr = (OrganisationKnownledgeData.CPartyType)rows[n];
					CPartyTypeDO.Insert(dr, tx.Connection, tx);
				}							

				// Handle updates

				rows = ds.CPartyTypeTable.Select("", "", DataViewRowState.ModifiedCurrent);
				for (int n=0; n < rows.Length; n++) 
				{
					dr = (OrganisationKnownledgeData.CPartyType)rows[n];
					CPartyTypeDO.Update(dr, tx.Connection, tx);
				}
				
				// Accept the changes in the dataset
				ds.AcceptChanges();
			
			}
		}
		private CPartyTypeDO CPartyTypeDO = new CPartyTypeDO();

	}
}
