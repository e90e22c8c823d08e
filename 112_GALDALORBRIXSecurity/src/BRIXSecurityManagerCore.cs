using System;
using System.Collections.Specialized;
using System.Security.Principal;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// The hooks BRIXSecurityManager calls around each create, update, delete, assign and remove.
    /// The manager creates it by the type named in its managerCoreCLRType setting; this default
    /// core lets every operation through and adds nothing. A deriving core may refuse an
    /// operation by returning false or throwing an ApplicationException.
    /// </summary>
    public class BRIXSecurityManagerCore
    {
        private IPrincipal _principal;
        private NameValueCollection _config;

        public BRIXSecurityManagerCore(IPrincipal principal) : this(principal, null)
        {
        }

        public BRIXSecurityManagerCore(IPrincipal principal, NameValueCollection config)
        {
            _principal = principal;
            _config = config;
        }

        protected IPrincipal Principal { get { return _principal; } }

        protected NameValueCollection Config { get { return _config; } }

        public Guid Ticket { get; set; }

        public virtual bool OnCreatingDomain(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }
        public virtual bool OnCreatingOrgUnit(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }
        public virtual bool OnCreatingUser(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }
        public virtual bool OnCreatingGroup(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }
        public virtual bool OnCreatingRole(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }
        public virtual bool OnCreatingService(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }
        public virtual bool OnCreatingCategory(BRIXSecurityManager manager, BRIXSecurityEventArgs e) { return true; }

        public virtual void OnCreated(object created) { }
        public virtual bool OnUpdating(object updating) { return true; }
        public virtual void OnUpdated(object updated) { }
        public virtual bool OnDeleting(object deleting) { return true; }
        public virtual void OnDeleted(object deleted) { }
        public virtual bool OnAssigning(object target, object assigned) { return true; }
        public virtual void OnAssigned(object target, object assigned) { }
        public virtual bool OnRemoving(object target, object removed) { return true; }
        public virtual void OnRemoved(object target, object removed) { }
    }
}
