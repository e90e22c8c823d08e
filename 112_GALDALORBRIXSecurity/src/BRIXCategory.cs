/*
 * Represents a category that groups org units and services. It is built either from a local data
 * row with a BRIXSecurityManager or from a web service element with a BRIXSecurityManagerClient.
 * The CreateClass factories copy the fields and attach one manager, which later serves Save and
 * the lazy OrgUnits and Services lookups. Unregister keeps the loaded lists in step when a related
 * object, whose referers include this category, is deleted.
 */
using System;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// BRIXCategory handles individual categories in the security system. A
    /// category is used mainly to group objects that are functionally
    /// associated. For example if three organizational units deals with 
    /// food you can group them together by the food category. Categories
    /// are distincted by an alias.
    /// </summary>
    public class BRIXCategory : BRIXSecurityObject
    {
        BRIXOrgUnitCollection _orgUnits = null;
        BRIXServiceCollection _services = null;

        internal BRIXCategory()
        {
        }

        internal virtual void UpdateClassAttributes(Internal.DSSecurity.COrgUnitCategory categoryRow)
        {
            // Aliases are stored upper-case. Collection lookups by alias compare exactly, so
            // callers must search with the upper-cased form.
            this.Alias = categoryRow.mAlias.ToUpper();
            this.Description = categoryRow.mDescription;
            this.Name = categoryRow.mName;
            // A null timestamp column leaves TimeStamp unchanged, which is null on a fresh object.
            if ( ! categoryRow.IsC_TSTAMPNull() )
                this.TimeStamp = categoryRow.C_TSTAMP;
            this.OID = categoryRow.C_OID;
            this.UID = categoryRow.C_UID;
        }

        internal virtual void UpdateClassAttributes(BRIXSecurityWebService.category categoryElement)
        {
            // The web element carries the timestamp as base64 text and the OID as a GUID string.
            // An empty timestamp leaves TimeStamp as it was, and malformed OID text makes the Guid
            // constructor throw.
            this.Alias = categoryElement.alias.ToUpper();
            this.Description = categoryElement.description;
            this.Name = categoryElement.name;
            if ( ! String.IsNullOrEmpty(categoryElement.timestamp) )
                this.TimeStamp = Convert.FromBase64String(categoryElement.timestamp);
            this.OID = new Guid(categoryElement.oid);
            this.UID = categoryElement.uid;
        }

        internal static BRIXCategory CreateClass(BRIXSecurityManager adm, Internal.DSSecurity.COrgUnitCategory categoryRow)
        {
            // Only one of the two managers is set here. SecurityManager on the base class picks
            // whichever one is not null.
            BRIXCategory newClass = new BRIXCategory();
            newClass.UpdateClassAttributes(categoryRow);
            newClass.SecurityAdmin = adm;
            return newClass;
        }

        internal static BRIXCategory CreateClass(BRIXSecurityManagerClient adm, BRIXSecurityWebService.category categoryElement)
        {
            BRIXCategory newClass = new BRIXCategory();
            newClass.UpdateClassAttributes(categoryElement);
            newClass.SecurityClientAdmin = adm;
            return newClass;
        }

        public override void Save()
        {
            // Persistence goes through whichever manager created this object.
            this.SecurityManager.SaveCategory(this);
        }

        internal override void Reset()
        {
            return;
        }

        internal override void Unregister(BRIXSecurityObject referer)
        {
            base.Unregister(referer);
            // Only lists that are already loaded are updated. Reading OrgUnits or Services here
            // would fetch a fresh list from the manager just to remove one entry.
            if (referer is BRIXOrgUnit && this.IsOrgUnitsLoaded() )
                this.OrgUnits.RemoveInternal((BRIXOrgUnit)referer);
            else if ( referer is BRIXService && this.IsServicesLoaded() )
                this.Services.RemoveInternal((BRIXService)referer);
        }
    
        internal bool IsServicesLoaded() 
        { 
            return this._services != null; 
        }

        internal bool IsOrgUnitsLoaded() 
        { 
            return this._orgUnits != null;
        }
    
        public BRIXServiceCollection Services 
        {
            get
            {
                // The list is loaded on first access and then cached. It stays null if no manager
                // is attached, so the next access tries again.
                if ( _services == null ) 
                {
                    if ( this.SecurityAdmin != null )
                        _services = this.SecurityAdmin.GetServices(this);
                    if ( this.SecurityClientAdmin != null )
                        _services = this.SecurityClientAdmin.GetServices(this);
                }
                return _services;
            }
        }

        public BRIXOrgUnitCollection OrgUnits 
        {
            get
            {
                // The list is loaded lazily like Services. The local manager is checked first, and
                // the client manager only if there is no local one.
                if ( _orgUnits == null )
                {
                    if ( this.SecurityAdmin != null )
                        this._orgUnits = this.SecurityAdmin.GetOrgUnits(this);
                    else if ( this.SecurityClientAdmin != null )
                        _orgUnits = this.SecurityClientAdmin.GetOrgUnits(this);
                }
                return _orgUnits;
            }
        }
    }
}
