/*
 * Upgrades a ship's compartment-and-loads data set in place to the newest layout this code knows.
 * MigrateToCurrentVersion reads the stored fingerprint version and copies the data file to a
 * per-version backup. It then runs, in a fixed order, every step from that version onward, so each
 * step works on what the earlier ones wrote. The steps rewrite compartment attributes, rebuild
 * loading conditions and their compartment loads from older layouts, or reset hatch cover
 * stanchions, and most also read ship data such as breadth, rule category and class notations. The
 * 0.0 load step dispatches by rule category to builders that share the copy helpers and geometry
 * getters near the end.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Has no fields; all state lives in the CsisShip passed to each step and in its data sets. The
    /// only coupling between steps is what one of them writes there and a later one reads back.
    /// </summary>
    internal class MigrateCompAndLoadsDSF
    {
        /// <summary>
        /// Returns without change when the ship, its CompAndLoads or the data set is null. It also
        /// does nothing when the fingerprint version matches no case, for example "11.0", or
        /// "1.0.0" instead of "1.0", because the version string is compared exactly. For a listed
        /// version it first makes a backup named after ship.VesselID's data file, then applies the
        /// remaining steps.
        /// </summary>
        internal static void MigrateToCurrentVersion(CsisShip ship)
        {
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            // Each case starts at the step that upgrades its own version and runs on to the final
            // step. Order inside a case matters: UpdateCompartments03to04 sets mCSRCompartmentType
            // on each compartment's attribute row before 04to05, 07to08 and 10to11 classify
            // compartments by CSR type.
            switch (ds.Fingerprint.Version)
            {
                case "0.0":
                    // The backup is taken before any step writes and is named after the version
                    // being migrated from; for "0.0" the copy is CsisCompAndLoads.DefaultFileName
                    // with ".0.0.bkp" appended.
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments00to01(ship);
                    UpdateCompartments01to02(ship);
                    UpdateCompartments02to03(ship);
                    UpdateCompartments03to04(ship);
                    UpdateCompartments04to05(ship);
                    // The load steps follow the compartment steps, so the loading conditions built
                    // by UpdateLoads00to01 read compartment attribute rows, such as
                    // mCSRCompartmentType and mCategory, as the compartment steps above left them.
                    UpdateLoads00to01(ship);
                    UpdateLoads01to02(ship);
                    UpdateLoads03to04(ship);

                    UpdateLoads05to06(ship);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    // UpdateCompartments08to09 resets all three wash bulkhead strings to "none" on
                    // every compartment with a geometry row. The rewrite in 09to10 skips "none",
                    // so in this chain it changes nothing; it acts only on values stored by files
                    // that start at version 9.0.
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "1.0":
                    // Same chain as "0.0" without the two 00to01 steps.
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments01to02(ship);
                    UpdateCompartments02to03(ship);
                    UpdateCompartments03to04(ship);
                    UpdateCompartments04to05(ship);
                    UpdateLoads01to02(ship);
                    UpdateLoads03to04(ship);

                    UpdateLoads05to06(ship);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "2.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments02to03(ship);

                    UpdateCompartments03to04(ship);
                    UpdateCompartments04to05(ship);
                    UpdateLoads03to04(ship);

                    UpdateLoads05to06(ship);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "3.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments03to04(ship);

                    UpdateCompartments04to05(ship);
                    UpdateLoads03to04(ship);

                    UpdateLoads05to06(ship);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "4.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments04to05(ship);
                    UpdateLoads05to06(ship);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "5.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateLoads05to06(ship);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "6.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateHatchCovers06to07(ship);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "7.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments07to08(ship);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "8.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments08to09(ship);
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                case "9.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    // Starting from 9.0, the wash bulkhead strings keep their stored contents, so
                    // here UpdateCompartments09to10 actually reformats them.
                    UpdateCompartments09to10(ship);
                    UpdateCompartments10to11(ship);
                    break;
                // Version 10.0 needs only the final step, which itself changes nothing unless the
                // ship data reports the MELVENIX RV5 rule set.
                case "10.0":
                    CopyBackup(ship.VesselID, ship.CompAndLoads.DataSet.Fingerprint.Version);
                    UpdateCompartments10to11(ship);
                    break;
            }
        }

        /// <summary>
        /// Copies the current data file in the vessel's directory to a sibling named after it plus
        /// the version and ".bkp". Does nothing when the data file does not exist.
        /// </summary>
        private static void CopyBackup(string vesselId, string ver)
        {
            string orgPathFile = Path.Combine(HullPath.CsisDir(vesselId), CsisCompAndLoads.DefaultFileName);
            System.IO.FileInfo fi = new System.IO.FileInfo(orgPathFile);

            if (fi.Exists)
            {
                // With ver "4.0" the target becomes the original path plus ".4.0.bkp".
                orgPathFile += "." + ver + ".bkp";
                // Any exception from the existence check or the copy is caught and dropped, so a
                // failed copy does not stop the migration that follows.
                try
                {
                    // An existing backup for this version is kept as it is, so migrating the same
                    // version again does not replace the first copy.
                    if (!System.IO.File.Exists(orgPathFile))
                        fi.CopyTo(orgPathFile);
                }
                catch
                {
                }
            }
        }

        //
        // load functions from CsisCompAndLoads version 0.0.0.0 (1.0.0)

        //
        // this function generates an ArrayList containing all loading conditions with the name 'All'
        // from the CsisCompAndLoads dataset version 0.0.0.0 (pre "1.0.0")
        // the function returns the number of loading conditions added
        private static int GetLoadingConditionsVersion00(CompAndLoadsDS ds, ArrayList loadingConditions)
        {
            // sanity chekcs
            if (loadingConditions == null)
            {
                return 0;
            }

            // Appends matching rows to the caller's list and returns the list's total count. That
            // count equals the number added only when the list starts empty, as it does in
            // UpdateLoads00to01. A row matches when its mId is not null and contains "<All>"
            // anywhere, for example "LC1 <All>"; the test is case-sensitive.
            foreach (CompAndLoadsDS.CLoadCondition lcTmp in ds.CLoadConditionTable)
            {
                // sort out bad DataRows
                if (lcTmp.RowState == DataRowState.Deleted || lcTmp.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // sort out loading conditions without a name or with a name that is not 'All'
                if (lcTmp.IsmIdNull() || !lcTmp.mId.Contains("<All>"))
                {
                    continue;
                }
                loadingConditions.Add(lcTmp);
            }
            return loadingConditions.Count;
        }

        /// <summary>
        /// Variant for data older than 0.0. It collects live rows whose mId is exactly "Full Load"
        /// or "Ballst" and whose mType is 6, and returns the caller's list count. Rows with a null
        /// mId or mType are skipped.
        /// </summary>
        private static int GetLoadingConditionsBeforeVersion00(CompAndLoadsDS ds, ArrayList loadingConditions)
        {
            // sanity chekcs
            if (loadingConditions == null)
            {
                return 0;
            }

            foreach (CompAndLoadsDS.CLoadCondition lcTmp in ds.CLoadConditionTable)
            {
                // sort out bad DataRows
                if (lcTmp.RowState == DataRowState.Deleted || lcTmp.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // sort out loading conditions without a name or type
                if (lcTmp.IsmIdNull() || lcTmp.IsmTypeNull())
                {
                    continue;
                }
                string name = lcTmp.mId;
                // An exact, case-sensitive comparison: "Full load" or "Ballast" would not match.
                if (name != "Full Load" && name != "Ballst")
                {
                    continue;
                }
                if (lcTmp.mType != 6)
                {
                    continue;
                }

                loadingConditions.Add(lcTmp);
            }
            return loadingConditions.Count;
        }

        //
        // this function returns the compartment load 'SectScaLC' from a CompAndLoads dataset version 0.0.0.0 (1.0.0)
        private static CompAndLoadsDS.CLoadCondition GetCompartmentLoadsLoadingConditionBefore00(CompAndLoadsDS ds)
        {
            // sanity checks
            if (ds == null)
            {
                return null;
            }

            // Returns the first live row whose mName (not mId) is "SectScaLC". The found flag ends
            // the loop at that row, so later duplicates are ignored. Returns null when no row
            // matches or the table is empty.
            bool found = false;
            CompAndLoadsDS.CLoadCondition compartmentLoadLC = null;
            for (int i = 0; i < ds.CLoadConditionTable.Count && !found; i++)
            {
                CompAndLoadsDS.CLoadCondition lc = ds.CLoadConditionTable[i];

                // sort out bad DataRows
                if (lc.RowState == DataRowState.Deleted || lc.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (lc.IsmNameNull() || lc.mName != "SectScaLC")
                {
                    continue;
                }
                found = true;
                compartmentLoadLC = lc;
            }
            return compartmentLoadLC;
        }

        //
        // this function returns the compartment load 'CompLoad' from a CompAndLoads dataset version 0.0.0.0 (1.0.0)
        private static CompAndLoadsDS.CLoadCondition GetCompartmentLoadsLoadingCondition00(CompAndLoadsDS ds)
        {
            // sanity checks
            if (ds == null)
            {
                return null;
            }

            // it gets the first compartment load with type compartment loading
            bool found = false;
            // Picks the first live row flagged as compartment-load input whose analysis type is 0;
            // rows with either field null are skipped. A null result, together with no "<All>"
            // conditions, sends UpdateLoads00to01 down its pre-0.0 path.
            CompAndLoadsDS.CLoadCondition compartmentLoadLC = null;
            for (int i = 0; i < ds.CLoadConditionTable.Count && !found; i++)
            {
                CompAndLoadsDS.CLoadCondition lc = ds.CLoadConditionTable[i];

                // sort out bad DataRows
                if (lc.RowState == DataRowState.Deleted || lc.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (lc.IsmIsCompLoadInputNull() || lc.IsmAnalysisTypeNull())
                {
                    continue;
                }

                if (!lc.mIsCompLoadInput)
                {
                    continue;
                }

                if (lc.IsmAnalysisTypeNull() || lc.mAnalysisType != 0)
                {
                    continue;
                }

                found = true;
                compartmentLoadLC = lc;
            }
            return compartmentLoadLC;
        }

        //
        // update CSISShip compartment attributes from versions 0.0.0.0  (pre CSIS 1.0.0)
        // to compartment attributes version "1.0.0"
        private static void UpdateCompartments00to01(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // Visits each live compartment. The flag is set on every one of them, not only on
            // those with geometry rows, and only the first geometry child row is read.
            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
            {
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // make sure all user data are marked with mDataFromUser
                c.mDataFromUser = true;

                // if the reduced volume exist in the old data set, put it in the new parameter
                CompAndLoadsDS.CCompGeometryAttr[] compGeomAttrRows = c.GetCCompGeometryAttrRows();
                // When mReducedVolume is null nothing is written, so mLowerStoolVolume keeps
                // whatever value the row already had.
                if (compGeomAttrRows != null && compGeomAttrRows.Length > 0)
                {
                    CompAndLoadsDS.CCompGeometryAttr compGeomAttrRow = compGeomAttrRows[0];
                    if (compGeomAttrRow != null)
                    {
                        if (!compGeomAttrRow.IsmReducedVolumeNull())
                        {
                            compGeomAttrRow.mLowerStoolVolume = compGeomAttrRow.mReducedVolume;
                        }
                    }
                }
            }
        }

        //
        // update CSISShip compartment attributes from versions "1.0.0"
        // to compartment attributes version "2.0.0"
        private static void UpdateCompartments01to02(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
            {
                // sort out bad DataRows
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                {
                    continue;
                }
                // Needs both a location row and a bounding box row; a compartment missing either
                // is left alone. Only the first row of each is used.
                CompAndLoadsDS.CMOLocation[] moLocationRows = c.GetCMOLocationRows();
                CompAndLoadsDS.CBoundingBox[] bBoxRows = c.GetCBoundingBoxRows();
                if (moLocationRows == null || moLocationRows.Length <= 0 || bBoxRows == null || bBoxRows.Length <= 0)
                {
                    continue;
                }
                CompAndLoadsDS.CMOLocation moLocationRow = moLocationRows[0];
                CompAndLoadsDS.CBoundingBox bBoxRow = bBoxRows[0];
                if (moLocationRow == null || bBoxRow == null)
                {
                    continue;
                }
                // update compartment aft and fwd ends
                if (!moLocationRow.IsmFrameNoAftEndNull() && !bBoxRow.IsmBBoxMinXNull())
                {
                    // Converts the bounding box minimum X back to a frame number string through
                    // the ship's frame table. A whole-frame result such as "45.000" is shortened
                    // to "45", while "45.500" stays as is. The value is written only when the
                    // compartment already had an aft frame number and the new string differs.
                    string frameNoAftEnd = csisFrameTableDSF.MMToFrameNo(ship.FrameTable.CFrametable,
                            ship.FrameTable.CFrametable.GetCFrameSectionRows(), bBoxRow.mBBoxMinX);
                    if (frameNoAftEnd.EndsWith(".000"))
                    {
                        frameNoAftEnd = frameNoAftEnd.Replace(".000", "");
                    }
                    if (moLocationRow.mFrameNoAftEnd != frameNoAftEnd)
                    {
                        moLocationRow.mFrameNoAftEnd = frameNoAftEnd;
                    }
                }
                // Same conversion for the forward end, taken from the bounding box maximum X.
                if (!moLocationRow.IsmFrameNoFwdEndNull() && !bBoxRow.IsmBBoxMaxXNull())
                {
                    string frameNoFwdEnd = csisFrameTableDSF.MMToFrameNo(ship.FrameTable.CFrametable,
                            ship.FrameTable.CFrametable.GetCFrameSectionRows(), bBoxRow.mBBoxMaxX);
                    if (frameNoFwdEnd.EndsWith(".000"))
                    {
                        frameNoFwdEnd = frameNoFwdEnd.Replace(".000", "");
                    }
                    if (moLocationRow.mFrameNoFwdEnd != frameNoFwdEnd)
                    {
                        moLocationRow.mFrameNoFwdEnd = frameNoFwdEnd;
                    }
                }
            }
        }

        //
        // update CSISShip compartment attributes from versions "2.0.0"
        // to compartment attributes version "3.0.0"
        private static void UpdateCompartments02to03(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            foreach (CompAndLoadsDS.CPanelRow p in ds.CPanel)
            {
                // sort out bad datarows
                if (p.RowState == DataRowState.Deleted || p.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // Every apostrophe in a live panel's script id becomes an underscore, so
                // "Deck'A'1" becomes "Deck_A_1". The assignment happens only when something was
                // replaced, so untouched panels are not rewritten.
                string strTmp = p.m_ScriptId;
                strTmp = strTmp.Replace("'", "_");
                // Change the value only if something has changed
                if (p.m_ScriptId != strTmp)
                {
                    p.m_ScriptId = strTmp;
                }
            }
        }


        //
        // update CSISShip compartment attributes from versions "3.0.0"
        // to compartment attributes version "4.0.0"
        private static void UpdateCompartments03to04(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // Comparing with <= treats every rule category at or below RendaFen as MELVENIX.
            bool isMelvenix = csisShipDataDSF.GetRuleCategory(ship.ShipData.DataSet) <= RuleCategory.RendaFen;

            // The container notation decides how weather deck areas are typed below; a null
            // notation counts as false.
            bool containership = false;
            if (!ship.ShipData.CVesselClassNotationsAttr.IsmContainerNull())
            {
                containership = ship.ShipData.CVesselClassNotationsAttr.mContainer;
            }

            // Collects the hold numbers of compartments classified as hold areas in the 3D loop,
            // each number once. After the loop they are merged into the ship's water ballast hold
            // list, for MELVENIX ships only.
            List<int> holdNoWithWbhAtSea = new List<int>();

            // init the MELVENIX specific compartment type for the 2D compartments
            foreach (CompAndLoadsDS.CComp2DRow c2d in ds.CComp2D)
            {
                // sort out bad DataRows
                if (c2d.RowState == DataRowState.Deleted || c2d.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // Non-MELVENIX rule sets leave 2D compartments untouched. For MELVENIX, the stored
                // category (0 when null) is mapped to a CSR compartment type, and weather deck
                // areas are typed by the container notation. The category is then recomputed from
                // that CSR type, so the two end up consistent.
                if (isMelvenix)
                {
                    int compType = 0;
                    if (!c2d.IsmCategoryNull())
                    {
                        compType = c2d.mCategory;
                    }
                    switch (compType)
                    {
                        case (int)CompartmentType.WeatherDeckArea:
                            if (containership)
                            {
                                c2d.mCSRCompartmentType = CompartmentTypeMELVENIX.CargoContainment;
                            }
                            else
                            {
                                c2d.mCSRCompartmentType = CompartmentTypeMELVENIX.WeatherDeckArea;
                            }
                            break;
                        default:
                            c2d.mCSRCompartmentType = CompartmentsDSF.GetCSRCompartmentTypeFromMELVENIXType(compType);
                            break;
                    }
                    // Reads the CSR type just written back from the row (0 if null) and maps it to
                    // the category stored below.
                    int csrCompartmentType = 0;
                    if (!c2d.IsmCSRCompartmentTypeNull())
                    {
                        csrCompartmentType = c2d.mCSRCompartmentType;
                    }

                    compType = CompartmentsDSF.GetMELVENIXCompartmentTypeFromCSRType(csrCompartmentType);
                    c2d.mCategory = compType;
                }
            }

            // init the MELVENIX specific compartment attributes for the 3D compartments
            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
            {
                // sort out bad DataRows
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // The coating, prismatic-hold and CSR-type updates need the attribute row. A
                // compartment without one still gets its penetration data further down.
                CompAndLoadsDS.CCompAttr ca = null;      // there is only one CCompAttr childrow
                CompAndLoadsDS.CCompAttr[] caRows = c.GetCCompAttrRows();
                if (caRows != null && caRows.Length > 0)
                {
                    ca = caRows[0];
                }
                if (ca != null)
                {
                    // These defaults apply under every rule set. Only the CSR type and category
                    // mapping below is limited to MELVENIX.
                    ca.mRecoatedAtConv = false;
                    if (!ca.IsmCoatProtTypeNull())
                    {
                        ca.mCoatProtTypeConv = ca.mCoatProtType;
                    }
                    ca.mCoatProtUserConv = 0.0;
                    ca.mPrismaticHold = true;
                    if (isMelvenix)
                    {
                        // The compartment's MELVENIX type picks the CSR type. Weather deck areas
                        // depend on the container notation, hold areas become CargoHold and record
                        // their hold number, and every other type goes through the shared mapping.
                        int compType = CompartmentsDSF.GetCSISCompartmentMELVENIXType(c);
                        switch (compType)
                        {
                            case (int)CompartmentType.WeatherDeckArea:
                                if (containership)
                                {
                                    ca.mCSRCompartmentType = CompartmentTypeMELVENIX.CargoContainment;
                                }
                                else
                                {
                                    ca.mCSRCompartmentType = CompartmentTypeMELVENIX.WeatherDeckArea;
                                }
                                break;
                            case (int)CompartmentType.HoldArea:
                                // Save holds with wbh at sea set
                                int holdNo = CompartmentsDSF.GetCSISCompartmentHoldNo(c);
                                if (!holdNoWithWbhAtSea.Contains(holdNo))
                                    holdNoWithWbhAtSea.Add(holdNo);
                                ca.mCSRCompartmentType = CompartmentTypeMELVENIX.CargoHold;
                                break;
                            default:
                                ca.mCSRCompartmentType = CompartmentsDSF.GetCSRCompartmentTypeFromMELVENIXType(compType);
                                break;
                        }
                        // The CSR type written above is tagged NHUserInput in the row's member
                        // info. This is the same tag that UpdateCompartments10to11 checks before
                        // overwriting mDpDyn.
                        MemberInfoDSF.SetMemberInfo(ca, "mCSRCompartmentType", MemberInfoEnum.NHUserInput);

                        // The category is rederived from the compartment's CSR type through
                        // CompartmentsDSF, as was done for the 2D rows.
                        compType = CompartmentsDSF.GetMELVENIXCompartmentTypeFromCSRType(
                                        CompartmentsDSF.GetCSISCompartmentCSRType(c));
                        ca.mCategory = compType;
                    }

                }

                // init penetration data
                CompAndLoadsDS.CCompGeometryAttr[] cgArr = c.GetCCompGeometryAttrRows();   // there is only one CCompGeometryAttr childrow
                // Penetration data: the heel points' aft and forward X are seeded from the
                // bounding box X range. The existing starboard and port Y and Z values are copied
                // into the new forward-end fields. Fields whose source is null are left unchanged.
                if (cgArr != null && cgArr.Length > 0)
                {
                    CompAndLoadsDS.CCompGeometryAttr cg = cgArr[0];
                    if (cg != null)
                    {
                        CompAndLoadsDS.CBoundingBox[] bArr = c.GetCBoundingBoxRows();           // there is only one CBoundingBox child row
                        if (bArr != null && bArr.Length > 0)
                        {
                            CompAndLoadsDS.CBoundingBox b = bArr[0];
                            if (b != null)
                            {
                                if (!b.IsmBBoxMinXNull())
                                {
                                    cg.mMaxPointInHeelAft_X = b.mBBoxMinX;
                                }
                                if (!b.IsmBBoxMaxXNull())
                                {
                                    cg.mMaxPointInHeelFwd_X = b.mBBoxMaxX;
                                }
                            }
                        }

                        if (!cg.IsmMaxPointInHeelSB_YNull())
                        {
                            cg.mMaxPointInHeelSBFwd_Y = cg.mMaxPointInHeelSB_Y;
                        }
                        if (!cg.IsmMaxPointInHeelPort_YNull())
                        {
                            cg.mMaxPointInHeelPortFwd_Y = cg.mMaxPointInHeelPort_Y;
                        }
                        if (!cg.IsmMaxPointInHeelSB_ZNull())
                        {
                            cg.mMaxPointInHeelSBFwd_Z = cg.mMaxPointInHeelSB_Z;
                        }
                        if (!cg.IsmMaxPointInHeelPort_ZNull())
                        {
                            cg.mMaxPointInHeelPortFwd_Z = cg.mMaxPointInHeelPort_Z;
                        }
                    }
                }
            }

            // sort the hold with wbh a sea
            if (isMelvenix)
            {
                // Merges the collected hold numbers into the comma-separated mWaterBallastHoldsSea
                // list. Skipped when no hold-area compartment was found.
                if (holdNoWithWbhAtSea.Count > 0)
                {
                    // get the existing string
                    List<int> holdNumbers = new List<int>();
                    if (!ship.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
                    {
                        string strNums = ship.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea;
                        if (strNums.Length > 0)
                        {
                            // Each comma piece keeps only its digits before parsing, so "1, 3,H5"
                            // yields 1, 3 and 5. A piece with no digits is dropped, and so is one
                            // whose digits overflow Int32, because TryParse fails on it.
                            char[] delimiters = { ',' };
                            string[] words = strNums.Split(delimiters);
                            if (words != null && words.Length > 0)
                            {
                                for (int i = 0; i < words.Length; i++)
                                {
                                    string numStr = "";

                                    string word = words[i];
                                    for (int j = 0; j < word.Length; j++)
                                    {
                                        char c = word[j];
                                        if (c >= '0' && c <= '9')
                                        {
                                            numStr += c;
                                        }
                                    }
                                    if (numStr.Length > 0)
                                    {
                                        int holdNumber = 0;
                                        if (Int32.TryParse(numStr, out holdNumber))
                                        {
                                            holdNumbers.Add(holdNumber);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // copy and numbers
                    bool changed = false;
                    // Adds only numbers not listed yet: with an existing "1,3" and collected holds
                    // 2 and 3, only 2 is added.
                    foreach (int holdNumber in holdNoWithWbhAtSea)
                    {
                        if (!holdNumbers.Contains(holdNumber))
                        {
                            holdNumbers.Add(holdNumber);
                            changed = true;
                        }
                    }
                    // The string is rewritten only when something was added, sorted ascending and
                    // without spaces, so the example above becomes "1,2,3". If nothing was added,
                    // the stored text keeps its original format.
                    if (changed)
                    {
                        // sort it
                        holdNumbers.Sort();

                        // build the new string
                        string strNums = "";
                        foreach (int holdNumber in holdNumbers)
                        {
                            if (strNums.Length > 0)
                            {
                                strNums += ",";
                            }

                            strNums += (holdNumber.ToString());
                        }

                        // save it back
                        ship.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea = strNums;
                    }

                }
            }

            // Runs under every rule set: a null list becomes an empty string, so this step never
            // leaves the field null.
            if (ship.ShipData.CVesselClassNotationsAttr.IsmWaterBallastHoldsSeaNull())
            {
                ship.ShipData.CVesselClassNotationsAttr.mWaterBallastHoldsSea = "";
            }
        }


        //
        // update CSISShip compartment attributes from versions "4.0.0"
        // to compartment attributes version "5.0.0"
        private static void UpdateCompartments04to05(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            // the minimum X for the compartments that MELVENIX calls machinery space
            bool hasMachSpace = false;
            // Sentinels for the X range of the engine compartments. They are never read when no
            // engine compartment exists, because hasMachSpace guards every use.
            double minXMach = 9.999E+100;
            double maxXMach = -9.999E+100;
            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
            {
                // sort out bad DataRows
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                {
                    continue;
                }
                // Only compartments whose CSR type is Engine widen the range, so the range spans
                // all engine rooms together: engines at X 20–40 and 45–50 give 20–50.
                int comp = CompartmentsDSF.GetCSISCompartmentCSRType(c);
                if (comp != CompartmentTypeMELVENIX.Engine)
                    continue;

                hasMachSpace = true;

                double xmin = 0.0;
                double ymin = 0.0;
                double zmin = 0.0;
                double xmax = 0.0;
                double ymax = 0.0;
                double zmax = 0.0;
                // The helper normalises min and max and counts null bounds as 0. A compartment
                // without a bounding box row therefore contributes 0 to both ends.
                CompartmentsDSF.GetCSISCompartmentBoundingBox(c, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
                minXMach = Math.Min(minXMach, xmin);
                maxXMach = Math.Max(maxXMach, xmax);
            }
            // check if the mach space is amidship
            bool machIsAmidship = true;
            // machIsAmidship stays true unless the midpoint of the engine range lies beyond half
            // of mLrule; with a null mLrule it stays true. Example: range 20–50 and mLrule 200
            // give a midpoint of 35, which is not above 100, so the flag stays true.
            if (hasMachSpace && !ship.ShipData.CVesselPrincipleDataAttr.IsmLruleNull()
                    && ((minXMach + maxXMach) / 2.0) > (ship.ShipData.CVesselPrincipleDataAttr.mLrule / 2.0))
            {
                machIsAmidship = false;
            }


            // update the location type for all compartments
            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
            {
                // sort out bad DataRows
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                {
                    continue;
                }
                CompAndLoadsDS.CCompAttr ca = null;      // there is only one CCompAttr childrow
                CompAndLoadsDS.CCompAttr[] caRows = c.GetCCompAttrRows();
                if (caRows != null && caRows.Length > 0)
                {
                    ca = caRows[0];
                }
                // Every compartment with an attribute row gets mVesselArea set and tagged
                // NHUserInput, whichever branch below chooses the value.
                if (ca != null)
                {
                    // if engine it is always located between
                    if (CompartmentsDSF.GetCSISCompartmentCSRType(c) == CompartmentTypeMELVENIX.Engine)
                    {
                        ca.mVesselArea = CompartmentLocationMELVENIX.VesselAreaEngineSpace;
                    }
                    else
                    {
                        if (hasMachSpace)
                        {
                            double xmin = 0.0;
                            double ymin = 0.0;
                            double zmin = 0.0;
                            double xmax = 0.0;
                            double ymax = 0.0;
                            double zmax = 0.0;
                            CompartmentsDSF.GetCSISCompartmentBoundingBox(c, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
                            double xmiddle = (xmin + xmax) / 2.0;
                            // The comparisons are strict. A compartment whose X midpoint lies
                            // exactly on minXMach or maxXMach is not inside the engine range and
                            // falls through to the later branches.
                            if (xmiddle > minXMach && xmiddle < maxXMach)
                            {
                                ca.mVesselArea = CompartmentLocationMELVENIX.VesselAreaEngineSpace;
                            }
                            else if (machIsAmidship && xmiddle < minXMach)
                            {
                                // With the flag true, a compartment centred below the engine range
                                // gets 4. Example: engine range 20–50 and a compartment spanning
                                // 0–10, with midpoint 5.
                                ca.mVesselArea = 4;
                            }
                            else if (!machIsAmidship && xmiddle > maxXMach)
                            {
                                // With the flag false, a compartment centred above the engine
                                // range gets 3.
                                ca.mVesselArea = 3;
                            }
                            else
                            {
                                // Everything else gets 1. This includes compartments centred above
                                // the range while the flag is true, and below it while the flag is
                                // false.
                                ca.mVesselArea = 1;
                            }
                        }
                        else
                        {
                            // Without any engine compartment, every non-engine compartment gets 1.
                            ca.mVesselArea = 1;
                        }
                    }

                    // Mark the attributes as from user, since modought the compartment type by the calculated defaults
                    MemberInfoDSF.SetMemberInfo(ca, "mVesselArea", MemberInfoEnum.NHUserInput);
                }
            }
        }



        //
        // update CSISShip compartment attributes from versions "7.0.0"
        // to compartment attributes version "8.0.0"
        private static void UpdateCompartments07to08(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // Select() returns an array of rows, so the loop does not enumerate the table's live
            // row collection while rows are written.
            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable.Select())
            {
                // Only compartments typed FuleOilTank or FuelOilHFOTank are touched, and the flag
                // is cleared on their first attribute row only. The CSR type lookup may run twice
                // per compartment, once for each tank type.
                if (CompartmentsDSF.GetCSISCompartmentCSRType(c) == CompartmentTypeMELVENIX.FuleOilTank
                    || CompartmentsDSF.GetCSISCompartmentCSRType(c) == CompartmentTypeMELVENIX.FuelOilHFOTank)
                {
                    CompAndLoadsDS.CCompAttr attr = null;
                    CompAndLoadsDS.CCompAttr[] attrRows = c.GetCCompAttrRows();
                    if (attrRows != null && attrRows.Length > 0)
                    {
                        attr = attrRows[0];
                    }
                    if (attr != null)
                    {
                        attr.mPressureValveFitted = false;
                    }

                }
            }
        }


        //
        // update CSISShip compartment attributes from versions "8.0.0"
        // to compartment attributes version "9.0.0"
        private static void UpdateCompartments08to09(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // Rows come from Select() as an array and are cast to the typed row class; a
            // compartment without a geometry row is skipped.
            foreach (DataRow dRow in ds.CCompartmentTable.Select())
            {
                CompAndLoadsDS.CCompartment c = (CompAndLoadsDS.CCompartment)dRow;

                CompAndLoadsDS.CCompGeometryAttr[] attrRows = c.GetCCompGeometryAttrRows();
                if (attrRows != null && attrRows.Length > 0)
                {
                    CompAndLoadsDS.CCompGeometryAttr compGeomAttrRowTmp = attrRows[0];
                    if (compGeomAttrRowTmp != null)
                    {
                        // All three wash bulkhead strings start as "none", the marker that 09to10
                        // uses to leave a string alone. The single sloshing length and breadth,
                        // when present, are copied to both new directional fields, so a length of
                        // 12 sets aft and forward to 12.
                        compGeomAttrRowTmp.mSloshingDataTrvWashBhds = "none";
                        compGeomAttrRowTmp.mSloshingDataTrvWashBhdsHSLC = "none";
                        if (!compGeomAttrRowTmp.IsmSloshingLengthNull())
                        {
                            compGeomAttrRowTmp.mSloshingLengthAft = compGeomAttrRowTmp.mSloshingLength;
                            compGeomAttrRowTmp.mSloshingLengthFwd = compGeomAttrRowTmp.mSloshingLength;
                        }
                        compGeomAttrRowTmp.mSloshingDataLngWashBhds = "none";
                        if (!compGeomAttrRowTmp.IsmSloshingBreadthNull())
                        {
                            compGeomAttrRowTmp.mSloshingBreadthSb = compGeomAttrRowTmp.mSloshingBreadth;
                            compGeomAttrRowTmp.mSloshingBreadthPo = compGeomAttrRowTmp.mSloshingBreadth;
                        }
                    }
                }
            }
        }


        //
        // update CSISShip compartment attributes from versions "9.0.0"
        // to compartment attributes version "10.0.0"
        private static void UpdateCompartments09to10(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            foreach (DataRow dRow in ds.CCompartmentTable.Select())
            {
                CompAndLoadsDS.CCompartment c = (CompAndLoadsDS.CCompartment)dRow;

                // Every compartment's parent reference is cleared to an empty string, including
                // compartments without a geometry row.
                c.mCompParentC_OID = "";

                double xmin = 0.0;
                double ymin = 0.0;
                double zmin = 0.0;
                double xmax = 0.0;
                double ymax = 0.0;
                double zmax = 0.0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(c, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
                // Takes the bounding box maximum Z times 1000, or 0 when the compartment has no
                // bounding box row. The value goes into every rewritten bulkhead entry below. A
                // maximum Z of 20.5 gives "20500", formatted with the current culture.
                double xLoc = zmax * 1000.0; // mm

                CompAndLoadsDS.CCompGeometryAttr[] attrRows = c.GetCCompGeometryAttrRows();
                if (attrRows != null && attrRows.Length > 0)
                {
                    CompAndLoadsDS.CCompGeometryAttr compGeomAttrRowTmp = attrRows[0];
                    if (compGeomAttrRowTmp != null)
                    {
                        char[] toks1 = { '|' };
                        char[] toks2 = { ';' };
                        if (!compGeomAttrRowTmp.IsmSloshingDataTrvWashBhdsNull() && compGeomAttrRowTmp.mSloshingDataTrvWashBhds != "none")
                        {
                            string wb = "";
                            // Entries are separated by '|' and fields by ';'. Only entries with
                            // exactly four fields survive; they keep their first and last field
                            // with the computed value between them. So
                            // "12.5;3000;10;2|8;5000;12;1" with value 20500 becomes
                            // "12.5;20500;2|8;20500;1". If no entry has four fields, the result is
                            // an empty string, not "none".
                            string[] washBhd = compGeomAttrRowTmp.mSloshingDataTrvWashBhds.Split(toks1);
                            foreach (string bhd in washBhd)
                            {
                                string[] parts = bhd.Split(toks2);
                                if (parts.Length == 4)      // length | loc | lwt | space
                                {
                                    if (wb.Length > 0)
                                    {
                                        wb += "|";
                                    }
                                    wb += parts[0];
                                    wb += ";" + xLoc.ToString();
                                    wb += ";" + parts[3];
                                }
                            }
                            compGeomAttrRowTmp.mSloshingDataTrvWashBhds = wb;
                        }
                        if (!compGeomAttrRowTmp.IsmSloshingDataTrvWashBhdsHSLCNull() && compGeomAttrRowTmp.mSloshingDataTrvWashBhdsHSLC != "none")
                        {
                            string wb = "";
                            // Same four-field rewrite for the HSLC string.
                            string[] washBhd = compGeomAttrRowTmp.mSloshingDataTrvWashBhdsHSLC.Split(toks1);
                            foreach (string bhd in washBhd)
                            {
                                string[] parts = bhd.Split(toks2);
                                if (parts.Length == 4)      // length | loc | lwt | space
                                {
                                    if (wb.Length > 0)
                                    {
                                        wb += "|";
                                    }
                                    wb += parts[0];
                                    wb += ";" + xLoc.ToString();
                                    wb += ";" + parts[3];
                                }
                            }
                            compGeomAttrRowTmp.mSloshingDataTrvWashBhdsHSLC = wb;
                        }
                        if (!compGeomAttrRowTmp.IsmSloshingDataLngWashBhdsNull() && compGeomAttrRowTmp.mSloshingDataLngWashBhds != "none")
                        {
                            string wb = "";
                            // Longitudinal entries need exactly three fields and keep only the
                            // first one plus the computed value, so "4;100;2" becomes "4;20500".
                            string[] washBhd = compGeomAttrRowTmp.mSloshingDataLngWashBhds.Split(toks1);
                            foreach (string bhd in washBhd)
                            {
                                string[] parts = bhd.Split(toks2);
                                if (parts.Length == 3)
                                {
                                    if (wb.Length > 0)
                                    {
                                        wb += "|";
                                    }
                                    wb += parts[0];
                                    wb += ";" + xLoc.ToString();
                                }
                            }
                            compGeomAttrRowTmp.mSloshingDataLngWashBhds = wb;
                        }
                    }
                }
            }
        }


        //
        // update CSISShip compartment attributes from versions "10.0.0"
        // to compartment attributes version "11.0.0"
        private static void UpdateCompartments10to11(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }

            // must be melvenix rule
            if (!ship.ShipData.IsGALRETO())
                return;

            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            foreach (DataRow dRow in ds.CCompartmentTable.Select())
            {
                CompAndLoadsDS.CCompartment c = (CompAndLoadsDS.CCompartment)dRow;

                // Only compartments whose CSR type is 1 are changed; the change is made on their
                // first geometry row.
                CompAndLoadsDS.CCompGeometryAttr[] attrRows = c.GetCCompGeometryAttrRows();
                if (attrRows.Length > 0)
                {
                    if (CompartmentsDSF.GetCSISCompartmentCSRType(c) == 1)
                    {
                        if (attrRows[0].GetMemberInfo("mDpDyn") != MemberInfoEnum.NHUserInput)    // only do if it was not user input
                        {
                            attrRows[0].mDpDyn = 0.0;
                            // The value is tagged after it is zeroed, so a second run skips this
                            // compartment because the tag is now set.
                            attrRows[0].SetMemberInfo("mDpDyn", MemberInfoEnum.NHUserInput);
                        }
                    }
                }
            }
        }


        //
        // update CSISShip compartment attributes from versions 0.0.0.0 (pre CSIS 1.0.0)
        // to compartment attributes version "1.0.0"
        private static void UpdateLoads00to01(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // Filled by GetLoadingConditionsVersion00 with the "<All>" conditions. The
            // rule-category builders read it, and the final loop negates their types.
            ArrayList loadingConditions = new ArrayList();

            int lcNumber = GetLoadingConditionsVersion00(ds, loadingConditions);

            // The compartment-load input condition; its loads become the "Prescriptive" condition
            // in every builder.
            CompAndLoadsDS.CLoadCondition compartmentLoadLC = GetCompartmentLoadsLoadingCondition00(ds);

            // Rule category taken from the class notations; 0 when the ship data, the notations or
            // the value is missing.
            int ruleCategory = GetRuleCategory(ship);
            // Either source is enough to take this path. However, every builder returns at once
            // when compartmentLoadLC is null, so "<All>" conditions alone produce no new
            // conditions; their types are still negated at the end.
            if (lcNumber > 0 || compartmentLoadLC != null)
            {
                switch (ruleCategory)
                {
                    case RuleCategory.CSRTankers:
                        UpdateLoadsCSRTank00to01(ship, loadingConditions, compartmentLoadLC);
                        break;
                    case RuleCategory.CSRBulkCarriers:
                        UpdateLoadsCSRBulk00to01(ship, loadingConditions, compartmentLoadLC);
                        break;
                    default:
                        UpdateLoadsMELVENIX00to01(ship, loadingConditions, compartmentLoadLC);
                        break;
                }
            }
            else
            {
                // Pre-0.0 path. CSR bulk carriers get nothing here; the other rule sets look for a
                // "SectScaLC" condition and build only the "Prescriptive" condition from it. The
                // list passed on is empty, so the final sign change has nothing to do on this
                // path.
                if (ruleCategory != RuleCategory.CSRBulkCarriers)
                {
                    // Before 1.0.0 active compartment loads had to be attached to loading conditions with name
                    // SectScaLC or an error was occured
                    compartmentLoadLC = GetCompartmentLoadsLoadingConditionBefore00(ds);
                    // For tankers, the found "SectScaLC" loads become a tank FE "Prescriptive"
                    // condition; for any other category, a MELVENIX dynamics one.
                    if (compartmentLoadLC != null)
                    {
                        if (ruleCategory == RuleCategory.CSRTankers)
                        {
                            UpdateLoadsCSRTankBefore00to01(ship, loadingConditions, compartmentLoadLC);
                        }
                        else
                        {
                            UpdateLoadsMELVENIXBefore00to01(ship, loadingConditions, compartmentLoadLC);
                        }
                    }
                }
            }

            // Runs for every rule category and on both paths. It fills the pressure settings of
            // compartment loads in tank conditions that have an assembly id.
            UpdateLoadsCSRTankFEA00to01(ds);


            // finale - change the sign of all the loading conditions
            foreach (CompAndLoadsDS.CLoadCondition lc in loadingConditions)
            {
                if (lc.IsmTypeNull())
                {
                    continue;
                }
                // Each collected "<All>" condition keeps its rows but has its type negated, so 6
                // becomes -6. Rows with a null type keep it.
                lc.mType = -lc.mType;
            }
        }

        //
        // update CSISShip compartment loads attributes from versions "1.0.0"
        // to compartment loads attributes version "2.0.0"
        private static void UpdateLoads01to02(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // The only change in this step is the MELVENIX FEA compartment-load type remapping.
            UpdateLoadsDNVFEA01to02(ds);
        }


        //
        // update CSISShip compartment loads attributes from versions "3.0.0"
        // to compartment loads attributes version "4.0.0"
        private static void UpdateLoads03to04(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            // mFatFE from the ship data, 0 when the attribute row or the value is missing. It is
            // copied into every condition of type 19.
            double fatFE = 0.0;
            if (ship.ShipData.CVesselShipDataAttr != null && !ship.ShipData.CVesselShipDataAttr.IsmFatFENull())
            {
                fatFE = ship.ShipData.CVesselShipDataAttr.mFatFE;
            }

            foreach (CompAndLoadsDS.CLoadCondition lc in ds.CLoadConditionTable)
            {
                if (lc == null)
                {
                    continue;
                }

                // sort out bad DataRows
                if (lc.RowState == DataRowState.Deleted || lc.RowState == DataRowState.Detached)
                {
                    continue;
                }

                // Only live conditions of type 19 are migrated. Their three new values are set
                // even when they have no compartment loads.
                if (lc.IsmTypeNull() || lc.mType != 19)
                {
                    continue;
                }

                lc.mPastOperation = false;
                lc.mfe = fatFE;
                lc.mIgnoreMeanStresses = false;

                CompAndLoadsDS.CCompLoad[] compLoadRows = lc.GetCCompLoadRows();
                if (compLoadRows != null && compLoadRows.Length > 0)
                {
                    // update compoad at elevated temperature
                    foreach (CompAndLoadsDS.CCompLoad cl in compLoadRows)
                    {
                        // sort out bad DataRows
                        if (cl == null || cl.RowState == DataRowState.Deleted || cl.RowState == DataRowState.Detached)
                        {
                            continue;
                        }

                        if (cl.IsrCompartmentNull())
                        {
                            continue;
                        }
                        // Loads whose compartment id no longer resolves, or that have no attribute
                        // row, are skipped.
                        CompAndLoadsDS.CCompartment comp = CompartmentsDSF.GetCompartmentByOID(ds, cl.rCompartment);
                        CompAndLoadsDS.CCompLoadAttr clAttr = CompartmentLoadsDSF.CCompLoadAttr(cl);
                        if (comp == null || clAttr == null)
                        {
                            continue;
                        }

                        // get compload always at elevated temperature properities
                        double xcog = 0.0;
                        double ycog = 0.0;
                        double zcog = 0.0;
                        // The load's centre of gravity is copied from the compartment's geometry
                        // row. Missing values stay 0, because the helper writes only non-null
                        // fields.
                        GetCSISCompartmentCentreOfGravity(comp, ref xcog, ref ycog, ref zcog);
                        clAttr.mCompLoadXcog = xcog;
                        clAttr.mCompLoadYcog = ycog;
                        clAttr.mCompLoadZcog = zcog;

                        double xmin = 0.0;
                        double ymin = 0.0;
                        double zmin = 0.0;
                        double xmax = 0.0;
                        double ymax = 0.0;
                        double zmax = 0.0;
                        GetCSISCompartmentBoundingBox(comp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
                        // The free surface X is the midpoint of the bounding box X range, so 40 to
                        // 60 gives 50. Its Y comes from the geometry row's mCompYfs, 0 when
                        // missing.
                        clAttr.mCompLoadXfs = (xmin + xmax) / 2.0;
                        clAttr.mCompLoadYfs = GetCSISCompartmentFreeSurfaceCentreY(comp);
                    }
                }
            }

            // initialize new attributes
            foreach (CompAndLoadsDS.CCompLoadAttr compLoadAttrsRow in ds.CCompLoadAttrTable)
            {
                // sort out bad DataRows
                if (compLoadAttrsRow == null || compLoadAttrsRow.RowState == DataRowState.Deleted || compLoadAttrsRow.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if (compLoadAttrsRow.IsmCompLoadTypeNull())
                {
                    continue;
                }
                // Across every live compartment load attribute row in the data set, whatever its
                // condition type, Heavy_Ballast, HFO and Empty loads get density and filling
                // height reset to 0.
                if (compLoadAttrsRow.mCompLoadType == CompartmentLoadTypeMELVENIX.Heavy_Ballast
                        || compLoadAttrsRow.mCompLoadType == CompartmentLoadTypeMELVENIX.HFO
                        || compLoadAttrsRow.mCompLoadType == CompartmentLoadTypeMELVENIX.Empty)
                {
                    compLoadAttrsRow.mDensityStowageRate = 0.0;
                    compLoadAttrsRow.mFillingHeightTopOfHatch = 0.0;
                }
            }

        }

        //
        // update CSISShip compartment loads attributes from versions "5.0.0"
        // to compartment loads attributes version "6.0.0"
        private static void UpdateLoads05to06(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }

            foreach (CompAndLoadsDS.CLoadCondition lc in ds.CLoadConditionTable)
            {
                if (lc == null)
                {
                    continue;
                }

                // sort out bad DataRows
                if (lc.RowState == DataRowState.Deleted || lc.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (lc.IsmTypeNull())
                {
                    continue;
                }
                // Only stability and intact conditions change. Their numeric VBM and HBM targets
                // are copied into the new string fields, formatted with the current culture. Both
                // position selectors become 1 even when the numbers are null.
                if (lc.mType == MStableAnalysisType.STABILITY
                        || lc.mType == MStableAnalysisType.INTACT)
                {
                    if (!lc.IsmTargetVBMNull())
                    {
                        lc.mTargetVBMstr = lc.mTargetVBM.ToString();
                    }
                    if (!lc.IsmTargetHBMNull())
                    {
                        lc.mTargetHBMstr = lc.mTargetHBM.ToString();
                    }
                    lc.mTargetCalcPosVBM = 1;
                    lc.mTargetCalcPosHBM = 1;
                }
            }
        }

        //
        // update CSISCompAndLoads compartment loads attributes from versions "1.0.0"
        // to compartment loads attributes version "2.0.0"
        private static void UpdateLoadsDNVFEA01to02(CompAndLoadsDS ds)
        {
            // sanity checks
            if (ds == null)
            {
                return;
            }

            // For live MELVENIX loading conditions with a name, every load of type 5 is changed to type
            // 7, except in "LC 12 (New Bulk)" and "LC 5 (Bulk)".
            foreach (CompAndLoadsDS.CLoadCondition lc in ds.CLoadConditionTable)
            {
                // sort out not MELVENIX loadingconditions
                if (lc.RowState == DataRowState.Detached || lc.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                if (lc.IsmTypeNull() || lc.mType != LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX || lc.IsmNameNull())
                {
                    continue;
                }

                string name = lc.mName;
                CompAndLoadsDS.CCompLoad[] cLoadRows = lc.GetCCompLoadRows();
                if (cLoadRows != null && cLoadRows.Length > 0)
                {
                    foreach (CompAndLoadsDS.CCompLoad cLoad in cLoadRows)
                    {
                        // sort out bad DataRows
                        if (cLoad == null)
                        {
                            continue;
                        }
                        if (cLoad.RowState == DataRowState.Deleted || cLoad.RowState == DataRowState.Detached)
                        {
                            continue;
                        }
                        // The attribute row comes from CompartmentLoadsDSF; loads without one, or
                        // with a null load type, are left alone.
                        CompAndLoadsDS.CCompLoadAttr ca = CompartmentLoadsDSF.CCompLoadAttr(cLoad);
                        if (ca != null)
                        {
                            if (!ca.IsmCompLoadTypeNull() && ca.mCompLoadType == 5)
                            {
                                // The condition names are compared exactly and case-sensitively.
                                if (name != "LC 12 (New Bulk)" &&
                                        name != "LC 5 (Bulk)")
                                {
                                    ca.mCompLoadType = 7;
                                }
                            }
                        }
                    }
                }
            }
        }

        //
        // update CSISCompAndLoads from type CSR Tankers and compartment loads versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0"
        private static void UpdateLoadsCSRTankBefore00to01(CsisShip ship, ArrayList loadingConditions, CompAndLoadsDS.CLoadCondition compartmentLoadLC)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            if (loadingConditions == null)
            {
                return;
            }
            if (compartmentLoadLC == null)
            {
                return;
            }

            string vesselID = ship.VesselID;
            CompAndLoadsDS.CCompLoad[] compartmentLoadsRows = compartmentLoadLC.GetCCompLoadRows();

            // The "Prescriptive" condition is created even when the source condition has no
            // compartment loads, in which case it stays empty.
            CompAndLoadsDS.CLoadCondition lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                vesselID, LoadConditionAttrType.TYPE_LOADCONDITION_TANK_FE, "Prescriptive",
                LoadConditionAttr.VERSION_200);

            if (compartmentLoadsRows != null)
            {
                // from comp loads in loading conditions named All
                foreach (CompAndLoadsDS.CCompLoad cLoadTmp in compartmentLoadsRows)
                {
                    // if the compartment is not valid do not add it
                    if (cLoadTmp.IsrCompartmentNull() || cLoadTmp.rCompartment == "")
                    {
                        continue;
                    }
                    // create a comp load for the new loading condition 1, all compartments get a load here
                    CompAndLoadsDS.CCompLoad clNew1 = CreateCompartmentLoad(ds, lc1, cLoadTmp.rCompartment);
                    // Every load with a compartment id is copied, active or not. The copy takes
                    // the tank FE branch, which rounds the filling height and falls back to the
                    // compartment's mOverPressurePO when the valve setting is missing.
                    CopyCompartmentLoadAttributes00to01(ds, cLoadTmp, clNew1, LoadConditionAttrType.TYPE_LOADCONDITION_TANK_FE,
                            0.0, 0.0, 0.0, 0.0, null, null);
                }
            }
        }

        //
        // update CSISCompAndLoads from type MELVENIX and compartment loads versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0"
        private static void UpdateLoadsMELVENIXBefore00to01(CsisShip ship, ArrayList loadingConditions, CompAndLoadsDS.CLoadCondition compartmentLoadLC)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            if (loadingConditions == null)
            {
                return;
            }
            if (compartmentLoadLC == null)
            {
                return;
            }

            // Creates one "Prescriptive" MELVENIX dynamics condition from the "SectScaLC" loads and
            // fills each load's roll period, radius of gyration and GM from ship data.
            string vesselID = ship.VesselID;
            CsisShipData cShipData = ship.ShipData;
            if (cShipData == null)
            {
                return;
            }

            CompAndLoadsDS.CCompLoad[] compartmentLoadsRows = compartmentLoadLC.GetCCompLoadRows();

            CompAndLoadsDS.CLoadCondition lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                vesselID, LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_DYNAMICS, "Prescriptive", LoadConditionAttr.VERSION_200);

            if (compartmentLoadsRows != null)
            {
                // from comp loads in loading conditions named All
                foreach (CompAndLoadsDS.CCompLoad cLoad in compartmentLoadsRows)
                {
                    // if the compartment is not valid do not add it
                    if (cLoad.IsrCompartmentNull() || cLoad.rCompartment == "")
                    {
                        continue;
                    }
                    // create a comp load for the new loading condition 1, all compartments get a load here
                    double Tr = 0.0;
                    // Roll period and GM come from the ship data; a missing value stays 0.
                    if (!cShipData.CVesselShipDataAttr.IsmTrNull())
                    {
                        Tr = cShipData.CVesselShipDataAttr.mTr;
                    }
                    double GM = 0.0;
                    if (!cShipData.CVesselShipDataAttr.IsmGmNull())
                    {
                        GM = cShipData.CVesselShipDataAttr.mGm;
                    }
                    // A GM below 1e-06 is replaced by a share of the breadth B, rounded to 3
                    // decimals. The share is 0.12·B for bulk carrier or tanker notations and
                    // 0.07·B otherwise; with B = 32.26 this gives 3.871 or 2.258.
                    if (GM < 1e-06 && !cShipData.CVesselPrincipleDataAttr.IsmBNull())
                    {
                        if (GetClassNotationBulkCarraier(cShipData) > 0 || GetClassNotationTanker(cShipData) > 0)
                        {
                            GM = Math.Round(0.12 * cShipData.CVesselPrincipleDataAttr.mB, 3, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            GM = Math.Round(0.07 * cShipData.CVesselPrincipleDataAttr.mB, 3, MidpointRounding.AwayFromZero);
                        }
                    }
                    // The roll radius of gyration is always 0.39·B rounded to 3 decimals (12.581
                    // for B = 32.26), or 0 when B is null.
                    double Kr = 0.0;
                    if (!cShipData.CVesselPrincipleDataAttr.IsmBNull())
                    {
                        Kr = Math.Round(0.39 * cShipData.CVesselPrincipleDataAttr.mB, 3, MidpointRounding.AwayFromZero);
                    }

                    CompAndLoadsDS.CCompLoad clNew1 = CreateCompartmentLoad(ds, lc1, cLoad.rCompartment);
                    // The dynamics branch copies the load values with nulls as 0 and writes Tr, Kr
                    // and GM as computed here. No "<All>" condition data is consulted on this
                    // path.
                    CopyCompartmentLoadAttributes00to01(ds, cLoad, clNew1, LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_DYNAMICS,
                            0.0, Tr, Kr, GM, null, null);
                }
            }
        }

        //
        // update CSISCompAndLoads with type CSR Tankers and compartment loads versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0"
        private static void UpdateLoadsCSRTank00to01(CsisShip ship, ArrayList loadingConditions, CompAndLoadsDS.CLoadCondition compartmentLoadLC)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            if (loadingConditions == null)
            {
                return;
            }
            if (compartmentLoadLC == null)
            {
                return;
            }

            string vesselID = ship.VesselID;
            CompAndLoadsDS.CCompLoad[] compartmentLoadsRows = compartmentLoadLC.GetCCompLoadRows();

            // The "Prescriptive" condition is created first and receives only active loads whose
            // compartment still exists.
            CompAndLoadsDS.CLoadCondition lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                vesselID, LoadConditionAttrType.TYPE_LOADCONDITION_TANK_FE, "Prescriptive",
                LoadConditionAttr.VERSION_200);

            if (compartmentLoadsRows != null)
            {
                // from comp loads, all smallest from loading condition LC1..5, compartments might be missing
                // as fuel oil tanks needed only the longest from each group LC1..3, or LC4..5
                foreach (CompAndLoadsDS.CCompLoad cLoadTmp in compartmentLoadsRows)
                {
                    if (cLoadTmp.IsmIsActiveNull() || !cLoadTmp.mIsActive)
                    {
                        continue;
                    }
                    if (cLoadTmp.IsrCompartmentNull() || cLoadTmp.rCompartment == "")
                    {
                        continue;
                    }
                    CompAndLoadsDS.CCompartment cSTmp = CompartmentsDSF.GetCompartmentByOID(ds, cLoadTmp.rCompartment);
                    if (cSTmp == null)
                    {
                        continue;
                    }
                    CompAndLoadsDS.CCompLoad clNew1 = CreateCompartmentLoad(ds, lc1, cLoadTmp.rCompartment);
                    CopyCompartmentLoadAttributes00to01(ds, cLoadTmp, clNew1, LoadConditionAttrType.TYPE_LOADCONDITION_TANK_FE,
                            0.0, 0.0, 0.0, 0.0, null, null);
                }
            }

            // FULL LOAD, BALLAST
            foreach (CompAndLoadsDS.CLoadCondition lc in loadingConditions)
            {
                // Second part: each "<All>" condition of loading type FULL_LOAD or BALLAST yields
                // a new type-16 condition. Other loading types, and rows with a null loading type,
                // add nothing.
                if (lc.IsmLoadingTypeNull())
                {
                    continue;
                }
                bool newLCAdded = false;
                string lcName = "";
                int lcType = 0;
                string stillWaterBMCurve = "";
                ArrayList validCompTypes = new ArrayList();
                ArrayList validCompLoadTypes = new ArrayList();
                double cargoDensityMass = 0.0;
                switch (lc.mLoadingType)
                {
                    case LoadingType.FULL_LOAD:
                        newLCAdded = true;
                        lcName = "Full load";
                        lcType = LoadingType.FULL_LOAD;
                        stillWaterBMCurve = "Tank,Fatigue,Full load";
                        cargoDensityMass = 0.9;
                        // Full load accepts compartments of CSR type 3 with rule codes 2, 4 or 3,
                        // and its density defaults to 0.9. Ballast accepts type 1 with rule code
                        // 1, and its density defaults to 1.025.
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 3, 2);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 3, 4);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 3, 3);
                        break;
                    case LoadingType.BALLAST:
                        newLCAdded = true;
                        lcName = "Ballast";
                        lcType = LoadingType.BALLAST;
                        stillWaterBMCurve = "Tank,Fatigue,Ballast";
                        cargoDensityMass = 1.025;
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, 1);
                        break;
                }

                if (newLCAdded)
                {
                    // The new condition copies drafts and roll/GM data from the source condition,
                    // then gets the loading type and the curve name.
                    CompAndLoadsDS.CLoadCondition lcNew = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                        vesselID, 16, lcName, LoadConditionAttr.VERSION_200);
                    CopyLoadingConditionsAttributes00to01(ds, lc, lcNew);
                    lcNew.mLoadingType = lcType;
                    lcNew.mStillWaterBMCurve = stillWaterBMCurve;
                    foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
                    {
                        // sort out bad DataRows
                        if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                        {
                            continue;
                        }
                        if (c.IsC_OIDNull())
                        {
                            continue;
                        }
                        // Compartments whose CSR type is not in the accepted list are skipped
                        // before any load is searched.
                        int compartmentType = GetCSISCSRCompartmentType(c);
                        if (!validCompTypes.Contains(compartmentType))
                        {
                            continue;
                        }
                        // from comp loads smallest from loadin condition LoadCondition.LOADING_ALL
                        double maxFillingHeightTopOfHatch = 0.0;
                        double actualCargoDensityMass = cargoDensityMass;
                        CompAndLoadsDS.CCompLoad cLoadFound = null;
                        // Looks at the compartment's loads for analysis types 0, 1 and 2. It keeps
                        // the valid, active one with the greatest filling height above 0, and on a
                        // tie the earlier type. Example: heights 12.0, 15.5 and 15.5 select the
                        // load from type 1.
                        for (int analysisType = 0; analysisType < 3; analysisType++)
                        {
                            CompAndLoadsDS.CCompLoad cLoadTmp = CompartmentLoadsDSF.GetCompLoad(ds,
                                c, AnalysisTypeEnum.All, analysisType);
                            // The cargo density is not alway taken from the mass only condition for the fuel oil tanks
                            if (analysisType == 0)
                            {
                                // Only the type-0 load supplies the density: a positive
                                // mDensityFatigue replaces the default, so 0.85 is used instead of
                                // 0.9. It is read even when that load is inactive or not selected.
                                if (cLoadTmp != null)
                                {
                                    CompAndLoadsDS.CCompLoadAttr cLoadAttrTmp = CompartmentLoadsDSF.CCompLoadAttr(cLoadTmp);
                                    if (cLoadAttrTmp != null && !cLoadAttrTmp.IsmDensityFatigueNull())
                                    {
                                        if (cLoadAttrTmp.mDensityFatigue > 0.0)
                                        {
                                            actualCargoDensityMass = cLoadAttrTmp.mDensityFatigue;
                                        }
                                    }
                                }
                            }

                            if (cLoadTmp != null && !cLoadTmp.IsmIsActiveNull() && cLoadTmp.mIsActive && !cLoadTmp.IsmRuleCodeNull()
                                    && ValidCompTypeAndLoadTypeCombination(validCompTypes, validCompLoadTypes,
                                            GetCSISCSRCompartmentType(c), cLoadTmp.mRuleCode))
                            {
                                CompAndLoadsDS.CCompLoadAttr cTmp = CompartmentLoadsDSF.CCompLoadAttr(cLoadTmp);
                                if (cTmp != null && !cTmp.IsmFillingHeightTopOfHatchNull()
                                        && cTmp.mFillingHeightTopOfHatch > maxFillingHeightTopOfHatch)
                                {
                                    maxFillingHeightTopOfHatch = cTmp.mFillingHeightTopOfHatch;
                                    cLoadFound = cLoadTmp;
                                }
                            }
                        }


                        // A compartment with no qualifying load gets no load in the new condition.
                        // The type-16 copy sets the density passed here and copies the filling
                        // height unrounded.
                        if (cLoadFound != null)
                        {
                            // add comp load to new loading condition
                            CompAndLoadsDS.CCompLoad cLoadNew = CreateCompartmentLoad(ds, lcNew, c.C_OID);
                            CopyCompartmentLoadAttributes00to01(ds, cLoadFound, cLoadNew,
                                16, actualCargoDensityMass,
                                0.0, 0.0, 0.0, null, null);
                        }
                    }
                }
            }
        }

        //
        // update CSISCompAndLoads with type CSR Bulk and compartment loads versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0"
        private static void UpdateLoadsCSRBulk00to01(CsisShip ship, ArrayList loadingConditions, CompAndLoadsDS.CLoadCondition compartmentLoadLC)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            if (loadingConditions == null)
            {
                return;
            }
            if (compartmentLoadLC == null)
            {
                return;
            }

            string vesselID = ship.VesselID;
            CsisShipData cShipData = ship.ShipData;
            if (cShipData == null)
            {
                return;
            }
            // The frame table and ship data are needed for the hatch volume used by the density
            // and mass copies.
            CsisFrameTable cFrameTable = ship.FrameTable;
            if (cFrameTable == null)
            {
                return;
            }

            // The bulk carrier notation, 0 when missing, controls whether "BCB Homogeneous" and
            // the alternate conditions are created.
            int bulkCarrierNotation = GetClassNotationBulkCarraier(cShipData);

            // init hb1, hb2, mh and mhd for all compartments
            foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
            {
                // sort out bad DataRows
                if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if (c.IsC_OIDNull())
                {
                    continue;
                }

                // get compload rule 5 i.e highest hb1
                for (int identifier = 0; identifier < 4; identifier++)
                {
                    // Fills each compartment's mMh from an HB1 load's bulk cargo mass and its mMhd
                    // from an MH load's; with several such loads among identifiers 0..3, the last
                    // one wins. The later mass and density copies read these values, so this loop
                    // must come before the conditions are built.
                    CompAndLoadsDS.CCompLoad compLoadTmp = CompartmentLoadsDSF.GetCompLoad(ds, c, AnalysisTypeEnum.All, identifier);
                    if (compLoadTmp == null || compLoadTmp.IsmRuleCodeNull())
                    {
                        continue;
                    }
                    if (compLoadTmp.mRuleCode != BulkLoadType.HB1 && compLoadTmp.mRuleCode != BulkLoadType.MH)
                    {
                        continue;
                    }
                    CompAndLoadsDS.CCompLoadAttr clAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoadTmp);
                    if (clAttr == null || clAttr.IsmBulkCargoMassNull())
                    {
                        continue;
                    }
                    CompAndLoadsDS.CCompAttr[] compAttrRow = c.GetCCompAttrRows();
                    if (compAttrRow == null || compAttrRow.Length <= 0)
                    {
                        continue;
                    }
                    if (compLoadTmp.mRuleCode == BulkLoadType.HB1)
                    {
                        compAttrRow[0].mMh = clAttr.mBulkCargoMass;
                    }
                    else if (compLoadTmp.mRuleCode == BulkLoadType.MH)
                    {
                        compAttrRow[0].mMhd = clAttr.mBulkCargoMass;
                    }
                }
            }

            // Two passes over the "<All>" conditions. Pass 0 builds seagoing conditions and pass 1
            // fatigue conditions, each with its own condition type and names.
            for (int isFatigue = 0; isFatigue < 2; isFatigue++)
            {
                bool fatigueCase = (isFatigue == 1);
                // Counts the homogeneous conditions handled in the seagoing pass. It is reset at
                // the start of each pass and never incremented in the fatigue pass.
                int lcsAdded = 0;

                // HOMOGENEOUS, MFULL, ALTERNATE, BALLAST, HEAVY BALLAST
                for (int i = 0; i < loadingConditions.Count; i++)
                {
                    CompAndLoadsDS.CLoadCondition lc = (CompAndLoadsDS.CLoadCondition)loadingConditions[i];
                    if (lc.IsmLoadingTypeNull())
                    {
                        continue;
                    }
                    bool newLCAdded = false;
                    string lcName = "";
                    string stillWaterBMCurve = "";
                    ArrayList validCompTypes = new ArrayList();
                    ArrayList validCompLoadTypes = new ArrayList();
                    // Holds the LoadingType written to the new condition. For the repeated
                    // homogeneous seagoing visit it is MFULL, not HOMOGENEOUS.
                    int version = 0;
                    switch (lc.mLoadingType)
                    {
                        case LoadingType.HOMOGENEOUS:
                            newLCAdded = true;
                            // Fatigue pass: one "Homogeneous" condition per homogeneous source. It
                            // accepts HB1 loads in type 2 compartments and FULL, WELLDEC or
                            // BALLAST loads in types 4 and 5.
                            if (fatigueCase)
                            {
                                lcName = "Homogeneous";
                                version = LoadingType.HOMOGENEOUS;
                                stillWaterBMCurve = "Bulk,Fatigue,Homogenous";

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.HB1);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.BALLAST);
                            }
                            else
                            {
                                // Seagoing pass: the first homogeneous source is processed twice.
                                // On the first visit (counter 0) it creates "BCB Homogeneous",
                                // unless the notation is CLASSIFIED_BC_COMPLIMENTARY_10_0, in
                                // which case nothing is created. The counter then becomes 1 and
                                // i-- repeats the same source, which now creates "BC MFull". Any
                                // later homogeneous source creates another "BC MFull".
                                if (lcsAdded == 0)
                                {
                                    if (bulkCarrierNotation == ClassNotationBulkCarrier.CLASSIFIED_BC_COMPLIMENTARY_10_0)
                                    {
                                        newLCAdded = false;
                                    }
                                    else
                                    {
                                        lcName = "BCB Homogeneous";
                                        version = LoadingType.HOMOGENEOUS;
                                        stillWaterBMCurve = "Bulk,Seagoing";

                                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.HB1);
                                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                    }
                                }
                                else
                                {
                                    lcName = "BC MFull";
                                    version = LoadingType.MFULL;
                                    stillWaterBMCurve = "Bulk,Seagoing";

                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.HB1);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                }
                                lcsAdded++;
                                // Stepping i back once is what causes the repeat. With the counter
                                // at 2 or more, the loop moves on normally.
                                if (!fatigueCase && lcsAdded == 1)
                                {
                                    i--;
                                }
                            }
                            break;
                        case LoadingType.ALTERNATE:
                            // Alternate conditions are built only for the NOT_CLASSIFIED_BC_10_0
                            // notation; under any other notation the source is ignored in both
                            // passes.
                            if (bulkCarrierNotation == ClassNotationBulkCarrier.NOT_CLASSIFIED_BC_10_0)
                            {
                                newLCAdded = true;
                                version = LoadingType.ALTERNATE;
                                if (fatigueCase)
                                {
                                    lcName = "Alternate";
                                    stillWaterBMCurve = "Bulk,Fatigue,Alternate";

                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.MH);

                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.FULL);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.WELLDEC);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.BALLAST);
                                }
                                else
                                {
                                    lcName = "BCA Alternate";
                                    stillWaterBMCurve = "Bulk,Seagoing";
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.MH);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                    AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                }
                            }
                            break;
                        case LoadingType.BALLAST:
                            newLCAdded = true;
                            version = LoadingType.BALLAST;
                            // Ballast accepts compartment types 1, 4 and 5 in the fatigue pass and
                            // types 1, 4 and 6 in the seagoing pass, each with FULL, WELLDEC or
                            // BALLAST loads.
                            if (fatigueCase)
                            {
                                lcName = "Ballast";
                                stillWaterBMCurve = "Bulk,Fatigue,Ballast";

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.BALLAST);

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.BALLAST);
                            }
                            else
                            {
                                lcName = "BC Ballast";
                                stillWaterBMCurve = "Bulk,Seagoing";

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.BALLAST);

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 6, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 6, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 6, BulkLoadType.BALLAST);
                            }
                            break;
                        case LoadingType.HEAVY_BALLAST:
                            newLCAdded = true;
                            version = LoadingType.HEAVY_BALLAST;
                            // Heavy ballast uses the ballast sets plus type 2 compartments with
                            // the same three load kinds.
                            if (fatigueCase)
                            {
                                lcName = "Heavy ballast";
                                stillWaterBMCurve = "Bulk,Fatigue,Heavy ballast";

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.BALLAST);

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 5, BulkLoadType.BALLAST);
                            }
                            else
                            {
                                lcName = "BC Heavy ballast";
                                stillWaterBMCurve = "Bulk,Seagoing";

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 1, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 2, BulkLoadType.BALLAST);

                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 4, BulkLoadType.BALLAST);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 6, BulkLoadType.FULL);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 6, BulkLoadType.WELLDEC);
                                AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 6, BulkLoadType.BALLAST);
                            }

                            // copy drafts for the LC Heavy Ballast
                            if (cShipData.CVesselShipDataAttr != null)
                            {
                                // The source condition's drafts overwrite the ship's mThba and
                                // mThbf. This happens in both passes with the same values, and
                                // with several heavy ballast sources the last one wins.
                                if (!lc.IsmTAftNull())
                                {
                                    cShipData.CVesselShipDataAttr.mThba = lc.mTAft;
                                }
                                if (!lc.IsmTForwardNull())
                                {
                                    cShipData.CVesselShipDataAttr.mThbf = lc.mTForward;
                                }
                            }
                            break;
                    }

                    if (newLCAdded)
                    {
                        // The condition type tells the copy helpers which pass they are in.
                        int lcType = LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING;
                        if (fatigueCase)
                        {
                            lcType = LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE;
                        }
                        CompAndLoadsDS.CLoadCondition lcNew = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                            vesselID, lcType, lcName, LoadConditionAttr.VERSION_200);
                        CopyLoadingConditionsAttributes00to01(ds, lc, lcNew);
                        // Set right after creation, because CopyCompLoadTypeCSRBulk00to01 and the
                        // other helpers read mLoadingType and mType from the load's condition and
                        // return without writing when either is null.
                        lcNew.mLoadingType = version;
                        lcNew.mStillWaterBMCurve = stillWaterBMCurve;
                        foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
                        {
                            // sort out bad DataRows
                            if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                            {
                                continue;
                            }
                            if (c.IsC_OIDNull())
                            {
                                continue;
                            }
                            int compartmentType = GetCSISCSRCompartmentType(c);
                            if (!validCompTypes.Contains(compartmentType))
                            {
                                continue;
                            }
                            CompAndLoadsDS.CCompLoad cLoadTmp1 = null;
                            // Scans identifiers 0..3 and keeps the last valid, active load, so
                            // identifier 3 beats identifier 1 when both qualify.
                            for (int identifier = 0; identifier < 4; identifier++)
                            {
                                CompAndLoadsDS.CCompLoad cLoadTmp = CompartmentLoadsDSF.GetCompLoad(ds,
                                    c, AnalysisTypeEnum.All, identifier);

                                // careful only one loading condition in lcNew
                                if (cLoadTmp != null && !cLoadTmp.IsmIsActiveNull() && cLoadTmp.mIsActive && !cLoadTmp.IsmRuleCodeNull()
                                        && ValidCompTypeAndLoadTypeCombination(validCompTypes, validCompLoadTypes,
                                                GetCSISCSRCompartmentType(c), cLoadTmp.mRuleCode))
                                {
                                    cLoadTmp1 = cLoadTmp;
                                }
                            }

                            if (cLoadTmp1 != null)
                            {
                                // add comp load to new loading condition
                                CompAndLoadsDS.CCompLoad cLoadNew = CreateCompartmentLoad(ds, lcNew, c.C_OID);
                                // Bulk branch of the copy: the helpers derive load type, density,
                                // filling height, mass and angle of repose. The ship data and
                                // frame table are passed on for hatch volumes.
                                CopyCompartmentLoadAttributes00to01(ds, cLoadTmp1, cLoadNew, lcType, 0.0, 0.0, 0.0, 0.0, cShipData, cFrameTable);
                            }
                        }
                    }
                }
            }
        }

        //
        // update CSISCompAndLoads with type MELVENIX and compartment loads versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0"
        private static void UpdateLoadsMELVENIX00to01(CsisShip ship, ArrayList loadingConditions, CompAndLoadsDS.CLoadCondition compartmentLoadLC)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            if (loadingConditions == null)
            {
                return;
            }
            if (compartmentLoadLC == null)
            {
                return;
            }
            // Creates the MELVENIX dynamics condition from the compartment-load input loads, then adds
            // Full load, Ballast, Homogeneous and Alternate FE conditions from the "All"
            // conditions.
            string vesselID = ship.VesselID;

            CsisShipData cShipData = ship.ShipData;
            if (cShipData == null)
            {
                return;
            }

            CompAndLoadsDS.CCompLoad[] compartmentLoadsRows = compartmentLoadLC.GetCCompLoadRows();

            CompAndLoadsDS.CLoadCondition lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                vesselID, LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_DYNAMICS, "Prescriptive", LoadConditionAttr.VERSION_200);

            if (compartmentLoadsRows != null)
            {
                // from comp loads in loading conditions named All
                foreach (CompAndLoadsDS.CCompLoad cLoad in compartmentLoadsRows)
                {
                    // if the compartment is not valid do not add it
                    if (cLoad.IsrCompartmentNull() || cLoad.rCompartment == "")
                    {
                        continue;
                    }
                    // Loads whose compartment id no longer resolves are skipped; the pre-0.0
                    // MELVENIX path checks only for an empty id.
                    if (CompartmentsDSF.GetCompartmentByOID(ds, cLoad.rCompartment) == null)
                    {
                        continue;
                    }
                    // create dynamic properities
                    double Tr = 0.0;
                    double Kr = 0.0;
                    double GM = 0.0;
                    // Defaults from the breadth B: Kr = 0.39·B, and GM = 0.12·B for tanker or bulk
                    // notations or 0.07·B otherwise, each rounded to 3 decimals. Tr has no
                    // default, and all three stay 0 when B is null.
                    if (!cShipData.CVesselPrincipleDataAttr.IsmBNull())
                    {
                        Kr = Math.Round(0.39 * cShipData.CVesselPrincipleDataAttr.mB, 3, MidpointRounding.AwayFromZero);
                        if (GetClassNotationTanker(cShipData) > 0 || GetClassNotationBulkCarraier(cShipData) > 0)
                        {
                            GM = Math.Round(0.12 * cShipData.CVesselPrincipleDataAttr.mB, 3, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            GM = Math.Round(0.07 * cShipData.CVesselPrincipleDataAttr.mB, 3, MidpointRounding.AwayFromZero);
                        }
                    }

                    // Values from a matching "<All>" condition then override these defaults field
                    // by field, wherever that condition has them.
                    GetDynamicCompartmentLoadAttributesRendaFen(ds, cLoad, loadingConditions,
                            ref Tr, ref Kr, ref GM);

                    // create a comp load for the new loading condition 1, all compartments get a load here
                    CompAndLoadsDS.CCompLoad clNew1 = CreateCompartmentLoad(ds, lc1, cLoad.rCompartment);
                    CopyCompartmentLoadAttributes00to01(ds, cLoad, clNew1, LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_DYNAMICS,
                            0.0, Tr, Kr, GM, null, null);
                }
            }

            // FULL LOAD, BALLAST, HOMOGENEOUS, ALTERNATE
            foreach (CompAndLoadsDS.CLoadCondition lc in loadingConditions)
            {
                // FE part: FULL_LOAD, BALLAST, HOMOGENEOUS and ALTERNATE sources each yield one
                // MELVENIX FE condition; other loading types add nothing.
                if (lc.IsmLoadingTypeNull())
                {
                    continue;
                }
                bool newLCAdded = false;
                string lcName = "";
                string stillWaterBMCurve = "";
                ArrayList validCompTypes = new ArrayList();
                ArrayList validCompLoadTypes = new ArrayList();
                switch (lc.mLoadingType)
                {
                    case LoadingType.FULL_LOAD:
                        newLCAdded = true;
                        lcName = "Full load";
                        stillWaterBMCurve = "1A1,Fatigue,Full load";

                        // A compartment type of 0 is a wildcard in the match. So Full load takes
                        // every compartment whose load type is 2, and Ballast every one with load
                        // type 1, whatever its category.
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 0, 2);

                        break;
                    case LoadingType.BALLAST:
                        newLCAdded = true;
                        lcName = "Ballast";
                        stillWaterBMCurve = "1A1,Fatigue,Ballast";

                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 0, 1);

                        break;
                    case LoadingType.HOMOGENEOUS:
                        newLCAdded = true;
                        lcName = "Homogeneous";
                        stillWaterBMCurve = "1A1,Fatigue,Full load";

                        // Homogeneous accepts categories 8, 9, 10 and 18 with load types 5 or 7;
                        // Alternate accepts the same categories with load type 8.
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 8, 5);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 8, 7);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 9, 5);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 9, 7);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 10, 5);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 10, 7);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 18, 5);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 18, 7);
                        break;
                    case LoadingType.ALTERNATE:
                        newLCAdded = true;
                        lcName = "Alternate";
                        stillWaterBMCurve = "1A1,Fatigue,Full load";

                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 8, 8);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 9, 8);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 10, 8);
                        AddValidCompTypeAndCompLoadTypeCombination(validCompTypes, validCompLoadTypes, 18, 8);

                        break;
                }

                if (newLCAdded)
                {
                    CompAndLoadsDS.CLoadCondition lcNew = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(),
                        vesselID, LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_FE, lcName, LoadConditionAttr.VERSION_200);
                    CopyLoadingConditionsAttributes00to01(ds, lc, lcNew);
                    // Unlike the CSR builders, this one copies the loading type straight from the
                    // source.
                    lcNew.mLoadingType = lc.mLoadingType;
                    lcNew.mStillWaterBMCurve = stillWaterBMCurve;
                    foreach (CompAndLoadsDS.CCompartment c in ds.CCompartmentTable)
                    {
                        // sort out bad DataRows
                        if (c.RowState == DataRowState.Deleted || c.RowState == DataRowState.Detached)
                        {
                            continue;
                        }
                        if (c.IsC_OIDNull())
                        {
                            continue;
                        }
                        // get the compartment load
                        CompAndLoadsDS.CCompLoad cLoadTmp1 = null;
                        // Searches the loads of the compartment-load input condition, not those of
                        // the source condition. It takes the first load for this compartment whose
                        // load type is valid for the compartment's category and stops there.
                        for (int i = 0; i < compartmentLoadsRows.Length && cLoadTmp1 == null; i++)
                        {
                            CompAndLoadsDS.CCompLoad cLoadTmp = compartmentLoadsRows[i];
                            if (cLoadTmp != null && !cLoadTmp.IsrCompartmentNull() && cLoadTmp.rCompartment == c.C_OID)
                            {
                                CompAndLoadsDS.CCompLoadAttr clAttrTmp = CompartmentLoadsDSF.CCompLoadAttr(cLoadTmp);
                                if (clAttrTmp != null && !clAttrTmp.IsmCompLoadTypeNull()
                                        && ValidCompTypeAndLoadTypeCombination(validCompTypes, validCompLoadTypes,
                                                GetCSISCompartmentCategory(c), clAttrTmp.mCompLoadType))
                                {
                                    cLoadTmp1 = cLoadTmp;
                                }
                            }
                        }

                        if (cLoadTmp1 != null)
                        {
                            CompAndLoadsDS.CCompLoad cLoadNew = CreateCompartmentLoad(ds, lcNew, c.C_OID);
                            // The FE branch copies load type, density, filling height (unrounded),
                            // bulk cargo mass and angle of repose, with nulls written as 0.
                            CopyCompartmentLoadAttributes00to01(ds, cLoadTmp1, cLoadNew, LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_FE,
                                    0.0, 0.0, 0.0, 0.0, null, null);
                        }
                    }
                }
            }
        }

        //
        // update CSISShip compartment loads attributes from versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0" for FEA Tank CSR
        //
        // for the FEA loading conditions "LC x"
        private static void UpdateLoadsCSRTankFEA00to01(CompAndLoadsDS ds)
        {
            // sanity checks
            if (ds == null)
            {
                return;
            }

            // for each fea loading conditions "LC x" retrieve the single compartment component load
            // retrieve the tank and the original pressure relief valve settings
            // retrieve the tank and the revised pressure relief valve settings
            // iterate over the smallest, second smallest and longest compartment components loads with type Cargo Oil or Fuel Oil
            // Select the one with closest density to "LC x" and copy attributes

            foreach (CompAndLoadsDS.CLoadCondition lc in ds.CLoadConditionTable)
            {
                // sort out not fea Tanker loading conditions
                if (lc.RowState == DataRowState.Detached || lc.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // Only live tank conditions with a non-empty assembly id are visited, and each of
                // their compartment loads is updated on its own.
                if (lc.IsmTypeNull() || lc.mType != LoadConditionAttrType.TYPE_LOADCONDITION_TANK)
                {
                    continue;
                }
                if (lc.IsmAssemblyIdNull() || lc.mAssemblyId == "")
                {
                    continue;
                }

                // apply changes
                CompAndLoadsDS.CCompLoad[] cLoadRows = lc.GetCCompLoadRows();
                if (cLoadRows != null && cLoadRows.Length > 0)
                {
                    foreach (CompAndLoadsDS.CCompLoad cLoad in cLoadRows)
                    {
                        UpdateCompartmentLoadCSRTankFEA00to01(ds, cLoad);
                    }
                }
            }
        }

        //
        // update CSISCompartment load attributes versions "0.0.0.0"
        // to compartment loads attributes version "1.0.0" for FEA Tank CSR

        // This is to update a single CSIS Tanker CSR loading condition "LC x",
        // depending of density of mass only compartment load "LCx", and the filling height in each compartment
        //
        // Example:
        // LCall: 18 compartments with fuel oil, fill hts: 
        //      10 in group LC1..3, 8 in group LC4..5
        // LC4(group LC1..3) and LC4(group LC4..5), densities:
        //      LC4 group 1..3 = 0.95, LC4 group 4..5 = 0.7
        // activate LCx: 
        //      LC4 group 1..3(one smallest compartment, one longest)
        //      LC4 groug 4..5(one smallest compartment, one longest)
        private static void UpdateCompartmentLoadCSRTankFEA00to01(CompAndLoadsDS ds, CompAndLoadsDS.CCompLoad compLoad)
        {
            // sanity checks
            if (ds == null)
            {
                return;
            }
            if (compLoad == null)
            {
                return;
            }
            if (compLoad.IsrCompartmentNull())
            {
                return;
            }
            CompAndLoadsDS.CCompartment compartment = CompartmentsDSF.GetCompartmentByOID(ds, compLoad.rCompartment);
            if (compartment == null)
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cAttrOrg = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
            if (cAttrOrg == null)
            {
                return;
            }
            // Needs the load's type and density; without either, nothing changes.
            if (cAttrOrg.IsmCompLoadTypeNull() || cAttrOrg.IsmDensityStowageRateNull())
            {
                return;
            }
            int compLoadType = cAttrOrg.mCompLoadType;
            double density = cAttrOrg.mDensityStowageRate;

            ArrayList ruleCodes = new ArrayList();
            ArrayList densities = new ArrayList();
            ArrayList originalPressureReliefValveSetting = new ArrayList();
            ArrayList originalStaticOverpressureSD = new ArrayList();
            // Gathers candidates from the compartment's active loads for analysis types 0..2. A
            // load of type 1 accepts only candidates with rule code 1, and a load of any other
            // type accepts only candidates whose rule code is not 1.
            for (int i = 0; i < 3; i++)
            {
                CompAndLoadsDS.CCompLoad cTmp = CompartmentLoadsDSF.GetCompLoad(ds, compartment, AnalysisTypeEnum.All, i);
                if (cTmp == null || cTmp.IsmIsActiveNull() || !cTmp.mIsActive || cTmp.IsmRuleCodeNull())
                {
                    continue;
                }
                int cRuleCode = cTmp.mRuleCode;

                if (compLoadType == 1 && cRuleCode != 1
                        || compLoadType != 1 && cRuleCode == 1)
                {
                    continue;
                }

                ruleCodes.Add(cRuleCode);
                // Density, valve setting and static overpressure are read through
                // CompartmentLoadsDSF.GetDouble and stored at the same index, so the three lists
                // stay aligned with ruleCodes.
                densities.Add(CompartmentLoadsDSF.GetDouble(cTmp, AttrCompLoad.IDAD_COMPLOAD_DENSITY_STOW_RATE));
                originalPressureReliefValveSetting.Add(CompartmentLoadsDSF.GetDouble(cTmp,
                          AttrCompLoad.IDAD_COMPLOAD_PRESSURE_VALVE_SETTING_S));
                originalStaticOverpressureSD.Add(CompartmentLoadsDSF.GetDouble(cTmp,
                          AttrCompLoad.IDAD_COMPLOAD_STATIC_OVERPRESSURE_SD));
            }

            // A single candidate is copied without comparing densities.
            if (ruleCodes.Count == 1)
            {
                cAttrOrg.mPressureValveSettingS = (double)originalPressureReliefValveSetting[0];
                cAttrOrg.mStaticOverpressureSD = (double)originalStaticOverpressureSD[0];
                return;
            }
            if (ruleCodes.Count > 0)
            {
                // With several candidates, the one whose density is nearest the load's own wins,
                // the first on a tie. With density 0.95 and candidates 0.7 and 0.9, the
                // differences are 0.25 and 0.05, so index 1 supplies both values. With no
                // candidates, the load keeps its values.
                double minDensDiff = 9.999E+100;
                int index = 0;
                for (int i = 0; i < ruleCodes.Count; i++)
                {
                    double densDiff = Math.Abs(density - (double)densities[i]);
                    if (densDiff < minDensDiff)
                    {
                        minDensDiff = densDiff;
                        index = i;
                    }
                }

                cAttrOrg.mPressureValveSettingS = (double)originalPressureReliefValveSetting[index];
                cAttrOrg.mStaticOverpressureSD = (double)originalStaticOverpressureSD[index];
            }


        }

        //
        // update CSISShip hatch cover array attributes from versions "6.0.0"
        // to hatch cover array attributes version "7.0.0"
        private static void UpdateHatchCovers06to07(CsisShip ship)
        {
            // sanity checks
            if (ship == null)
            {
                return;
            }
            if (ship.CompAndLoads == null)
            {
                return;
            }
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            if (ds == null)
            {
                return;
            }
            // Breadth B, 0 when missing.
            double b = 0.0;
            if (!ship.ShipData.CVesselPrincipleDataAttr.IsmBNull())
            {
                b = ship.ShipData.CVesselPrincipleDataAttr.mB;
            }
            foreach (CompAndLoadsDS.CHatchCoverArr hca in ds.CHatchCoverArrTable.Rows)
            {
                hca.mStanchionsPosInput = 1; // Set to default
                // All three stanchion positions become half the breadth times 1000, so B = 32.26
                // gives 16130. The input mode is set to 1 on every row in the table.
                hca.mStanchionPosAft = b / 2.0 * 1000.0;
                hca.mStanchionPosMid = b / 2.0 * 1000.0;
                hca.mStanchionPosFwd = b / 2.0 * 1000.0;
            }
        }


        //
        // utility functions
        //

        //
        // Add one combination of compartment type (int) and comp load type (int)
        // if valid both can be 0
        private static void AddValidCompTypeAndCompLoadTypeCombination(ArrayList validComTypes,
            ArrayList validCompLoadTypes, int compType, int compLoadType)
        {
            if (validComTypes == null)
            {
                return;
            }
            if (validCompLoadTypes == null)
            {
                return;
            }
            // Keeps the two lists parallel: index i in one pairs with index i in the other, which
            // ValidCompTypeAndLoadTypeCombination relies on. Duplicate pairs are allowed.
            validComTypes.Add(compType);
            validCompLoadTypes.Add(compLoadType);
        }

        /// <summary>
        /// True when some pair matches, meaning its compartment type is 0 or equals compType and
        /// its load type equals compLoadType. With pairs (3,2) and (0,1): type 3 with load 2
        /// passes, type 7 with load 1 and type 3 with load 1 pass through the wildcard, and type 3
        /// with load 4 fails. Only as many pairs as the shorter list holds are checked.
        /// </summary>
        private static bool ValidCompTypeAndLoadTypeCombination(ArrayList validComTypes,
                    ArrayList validCompLoadTypes, int compType, int compLoadType)
        {
            if (validComTypes == null)
            {
                return false;
            }
            if (validCompLoadTypes == null)
            {
                return false;
            }
            bool valid = false;
            for (int i = 0; i < validComTypes.Count && i < validCompLoadTypes.Count && !valid; i++)
            {
                valid = ((int)(validComTypes[i]) == 0 || (int)(validComTypes[i]) == compType)
                        && (int)(validCompLoadTypes[i]) == compLoadType;
            }
            return valid;
        }

        //
        // create and add a compartment load to the ship compartment loads / loading conditions data
        //
        private static CompAndLoadsDS.CCompLoad CreateCompartmentLoad(CompAndLoadsDS ds,
                    CompAndLoadsDS.CLoadCondition loadingCondition, string compartmentID)
        {
            // sanity checks
            if (ds == null)
            {
                return null;
            }
            if (loadingCondition == null)
            {
                return null;
            }
            // Only the empty string is caught here and returns null; other text that is not a GUID
            // makes the Guid constructor throw FormatException. A null result is harmless for the
            // callers, because the copy step returns on a null target.
            if (compartmentID == "")
            {
                return null;
            }
            // Both ids are parsed into Guids here.
            CompAndLoadsDS.CCompLoad ccl = csisCompAndLoadsDSF.CreateCompLoad(ds, Guid.NewGuid(),
                       new Guid(loadingCondition.C_OID), new Guid(compartmentID));
            if (ccl != null)
            {
                // The attribute accessor is called once on the new load and its result is dropped;
                // the later copy steps call it again to get the row they fill.
                CompartmentLoadsDSF.CCompLoadAttr(ccl);
            }
            return ccl;
        }

        //
        // copy compartment load attributes from version 0.0.0.0 (pre CSIS 1.0.0)
        // to compartment load attributes version 1.0.0
        //
        // and create the per loading condition only attributes
        private static void CopyCompartmentLoadAttributes00to01(CompAndLoadsDS ds,
            CompAndLoadsDS.CCompLoad fromCompLoad, CompAndLoadsDS.CCompLoad toCompLoad, int loadConditionType,
            double fatigueDensity, double Tr, double Kr, double GM, CsisShipData csisShipData,
            CsisFrameTable csisFrameTable)
        {
            // sanity checks
            if (ds == null)
            {
                return;
            }
            if (fromCompLoad == null)
            {
                return;
            }
            if (toCompLoad == null)
            {
                return;
            }
            // Requires attribute rows on both loads and a live lookup of the source load's
            // compartment; if any is missing, nothing is copied. The compartment's first geometry
            // row is required as well.
            CompAndLoadsDS.CCompLoadAttr cclAttrOrg = CompartmentLoadsDSF.CCompLoadAttr(fromCompLoad);
            CompAndLoadsDS.CCompLoadAttr cclAttrTo = CompartmentLoadsDSF.CCompLoadAttr(toCompLoad);
            CompAndLoadsDS.CCompartment compartment = CompartmentsDSF.GetCompartmentByOID(ds, fromCompLoad.rCompartment);
            if (cclAttrOrg == null || cclAttrTo == null || compartment == null)
            {
                return;
            }
            CompAndLoadsDS.CCompGeometryAttr[] componentGeomArray = compartment.GetCCompGeometryAttrRows();
            if (componentGeomArray == null || componentGeomArray.Length < 1)
            {
                return;
            }
            CompAndLoadsDS.CCompGeometryAttr cttrOrg = componentGeomArray[0];

            // The load condition type picks what to copy, and unlisted types leave the target
            // unchanged. fatigueDensity is used only by type 16, Tr/Kr/GM only by dynamics, and
            // the ship data and frame table only by the two bulk types.
            switch (loadConditionType)
            {
                case LoadConditionAttrType.TYPE_LOADCONDITION_TANK_FE:
                    // copy
                    cclAttrTo.mCompLoadType = ValidateCompartmentLoadTypeCSRTank(fromCompLoad.mRuleCode);
                    cclAttrTo.mDensityStowageRate = cclAttrOrg.mDensityStowageRate;
                    // The load type comes from the source rule code through
                    // ValidateCompartmentLoadTypeCSRTank. The filling height is rounded to a whole
                    // number with halves away from zero: 14.5 becomes 15 and 14.4 becomes 14.
                    cclAttrTo.mFillingHeightTopOfHatch = Math.Round(cclAttrOrg.mFillingHeightTopOfHatch, 0, MidpointRounding.AwayFromZero); // to keep current result

                    // special case, copy value from vessel owerpressure if both original values and vessel OverPressure exists
                    if (cclAttrOrg.IsmPressureValveSettingSNull())
                    {
                        // A source without a valve setting takes the compartment's
                        // mOverPressurePO, or 0 if that is null too; a present setting is copied
                        // as is.
                        if (!cttrOrg.IsmOverPressurePONull())
                        {
                            cclAttrTo.mPressureValveSettingS = cttrOrg.mOverPressurePO;
                        }
                        else
                        {
                            cclAttrTo.mPressureValveSettingS = 0.0;
                        }
                    }
                    else
                    {
                        cclAttrTo.mPressureValveSettingS = cclAttrOrg.mPressureValveSettingS;
                    }

                    if (!cclAttrOrg.IsmStaticOverpressureSDNull())
                    {
                        cclAttrTo.mStaticOverpressureSD = cclAttrOrg.mStaticOverpressureSD;
                    }
                    else
                    {
                        cclAttrTo.mStaticOverpressureSD = 0.0;
                    }
                    break;
                case 16:
                    cclAttrTo.mCompLoadType = ValidateCompartmentLoadTypeCSRTank(fromCompLoad.mRuleCode);
                    // Type 16 takes the density computed by the caller and copies the filling
                    // height without rounding.
                    cclAttrTo.mDensityStowageRate = fatigueDensity;
                    cclAttrTo.mFillingHeightTopOfHatch = cclAttrOrg.mFillingHeightTopOfHatch;
                    break;
                case LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING:
                case LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE:
                    // Order matters: the type copy runs first, because the density, mass and
                    // angle-of-repose copies branch on the target's mCompLoadType and return early
                    // while it is null. Permeability is then fixed at 0.3.
                    CopyCompLoadTypeCSRBulk00to01(fromCompLoad, toCompLoad, compartment);
                    CopyCompLoadDensityCSRBulk00to01(ds, fromCompLoad, toCompLoad, compartment, csisShipData, csisFrameTable);
                    CopyCompLoadFillingHeightCSRBulk00to01(fromCompLoad, toCompLoad, compartment);
                    CopyCompLoadMassCSRBulk00to01(ds, fromCompLoad, toCompLoad, compartment, csisShipData, csisFrameTable);
                    CopyCompLoadAngleOfReposeCSRBulk00to01(ds, fromCompLoad, toCompLoad, compartment);
                    cclAttrTo.mPermeability = 0.3;
                    break;
                case LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_DYNAMICS:       // dynamics
                    if (cclAttrOrg.IsmCompLoadTypeNull())
                    {
                        cclAttrTo.mCompLoadType = 0;
                    }
                    else
                    {
                        // Dynamics copy: the load type is filtered through
                        // ValidateCompartmentLoadTypeMELVENIX, every other value is copied with
                        // nulls as 0, and the filling height is rounded to a whole number as in
                        // the tank branch.
                        cclAttrTo.mCompLoadType = ValidateCompartmentLoadTypeMELVENIX(cclAttrOrg.mCompLoadType);
                    }
                    if (!cclAttrOrg.IsmDensityStowageRateNull())
                    {
                        cclAttrTo.mDensityStowageRate = cclAttrOrg.mDensityStowageRate;
                    }
                    else
                    {
                        cclAttrTo.mDensityStowageRate = 0.0;
                    }
                    if (!cclAttrOrg.IsmFillingHeightTopOfHatchNull())
                    {
                        cclAttrTo.mFillingHeightTopOfHatch = Math.Round(cclAttrOrg.mFillingHeightTopOfHatch, 0, MidpointRounding.AwayFromZero); // to keep current result
                    }
                    else
                    {
                        cclAttrTo.mFillingHeightTopOfHatch = 0.0;
                    }
                    if (!cclAttrOrg.IsmBulkCargoMassNull())
                    {
                        cclAttrTo.mBulkCargoMass = cclAttrOrg.mBulkCargoMass;
                    }
                    else
                    {
                        cclAttrTo.mBulkCargoMass = 0.0;
                    }
                    if (!cclAttrOrg.IsmAngleOfReposeNull())
                    {
                        cclAttrTo.mAngleOfRepose = cclAttrOrg.mAngleOfRepose;
                    }
                    else
                    {
                        cclAttrTo.mAngleOfRepose = 0.0;
                    }
                    if (!cclAttrOrg.IsmPermeabilityNull())
                    {
                        cclAttrTo.mPermeability = cclAttrOrg.mPermeability;
                    }
                    else
                    {
                        cclAttrTo.mPermeability = 0.0;
                    }
                    if (!cclAttrOrg.IsmDblBottomStressBottomNull())
                    {
                        cclAttrTo.mDblBottomStressBottom = cclAttrOrg.mDblBottomStressBottom;
                    }
                    else
                    {
                        cclAttrTo.mDblBottomStressBottom = 0.0;
                    }
                    if (!cclAttrOrg.IsmDblBottomStressInnerNull())
                    {
                        cclAttrTo.mDblBottomStressInner = cclAttrOrg.mDblBottomStressInner;
                    }
                    else
                    {
                        cclAttrTo.mDblBottomStressInner = 0.0;
                    }
                    if (!cclAttrOrg.IsmStillWaterBendMomNull())
                    {
                        cclAttrTo.mStillWaterBendMom = cclAttrOrg.mStillWaterBendMom;
                    }
                    else
                    {
                        cclAttrTo.mStillWaterBendMom = 0.0;
                    }
                    // Roll period, roll radius of gyration and GM come from the arguments, not
                    // from the source load.
                    cclAttrTo.mRollPeriod = Tr;
                    cclAttrTo.mRollRadiusOfGyration = Kr;
                    cclAttrTo.mMetacentricHeight = GM;
                    break;
                case LoadConditionAttrType.TYPE_LOADCONDITION_MELVENIX_FE:       // fe
                    if (cclAttrOrg.IsmCompLoadTypeNull())
                    {
                        cclAttrTo.mCompLoadType = 0;
                    }
                    else
                    {
                        cclAttrTo.mCompLoadType = ValidateCompartmentLoadTypeMELVENIX(cclAttrOrg.mCompLoadType);
                    }
                    if (!cclAttrOrg.IsmDensityStowageRateNull())
                    {
                        cclAttrTo.mDensityStowageRate = cclAttrOrg.mDensityStowageRate;
                    }
                    else
                    {
                        cclAttrTo.mDensityStowageRate = 0.0;
                    }
                    if (!cclAttrOrg.IsmFillingHeightTopOfHatchNull())
                    {
                        // The FE copy writes fewer fields than dynamics and keeps the filling
                        // height unrounded.
                        cclAttrTo.mFillingHeightTopOfHatch = cclAttrOrg.mFillingHeightTopOfHatch;
                    }
                    else
                    {
                        cclAttrTo.mFillingHeightTopOfHatch = 0.0;
                    }
                    if (!cclAttrOrg.IsmBulkCargoMassNull())
                    {
                        cclAttrTo.mBulkCargoMass = cclAttrOrg.mBulkCargoMass;
                    }
                    else
                    {
                        cclAttrTo.mBulkCargoMass = 0.0;
                    }
                    if (!cclAttrOrg.IsmAngleOfReposeNull())
                    {
                        cclAttrTo.mAngleOfRepose = cclAttrOrg.mAngleOfRepose;
                    }
                    else
                    {
                        cclAttrTo.mAngleOfRepose = 0.0;
                    }
                    break;
            }
        }

        //
        // used when copying compartment load values bulk compartment and csr bulk loadingconditions from 0.0.0.0
        //
        // get the CSIS comp load from a compartment with certain load type (only one all dense etc.)
        private static CompAndLoadsDS.CCompLoad GetCompartmentLoadCSRBulk00(CompAndLoadsDS ds,
                     CompAndLoadsDS.CCompartment compartment, int loadType)
        {
            // sanity checks
            if (ds == null)
            {
                return null;
            }
            if (compartment == null)
            {
                return null;
            }


            // find the first comp load with the given load type
            CompAndLoadsDS.CCompLoad compLoad = null;
            // Checks identifiers 0..3 and returns the first load whose rule code equals loadType;
            // returns null when none matches.
            for (int identifier = 0; identifier < 4 && compLoad == null; identifier++)
            {
                CompAndLoadsDS.CCompLoad clTmp = CompartmentLoadsDSF.GetCompLoad(ds,
                        compartment, AnalysisTypeEnum.All, identifier);
                if (clTmp != null && !clTmp.IsmRuleCodeNull() && clTmp.mRuleCode == loadType)
                {
                    compLoad = clTmp;
                }
            }
            return compLoad;
        }

        //
        // used when copying compartment load attributes bulk compartment and csr bulk loadingconditions from 0.0.0.0
        //
        // copy the load type (rulecode) from a CSIS Data Set version 0.0.0.0 (pre CSIS 1.0.0)
        // to a CSIS Data Set version 1.0.0 for bulk compartments and csr bulk loadingconditions
        private static void CopyCompLoadTypeCSRBulk00to01(CompAndLoadsDS.CCompLoad fromCompLoad,
            CompAndLoadsDS.CCompLoad toCompLoad, CompAndLoadsDS.CCompartment compartment)
        {
            // sanity checks
            if (fromCompLoad == null)
            {
                return;
            }
            if (toCompLoad == null)
            {
                return;
            }
            if (compartment == null)
            {
                return;
            }
            if (fromCompLoad.IsmRuleCodeNull())
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cclAttrTo = CompartmentLoadsDSF.CCompLoadAttr(toCompLoad);
            if (cclAttrTo == null)
            {
                return;
            }
            // The target's own condition supplies the loading type and tells whether this is the
            // fatigue pass; a null in either means no type is written.
            CompAndLoadsDS.CLoadCondition clCTmp = toCompLoad.CLoadCondition;
            if (clCTmp == null || clCTmp.IsmLoadingTypeNull() || clCTmp.IsmTypeNull())
            {
                return;
            }
            int loadingType = clCTmp.mLoadingType;
            bool isFatigueLC = (clCTmp.mType == LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE);
            int compartmentType = GetCSISCSRCompartmentType(compartment);

            switch (fromCompLoad.mRuleCode)
            {
                // HB1 becomes CARGO, except in a seagoing HOMOGENEOUS condition, where it becomes
                // WB. So "BCB Homogeneous" gets WB, while "BC MFull" (loading type MFULL) and the
                // fatigue "Homogeneous" get CARGO.
                case BulkLoadType.HB1:
                    if (isFatigueLC)
                    {
                        cclAttrTo.mCompLoadType = CompartmentLoadType.CARGO;
                    }
                    else if (loadingType == LoadingType.HOMOGENEOUS)
                    {
                        cclAttrTo.mCompLoadType = CompartmentLoadType.WB;
                    }
                    else
                    {
                        cclAttrTo.mCompLoadType = CompartmentLoadType.CARGO;
                    }
                    break;
                case BulkLoadType.MH:
                    cclAttrTo.mCompLoadType = CompartmentLoadType.CARGO_BALLAST;
                    break;
                case BulkLoadType.BALLAST:          // ballast
                case BulkLoadType.WELLDEC:          // welldeck
                case BulkLoadType.FULL:             // full
                    // FULL, WELLDEC and BALLAST loads map by the compartment's CSR type: 4 gives
                    // 16, 9 gives 19, 5 gives 18, and any other type gives 1.
                    switch (compartmentType)
                    {
                        case 4:
                            cclAttrTo.mCompLoadType = 16;
                            break;
                        case 9:
                            cclAttrTo.mCompLoadType = 19;
                            break;
                        case 5:
                            cclAttrTo.mCompLoadType = 18;
                            break;
                        default:
                            cclAttrTo.mCompLoadType = 1;
                            break;
                    }
                    break;
                default:            // unknown should not happen since csis ds restricts the setting of comp loads, use default
                    cclAttrTo.mCompLoadType = 0;
                    break;
            }
        }

        //
        // used when copying compartment load values bulk compartment and csr bulk loadingconditions from 0.0.0.0
        //
        // copy the cargo density from a CSIS Data Set version 0.0.0.0 (pre CSIS 1.0.0)
        // to a CSIS Data Set version 1.0.0 for bulk compartments and csr bulk loadingconditions
        private static void CopyCompLoadDensityCSRBulk00to01(CompAndLoadsDS ds,
            CompAndLoadsDS.CCompLoad fromCompLoad, CompAndLoadsDS.CCompLoad toCompLoad,
            CompAndLoadsDS.CCompartment compartment, CsisShipData csisShipData, CsisFrameTable csisFrameTable)
        {
            // sanity checks
            if (fromCompLoad == null)
            {
                return;
            }
            if (toCompLoad == null)
            {
                return;
            }
            if (compartment == null)
            {
                return;
            }
            if (csisShipData == null)
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cclAttrOrg = CompartmentLoadsDSF.CCompLoadAttr(fromCompLoad);
            // Returns without writing when the source has no density or the target has no load
            // type yet.
            if (cclAttrOrg == null || cclAttrOrg.IsmDensityStowageRateNull())
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cclAttrTo = CompartmentLoadsDSF.CCompLoadAttr(toCompLoad);
            if (cclAttrTo == null || cclAttrTo.IsmCompLoadTypeNull())
            {
                return;
            }
            CompAndLoadsDS.CLoadCondition clCTmp = toCompLoad.CLoadCondition;
            if (clCTmp == null || clCTmp.IsmLoadingTypeNull() || clCTmp.IsmTypeNull())
            {
                return;
            }
            bool isFatigueLC = (clCTmp.mType == LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE);
            int compLoadType = cclAttrTo.mCompLoadType;

            switch (compLoadType)
            {
                case CompartmentLoadType.CARGO:             // bulk cargo
                    if (isFatigueLC)
                    {
                        // Fatigue CARGO: the density is mMh divided by the intact volume (volume
                        // minus hatch volume), rounded to 4 decimals. Example: mMh 20000, volume
                        // 16000 and hatch volume 500 give 20000 / 15500 = 1.2903. A non-positive
                        // intact volume gives 0.
                        double mh = GetCSISCompartmentMh(compartment);
                        double intactVolume = GetCSISCompartmentVolume(compartment)
                                - GetCSISCompartmentHatchVolume(compartment, csisShipData, csisFrameTable);
                        if (intactVolume > 0.0)         // avoid div 0
                        {
                            cclAttrTo.mDensityStowageRate = Math.Round((mh / intactVolume), 4, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            cclAttrTo.mDensityStowageRate = 0.0;
                        }
                    }
                    else
                    {
                        cclAttrTo.mDensityStowageRate = cclAttrOrg.mDensityStowageRate;
                    }
                    break;
                case CompartmentLoadType.WB:          // wbt
                    {
                        // WB takes the density of the compartment's MH load when it has one;
                        // otherwise the target keeps its current value.
                        CompAndLoadsDS.CCompLoad compLoadTmp = GetCompartmentLoadCSRBulk00(ds,
                                compartment, BulkLoadType.MH);
                        if (compLoadTmp != null)
                        {
                            CompAndLoadsDS.CCompLoadAttr cclAttrOrgTmp = CompartmentLoadsDSF.CCompLoadAttr(compLoadTmp);
                            if (cclAttrOrgTmp != null && !cclAttrOrgTmp.IsmDensityStowageRateNull())
                            {
                                cclAttrTo.mDensityStowageRate = cclAttrOrgTmp.mDensityStowageRate;
                                break;
                            }
                        }
                    }
                    break;
                // CARGO_BALLAST, like any other type, copies the source density.
                case CompartmentLoadType.CARGO_BALLAST:       // bulk with cargo
                    cclAttrTo.mDensityStowageRate = cclAttrOrg.mDensityStowageRate;
                    break;
                default:
                    cclAttrTo.mDensityStowageRate = cclAttrOrg.mDensityStowageRate;
                    break;
            }
        }

        //
        // used when copying compartment load values bulk compartment and csr bulk loadingconditions from 0.0.0.0
        //
        // copy the filling height from a CSIS Data Set version 0.0.0.0 (pre CSIS 1.0.0)
        // to a CSIS Data Set version 1.0.0 for bulk compartments and csr bulk loadingconditions
        private static void CopyCompLoadFillingHeightCSRBulk00to01(CompAndLoadsDS.CCompLoad fromCompLoad,
     CompAndLoadsDS.CCompLoad toCompLoad, CompAndLoadsDS.CCompartment compartment)
        {
            // sanity checks
            if (fromCompLoad == null)
            {
                return;
            }
            if (toCompLoad == null)
            {
                return;
            }
            if (compartment == null)
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cclAttrTo = CompartmentLoadsDSF.CCompLoadAttr(toCompLoad);
            if (cclAttrTo == null)
            {
                return;
            }
            CompAndLoadsDS.CLoadCondition clCTmp = toCompLoad.CLoadCondition;
            if (clCTmp == null || clCTmp.IsmLoadingTypeNull() || clCTmp.IsmTypeNull())
            {
                return;
            }
            bool isFatigueLC = (clCTmp.mType == LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE);
            int compartmentType = GetCSISCSRCompartmentType(compartment);

            // get the csis bb of the compartment
            double tmp = 0.0;
            double zmin = 0.0;
            double zmax = 0.0;
            // Only the Z range is needed, so a single throwaway variable receives all the other
            // bounds.
            GetCSISCompartmentBoundingBox(compartment, ref tmp, ref tmp, ref zmin, ref tmp, ref tmp, ref zmax);


            double yPo = 0.0;
            double zPo = 0.0;
            double ySb = 0.0;
            double zSb = 0.0;
            // When the geometry row enables max points in heel, the higher of the port and
            // starboard Z values can raise zmax but never lower it.
            if (GetCSISCompartmentMaxPointsInHeel(compartment, ref yPo, ref zPo, ref ySb, ref zSb))
            {
                zmax = Math.Max(zmax, Math.Max(zPo, zSb));
            }




            // Fatigue loads in CSR types 4 or 5 take the middle of the Z range, rounded to 1
            // decimal: Z from 2.0 to 18.36 gives 10.18, which rounds to 10.2.
            if (isFatigueLC)
            {
                // get stuff for fatigue condition
                if (compartmentType == 4 || compartmentType == 5)
                {
                    cclAttrTo.mFillingHeightTopOfHatch = Math.Round((zmin + zmax) / 2.0, 1, MidpointRounding.AwayFromZero);      // to keep current result
                    return;
                }
            }

            // Otherwise the height is zmax rounded to 1 decimal, so 18.36 becomes 18.4.
            cclAttrTo.mFillingHeightTopOfHatch = Math.Round(zmax, 1, MidpointRounding.AwayFromZero);
            // another condition for maximum bulk load conditions
            if (compartmentType == 2)
            {
                // Type 2 compartments use the larger of zmax and the geometry row's top of hatch,
                // also rounded to 1 decimal.
                double topOfHatch = GetCSISCompartmentTopOfHatch(compartment);
                cclAttrTo.mFillingHeightTopOfHatch = Math.Round(Math.Max(zmax, topOfHatch), 1, MidpointRounding.AwayFromZero);      // to keep current result
            }
        }

        //
        // used when copying compartment load values bulk compartment and csr bulk loadingconditions from 0.0.0.0
        //
        // copy the mass(compartment la attribute) from a comp load version 0.0.0.0 (pre CSIS 1.0.0)
        // to a CSIS Data Set version 1.0.0 for bulk compartments and csr bulk loadingconditions
        private static void CopyCompLoadMassCSRBulk00to01(CompAndLoadsDS ds, CompAndLoadsDS.CCompLoad fromCompLoad,
            CompAndLoadsDS.CCompLoad toCompLoad, CompAndLoadsDS.CCompartment compartment,
            CsisShipData csisShipData, CsisFrameTable csisFrameTable)
        {
            // sanity checks
            if (fromCompLoad == null)
            {
                return;
            }
            if (toCompLoad == null)
            {
                return;
            }
            if (compartment == null)
            {
                return;
            }
            if (csisShipData == null)
            {
                return;
            }

            CompAndLoadsDS.CCompLoadAttr cclAttrTo = CompartmentLoadsDSF.CCompLoadAttr(toCompLoad);
            if (cclAttrTo == null || cclAttrTo.IsmCompLoadTypeNull())
            {
                return;
            }
            CompAndLoadsDS.CLoadCondition clCTmp = toCompLoad.CLoadCondition;
            if (clCTmp == null || clCTmp.IsmLoadingTypeNull() || clCTmp.IsmTypeNull())
            {
                return;
            }
            bool isFatigueLC = (clCTmp.mType == LoadConditionAttrType.TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE);
            int compLoadType = cclAttrTo.mCompLoadType;

            switch (compLoadType)
            {
                case CompartmentLoadType.CARGO:             // bulk cargo
                    // Fatigue CARGO takes mMh directly.
                    if (isFatigueLC)
                    {
                        // full
                        cclAttrTo.mBulkCargoMass = GetCSISCompartmentMh(compartment);
                    }
                    else
                    {
                        // half full
                        double mh = GetCSISCompartmentMh(compartment);
                        // Seagoing CARGO scales the whole volume by mMh over the intact volume,
                        // but never by less than 1. With mMh 20000, volume 16000 and hatch volume
                        // 500, the ratio is 1.2903 and the mass rounds to 20645. With mMh 12000,
                        // the ratio 0.774 is raised to 1 and the mass equals the volume, 16000.
                        double intactVolume = GetCSISCompartmentVolume(compartment)
                            - GetCSISCompartmentHatchVolume(compartment, csisShipData, csisFrameTable);
                        double compartmentVolume = GetCSISCompartmentVolume(compartment);
                        if (intactVolume > 0.0)         // avoid div 0
                        {
                            double ratio = Math.Max((mh / intactVolume), 1.0); // density_loc * 0.9 <= density_homog/alt=1.025t/m^3 < density_loc
                            cclAttrTo.mBulkCargoMass = Math.Round(compartmentVolume * ratio, 0, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            cclAttrTo.mBulkCargoMass = 0.0;
                        }
                    }
                    break;
                case CompartmentLoadType.WB:          // wbt
                    // WB takes mMh as its mass.
                    cclAttrTo.mBulkCargoMass = GetCSISCompartmentMh(compartment);
                    break;
                case CompartmentLoadType.CARGO_BALLAST:       // bulk with cargo
                    // CARGO_BALLAST: the fatigue pass takes mMhd; the seagoing pass adds a tenth
                    // of mMh and rounds, so mMhd 30000 and mMh 20000 give 32000.
                    if (isFatigueLC)
                    {
                        cclAttrTo.mBulkCargoMass = GetCSISCompartmentMhd(compartment);
                    }
                    else
                    {
                        cclAttrTo.mBulkCargoMass = Math.Round(GetCSISCompartmentMhd(compartment)
                                + 0.1 * GetCSISCompartmentMh(compartment), 0, MidpointRounding.AwayFromZero);
                    }
                    break;
                default:
                    // Any other load type gets mass 0.
                    cclAttrTo.mBulkCargoMass = 0.0;
                    break;
            }
        }

        //
        // used when copying compartment load values bulk compartment and csr bulk loadingconditions from 0.0.0.0
        //
        // copy the angle of repose from a CSIS Data Set version 0.0.0.0 (pre CSIS 1.0.0)
        // to a CSIS Data Set version 1.0.0 for bulk compartments and csr bulk loadingconditions
        private static void CopyCompLoadAngleOfReposeCSRBulk00to01(CompAndLoadsDS ds, CompAndLoadsDS.CCompLoad fromCompLoad,
            CompAndLoadsDS.CCompLoad toCompLoad, CompAndLoadsDS.CCompartment compartment)
        {
            // sanity checks
            if (fromCompLoad == null)
            {
                return;
            }
            if (toCompLoad == null)
            {
                return;
            }
            if (compartment == null)
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cclAttrOrg = CompartmentLoadsDSF.CCompLoadAttr(fromCompLoad);
            if (cclAttrOrg == null)
            {
                return;
            }
            CompAndLoadsDS.CCompLoadAttr cclAttrTo = CompartmentLoadsDSF.CCompLoadAttr(toCompLoad);
            if (cclAttrTo == null || cclAttrTo.IsmCompLoadTypeNull())
            {
                return;
            }
            int compLoadType = cclAttrTo.mCompLoadType;

            // Defaults when the source has no value: CARGO gets 30 and CARGO_BALLAST 35. WB takes
            // the angle of the compartment's MH load and uses 35 when that load or its angle is
            // missing. Other types get 0.
            switch (compLoadType)
            {
                case CompartmentLoadType.CARGO:             // bulk cargo
                    if (!cclAttrOrg.IsmAngleOfReposeNull())
                    {
                        cclAttrTo.mAngleOfRepose = cclAttrOrg.mAngleOfRepose;
                    }
                    else
                    {
                        cclAttrTo.mAngleOfRepose = 30.0;
                    }
                    break;
                case CompartmentLoadType.WB:          // wbt
                    CompAndLoadsDS.CCompLoad compLoadTmp = GetCompartmentLoadCSRBulk00(ds,
                                compartment, BulkLoadType.MH);
                    if (compLoadTmp != null)
                    {
                        CompAndLoadsDS.CCompLoadAttr cclAttrOrgTmp = CompartmentLoadsDSF.CCompLoadAttr(compLoadTmp);
                        if (cclAttrOrgTmp != null && !cclAttrOrgTmp.IsmAngleOfReposeNull())
                        {
                            cclAttrTo.mAngleOfRepose = cclAttrOrgTmp.mAngleOfRepose;
                        }
                        else
                        {
                            cclAttrTo.mAngleOfRepose = 35.0;
                        }
                    }
                    else
                        cclAttrTo.mAngleOfRepose = 35.0;

                    break;
                case CompartmentLoadType.CARGO_BALLAST:       //  bulk with cargo
                    if (!cclAttrOrg.IsmAngleOfReposeNull())
                    {
                        cclAttrTo.mAngleOfRepose = cclAttrOrg.mAngleOfRepose;
                    }
                    else
                    {
                        cclAttrTo.mAngleOfRepose = 35.0;
                    }
                    break;
                default:
                    cclAttrTo.mAngleOfRepose = 0.0;
                    break;
            }
        }

        //
        // used when copying compartment load values from 0.0.0.0
        //
        // copy the loading condition attributes for version 0.0.0.0 (pre CSIS 1.0.0)
        // to loading condition attributes version 1.0.0
        private static void CopyLoadingConditionsAttributes00to01(CompAndLoadsDS ds, CompAndLoadsDS.CLoadCondition fromLC,
            CompAndLoadsDS.CLoadCondition toLC)
        {
            // sanity checks
            if (ds == null)
            {
                return;
            }
            if (fromLC == null)
            {
                return;
            }
            if (toLC == null)
            {
                return;
            }

            // Seven values are copied from source to target: aft and forward drafts, mTr, roll
            // radius of gyration, GM, mCB_LC and fatigue part of time. Each null source value
            // becomes 0 on the target.
            if (!fromLC.IsmTAftNull())
            {
                toLC.mTAft = fromLC.mTAft;
            }
            else
            {
                toLC.mTAft = 0.0;
            }
            if (!fromLC.IsmTForwardNull())
            {
                toLC.mTForward = fromLC.mTForward;
            }
            else
            {
                toLC.mTForward = 0.0;
            }
            if (!fromLC.IsmTrNull())
            {
                toLC.mTr = fromLC.mTr;
            }
            else
            {
                toLC.mTr = 0.0;
            }
            if (!fromLC.IsmRollRadiusOfGyrationNull())
            {
                toLC.mRollRadiusOfGyration = fromLC.mRollRadiusOfGyration;
            }
            else
            {
                toLC.mRollRadiusOfGyration = 0.0;
            }
            if (!fromLC.IsmGMNull())
            {
                toLC.mGM = fromLC.mGM;
            }
            else
            {
                toLC.mGM = 0.0;
            }
            if (!fromLC.IsmCB_LCNull())
            {
                toLC.mCB_LC = fromLC.mCB_LC;
            }
            else
            {
                toLC.mCB_LC = 0.0;
            }
            if (!fromLC.IsmFatiguePartOfTimeNull())
            {
                toLC.mFatiguePartOfTime = fromLC.mFatiguePartOfTime;
            }
            else
            {
                toLC.mFatiguePartOfTime = 0.0;
            }
        }

        //
        // load utility functions for pre compartment and loading condition migration

        //
        // validate a compartment load type from CSR tank compartment load
        // to compartment loads attributes version "1.0.0"
        private static int ValidateCompartmentLoadTypeCSRTank(int loadType)
        {
            int ccLoadType = 0;         // unknown
            // Keeps 1–4 and 16–18 unchanged and maps every other value, negatives included, to 0.
            switch (loadType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 16:
                case 17:
                case 18:
                    ccLoadType = loadType;
                    break;
                default:
                    ccLoadType = 0;     // unknown
                    break;
            }
            return ccLoadType;
        }

        //
        // validate a compartment load type from MELVENIX compartment load
        // to compartment loads attributes version "1.0.0"
        private static int ValidateCompartmentLoadTypeMELVENIX(int loadType)
        {
            // MELVENIX types 9, 13 and 14 and everything above 20 become 0.
            int ccLoadType = 0;         // unknown
            // Used by both MELVENIX copy branches, so a rejected type reaches the new load as 0.
            switch (loadType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 10:
                case 11:
                case 12:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                    ccLoadType = loadType;
                    break;
                default:
                    ccLoadType = 0;     // unknown
                    break;
            }
            return ccLoadType;
        }

        //
        // get the dynamic compartment load properities for the old RendaFen compartment loads
        //
        private static void GetDynamicCompartmentLoadAttributesRendaFen(CompAndLoadsDS ds, CompAndLoadsDS.CCompLoad compLoad,
                ArrayList loadingConditions, ref double Tr, ref double Kr, ref double GM)
        {
            // sanity check
            if (ds == null)
            {
                return;
            }
            if (compLoad == null)
            {
                return;
            }
            // With no "<All>" conditions, the defaults passed in are returned unchanged.
            if (loadingConditions == null || loadingConditions.Count <= 0)
            {
                return;
            }

            CompAndLoadsDS.CCompLoadAttr cclAttrOrg = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
            if (cclAttrOrg == null)
            {
                return;
            }
            // The source load's type selects which loading type's condition supplies the dynamics:
            // 1 gives BALLAST, 2–4 FULL_LOAD, 5–7 and 12 HOMOGENEOUS, and 8 and 15 ALTERNATE.
            int comploadType = cclAttrOrg.mCompLoadType;

            int loadingType = 0;
            switch (comploadType)
            {
                case 1:
                    loadingType = LoadingType.BALLAST;
                    break;
                case 2:
                case 3:
                case 4:
                    loadingType = LoadingType.FULL_LOAD;
                    break;
                case 5:
                case 6:
                case 7:
                case 12:
                    loadingType = LoadingType.HOMOGENEOUS;
                    break;
                case 8:
                case 15:
                    loadingType = LoadingType.ALTERNATE;
                    break;
                case 16:
                case 17:
                case 18:
                case 19:
                    // Types 16–19 use the loading type of the condition with the shortest roll
                    // period.
                    loadingType = GetLoadingConditionWithMinTrRendaFen(loadingConditions);
                    break;
                // Type 20, like the unlisted types, leaves the loading type at 0, so only
                // conditions whose loading type is 0 can then match.
                case 20:
                    break;
                default:
                    loadingType = 0;
                    break;
            }

            // Every matching condition overwrites the fields it has non-null, so with several
            // matches the last one in list order wins, field by field.
            foreach (CompAndLoadsDS.CLoadCondition lc in loadingConditions)
            {
                if (lc.IsmLoadingTypeNull() || lc.mLoadingType != loadingType)
                {
                    continue;
                }

                if (!lc.IsmTrNull())
                {
                    Tr = lc.mTr;
                }
                if (!lc.IsmRollRadiusOfGyrationNull())
                {
                    Kr = lc.mRollRadiusOfGyration;
                }
                if (!lc.IsmGMNull())
                {
                    GM = lc.mGM;
                }
            }
        }

        /// <summary>
        /// Returns the loading type of the condition with the smallest positive roll period; 0 for
        /// an empty list or when no condition yields a period.
        /// </summary>
        private static int GetLoadingConditionWithMinTrRendaFen(ArrayList loadingConditions)
        {
            // sanity check
            if (loadingConditions == null)
            {
                return 0;
            }
            if (loadingConditions.Count <= 0)
            {
                return 0;
            }

            double minTr = 9.999E+100;
            int lc = 0;
            foreach (CompAndLoadsDS.CLoadCondition loadingCondition in loadingConditions)
            {
                if (loadingCondition == null || loadingCondition.IsmLoadingTypeNull())
                {
                    continue;
                }
                double Tr = 0.0;
                if (!loadingCondition.IsmTrNull() && loadingCondition.mTr > 1e-06)
                {
                    Tr = loadingCondition.mTr;
                }
                else
                {
                    double Kr = 0.0;
                    if (!loadingCondition.IsmRollRadiusOfGyrationNull())
                    {
                        Kr = loadingCondition.mRollRadiusOfGyration;
                    }
                    double GM = 0.0;
                    if (!loadingCondition.IsmGMNull())
                    {
                        GM = loadingCondition.mGM;
                    }
                    if (Kr > 1e-06 && GM > 1e-06)
                    {
                        // Without a stored period above 1e-06, the period is estimated as 2·Kr/√GM
                        // when both are positive, so Kr 12.6 and GM 4.0 give 12.6.
                        Tr = 2 * Kr / Math.Sqrt(GM);
                    }
                }
                // The strict less-than keeps the first condition on a tie.
                if (Tr > 1e-06 && Tr < minTr)
                {
                    lc = loadingCondition.mLoadingType;
                    minTr = Tr;
                }
            }

            return lc;
        }



        // get the CSIS compartment category
        private static int GetCSISCompartmentCategory(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0;
            }

            // Returns the MELVENIX category of the compartment's attribute row, or 0 when the row or
            // the value is missing.
            int category = 0;
            CompAndLoadsDS.CCompAttr[] ccAttrArr = null;

            ccAttrArr = csisComp.GetCCompAttrRows();
            if (ccAttrArr != null && ccAttrArr.Length > 0 && !ccAttrArr[0].IsmCategoryNull())
            {
                category = ccAttrArr[0].mCategory; // one and only child row
            }
            return category;
        }

        // get the CSIS CSR compartment type
        private static int GetCSISCSRCompartmentType(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0;
            }

            int category = 0;
            CompAndLoadsDS.CCompAttr[] ccAttrArr = null;

            // The first attribute row's mCSRCompartmentType, or 0 when there is no row or the
            // value is null. The CSR builders never list type 0, so such compartments are skipped
            // there.
            ccAttrArr = csisComp.GetCCompAttrRows();
            if (ccAttrArr != null && ccAttrArr.Length > 0 && !ccAttrArr[0].IsmCSRCompartmentTypeNull())
            {
                category = ccAttrArr[0].mCSRCompartmentType; // one and only child row
            }
            return category;
        }

        // get the bounding box of a CSIS compartment
        private static void GetCSISCompartmentBoundingBox(CompAndLoadsDS.CCompartment csisComp,
                ref double xmin, ref double ymin, ref double zmin,
                ref double xmax, ref double ymax, ref double zmax)
        {
            // sanity check
            if (csisComp == null)
            {
                return;
            }

            CompAndLoadsDS.CBoundingBox[] bb = null;
            bb = csisComp.GetCBoundingBoxRows();
            // Without a bounding box row, the ref values keep what the caller passed; every caller
            // here passes zeros.
            if (bb != null && bb.Length > 0)
            {
                CompAndLoadsDS.CBoundingBox bbi = bb[0]; // one and only child row
                double X1 = 0.0;
                double Y1 = 0.0;
                double Z1 = 0.0;
                double X2 = 0.0;
                double Y2 = 0.0;
                double Z2 = 0.0;
                if (!bbi.IsmBBoxMinXNull())
                {
                    X1 = bbi.mBBoxMinX;
                }
                if (!bbi.IsmBBoxMinYNull())
                {
                    Y1 = bbi.mBBoxMinY;
                }
                if (!bbi.IsmBBoxMinZNull())
                {
                    Z1 = bbi.mBBoxMinZ;
                }
                if (!bbi.IsmBBoxMaxXNull())
                {
                    X2 = bbi.mBBoxMaxX;
                }
                if (!bbi.IsmBBoxMaxYNull())
                {
                    Y2 = bbi.mBBoxMaxY;
                }
                if (!bbi.IsmBBoxMaxZNull())
                {
                    Z2 = bbi.mBBoxMaxZ;
                }
                // Each axis is normalised so that min ≤ max, with null bounds counted as 0. MinX
                // 120 with MaxX 80 gives xmin 80 and xmax 120, and a null MinZ with MaxZ 15 gives
                // zmin 0 and zmax 15.
                xmin = Math.Min(X1, X2);
                ymin = Math.Min(Y1, Y2);
                zmin = Math.Min(Z1, Z2);
                xmax = Math.Max(X1, X2);
                ymax = Math.Max(Y1, Y2);
                zmax = Math.Max(Z1, Z2);
            }
        }

        // get the centre of gravity of a CSIS compartment
        public static void GetCSISCompartmentCentreOfGravity(CompAndLoadsDS.CCompartment csisComp,
             ref double xCOG, ref double yCOG, ref double zCOG)
        {
            // sanity check
            if (csisComp == null)
            {
                return;
            }

            CompAndLoadsDS.CCompGeometryAttr[] geom = null;
            geom = csisComp.GetCCompGeometryAttrRows();
            // Only non-null geometry values are written; the others keep the caller's values.
            if (geom != null && geom.Length > 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geomi = geom[0]; // one and only child row
                if (!geomi.IsmCompXcogNull())
                {
                    xCOG = geomi.mCompXcog;
                }
                if (!geomi.IsmCompYcogNull())
                {
                    yCOG = geomi.mCompYcog;
                }
                if (!geomi.IsmCompZcogNull())
                {
                    zCOG = geomi.mCompZcog;
                }
            }
        }

        // get the volume of a CSIS compartment
        private static double GetCSISCompartmentVolume(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // The first geometry row's mVolume, or 0 without one. A 0 volume makes the intact
            // volume non-positive, so the density and mass copies take their zero branch.
            double vol = 0.0;
            CompAndLoadsDS.CCompGeometryAttr[] geom = null;
            geom = csisComp.GetCCompGeometryAttrRows();
            if (geom != null && geom.Length > 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geomi = geom[0]; // one and only child row
                if (!geomi.IsmVolumeNull())
                {
                    vol = geomi.mVolume;
                }
            }
            return vol;
        }

        // get the be top of hatch of a CSIS based MELVENIX compartment
        private static double GetCSISCompartmentTopOfHatch(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // 0 when missing, which makes GetCSISCompartmentHatchVolume skip its computation.
            double height = 0.0;
            CompAndLoadsDS.CCompGeometryAttr[] geom = null;
            geom = csisComp.GetCCompGeometryAttrRows();
            if (geom != null && geom.Length > 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geomi = geom[0]; // one and only child row
                if (!geomi.IsmTopOfHatchNull())
                {
                    height = geomi.mTopOfHatch;
                }
            }
            return height;
        }

        // get the be topside length of a CSIS based MELVENIX compartment
        private static double GetCSISCompartmentLengthOfHatch(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // Same pattern for the hatch length; a 0 here also stops the hatch volume computation.
            double length = 0.0;
            CompAndLoadsDS.CCompGeometryAttr[] geom = null;
            geom = csisComp.GetCCompGeometryAttrRows();
            if (geom != null && geom.Length > 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geomi = geom[0]; // one and only child row
                if (!geomi.IsmLengthOfHatchNull())
                {
                    length = geomi.mLengthOfHatch;
                }
            }
            return length;
        }

        // get the be topside breadth of a CSIS based MELVENIX compartment
        private static double GetCSISCompartmentBreadthOfHatch(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // Same pattern for the hatch breadth, with the same effect when it is 0.
            double width = 0.0;
            CompAndLoadsDS.CCompGeometryAttr[] geom = null;
            geom = csisComp.GetCCompGeometryAttrRows();
            if (geom != null && geom.Length > 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geomi = geom[0]; // one and only child row
                if (!geomi.IsmBreadthOfHatchNull())
                {
                    width = geomi.mBreadthOfHatch;
                }
            }
            return width;
        }

        // get the hold number of a csis compartment
        private static int GetCSISCompartmentHoldNo(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0;
            }

            // 0 when the compartment has no hold number.
            int holdNo = 0;
            if (!csisComp.IsmHoldNoNull())
            {
                holdNo = csisComp.mHoldNo;
            }
            return holdNo;
        }

        // get the ponted mass of a CSIS ship compartment
        private static double GetCSISCompartmentMh(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // mMh of the first attribute row, filled from HB1 loads by the CSR bulk builder; 0
            // when missing.
            double mass = 0.0;
            CompAndLoadsDS.CCompAttr[] cAttr = null;
            cAttr = csisComp.GetCCompAttrRows();
            if (cAttr != null && cAttr.Length > 0 && !cAttr[0].IsmMhNull())
            {
                mass = cAttr[0].mMh; // one and only child row
            }
            return mass;
        }

        // get the mass for the topside of a CSIS ship compartment
        private static double GetCSISCompartmentMhd(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // mMhd of the first attribute row, filled from MH loads by the CSR bulk builder; 0
            // when missing.
            double mass = 0.0;
            CompAndLoadsDS.CCompAttr[] cAttr = null;
            cAttr = csisComp.GetCCompAttrRows();
            if (cAttr != null && cAttr.Length > 0 && !cAttr[0].IsmMhdNull())
            {
                mass = cAttr[0].mMhd; // one and only child row
            }
            return mass;
        }

        // calculate the hatch volume of a bulk CSIS ship compartment
        private static double GetCSISCompartmentHatchVolume(CompAndLoadsDS.CCompartment csisComp,
             CsisShipData csisShipData, CsisFrameTable csisFrameTable)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }
            if (csisShipData == null)
            {
                return 0.0;
            }
            if (csisFrameTable == null)
            {
                return 0.0;
            }

            double xmin = 0.0;
            double xmax = 0.0;
            double tmp = 0.0;
            // The cross section is picked at the compartment's X midpoint.
            GetCSISCompartmentBoundingBox(csisComp, ref xmin, ref tmp, ref tmp, ref xmax, ref tmp, ref tmp);
            double xpos = ((xmin + xmax) / 2.0);

            // If no cross section covers that X, the hatch volume is 0.
            ShipDataDS.CCrossSectPositionsRow xsec = GetCrossSection(xpos, csisShipData, csisFrameTable);
            if (xsec == null)
            {
                return 0.0;
            }

            double camber = 0.0;
            double camberKnuckle = 0.0;
            // Camber and knuckle are divided by 1000; the knuckle uses its absolute value.
            if (!xsec.IsmCamberNull())
            {
                camber = xsec.mCamber / 1000.0;             // mm -> m
            }
            if (!xsec.IsmCamberKnuckleNull())
            {
                camberKnuckle = Math.Abs(xsec.mCamberKnuckle) / 1000.0; // mm -> m
            }

            double topOfHatch = GetCSISCompartmentTopOfHatch(csisComp) / 1000.0; // mm -> m
            double breadthOfhatch = GetCSISCompartmentBreadthOfHatch(csisComp) / 1000.0; // mm -> m
            double lengthOfhatch = GetCSISCompartmentLengthOfHatch(csisComp) / 1000.0; //mm -> m

            // volume computing for the hatch cover
            double m_VolumeOfHatch = 0.0;
            // All three hatch dimensions must be positive; otherwise the volume stays 0.
            if (topOfHatch > 0.0 && breadthOfhatch > 0.0 && lengthOfhatch > 0.0)       // valid geometry
            {
                double m_PmDPerb30 = csisShipData.CVesselPrincipleDataAttr.mD;
                double m_PmBPerb = csisShipData.CVesselPrincipleDataAttr.mB;
                // Only the part of the hatch above mD plus the camber counts. Example: top 26, D
                // 24, camber 0.5, breadth 16, length 20, knuckle 5 and B 32 give a constant-height
                // part of 1.5 × min(16, 10) × 20 = 300.
                if ((topOfHatch) > (m_PmDPerb30 + camber))
                {
                    // constant height part of bounding box only
                    m_VolumeOfHatch = (topOfHatch - (m_PmDPerb30 + camber))
                            * Math.Min(breadthOfhatch, (2.0 * camberKnuckle))
                            * lengthOfhatch;

                    // When the hatch is wider than twice the knuckle distance, the outer strips
                    // add a trapezoid whose outer height grows by a share of the camber. In the
                    // example, h2 = 1.5 + 0.5 × (8 − 5) / (16 − 5) ≈ 1.636, which adds (1.5 +
                    // 1.636) / 2 × 6 × 20 ≈ 188.2, for a total of about 488.2. If B/2 does not
                    // exceed the knuckle distance, h2 equals h1.
                    if (breadthOfhatch > (2.0 * camberKnuckle))    // partial constant height part of bounding box
                    {
                        double h1 = topOfHatch - (m_PmDPerb30 + camber);
                        double h2 = h1;
                        if (((m_PmBPerb / 2.0) - camberKnuckle) > 0.0)
                        {
                            h2 = h1 + (camber * (((breadthOfhatch / 2.0) - camberKnuckle)) / ((m_PmBPerb / 2.0) - camberKnuckle));
                        }
                        m_VolumeOfHatch += ((h1 + h2) / 2.0) * (breadthOfhatch - (2.0 * camberKnuckle)) * lengthOfhatch;
                    }

                }
            }
            // Clamped so the result is never negative.
            return Math.Max(m_VolumeOfHatch, 0.0);
        }

        //returns if the comp has penetartion values for misr
        private static bool GetCSISCompartmentMaxPointsInHeel(CompAndLoadsDS.CCompartment csisComp,
                    ref double yPo, ref double zPo,
                    ref double ySb, ref double zSb)
        {
            // sanity check
            if (csisComp == null)
            {
                return false;
            }

            CompAndLoadsDS.CCompGeometryAttr[] cGeom = csisComp.GetCCompGeometryAttrRows();
            if (cGeom == null || cGeom.Length == 0)
            {
                return false;
            }

            CompAndLoadsDS.CCompGeometryAttr cg = cGeom[0];
            // Returns false and leaves the ref values untouched unless the first geometry row has
            // mUseMaxPointHeel set to true. When it is true, all four outputs are overwritten,
            // with null values read as 0.
            if (cg.IsNull("mUseMaxPointHeel") || !cg.mUseMaxPointHeel)
            {
                return false;
            }

            yPo = 0.0;
            if (!cg.IsmMaxPointInHeelPort_YNull())
            {
                yPo = cg.mMaxPointInHeelPort_Y;
            }
            zPo = 0.0;
            if (!cg.IsmMaxPointInHeelPort_ZNull())
            {
                zPo = cg.mMaxPointInHeelPort_Z;
            }
            ySb = 0.0;
            if (!cg.IsmMaxPointInHeelSB_YNull())
            {
                ySb = cg.mMaxPointInHeelSB_Y;
            }
            zSb = 0.0;
            if (!cg.IsmMaxPointInHeelSB_ZNull())
            {
                zSb = cg.mMaxPointInHeelSB_Z;
            }

            return true;
        }


        // get the free surface center of gravity for a CSIS compartment
        public static double GetCSISCompartmentFreeSurfaceCentreY(CompAndLoadsDS.CCompartment csisComp)
        {
            // sanity check
            if (csisComp == null)
            {
                return 0.0;
            }

            // 0 when the geometry row or mCompYfs is missing.
            double cgY = 0.0;
            CompAndLoadsDS.CCompGeometryAttr[] geom = null;
            geom = csisComp.GetCCompGeometryAttrRows();
            if (geom != null && geom.Length > 0)
            {
                CompAndLoadsDS.CCompGeometryAttr geomi = geom[0]; // one and only child row
                if (!geomi.IsmCompYfsNull())
                {
                    cgY = geomi.mCompYfs;
                }
            }
            return cgY;
        }


        //
        // get the cross section for a given x position from a given csis ship data and a csis frame table
        private static ShipDataDS.CCrossSectPositionsRow GetCrossSection(double xpos, CsisShipData csisShipData,
                CsisFrameTable csisFrameTable)
        {
            // sanity check
            if (csisShipData == null)
            {
                return null;
            }
            if (csisFrameTable == null)
            {
                return null;
            }
            ShipDataDS ds = csisShipData.DataSet;
            if (ds == null)
            {
                return null;
            }

            // Returns the first row whose start and end bulkheads, converted to positions, enclose
            // xpos inclusively; rows with a null start or end are skipped. With bulkheads at 40
            // and 60, xpos 40, 50 and 60 all match. A row whose start lies beyond its end never
            // matches.
            int max = ds.CCrossSectPositions.Rows.Count;
            for (int i = 0; i < max; i++)
            {
                ShipDataDS.CCrossSectPositionsRow csecRow = (ShipDataDS.CCrossSectPositionsRow)ds.CCrossSectPositions.Rows[i];
                // sort out bad DataRows
                if (csecRow.IsmPosStartNull() || csecRow.IsmPosEndNull())
                {
                    continue;
                }
                double xStart = GetPositionOfBulkhead(csecRow.mPosStart, csisShipData, csisFrameTable);
                double xEnd = GetPositionOfBulkhead(csecRow.mPosEnd, csisShipData, csisFrameTable);
                if (xpos >= xStart && xpos <= xEnd)
                {
                    return csecRow;
                }
            }
            return null;
        }

        //
        // utility function in above functions
        //
        // get the position of a csis transverse bulkhead position row
        private static double GetPositionOfBulkhead(string name, CsisShipData csisShipData,
                            CsisFrameTable csisFrameTable)
        {
            // sanity check
            if (csisShipData == null)
            {
                return 0.0;
            }
            if (csisFrameTable == null)
            {
                return 0.0;
            }
            ShipDataDS ds = csisShipData.DataSet;
            if (ds == null)
            {
                return 0.0;
            }
            if (ds.CTransBulkPositions.Rows.Count <= 0)
            {
                return 0.0;
            }

            // Looks the name up among the transverse bulkhead rows and converts the matching row's
            // frame position through the frame table. The last matching row wins, and with no
            // match the result is 0.0.
            double pos = 0.0;
            for (int i = 0; i < ds.CTransBulkPositions.Rows.Count; i++)
            {
                ShipDataDS.CTransBulkPositionsRow r = ds.CTransBulkPositions[i];
                // sort out bad DataRows
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached)
                {
                    return 0.0;
                }
                if (r.mName == name && !r.IsmPosNull())
                {
                    pos = csisFrameTableDSF.FrameNoToMM(csisFrameTable.CFrametable, r.mPos);
                }
            }
            return pos;
        }

        // get station property "Bulk Carrier"
        private static int GetClassNotationBulkCarraier(CsisShipData csisShipData)
        {
            // sanity check
            if (csisShipData == null)
            {
                return 0;
            }
            // 0 when unset, which the GM defaults read as not a bulk carrier.
            int bulkCarrier = 0; // unknown
            if (!csisShipData.CVesselClassNotationsAttr.IsmBulkCarrierNull())
            {
                bulkCarrier = csisShipData.CVesselClassNotationsAttr.mBulkCarrier;
            }
            return bulkCarrier;
        }

        // get station property "Tanker"
        private static int GetClassNotationTanker(CsisShipData csisShipData)
        {
            // sanity check
            if (csisShipData == null)
            {
                return 0;
            }
            // 0 when unset, which the GM defaults read as not a tanker.
            int tanker = 0; // unknown
            if (!csisShipData.CVesselClassNotationsAttr.IsmTankerNull())
            {
                tanker = csisShipData.CVesselClassNotationsAttr.mTanker;
            }
            return tanker;
        }

        /// <summary>
        /// Guards every link from the ship to the rule category value; any null gives 0.
        /// </summary>
        private static int GetRuleCategory(CsisShip ship)
        {
            int ruleCategory = 0;
            if (ship != null && ship.ShipData != null && ship.ShipData.CVesselClassNotationsAttr != null
                    && !ship.ShipData.CVesselClassNotationsAttr.IsmRuleCategoryNull())
            {
                ruleCategory = ship.ShipData.CVesselClassNotationsAttr.mRuleCategory;
            }
            return ruleCategory;
        }
    }
}
