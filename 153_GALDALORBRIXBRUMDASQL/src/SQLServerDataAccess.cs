/*
 * Implements IDataAccess against SQL Server. Initialize resolves a connection string, in turn from
 * its argument, the AppSettings key "ConnectionString" or the registry, and every later call
 * builds a fresh SqlConnection from it. Fill and CommitChanges calls pick the facade object that
 * matches the typed dataset, creating it on first use, and hand it the table and stored procedure
 * names, the connection or transaction, and the trioving flag set by MakeThreadSafe.
 * BeginTransaction opens a connection that only Commit or Rollback close again. The asynchronous
 * path ties together a counter of running loads, a list of started loaders and a ManualResetEvent
 * gate: BeginFillAsync adds loaders, EndFillAsync ends and clears them all, and LoadComplete
 * raises AsyncLoadComplete when the counter drops back to zero.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using log4net;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using System.Threading;


namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    /// <summary>
    /// Encapsulates all data access issues.
    /// </summary>
    public class SQLServerDataAccess : IDataAccess
    {
        #region Members

        /// <summary>
        /// Stays null until Initialize runs or the Log setter assigns it. BeginTransaction checks
        /// for null before logging, but both BeginFillAsync overloads call it directly, so one of
        /// those two must have run before any asynchronous load starts.
        /// </summary>
        private ILog log;

        /// <summary>
        /// Each facade field below starts null and is filled by its matching private property on
        /// first access. None is ever reset, so one instance serves every later call on this
        /// object.
        /// </summary>
        private StartFunctionDF startFunctionDF;
        private PlanningDF planningDF;
        private PlanningKnownledgeDF planningKnownledgeDF;
        private OrganisationDF organisationDF;
        private OrganisationKnownledgeDF organisationKnownledgeDF;
        private RecordingDF recordingDF;
        private RecordingKnownledgeDF recordingKnownledgeDF;
        private PmodDF pmodDF;
        private Pmod2DF pmod2DF;
        private PmodKnownledgeDF pmodKnownledgeDF;
        private OperatingScopeDF operatingScopeDF;
        private AccountabilityDF accountabilityDF;
        private AccountabilityKnownledgeDF accountabilityKnownledgeDF;
        private ImageDF imageDF;

        /// <summary>
        /// Assigned only in Initialize. GetConnectionInternal copies it into every connection it
        /// creates, so a connection built before Initialize has run gets a null string.
        /// </summary>
        private string connectionString;

        private string xmlPath = string.Empty;
        /// <summary>
        /// False until MakeThreadSafe sets it, and nothing sets it back. Every synchronous Fill
        /// passes it through to the facade, while BeginFillAsync takes its own trioving argument
        /// and does not read this field.
        /// </summary>
        private bool trioving = false;

        #region Members for asynchronous exec

        /// <summary>
        /// Number of asynchronous loads begun and not yet reported back through LoadComplete. It is
        /// changed only with Interlocked because LoadComplete is handed to the loaders as a
        /// callback and can run on a thread other than the one calling BeginFillAsync.
        /// </summary>
        private int asyncLoadsCount = 0;

        /// <summary>
        /// Loaders begun since the last EndFillAsync, kept in start order. It is a plain List with
        /// no lock; access is coordinated only through asyncloaderscompleteevent.
        /// </summary>
        private List<IAsyncDatabaseLoader> asyncloaders = new List<IAsyncDatabaseLoader>();

        /// <summary>
        /// Created signalled, so the first BeginFillAsync passes its WaitOne without blocking.
        /// EndFillAsync resets it while it walks asyncloaders and sets it again when it is done.
        /// </summary>
        private ManualResetEvent asyncloaderscompleteevent = new ManualResetEvent(true);
        /// <summary>
        /// Raised by LoadComplete, with the IAsyncResult of whichever load finished last, each time
        /// the running-load counter falls to zero.
        /// </summary>
        public event AsyncCallback AsyncLoadComplete;

        #endregion Members for asynchronous exec

        #endregion Members

        #region Constructors

        #endregion Constructors

        #region Initialize

        /// <summary>
        /// Resolution order for an empty argument: the AppSettings value "ConnectionString" first,
        /// then the "ConnectionString" value under HKEY_LOCAL_MACHINE\SOFTWARE\ followed by the
        /// AppSettings value "Application". A non-empty argument is used as given, and neither
        /// config nor registry is read. The logger is created only after the string is stored.
        /// </summary>
        public void Initialize(string connectionstring)
        {
            // connection string not initialized??
            if (String.IsNullOrEmpty(connectionstring))
            {
                // AppSettingsReader.GetValue throws InvalidOperationException when the key is
                // missing from appSettings. The empty check that follows therefore catches only a
                // key that is present with an empty value.
                AppSettingsReader reader = new AppSettingsReader();
                connectionstring = (string)reader.GetValue("ConnectionString", Type.GetType("System.String"));
                // connection string not in App.Config??
                if (String.IsNullOrEmpty(connectionstring))
                {
                    // The "Application" setting names the registry subkey. For example a value of
                    // "MyApp" makes the next line open SOFTWARE\MyApp under HKEY_LOCAL_MACHINE.
                    string app = (string)reader.GetValue("Application", Type.GetType("System.String"));
                    // OpenSubKey returns null when that subkey does not exist, and the GetValue
                    // call below then throws.
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + app);
                    // the following line may fail:
                    connectionstring = (string)key.GetValue("ConnectionString");
                }
            }
            // The string is stored without validation. If any lookup above throws, neither this
            // field nor the logger is set.
            this.connectionString = connectionstring;

            // init log
            this.log = LogManager.GetLogger(this.GetType());
        }

        #endregion Initialize

        #region GetConnection

        /// <summary>
        /// Exposes the same unopened connection as GetConnectionInternal, typed as IDbConnection
        /// for callers outside the assembly. The caller owns it and must dispose it.
        /// </summary>
        public IDbConnection GetConnection()
        {
            return this.GetConnectionInternal();
        }

        /// <summary>
        /// Returns a new connection on every call, closed and not yet opened. The Fill wrappers
        /// below pass it to a facade inside a using block, so it is disposed when the wrapper
        /// returns.
        /// </summary>
        internal SqlConnection GetConnectionInternal()
        {
            SqlConnection connection = new SqlConnection();

            connection.ConnectionString = this.connectionString;

            return connection;
        }

        #endregion GetConnection

        #region DF properties
        #region StartFunctionDF

        /// <summary>
        /// Lazily creates the start-function facade on first access and returns that same instance
        /// on every later call. The properties below follow the same pattern, one per facade field.
        /// </summary>
        private StartFunctionDF StartFunctionDF
        {
            get
            {
                if (this.startFunctionDF == null)
                    this.startFunctionDF = new StartFunctionDF();
                return this.startFunctionDF;
            }
        }

        #endregion StartFunctionDF

        #region PlanningDF

        /// <summary>
        /// Besides typed planning fills, this facade also carries every untyped DataSet fill and
        /// parameterised fill in this class.
        /// </summary>
        private PlanningDF PlanningDF
        {
            get
            {
                if (this.planningDF == null)
                    this.planningDF = new PlanningDF();
                return this.planningDF;
            }
        }

        #endregion PlanningDF

        #region PlanningKnownledgeDF

        /// <summary>
        /// Lazy planning knowledge facade, used by the PlanningKnownledgeData fills and commits.
        /// </summary>
        private PlanningKnownledgeDF PlanningKnownledgeDF
        {
            get
            {
                if (this.planningKnownledgeDF == null)
                    this.planningKnownledgeDF = new PlanningKnownledgeDF();
                return this.planningKnownledgeDF;
            }
        }

        #endregion PlanningKnownledgeDF

        #region OrganisationDF

        /// <summary>
        /// Lazy organisation facade, shared by the party fills by oid, type code, name and short
        /// name.
        /// </summary>
        private OrganisationDF OrganisationDF
        {
            get
            {
                if (this.organisationDF == null)
                    this.organisationDF = new OrganisationDF();
                return this.organisationDF;
            }
        }

        #endregion OrganisationDF

        #region OrganisationKnownledgeDF

        /// <summary>
        /// Lazy organisation knowledge facade, used to load and commit party types.
        /// </summary>
        private OrganisationKnownledgeDF OrganisationKnownledgeDF
        {
            get
            {
                if (this.organisationKnownledgeDF == null)
                    this.organisationKnownledgeDF = new OrganisationKnownledgeDF();
                return this.organisationKnownledgeDF;
            }
        }

        #endregion OrganisationKnownledgeDF

        #region RecordingDF

        /// <summary>
        /// Lazy recording facade, used both for recordings by oid and for recordings found by item.
        /// </summary>
        private RecordingDF RecordingDF
        {
            get
            {
                if (this.recordingDF == null)
                    this.recordingDF = new RecordingDF();
                return this.recordingDF;
            }
        }

        #endregion RecordingDF

        #region RecordingKnownledgeDF

        /// <summary>
        /// Lazy recording knowledge facade; its Fill overload picks its own tables.
        /// </summary>
        private RecordingKnownledgeDF RecordingKnownledgeDF
        {
            get
            {
                if (this.recordingKnownledgeDF == null)
                    this.recordingKnownledgeDF = new RecordingKnownledgeDF();
                return this.recordingKnownledgeDF;
            }
        }

        #endregion RecordingKnownledgeDF

        #region PmodDF

        /// <summary>
        /// Lazy facade for PmodData; it serves fills by key, number, design number, type and query.
        /// </summary>
        private PmodDF PmodDF
        {
            get
            {
                if (this.pmodDF == null)
                    this.pmodDF = new PmodDF();
                return this.pmodDF;
            }
        }

        #endregion PmodDF

        #region Pmod2DF

        /// <summary>
        /// Separate lazy facade for Pmod2Data. Calls made with a Pmod2Data object always come here,
        /// never to PmodDF.
        /// </summary>
        private Pmod2DF Pmod2DF
        {
            get
            {
                if (this.pmod2DF == null)
                    this.pmod2DF = new Pmod2DF();
                return this.pmod2DF;
            }
        }

        #endregion PmodDF

        #region PmodKnownledgeDF

        /// <summary>
        /// Lazy item type facade, used for the item type table and its hierarchy.
        /// </summary>
        private PmodKnownledgeDF PmodKnownledgeDF
        {
            get
            {
                if (this.pmodKnownledgeDF == null)
                    this.pmodKnownledgeDF = new PmodKnownledgeDF();
                return this.pmodKnownledgeDF;
            }
        }

        #endregion PmodKnownledgeDF

        #region OperatingScopeDF

        /// <summary>
        /// Lazy operating scope facade, used for the full list, single scopes by oid and reference
        /// fills.
        /// </summary>
        private OperatingScopeDF OperatingScopeDF
        {
            get
            {
                if (this.operatingScopeDF == null)
                    this.operatingScopeDF = new OperatingScopeDF();
                return this.operatingScopeDF;
            }
        }

        #endregion OperatingScopeDF

        #region AccountabilityDF

        /// <summary>
        /// Lazy accountability facade, used for fills by key, reference fills and commits.
        /// </summary>
        private AccountabilityDF AccountabilityDF
        {
            get
            {
                if (this.accountabilityDF == null)
                    this.accountabilityDF = new AccountabilityDF();
                return this.accountabilityDF;
            }
        }

        #endregion AccountabilityDF
        #region AccountabilityKnownledgeDF

        /// <summary>
        /// Lazy accountability knowledge facade, used for accountability types.
        /// </summary>
        private AccountabilityKnownledgeDF AccountabilityKnownledgeDF
        {
            get
            {
                if (this.accountabilityKnownledgeDF == null)
                    this.accountabilityKnownledgeDF = new AccountabilityKnownledgeDF();
                return this.accountabilityKnownledgeDF;
            }
        }

        #endregion AccountabilityKnownledgeDF

        #region ImageDF

        /// <summary>
        /// Lazy image facade, used for fills by key, reference fills and commits.
        /// </summary>
        private ImageDF ImageDF
        {
            get
            {
                if (this.imageDF == null)
                    this.imageDF = new ImageDF();
                return this.imageDF;
            }
        }
        #endregion ImageDF

        #endregion DF properties

        #region MakeThreadSafe

        /// <summary>
        /// One-way switch: it affects only Fill calls made after it, and no method here turns it
        /// off again.
        /// </summary>
        public void MakeThreadSafe()
        {
            this.trioving = true;
        }

        #endregion MakeThreadSafe

        #region Log
        /// <summary>
        /// The setter replaces the logger made by Initialize. A later Initialize call overwrites
        /// the assigned logger with its own.
        /// </summary>
        public ILog Log
        {
            get
            {
                return this.log;
            }
            set
            {
                this.log = value;
            }
        }
        #endregion

        #region BeginTransaction

        /// <summary>
        /// The connection opened here belongs to the returned transaction, and this class keeps no
        /// other reference to it. The caller must finish with Commit or Rollback, both of which
        /// close it.
        /// </summary>
        public DbTransaction BeginTransaction(string pmodRef)
        {
            if (this.log != null)
                this.log.Debug("Begin transaction");

            SqlConnection connection = this.GetConnectionInternal();
            // The connection has just been created, so it is still closed here and this branch
            // opens it.
            if (connection.State != ConnectionState.Open)
                connection.Open();
            // The transaction uses the connection's default isolation level, since none is passed.
            SqlTransaction transaction = connection.BeginTransaction();
            return transaction;
        }

        #endregion BeginTransaction

        #region Commit

        /// <summary>
        /// Commits and closes only while the transaction's connection is still open. If it is
        /// already closed, the call does nothing, neither committing nor throwing.
        /// </summary>
        public void Commit(DbTransaction tx)
        {
            // The connection is read before Commit because a completed SqlTransaction no longer
            // reports its connection. Reading it afterwards would give null and leave the
            // connection open.
            IDbConnection connection = tx.Connection;
            if (connection.State == ConnectionState.Open)
            {
                tx.Commit();
                connection.Close();
            }
        }

        #endregion Commit

        #region Rollback

        /// <summary>
        /// A null transaction is accepted and ignored, so this can be called on a path where
        /// BeginTransaction did not produce a transaction. Otherwise it rolls back, then closes and
        /// disposes the connection.
        /// </summary>
        public void Rollback(DbTransaction tx)
        {
            if (tx == null)
                return;
            // As in Commit, the connection is taken before Rollback clears it from the
            // transaction. The using block disposes the connection even if Rollback throws.
            using (IDbConnection connection = tx.Connection)
            {
                tx.Rollback();
                connection.Close();
            }
        }

        #endregion Rollback

        #region CommitChanges
        #region DataTable, DbTransaction, CommitMode
        /// <summary>
        /// Commit changes to the specified <see cref="DataSet"/>.
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet"/> to be commited.</param>
        /// <param name="tx">The current <see cref="DbTransaction"/>.</param>
        /// <param name="mode">The <see cref="CommitMode"/> that describes the desired behavior inside the framework.</param>
        public void CommitChanges(DataSet dataSet, DbTransaction tx, CommitMode mode)
        {
            // Only the "StartFunction" table decides whether anything happens. A DataSet without
            // that table is a no-op, and what is committed from the other tables is up to the
            // start-function facade.
            if (dataSet.Tables["StartFunction"] != null)
            {
                // The as cast gives null instead of throwing when tx is null or comes from another
                // provider. The facade is called either way with whatever results; the same cast
                // appears in every CommitChanges overload below.
                this.StartFunctionDF.CommitChanges(dataSet, tx as SqlTransaction, mode);
            }
        }
        #endregion

        #region PlanningData, DbTransaction, CommitMode
        /// <summary>
        /// The typed overloads are chosen at compile time by the dataset type, and each forwards to
        /// the facade of the same name with the transaction and mode unchanged.
        /// </summary>
        public void CommitChanges(PlanningData planningData, DbTransaction tx, CommitMode mode)
        {
            // Planning rows are committed inside the caller's transaction, so nothing is final
            // until Commit runs on it.
            this.PlanningDF.CommitChanges(planningData, tx as SqlTransaction, mode);
        }
        #endregion PlanningData, DbTransaction, CommitMode
        #region PlanningKnownledgeData, DbTransaction, CommitMode
        /// <summary>
        /// Planning knowledge rows go to their own facade, but within the same caller-supplied
        /// transaction.
        /// </summary>
        public void CommitChanges(PlanningKnownledgeData planningKnownledgeData, DbTransaction tx, CommitMode mode)
        {
            this.PlanningKnownledgeDF.CommitChanges(planningKnownledgeData, tx as SqlTransaction, mode);
        }
        #endregion PlanningKnownledgeData, DbTransaction, CommitMode

        #region OrganisationData, DbTransaction, CommitMode
        /// <summary>
        /// Organisation data is committed through OrganisationDF within the given transaction.
        /// </summary>
        public void CommitChanges(OrganisationData orgData, DbTransaction tx, CommitMode mode)
        {
            this.OrganisationDF.CommitChanges(orgData, tx as SqlTransaction, mode);
        }
        #endregion OrganisationData, DbTransaction, CommitMode

        #region OperatingScopeData, DbTransaction, CommitMode
        /// <summary>
        /// Operating scope data is committed through OperatingScopeDF within the given transaction.
        /// </summary>
        public void CommitChanges(OperatingScopeData opData, DbTransaction tx, CommitMode mode)
        {
            this.OperatingScopeDF.CommitChanges(opData, tx as SqlTransaction, mode);
        }
        #endregion OperatingScopeData, DbTransaction, CommitMode
        #region OrganisationKnownledgeData, DbTransaction, CommitMode
        /// <summary>
        /// Party type knowledge is committed through OrganisationKnownledgeDF.
        /// </summary>
        public void CommitChanges(OrganisationKnownledgeData orgKnownledgeData, DbTransaction tx, CommitMode mode)
        {
            this.OrganisationKnownledgeDF.CommitChanges(orgKnownledgeData, tx as SqlTransaction, mode);
        }
        #endregion OrganisationKnownledgeData, DbTransaction, CommitMode

        #region AccountabilityData, DbTransaction, CommitMode
        /// <summary>
        /// Accountability data is committed through AccountabilityDF within the given transaction.
        /// </summary>
        public void CommitChanges(AccountabilityData accData, DbTransaction tx, CommitMode mode)
        {
            this.AccountabilityDF.CommitChanges(accData, tx as SqlTransaction, mode);
        }

        #endregion AccountabilityData, DbTransaction, CommitMode
        #region AccountabilityKnownledgeData, DbTransaction, CommitMode
        /// <summary>
        /// Accountability types are committed through AccountabilityKnownledgeDF.
        /// </summary>
        public void CommitChanges(AccountabilityKnownledgeData accKnownledgeData, DbTransaction tx, CommitMode mode)
        {
            this.AccountabilityKnownledgeDF.CommitChanges(accKnownledgeData, tx as SqlTransaction, mode);
        }
        #endregion AccountabilityKnownledgeData, DbTransaction, CommitMode
        #region PmodData, DbTransaction, CommitMode
        /// <summary>
        /// PmodData is committed through PmodDF; the Pmod2Data overload that follows uses the other
        /// facade.
        /// </summary>
        public void CommitChanges(PmodData pmodData, DbTransaction tx, CommitMode mode)
        {
            this.PmodDF.CommitChanges(pmodData, tx as SqlTransaction, mode);
        }
        #region PmodData, DbTransaction, CommitMode
        /// <summary>
        /// A Pmod2Data argument routes to Pmod2DF, so the two item datasets never share a facade.
        /// </summary>
        public void CommitChanges(Pmod2Data pmod2Data, DbTransaction tx, CommitMode mode)
        {
            this.Pmod2DF.CommitChanges(pmod2Data, tx as SqlTransaction, mode);
        }
        #endregion PmodData, DbTransaction, CommitMode
        #endregion PmodData, DbTransaction, CommitMode

        #region PmodKnownledgeData, DbTransaction, CommitMode
        /// <summary>
        /// Item type knowledge is committed through PmodKnownledgeDF.
        /// </summary>
        public void CommitChanges(PmodKnownledgeData pmodKnownledgeData, DbTransaction tx, CommitMode mode)
        {
            this.PmodKnownledgeDF.CommitChanges(pmodKnownledgeData, tx as SqlTransaction, mode);
        }
        #endregion PmodKnownledgeData, DbTransaction, CommitMode

        #region RecordingData, DbTransaction, CommitMode
        /// <summary>
        /// Recording data is committed through RecordingDF within the given transaction.
        /// </summary>
        public void CommitChanges(RecordingData recordingData, DbTransaction tx, CommitMode mode)
        {
            this.RecordingDF.CommitChanges(recordingData, tx as SqlTransaction, mode);
        }
        #endregion RecordingData, DbTransaction, CommitMode

        #region RecordingKnownledgeData, DbTransaction, CommitMode
        /// <summary>
        /// Recording knowledge is committed through RecordingKnownledgeDF.
        /// </summary>
        public void CommitChanges(RecordingKnownledgeData recordingKnownledgeData, DbTransaction tx, CommitMode mode)
        {
            this.RecordingKnownledgeDF.CommitChanges(recordingKnownledgeData, tx as SqlTransaction, mode);
        }
        #endregion RecordingKnownledgeData, DbTransaction, CommitMode

        #region ImageData, DbTransaction, CommitMode
        /// <summary>
        /// Image data is committed through ImageDF within the given transaction.
        /// </summary>
        public void CommitChanges(ImageData imageData, DbTransaction tx, CommitMode mode)
        {
            this.ImageDF.CommitChanges(imageData, tx as SqlTransaction, mode);
        }
        #endregion ImageData, DbTransaction, CommitMode


        #endregion CommitChanges

        #region Fill Dataset functions
        #region Fill


        #region Fill(string table, string storedProcedure, DataSet dataSet)
        /// <summary>
        /// Untyped fills all go through PlanningDF, whatever table or procedure is named. The
        /// caller decides both names, and the facade receives an unopened connection.
        /// </summary>
        public void Fill(string table, string storedProcedure, DataSet dataSet)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.Fill(table, storedProcedure, dataSet, connection, this.trioving);
                // Close is reached only when the facade returns normally. On an exception the
                // using block's Dispose closes the connection instead, so no connection is left
                // open either way.
                connection.Close();
            }
        }
        #endregion Fill(string table, string storedProcedure, DataSet dataSet)


        /// <summary>
        /// Loads the "CTask" table via SPXBMR_TaskByNumber, filtering on the number. The parameter
        /// is declared VarChar with size 80, so at most 80 characters of the number are sent.
        /// </summary>
        public void FillTasksByNumber(string number, DataSet planningData)
        {
            // parameter setup
            SqlParameter numberParam =
                new SqlParameter("@mNumber", SqlDbType.VarChar, 80);
            numberParam.Value = number;

            // get planning data
            using(SqlConnection connection = this.GetConnectionInternal())
            {
                // Goes through FillByParameter, not FillByKey, because the filter is a string
                // rather than an oid.
                this.PlanningDF.FillByParameter(
                    "CTask",
                    "SPXBMR_TaskByNumber",
                    new SqlParameter[]{numberParam},
                    planningData,
                    connection,
                    this.trioving);

                // end this part of the work
                connection.Close();
            }
        }

        /// <summary>
        /// Fills certain tables in a dataset with parameters supplied. 
        /// 
        /// </summary>
        /// <param name="table"></param>
        /// <param name="storedProcedure"></param>
        /// <param name="oid"></param>
        /// <param name="parameters"></param>
        /// <param name="dataset"></param>
        public void FillFromReferenceWithParameters(
            string table,
            string storedProcedure,
            Guid oid,
            IDataParameter[] parameters,
            DataSet dataset)
        {
            // The parameters array is cast to SqlParameter[] as a whole. It must therefore be
            // created as a SqlParameter[]; an IDataParameter[] array fails the cast with
            // InvalidCastException even when every element is a SqlParameter.
            using (SqlConnection connection = GetConnectionInternal())
            {
                PlanningDF.FillByParameter(
                    table,
                    storedProcedure,
                    (SqlParameter[])parameters,
                    dataset,
                    connection,
                    trioving);

                connection.Close();
            }
        }

        /// <summary>
        /// Builds a provider parameter from a type name. Enum.Parse is case-sensitive here, so
        /// "VarChar" with size 50 gives a SqlParameter of SqlDbType.VarChar and size 50, while an
        /// unknown name throws ArgumentException. Enum.Parse also accepts numeric strings.
        /// </summary>
        public IDataParameter GetParameter(string parametername, string parameterdbtype, int size)
        {
            SqlParameter parameter =  new SqlParameter(parametername, (SqlDbType)Enum.Parse(typeof(SqlDbType), parameterdbtype), size);
            return parameter;
        }

        #region FillFromReference(string table, string storedProcedure, Guid oid, DataSet dataSet)
        /// <summary>
        /// Fills one named table with rows that the procedure returns for the given oid.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, DataSet dataSet)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.FillFromReference(table, storedProcedure, oid, dataSet, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, DataSet dataSet)
        #region FillFromReference(string[] tables, string storedProcedure, Guid oid, DataSet dataSet)
        /// <summary>
        /// This overload takes several table names for one procedure call. How result sets map to
        /// the names is decided by PlanningDF.FillFromReference.
        /// </summary>
        public void FillFromReference(string[] tables, string storedProcedure, Guid oid, DataSet dataSet)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.FillFromReference(tables, storedProcedure, oid, dataSet, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string[] tables, string storedProcedure, Guid oid, DataSet dataSet)

        #endregion Fill


        #endregion Fill Dataset functions

        #region Fill Typed dataset functions

        #region Fill
        #region Fill(Guid oid, PlanningData planningData)
        /// <summary>
        /// Loads a single task row by its oid into the "CTask" table of the typed planning dataset,
        /// using SPXBMR_Task.
        /// </summary>
        public void Fill(Guid oid, PlanningData planningData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.FillByKey("CTask", "SPXBMR_Task", oid, planningData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, PlanningData planningData)

        #region FillReference(Guid oid, PlanningData planningData)

        /// <summary>
        /// Same key lookup as the task fill, but into "CReference" via SPXBMR_Reference.
        /// </summary>
        public void FillReference(Guid oid, PlanningData planningData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.FillByKey("CReference", "SPXBMR_Reference", oid, planningData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillReference(Guid oid, PlanningData planningData)


        #region FillReferredTasks(Guid oid, PlanningData planningData)
        public void FillReferredTasks(Guid oid, PlanningData planningData)
        {
            // not implemeted for version 1.x
        }
        #endregion FillReferredTasks(Guid oid, PlanningData planningData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, PlanningData planningData)
        /// <summary>
        /// The typed PlanningData counterpart of the untyped FillFromReference; the caller names
        /// the table and procedure.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, PlanningData planningData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.FillFromReference(table, storedProcedure, oid, planningData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, PlanningData planningData)

        #region Fill(string table, string storedProcedure, PlanningData dataSet)
        /// <summary>
        /// Typed counterpart of the untyped Fill: the whole named table is loaded without an oid.
        /// </summary>
        public void Fill(string table, string storedProcedure, PlanningData dataSet)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningDF.Fill(table, storedProcedure, dataSet, connection, this.trioving);
                connection.Close();
            }
        }

        #endregion Fill(string table, string storedProcedure, PlanningData dataSet)

        #endregion Fill

        #endregion Fill Typed dataset functions

        #region Fill Planning Knownledge Typed dataset functions
        #region Fill
        #region Fill(Guid oid, PlanningKnownledgeData planningKnownledgeData)
        /// <summary>
        /// Delegates to the overload without a key, so the full planning knowledge set is loaded
        /// and the result is the same for any oid.
        /// </summary>
        public void Fill(Guid oid, PlanningKnownledgeData planningKnownledgeData)
        {
            this.Fill(planningKnownledgeData);
        }
        #endregion Fill(Guid oid, PlanningKnownledgeData planningKnownledgeData)

        #region Fill(PlanningKnownledgeData planningKnownledgeData)
        /// <summary>
        /// Four tables are loaded in sequence, each on a new connection. If one load throws, the
        /// later tables are not loaded, and rows already added to the dataset stay there.
        /// </summary>
        public void Fill(PlanningKnownledgeData planningKnownledgeData)
        {
            using (SqlConnection connection =this.GetConnectionInternal())
            {
                this.PlanningKnownledgeDF.Fill("CProtocol", "SPXBMR_Protocol", planningKnownledgeData, connection, this.trioving);
                connection.Close(); 
            }
            using (SqlConnection connection = this.GetConnectionInternal())
            {
               
                // Second step of the sequence: protocol references, loaded after the protocols
                // themselves.
                this.PlanningKnownledgeDF.Fill("CProtocolReference", "SPXBMR_ProtocolReference", planningKnownledgeData, connection, this.trioving);
                 connection.Close();
            }
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                // Applicable types are loaded on their own connection after protocols and
                // references.
                this.PlanningKnownledgeDF.Fill("R_Protocol_applicableTypes", "SPXBMR_ProtocolApplicableTypes", planningKnownledgeData, connection, this.trioving);
                connection.Close();
            }
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                // Last step: applicable concepts, completing the four knowledge tables.
                this.PlanningKnownledgeDF.Fill("R_Protocol_applicableConcepts", "SPXBMR_ProtocolApplicableConcepts", planningKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(PlanningKnownledgeData planningKnownledgeData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, PlanningKnownledgeData planningKnownledgeData)
        /// <summary>
        /// Reference fill into the knowledge dataset; the caller supplies both the table and the
        /// procedure names.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, PlanningKnownledgeData planningKnownledgeData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PlanningKnownledgeDF.FillFromReference(table, storedProcedure, oid, planningKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, PlanningKnownledgeData planningKnownledgeData)
        #endregion Fill
        #endregion Fill Planning Knownledge Typed dataset functions

        #region Fill Organisation Typed dataset functions
        #region Fill
        #region Fill(OrganisationData orgData)
        /// <summary>
        /// No table or procedure is named here; OrganisationDF chooses what to load into the whole
        /// dataset.
        /// </summary>
        public void Fill(OrganisationData orgData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OrganisationDF.Fill(orgData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(OrganisationData orgData)
        #region Fill(Guid oid, OrganisationData orgData)
        /// <summary>
        /// Loads one "CParty" row by oid through SPXBMR_Party.
        /// </summary>
        public void Fill(Guid oid, OrganisationData orgData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OrganisationDF.FillByKey("CParty", "SPXBMR_Party", oid, orgData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, OrganisationData orgData)
        #region Fill(OrganisationData data, string code)
        /// <summary>
        /// Filters parties by a type code declared as Char of size 1, so only the first character
        /// of code reaches the procedure. For example "A" selects parties whose type code is A.
        /// </summary>
        public void Fill(OrganisationData data, string code)
        {
            SqlParameter param = new SqlParameter("@mTypeCode", SqlDbType.Char, 1);
            param.Value = code;

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OrganisationDF.FillByParameter("CParty", "SPXBMR_PartyByTypeCode", new SqlParameter[] { param }, data, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion 
        #region Fill(string name, OrganisationData orgData)
        /// <summary>
        /// Passes the name straight to OrganisationDF, which builds the lookup itself.
        /// </summary>
        public void Fill(string name, OrganisationData orgData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OrganisationDF.Fill(name, orgData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(string name, OrganisationData orgData)

        #region FillByShortName(string shortname, OrganisationData orgData)
        /// <summary>
        /// Same shape as the name lookup, but keyed on the short name.
        /// </summary>
        public void FillByShortName(string shortName, OrganisationData orgData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OrganisationDF.FillByShortName(shortName, orgData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillByShortName(string shortname, OrganisationData orgData)
        #endregion Fill
        #endregion Fill Organisation Typed dataset functions

        #region Fill Organisation Knownledge Typed dataset functions
        #region Fill
        #region Fill(Guid oid, OrganisationKnownledgeData orgKnownledgeData)
        /// <summary>
        /// Like the planning knowledge overload, this ignores the oid and loads every party type.
        /// </summary>
        public void Fill(Guid oid, OrganisationKnownledgeData orgKnownledgeData)
        {
            this.Fill(orgKnownledgeData);
        }
        #endregion Fill(Guid oid, OrganisationData orgKnownledgeData)
        #region Fill(OrganisationKnownledgeData orgKnownledgeData)
        /// <summary>
        /// A single table, "CPartyType", loaded through SPXBMR_PartyType on one connection.
        /// </summary>
        public void Fill(OrganisationKnownledgeData orgKnownledgeData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OrganisationKnownledgeDF.Fill("CPartyType", "SPXBMR_PartyType", orgKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion 
        #endregion
        #endregion Fill Organisation Knownledge Typed dataset functions

        #region Fill OperatingScopeData Typed dataset functions
        #region Fill
        #region Fill(OperatingScopeData opData)
        /// <summary>
        /// Loads every operating scope into "COperatingScope" via SPXBMR_All_OperatingScopes,
        /// without any key.
        /// </summary>
        public void Fill(OperatingScopeData opData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OperatingScopeDF.Fill("COperatingScope", "SPXBMR_All_OperatingScopes", opData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(OperatingScopeData opData)
        #region Fill(Guid oid, OperatingScopeData opData)
        /// <summary>
        /// Loads one operating scope by oid via SPXBMR_OperatingScope into the same table as the
        /// full list.
        /// </summary>
        public void Fill(Guid oid, OperatingScopeData opData)
        {

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OperatingScopeDF.FillByKey("COperatingScope", "SPXBMR_OperatingScope", oid, opData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, OperatingScopeData opData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, OperatingScopeData opData)
        /// <summary>
        /// Reference fill for operating scopes; table and procedure come from the caller.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, OperatingScopeData opData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.OperatingScopeDF.FillFromReference(table, storedProcedure, oid, opData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, OperatingScopeData opData)
        #endregion
        #endregion Fill OperatingScopeData Typed dataset functions

        #region Fill AccountabilityData Typed dataset functions
        #region Fill
        #region Fill(Guid oid, AccountabilityData accData)
        /// <summary>
        /// Loads one "CAccountability" row by oid via SPXBMR_Accountability.
        /// </summary>
        public void Fill(Guid oid, AccountabilityData accData)
        {

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.AccountabilityDF.FillByKey("CAccountability", "SPXBMR_Accountability", oid, accData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, AccountabilityData accData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, AccountabilityData accData)
        /// <summary>
        /// Reference fill for accountabilities; table and procedure come from the caller.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, AccountabilityData accData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.AccountabilityDF.FillFromReference(table, storedProcedure, oid, accData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, AccountabilityData accData)
        #endregion Fill
        #endregion Fill AccountabilityData Typed dataset functions

        #region Fill AccountabilityKnownledgeData Typed dataset functions
        #region Fill
        #region Fill(Guid oid, AccountabilityKnownledgeData accKnownledgeData)
        /// <summary>
        /// Ignores the oid and loads all accountability types through the overload below.
        /// </summary>
        public void Fill(Guid oid, AccountabilityKnownledgeData accKnownledgeData)
        {
            this.Fill(accKnownledgeData);
        }
        #endregion Fill(Guid oid, AccountabilityKnownledgeData accKnownledgeData)
        #region Fill(AccountabilityKnownledgeData accKnownledgeData)
        /// <summary>
        /// Loads "CAccountabilityType" through SPXBMR_AccountabilityKnownledge on one connection.
        /// </summary>
        public void Fill(AccountabilityKnownledgeData accKnownledgeData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.AccountabilityKnownledgeDF.Fill("CAccountabilityType", "SPXBMR_AccountabilityKnownledge", accKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(AccountabilityKnownledgeData accKnownledgeData)
        #endregion
        #endregion Fill AccountabilityKnownledgeData Typed dataset functions
        #region Fill PmodData Typed dataset functions
        #region Fill
        #region Fill(Guid oid, PmodData pmodData)
        /// <summary>
        /// Loads one "CItem" row by oid via SPXBMR_Item into the PmodData dataset.
        /// </summary>
        public void Fill(Guid oid, PmodData pmodData)
        {

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodDF.FillByKey("CItem", "SPXBMR_Item", oid, pmodData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, PmodData pmodData)

        #region Fill(Guid oid, Pmod2Data pmod2Data)
        /// <summary>
        /// The Pmod2Data counterpart: "CItem2" via SPXBMR_Item2, through Pmod2DF.
        /// </summary>
        public void Fill(Guid oid, Pmod2Data pmod2Data)
        {

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.Pmod2DF.FillByKey("CItem2", "SPXBMR_Item2", oid, pmod2Data, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, PmodData pmodData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, PmodData pmodData)
        /// <summary>
        /// Reference fill into PmodData; the caller names the table and procedure.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, PmodData pmodData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodDF.FillFromReference(table, storedProcedure, oid, pmodData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, PmodData pmodData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, Pmod2Data pmod2Data)
        /// <summary>
        /// Reference fill into Pmod2Data through Pmod2DF.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, Pmod2Data pmod2Data)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.Pmod2DF.FillFromReference(table, storedProcedure, oid, pmod2Data, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, Pmod2Data pmod2Data)

        #region Fill(Pmod2Data pmod2Data)
        /// <summary>
        /// Loads all "CItem2" rows, then the "R_Item2Part_whole" link table, each on its own
        /// connection. The second step runs only if the first returns without an exception.
        /// </summary>
        public void Fill(Pmod2Data pmod2Data)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                // The same procedure name as the keyed fill above, but called through Fill, which
                // passes no oid.
                this.Pmod2DF.Fill("CItem2", "SPXBMR_Item2", pmod2Data, connection, this.trioving);
                connection.Close();
            }
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.Pmod2DF.Fill("R_Item2Part_whole", "SPXBMR_Item2Part_whole", pmod2Data, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(PmodData pmodData)
        #endregion
        #endregion Fill PmodData Typed dataset functions
        #region Fill PmodKnownledgeData Typed dataset functions
        #region Fill
        #region Fill(PmodKnownledgeData pmodKnownledgeData)
        /// <summary>
        /// Item types first, then their hierarchy table, each on a separate connection. A failure
        /// in the first step leaves the hierarchy unloaded.
        /// </summary>
        public void Fill(PmodKnownledgeData pmodKnownledgeData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodKnownledgeDF.Fill("CItemType", "SPXBMR_ItemType", pmodKnownledgeData, connection, this.trioving);
                connection.Close(); 
            }    
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodKnownledgeDF.Fill("AItemType_Hierarchy", "SPXBMR_ItemTypeHierarchy", pmodKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(PmodKnownledgeData pmodKnownledgeData)
        #endregion
        #endregion Fill PmodKnownledgeData Typed dataset functions
        #region Fill RecordingData Typed dataset functions
        #region Fill
        #region Fill(Guid oid, RecordingData recordingData)
        /// <summary>
        /// Loads one "CRecording" row by oid via SPXBMR_Recording.
        /// </summary>
        public void Fill(Guid oid, RecordingData recordingData)
        {

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.RecordingDF.FillByKey("CRecording", "SPXBMR_Recording", oid, recordingData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, RecordingData recordingData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, RecordingData recordingData)
        /// <summary>
        /// Reference fill into RecordingData; the caller names the table and procedure.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, RecordingData recordingData)
        {
            using(SqlConnection connection = this.GetConnectionInternal())
            {
                this.RecordingDF.FillFromReference(table, storedProcedure, oid, recordingData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, RecordingData recordingData)
        #endregion
        #endregion Fill RecordingData Typed dataset functions
        #region Fill RecordingKnownledgeData Typed dataset functions
        #region Fill
        #region Fill(RecordingKnownledgeData recordingKnownledgeData)
        /// <summary>
        /// The recording knowledge facade chooses its own tables, so no names are passed from here.
        /// </summary>
        public void Fill(RecordingKnownledgeData recordingKnownledgeData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.RecordingKnownledgeDF.Fill(recordingKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(RecordingKnownledgeData recordingKnownledgeData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, RecordingKnownledgeData recordingKnownledgeData)
        /// <summary>
        /// Reference fill into RecordingKnownledgeData; table and procedure come from the caller.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, RecordingKnownledgeData recordingKnownledgeData)
        {
            using(SqlConnection connection = this.GetConnectionInternal()){
                this.RecordingKnownledgeDF.FillFromReference(table, storedProcedure, oid, recordingKnownledgeData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, RecordingKnownledgeData recordingKnownledgeData)

        #endregion
        #endregion Fill RecordingKnownledgeData Typed dataset functions

        #region FillByItem(Guid oid, RecordingData recordingData)
        /// <summary>
        /// Here the oid is an item's, not a recording's. SPXBMR_FindRecordingsByItem returns the
        /// recordings for that item into "CRecording" through the generic reference fill.
        /// </summary>
        public void FillByItem(Guid oid, RecordingData recordingData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.RecordingDF.FillFromReference("CRecording", "SPXBMR_FindRecordingsByItem", oid, recordingData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillByItem(Guid oid, RecordingData recordingData)

        #region FillByNumber(string number, PmodData pmodData)
        /// <summary>
        /// Looks up items by number with SPXBMR_FindItemByNumber; table choice and parameter
        /// building are left to PmodDF.FillByNumber.
        /// </summary>
        public void FillByNumber(string number, PmodData pmodData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodDF.FillByNumber(number, "SPXBMR_FindItemByNumber", pmodData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillByNumber(string number, PmodData pmodData)

        #region FillByDesignNumber(string number, PmodData pmodData)
        /// <summary>
        /// Same PmodDF.FillByNumber call as FillByNumber, but with SPXBMR_FindDesignByNumber, so
        /// design numbers are searched instead.
        /// </summary>
        public void FillByDesignNumber(string number, PmodData pmodData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodDF.FillByNumber(number, "SPXBMR_FindDesignByNumber", pmodData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillByNumber(string number, PmodData pmodData)

        #region FillByNumber(string number, Pmod2Data pmod2Data)
        /// <summary>
        /// Unlike the PmodData overload, no procedure name is passed; Pmod2DF.FillByNumber supplies
        /// its own.
        /// </summary>
        public void FillByNumber(string number, Pmod2Data pmod2Data)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.Pmod2DF.FillByNumber(number, pmod2Data, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillByNumber(string number, PmodData pmodData)

        #region Fill(string type, PmodData pmodData)
        /// <summary>
        /// Fills PmodData by a type string, which PmodDF turns into its own query.
        /// </summary>
        public void Fill(string type, PmodData pmodData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodDF.Fill(type, pmodData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(string type, PmodData pmodData)


        #region FillByQuery(string query, PmodData pmodData)
        /// <summary>
        /// The query string goes unchanged to PmodDF.FillByQuery; how it is used is decided there.
        /// </summary>
        public void FillByQuery(string query, PmodData pmodData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.PmodDF.FillByQuery(query, pmodData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillByQuery(string query, PmodData pmodData)

        #region Fill(string type, Pmod2Data pmod2Data)
        /// <summary>
        /// Pmod2Data counterpart of the type fill, through Pmod2DF.
        /// </summary>
        public void Fill(string type, Pmod2Data pmod2Data)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.Pmod2DF.Fill(type, pmod2Data, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(string type, PmodData pmodData)

        #region Fill ImageData Typed dataset functions
        #region Fill
        #region Fill(Guid oid, ImageData imageData)
        /// <summary>
        /// Loads one "CImage" row by oid via SPXBMR_Image.
        /// </summary>
        public void Fill(Guid oid, ImageData imageData)
        {

            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.ImageDF.FillByKey("CImage", "SPXBMR_Image", oid, imageData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion Fill(Guid oid, ImageData imageData)

        #region FillFromReference(string table, string storedProcedure, Guid oid, ImageData imageData)
        /// <summary>
        /// Reference fill into ImageData; the caller names the table and procedure.
        /// </summary>
        public void FillFromReference(string table, string storedProcedure, Guid oid, ImageData imageData)
        {
            using (SqlConnection connection = this.GetConnectionInternal())
            {
                this.ImageDF.FillFromReference(table, storedProcedure, oid, imageData, connection, this.trioving);
                connection.Close();
            }
        }
        #endregion FillFromReference(string table, string storedProcedure, Guid oid, ImageData imageData)

        #endregion
        #endregion Fill ImageData Typed dataset functions

        #region Async exec Code
        #region GetReader

        /// <summary>
        /// Creates a new connection and hands it to the facade along with the callback. This class
        /// keeps no reference to it, so its closing rests with the facade or with whoever consumes
        /// the reader.
        /// </summary>
        public IAsyncResult BeginGetReader(string storedProcedure, Guid oid, AsyncCallback callback)
        {
            // get reader with committed reads
            DataFacadeBase basic = new DataFacadeBase();
            return basic.BeginGetReader(storedProcedure, oid, this.GetConnectionInternal(), callback);
        }

        /// <summary>
        /// The reader is collected on a new DataFacadeBase, not the one that began the call.
        /// Everything EndGetReader needs must therefore be carried by iar.
        /// </summary>
        public IDataReader EndGetReader(IAsyncResult iar)
        {
            DataFacadeBase basic = new DataFacadeBase();
            IDataReader retreader;
            retreader = basic.EndGetReader(iar);
            return retreader;
        }

        /// <summary>
        /// The caller supplies and owns the connection. The as cast passes null to the facade if it
        /// is not a SqlConnection.
        /// </summary>
        public IDataReader GetReader(IDbConnection connection, string storedProcedure, Guid oid)
        {
            // get reader with committed reads
            DataFacadeBase basic = new DataFacadeBase();
            return basic.GetReader(storedProcedure, oid, connection as SqlConnection);
        }

        /// <summary>
        /// The untyped parameter values are passed unchanged, so how they bind to the procedure is
        /// decided by DataFacadeBase.GetReader.
        /// </summary>
        public IDataReader GetReader(IDbConnection connection, string storedProcedure, params object[] parameters)
        {
            // get reader with committed reads
            DataFacadeBase basic = new DataFacadeBase();
            return basic.GetReader(storedProcedure, connection as SqlConnection, parameters);
        }
        #endregion GetReader

        #region ExecuteNonQuery
        /// <summary>
        /// Opens nothing itself. A new connection is created and disposed around the call, and the
        /// value the facade returns is passed back; status stays 0 only if that call itself returns
        /// 0.
        /// </summary>
        public int ExecuteNonQuery(string storedProcedure, params Object[] parameters)
        {
            DataFacadeBase basic = new DataFacadeBase();
            int status = 0;
            using (IDbConnection connection = this.GetConnection())
            {
                status = basic.ExecuteNonQuery(storedProcedure, connection as SqlConnection, parameters);
            }
            return status;

        }
        #endregion ExecuteNonQuery

        #region BeginFillAsync
        /// <summary>
        /// Perform a asynchronous load on given tables
        /// </summary>
        /// <param name="tables">All tablenames to be updated.</param>
        /// <param name="storedProcedure">The stored procedure to be used.</param>
        /// <param name="oid">The oid to be used.</param>
        /// <param name="data">The currenct dataset.</param>
        /// <param name="trioving"></param>
        /// <returns></returns>
        public IAsyncDatabaseLoader BeginFillAsync(string[] tables, string storedProcedure, Guid oid, DataSet data, bool trioving)
        {
            // Logs through log with no null check. For example storedProcedure "SPXBMR_Task"
            // produces "Executing SPXBMR_Task with oid" followed by the Guid.
            this.log.DebugFormat("Executing {0} with oid {1}", storedProcedure, oid);

            // get connection
            SqlConnection connection = this.GetConnectionInternal();
            // Counted before the loader starts, so LoadComplete's matching decrement cannot come
            // first and drive the count below zero.
            Interlocked.Increment(ref this.asyncLoadsCount);

            // get command
            SqlCommand command = new SqlCommand(string.Format("dbo.{0}", storedProcedure), connection);
            command.CommandType = CommandType.StoredProcedure;
            // Every procedure used here must take a uniqueidentifier parameter named @C_OID; no
            // other parameters are added.
            SqlParameter param = command.Parameters.Add("@C_OID", SqlDbType.UniqueIdentifier, 16);
            param.Value = oid;

            // create loader
            AsyncDatabaseLoader loader = new AsyncDatabaseLoader(command, data, tables, trioving, new DatabaseLoadComplete(this.LoadComplete));
            
            // dirty hack
            this.asyncloaderscompleteevent.WaitOne();

            // Reached only after the WaitOne above has returned, that is while no EndFillAsync has
            // the gate reset. Adding here registers the loader for the next EndFillAsync.
            this.asyncloaders.Add(loader);
            // start reading
            loader.BeginRead();

            // The caller can keep this loader, but EndFillAsync ends every registered loader, not
            // just the one passed to it.
            return loader;
        }

        /// <summary>
        /// Perform a asynchronous load on given tables
        /// </summary>
        /// <param name="tables">All tables (DataTabe class) to be updated.</param>
        /// <param name="storedProcedure">The stored procedure to be used.</param>
        /// <param name="oid">The oid to be used.</param>
        /// <param name="data">The currenct dataset.</param>
        /// <param name="trioving"></param>
        /// <returns></returns>
        public IAsyncDatabaseLoader BeginFillAsync(DataTable[] tables, string storedProcedure, Guid oid, DataSet data, bool trioving)
        {
            // Identical to the string[] overload except that DataTable objects, not table names,
            // are handed to the loader.
            this.log.DebugFormat("Executing {0} with oid {1}", storedProcedure, oid);

            // get connection
            SqlConnection connection = this.GetConnectionInternal();
            // Same counter as the string[] overload, so both kinds of load share one completion
            // event.
            Interlocked.Increment(ref this.asyncLoadsCount);

            // get command
            SqlCommand command = new SqlCommand(string.Format("dbo.{0}", storedProcedure), connection);
            command.CommandType = CommandType.StoredProcedure;
            // The same single @C_OID uniqueidentifier parameter is the only input.
            SqlParameter param = command.Parameters.Add("@C_OID", SqlDbType.UniqueIdentifier, 16);
            param.Value = oid;

            // create loader
            AsyncDatabaseLoader loader = new AsyncDatabaseLoader(command, data, tables, trioving, new DatabaseLoadComplete(this.LoadComplete));

            // dirty hack
            this.asyncloaderscompleteevent.WaitOne();

            // Registered under the same gate as the string[] overload, into the same list.
            this.asyncloaders.Add(loader);

            // start reading
            loader.BeginRead();

            // Returned for symmetry with the other overload; EndFillAsync does not distinguish
            // between loaders.
            return loader;
        }

        #endregion BeginFillAsync

        #region EndFillAsync
        /// <summary>
        /// Every loader started since the last call is ended here, whichever one is passed in; the
        /// argument itself is not used. The event is reset first so that a BeginFillAsync call on
        /// another thread waits in WaitOne and cannot add to the list while this foreach walks it,
        /// which would make the enumerator throw.
        /// </summary>
        public void EndFillAsync(IAsyncDatabaseLoader databasereader)
        {
            // dirty hack
            this.asyncloaderscompleteevent.Reset();

            // EndRead is called on each loader in the order it was added. The list is cleared
            // afterwards, so a second EndFillAsync call ends only loaders started since.
            try
            {
                // If one EndRead throws, the loaders after it in the list are not ended. The
                // finally block still clears them all from the list.
                foreach (AsyncDatabaseLoader a in this.asyncloaders)
                    a.EndRead();
            }
            finally
            {
                // Both steps sit in finally so that an exception from EndRead cannot leave the
                // gate reset. A reset gate would block every later BeginFillAsync in WaitOne
                // indefinitely.
                this.asyncloaders.Clear();

                // dirty hack
                this.asyncloaderscompleteevent.Set();
            }
        }
        #endregion EndFillAsync

        #region LoadComplete
        /// <summary>
        /// Passed to every loader as its DatabaseLoadComplete callback. Each call decrements the
        /// shared counter, and only the call that reaches zero raises AsyncLoadComplete. Example:
        /// two loads begun back to back give 2; the first completion leaves 1, the second 0 and
        /// fires the event. If load A finishes before load B begins, the count goes 1 to 0 and
        /// fires, then 0 to 1 to 0 and fires again.
        /// </summary>
        private void LoadComplete(IAsyncResult iar)
        {
            // Interlocked.Decrement returns the new value, so exactly one caller sees a given
            // count, even when two loads finish at the same time.
            int count = Interlocked.Decrement(ref this.asyncLoadsCount);
            if (count == 0
                && this.AsyncLoadComplete != null)
            {
                // The event receives only the IAsyncResult of the last load to finish, not those
                // of the earlier ones.
                this.AsyncLoadComplete(iar);
            }
        }
        #endregion LoadComplete

        #endregion Async exec Code
    }
}
