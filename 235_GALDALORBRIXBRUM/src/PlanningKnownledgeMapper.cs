/*
 * Routes protocol persistence across three sub-mappers that share this mapper's data-set holder
 * and registry. Each lookup first finds a row in the CProtocol table, reads its type code, and
 * hands the oid or name to the sub-mapper whose TYPE_CODE matches. Name lookups search the unit of
 * work's unsaved new objects before the table. On a miss, the Find overloads fill the data set and
 * try once more. Save, Delete, Connect and Disconnect dispatch on the object's runtime type
 * through MapperFor instead of on a row.
 */
namespace GALDALOR.BRIX.BRUM
{
    using System;
    using System.Data;
    using System.Collections;
    using GALDALOR.BRIX.BRUM.DA;

    /// <summary>
    /// <p>Description: A mapper/finder for Protocols</p>
    /// <p>Project: BRUM</p> 
    /// </summary>
    public class PlanningKnownledgeMapper : Mapper, IProtocolFinder
    {
	    /// <summary>
	    /// This value is what TypeCode reports. Row dispatch below compares against the
	    /// sub-mappers' codes instead, for example ProtocolMapper's "p".
	    /// </summary>
	    public const string TYPE_CODE = "k";
	    /// <summary>
	    /// The sub-mappers are built once in the constructor from the same data-set holder and
	    /// registry. The dispatch methods below hand their work to them rather than loading objects
	    /// here.
	    /// </summary>
	    private ProtocolMapper protocolMapper;
	    private SoftwareProtocolMapper softwareProtocolMapper;
	    private PlaceholderSoftwareProtocolMapper placeholderSoftwareProtocolMapper;
	    /// <summary>
	    /// A view over Table sorted on mName, built by FindRow(string) on first use and reused
	    /// afterwards. As a DataView it follows later changes to that table, including rows added
	    /// by Fill.
	    /// </summary>
	    protected DataView NameView;

		/// <summary>
		/// TheAbstractProtocolMapper
		/// </summary>
		public override string TypeCode
		{
			get
			{
			    return TYPE_CODE;
			}
		}

		/// <summary>
		/// PlanningKnownledgeMapper
		/// </summary>
		/// <param name="dataSetHolder">dataSetHolder</param>
		/// <param name="mapperRegistry">mapperRegistry</param>
		public PlanningKnownledgeMapper(PlanningKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
	    {
            this.protocolMapper = new ProtocolMapper(dataSetHolder,mapperRegistry);
            this.softwareProtocolMapper = new SoftwareProtocolMapper(dataSetHolder,mapperRegistry);
            this.placeholderSoftwareProtocolMapper = new PlaceholderSoftwareProtocolMapper(dataSetHolder,mapperRegistry);
	    }

		/// <summary>
		/// ProtocolMapper
		/// </summary>
		public ProtocolMapper ProtocolMapper
		{
			get
			{
			    return this.protocolMapper;
			}
		}

		/// <summary>
		/// SoftwareProtocolMapper
		/// </summary>
		public SoftwareProtocolMapper SoftwareProtocolMapper
		{
			get
			{
			    return this.softwareProtocolMapper;
			}
		}

		/// <summary>
		/// PlaceholderSoftwareProtocolMapper
		/// </summary>
		public PlaceholderSoftwareProtocolMapper PlaceholderSoftwareProtocolMapper
		{
			get
			{
			    return this.placeholderSoftwareProtocolMapper;
			}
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
		/// PlanningKnownledgeDataSetHolder
		/// </summary>
		protected PlanningKnownledgeDataSetHolder PlanningKnownledgeDataSetHolder
		{
			get
			{
			    return (PlanningKnownledgeDataSetHolder)base.DataSetHolder;
			}
		}

		/// <summary>
		/// CreateBusinessObject
		/// </summary>
		/// <param name="oid">oid</param>
		/// <returns>IBusinessObject</returns>
		public override IBusinessObject CreateBusinessObject(System.Guid oid)
	    {
	        // Unlike the Find overloads, this fills the whole data set up front only when it is
	        // not yet filled, and it does not retry. A missing oid therefore returns null rather
	        // than throwing.
	        if(!DataSetHolder.Filled)DataSetHolder.Fill();
	        DataRow row = FindRow(oid);
	        if(row == null)
	        {
	            return null;
	        }
	
	        // The type code read from the row picks the sub-mapper, and a code matching none of
	        // the three raises an exception.
	        string typeCode = TypeCodeForRow(row);
	
	        switch(typeCode)
	        {
	            case(ProtocolMapper.TYPE_CODE):
	                return this.ProtocolMapper.CreateBusinessObject(oid);
	            case(SoftwareProtocolMapper.TYPE_CODE):
	                return this.SoftwareProtocolMapper.CreateBusinessObject(oid);
	            case(PlaceholderSoftwareProtocolMapper.TYPE_CODE):
	                return this.PlaceholderSoftwareProtocolMapper.CreateBusinessObject(oid);
	            default:
	                throw new Exception("unknown type");
	        }
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="oid">oid</param>
		/// <returns>Protocol</returns>
		public Protocol Find(System.Guid oid)
		{
			// Searches the loaded rows first. On a miss it loads just this oid through Fill(oid)
			// and searches again, so a row that is still missing is reported as an exception
			// instead of null.
			DataRow row = FindRow(oid);
			if (row == null)
			{
				DataSetHolder.Fill(oid);
				row = FindRow(oid);
			}

			if (row == null)
				throw new Exception("Referential integrity violated, Protocol not found " + oid.ToString());

			string typeCode = TypeCodeForRow(row);
			switch(typeCode)
			{
				case ProtocolMapper.TYPE_CODE:
					return this.ProtocolMapper.Find(oid);
				case SoftwareProtocolMapper.TYPE_CODE:
					return this.SoftwareProtocolMapper.Find(oid);
				case PlaceholderSoftwareProtocolMapper.TYPE_CODE:
					return this.PlaceholderSoftwareProtocolMapper.Find(oid);
				default:
					throw new Exception("unknown type");
			}
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="name">name</param>
		/// <returns>Protocol</returns>
		public Protocol Find(string name) 
	    {
	        // Unsaved protocols in the unit of work are matched first, case-sensitively, so a
	        // protocol created in this session is found even though it has no row yet.
	        foreach (object obj in MapperRegistry.UnitOfWork.NewObjects.Values)
	            if (obj is Protocol)
	                if (String.Compare((obj as Protocol).Name, name) == 0)
	                    return obj as Protocol;
	
	        // On a miss the whole data set is filled, not just this name, and the lookup is
	        // repeated. Null is returned if the name still has no row.
	        DataRow row = FindRow(name);
	        if (row == null)
	        {
	            DataSetHolder.Fill();
	            row = FindRow(name);
	        }
	
	        if(row == null)
	            return null;
	
	        AbstractProtocolMapper mapper;

	        mapper = MapperByRow(row);
	        // The row only decides which sub-mapper handles the name; that sub-mapper's
	        // Find(string) produces the returned object.
	        return mapper.Find(name);
	    }

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="code">code</param>
		/// <returns>Protocol</returns>
		public Protocol Find(string name, string code)
		{
		    // Follows the same order as Find(string): unsaved objects, then loaded rows, then a
		    // full fill and one retry. The oid from the matched row is passed on, so the
		    // sub-mapper loads by identity rather than by name and code.
		    Protocol protocol = FindInNewObjects(name, code);
		    if (protocol != null) return protocol;

		    DataRow row = FindRow(name, code);
		    if (row == null)
		    {
		        this.DataSetHolder.Fill();
		        row = FindRow(name, code);
		        if (row == null)
		            return null;
		    }
		    return MapperByRow(row).Find((System.Guid)row[C_OIDColumn]);
	    }

		/// <summary>
		/// FindRow
		/// </summary>
		/// <param name="name">name</param>
		/// <returns>DataRow</returns>
		protected DataRow FindRow(string name)
		{
			// The view is built on first use. DataView.Find returns the index of a matching row,
			// or -1 when there is none, which maps to null here.
			if(NameView == null)
				NameView = new DataView(Table,"","mName", DataViewRowState.CurrentRows);
			int index = NameView.Find(name);
			return index == -1 ? null : NameView[index].Row;
		}		

		/// <summary>
		/// FindRow
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="code">code</param>
		/// <returns>DataRow</returns>
		private DataRow FindRow(string name, string code)
		{
		    // Scans every row linearly, checking RowState first, because reading fields of a
		    // deleted row throws. The loop stops at the first row whose name and code both match
		    // exactly, so the list holds at most one row.
		    ArrayList foundRows = new ArrayList();
		            
		    for (int i = 0; i < Table.Rows.Count; i++)
		    {
		        if((Table.Rows[i].RowState != DataRowState.Deleted) && 
		            (((string)Table.Rows[i]["mName"] == name)
		            && ((string)Table.Rows[i]["mCode"] == code)))
		        {
		            foundRows.Add(Table.Rows[i]);
		            break;
		        }
		    }
		        
		    return foundRows.Count == 0 ? null : (DataRow) foundRows[0];
		}

		/// <summary>
		/// FindInNewObjects
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="code">code</param>
		/// <returns>Protocol</returns>
		protected Protocol FindInNewObjects(string name, string code)
		{
			// Matches on exact name and code. Entries that are not Protocols give null from the as
			// cast and are skipped.
			IdentityMap newObjects = MapperRegistry.UnitOfWork.NewObjects;
			foreach (object o in newObjects.Values)
			{
				Protocol p = o as Protocol;
				if (p != null && p.Name == name && p.Code == code)
					return p;
			}
			return null;	
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <returns>ItemList<IBusinessObject></returns>
		public override ItemList<IBusinessObject> Find() 
	    {
	        // Combines the lists from ProtocolMapper and SoftwareProtocolMapper;
	        // PlaceholderSoftwareProtocolMapper is not consulted here.
	        ItemList<IBusinessObject> result = new ItemList<IBusinessObject>();
	        result.AddRange(this.ProtocolMapper.Find());
	        result.AddRange(this.SoftwareProtocolMapper.Find());
	        return result;
	     }

		/// <summary>
		/// FindTopProtocols
		/// </summary>
		/// <returns>Protocols</returns>
		public Protocols FindTopProtocols() 
		{
		   // Only ProtocolMapper supplies top protocols. It loads them through a stored procedure
		   // into an auxiliary data set and keeps the rows carrying its own type code.
		   Protocols result = new Protocols();
		   result.Add(this.ProtocolMapper.FindTopProtocols());
		   return result;
		}

		/// <summary>
		/// Delete
		/// </summary>
		/// <param name="obj">obj</param>
		public override void Delete(IBusinessObject obj)
		{
		    // Write-side calls dispatch by runtime type through MapperFor, so no table lookup is
		    // made for the object.
		    this.MapperFor(obj).Delete(obj);
		}

		/// <summary>
		/// DoLoad
		/// </summary>
		/// <param name="obj">obj</param>
		/// <param name="row">row</param>
		public override void DoLoad(IBusinessObject obj, DataRow row) 
		{
			// Uses the same code-to-mapper mapping as MapperByRow, but the chosen sub-mapper reads
			// the row's fields itself.
			string typeCode = TypeCodeForRow(row);
			switch(typeCode)
			{
			    case ProtocolMapper.TYPE_CODE:
				    this.ProtocolMapper.DoLoad(obj, row);
				    return;
			    case SoftwareProtocolMapper.TYPE_CODE:
				    this.SoftwareProtocolMapper.DoLoad(obj, row);
				    return;
			    case PlaceholderSoftwareProtocolMapper.TYPE_CODE:
				    this.PlaceholderSoftwareProtocolMapper.DoLoad(obj, row);
				    return;
			    default:
				    throw new Exception("unknown type");
			}
		}

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="obj">obj</param>
		/// <param name="row">row</param>
		public override void Save(IBusinessObject obj, DataRow row) 
		{
	        this.MapperFor(obj).Save(obj, row);
		}

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="obj">obj</param>
		public override void Connect(IBusinessObject obj) 
		{
			this.MapperFor(obj).Connect(obj);
		}

		/// <summary>
		/// Disconnect
		/// </summary>
		/// <param name="obj">obj</param>
		public override void Disconnect(IBusinessObject obj) 
		{
	        this.MapperFor(obj).Disconnect(obj);
		}

		/// <summary>
		/// MapperFor
		/// </summary>
		/// <param name="obj">obj</param>
		/// <returns>Mapper</returns>
		public Mapper MapperFor(IBusinessObject obj) 
		{
			// Tests run from PlaceholderSoftwareProtocol to SoftwareProtocol to Protocol. If these
			// types derive from one another, an object goes to the first type it matches, so
			// moving a broader test earlier would send subtypes to the wrong mapper.
			if(obj is PlaceholderSoftwareProtocol) 
				return this.PlaceholderSoftwareProtocolMapper;
			if(obj is SoftwareProtocol)
				return this.SoftwareProtocolMapper;
			if(obj is Protocol)
				return this.ProtocolMapper;
			else throw new Exception("No mapper available");
		}

		/// <summary>
		/// MapperByRow
		/// </summary>
		/// <param name="row">row</param>
		/// <returns>AbstractProtocolMapper</returns>
		private AbstractProtocolMapper MapperByRow(DataRow row)
		{
			// Maps a row's type code to its sub-mapper; for example, a row with code "p" gives
			// ProtocolMapper. Any code that is not matched throws.
			string typeCode = TypeCodeForRow(row);
			switch(typeCode)
			{
				case ProtocolMapper.TYPE_CODE:
					return this.ProtocolMapper;
				case SoftwareProtocolMapper.TYPE_CODE:
					return this.SoftwareProtocolMapper;
				case PlaceholderSoftwareProtocolMapper.TYPE_CODE:
					return this.PlaceholderSoftwareProtocolMapper;
				default:
					throw new Exception("unknown type");
			}
		}

	}
}
