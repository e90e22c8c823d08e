/*
 * Builds, validates and copies data access filter rows in the typed security data set. Create
 * fills a new row with a fresh id inside one BeginEdit/EndEdit pair, runs Validate, and only then
 * adds the row to its table. UpdateAttributes copies the editable fields from one existing row to
 * another and runs the same Validate afterwards, so both paths apply the same rules on id, alias
 * and domain.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    /// <summary>
    /// Static helpers for data access filter rows, each belonging to one data domain.
    /// </summary>
    internal static class DataAccessFilterDSF
    {
        /// <summary>
        /// Requires every filter row to have a non-empty C_OID, a non-empty alias and a non-empty
        /// domain id; name, function bodies, filter type and C_UID are not checked.
        /// </summary>
        internal static void Validate(Data.CDataAccessFilter dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0, "Alias must be set");
            BSAssert.Assert(dr.rDomain != Guid.Empty, "Domain ID is empty");
        }

        internal static Data.CDataAccessFilter Create(Data ds, Guid domainId, string userId, string name, string description, string alias,
            string sqlFunctionName, string functionName, string sqlFunctionBody, string functionBody, FilterTypeEnum filterType, bool active)
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.CDataAccessFilter dr = ds.CDataAccessFilterTable.NewCDataAccessFilter();
            dr.BeginEdit();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            dr.rDomain = domainId;
            dr.mName = name;
            dr.mDescription = description;
            dr.mAlias = alias;
            dr.mSqlFunctionName = sqlFunctionName;
            dr.mFunctionName = functionName;
            dr.mSqlFunctionBody = sqlFunctionBody;
            dr.mFunctionBody = functionBody;
            // The enum is stored as its integer value, so readers of mFilterType get an int that
            // must be cast back to FilterTypeEnum.
            dr.mFilterType = (int)filterType;
            dr.mActive = active;
            dr.EndEdit();
            // Validation runs on the finished row before AddCDataAccessFilter, so the assertions
            // see every field already set.
            Validate(dr);
            ds.CDataAccessFilterTable.AddCDataAccessFilter(dr);
            return dr;
        }

        /// <summary>
        /// Copies every attribute but the id and the owning domain.
        /// </summary>
        internal static void UpdateAttributes(Data.CDataAccessFilter toFilter, Data.CDataAccessFilter fromFilter)
        {
            // C_OID, C_UID and rDomain are left untouched, so the target keeps its identity and
            // domain; fromFilter is only read.
            toFilter.BeginEdit();
            toFilter.mName = fromFilter.mName;
            toFilter.mDescription = fromFilter.mDescription;
            toFilter.mAlias = fromFilter.mAlias;
            toFilter.mSqlFunctionName = fromFilter.mSqlFunctionName;
            toFilter.mFunctionName = fromFilter.mFunctionName;
            toFilter.mSqlFunctionBody = fromFilter.mSqlFunctionBody;
            toFilter.mFunctionBody = fromFilter.mFunctionBody;
            toFilter.mFilterType = fromFilter.mFilterType;
            toFilter.mActive = fromFilter.mActive;
            toFilter.EndEdit();
            Validate(toFilter);
        }
    }
}
