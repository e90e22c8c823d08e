/*
 * Holds groups as a BindingList whose edits depend on the owner. For a service or user owner, user
 * inserts and removals become manager calls that link or unlink the group, while AddInternal and
 * RemoveInternal change the list directly. Other lists store items and register the owner as a
 * referer. FindByOID and FindByAlias go through IBindingList.Find into the linear FindCore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// BRIXGroupCollection handles a collection of group objects.
    /// </summary>
    public class BRIXGroupCollection : BindingList<BRIXGroup>
    {
        BRIXSecurityObject         _owner = null;
        BRIXSecurityManager        _securityAdmin = null;
        BRIXSecurityManagerClient  _securityClientAdmin = null;
      /// <summary>
      /// Set only inside AddInternal and RemoveInternal. It makes InsertItem and RemoveItem take
      /// the direct path instead of calling the manager.
      /// </summary>
      private bool  _internalCall = false;

        internal BRIXGroupCollection(BRIXSecurityObject owner)
        {
            _owner = owner;
        }

        internal BRIXGroupCollection (BRIXSecurityManager securityAdmin)
        {
            _securityAdmin = securityAdmin;
        }

        internal BRIXGroupCollection (BRIXSecurityManagerClient securityAdmin)
        {
            _securityClientAdmin = securityAdmin;
        }

        public BRIXGroup FindByOID(Guid groupId)
        {
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXGroup));
            PropertyDescriptor             prop = props.Find("OID", false);
            int                            index = ((IBindingList)this).Find(prop, groupId);
            if ( index < 0 )
                return null;
            else
                return this[index];
        }

        public BRIXGroup FindByAlias(String groupAlias)
        {
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXGroup));
            PropertyDescriptor             prop = props.Find("Alias", false);
            // The match is exact and case-sensitive. Stored aliases are upper-case, so an
            // upper-case alias must be passed.
            int                            index = ((IBindingList)this).Find(prop, groupAlias);
            if ( index < 0 )
                return null;
            else
                return this[index];
        }

        internal void AddInternal(BRIXGroup  item)
        {
            // The Contains check prevents a second copy of the same group.
            if ( ! this.Contains(item) )
            {
                _internalCall = true;
                try 
                {
                    this.Add(item);
                }
                finally
                {
                    // Cleared in finally, so a failing Add cannot leave the flag set for later
                    // user edits.
                    _internalCall = false;
                }
            }
        }

        internal void RemoveInternal(BRIXGroup item)
        {
            // Removing a group that is not in the list does nothing.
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

        protected override bool SupportsSearchingCore 
        { 
            get { return true; } 
        }        

        /// <summary>
        /// User inserts on lists owned by a service or user go to the owner's SecurityManager.
        /// </summary>
        protected override void InsertItem(int index, BRIXGroup item)
        {
            // Unowned lists and owners that are neither a service nor a user take the direct path.
            if ( _internalCall || _owner == null || 
                 (! (_owner is BRIXService) && ! (_owner is BRIXUser))
				)
            {
                base.InsertItem(index, item);
                // Registering the owner lets the group's OnDelete reach the owner's Unregister.
                if ( _owner != null && item != null )
                    item.Register(_owner);
            }
            else
            {
                if ( _owner is BRIXService ) 
				{
                    BRIXService  service = (BRIXService)_owner;
                    // The list is not changed here. The manager receives the group first, then the
                    // service.
                    service.SecurityManager.AssignServiceToGroup(item, service);
                }
                else if ( _owner is BRIXUser )
                {
                    BRIXUser user = (BRIXUser)_owner;
                    // Same pattern for a user owner: the group comes first, then the user.
                    user.SecurityManager.AddUserToGroup(item, user);
                }
            }
        }

        /// <summary>
        /// Removal mirrors insertion: forwarded through SecurityManager for service or user owners,
        /// otherwise removed here with OnDelete for top-level manager lists.
        /// </summary>
        protected override void RemoveItem(int index)
        {
             if ( _internalCall || _owner == null || 
                 ( ! (_owner is BRIXService) && ! (_owner is BRIXUser))
                )
            {
                // On a manager's unowned list, removal means deletion: referers are notified while
                // the group is still listed.
                if ( _owner == null && ( _securityAdmin != null  || _securityClientAdmin != null ) && this[index] != null )
                    this[index].OnDelete();
                base.RemoveItem(index);
            }
            else
            {
                // The group is captured before forwarding; this method itself does not take it out
                // of the list.
                BRIXGroup group = this[index];
                if ( _owner is BRIXService ) 
				{
                    BRIXService  service = (BRIXService)_owner;
                    service.SecurityManager.RemoveServiceFromGroup(group, service);
                }
                else if ( _owner is BRIXUser )
                {
                    BRIXUser user =  (BRIXUser)_owner;
                    user.SecurityManager.RemoveUserFromGroup(group, user);
                }
            }
        }

        protected override int FindCore(PropertyDescriptor property, object key)
        {
            for ( int i = 0; i < this.Count; i++ )
            {
                // Linear scan; the first equal value in index order wins.
                if ( property.GetValue(this.Items[i]).Equals(key) )
                    return i;
            }            
            return -1;
        }
    }
}
