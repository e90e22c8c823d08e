/*
 * Represents a group belonging to one org unit, with flags for activity, administration and role
 * inheritance, and with lazily loaded users and services. Groups are built from a typed data row
 * with the local manager or from a web service element with the client manager, and both factories
 * require an org unit. Save and the Users and Services lookups go to whichever manager is
 * attached. Unregister keeps the loaded lists and the org unit link in step when a related object
 * is deleted, and UniqueName builds a path from the domain, org unit and group aliases.
 */
using System;
using System.Data.SqlClient;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Security.Interfaces;

namespace GALDALOR.BRIX.Security
{
    /// <Summary>
    /// BRIXGroup handles a group with its children users.
    /// </Summary>
    public class BRIXGroup : BRIXSecurityObject
    {
        string _responsible = String.Empty;
        bool   _administrator = false;
        bool   _inheritRoles = false;
        bool   _active = false;
        string _orgUnitAlias = String.Empty;
        BRIXOrgUnit _orgUnit = null;
        BRIXUserCollection _users = null;
        BRIXServiceCollection _services = null;

        internal BRIXGroup()
        {
        }

        internal virtual void UpdateClassAttributes(Internal.DSSecurity.CGroup groupRow)
        {
            // The alias comes from a SecurityBFInternal helper rather than a row column, and is
            // then upper-cased like the other aliases.
            this.Alias = SecurityBFInternal.GetGroupAlias(groupRow).ToUpper();
            this.Active = groupRow.mActive;
            this.Description = groupRow.mDescription;
            this.Name = groupRow.mName;
            this.Responsible = groupRow.mResponsible;
            this.InheritRoles = groupRow.mInheritRoles;
            this.Administrator = groupRow.mAdministrator;
            // A null timestamp column leaves TimeStamp unchanged.
            if ( ! groupRow.IsC_TSTAMPNull() )
                this.TimeStamp = groupRow.C_TSTAMP;
            this.OID = groupRow.C_OID;
            this.UID = groupRow.C_UID;
        }

        internal virtual void UpdateClassAttributes(BRIXSecurityWebService.group groupElement)
        {
            this.Alias = groupElement.alias.ToUpper();
            this.Active = groupElement.active;
            this.Description = groupElement.description;
            this.Name = groupElement.name;
            this.Responsible = groupElement.responsible;
            this.InheritRoles = groupElement.inheritRoles;
            this.Administrator = groupElement.administrator;
            // Empty timestamp text leaves TimeStamp unchanged; otherwise the base64 text is
            // decoded to the byte array.
            if ( ! String.IsNullOrEmpty(groupElement.timestamp) )
                this.TimeStamp = Convert.FromBase64String(groupElement.timestamp);
            // The Guid constructor throws if the oid text is not in a GUID format.
            this.OID = new Guid(groupElement.oid);
            this.UID = groupElement.uid;
        }

        internal static BRIXGroup CreateClass(BRIXSecurityManager adm, BRIXOrgUnit orgUnit, Internal.DSSecurity.CGroup groupRow)
        {
            // Both checks run before the group is built, so a factory never returns a group
            // without an org unit.
            if ( orgUnit == null )
                throw new ArgumentNullException("Parameter orgUnit is null.");
            if ( groupRow == null )
                throw new ArgumentNullException("Parameter groupRow is null.");

            BRIXGroup newClass = new BRIXGroup();
            newClass.UpdateClassAttributes(groupRow);
            // The org unit is set before the group is returned; UniqueName reads through it.
            newClass.OrgUnit  = orgUnit;
            newClass.SecurityAdmin = adm;
            return newClass;

        }

        internal static BRIXGroup CreateClass(BRIXSecurityManagerClient adm, BRIXOrgUnit orgUnit, BRIXSecurityWebService.group groupElement)
        {
            if ( orgUnit == null )
                throw new ArgumentNullException("Parameter orgUnit is null.");
            if ( groupElement == null )
                throw new ArgumentNullException("Parameter groupElement is null.");

            BRIXGroup newClass = new BRIXGroup();
            newClass.UpdateClassAttributes(groupElement);
            newClass.OrgUnit  = orgUnit;
            newClass.SecurityClientAdmin = adm;
            return newClass;
        }

        public override void Save()
        {
            this.SecurityManager.SaveGroup(this);
        }

        internal override void Reset()
        {
            return;
        }

        public BRIXServiceCollection Services 
        {
            get
            {
                // Cached after the first load. If no manager is attached it stays null and is
                // retried on the next access.
                if ( _services == null ) 
                {
                    if ( this.SecurityAdmin != null )
                        _services = this.SecurityAdmin.GetServices(this);
                    else if ( this.SecurityClientAdmin != null )
                        _services = this.SecurityClientAdmin.GetServices(this);
                }
                return _services;
            }
        }

        public BRIXOrgUnit  OrgUnit
        {
            set
            {
                _orgUnit = value;
            }
            get
            {
                return _orgUnit;
            }

        }

        internal override void Unregister(BRIXSecurityObject referer)
        {
            base.Unregister(referer);
            // Only already loaded lists are changed, which avoids a fetch. An org unit referer
            // instead clears the OrgUnit link, after which UniqueName has no org unit to read.
            if ( referer is BRIXUser && this.IsUsersLoaded() )
                this.Users.RemoveInternal((BRIXUser)referer);
            else if ( referer is BRIXService && this.IsServicesLoaded() )
                this.Services.RemoveInternal((BRIXService)referer);
            else if ( referer is BRIXOrgUnit )
                this.OrgUnit = null;
        }

        public override string UniqueName
        {
            get
            {
                // Needs OrgUnit and its Domain to be set. For domain alias D1, org unit alias OU1
                // and group alias G1, the result is D1\OU1\G1, with single backslashes because the
                // literal escapes them.
                return this.OrgUnit.Domain.Alias + "\\" + 
                       this.OrgUnit.Alias + "\\" + 
                       this.Alias;
            }
        }

        internal bool IsUsersLoaded() 
        { 
            return this._users != null;
        }

        internal bool IsServicesLoaded() 
        { 
            return this._services != null;
        }
    
        public BRIXUserCollection Users 
        {
            get
            {
                // Users load lazily like Services and stay cached once a manager returns them.
                if ( _users == null ) 
                {
                    if ( this.SecurityAdmin != null )
                        _users = this.SecurityAdmin.GetUsers(this);
                    else if ( this.SecurityClientAdmin != null )
                        _users = this.SecurityClientAdmin.GetUsers(this);
                }
                return _users;
            }
        }

        public bool Active
        {
            set
            {
                _active = value;
            }
            get
            {
                return _active;
            }

        }
        
        public string Responsible
        {
            set
            {
                _responsible = value;
            }
            get
            {
                return _responsible;
            }
        }

        public bool Administrator
        {
            set
            {
                _administrator = value;
            }
            get
            {
                return _administrator;
            }
        }

        public bool InheritRoles
        {
            set
            {
                _inheritRoles = value;
            }
            get
            {
                return _inheritRoles;
            }
        }
    }
}
