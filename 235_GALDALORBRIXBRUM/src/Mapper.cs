using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using log4net;

using System.Data;

using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Base class for mapping business objects to and from dataset rows.
	/// </summary>
	public abstract class Mapper : IMapper, IFinder
	{
		/// <summary>
		/// The logger is created for the concrete mapper type, so log output names the subclass
		/// rather than Mapper.
		/// </summary>
		protected ILog log;

		protected DataSetHolder dataSetHolder;
		private MapperRegistry mapperRegistry;

		protected List<MapItem> mapitems = new List<MapItem>();
		/// <summary>
		/// PropertyInfo cache keyed only by property name, not by object type, so the first type
		/// looked up for a name decides the cached entry for every later object.
		/// </summary>
		protected Hashtable propertyInfo = new Hashtable();

		public Mapper(DataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
		{
			this.dataSetHolder = dataSetHolder;
			this.mapperRegistry = mapperRegistry;

			this.log = LogManager.GetLogger(this.GetType());
		}

		/// <summary>
		/// MapperRegistry
		/// </summary>
		public MapperRegistry MapperRegistry
		{
			get { return mapperRegistry; }
		}


		/// <summary> 
		/// Cache-object that is used during load
		/// </summary>
		public ICache Cache
		{
			get
			{
				return this.mapperRegistry.MapperCache;
			}
		}

		/// <summary>
		/// Access to the logger
		/// </summary>
		public ILog Log
		{
			get { return log; }
		}

		/// <summary>
		/// Dataholder that is used to store underlying data
		/// </summary>
		public DataSetHolder DataSetHolder
		{
			get { return this.dataSetHolder; }
		}

		/// <summary>
		/// DataSet holder by the underlying datasetholder
		/// </summary>
		public DataSet DataSet
		{
			get { return this.DataSetHolder.DataSet; }
		}

		/// <summary>
		/// Column Oid
		/// </summary>
		public virtual string C_OIDColumn
		{
			get { return "C_OID"; }
		}

		/// <summary>
		/// Column type code
		/// </summary>
		public virtual string TypeCodeColumn
		{
			get { return "mTypeCode"; }
		}


		/// <summary>
		/// Table the mapper works on
		/// </summary>
		protected abstract DataTable Table { get; }

		/// <summary>
		/// Typecode for the underlying tye
		/// </summary>
		public abstract string TypeCode { get; }

		/// <summary>
		/// Abstract factorymethod
		/// </summary>
		/// <param name="oid">Oid for the new businessObject</param>
		/// <returns></returns>
		public abstract IBusinessObject CreateBusinessObject(Guid oid);

		/// <summary>
		/// Called by Load to so the work of filling the object
		/// with data from the underlying dataset
		/// </summary>
		/// <param name="obj">BusinessObject</param>
		/// <param name="row">Underlying row</param>
		public abstract void DoLoad(IBusinessObject obj, DataRow row);

		#region IFinder Members

		/// <summary>
		/// Get the object with the provided oid
		/// </summary>
		/// <param name="oid">Oid</param>
		/// <returns>BusinessObject</returns>
		public IBusinessObject Find(Guid oid)
		{
			return AbstractFind(oid);
		}

		/// <summary>
		/// Retrieves the provided object if it does exist i database
		/// </summary>
		/// <param name="oid"></param>
		/// <returns></returns>
		public IBusinessObject Exists(Guid oid)
		{
			// New objects have no row yet, so they are checked first; otherwise an object inserted
			// in this unit of work would be reported as missing.
			foreach ( IBusinessObject newObject in this.MapperRegistry.UnitOfWork.NewObjects.Values )
			{
				if ( newObject.Oid==oid )
					return newObject;
			}

			// FindRow may query the database through Fill when the row is not already in the
			// dataset.
			DataRow row = this.FindRow(oid);
			if ( row==null )
				return null;

			return this.Find(oid);
		}

		/// <summary>
		/// Find the complete collection of objects
		/// </summary>
		/// <returns>BusinessObjectCollection</returns>
		public virtual ItemList<IBusinessObject>  Find()
		{
			throw new NotSupportedException("Find all not supported for this finder");
		}


		/// <summary>
		/// Abstract find is used to retrieve objects that may not exist in database
		/// if the object exists in database then MarkLoaded should be called
		/// if not the the object is used as a temporary object.
		/// </summary>
		/// <param name="oid"></param>
		/// <returns></returns>
		protected IBusinessObject AbstractFind(Guid oid)
		{
			// Returns the instance already registered in the loaded map so each oid maps to one
			// object; otherwise a new, unloaded object is created that is not looked up in the
			// database here.
			log.DebugFormat("Abstract find {0}", oid);

			//if database row exists return registered or created object
			if ( mapperRegistry.UnitOfWork.LoadedMap.ContainsKey( oid )   )
			{
				log.DebugFormat("Found in loaded map");
				return ((IBusinessObject)mapperRegistry.UnitOfWork.LoadedMap[oid]);
			}

			//else create temporyobject
			return CreateBusinessObject(oid);
		}


		#endregion

		#region Finders

		/// <summary>
		/// Find all rows matching the key
		/// </summary>
		/// <param name="key"></param>
		/// <param name="column"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		protected DataRow[] FindRows(Guid key, string column, DataTable table)
		{
			List<DataRow> list = new List<DataRow>();

			if ( table != null )
			{
				for (int i = 0; i < table.Rows.Count; i++)
				{
					// Deleted rows are skipped because reading their current values throws
					// DeletedRowInaccessibleException. object.Equals returns false for DBNull
					// cells, so rows with a null key never match.
					if ( table.Rows[i].RowState != DataRowState.Deleted )
						if ( object.Equals(table.Rows[i][column], key) )
						{
							list.Add(table.Rows[i]);
						}
				}
			}

			DataRow[] rows = list.ToArray();
			return rows;
		}

		/// <summary>
		/// Find all rows matching the key and a secondary key
		/// </summary>
		/// <param name="key1"></param>
		/// <param name="column1"></param>
		/// <param name="key2"></param>
		/// <param name="column2"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		protected DataRow[] FindRows(Object key1, string column1, Object key2, string column2, DataTable table)
		{
			List<DataRow> list = new List<DataRow>();

			if ( table != null )
			{
				for (int i = 0; i < table.Rows.Count; i++)
				{
					// Same deleted-row rule as above; a DBNull cell never equals a non-null key.
					if ( table.Rows[i].RowState != DataRowState.Deleted )
						if ( table.Rows[i][column1].Equals(key1) && table.Rows[i][column2].Equals(key2) )
							list.Add(table.Rows[i]);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Find a row matching the provided keys
		/// </summary>
		/// <param name="key1"></param>
		/// <param name="column1"></param>
		/// <param name="key2"></param>
		/// <param name="column2"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		protected DataRow FindRow(Object key1, string column1, Object key2, string column2, DataTable table)
		{
			DataRow[] rows = FindRows(key1,column1,key2,column2,table);

			// Only the first match is returned when several rows share both keys.
			if (rows.Length > 0)	return rows[0];
			return null;
		}


		/// <summary>
		/// Find deleted row from associationtables etc.
		/// </summary>
		/// <param name="key1"></param>
		/// <param name="column1"></param>
		/// <param name="key2"></param>
		/// <param name="column2"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		protected DataRow FindDeletedRow(Object key1, string column1, Object key2, string column2,  DataTable table)
		{
			ArrayList list = new ArrayList();

			if ( table != null )
			{
				for (int i = 0; i < table.Rows.Count; i++)
				{
					DataRow row = table.Rows[i];
					if ( row.RowState == DataRowState.Deleted )
					{
						// The Original version must be read because a deleted row has no current
						// values.
						if ( row[column1,DataRowVersion.Original].Equals(key1)  && row[column2,DataRowVersion.Original].Equals(key2) )
						{
							return row;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Find row matching the provided key
		/// </summary>
		/// <remarks>
		/// If the row is not present in the loaded dataset then possibly
		/// make queries to outside data
		/// </remarks>
		/// <param name="oid"></param>
		/// <returns></returns>
		protected DataRow FindRow(Guid oid)
		{
			String cachekey = GetCacheKey(oid);
			// Dataset first; only on a miss is the database filled for this oid and the lookup
			// retried. Still null when the database has no such row.
			DataRow row = FindRowInDataSet(oid);

			if ( row!=null )
			{
				return row;
			}
			
			Fill( oid );
			row = FindRowInDataSet(oid);

			return row;
		}

		/// <summary>
		/// This is the method that is used to return the key that
		/// is used when looking up cached values for rows.
		/// It has a default implementation that should suffice in most
		/// situations. It may however be overridden fx. in those cases
		/// where it is not sufficient to find the row by key only.
		/// </summary>
		/// <param name="oid"></param>
		/// <returns></returns>
		protected virtual string GetCacheKey(Guid oid)
		{
			return oid.ToString();
		}


		/// <summary>
		/// FindRowInDataSet
		/// </summary>
		/// <param name="oid"></param>
		/// <returns></returns>
		protected virtual DataRow FindRowInDataSet(Guid oid)
		{
			// Rows.Find needs a primary key on the table and throws MissingPrimaryKeyException
			// without one.
			return Table.Rows.Find( oid );
		}

		/// <summary>
		/// Cache the row item array
		/// </summary>
		/// <param name="cachekey"></param>
		/// <param name="row"></param>
		private void CacheRow(string cachekey,DataRow row)
		{
			if ( row == null )
				return;

			Cache.Insert(cachekey,row.ItemArray,null,Cache.NoAbsoluteExpiration,Cache.NoSlidingExpiration,CacheItemPriority.Normal,null);
		}



		/// <summary>
		/// Create a row with the itemarray from the cache
		/// </summary>
		/// <param name="cachekey"></param>
		/// <returns></returns>
		private DataRow GetFromCache(string cachekey)
		{
			object[] items = Cache[cachekey] as object[];

			if ( items==null )
				return null;

			// A cached item array whose length differs from the current column count is ignored,
			// so a changed schema falls back to the database.
			if ( items.Length != this.Table.Columns.Count )
				return null;

			DataRow row =  this.Table.Rows.Add(items);
			// AcceptChanges leaves the restored row Unchanged, so it is not saved back as an
			// insert.
			row.AcceptChanges();

			return row;
		}

		#endregion

		#region Find methods

		/// <summary>
		/// Find objects from row
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		protected virtual IBusinessObject Find(DataRow row)
		{
			//Create empty businessobject without loading
			Guid oid = (Guid)row[this.C_OIDColumn];
			// An already loaded object is returned as is, so its in-memory changes are not
			// overwritten by row data.
			BusinessObject bus = AbstractFind(oid) as BusinessObject;
			if ( bus.IsLoaded )
				return bus;

			// Loading is bracketed by MarkLoading and MarkLoaded; attachments are loaded before
			// the object is marked loaded.
			bus.MarkLoading();
			DoLoad(bus,row);

			//Load attachments
			LoadAttachments(bus);

			bus.MarkLoaded();
			return bus;
		}

		#endregion


		#region IMapper Members

		/// <summary>
		/// Update store object to database
		/// </summary>
		/// <param name="obj"></param>
		public virtual void Update( IBusinessObject obj )
		{
			log.DebugFormat("Updating {0}", obj.Oid);

			String cachekey = this.GetCacheKey(obj.Oid);
			DataRow row = this.FindRowInDataSet(obj.Oid);

			//If no underlying row then create row
			if ( row == null )
			{
				// The new row is added and accepted so it is Unchanged; the values written by Save
				// then make it Modified, so it is saved as an update rather than an insert.
				row = this.Table.NewRow();
				row["C_OID"] = obj.Oid;
				this.Table.Rows.Add( row );
				row.AcceptChanges();

				Save(obj,row);
			}
			else
				 Save(obj,row);
		}

		/// <summary>
		/// Insert new BusinessObject to underlying dataset
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public virtual Guid Insert( IBusinessObject obj )
		{
			log.DebugFormat("Inserting {0}", obj.Oid);
			// Values are filled in by Save before the row is handed to the table, so the row is
			// added with its key already set.
			DataRow row = this.DataSetHolder.GetNewRowForTable(Table);
			Save(obj,row );
			this.DataSetHolder.AddRowToTable(Table, row);
			return obj.Oid;
		}

		/// <summary>
		/// Delete row from underlying dataset
		/// </summary>
		/// <param name="obj"></param>
		public virtual void Delete( IBusinessObject obj )
		{
			log.DebugFormat("Deleting {0}", obj.Oid);

			String key = obj.Oid.ToString();
			// Loading first brings a ghost's row into the dataset so it can be found and deleted
			// below.
			this.Load(obj);

			DataRow row = FindRowInDataSet(obj.Oid);

			if ( row == null)
			{
				if ( row == null )
				{
					Fill( obj.Oid );
					row = FindRowInDataSet(obj.Oid);
				}
			}


			// Delete only marks the row; the holder is marked dirty even when no row was found.
			if ( row != null )
				row.Delete();


			this.DataSetHolder.MarkDirty();
		}


		/// <summary>
		/// Load a mapped object
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public virtual IBusinessObject Load( IBusinessObject obj )
		{
			//null can not be loaded
			if ( obj == null )
			{
				log.Warn("Trying to load null");
				return obj;
			}

			log.DebugFormat("Loading {0}", obj.Oid);

			//Ensure only businessobjects are loaded
			BusinessObject bus = obj as BusinessObject;
			if ( bus == null )
				throw new NotSupportedException("Can't load objects that are not businessObjects.");
		
			//If not a ghost then already laoded
			if ( !bus.IsGhost )
				return obj;
		
			LoadObject(bus);
			return obj;
		}


		internal virtual void LoadObject(BusinessObject bo)
		{
			DataRow row = this.FindRow(bo.Oid);
		
			// A missing row is only logged, and the object is left in its current state.
			if ( row == null )
				log.WarnFormat("Row not found in db, oid {0}{1}",bo.Oid.ToString(),bo.GetType().ToString());
			else
				LoadObjectInternal(bo, row);
		}


		protected void LoadObjectInternal(BusinessObject bo, DataRow row)
		{
				log.DebugFormat("Load {0} {1}", bo.GetType().ToString(),bo.Oid.ToString() );
				bo.MarkLoading();
				DoLoad(bo,row);


				//Set Uid
				if ( !row.IsNull("C_UID") )
					bo.Uid = (string)row["C_UID"];
				else
					bo.Uid = MapperRegistry.User;


			
				//Set timestamp if any
				bo.TimeStamp  = (byte[])row["C_TSTAMP"];

				//Load attachments
				LoadAttachments(bo);

				//Load recordings
				LoadRecordings(bo);

				//Load valid recordings
				LoadValidRecordings(bo);

				bo.MarkLoaded();
		}



		/// <summary>
		/// Refresh object from database
		/// </summary>
		/// <param name="obj"></param>
		public void Refresh(IBusinessObject obj)
		{
			BusinessObject bo = obj as BusinessObject;
			if ( bo==null )
				throw new NotSupportedException("Can't load objects that are not businessObjects.");
	
			// Unlike Load, this always refills and reloads, overwriting the object's fields even
			// when it is already loaded.
			Fill( bo.Oid );
			LoadObject(bo);
		}



		/// <summary>
		/// Fill the dataset with data from database
		/// </summary>
		/// <param name="oid"></param>
		protected virtual void Fill(Guid oid)
		{
			dataSetHolder.Fill(oid);
		}


		/// <summary>
		/// Load attachments
		/// </summary>
		protected void LoadAttachments(BusinessObject obj)
		{
			CollectionLoader<Attachment> attachmentloader =  new CollectionLoader< Attachment>(mapperRegistry.Attachment(),this.Cache);
			attachmentloader.StoredProcedure = "SPXBMR_ObjectImages";
			attachmentloader.Reference = obj.Oid;
			attachmentloader.Table = mapperRegistry.Attachment().Table;
			attachmentloader.CollectionSort  = "mReference";

			attachmentloader.Attach(obj.Attachments);
		}


		/// <summary>
		/// Load recordings
		/// </summary>
		protected virtual void LoadRecordings(BusinessObject obj)
		{
			CollectionLoader<IRecording> recordingLoader =  new CollectionLoader<IRecording>(this.MapperRegistry.RecordingCore(),this.Cache);
			recordingLoader.StoredProcedure = "SPXBMR_FindRecordingsByItem";
			recordingLoader.Reference = obj.Oid;
			// The recording mapper's holder must be a RecordingDataSetHolder; any other type gives
			// a null here and the member access throws.
			recordingLoader.Table = (this.MapperRegistry.RecordingCore().DataSetHolder as RecordingDataSetHolder).RecordingData.CRecordingTable; 
			recordingLoader.CollectionSort  = "rItem";

			recordingLoader.Attach(obj.Recordings);
		}

		/// <summary>
		/// Load valid recordings
		/// </summary>
		protected  void LoadValidRecordings(BusinessObject obj)
		{
			CollectionLoader<IRecording> validRecordingLoader =  new CollectionLoader<IRecording>(this.MapperRegistry.RecordingCore(),this.Cache);
			validRecordingLoader.StoredProcedure = "SPXBMR_ValidRecordingsByTarget";
			validRecordingLoader.Reference = obj.Oid;
			validRecordingLoader.Table = (this.MapperRegistry.RecordingCore().DataSetHolder as RecordingDataSetHolder).RecordingData.CRecordingTable; 
			// Only recordings whose validity has not ended are attached.
			validRecordingLoader.Filter = "mValidityEndedOn IS NULL";
			validRecordingLoader.CollectionSort  = "rItem";

			validRecordingLoader.Attach(obj.ValidRecordings);
		}

		/// <summary>
		/// Saves objectto row
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="row"></param>
		public virtual void Save(IBusinessObject obj, DataRow row)
		{
			log.DebugFormat("Save {0} {1}", obj.GetType().ToString(), obj.Oid.ToString());

			row["C_OID"] = obj.Oid;
			row["C_UID"] = obj.Uid;

			// The timestamp is written only when the row has none; an existing row timestamp is
			// never replaced by Save.
			if ( row.IsNull("C_TSTAMP") && obj.TimeStamp == null  )
				row["C_TSTAMP"] = new byte[]{255,255,255,255,255,255,255,255};//Neighter object or dataset know timestamp.
			else if ( row.IsNull("C_TSTAMP") && obj.TimeStamp != null   )
				row["C_TSTAMP"]  = obj.TimeStamp;//Dataset has no timestamp but inserted object has.

			DataSetHolder.MarkDirty();
		}

		/// <summary>
		/// Connect object by loading its attachments
		/// </summary>
		/// <param name="obj"></param>
		public virtual void Connect(IBusinessObject obj)
		{
			BusinessObject bo = obj as BusinessObject;
			if ( bo == null )
				return;

			LoadAttachments(bo);
		}

		/// <summary>
		/// Disconnect the attachments of the object
		/// </summary>
		/// <param name="obj"></param>
		public virtual void Disconnect(IBusinessObject obj)
		{
			BusinessObject bo = obj as BusinessObject;
			if ( bo == null )
				return;

			bo.Attachments.Disconnect();
		}




		#endregion

		#region Inherited methods

		/// <summary>
		/// Pad the provided bytearray with zeros to match length
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		protected byte[] NormalizeBytes(byte[] bytes,int length)
		{
			// Pads up to the next multiple of length. With length 8: 5 bytes become 8, 10 bytes
			// become 16, and 16 bytes are returned unchanged. An empty array is returned as is.
			if ( bytes.Length == length )
				return bytes;
			
			int remainder = bytes.Length % length;

			if ( remainder > 0 )
			{
				List<byte> list = new List<byte>( bytes );
				for(int i = 0; i<(length-remainder);i++)
					list.Add(0);
			
				bytes = list.ToArray();
			}

			return bytes;
		}

		/// <summary>
		/// Type code stored in the row
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		protected virtual string TypeCodeForRow(DataRow row)
		{
			return (string)row["mTypeCode"];
		}

		/// <summary>
		/// Get the property info for the named property, cached by property name
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="property"></param>
		/// <returns></returns>
		public PropertyInfo GetPropertyInfo(IBusinessObject obj, string property)
		{
			// Lookups that fail are not cached and are repeated on every call.
			PropertyInfo info = propertyInfo[property] as PropertyInfo;
			if ( info != null )
				return info;

			info = obj.GetType().GetProperty(property);
			if ( info == null )
				return null;

			propertyInfo.Add(property, info);
			return info;
		}

		/// <summary>
		/// Class to represent a mapping exception
		/// </summary>
		public class MappingException : Exception
		{
			public MappingException( string message, Exception innerException ) : base(message,innerException)
			{}
		}

		/// <summary>
		/// Class to map from datarow to object and vice epsa
		/// </summary>
		public class MapItem
		{
			private string column;
			private string property;
			private bool isNullAble;

			public MapItem( string column, string property, bool isnullable )
			{
				this.column = column;
				this.property = property;
				this.isNullAble = isnullable;
			}

			public MapItem( string column, string property ) : this(column,property,true)
			{}

			/// <summary>
			/// Use Reflection to map to the sendt object
			/// </summary>
			/// <param name="obj"></param>
			/// <param name="row"></param>
			public void MapToBusinessObject(Object obj, DataRow row )
			{
				try
				{
					Type type = obj.GetType();
					PropertyInfo propinfo = type.GetProperty( property );
					if ( propinfo == null )
						return;
					// A null column or a read-only property leaves the property unchanged.
					if ( propinfo.CanWrite & !row.IsNull(this.column) )
						propinfo.SetValue(obj,row[column],null);
				}
				catch (Exception e)
				{
					// Any reflection or conversion error is wrapped with the column and property
					// names.
					throw new Mapper.MappingException("Can't map column " + column + " to property " + property, e );
				}
			}


			/// <summary>
			/// Use Reflection to map to the sendt object
			/// </summary>
			/// <param name="obj"></param>
			/// <param name="row"></param>
			public void MapToDataRow(Object obj, DataRow row )
			{
				try
				{
					Type type = obj.GetType();
					PropertyInfo propinfo = type.GetProperty( property );
					if ( propinfo == null )
						return;
					// A write-only property is written to the column as null.
					object value =   propinfo.CanRead?propinfo.GetValue(obj,null):null;

					if ( value  is DateTime )
					{
						DateTime date = ((DateTime)value).Date;
						// Any time on the DateTime.MinValue day is stored as DBNull, so an unset
						// date becomes a database null.
						if  ( date==DateTime.MinValue.Date  )
						{
							row[column] = Convert.DBNull;
							return;
						}
					}
					row[column] =  value;
				}
				catch (Exception e)
				{
					throw new Mapper.MappingException("Can't map property " + property + " to column " + column , e );
				}
			}
		}

		#endregion



	}

}
