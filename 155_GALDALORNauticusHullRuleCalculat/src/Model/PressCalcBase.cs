/*
 * Keeps a rule-calculation ship, a lazily built hull model and the load scenarios and prescriptive
 * load conditions that apply to that ship's rule set, and fills waterline-breadth rows from them.
 * Assigning Ship drops the cached hull model and rebuilds the scenario list and the
 * LoadingConditionsAll array. The breadth methods read LoadingConditionsAll, so they only give
 * results after a ship has been assigned. Each load condition's mean draught, converted to
 * millimetres, keys one BreadthInWaterline row per frame position. Compartment helpers find
 * compartments by identifier and, when every prescriptive compartment load has a y centre of at
 * least -0.0001, map a compartment lying wholly at y ≤ 0 onto its mirror image.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Shared functionality for pressure calculation classes
    /// </summary>
    public abstract class PressCalcBase : CalcBase
    {
        /// <summary>
        /// Backing store for Ship; the setter also resets _shipHM and refreshes the scenarios.
        /// </summary>
        private CsisShip _ship;

        /// <summary>
        /// Hull model built from _ship on first read of ShipHM, and set back to null whenever Ship
        /// changes.
        /// </summary>
        private Ship _shipHM;

        /// <summary>
        /// Cached answer of IsAllPrescriptiveCompLoadsOnPort. Null means not yet known, so a failed
        /// check (which returns null) is attempted again on the next call.
        /// </summary>
        private bool? _allCompLoadsOnPort = null;
        /// <summary>
        /// Rebuilds LoadScenarios and LoadingConditionsAll for the assigned ship's rule set, and
        /// does nothing when Ship or its ShipData is null. Each branch filters the load-condition
        /// table on mType with the prescriptive type code for that rule set. LoadingConditionsAll
        /// is assigned only inside a matched branch.
        /// </summary>
        public void UpdateLoadScenarios()
        {
            if (Ship != null && Ship.ShipData != null)
            {
                // Cleared first so that calling this again on a new ship does not leave the
                // previous ship's scenarios behind.
                LoadScenarios.Clear();
                if (Ship.ShipData.IsCSR_H())
                {
                   Log.DebugFormat("{0} CSR_H", MethodBase.GetCurrentMethod());
                   LoadScenarios.AddRange(new List<KeyValuePair <int, string>>()
                    {
                        new KeyValuePair<int, string>(1, "Harbour S"),
                        new KeyValuePair<int, string>(2, "ExtremeSea SD"),
                        new KeyValuePair<int, string>(3, "BWExchange SD"),
                        new KeyValuePair<int, string>(4, "Flooding S"),
                        new KeyValuePair<int, string>(6, "Flooding SD"),
                        new KeyValuePair<int, string>(8, "Sloshing SL")
                    });
                    // DataTable.Select returns DataRow[], which is cast to the typed row array.
                    // The filter compares against the enum's integer value written as a quoted
                    // string.
                    LoadingConditionsAll = (CompAndLoadsDS.CLoadCondition[])Ship.CompAndLoads.DataSet.CLoadConditionTable.Select("mType = '" + ((int)LoadConditionTypeEnum.HSRPrescriptive).ToString() + "'");
                }
                else if (Ship.ShipData.IsGALRETO() || Ship.ShipData.IsOBBEBEX_Offshore())
                {
                    // Only the second scenario's name differs between the two rule sets covered by
                    // this branch.
                    var secondLoadScenario = "ExtremeSea SD";
                    if (Ship.ShipData.IsOBBEBEX_Offshore())
                    {
                        secondLoadScenario = "Transit SD";
                    }
                    Log.DebugFormat("{0} RV5", MethodBase.GetCurrentMethod());
                    LoadScenarios.AddRange(new List<KeyValuePair<int, string>>()
                    {
                        new KeyValuePair<int, string>(1, "Harbour S"),
                        new KeyValuePair<int, string>(2, secondLoadScenario),
                        new KeyValuePair<int, string>(3, "BWExchange SD"),
                        new KeyValuePair<int, string>(4, "Flooding S"),
                        new KeyValuePair<int, string>(7, "Testing S"),
                        new KeyValuePair<int, string>(8, "Sloshing SL"),
                    });

                    // Built as a string so the special-operations type can be appended with OR
                    // below.
                    var whereClause = $"mType = '{(int)LoadConditionTypeEnum.DNVRV5Prescriptive}'";
                    // Reading ShipHM here builds and initialises the hull model if it does not
                    // exist yet. The Ship setter nulls _shipHM before calling this method, so the
                    // model is built from the new ship.
                    if (ShipHM.ApplicableRules.SpecialOperationsApplicable)
                    {
                        LoadScenarios.Add(new KeyValuePair<int, string>(14, "SpecialOperation S"));
                        LoadScenarios.Add(new KeyValuePair<int, string>(15, "SpecialOperation SD"));
                        whereClause += $" OR mType = '{(int)LoadConditionTypeEnum.DNVRV5SpecialOperations}'";
                    }

                    if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                    {
                        // Entries are appended in the order written, not sorted by key; 18 comes
                        // before 17 in the list.
                        LoadScenarios.Add(new KeyValuePair<int, string>(13, "Survival SD"));
                        LoadScenarios.Add(new KeyValuePair<int, string>(16, "Survival BWExchange SD"));
                        LoadScenarios.Add(new KeyValuePair<int, string>(18, "Survival Flooding S"));
                        LoadScenarios.Add(new KeyValuePair<int, string>(17, "Survival Harbour S"));
                        LoadScenarios.Add(new KeyValuePair<int, string>(19, "Survival Testing S"));
                    }

                    // Selects both prescriptive and special-operation conditions when the OR
                    // clause was added above.
                    LoadingConditionsAll = (CompAndLoadsDS.CLoadCondition[])Ship.CompAndLoads.DataSet.CLoadConditionTable.Select(whereClause);
                }
                else if(Ship.ShipData.IsOBBEBEX_HSLC())
                {
                    Log.DebugFormat("{0} HSLC", MethodBase.GetCurrentMethod());
                    // This rule set uses its own keys: key 6 is named "Flooding S" here but
                    // "Flooding SD" in the first branch.
                    LoadScenarios.AddRange(new List<KeyValuePair<int, string>>()
                    {
                        new KeyValuePair<int, string>(5, "Harbour S"),
                        new KeyValuePair<int, string>(2, "ExtremeSea SD"),
                        new KeyValuePair<int, string>(6, "Flooding S"),

                    });
                    LoadingConditionsAll = (CompAndLoadsDS.CLoadCondition[])Ship.CompAndLoads.DataSet.CLoadConditionTable.Select("mType = '" + ((int)LoadConditionTypeEnum.HSLCPrescriptive).ToString() + "'");
                }
            }
        }

        /// <summary>
        /// Load conditions matching the current rule set. The breadth methods loop over it, one row
        /// per condition.
        /// </summary>
        public CompAndLoadsDS.CLoadCondition[] LoadingConditionsAll { get; protected set; }

        public CsisShip Ship
        {
            get { return _ship; }
            // The order matters: _shipHM is cleared before UpdateLoadScenarios runs, so any ShipHM
            // read during the update builds a model for the new ship.
            set
            {
                _ship = value;
                _shipHM = null;
                UpdateLoadScenarios();
            }
        }

        public Ship ShipHM
        {
            // Lazily creates the hull model on first access. It is not rebuilt until Ship is
            // assigned again.
            get
            {
                if (_shipHM == null)
                {
                    _shipHM = new Ship() { CsisShip = _ship };
                    _shipHM.Init();
                }
                return _shipHM;
            }
        }

        /// <summary>
        /// Pairs of scenario key and display name, filled by UpdateLoadScenarios. The keys are not
        /// consecutive and repeat across rule sets with different meanings.
        /// </summary>
        public List<KeyValuePair<int, string>> LoadScenarios = new List<KeyValuePair<int, string>>();

        /// <summary>
        /// Looks up the cross section at the row's mXPos frame position and makes sure
        /// waterline-breadth rows exist for that position in the row's PressCalcDS. A null row
        /// raises the first exception. The returned cross section is null when none is found at
        /// that position.
        /// </summary>
        internal virtual MCrossSection ExtractCrossSectionData(DataRow row, Ship theShip, bool overwriteExisting = false)
        {
            if ((row as PressCalcDS.PressCalcPSMRow) == null &&
                (row as PressCalcDS.PressCalcRow) == null &&
                (row as PressCalcDS.ReqCalcLSMRow) == null &&
                (row as PressCalcDS.LoadCalcPSMRow) == null &&
                row == null)
            {
                throw new Exception("Unknown type of DataRow.");
            }
            if (row == null)
            {
                throw new Exception("Row not specified.");
            }

            MCrossSection crossSection = null;
            // TryGetCrossectionAtPos leaves crossSection null on a miss. ExtractBreadthAtWaterline
            // then falls back to the ship breadth or to the breadth curve.
            theShip.CrossSections.TryGetCrossectionAtPos((string)row["mXPos"], out crossSection);

            ExtractBreadthAtWaterline((string)row["mXPos"], theShip, row.Table.DataSet as PressCalcDS, crossSection, overwriteExisting);

            return crossSection;
        }

        /// <summary>
        /// Copies one cell only when the target is DBNull and the source has a value, so existing
        /// target data is never replaced. It silently does nothing if either row, its table, or the
        /// column in either table is missing.
        /// </summary>
        private static void CopyCellDataIfUndefined(DataRow fromRow, DataRow toRow, string colName)
        {
            if (fromRow == null || toRow == null)
            {
                return;
            }
            if (fromRow.Table == null || toRow.Table == null)
            {
                return;
            }
            if (!fromRow.Table.Columns.Contains(colName) || !toRow.Table.Columns.Contains(colName))
            {
                return;
            }

            if (toRow.IsNull(colName) && !fromRow.IsNull(colName))
            {
                toRow[colName] = fromRow[colName];
            }
        }

        /// <summary>
        /// Writes the value when the cell is DBNull, or always when overwriteExisting is true. A
        /// missing row, table or column makes it a no-op.
        /// </summary>
        private static void SetRowColumnValue(DataRow row, string colName, bool overwriteExisting, double value)
        {
            if (row == null)
            {
                return;
            }
            if (row.Table == null)
            {
                return;
            }
            if (!row.Table.Columns.Contains(colName))
            {
                return;
            }

            if (row.IsNull(colName) || overwriteExisting)
            {
                row[colName] = value;
            }
        }
        /// <summary>
        /// A missing row, table or column gives false, so "absent" is reported as "not null".
        /// </summary>
        private static bool IsRowColumnValueNull(DataRow row, string colName)
        {
            if (row == null)
            {
                return false;
            }
            if (row.Table == null)
            {
                return false;
            }
            if (!row.Table.Columns.Contains(colName))
            {
                return false;
            }
            return row.IsNull(colName);
        }

        /// <summary>
        /// For each load condition, takes the mean draught in millimetres and makes sure there is a
        /// breadth row for (xPos, draught). An existing row is changed only if its breadth is null
        /// or overwriteExisting is set. It gets the cross-section breadth at that height, or else
        /// the main breadth B in mm. A new row uses the cross section when one is present.
        /// Otherwise it uses B, or the Breadth_at_WL curve when that curve has more than one point
        /// and xPos resolves to a position.
        /// </summary>
        protected void ExtractBreadthAtWaterline(string xPos, Ship theShip, PressCalcDS ds, MCrossSection crossSection, bool overwriteExisting)
        {
            foreach (var item in LoadingConditionsAll)
            {
                // Example: mTAft 10 m and mTForward 12 m give a mean of 11 m, which becomes 11000
                // mm. This value is both the lookup key and the height passed to
                // FindBreadthAtHeight.
                var TLCMid = TlcMid(item) * 1000.0;

                var breadthRow = ds.BreadthInWaterline.GetBreadthRow(xPos, TLCMid);
                if (breadthRow != null)
                {
                    if (breadthRow.IsmBreadthMMNull() || overwriteExisting)
                    {
                        if (crossSection != null)
                        {
                            breadthRow.mBreadthMM = crossSection.FindBreadthAtHeight(TLCMid);
                        }
                        else
                        {
                            // When there is no cross section, an existing row falls back to the
                            // main breadth only. The curve lookup is used for new rows alone.
                            breadthRow.mBreadthMM = theShip.MainDimensions.B * 1000.0;
                        }
                    }
                }
                else
                {
                    if (crossSection != null)
                    {
                        ds.BreadthInWaterline.AddBreadthInWaterlineRow(xPos, item.mName, item.C_OID, TLCMid, crossSection.FindBreadthAtHeight(TLCMid));
                    }
                    else
                    {
                        var breath = theShip.MainDimensions.B * 1000.0;
                        // Gets the breadth-at-waterline hull girder curve, or creates it if it
                        // does not exist yet.
                        var wlCurves = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(Ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
                        // GetPosOfFrameNo converts the frame label to a longitudinal coordinate x.
                        // The string output is not used.
                        if (wlCurves != null && Ship.FrameTable.GetPosOfFrameNo(xPos, out double x, out string y))
                        {
                            var wlValues = wlCurves.GetCCurveValuesRows();
                            // At least two curve points are required before the curve is used;
                            // otherwise the B fallback stays.
                            if (wlValues != null && wlValues.Length > 1)
                            {
                                breath = HullGirderProperties.Breadth_at_WL(Ship, x);
                            }
                        }
                        ds.BreadthInWaterline.AddBreadthInWaterlineRow(xPos, item.mName, item.C_OID, TLCMid, breath);
                    }
                }

            }
        }

        /// <summary>
        /// Sets the breadth row for every load condition at xPos, and always overwrites existing
        /// values. It does nothing if xPos does not resolve to a frame position. The breadth
        /// defaults to B in mm and is replaced by the curve value when the Breadth_at_WL curve has
        /// more than one point. This method does not use cross-section geometry.
        /// </summary>
        public void SetBreathAtWaterLine(string xPos, Ship theShip, PressCalcDS ds)
        {
            if (Ship.FrameTable.GetPosOfFrameNo(xPos, out double x, out string y))
            {
                foreach (var item in LoadingConditionsAll)
                {
                    var TlcMid_mm = TlcMid(item) * 1000.0;

                    var breadthRow = ds.BreadthInWaterline.GetBreadthRow(xPos, TlcMid_mm);
                    var breadthMM = theShip.MainDimensions.B * 1000.0;

                    // The curve lookup and position conversion do not depend on the load
                    // condition, so each pass of the loop gives the same breadth.
                    var wlCurves = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(Ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
                    if (wlCurves != null)
                    {
                        var wlValues = wlCurves.GetCCurveValuesRows();
                        if (wlValues != null && wlValues.Length > 1)
                        {
                            var wlValue = HullGirderProperties.Breadth_at_WL(Ship, x);
                            // The general curve value is computed first and then replaced by the
                            // HSLC-specific one for ships under that rule set.
                            if (Ship.ShipData.IsOBBEBEX_HSLC())
                            {
                                wlValue = HullGirderProperties_HSLC.Breadth_at_WL(Ship, x);
                            }
                            breadthMM = wlValue;
                        }
                    }

                    if (breadthRow != null)
                    {
                        breadthRow.mBreadthMM = breadthMM;
                    }
                    else
                    {
                        ds.BreadthInWaterline.AddBreadthInWaterlineRow(xPos, item.mName, item.C_OID, TlcMid_mm, breadthMM);
                    }
                }
            }
        }

        /// <summary>
        /// Mean draught of a load condition in the condition's own units (the callers multiply by
        /// 1000 to get mm). If only one end draught is set, that value is used. If neither is set,
        /// the result is 0.0, which gives a waterline at height 0 downstream.
        /// </summary>
        internal static double TlcMid(CompAndLoadsDS.CLoadCondition loadCondition)
        {
            if (loadCondition.IsmTAftNull())
            {
                if (!loadCondition.IsmTForwardNull())
                {
                    return loadCondition.mTForward;
                }
                else
                {
                    return 0.0;
                }
            }
            else
            {
                if (loadCondition.IsmTForwardNull())
                {
                    return loadCondition.mTAft;
                }
                else
                {
                    return (loadCondition.mTForward + loadCondition.mTAft) / 2.0;
                }
            }
        }

        /// <summary>
        /// Returns null for a blank identifier or an unknown one. For the one fixed identifier
        /// tested below, a missing compartment is first created with Add_NOCOMPARTMENT and then
        /// looked up again, so that identifier resolves after the first call.
        /// </summary>
        public CompAndLoadsDS.CCompartment GetCsisCompartmentByOID(string comp_C_OID)
        {
            CompAndLoadsDS.CCompartment csisComp = null;
            if (!string.IsNullOrWhiteSpace(comp_C_OID))
            {
                csisComp = Nauticus.Hull.CsisModel.CompartmentsDSF.GetCompartmentByOID(Ship.CompAndLoads.DataSet, comp_C_OID);
                if (csisComp == null && comp_C_OID == "B711F553-7183-4CE2-9967-15157876A330")
                {
                    Nauticus.Hull.CsisModel.CompartmentsDSF.Add_NOCOMPARTMENT(Ship.CompAndLoads.DataSet);
                    csisComp = Nauticus.Hull.CsisModel.CompartmentsDSF.GetCompartmentByOID(Ship.CompAndLoads.DataSet, comp_C_OID);
                }
            }

            return csisComp;
        }

        /// <summary>
        /// Maps a compartment onto the compartment in its mirror position for load data. This only
        /// happens when the compartment lies wholly at y ≤ 0 and no prescriptive compartment load
        /// has a y centre below -0.0001. The mapping is registered on the hull model's compartment
        /// data.
        /// </summary>
        protected void UsePortCompLoadIfNeeded(CompAndLoadsDS.CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return;
            }
            var csisBboxes = csisComp.GetCBoundingBoxRows();

            // Returns early when there is no bounding box or when any box reaches above y = 0.
            // Only compartments lying entirely at y ≤ 0 go on.
            if (csisBboxes.Length == 0 || csisBboxes.Max(b => b.mBBoxMaxY) > 0)
            {
                return;
            }

            var ds = csisComp.Table.DataSet as CompAndLoadsDS;
            // Computed at most once while it succeeds. A null result (a failed check) is treated
            // as false below and checked again on the next call.
            if(_allCompLoadsOnPort == null)
            {
                _allCompLoadsOnPort = IsAllPrescriptiveCompLoadsOnPort(ds);
            }

            if (_allCompLoadsOnPort.GetValueOrDefault())
            {
                // Only the first bounding box is mirrored, even when the compartment has several.
                var csisBbox = csisBboxes.FirstOrDefault();

                // No bounding box
                if (csisBbox == null)
                {
                    return;
                }

                // Try find compartment at same place with same loadings with starboard
                var starboardComp = Nauticus.Hull.CsisModel.CompartmentsDSF.GetCompartmentBestFitBox(ds.CCompartmentTable,
                    csisBbox.mBBoxMinX,
                    -csisBbox.mBBoxMaxY,
                    csisBbox.mBBoxMinZ,
                    csisBbox.mBBoxMaxX,
                    -csisBbox.mBBoxMinY,
                    csisBbox.mBBoxMaxZ,
                    0.98);

                // Without a match the compartment keeps its own loads and nothing is logged.
                if (starboardComp != null)
                {
                    LogDebug("Using compartment load from {0} instead of {1} since no compartment loads are made on starboard side.", starboardComp.mName, csisComp.mName);
                    // The mapping is registered through the backing field, on the hull model
                    // currently held in _shipHM.
                    _shipHM.Compartments.AddCompDataMirrorMapping(csisComp.CCompartment_Id, starboardComp.CCompartment_Id);
                }
            }
        }

        /// <summary>
        /// Returns true when no prescriptive compartment load has its first attribute row's y
        /// centre below -0.0001. Returns false when at least one does, and null when enumeration
        /// throws. GetAllPresciptiveCompLoads is an iterator, so its rule-set exception is raised
        /// inside Any, within this try. It is logged and turns into null.
        /// </summary>
        private bool? IsAllPrescriptiveCompLoadsOnPort(CompAndLoadsDS compAndLoadsDS)
        {
            try
            {
                // A load with no attribute rows gives a null y centre. The lifted comparison null
                // < -0.0001 is false, so such a load does not count as negative.
                if (GetAllPresciptiveCompLoads(compAndLoadsDS).Any(p => p.GetCCompLoadAttrRows().FirstOrDefault()?.mCompLoadYcog < -0.0001))
                {
                    return false;
                }
                return true;
            }
            catch(Exception e)
            {
                LogDebug(e.Message);
            }

            return default(bool?);
        }

        /// <summary>
        /// Lazily yields every compartment load attached to the prescriptive load conditions of the
        /// ship's rule set. Rule sets other than the two tested raise an exception, but only when
        /// enumeration starts, not when the method is called.
        /// </summary>
        public IEnumerable<CompAndLoadsDS.CCompLoad> GetAllPresciptiveCompLoads(CompAndLoadsDS ds)
        {
            List<LoadConditionTypeEnum> prescriptiveLoads = new List<LoadConditionTypeEnum>();
            if (_ship.ShipData.IsGALRETO() || _ship.ShipData.IsOBBEBEX_Offshore())
            {
                prescriptiveLoads.Add(LoadConditionTypeEnum.DNVRV5Prescriptive);
            }
            else if (_ship.ShipData.IsCSR_H())
            {
                prescriptiveLoads.Add(LoadConditionTypeEnum.HSRPrescriptive);
            }
            else
            {
                throw new Exception("Only MELVENIX GL and CSR BC&OT Rules are implemented in RuleCalculator.");
            }

            // Loads are yielded lazily, in table order.
            foreach (var loadType in prescriptiveLoads)
            {
                // Filters load conditions by the enum's integer code as a quoted string, the same
                // form UpdateLoadScenarios uses.
                var foloadCs = ds.CLoadConditionTable.Select("mType='" + ((int)loadType).ToString() + "'");

                for (int i = 0; i < foloadCs.Length; i++)
                {
                    var loadC = (CompAndLoadsDS.CLoadCondition)foloadCs[i];
                    var compLoads = loadC.GetCCompLoadRows();

                    for (int j = 0; j < compLoads.Length; j++)
                    {
                        var compLoad = compLoads[j];
                        yield return compLoad;
                    }
                }
            }
        }

        /// <summary>
        /// Gives a plate slope in degrees from the two position enums. The first switch picks 0,
        /// 60, or keeps the default 90. Listed horizontal cases and any unlisted value give 0. The
        /// second switch forces 90 for FOLLOW_PLATE/PLATING_FWD. For the other listed forward
        /// members it adds 90 and takes 90 off when the sum goes above 90.
        /// </summary>
        public static double EstimateSlopeDeg(MEnumLevel1 pos1, MEnumLevel2 pos2)
        {
            double slope_deg = 90.0;
            switch (pos1)
            {
                case MEnumLevel1.USE_LEVEL2:
                case MEnumLevel1.Floor:
                case MEnumLevel1.FLATBOTTOMTRANSITION:
                case MEnumLevel1.LONGBHDFLOOR:
                case MEnumLevel1.LONGBHDFLOOR_FWD:
                case MEnumLevel1.LONGBHDFLOOR_AFT:
                case MEnumLevel1.LONGKNUCKLE:
                case MEnumLevel1.TUNNEL_FLOOR_PORT:
                case MEnumLevel1.TUNNEL_FLOOR_STBD:
                case MEnumLevel1.V_BOTTOM:
                case MEnumLevel1.V_BOTTOM_BTTM_OUTER:
                case MEnumLevel1.V_BOTTOM_BTTM_INNER:
                case MEnumLevel1.V_BOTTOM_SIDE_OUTER:
                case MEnumLevel1.V_BOTTOM_SIDE_INNER:
                case MEnumLevel1.VLCC_ALTERNATE_INNERBOTTOM:
                    slope_deg = 0.0;
                    break;
                case MEnumLevel1.BILGE:
                case MEnumLevel1.BILGERADIUS_SIDE:
                case MEnumLevel1.BILGERADIUSWL:
                case MEnumLevel1.CHINE:
                case MEnumLevel1.KNUCKLE_FWD:
                case MEnumLevel1.KNUCKLE_AFT:
                case MEnumLevel1.SKEGTRANSITION:
                    slope_deg = 60.0;
                    break;
                case MEnumLevel1.SideShellPort:
                case MEnumLevel1.SideShellStarboard:
                case MEnumLevel1.DECK_SIDE_PORT:
                case MEnumLevel1.DECK_SIDE_STBD:
                case MEnumLevel1.BILGEHOPPER:
                case MEnumLevel1.CLOSEBOW_STRINGERKEEL:
                case MEnumLevel1.ARTIFICIALSKEGKEEL:
                case MEnumLevel1.LBHD_PLATERIGHT:
                case MEnumLevel1.LBHD_PLATELEFT:
                case MEnumLevel1.TRANS_BHD_SIDE_PORT:
                case MEnumLevel1.TRANS_BHD_SIDE_STBD:
                case MEnumLevel1.TUNNEL_SIDE_PORT:
                case MEnumLevel1.TUNNEL_SIDE_STBD:
                case MEnumLevel1.TRANS_BHD_SIDE_PORT_UPPER:
                case MEnumLevel1.TRANS_BHD_SIDE_STBD_UPPER:
                    break;
                default:
                    slope_deg = 0.0;
                    break;
            }

            switch (pos2)
            {
                case MEnumLevel2.FOLLOW_PLATE_FWD:
                case MEnumLevel2.FOLLOW_PLATING_FWD:
                    slope_deg = 90.0;
                    break;
                case MEnumLevel2.TOP_PLATE_FWD:
                case MEnumLevel2.TOP_STIFFENER_FWD:
                case MEnumLevel2.GIRDER_FWD:
                case MEnumLevel2.BOTTOM_PLATE_FWD:
                case MEnumLevel2.BOTTOM_STIFFENER_FWD:
                case MEnumLevel2.BOTTOM_GIRDER_FWD:
                case MEnumLevel2.DECK_PLATE_FWD:
                case MEnumLevel2.DECK_STIFFENER_FWD:
                case MEnumLevel2.DECK_GIRDER_FWD:
                    // Worked through: 0 becomes 90, 60 becomes 150 and then 60, and 90 becomes 180
                    // and then 90. So only a 0 slope changes in these cases.
                    slope_deg += 90.0;
                    if (slope_deg > 90.0) slope_deg -= 90;
                    break;
                case MEnumLevel2.Undefined:
                case MEnumLevel2.USE_LEVEL1:
                // Undefined, USE_LEVEL1 and any unlisted level-2 value leave the level-1 slope
                // unchanged.
                default:
                    break;
            }

            return slope_deg;
        }
    }
}
