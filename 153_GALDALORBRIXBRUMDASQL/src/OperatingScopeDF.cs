using System;
using System.Data.SqlClient;


namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// This class is SQL specific DataFacade class.
	/// </summary>
	public class OperatingScopeDF : DataFacadeBase 
	{

		/// <summary>
		/// Commits the changes made to the given dataset.
		/// </summary>
		/// <param name="ds">Dataset that hold the changes to be committed.</param>
		/// <param name="tx">Transaction context to which changes will participate.</param>
		/// <param name="mode">Specifies if commit is simple or batch.</param>
		public void CommitChanges(OperatingScopeData ds, SqlTransaction tx,GALDALOR.BRIX.BRUM.CommitMode mode)
		{
			// In Delete mode the item reference links are written before the operating scope rows.
			if(mode==GALDALOR.BRIX.BRUM.CommitMode.Delete)
			{
				BatchCommitRTable(ds.R_OperatingScope_ItemReferencesTable,tx,rOperatingScope_ItemReferencesDO,"R_OperatingScope_ItemReferences",mode);
			}

			// Process changes in 'OperatingScope' table
			BatchCommit(ds.COperatingScopeTable,tx,COperatingScopeDO,"OperatingScope",mode);

			// In InsertUpdate mode the links are written after the operating scope rows, so they can
			// refer to rows that already exist.
			if(mode==GALDALOR.BRIX.BRUM.CommitMode.InsertUpdate)
			{
				BatchCommitRTable(ds.R_OperatingScope_ItemReferencesTable,tx,rOperatingScope_ItemReferencesDO,"R_OperatingScope_ItemReferences",mode);
			}
		}

		#region Object references

		/// <summary>
		/// One database object per table is reused for every commit made through this facade.
		/// </summary>
		COperatingScopeDO COperatingScopeDO = new COperatingScopeDO();
		OperatingScope_ItemReferencesDO rOperatingScope_ItemReferencesDO = new OperatingScope_ItemReferencesDO();
		#endregion

	}
}
