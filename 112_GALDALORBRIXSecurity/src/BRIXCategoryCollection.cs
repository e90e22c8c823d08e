/*
 * Holds categories as a BindingList whose add and remove behave in two ways. A list owned by a
 * service or org unit forwards user edits to the owner's security manager instead of changing
 * itself, while AddInternal and RemoveInternal change it directly. Unowned lists, or lists with
 * another owner type, just store the items. FindByAlias and FindByOID go through IBindingList.Find
 * into the linear FindCore, and removing from an unowned list tied to a manager also runs OnDelete
 * on the category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// BRIXCategoryCollection handles a collection of category objects.
    /// </summary>
    public class BRIXCategoryCollection : BindingList<BRIXCategory>
    {
        BRIXSecurityObject         _owner = null;
        BRIXSecurityManager        _securityAdmin = null;
        BRIXSecurityManagerClient  _securityClientAdmin = null;

    	/// <summary>
    	/// Returns the local manager when it is set, otherwise the client manager. It is null when
    	/// the list was made with an owner or with the parameterless constructor.
    	/// </summary>
    	BRIXSecurityManagerBase SecurityManager 
        {
            get
            {
                if ( _securityAdmin != null )
                    return _securityAdmin;
                else
                    return _securityClientAdmin;
            }
        }

        /// <summary>
        /// True only during AddInternal or RemoveInternal. It tells InsertItem and RemoveItem to
        /// change the list itself rather than forward to the manager.
        /// </summary>
        bool  _internalCall = false;

        internal BRIXCategoryCollection(BRIXSecurityObject owner)
        {
            _owner = owner;
        }

        internal BRIXCategoryCollection (BRIXSecurityManager securityAdmin)
        {
            _securityAdmin = securityAdmin;
        }

        internal BRIXCategoryCollection (BRIXSecurityManagerClient securityAdmin)
        {
            _securityClientAdmin = securityAdmin;
        }

		public BRIXCategoryCollection()
		{
		}

		public BRIXCategory FindByAlias(String alias)
        {
            // Looks up the Alias property by name on each call. The match is exact and
            // case-sensitive, so FindByAlias("food") misses a category stored as FOOD.
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXCategory));
            PropertyDescriptor             prop = props.Find("Alias", false);
            int                            index = ((IBindingList)this).Find(prop, alias);
            // Find returns -1 when nothing matches, which is mapped to null.
            if ( index < 0 )
                return null;
            else
                return this[index];
        }

        public BRIXCategory FindByOID(Guid categoryId)
        {
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXCategory));
            PropertyDescriptor             prop = props.Find("OID", false);
            int                            index = ((IBindingList)this).Find(prop, categoryId);
            if ( index < 0 )
                return null;
            else
                return this[index];
        }

        internal void AddInternal(BRIXCategory  item)
        {
            // Items already present are skipped, so repeated internal adds leave a single entry.
            if ( ! this.Contains(item) )
            {
                _internalCall = true;
                try 
                {
                    this.Add(item);
                }
                finally
                {
                    // The flag is cleared in finally, so an exception from Add cannot leave later
                    // user edits bypassing the manager.
                    _internalCall = false;
                }
            }
        }

        internal void RemoveInternal(BRIXCategory item)
        {
            if ( this.Contains(item) )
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

        protected override void InsertItem(int index, BRIXCategory item)
        {
            // The item is inserted directly when called internally, for unowned lists, and for
            // owners that are neither a service nor an org unit.
            if ( _internalCall || _owner == null ||
                 (! (_owner is BRIXService) && ! (_owner is BRIXOrgUnit))
				)
            {
                base.InsertItem(index, item);
                // Records the owner as a referer of the item, so the item's OnDelete later calls
                // the owner's Unregister with that item.
                if ( _owner != null && item != null )
                    item.Register(_owner);
            }
            else
            {
                // The list is left unchanged on this path; the manager call is given the category
                // and the owning object.
                if ( _owner is BRIXService ) 
				{
                    BRIXService  service = (BRIXService)_owner;
                    service.SecurityManager.AssignServiceToCategory(item, service);
                }
                else if ( _owner is BRIXOrgUnit )
                {
                    BRIXOrgUnit orgUnit = (BRIXOrgUnit)_owner;
                    orgUnit.SecurityManager.AssignCategoryToOrgUnit(orgUnit, item);
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            if ( _internalCall || _owner == null || 
                 ( ! (_owner is BRIXService) && ! (_owner is BRIXOrgUnit))
				)
            {
                // Only unowned lists tied to a manager treat removal as deletion. The category's
                // referers are notified while it is still in the list.
                if ( _owner == null && SecurityManager != null && this[index] != null )
                    this[index].OnDelete();
                base.RemoveItem(index);
            }
            else
            {
                // The category is read before forwarding; this method itself does not remove it
                // from the list.
                BRIXCategory category = this[index];
                if ( _owner is BRIXService ) 
				{
                    BRIXService  service = (BRIXService)_owner;
                    service.SecurityManager.RemoveServiceFromCategory(category, service);
                }
                else if ( _owner is BRIXOrgUnit )
                {
                    BRIXOrgUnit orgUnit = (BRIXOrgUnit)_owner;
                    orgUnit.SecurityManager.RemoveCategoryFromOrgUnit(orgUnit, category);
                }
            }
        }

        protected override bool SupportsSearchingCore 
        { 
            get { return true; } 
        }        

        protected override int FindCore(PropertyDescriptor property, object key)
        {
            // Linear scan in index order that returns the first index whose property value equals
            // the key, so among duplicates the earliest wins.
            for ( int i = 0; i < this.Count; i++ )
            {
                if ( property.GetValue(this.Items[i]).Equals(key) )
                    return i;
            }            
            return -1;
        }

    }
}
