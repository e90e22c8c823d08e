/*
 * Represents a domain with its Windows name and its org units. It can be filled from three
 * sources: a typed data row, a raw data reader, or a web service element. Each CreateClass rejects
 * null input, copies fields through the matching UpdateClassAttributes and attaches the local or
 * client manager, which then serves Save and the lazily loaded OrgUnits. Unregister drops a
 * deleted org unit from the loaded list.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Security.Interfaces;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// BRIXDomain is used to represent all information about a domain in
    /// the security system
    /// </summary>
    public class BRIXDomain : BRIXSecurityObject, IBRIXDomain
    {
        BRIXOrgUnitCollection _orgUnits = null;
        string               _windowsName = String.Empty;
        
        internal BRIXDomain()
        {
        }

        internal virtual void UpdateClassAttributes(Internal.DSSecurity.CDomain domainRow)
        {
            this.Alias = domainRow.mAlias.ToUpper();
            this.Description = domainRow.mDescription;
            this.Name = domainRow.mName;
            // WindowsName is copied as is, unlike Alias, which is upper-cased.
            this.WindowsName = domainRow.mWindowsName;
            if ( ! domainRow.IsC_TSTAMPNull() )
                this.TimeStamp = domainRow.C_TSTAMP;
            this.OID = domainRow.C_OID;
            this.UID = domainRow.C_UID;
        }

        internal virtual void UpdateClassAttributes(BRIXSecurityManager adm, IDataReader domainReader)
        { 
            // A SqlDataReader yields a SqlGuid directly. Any other reader must return column 0 as
            // a byte array, which becomes the Guid; any other type makes the cast throw.
            SqlDataReader reader = domainReader as SqlDataReader;
            if ( reader != null ) 
            {
                this.OID = reader.GetSqlGuid(0).Value;
            }
            else
            {
                object o = domainReader.GetValue(0);
                this.OID = new Guid((byte[])o);
            }
            // The reader's column order is fixed: 0 OID, 1 UID, 2 timestamp, 3 name, 4 alias, 5
            // description, 6 Windows name.
            this.UID = domainReader.GetString(1);
            // Reads exactly 8 bytes of column 2 through the base helper.
            this.GetTimeStamp(domainReader, 2);
            this.Name = domainReader.GetString(3);
            this.Alias = domainReader.GetString(4).ToUpper();
            this.Description = domainReader.GetString(5);
            this.WindowsName = domainReader.GetString(6);
        }

        internal virtual void UpdateClassAttributes(BRIXSecurityWebService.domain domainElement)
        {
            this.Alias = domainElement.alias.ToUpper();
            this.Description = domainElement.description;
            this.Name = domainElement.name;
            this.WindowsName = domainElement.windowsName;
            // Base64 text is decoded to bytes; null or empty text leaves TimeStamp unchanged.
            if ( ! String.IsNullOrEmpty(domainElement.timestamp) )
                this.TimeStamp = Convert.FromBase64String(domainElement.timestamp);
            this.OID = new Guid(domainElement.oid);
            this.UID = domainElement.uid;
        }

        internal static BRIXDomain CreateClass(BRIXSecurityManager adm, Internal.DSSecurity.CDomain domainRow)
        {
            // Fails before any object is built, so a null row never yields a half-filled domain.
            if ( domainRow == null )
                throw new ArgumentNullException("Parameter domainRow is null.");

            BRIXDomain newClass = new BRIXDomain();
            newClass.UpdateClassAttributes(domainRow);
            // The manager is attached after the fields are copied.
            newClass.SecurityAdmin = adm;
            return newClass;
        }

        internal static BRIXDomain CreateClass(BRIXSecurityManager adm, IDataReader domainReader)
        {
            if ( domainReader == null )
                throw new ArgumentNullException("Parameter domainReader is null.");

            BRIXDomain newClass = new BRIXDomain();
            newClass.UpdateClassAttributes(adm, domainReader);
            newClass.SecurityAdmin = adm;
            return newClass;
        }

        internal static BRIXDomain CreateClass(BRIXSecurityManagerClient adm, BRIXSecurityWebService.domain domainElement)
        {
            if ( domainElement == null )
				throw new ArgumentNullException("Parameter domainElement is null.");
			
            BRIXDomain newClass = new BRIXDomain();
            newClass.UpdateClassAttributes(domainElement);
            newClass.SecurityClientAdmin = adm;
            return newClass;
        }

        public override void Save()
        {
            this.SecurityManager.SaveDomain(this);
        }

        internal override void Reset()
        {
            return;
        }
    
        internal override void Unregister(BRIXSecurityObject referer)
        {
            base.Unregister(referer);
            // Only an already loaded list is touched, so a deleted org unit does not trigger a
            // fetch.
            if ( referer is BRIXOrgUnit && IsOrgUnitsLoaded() )
                this.OrgUnits.RemoveInternal((BRIXOrgUnit)referer);
        }

        internal bool IsOrgUnitsLoaded() 
        { 
            return this._orgUnits != null;
        }
    
        public BRIXOrgUnitCollection OrgUnits 
        {
            get
            {
                // Loaded once and cached. It stays null, and is retried on the next access, when
                // no manager is attached.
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

        public String WindowsName
        {
            set
            {
                _windowsName = value;
            }
            get
            {
                return _windowsName;
            }
        }
    }
}
