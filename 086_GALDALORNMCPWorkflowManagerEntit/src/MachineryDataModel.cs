/*
 * Entity Framework DbContext for the machinery database, with one DbSet per entity type, from
 * projects and scopes down to tool files and attachment contents. The connection string is a
 * static value loaded lazily from ConfigurationHelper when it is read while empty; the
 * parameterless constructor, Register() and ResetPool all use it. A static list serves as a pool
 * of contexts: callers add with Register and remove with Unregister, and ResetPool swaps each slot
 * for a fresh context. Model setup differs depending on whether the database already exists when
 * the model is built.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Security;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public partial class MachineryDataModel : DbContext
    {
        /// <summary>
        /// Created lazily by Pool; Unregister reads the field directly, so it never creates the
        /// list.
        /// </summary>
        private static IList<MachineryDataModel> contextPool;
        /// <summary>
        /// Internal so code in this assembly can set it directly; a null or empty value makes the
        /// ConnectionString getter reload it from configuration.
        /// </summary>
        internal static string _connectionString;
        private ILogger log = new Logger();

        public MachineryDataModel()
            : base(ConnectionString)
        {
        }

        public MachineryDataModel(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Asks the database on each read, so every access is a round trip.
        /// </summary>
        public bool Exists
        {
            get
            {
                return Database.Exists();
            }
        }

        /// <summary>
        /// Opens and closes the connection once. Any exception is logged and turned into false, so
        /// callers get no detail beyond the log.
        /// </summary>
        public bool CanConnect()
        {
            try
            {
                Database.Connection.Open();
                Database.Connection.Close();
                return true;
            }
            catch (Exception ex)
            {
                this.log.Error(typeof(MachineryDataModel), "Cannot connect to database.", ex);
                return false;
            }
        }

        /// <summary>
        /// When the database is missing, the initializer is set to null, so Entity Framework does
        /// no initialization. When the database exists, InitializeDatabase is used and
        /// NonPublicColumnAttributeConvention is added, only on that path.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            if (!Exists)
            {
                Database.SetInitializer<MachineryDataModel>(null);
            }
            else
            {
                Database.SetInitializer<MachineryDataModel>(new InitializeDatabase());
                modelBuilder.Conventions.Add(new NonPublicColumnAttributeConvention());
            }

            base.OnModelCreating(modelBuilder);
        }

        internal static IList<MachineryDataModel> Pool
        {
            get
            {
                if (contextPool == null)
                {
                    contextPool = new List<MachineryDataModel>();
                }

                return contextPool;
            }
        }

        /// <summary>
        /// A context already in the pool is not added again; true is returned in both cases.
        /// </summary>
        public static bool Register(MachineryDataModel model)
        {
            if (Pool.Contains(model))
            {
                return true;
            }

            Pool.Add(model);
            return true;
        }

        /// <summary>
        /// Returns true when no pool was ever created; otherwise returns whether the context was
        /// found and removed.
        /// </summary>
        public static bool Unregister(MachineryDataModel model)
        {
            if (contextPool == null)
            {
                return true;
            }

            return contextPool.Remove(model);
        }

        /// <summary>
        /// The first read with no value loads the EF connection string from configuration and
        /// caches it. Setting null or empty makes the next read load it again.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_connectionString))
                {
                    _connectionString = ConfigurationHelper.GetEFConnectionString(false);
                }

                return _connectionString;
            }
            set
            {
                _connectionString = value;
            }
        }

        /// <summary>
        /// Unlike Register(model), this always adds a brand-new context built from
        /// ConnectionString, so each call grows the pool by one.
        /// </summary>
        public static MachineryDataModel Register()
        {
            var model = new MachineryDataModel(ConnectionString);
            Pool.Add(model);

            return model;
        }

        /// <summary>
        /// Walks the slots back to front and replaces each with a new context built from the
        /// current ConnectionString; the old contexts are only dropped from the list and are not
        /// disposed here.
        /// </summary>
        public static void ResetPool()
        {
            for (var i = Pool.Count - 1; i >= 0; i--)
            {
                Pool[i] = new MachineryDataModel();
            }
        }

        public virtual DbSet<ProjectEntity> Projects { get; set; }

        public virtual DbSet<CalculationEntity> Calculations { get; set; }

        public virtual DbSet<CalculationToolEntity> CalculationTools { get; set; }

        public virtual DbSet<ToolRevisionEntity> ToolRevisions { get; set; }

        public virtual DbSet<EmployeeEntity> Employees { get; set; }

        public virtual DbSet<DepartmentEntity> Departments { get; set; }

        public virtual DbSet<ManufacturerEntity> Manufacturers { get; set; }

        public virtual DbSet<ScopeEntity> Scopes { get; set; }

        public virtual DbSet<TreeObjectEntity> TreeObjects { get; set; }

        public virtual DbSet<MachineryFunctionEntity> Functions { get; set; }

        public virtual DbSet<DrawingEntity> Drawings { get; set; }

        public virtual DbSet<AttachmentEntity> Attachments { get; set; }

        public virtual DbSet<AttachmentContentEntity> AttachmentContents { get; set; }

        public virtual DbSet<ComponentEntity> Components { get; set; }

        public virtual DbSet<DesignCodeEntity> DesignCodes { get; set; }

        public virtual DbSet<MiscEntity> Miscs { get; set; }

        public virtual DbSet<IconEntity> Icons { get; set; }

        public virtual DbSet<EngineExcitationEntity> EngineExcitations { get; set; }

        public virtual DbSet<MANMassElasticEntity> MANMassElastics { get; set; }

        public virtual DbSet<CrankShaftEntity> CrankShafts { get; set; }
    }
}
