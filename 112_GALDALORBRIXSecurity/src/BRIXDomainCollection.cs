/*
 * Holds domains as a BindingList with lookups by alias, Windows name and OID. Unlike the category
 * and group lists, it never forwards edits to a manager. Every insert stores the item and
 * registers the owner as its referer. Removal from an unowned list tied to a manager deletes the
 * domain by running its OnDelete first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// BRIXDomainCollection handles a collection of domain objects.
    /// </summary>
    public class BRIXDomainCollection : BindingList<BRIXDomain>
    {
        BRIXSecurityObject         _owner = null;
        BRIXSecurityManager        _securityAdmin = null;
        BRIXSecurityManagerClient  _securityClientAdmin = null;

        internal BRIXDomainCollection(BRIXSecurityObject owner)
        {
            _owner = owner;
        }

        internal BRIXDomainCollection (BRIXSecurityManager securityAdmin)
        {
            _securityAdmin = securityAdmin;
        }

        internal BRIXDomainCollection (BRIXSecurityManagerClient securityAdmin)
        {
            _securityClientAdmin = securityAdmin;
        }

        public BRIXDomain FindByAlias(String alias)
        {
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXDomain));
            PropertyDescriptor             prop = props.Find("Alias", false);
            // Searches Alias first, then WindowsName with the same string. For example,
            // FindByAlias("CORP") returns a domain whose alias is CORP; if none has that alias, it
            // returns one whose Windows name is exactly CORP.
            int                            index = ((IBindingList)this).Find(prop, alias);
            if ( index < 0 ) {
                prop = props.Find("WindowsName", false);
                index = ((IBindingList)this).Find(prop, alias);
                if ( index < 0 ) 
                    return null;
            }
            return this[index];
        }

        public BRIXDomain FindByWindowsName(String wn)
        {
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXDomain));
            PropertyDescriptor             prop = props.Find("WindowsName", false);
            int                            index = ((IBindingList)this).Find(prop, wn);
            if ( index < 0 )
                return null;
            else
                return this[index];
        }

        public BRIXDomain FindByOID(Guid domainId)
        {
            PropertyDescriptorCollection   props = TypeDescriptor.GetProperties(typeof(BRIXDomain));
            PropertyDescriptor             prop = props.Find("OID", false);
            int                            index = ((IBindingList)this).Find(prop, domainId);
            if ( index < 0 )
                return null;
            else
                return this[index];
        }

        internal void AddInternal(BRIXDomain  item)
        {
            // No duplicate check or internal flag is used; InsertItem stores the item either way.
            this.Add(item);
        }

        internal void RemoveInternal(BRIXDomain item)
        {
            this.Remove(item);
        }

        protected override void InsertItem(int index, BRIXDomain item)
        {
            base.InsertItem(index, item);
            // The owner becomes a referer of the domain, so the domain's OnDelete calls the
            // owner's Unregister.
            if ( _owner != null && item != null )
                item.Register(_owner);
        }


        protected override void RemoveItem(int index)
        {
            // Deletion applies only to an owner-less list made with a manager. OnDelete runs while
            // the item is still in the list, before base.RemoveItem takes it out.
            if ( _owner == null && ( _securityAdmin != null  || _securityClientAdmin != null ) && this[index] != null )
                this[index].OnDelete();
            base.RemoveItem(index);
        }

        protected override bool SupportsSearchingCore 
        { 
            get { return true; } 
        }        

        protected override int FindCore(PropertyDescriptor property, object key)
        {
            // Scans in index order and returns the first index whose property value equals the
            // key.
            for ( int i = 0; i < this.Count; i++ )
            {
                if ( property.GetValue(this.Items[i]).Equals(key) )
                    return i;
            }            
            return -1;
        }
    }
}
