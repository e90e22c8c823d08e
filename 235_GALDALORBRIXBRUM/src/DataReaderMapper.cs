/*
 * Base for mappers that load an object from a database reader when its row is not already in the
 * cached table. It also offers helpers that read oid columns stored either as a Guid or as raw
 * bytes. AbstractTaskMapper fixes the read procedure to SPXBMR_Task and the table to the planning
 * dataset's CTaskTable.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using GALDALOR.BRIX.BRUM;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	public abstract class DataReaderMapper : Mapper
	{
		protected abstract string ReadStoredProcedure
		{
			get;
		}
	
		protected DataReaderMapper(DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
		{
		}

		/// <summary>
		/// A row already in the table is used directly. Only a miss opens a connection and runs
		/// ReadStoredProcedure with the oid, and a warning is logged when that returns no row.
		/// </summary>
		internal override void LoadObject(BusinessObject bo)
		{
			DataRow row = FindRow(bo.Oid);
			if (row == null)
				LoadObjectInternal(bo);
			else
				LoadObjectInternal(bo, row);
		}

		private void LoadObjectInternal(BusinessObject bo)
		{
			IDataAccess dataAccess = DataAccessPlugin.Plugin( MapperRegistry.ConnectionString );
			using (IDbConnection connection = dataAccess.GetConnection())
			{
				using (IDataReader reader = dataAccess.GetReader(connection, ReadStoredProcedure, bo.Oid))
				{
					if (reader.Read())
						LoadInternal(bo, reader);
					else
						log.WarnFormat("Row not found in db, oid {0}{1}", bo.Oid.ToString(), bo.GetType().ToString());
				}
			}
		}

		internal void LoadInternal(BusinessObject bo, IDataReader reader)
		{
			log.DebugFormat("Load {0} {1}", bo.GetType().ToString(), bo.Oid.ToString());

			// An object that is already loaded returns before MarkLoading, so its fields are not
			// read a second time.
			if (bo.IsLoaded)
			{
				log.DebugFormat("{0} already loaded", bo.Oid.ToString());
				return;
			}
			bo.MarkLoading();

			DoLoad(bo, reader);

			// A C_UID that is not a string, such as DBNull, falls back to the registry's current
			// user.
			if (reader["C_UID"] is string)
				bo.Uid = (string) reader["C_UID"];
			else
				bo.Uid = MapperRegistry.User;

			bo.TimeStamp = (byte[]) reader["C_TSTAMP"];
							  
			LoadAttachments(bo);
			LoadRecordings(bo);
            LoadValidRecordings(bo);

			bo.MarkLoaded();
		}
		public static Guid GetGuid(IDataReader reader)
		{
			Guid oid;
			object oidRaw = reader["C_OID"];
			if (oidRaw is Guid)
				oid = (Guid)reader["C_OID"];
			else
				oid = new Guid((byte[])reader["C_OID"]);
			return oid;
		}

		public static Guid GetGuid(IDataReader reader, string col)
		{
			object oidRaw = reader[col];
			return GetGuid(oidRaw);
		}

		/// <summary>
		/// Accepts a Guid or a byte array; new Guid(byte[]) throws unless the array is exactly 16
		/// bytes long.
		/// </summary>
		public static Guid GetGuid(object oidRaw)
		{
			Guid oid;
			if (oidRaw is Guid)
				oid = (Guid) oidRaw;
			else
				oid = new Guid((byte[])oidRaw);
			return oid;
		}

		public abstract void DoLoad(BusinessObject bo, IDataReader reader);
		
	}


	public abstract class AbstractTaskMapper : DataReaderMapper
	{
		public AbstractTaskMapper(DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
		{
		}

		protected override string ReadStoredProcedure
		{
			get { return "SPXBMR_Task"; }
		}

		protected override DataTable Table
		{
			get
			{
				PlanningDataSetHolder dataSetHolder = (PlanningDataSetHolder)this.dataSetHolder;

				return dataSetHolder.PlanningData.CTaskTable;
			}
		}
	}
}
