/*
 * Creates, updates, validates and deletes org unit rows. An org unit belongs to a domain through
 * rInDomain and carries a copy of the domain alias, an external source and id, location fields, an
 * active flag and a visibility value. New and the two-argument Create are internal. New assigns a
 * fresh C_OID, the user id and a creation time; Create fills a missing C_OID, validates the row
 * and adds it to COrgUnitTable. Delete refuses, through CanDelete, an org unit that still has
 * groups or users.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

           
namespace GALDALOR.BRIX.Security.Internal
{
    internal static class OrgUnitDSF
    {
        /// <summary>
        /// Only the id and the alias are required; rInDomain is not checked here.
        /// </summary>
        internal static void Validate(Data.COrgUnit dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0,
                            "Alias must be set");
        }

        internal static Data.COrgUnit Create(
            Data ds,
            Guid domainId,
            string domainAlias,
            string userId,
            string name,
            string description,
            string alias,
            string externalSource,
            string externalId,
            DateTime created,
            bool active,
            string country,
            string region,
            string station,
            string domain,
            VisibilityEnum visibility
            )
        {
            Data.COrgUnit cOrgUnit = New(ds, userId);
            cOrgUnit.BeginEdit();
            cOrgUnit.rInDomain = domainId;
            cOrgUnit.mName = name;
            cOrgUnit.mDescription = description;
            cOrgUnit.mDomainAlias = domainAlias;
            cOrgUnit.mAlias = alias;
            cOrgUnit.mExternalSource = externalSource;
            cOrgUnit.mExternalId = externalId;
            // The caller's created value replaces the DateTime.Now stamp that New set.
            cOrgUnit.mCreated = created;
            cOrgUnit.mActive = active;
            cOrgUnit.mCountry = country;
            cOrgUnit.mRegion = region;
            cOrgUnit.mStation = station;
            cOrgUnit.mDomain = domain;
            // The enum is stored as its underlying integer value.
            cOrgUnit.mVisibility = (int)visibility;
            cOrgUnit.EndEdit();
            Create(ds, cOrgUnit);
            return cOrgUnit;
        }

        /// <summary>
        /// Copies the descriptive, external, location and active fields, including mCreated. The
        /// target's rInDomain, mDomainAlias and mVisibility stay as they were.
        /// </summary>
        internal static void UpdateAttributes(Data.COrgUnit toOrgUnit, Data.COrgUnit fromOrgUnit)
        {

            toOrgUnit.BeginEdit();
            toOrgUnit.mName = fromOrgUnit.mName;
            toOrgUnit.mDescription = fromOrgUnit.mDescription;
            toOrgUnit.mAlias = fromOrgUnit.mAlias;
            toOrgUnit.mExternalSource = fromOrgUnit.mExternalSource;
            toOrgUnit.mExternalId = fromOrgUnit.mExternalId;
            toOrgUnit.mCreated = fromOrgUnit.mCreated;
            toOrgUnit.mActive = fromOrgUnit.mActive;
            toOrgUnit.mCountry = fromOrgUnit.mCountry;
            toOrgUnit.mRegion = fromOrgUnit.mRegion;
            toOrgUnit.mStation = fromOrgUnit.mStation;
            toOrgUnit.mDomain = fromOrgUnit.mDomain;
            toOrgUnit.EndEdit();
            Validate(toOrgUnit);
        }

        internal static void Delete(Data ds, Guid orgUnitId)
        {
            string message;
            if (!CanDelete(ds, orgUnitId, out message))
                throw new InvalidOperationException(message);

            Data.COrgUnit cOrgUnit
                = ds.COrgUnitTable.FindByC_OID(orgUnitId);
            cOrgUnit.Delete();
        }

        /// <summary>
        /// Groups are checked before users, so an org unit with both reports the groups message.
        /// </summary>
        internal static bool CanDelete(Data ds, Guid orgUnitId,
                                       out string message)
        {
            message = "";
            Data.COrgUnit cOrgUnit = ds.COrgUnitTable.FindByC_OID(orgUnitId);
            if (cOrgUnit.rCHasGroupSet().Length > 0)
            {
                message = "An OrgUnit that has groups cannot be deleted";
                return false;
            }
            if (cOrgUnit.rCHasUserSet().Length > 0)
            {
                message = "An OrgUnit that has users cannot be deleted";
                return false;
            }
            return true;
        }

        internal static Data.COrgUnit Create(Data ds, Data.COrgUnit dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            Validate(dr);
            ds.COrgUnitTable.AddCOrgUnit(dr);
            return dr;
        }

        internal static Data.COrgUnit New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.COrgUnit dr = ds.COrgUnitTable.NewCOrgUnit();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            // Default creation time in local time. The public Create overwrites it with its own
            // argument, so this value remains only on rows that other callers of New fill.
            dr.mCreated = DateTime.Now;
            return dr;
        }
    }
}
