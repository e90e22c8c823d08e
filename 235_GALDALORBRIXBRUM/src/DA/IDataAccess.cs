using System;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;
using System.Data;
using log4net;

namespace GALDALOR.BRIX.BRUM.DA
{
	/// <summary>
	///	Interface for loading big tables in a background thread
	/// </summary>
	public interface IAsyncDatabaseLoader
	{
		/// <summary>
		/// Asyncresult basically used to check the dataloading status
		/// </summary>
		IAsyncResult AsyncResult{get;}

		/// <summary>
		/// Callback function that the thread shall run when it is completed
		/// </summary>
		DatabaseLoadComplete Callback{get;}

		/// <summary>
		/// Called by the Dataload 
		/// </summary>
		void BeginRead();

		/// <summary>
		/// Called by callback, shall cleanup data
		/// </summary>
		void EndRead();
	}

	/// <summary>
	/// Delegate type for calling back the Database Load Complete Handler 
	/// </summary>
	public delegate void DatabaseLoadComplete(IAsyncResult iar);

	/// <summary>
	/// Interface that defines the methods that a IDataAccess class shall 
	/// inherit. See the DataAccess class for details.
	/// </summary>

	public interface IDataAccess
	{
		/// <summary>
		/// To be called (once) before any reader / writer access
		/// Preferably right after startup
		/// </summary>
		/// <param name="connectionstring">
		/// Reference to the database connection string that is to
		/// be used. Normally this is a reference to a string in
		/// global/resource constant
		/// </param>
		void Initialize(string connectionstring);

		event AsyncCallback AsyncLoadComplete;
		/// <summary>
		/// Opens a transaction for the given pmod reference; the returned transaction is what
		/// Commit, Rollback and the CommitChanges overloads take as tx.
		/// </summary>
		DbTransaction BeginTransaction(string pmodRef);
		/// <summary>
		/// Ends a transaction from BeginTransaction; call either this or Rollback once for each
		/// transaction, not both.
		/// </summary>
		void Commit(DbTransaction tx);
		void Rollback(DbTransaction tx);
		IDbConnection GetConnection();
		ILog Log{get; set;}
		/// <summary>
		/// Part of the contract beside Initialize; callers sharing one instance across threads
		/// would call it before that shared use.
		/// </summary>
		void MakeThreadSafe();

		/// <summary>
		/// Commit all changes to the data in the dataset to the underlaying storage,
		/// using an explicit transaction if supplied
		/// </summary>
		/// <param name="data">Dataset containing new or maintained data</param>
		/// <param name="tx">Optional parameter, pass null if no transaction is used</param>
		void CommitChanges(DataSet data, DbTransaction tx, CommitMode mode);

		/// <summary>
		/// Each typed dataset has its own overload so the commit can follow that dataset's tables;
		/// tx may be null as in the DataSet overload.
		/// </summary>
		void CommitChanges(PlanningData planningData, DbTransaction tx, CommitMode mode);
		void CommitChanges(PlanningKnownledgeData planningKnownledgeData, DbTransaction tx, CommitMode mode);
		
		void CommitChanges(AccountabilityData accData, DbTransaction tx, CommitMode mode);
		void CommitChanges(AccountabilityKnownledgeData accKnownledgeData, DbTransaction tx, CommitMode mode);
		
		void CommitChanges(OrganisationData orgData, DbTransaction tx, CommitMode mode);
		void CommitChanges(OrganisationKnownledgeData orgKnownledgeData, DbTransaction tx, CommitMode mode);

		void CommitChanges(OperatingScopeData opData, DbTransaction tx, CommitMode mode);

		void CommitChanges(PmodData pmodData, DbTransaction tx, CommitMode mode);
		void CommitChanges(Pmod2Data pmod2Data, DbTransaction tx, CommitMode mode);
		void CommitChanges(PmodKnownledgeData pmodKnownledgeData, DbTransaction tx, CommitMode mode);

		void CommitChanges(RecordingData recordingData, DbTransaction tx, CommitMode mode);
		void CommitChanges(RecordingKnownledgeData recordingKnownledgeData, DbTransaction tx, CommitMode mode);

		void CommitChanges(ImageData imageData, DbTransaction tx, CommitMode mode);

		/// <summary>
		/// The fill method is used to return data from the database where the parameters of the search is a
		/// well-known type
		/// </summary>
		/// <param name="table">table to insert into</param>
		/// <param name="storedProcedure">storedProcedure to execute</param>
		/// <param name="dataSet">dataSet to insert into</param>
		void Fill(string table, string storedProcedure, DataSet dataSet);

		/// <summary>
		/// Fills one table from a stored procedure that takes the oid as its single search key.
		/// </summary>
		void FillFromReference(
			string table, 
			string storedProcedure, 
			Guid oid, 
			DataSet dataSet);
		/// <summary>
		/// Same as the single table form, but the procedure's result sets go into the named tables
		/// in array order.
		/// </summary>
		void FillFromReference(
			string[] tables, 
			string storedProcedure, 
			Guid oid, 
			DataSet dataSet);

		//Planning based fills
		void Fill(Guid oid, PlanningData planningData);
		/// <summary>
		/// Takes a plain DataSet even though it sits among the planning fills, so any dataset with
		/// matching tables can be passed.
		/// </summary>
		void FillTasksByNumber(string number, DataSet planningData); 
		void FillReference(Guid oid, PlanningData planningData);
		void Fill(string table, string storedProcedure, PlanningData dataSet);
		void FillReferredTasks(Guid oid, PlanningData planningData);
		void FillFromReference(string table, string storedProcedure, Guid oid, PlanningData planningData);
		
		void Fill(Guid oid, PlanningKnownledgeData planningKnownledgeData);
		void Fill(PlanningKnownledgeData planningKnownledgeData);
		void FillFromReference(string table, string storedProcedure, Guid oid, PlanningKnownledgeData planningKnownledgeData);
		
		//  Organisation based fills
		void Fill(OrganisationData orgData);
		void Fill(OrganisationData orgData, string code);
		void Fill(Guid oid, OrganisationData orgData);
		void Fill(string name, OrganisationData orgData);
		void FillByShortName(string shortName, OrganisationData orgData);
		
		void Fill(Guid oid, OrganisationKnownledgeData orgKnownledgeData);
		void Fill(OrganisationKnownledgeData orgKnownledgeData);

		//OperatingScope based fills
		void Fill(OperatingScopeData opData);
		void Fill(Guid oid, OperatingScopeData opData);
		void FillFromReference(string table, string storedProcedure, Guid oid, OperatingScopeData opData);

		//Accountability based fills
		void Fill(Guid oid, AccountabilityData accData);
		void FillFromReference(string table, string storedProcedure, Guid oid, AccountabilityData accData);
		
		void Fill(Guid oid, AccountabilityKnownledgeData accKnownledgeData);
		void Fill(AccountabilityKnownledgeData accKnownledgeData);
		
		//Pmod based fills
		void Fill(Guid oid, PmodData pmodData);
		void FillFromReference(string table, string storedProcedure, Guid oid, PmodData pmodData);
		void FillByNumber(string number, PmodData pmodData);  
		void FillByDesignNumber(string number, PmodData pmodData);
		
		void Fill(string type, PmodData pmodData);
		/// <summary>
		/// Takes a query string instead of a stored procedure name, unlike the other fills.
		/// </summary>
		void FillByQuery(string query, PmodData pmodData);

		//Pmod2 based fills
		void Fill(Pmod2Data pmod2Data);
		void Fill(Guid oid, Pmod2Data pmod2Data);
		void FillFromReference(string table, string storedProcedure, Guid oid, Pmod2Data pmod2Data);
		void FillByNumber(string number, Pmod2Data pmod2Data);  
		
		void Fill(string type, Pmod2Data pmod2Data);

		
		void Fill(PmodKnownledgeData pmodKnownledgeData);

		//Recording based fills
		void Fill(Guid oid, RecordingData recordingData);
		void FillByItem(Guid oid, RecordingData recordingData);
		void FillFromReference(string table, string storedProcedure, Guid oid, RecordingData recordingData);
		
		void Fill(RecordingKnownledgeData recordingKnownledgeData);
		void FillFromReference(string table, string storedProcedure, Guid oid, RecordingKnownledgeData recordingKnownledgeData);

		//Image based fills
		void Fill(Guid oid, ImageData imageData);
		void FillFromReference(string table, string storedProcedure, Guid oid, ImageData imageData);


		/// <summary>
		/// Starts reading on a background thread; the reader is only available by passing the
		/// returned result to EndGetReader.
		/// </summary>
		IAsyncResult BeginGetReader(string storedProcedure, Guid oid, AsyncCallback callback);
		/// <summary>
		/// Pairs with BeginGetReader; the caller owns the returned reader and must close it.
		/// </summary>
		IDataReader EndGetReader(IAsyncResult iar);
		/// <summary>
		/// Uses the caller's connection, so the connection must stay open until the reader is
		/// closed.
		/// </summary>
		IDataReader GetReader(IDbConnection connection, string proc, Guid oid);
		/// <summary>
		/// Parameters are passed positionally to the stored procedure, so their order must match
		/// its declaration.
		/// </summary>
		IDataReader GetReader(IDbConnection connection, string storedProcedure, params object[] parameters);
		/// <summary>
		/// Returns the count from the provider's non-query execution.
		/// </summary>
		int ExecuteNonQuery(string storedProcedure, params object[] parameters);

		/// <summary>
		/// Loads large tables in the background; the returned loader must later be passed to
		/// EndFillAsync.
		/// </summary>
		IAsyncDatabaseLoader BeginFillAsync(
			String[] tables, String storedProcedure, Guid oid, 
			DataSet data, Boolean trioving);

		/// <summary>
		/// Same as the name based form but fills existing DataTable objects.
		/// </summary>
		IAsyncDatabaseLoader BeginFillAsync(
			DataTable[] tables, String storedProcedure, Guid oid, 
			DataSet data, Boolean trioving);

		/// <summary>
		/// Pairs with BeginFillAsync and takes the loader it returned.
		/// </summary>
		void EndFillAsync(IAsyncDatabaseLoader databasereader);

		/// <summary>
		/// The type is given as a string name, so it has to be a name the active provider accepts.
		/// </summary>
		IDataParameter GetParameter(string parameterName, string parameterDbType, int size);

	} //interface IDataAccess
} 
//end namespace GALDALOR.BRIX.BRUM.DA
