/*
 * Organizational units are loaded from one of three sources into this class: a web-service orgUnit
 * element, a typed dataset row, or a raw data reader read by column position. The static
 * CreateClass factories build an instance, fill it, then attach its domain and one manager: either
 * SecurityAdmin or SecurityClientAdmin. The Services, Categories, Users and Groups properties
 * later ask that manager for their contents on first use and cache the result.
 * BRIXOrgUnitCollection either stores items directly or, when a service or category owns it and
 * the call is not internal, hands the change to the owner's SecurityManager instead of changing
 * the list. AddInternal and RemoveInternal set a flag that forces the direct path.
 */
using System;
using System.Linq;
using System.Text;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Security.Interfaces;
using System.Collections.Generic;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// Represents an organizational unit in the BRIX Security model.
	/// </summary>
	public class BRIXOrgUnit : BRIXSecurityObject, IBRIXOrgUnit
    {

		#region Type Constructors
		/// <summary>
		/// Internal, so outside code gets instances through the CreateClass factories, which also
		/// set Domain and a manager.
		/// </summary>
		internal BRIXOrgUnit(){ 

			

		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Alias is set upper-cased in every overload, so FindByAlias, which compares exactly, only
		/// matches upper-case keys.
		/// </summary>
		internal virtual void UpdateClassAttributes(orgUnit orgUnitElement)
		{
			this.Alias       = orgUnitElement.alias.ToUpper();
			this.Active      = orgUnitElement.active;
			this.Description = orgUnitElement.description;
			this.ExternalId  = orgUnitElement.externalId;
			this.ExternalSource = orgUnitElement.externalSource;
            this.Region = orgUnitElement.region;
            this.Station = orgUnitElement.station;
            this.Country = orgUnitElement.country;
			this.Name           = orgUnitElement.name;
			// A null string gives DateTime.MinValue and text that cannot be parsed throws
			// FormatException.
			this.Created        = Convert.ToDateTime(orgUnitElement.created, System.Globalization.CultureInfo.InvariantCulture);//ignore cultural settings

			// The comparison is ordinal and case-sensitive against the enum names, so any other
			// text, for example "hidden", ends up as VisibleInternalOnly.
			if(orgUnitElement.visibility.Equals(BRIXVisibilityEnum.VisibleToAll.ToString()))
				this.Visibility = BRIXVisibilityEnum.VisibleToAll;
			else if(orgUnitElement.visibility.Equals(BRIXVisibilityEnum.Hidden.ToString()))
				this.Visibility = BRIXVisibilityEnum.Hidden;
			else
				this.Visibility = BRIXVisibilityEnum.VisibleInternalOnly;

			// The timestamp arrives as base64 text; a null or empty value leaves TimeStamp as it
			// was.
			if(orgUnitElement.timestamp!=null && orgUnitElement.timestamp!=string.Empty)
				this.TimeStamp	 = Convert.FromBase64String(orgUnitElement.timestamp);

			// The oid is parsed from its string form, and a malformed value throws
			// FormatException.
			this.OID = new Guid(orgUnitElement.oid);
			this.UID = orgUnitElement.uid;
		}

		/// <summary>
		/// In the dataset overload the alias comes from SecurityBFInternal.GetOUAlias rather than a
		/// plain column. Visibility arrives as a number and goes through SetVisibility.
		/// </summary>
		internal virtual void UpdateClassAttributes(DSSecurity.COrgUnit orgUnitRow)
		{
			this.Alias       = SecurityBFInternal.GetOUAlias(orgUnitRow).ToUpper();
			this.Active      = orgUnitRow.mActive;
			this.Description = orgUnitRow.mDescription;
			this.ExternalId  = orgUnitRow.mExternalId;
			this.ExternalSource = orgUnitRow.mExternalSource;
            this.Region = orgUnitRow.mRegion;
            this.Station = orgUnitRow.mStation;
            this.Country = orgUnitRow.mCountry;
			this.Name        = orgUnitRow.mName;
			this.Created     = orgUnitRow.mCreated;

			SetVisibility(orgUnitRow.mVisibility);

			// C_TSTAMP is copied only when the column is not DBNull, so a missing stamp leaves
			// TimeStamp unchanged.
			if(!orgUnitRow.IsC_TSTAMPNull())
				this.TimeStamp = orgUnitRow.C_TSTAMP;

			this.OID = orgUnitRow.C_OID;
			this.UID = orgUnitRow.C_UID;
		}

		/// <summary>
		/// Columns are read by position and the query must return them in this order: 0 oid, 1 uid,
		/// 2 timestamp, 3 name, 4 description, 6 alias, 7 external source, 8 external id, 9
		/// created, 10 active, 11 country, 12 region, 13 station, 15 visibility. Columns 5 and 14
		/// are not read.
		/// </summary>
		internal virtual void UpdateClassAttributes(System.Data.IDataReader orgUnitReader)
		{
			// SQL Server returns the oid as a native Guid. Other providers are expected to return
			// it as a byte array.
			System.Data.SqlClient.SqlDataReader sqlReader = orgUnitReader as System.Data.SqlClient.SqlDataReader;
			if(sqlReader!=null)//MS SQL Server
			{
				this.OID		 = orgUnitReader.GetGuid(0);
			}
			else //Almost any other dbms
			{
				object rawOid = orgUnitReader.GetValue(0);
				// The Guid constructor needs exactly 16 bytes and throws ArgumentException
				// otherwise.
				this.OID = new Guid((byte[])rawOid);  
			}
				 
			this.UID         = orgUnitReader.GetString(1);
			this.GetTimeStamp(orgUnitReader, 2);
			this.Name        = orgUnitReader.GetString(3);
			this.Description = orgUnitReader.GetString(4);
			this.Alias       = orgUnitReader.GetString(6).ToUpper();
			this.ExternalSource	= orgUnitReader.GetString(7);
			this.ExternalId		= orgUnitReader.GetString(8);
			this.Created		= orgUnitReader.GetDateTime(9);

			if (sqlReader != null)
			{
				this.Active = orgUnitReader.GetBoolean(10);
			}
			else
			{
				// Only a value whose text is exactly "1" counts as active. For example 0, "Y" or
				// DBNull, whose text is empty, all give false.
				this.Active = (orgUnitReader.GetValue(10).ToString() == "1" ? true : false);
			}

			this.Country     = orgUnitReader.GetString(11);
			this.Region      = orgUnitReader.GetString(12);
			this.Station     = orgUnitReader.GetString(13);

			this.SetVisibility( orgUnitReader.GetInt32(15));
		}

		/// <summary>
		/// This maps the numeric VisibilityEnum onto the public BRIXVisibilityEnum. An unknown
		/// number hits the default branch and keeps the current Visibility, which on a fresh
		/// instance is Hidden from the field initializer.
		/// </summary>
		private void SetVisibility(int visbility)
		{
			switch ((VisibilityEnum)visbility)
			{
				case VisibilityEnum.Hidden:
					this.Visibility = BRIXVisibilityEnum.Hidden;
					break;
				case VisibilityEnum.VisibleInternalOnly:
					this.Visibility = BRIXVisibilityEnum.VisibleInternalOnly;
					break;
				case VisibilityEnum.VisibleToAll:
					this.Visibility = BRIXVisibilityEnum.VisibleToAll;
					break;
				default:
					break;
			}
		}
	
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Only domain and the source row are checked. A null adm is accepted, and then the
		/// collection properties return null because no manager is set.
		/// </summary>
		internal static BRIXOrgUnit CreateClass(BRIXSecurityManager adm, BRIXDomain domain, DSSecurity.COrgUnit orgUnitRow)
		{
			if(domain == null)
				throw new ArgumentNullException("Parameter domain is null.");

			if(orgUnitRow==null)
				throw new ArgumentNullException("Parameter orgUnitRow is null.");

			BRIXOrgUnit retVal = new BRIXOrgUnit();
			retVal.UpdateClassAttributes(orgUnitRow);
			retVal.Domain = domain;
			retVal.SecurityAdmin = adm;
			return retVal;
		}

		/// <summary>
		/// The web-service variant sets SecurityClientAdmin instead of SecurityAdmin, so lazy
		/// collections are fetched through the client.
		/// </summary>
		internal static BRIXOrgUnit CreateClass(BRIXSecurityManagerClient adm, BRIXDomain domain, orgUnit orgUnitElement)
		{
			if(domain == null)
				throw new ArgumentNullException("Parameter domain is null.");

			if(orgUnitElement==null)
				throw new ArgumentNullException("Parameter orgUnitElement is null.");

			BRIXOrgUnit retVal = new BRIXOrgUnit();
			retVal.UpdateClassAttributes(orgUnitElement);
			retVal.Domain = domain;
			retVal.SecurityClientAdmin = adm;
			return retVal;
		}

		internal static BRIXOrgUnit CreateClass(BRIXSecurityManager adm, BRIXDomain domain, System.Data.IDataReader orgUnitReader)
		{
			if(domain == null)
				throw new ArgumentNullException("Parameter domain is null.");

			if(orgUnitReader==null)
				throw new ArgumentNullException("Parameter orgUnitReader is null.");

			BRIXOrgUnit retVal = new BRIXOrgUnit();
			retVal.UpdateClassAttributes(orgUnitReader);
			retVal.Domain = domain;
			retVal.SecurityAdmin = adm;
			return retVal;
		}

		/// <summary>
		/// Persisting is delegated to the SecurityManager supplied by the base class.
		/// </summary>
		public override void Save()
		{
            SecurityManager.SaveOrgUnit(this);
		}

		internal override void Reset()
		{
		}

		/// <summary>
		/// The base cleanup runs first. Then whichever manager is set drops the groups and users
		/// that still reference this unit.
		/// </summary>
		internal override void OnDelete()
		{
			base.OnDelete();
			if( this.SecurityAdmin!=null)this.SecurityAdmin.RemoveGroupsAndUsersReferencingOrgUnit(this);
			if( this.SecurityClientAdmin!=null)this.SecurityClientAdmin.RemoveGroupsAndUsersReferencingOrgUnit(this);
		}
		/// <summary>
		/// Only one branch runs. Each collection branch acts only if that collection is already
		/// loaded, so unregistering never triggers a fetch. RemoveInternal keeps the removal in
		/// memory instead of sending it to a manager.
		/// </summary>
		internal override void Unregister(BRIXSecurityObject referer)
		{
			base.Unregister (referer);
			if(referer is BRIXUser && this.IsUsersLoaded())
			{
				this.Users.RemoveInternal((BRIXUser)referer);
			}
			else if(referer is BRIXGroup && this.IsGroupsLoaded())
			{
				this.Groups.RemoveInternal((BRIXGroup)referer);
			}
			else if(referer is BRIXCategory && this.IsCategoriesLoaded())
			{
				this.Categories.RemoveInternal((BRIXCategory)referer);
			}
			else if(referer is BRIXService && this.IsServicesLoaded())
			{
				this.Services.RemoveInternal((BRIXService)referer);
			}
			else if(referer is BRIXDomain)
			{
				// A domain referer detaches the unit. UniqueName reads Domain.Alias, so it needs a
				// domain to be set again.
				this.Domain = null;
			}
		}

		/// <summary>
		/// Returns if the containing collections are already instantiated.
		/// Sometimes it is possible that we will not need to load all the items
		/// again and instead can use the cached one.
		/// </summary>
		internal bool IsUsersLoaded()
		{
			return ! (_users == null);
		}

		internal bool IsGroupsLoaded()
		{
			return ! (_groups == null);
		}

		internal bool IsServicesLoaded()
		{
			return ! (_services == null);
		}

		internal bool IsCategoriesLoaded()
		{
			return ! (_categories == null);
		}

		#endregion

		#region Public Properties

		public BRIXDomain Domain
		{
			get { return _domain; }
			set { _domain = value; }
		}

		/// <summary>
		/// This returns the same field as Domain, typed as the interface.
		/// </summary>
		public IBRIXDomain GetDomain()
		{
			return this._domain;
		}

		public override string UniqueName
		{
			// For example, domain alias "CORP" and unit alias "SALES" give "CORP\SALES".
			get {return this.Domain.Alias + @"\" + Alias;}
		}

		#endregion

		#region Object Collection Properties

		/// <summary>
		/// The first read fetches from SecurityAdmin, or from SecurityClientAdmin if there is no
		/// SecurityAdmin. With neither set it returns null and tries again on the next read. Once
		/// loaded, the list stays cached and Unregister keeps it in step.
		/// </summary>
		public BRIXServiceCollection Services
		{
			get 
			{
				if(_services == null)
				{

					if(this.SecurityAdmin != null)
						_services = this.SecurityAdmin.GetServices(this);
					else if(this.SecurityClientAdmin != null)
						_services = this.SecurityClientAdmin.GetServices(this);
				}

				return _services;
			}
		}

        /// <summary>
        /// This is lazy-loaded and cached in the same way as Services.
        /// </summary>
        public BRIXCategoryCollection Categories
        {
            get
            {
				if(_categories == null)
				{

					if(this.SecurityAdmin != null)
						_categories= this.SecurityAdmin.GetCategories(this);
					else if(this.SecurityClientAdmin != null)
						_categories = this.SecurityClientAdmin.GetCategories(this);
				}

				return _categories;
			}
		}

		/// <summary>
		/// This is lazy-loaded and cached in the same way as Services.
		/// </summary>
		public BRIXUserCollection Users
		{
			get 
			{
				if(_users == null)
				{
					if(this.SecurityAdmin != null)
						_users = this.SecurityAdmin.GetUsers(this);
					else if(this.SecurityClientAdmin != null)
						_users = this.SecurityClientAdmin.GetUsers(this);
				}

				return _users;
			}
		}

		/// <summary>
		/// This is lazy-loaded and cached in the same way as Services.
		/// </summary>
		public BRIXGroupCollection Groups
		{
			get 
			{
				if(_groups == null)
				{

					if(this.SecurityAdmin != null)
						_groups = this.SecurityAdmin.GetGroups(this);
					else if(this.SecurityClientAdmin != null)
						_groups = this.SecurityClientAdmin.GetGroups(this);


				}

				return _groups;
			}
		}

		#endregion

		#region Scalar Properties

		public bool Active
		{
			get {return _active;}
			set {_active = value;}
		}

		public DateTime Created
		{
			get{return _created;}
			set{_created = value;}
		}

		public string ExternalId
		{
			get {return _externalId;}
			set {_externalId = value;}
		}

		public string ExternalSource
		{
			get{return _externalSource;}
			set{_externalSource = value;}
		}

		public BRIXVisibilityEnum Visibility
		{
			get{ return _visibility;}
			set{_visibility = value;}
		}

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string Station
        {
            get { return _station; }
            set { _station = value; }
        }

        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }
		#endregion

		#region Private Data Members

		private BRIXDomain _domain;


		/// <summary>
		/// These stay null until first read and are the flags the Is...Loaded methods test.
		/// </summary>
		private BRIXUserCollection _users;
		private BRIXGroupCollection _groups;

		private BRIXServiceCollection _services;
		private BRIXCategoryCollection _categories;

		/// <summary>
		/// These defaults hold until an UpdateClassAttributes overload overwrites them. _created
		/// starts at local construction time.
		/// </summary>
		private bool _active = false;
		private string _externalId = string.Empty;
		private string _externalSource = string.Empty;
		/// <summary>
		/// Hidden is also what stays in place when SetVisibility receives an unknown number.
		/// </summary>
		private BRIXVisibilityEnum _visibility = BRIXVisibilityEnum.Hidden;
		private DateTime _created = DateTime.Now;

        private string _country = string.Empty;
        private string _region = string.Empty;
        private string _station = string.Empty;


		#endregion
 

	}

	/// <summary>
	/// The constructor used fixes the context: an owning object, a database manager, a web-service
	/// manager, or none.
	/// </summary>
	public class BRIXOrgUnitCollection : System.ComponentModel.BindingList<BRIXOrgUnit>
	{
		#region Type Constructors

		internal BRIXOrgUnitCollection(BRIXSecurityObject owner)
			: base()
		{
			this._owner = owner;
		}

		/// <summary>
		/// _owner stays null here, which RemoveItem treats as a manager-wide list and calls
		/// OnDelete on removed items.
		/// </summary>
		internal BRIXOrgUnitCollection(BRIXSecurityManager securityAdmin)
			: base()
		{
			this._securityAdmin = securityAdmin;
		}

		internal BRIXOrgUnitCollection(BRIXSecurityManagerClient securityAdmin)
			: base()
		{
			this._securityClientAdmin = securityAdmin;
		}

		public BRIXOrgUnitCollection():base(){}

		#endregion

		/// <summary>
		/// IBindingList.Find routes to FindCore, a linear scan comparing each item's OID. Index -1
		/// becomes null.
		/// </summary>
		public BRIXOrgUnit FindByOID(Guid orgUnitId)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = 
				System.ComponentModel.TypeDescriptor.GetProperties(typeof(BRIXOrgUnit));
			System.ComponentModel.PropertyDescriptor prop = properties.Find("OID", false);
			int index = ((System.ComponentModel.IBindingList)this).Find(prop, orgUnitId);
			if (index < 0)
				return null;
			else
				return this[index];
		}
 
		/// <summary>
		/// The match is exact and case-sensitive. Because aliases are stored upper-cased, a
		/// lower-case key such as "sales" finds nothing.
		/// </summary>
		public BRIXOrgUnit FindByAlias(string alias)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = 
				System.ComponentModel.TypeDescriptor.GetProperties(typeof(BRIXOrgUnit));
			System.ComponentModel.PropertyDescriptor prop = properties.Find("Alias", false);
			int index = ((System.ComponentModel.IBindingList)this).Find(prop, alias);
			if (index < 0)
				return null;
			else
				return this[index];
		}


		#region Private Methods

		/// <summary>
		/// Contains skips items already present. The flag makes InsertItem take the direct path,
		/// and finally clears it even if Add throws.
		/// </summary>
		internal void AddInternal(BRIXOrgUnit item)
		{
			if(!this.Contains(item))
			{
				_internalCall = true;
				try
				{
					this.Add(item);
				}
				finally
				{
					_internalCall = false;
				}
			}
		}

		internal void RemoveInternal(BRIXOrgUnit item)
		{
			if(this.Contains(item))
			{
				_internalCall = true;
				try
				{
					this.Remove(item);
				}
				finally
				{
					_internalCall = false;
				}
			}
		}

		/// <summary>
		/// The direct path runs for internal calls, ownerless lists, or owners that are neither
		/// services nor categories. Otherwise the item is not inserted here. For example, an
		/// outside Add on a service's org units only calls AssignServiceToOrgUnit, and Count stays
		/// the same.
		/// </summary>
		protected override void InsertItem(int index, BRIXOrgUnit item)
		{
			if(_internalCall || _owner == null ||(!(_owner is BRIXService) && !(_owner is BRIXCategory)))
			{
				//if the OwnerObject is a Domain we do not have to do anything, simply insert
				//the items, as this is an initial loading of the collection.
				base.InsertItem (index, item);

				//if External call with owner != null, then to make
				//sure relationship in memory is configured correctly
				//we do the following.
				if(_owner != null && item!=null)item.Register(_owner);
			}
			else
			{
				// The else branch goes through the owner's manager, database or web-service client.
				if(_owner is BRIXService)
				{
					BRIXService aService = (BRIXService)_owner; 
					aService.SecurityManager.AssignServiceToOrgUnit(item, aService);
				}
				else if(_owner is BRIXCategory)
				{
					BRIXCategory cat = (BRIXCategory)_owner;
					cat.SecurityManager.AssignCategoryToOrgUnit(item, cat);
				}
			}
		}

		/// <summary>
		/// The guard mirrors InsertItem. On the forwarding path the item stays in this list and
		/// only the manager is called.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			if(_internalCall || _owner == null ||(!(_owner is BRIXService) && !(_owner is BRIXCategory)))
			{
				// In a manager-wide list, OnDelete runs before the item leaves the list, so its
				// references in memory are cleared while it is still reachable.
				if(_owner == null)//means I represent all security objects in a domain
					if(_securityAdmin != null || _securityClientAdmin != null)
						if(this[index] != null)
							this[index].OnDelete();//this will remove all dependencies in memory

				base.RemoveItem(index);//No, no no, also it does not have to be Mark for Delete, 
							//if we are doing Garbage collection, because if we have
							//mark it for delete right now, the another user
							//can find it first and continue to work with it and then
							//run into trouble because it is being deleted in another thread.		
			}	
			else
			{
				// The item is read before the manager call, since nothing is removed from the list
				// on this path.
				BRIXOrgUnit orgUnit = this[index];
				if(_owner is BRIXService)
				{
					BRIXService aService = (BRIXService)_owner; 
					aService.SecurityManager.RemoveServiceFromOrgUnit(orgUnit, aService);
				}
				else if(_owner is BRIXCategory)
				{
					BRIXCategory cat = (BRIXCategory)_owner;
					cat.SecurityManager.RemoveCategoryFromOrgUnit(orgUnit, cat);
				}
			}
		}

		#endregion

		#region System.ComponentModel.BindingList Overrided methods

		/// <summary>
		/// Without this, IBindingList.Find would throw NotSupportedException instead of reaching
		/// FindCore.
		/// </summary>
		protected override bool SupportsSearchingCore
		{
			get 
			{
				return true;
			}
		}

		/// <summary>
		/// This returns the index of the first item whose property value equals the key, or -1 when
		/// none does.
		/// </summary>
		protected override int FindCore(System.ComponentModel.PropertyDescriptor property, object key)
		{    
			for (int i = 0; i < this.Count; ++i)
			{
				if(property.GetValue(this.Items[i]).Equals(key)) 
					return i;
			}

			return -1;
		}

		#endregion

		#region Data Members

		private BRIXSecurityObject _owner;
		private BRIXSecurityManager _securityAdmin;
		private BRIXSecurityManagerClient _securityClientAdmin;
		/// <summary>
		/// This is true only during AddInternal or RemoveInternal and steers InsertItem and
		/// RemoveItem onto the direct path.
		/// </summary>
		private bool _internalCall = false;

		#endregion
	}

}
