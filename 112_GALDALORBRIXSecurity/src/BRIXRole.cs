using System;
using System.ComponentModel;
using System.Collections;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;


namespace GALDALOR.BRIX.Security
{

	/// <summary>
	/// Represents an Role in the BRIX Security model.
	/// </summary>
	public class BRIXRole : BRIXSecurityObject
    {

		#region Type Constructors
		internal BRIXRole(){ }




		#endregion

		#region Public Methods

		/// <summary>
		/// Fills the attributes from a web-service role record, upper-casing Alias to match the
		/// alias index.
		/// </summary>
		internal virtual void UpdateClassAttributes(role roleElement)
		{
			this.Alias          = roleElement.alias.ToUpper();
			this.System           = roleElement.system;
			this.Description    = roleElement.description;
			this.Name           = roleElement.name;
			this.Application    = roleElement.application;
			// An empty or null timestamp leaves TimeStamp unchanged.
			if(roleElement.timestamp!=null && roleElement.timestamp!=string.Empty)
				this.TimeStamp	 = global::System.Convert.FromBase64String(roleElement.timestamp);
			this.OID            = new Guid(roleElement.oid);
			this.UID            = roleElement.uid;
		}

		/// <summary>
		/// Fills a role from a DSSecurity.CService row.
		/// </summary>
		internal virtual void UpdateClassAttributes(DSSecurity.CService serviceRow)
		{
			this.Alias          = serviceRow.mAlias.ToUpper();
			this.System           = serviceRow.mSystem;
			this.Description    = serviceRow.mDescription;
			this.Name           = serviceRow.mName;
			this.Application    = serviceRow.mApplication;
			if(!serviceRow.IsC_TSTAMPNull())
				this.TimeStamp	 = serviceRow.C_TSTAMP;
			this.OID            = serviceRow.C_OID;
			this.UID            = serviceRow.C_UID;
		}

	
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Both arguments are required. A null manager fails here rather than later in the Services
		/// lazy load.
		/// </summary>
		internal static BRIXRole CreateClass(BRIXSecurityManager adm,DSSecurity.CService serviceRow)
		{
			BSAssert.ArgNotNull(serviceRow, "serviceRow");
			BSAssert.ArgNotNull(adm, "adm");

			BRIXRole retVal = new BRIXRole();
			retVal.UpdateClassAttributes(serviceRow);
			retVal.SecurityAdmin = adm;
			return retVal;
		}

		internal static BRIXRole CreateClass(BRIXSecurityManagerClient adm, role roleElement)
		{

			BSAssert.ArgNotNull(roleElement, "roleElement");
			BSAssert.ArgNotNull(adm, "adm");

			BRIXRole retVal = new BRIXRole();
			retVal.UpdateClassAttributes(roleElement);
			retVal.SecurityClientAdmin = adm;
			return retVal;
		}

		public override void Save()
		{
			SecurityManager.SaveRole(this);
		}

		internal override void Reset()
		{
		}

		/// <summary>
		/// A role keeps links only to services, so other referer types need nothing beyond the base
		/// handling.
		/// </summary>
		internal override void Unregister(BRIXSecurityObject referer)
		{
			base.Unregister (referer);
			if(referer is BRIXService)
			{
				if(this.IsServicesLoaded())this.Services.RemoveInternal((BRIXService)referer);
			}

		}

		internal bool IsServicesLoaded()
		{
			return ! (_services == null);
		}

		#endregion


		#region Public Properties

		/// <summary>
		/// Loaded on first read from the attached manager and then cached. It stays null if neither
		/// manager is set.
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
		public string Application
		{
			get{ return _application;}
			set{ _application = value;}
		}
		public bool System
		{
			get { return _system; }
			set { _system = value; }
		}
		#endregion

		#region Private Data Members

		private bool _system = false;
		private string _application = string.Empty;
        private BRIXServiceCollection _services = null;
		#endregion
	}

	/// <summary>
	/// Keeps an alias hash index beside the list. Every insert and removal path must update both,
	/// or FindByAlias stops agreeing with the list contents.
	/// </summary>
	public class BRIXRoleCollection : System.ComponentModel.BindingList<BRIXRole>
	{
		#region Type Constructors
		internal BRIXRoleCollection(BRIXSecurityObject owner):base()
		{
			this._owner = owner;
			this.CreateHashIndex();
		}

		internal BRIXRoleCollection(BRIXSecurityManager securityAdmin):base()
		{
			this._securityAdmin = securityAdmin;
			this.CreateHashIndex();
		}

		internal BRIXRoleCollection(BRIXSecurityManagerClient securityAdmin):base()
		{
			this._securityClientAdmin = securityAdmin;
			this.CreateHashIndex();
		}

		public BRIXRoleCollection():base()
		{
			this.CreateHashIndex();
		}
		#region Private Methods
		/// <summary>
		/// At construction the list is empty, so this only creates the table. Items arrive later
		/// through InsertItem.
		/// </summary>
		private void CreateHashIndex()
		{
			if(_aliasIndex == null)
			{
				BRIXRole role = null;
				_aliasIndex = new Hashtable(this.Count);
				for(int i=0;i<this.Count;i++)
				{
					role = this[i];
					// Hashtable.Add throws on a duplicate key, so two roles with the same alias
					// cannot both be indexed.
					_aliasIndex.Add(role.Alias, role);
				}
			}
		}
		#endregion
		#endregion


		#region Public Methods

		public BRIXRole FindByOID(Guid roleId)
		{
			PropertyDescriptorCollection properties = 
				TypeDescriptor.GetProperties(typeof(BRIXRole));
			PropertyDescriptor prop = properties.Find("OID", false);
			int index = ((IBindingList)this).Find(prop, roleId);
			if (index < 0)
				return null;
			else
				return this[index];
		}
 
		/// <summary>
		/// The key is upper-cased to match stored aliases, so "admin" finds "ADMIN". A missing
		/// alias returns null; a null alias throws.
		/// </summary>
		public BRIXRole FindByAlias(string alias)
		{
			return this._aliasIndex[alias.ToUpper()] as BRIXRole;
		}
		#endregion

		#region Private Methods

		internal void AddInternal(BRIXRole item)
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

		internal void RemoveInternal(BRIXRole item)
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

		protected override void InsertItem(int index, BRIXRole item)
		{
			//Only services in BRIX, so there is no need to check for this here, it is redundant
			if(_internalCall || _owner == null ||(!(_owner is BRIXService)))
			{
				//if the OwnerObject is a Domain we do not have to do anything, simply insert
				//the items, as this is an initial loading of the collection.
				base.InsertItem (index, item);
				// A second role with an alias already indexed throws here, but only after
				// base.InsertItem has already added it to the list.
				this._aliasIndex.Add(item.Alias, item);
				//if External call with owner != null, then to make
				//sure relationship in memory is configured correctly
				//we do the following.
				if(_owner != null && item!=null)item.Register(_owner);
			}
			else
			{
				//Only services in BRIX, so there is no need to check for this here, it is redundant
				if(_owner is BRIXService)
				{
					BRIXService aService = (BRIXService)_owner; 
					// Assignment goes through whichever manager the service has. The list itself
					// changes only when the manager calls back through AddInternal.
					if(aService.SecurityAdmin!= null)
						aService.SecurityAdmin.AssignRoleToService((BRIXService)_owner, item);
					else if(aService.SecurityClientAdmin != null)
						aService.SecurityClientAdmin.AssignRoleToService((BRIXService)_owner, item);
				}
			}
		}

		protected override void RemoveItem(int index)
		{
			//Only services in BRIX, so there is no need to check for this here, it is redundant
			if(_internalCall || _owner == null ||(!(this._owner is BRIXService)))
			{
				if(_owner == null)//means I represent all security objects in a domain
					if(_securityAdmin != null || _securityClientAdmin != null)
						if(this[index] != null)
							this[index].OnDelete();//this will remove all dependencies in memory

				// The entry is taken out of the index before the list removal, while this[index]
				// still refers to the same role.
				BRIXRole role = this[index];
				this._aliasIndex.Remove(role.Alias);
				base.RemoveItem(index);//No, no no, also it does not have to be Mark for Delete, 
							//if we are doing Garbage collection, because if we have
							//mark it for delete right now, the another user
							//can find it first and continue to work with it and then
							//run into trouble because it is being deleted in another thread.		
			}	
			else
			{
				BRIXRole role = this[index];
				//Only services in BRIX, so there is no need to check for this here, it is redundant
				if(_owner is BRIXService)
				{
					BRIXService aService = (BRIXService)_owner; 
					// Removal goes through whichever manager the service has, like insertion.
					if(aService.SecurityAdmin != null)
						aService.SecurityAdmin.RemoveRoleFromService( _owner as BRIXService, role);
					else if(aService.SecurityClientAdmin != null)
						aService.SecurityClientAdmin.RemoveRoleFromService( _owner as BRIXService, role);
				}
			}
		}

		#endregion

		#region System.ComponentModel.BindingList Overrided methods

		protected override void ClearItems()
		{
			base.ClearItems();
			this._aliasIndex.Clear();
		}

		protected override void SetItem(int index, BRIXRole item)
		{
			this._aliasIndex.Remove(this[index].Alias);
			base.SetItem(index, item);
			this._aliasIndex.Add(item.Alias, item);
		}

		protected override bool SupportsSearchingCore
		{
			get 
			{
				return true;
			}
		}

		protected override int FindCore(PropertyDescriptor property, object key)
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
		private bool _internalCall = false;
		//Faster way to get to my roles by Alias
		private Hashtable _aliasIndex = null;

		#endregion
	}
}
