/*
 * Base class for the security entities. It holds their shared identity fields, the link to one of
 * two managers and a list of referers. Collections call Register to record an owner as a referer
 * of an item. OnDelete later walks that list, calls each referer's Unregister with this object and
 * then OnUnreferenced, and drops the list. Subclasses supply Save and Reset and override
 * Unregister to remove deleted objects from their loaded lists.
 */
using System;
using System.Text;
using System.Data;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// BRIXSecurityObject holds all generic attributes and methods for all
    /// other BRIXSecurity classes.
    /// </summary>
    public abstract class BRIXSecurityObject
    {
        private BRIXSecurityCollection _referers = null;
        private BRIXSecurityManager _securityAdmin = null;
        private BRIXSecurityManagerClient _securityClientAdmin = null;

        public abstract void Save();
        internal abstract void Reset();

        internal BRIXSecurityManager SecurityAdmin
        {
            set
            {
                _securityAdmin = value;
            }
            get
            {
                return _securityAdmin;
            }
        }

        internal BRIXSecurityManagerClient SecurityClientAdmin
        {
            set
            {
                _securityClientAdmin = value;
            }
            get
            {
                return _securityClientAdmin;
            }
        }

        /// <summary>
        /// Prefers the local manager and returns the client manager otherwise, or null when neither
        /// is set.
        /// </summary>
        internal BRIXSecurityManagerBase SecurityManager
        {
            get
            {
                if (_securityAdmin != null)
                    return _securityAdmin;
                else
                    return _securityClientAdmin;
            }
        }

        byte[] _timeStamp = null;
        Guid   _oid       = Guid.Empty;
        string _uid       = String.Empty;
        string _name      = String.Empty;
        string _description = String.Empty;
        string _alias = String.Empty;

        internal BRIXSecurityObject()
        {
            // The referer list is created here, so Register has a list to work with until OnDelete
            // drops it.
            _referers = new BRIXSecurityCollection();
        }

        internal void Register(BRIXSecurityObject referer)
        {
            // Duplicate referers are ignored, so each referer is notified at most once on delete.
            if ( ! _referers.Contains(referer) ) 
            {
                _referers.Add(referer);
            }
        }

        /// <summary>
        /// No-op by default; subclasses override it to remove the referer from their cached
        /// collections.
        /// </summary>
        internal virtual void Unregister(BRIXSecurityObject referer)
        {
        }

        internal virtual void OnUnreferenced(BRIXSecurityObject referencedObject)
        {
        }

        internal virtual void OnDelete()
        {
            if ( _referers != null ) 
            {
                // Each referer is told first, then the OnUnreferenced hook runs on this object for
                // that referer.
                foreach ( BRIXSecurityObject referer in _referers ) {
                    referer.Unregister(this);
                    OnUnreferenced(referer);
                }
                // Dropping the list makes a second OnDelete do nothing.
                _referers = null;
            }
        }

        public virtual Guid OID
        {
            set
            {
                _oid = value;
            }
            get
            {
                return _oid;
            }
        }

        public virtual String UID
        {
            set
            {
                _uid = value;
            }
            get
            {
                return _uid;
            }
        }
    
        public virtual byte[] TimeStamp
        {
            set
            {
                _timeStamp = value;
            }
            get
            {
                return _timeStamp;
            }
        }

        public virtual string Name
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }

        public virtual string Description
        {
            set
            {
                _description = value;
            }
            get
            {
                return _description;
            }
        }
    
        public virtual string Alias
        {
            set
            {
                // Stored as given; upper-casing happens in the subclasses' UpdateClassAttributes
                // methods.
                _alias = value;
            }
            get
            {
                return _alias;
            }
        }

        public virtual string UniqueName
        {
            get
            {
                return this.Alias;
            }
        }

        public override string ToString()
        {
            // base.ToString() gives the full type name. For example, a category with alias FOOD
            // yields GALDALOR.BRIX.Security.BRIXCategory[FOOD], and a group shows its alias path.
            return base.ToString() + "[" + this.UniqueName + "]";
        }
    
        protected void GetTimeStamp(IDataReader reader, int ordinal)
        {
            // Always a fixed 8-byte buffer. GetBytes copies up to 8 bytes from the start of the
            // column, and any bytes it does not fill stay zero.
            byte[] timestamp = new byte[8];
            reader.GetBytes(ordinal, 0, timestamp, 0, 8);
            this.TimeStamp = timestamp;
        }
    }
}
