/*
 * A service is loaded either from a dataset CRole row or from a web-service service element, then
 * bound by CreateClass to one manager. Roles, Groups, Categories and OrgUnits are fetched from
 * that manager on first read and cached. Unregister trims those caches with RemoveInternal when a
 * related object goes away. BRIXServiceCollection stores items directly for internal calls and
 * ownerless lists. When a category, org unit, group or role owns it, the collection instead sends
 * assignments and removals to that owner's SecurityManager.
 */
using System;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// Represents an service in the BRIX Security model.
	/// </summary>
	public class BRIXService : BRIXSecurityObject
    {

		#region Type Constructors
		internal BRIXService(){ }



		#endregion

		#region Public Methods
		/// <summary>
		/// The alias is upper-cased so that exact alias lookups match. TimeStamp is copied only
		/// when the column is not DBNull.
		/// </summary>
		internal virtual void UpdateClassAttributes(DSSecurity.CRole roleRow)
		{
			this.Alias          = roleRow.mAlias.ToUpper();
			this.System           = roleRow.mSystem;
			this.Description    = roleRow.mDescription;
			this.Name           = roleRow.mName;
			if(!roleRow.IsC_TSTAMPNull())
				this.TimeStamp	 = roleRow.C_TSTAMP;
			this.OID            = roleRow.C_OID;
			this.UID            = roleRow.C_UID;
		}

		/// <summary>
		/// The timestamp is decoded from base64 only when present. A malformed oid string makes the
		/// Guid constructor throw FormatException.
		/// </summary>
		internal virtual void UpdateClassAttributes(service serviceElement)
		{
			this.Alias          = serviceElement.alias.ToUpper();
			this.System           = serviceElement.system;
			this.Description    = serviceElement.description;
			this.Name           = serviceElement.name;
			if(serviceElement.timestamp!=null && serviceElement.timestamp!=string.Empty)
				this.TimeStamp	 = Convert.FromBase64String(serviceElement.timestamp);
			this.OID            = new Guid(serviceElement.oid);
			this.UID            = serviceElement.uid;
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Only the source is checked. A null adm leaves both managers unset, so the collection
		/// properties return null.
		/// </summary>
		internal static BRIXService CreateClass(BRIXSecurityManager adm, DSSecurity.CRole roleRow)
		{
			BSAssert.ArgNotNull(roleRow, "roleRow");

			BRIXService retVal = new BRIXService();
			retVal.UpdateClassAttributes(roleRow);
			retVal.SecurityAdmin = adm;
			return retVal;
		}

		/// <summary>
		/// The web-service variant sets SecurityClientAdmin, so lazy collections are fetched
		/// through the client.
		/// </summary>
		internal static BRIXService CreateClass(BRIXSecurityManagerClient adm, service serviceElement)
		{

			BSAssert.ArgNotNull(serviceElement, "serviceElement");

			BRIXService retVal = new BRIXService();
			retVal.UpdateClassAttributes(serviceElement);
			retVal.SecurityClientAdmin = adm;
			return retVal;
		}

		/// <summary>
		/// Persisting is delegated to the SecurityManager supplied by the base class.
		/// </summary>
		public override void Save()
		{
			SecurityManager.SaveService(this);
		}

		internal override void Reset()
		{
		}

		/// <summary>
		/// Each related type is tested with its own if. Each cache is touched only when already
		/// loaded, so Unregister never starts a fetch, and RemoveInternal keeps the removal in
		/// memory.
		/// </summary>
		internal override void Unregister(BRIXSecurityObject referer)
		{
			base.Unregister (referer);

			if(referer is BRIXOrgUnit)
			{
				if(this.IsOrgUnitsLoaded())this.OrgUnits.RemoveInternal((BRIXOrgUnit)referer);
			}

			if(referer is BRIXGroup)
			{
				if(this.IsGroupsLoaded())this.Groups.RemoveInternal((BRIXGroup)referer);
			}

			if(referer is BRIXCategory)
			{
				if(this.IsCategoriesLoaded())this.Categories.RemoveInternal((BRIXCategory)referer);
			}

			if(referer is BRIXRole)
			{
				if(this.IsRolesLoaded())this.Roles.RemoveInternal((BRIXRole)referer);
			}

		}

		/// <summary>
		/// These report whether a lazy collection has been fetched, without fetching it.
		/// </summary>
		public bool IsGroupsLoaded()
		{
			return ! (_groups == null);
		}

		public bool IsOrgUnitsLoaded()
		{
			return ! (_orgUnits == null);
		}

		public bool IsCategoriesLoaded()
		{
			return ! (_categories == null);
		}
		public bool IsRolesLoaded()
		{
			return ! (_roles == null);
		}

		#endregion

		#region Object Collection Properties

		/// <summary>
		/// The first read fetches from SecurityAdmin, or from SecurityClientAdmin if there is no
		/// SecurityAdmin. With neither set it returns null and tries again next time.
		/// </summary>
		public BRIXRoleCollection Roles
		{
			get 
			{
				if(_roles == null)
				{

					if(this.SecurityAdmin != null)
						_roles = this.SecurityAdmin.GetRoles(this);
					else if(this.SecurityClientAdmin != null)
						_roles = this.SecurityClientAdmin.GetRoles(this);
				}

				return _roles;
			}
		}	
	
		/// <summary>
		/// This is lazy-loaded and cached in the same way as Roles.
		/// </summary>
		public BRIXGroupCollection Groups
		{
			get 
			{
				if(_groups == null)
				{

					if(this.SecurityAdmin != null)
						_groups = base.SecurityAdmin.GetGroups(this);
					else if(this.SecurityClientAdmin != null)
						_groups = base.SecurityClientAdmin.GetGroups(this);

				}

				return _groups;
			}
		}


		/// <summary>
		/// This is lazy-loaded and cached in the same way as Roles.
		/// </summary>
		public BRIXCategoryCollection Categories
		{
			get 
			{
				if(_categories==null)
				{

					if(this.SecurityAdmin != null)
						_categories = base.SecurityAdmin.GetCategories(this);
					else if(this.SecurityClientAdmin != null)
						_categories = base.SecurityClientAdmin.GetCategories(this);

				}

				return _categories;
			}
		}

		/// <summary>
		/// This is lazy-loaded and cached in the same way as Roles.
		/// </summary>
		public BRIXOrgUnitCollection OrgUnits
		{
			get 
			{
				if(_orgUnits == null)
				{

					if(this.SecurityAdmin != null)
						_orgUnits = base.SecurityAdmin.GetOrgUnits(this);
					else if(this.SecurityClientAdmin != null)
						_orgUnits = base.SecurityClientAdmin.GetOrgUnits(this);

				}

				return _orgUnits;
			}
		}


		#endregion

		#region Public Properties


		public bool System
		{
			get { return _system; }
			set { _system = value; }
		}
		#endregion



		#region Private Data Members


		/// <summary>
		/// These stay null until first read; the Is...Loaded methods test them.
		/// </summary>
		private BRIXRoleCollection _roles;

		private BRIXGroupCollection _groups;

		private BRIXOrgUnitCollection _orgUnits;

		private BRIXCategoryCollection _categories;

		private bool _system = false;

		#endregion
	}

	public class BRIXServiceCollection : System.ComponentModel.BindingList<BRIXService>
	{
		#region Type Constructors

		internal BRIXServiceCollection(BRIXSecurityObject owner)
			: base()
		{
			this._owner = owner;
		}

		/// <summary>
		/// _owner stays null here, so RemoveItem calls OnDelete on items removed from this
		/// manager-wide list.
		/// </summary>
		internal BRIXServiceCollection(BRIXSecurityManager securityAdmin)
			: base()
		{
			this._securityAdmin = securityAdmin;
		}

		internal BRIXServiceCollection(BRIXSecurityManagerClient securityAdmin)
			: base()
		{
			this._securityClientAdmin = securityAdmin;
		}

		public BRIXServiceCollection():base(){}

		#endregion

		public BRIXService FindByOID(Guid serviceId)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = 
				System.ComponentModel.TypeDescriptor.GetProperties(typeof(BRIXService));
			System.ComponentModel.PropertyDescriptor prop = properties.Find("OID", false);
			int index = ((System.ComponentModel.IBindingList)this).Find(prop, serviceId);
			if (index < 0)
				return null;
			else
				return this[index];
		}
 
		/// <summary>
		/// The match is exact and case-sensitive, so the key must be upper-case to match the stored
		/// aliases.
		/// </summary>
		public BRIXService FindByAlias(string alias)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = 
				System.ComponentModel.TypeDescriptor.GetProperties(typeof(BRIXService));
			System.ComponentModel.PropertyDescriptor prop = properties.Find("Alias", false);
			int index = ((System.ComponentModel.IBindingList)this).Find(prop, alias);
			if (index < 0)
				return null;
			else
				return this[index];
		}

		#region Private Methods

		/// <summary>
		/// Contains skips duplicates. The flag forces the direct insert path and is cleared in
		/// finally even if Add throws.
		/// </summary>
		internal void AddInternal(BRIXService item)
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

		internal void RemoveInternal(BRIXService item)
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
		/// The direct path runs for internal calls, ownerless lists, or any owner outside the four
		/// listed types. For example, an outside Add on a group's services only calls
		/// AssignServiceToGroup, and Count stays the same here.
		/// </summary>
		protected override void InsertItem(int index, BRIXService item)
		{
			if(_internalCall || _owner == null ||(!(_owner is BRIXCategory) && !(_owner is BRIXOrgUnit) && !(_owner is BRIXGroup) && !(_owner is BRIXRole)))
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
				// The owner is passed first except for a role. AssignRoleToService and
				// RemoveRoleFromService take the service first and the role second.
				if(_owner is BRIXCategory)
				{
					BRIXCategory cat = (BRIXCategory)_owner; 
					cat.SecurityManager.AssignServiceToCategory(cat, item);
				}
				else if(_owner is BRIXOrgUnit)
				{
					BRIXOrgUnit ou = (BRIXOrgUnit)_owner; 
					ou.SecurityManager.AssignServiceToOrgUnit(ou, item);
				}

				else if(_owner is BRIXGroup)
				{
					BRIXGroup group = (BRIXGroup)_owner; 
					group.SecurityManager.AssignServiceToGroup(group, item);
				}
				else if(_owner is BRIXRole)
				{
					BRIXRole role = (BRIXRole)_owner; 
					role.SecurityManager.AssignRoleToService(item, role);
				}
			}
		}

		/// <summary>
		/// The guard mirrors InsertItem. On the forwarding path the list is left unchanged and only
		/// the manager is told.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			if(_internalCall || _owner == null ||(!(_owner is BRIXCategory) && !(_owner is BRIXOrgUnit) && !(_owner is BRIXGroup) && !(_owner is BRIXRole)))
			{
				// OnDelete runs before base removal, while the item is still reachable through
				// this index.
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
				// The item is read first because this branch never removes it from the list.
				BRIXService service = this[index];
				if(_owner is BRIXCategory)
				{
					BRIXCategory cat = (BRIXCategory)_owner;
					cat.SecurityManager.RemoveServiceFromCategory(cat, service);
				}
				else if(_owner is BRIXOrgUnit)
				{
					BRIXOrgUnit ou = (BRIXOrgUnit)_owner; 
					ou.SecurityManager.RemoveServiceFromOrgUnit(ou, service);
				}

				else if(_owner is BRIXGroup)
				{
					BRIXGroup group = (BRIXGroup)_owner; 
					group.SecurityManager.RemoveServiceFromGroup(group, service);
				}
				else if(_owner is BRIXRole)
				{
					BRIXRole role = (BRIXRole)_owner; 
					role.SecurityManager.RemoveRoleFromService(service, role);
				}
			}
		}

		#endregion

		#region System.ComponentModel.BindingList Overrided methods

		protected override bool SupportsSearchingCore
		{
			get 
			{
				return true;
			}
		}

		/// <summary>
		/// This is a linear scan that returns the first index whose property value equals the key,
		/// or -1.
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
		/// This is true only inside AddInternal or RemoveInternal and sends InsertItem and
		/// RemoveItem down the direct path.
		/// </summary>
		private bool _internalCall = false;

		#endregion
	}
}
