/*
 * Copies every row of the five Explorer tables from the source profile's dataset into targetDs,
 * not only the rows tied to that profile. A shared translation table maps each source key to its
 * copy's key. Both datasets are validated, and the copy of the given profile is returned by its
 * translated key.
 */
using System;
using System.Data;
using System.Collections;
using GALDALOR.BRIX.Basis;



namespace GALDALOR.BRIX.Explorer 
{
    // DataSetTableGen: Class CopyDSF
    public static class CopyDSF
    {
        // CopyProfile
        public static ExplorerDataSet.CProfile CopyProfile(
            ExplorerDataSet.CProfile sourceProfile, ExplorerDataSet targetDs, string userId)
        {
            ExplorerDataSet sourceDs = (ExplorerDataSet)sourceProfile.Table.DataSet;
            ExplorerDSF.Validate( sourceDs);

            Hashtable translationTable = new Hashtable();
            DSFUtility.CopyTableRows( sourceDs.CProfileTable, targetDs.CProfileTable, "C_OID", userId, translationTable);
            DSFUtility.CopyTableRows( sourceDs.CPropertyTable, targetDs.CPropertyTable, "C_OID", userId, translationTable);
            DSFUtility.CopyTableRows( sourceDs.CProfileToolTable, targetDs.CProfileToolTable, "C_OID", userId, translationTable);
            DSFUtility.CopyTableRows( sourceDs.CResourceToolTable, targetDs.CResourceToolTable, "C_OID", userId, translationTable);
            // The relation table is copied last with an empty key column name.
            DSFUtility.CopyTableRows( sourceDs.RProfileTool_childTable, targetDs.RProfileTool_childTable, "", userId, translationTable);

            ExplorerDSF.Validate( targetDs);

            // The profile's copy must exist in the translation table, because the returned row is
            // looked up by the key mapped there.
            BxAssert.Assert( translationTable.ContainsKey( sourceProfile.C_OID), "A copy of the root activity shall exist.");
            Guid targetProfileId = (Guid)translationTable[sourceProfile.C_OID];
            return targetDs.CProfileTable.FindByC_OID( targetProfileId);
        }
    }
}
