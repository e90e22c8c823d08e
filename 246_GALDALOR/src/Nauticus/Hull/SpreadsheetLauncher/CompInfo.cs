/*
 * Builds one spreadsheet compartment entry per row of the compartment table, using the first
 * compartment entry already in the analysis as a template for item names and order. Each template
 * item whose name starts with "Comp." is copied, and its value is replaced with the matching
 * column. That column comes from the compartment row, from the first of its geometry, attribute,
 * bounding-box or location child rows, or from an IGC filling load condition that references the
 * compartment. Values are stored as text, and a missing row or null column becomes 0, False or
 * empty. With no compartment rows, the analysis keeps only the template entry, with its values
 * cleared; otherwise the built list replaces all entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Obrezo.Hull.SpreadsheetLauncher;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.SpreadsheetLauncher.Enums;

namespace GALDALOR.Nauticus.Hull.SpreadsheetLauncher
{
    /// <summary>
    /// Stateless helper: FillIn is the entry point, and the private getters turn one DataRow column
    /// into the string stored in an item.
    /// </summary>
    class CompInfo
    {
        /// <summary>
        /// Rewrites calculation.Compartments.Compartment from compLoads; compLoads itself is not
        /// null-checked. Example: a template with 4 items and 3 compartment rows gives 3 entries of
        /// 4 slots each, in table row order.
        /// </summary>
        public static void FillIn(SpreadsheetLauncher.Data_v1.XLAnalysis calculation, CsisCompAndLoads compLoads)
        {
            // A template entry is required, so nothing is changed when the analysis, its
            // compartment section or its first entry is missing.
            if (calculation == null || calculation.Compartments == null || calculation.Compartments.Compartment.Length == 0)
            {
                return;
            }

            // Only the first entry's items are read; any further entries in the analysis play no
            // part in building the new list.
            var calcData = calculation.Compartments.Compartment[0].Item.ToArray();
            // Every new entry gets this many slots, so item i of every compartment lines up with
            // template item i.
            var calcDataLength = calcData.Count();

            var list = new List<SpreadsheetLauncher.Data_v1.XLAnalysisCompartmentsCompartment>();

            // Select() with no filter returns every compartment row; the order of the output
            // entries follows this array.
            var compTableRows = compLoads.DataSet.CCompartmentTable.Select();

            foreach (CCompartment comp in compTableRows)
            {
                // Picks the first load condition that has a non-null loading type equal to the IGC
                // filling condition and has a comp-load row whose rCompartment equals this
                // compartment's C_OID. It is looked up once per compartment and is read only by
                // the Draught_IGC and GM_IGC cases; null means neither matched, and those items
                // get "0".
                var fillingRatioCase = compLoads.DataSet.CLoadConditionTable.FirstOrDefault
                    (d => !d.IsmLoadingTypeNull()
                          && d.mLoadingType == (int)LoadingTypeEnum.IGC_Filling_Condition
                          && d.GetCCompLoadRows().Length != 0
                          && d.GetCCompLoadRows().Any(__ => __.rCompartment == comp.C_OID));

                var compartment = new SpreadsheetLauncher.Data_v1.XLAnalysisCompartmentsCompartment { Item = new SpreadsheetLauncher.Data_v1.DataItem[calcDataLength] };

                for (int i = 0; i < calcDataLength; ++i)
                {
                    SpreadsheetLauncher.Data_v1.DataItem item = calcData[i].Copy();
                    // The prefix test ignores case, so "comp.Volume" qualifies; Substring(5) then
                    // drops the five characters of the prefix to leave the key.
                    if (item.Name.StartsWith("Comp.", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Enums.Comp currentComp;
                        // Parsing ignores case, so "Comp.tanklength" maps to Comp.TankLength. A
                        // purely numeric key such as "Comp.999" also parses as an underlying value
                        // and, with no matching case, reaches the default branch.
                        if (Enum.TryParse(item.Name.Substring(5), true, out currentComp) == true)
                        {
                            switch (currentComp)
                            {
                                // Name is read straight from the compartment row; a null column
                                // gives an empty string.
                                case Enums.Comp.Name:
                                    item.Value = GetStringValue(comp, "mName");
                                    break;
                                case Enums.Comp.Id:
                                    // Id falls back through mId, then C_OID, then mMOID, keeping
                                    // the first non-empty one. Example: mId null and C_OID "17"
                                    // gives "17". GetStringValue turns a null column into an empty
                                    // string, so each IsNullOrEmpty test catches both null and
                                    // empty values.
                                    item.Value = GetStringValue(comp, "mId");

                                    if (string.IsNullOrEmpty(item.Value))
                                    {
                                        item.Value = GetStringValue(comp, "C_OID");
                                    }

                                    if (string.IsNullOrEmpty(item.Value))
                                    {
                                        item.Value = GetStringValue(comp, "mMOID");
                                    }

                                    break;
                                case Enums.Comp.C_OID:
                                    item.Value = GetStringValue(comp, "C_OID");
                                    break;
                                case Enums.Comp.HoldNo:
                                    // HoldNo is the only numeric value read from the compartment
                                    // row itself; the cases below read child rows.
                                    item.Value = GetIntValue(comp, "mHoldNo");
                                    break;
                                case Enums.Comp.TankLength:
                                    // From here through DistanceBetweenFloors, values come from
                                    // the first geometry-attribute row only. A compartment with no
                                    // such row gets "0" (or "False") for each of these items,
                                    // because FirstOrDefault returns null.
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankLength");
                                    break;
                                case Enums.Comp.TankHeight:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankHeight");
                                    break;
                                case Enums.Comp.TankBreadth:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankBreadth");
                                    break;
                                case Enums.Comp.TankMinBreadth:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankMinBreadth");
                                    break;
                                case Enums.Comp.TankTopX:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankTopX");
                                    break;
                                case Enums.Comp.TankTopY:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankTopY");
                                    break;
                                case Enums.Comp.TankTopZ:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankTopZ");
                                    break;
                                case Enums.Comp.SloshingLength:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mSloshingLength");
                                    break;
                                case Enums.Comp.SloshingBreadth:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mSloshingBreadth");
                                    break;
                                case Enums.Comp.TopOfAirPipe:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTopOfAirPipe");
                                    break;
                                case Enums.Comp.OverPressurePO:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mOverPressurePO");
                                    break;
                                case Enums.Comp.DamageHeight:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mDamageHeight");
                                    break;
                                case Enums.Comp.TopOfHatch:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTopOfHatch");
                                    break;
                                case Enums.Comp.LengthOfHatch:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mLengthOfHatch");
                                    break;
                                case Enums.Comp.BreadthOfHatch:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mBreadthOfHatch");
                                    break;
                                case Enums.Comp.Volume:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mVolume");
                                    break;
                                case Enums.Comp.ReducedVolume:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mReducedVolume");
                                    break;
                                case Enums.Comp.LowerStoolVolume:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mLowerStoolVolume");
                                    break;
                                case Enums.Comp.Xcog:
                                    // The cog and Yfs keys map to columns that carry an extra
                                    // "Comp" in their names (mCompXcog and so on), unlike the
                                    // other geometry keys.
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mCompXcog");
                                    break;
                                case Enums.Comp.Ycog:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mCompYcog");
                                    break;
                                case Enums.Comp.Zcog:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mCompZcog");
                                    break;
                                case Enums.Comp.Yfs:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mCompYfs");
                                    break;
                                case Enums.Comp.DpDyn:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mDpDyn");
                                    break;
                                case Enums.Comp.TankTopZfromKeel:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTankTopZfromKeel");
                                    break;
                                case Enums.Comp.TestHeight:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mTestHeight");
                                    break;
                                case Enums.Comp.MaxPointInHeelSB_Y:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelSB_Y");
                                    break;
                                case Enums.Comp.MaxPointInHeelSB_Z:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelSB_Z");
                                    break;
                                case Enums.Comp.MaxPointInHeelPort_Y:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelPort_Y");
                                    break;
                                case Enums.Comp.MaxPointInHeelPort_Z:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelPort_Z");
                                    break;
                                case Enums.Comp.UseMaxPointHeel:
                                    // Boolean columns become "True" or "False"; a missing row or
                                    // null column gives "False".
                                    item.Value = GetBoolValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mUseMaxPointHeel");
                                    break;
                                case Enums.Comp.MaxPointInHeelAft_X:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelAft_X");
                                    break;
                                case Enums.Comp.MaxPointInHeelFwd_X:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelFwd_X");
                                    break;
                                case Enums.Comp.MaxPointInHeelSBFwd_Y:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelSBFwd_Y");
                                    break;
                                case Enums.Comp.MaxPointInHeelSBFwd_Z:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelSBFwd_Z");
                                    break;
                                case Enums.Comp.MaxPointInHeelPortFwd_Y:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelPortFwd_Y");
                                    break;
                                case Enums.Comp.MaxPointInHeelPortFwd_Z:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mMaxPointInHeelPortFwd_Z");
                                    break;
                                case Enums.Comp.NumberOfFloors:
                                    // The two counts are read as Int32, so a null or missing value
                                    // becomes "0" rather than an empty string.
                                    item.Value = GetIntValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mNumberOfFloors");
                                    break;
                                case Enums.Comp.NumberOfWashBulkheads:
                                    item.Value = GetIntValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mNumberOfWashBulkheads");
                                    break;
                                case Enums.Comp.NetShearAreaWashBulkhead:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mNetShearAreaWashBulkhead");
                                    break;
                                case Enums.Comp.NetShearAreaTransversePSM:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mNetShearAreaTransversePSM");
                                    break;
                                case Enums.Comp.NetMomentOfInertiaPSM:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mNetMomentOfInertiaPSM");
                                    break;
                                case Enums.Comp.DistanceBetweenFloors:
                                    item.Value = GetDoubleValue(comp.GetCCompGeometryAttrRows().FirstOrDefault(), "mDistanceBetweenFloors");
                                    break;
                                case Enums.Comp.NoBoundaryToSea:
                                    // From here through DensitySloshing, values come from the
                                    // first compartment-attribute row, with the same defaults for
                                    // a missing row.
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mNoBoundaryToSea");
                                    break;
                                case Enums.Comp.Group:
                                    // Group and GroupNo go through GetStringValue, so a missing
                                    // value is an empty string, not "0".
                                    item.Value = GetStringValue(comp.GetCCompAttrRows().FirstOrDefault(), "mGroup");
                                    break;
                                case Enums.Comp.GroupNo:
                                    item.Value = GetStringValue(comp.GetCCompAttrRows().FirstOrDefault(), "mGroupNo");
                                    break;
                                case Enums.Comp.Category:
                                    item.Value = GetIntValue(comp.GetCCompAttrRows().FirstOrDefault(), "mCategory");
                                    break;
                                // Both keys return the same integer column, so they always carry
                                // the same text.
                                case Enums.Comp.CSRCompartmentType:
                                case Enums.Comp.TypeNo:
                                    item.Value = GetIntValue(comp.GetCCompAttrRows().FirstOrDefault(), "mCSRCompartmentType");
                                    break;
                                case Enums.Comp.TypeName:
                                    // Gives the enum member name for the stored integer. A missing
                                    // attribute row or null column gives the name of the enum's
                                    // zero value, and an integer with no named member prints as
                                    // its digits.
                                    item.Value = comp.GetCCompAttrRows().FirstOrDefault() == null || (comp.GetCCompAttrRows().FirstOrDefault()).IsmCSRCompartmentTypeNull() ? default(CSRCompartmentTypeEnum).ToString() : ((CSRCompartmentTypeEnum)(comp.GetCCompAttrRows().FirstOrDefault()).mCSRCompartmentType).ToString();
                                    break;
                                case Enums.Comp.PosCode:
                                    item.Value = GetIntValue(comp.GetCCompAttrRows().FirstOrDefault(), "mPosCode");
                                    break;
                                case Enums.Comp.Mh:
                                    item.Value = GetDoubleValue(comp.GetCCompAttrRows().FirstOrDefault(), "mMh");
                                    break;
                                case Enums.Comp.Mhd:
                                    item.Value = GetDoubleValue(comp.GetCCompAttrRows().FirstOrDefault(), "mMhd");
                                    break;
                                case Enums.Comp.WaterBallast:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mWaterBallast");
                                    break;
                                case Enums.Comp.OilCargo:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mOilCargo");
                                    break;
                                case Enums.Comp.LiquidCargo:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mLiquidCargo");
                                    break;
                                case Enums.Comp.HeavyLiquidCargo:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mHeavyLiquidCargo");
                                    break;
                                case Enums.Comp.BulkCargo:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mBulkCargo");
                                    break;
                                case Enums.Comp.RestrictedFilling:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mRestrictedFilling");
                                    break;
                                case Enums.Comp.BallastWaterExchange:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mBallastWaterExchange");
                                    break;
                                case Enums.Comp.HeatingCoil:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mHeatingCoil");
                                    break;
                                case Enums.Comp.VesselArea:
                                    item.Value = GetIntValue(comp.GetCCompAttrRows().FirstOrDefault(), "mVesselArea");
                                    break;
                                case Enums.Comp.VesselAreaName:
                                    // Same rule as TypeName, applied to the vessel area column and
                                    // VesselAreaEnum.
                                    item.Value = comp.GetCCompAttrRows().FirstOrDefault() == null || (comp.GetCCompAttrRows().FirstOrDefault()).IsmVesselAreaNull() ? default(VesselAreaEnum).ToString() : ((VesselAreaEnum)(comp.GetCCompAttrRows().FirstOrDefault()).mVesselArea).ToString();
                                    break;
                                case Enums.Comp.FillingHeightSloshing:
                                    item.Value = GetDoubleValue(comp.GetCCompAttrRows().FirstOrDefault(), "mFillingHeightSloshing");
                                    break;
                                case Enums.Comp.PressureValveFitted:
                                    item.Value = GetBoolValue(comp.GetCCompAttrRows().FirstOrDefault(), "mPressureValveFitted");
                                    break;
                                case Enums.Comp.DensitySloshing:
                                    item.Value = GetDoubleValue(comp.GetCCompAttrRows().FirstOrDefault(), "mDensitySloshing");
                                    break;
                                case Enums.Comp.MinX:
                                    // The six bounding-box values come from the first bounding-box
                                    // row; key MinX reads column mBBoxMinX, and so on.
                                    item.Value = GetDoubleValue(comp.GetCBoundingBoxRows().FirstOrDefault(), "mBBoxMinX");
                                    break;
                                case Enums.Comp.MinY:
                                    item.Value = GetDoubleValue(comp.GetCBoundingBoxRows().FirstOrDefault(), "mBBoxMinY");
                                    break;
                                case Enums.Comp.MinZ:
                                    item.Value = GetDoubleValue(comp.GetCBoundingBoxRows().FirstOrDefault(), "mBBoxMinZ");
                                    break;
                                case Enums.Comp.MaxX:
                                    item.Value = GetDoubleValue(comp.GetCBoundingBoxRows().FirstOrDefault(), "mBBoxMaxX");
                                    break;
                                case Enums.Comp.MaxY:
                                    item.Value = GetDoubleValue(comp.GetCBoundingBoxRows().FirstOrDefault(), "mBBoxMaxY");
                                    break;
                                case Enums.Comp.MaxZ:
                                    item.Value = GetDoubleValue(comp.GetCBoundingBoxRows().FirstOrDefault(), "mBBoxMaxZ");
                                    break;
                                case Enums.Comp.FrameAft:
                                    // Frame numbers at both ends are read as strings, so a missing
                                    // location row gives an empty value; the other location fields
                                    // below are integers and default to "0".
                                    item.Value = GetStringValue(comp.GetCMOLocationRows().FirstOrDefault(), "mFrameNoAftEnd");
                                    break;
                                case Enums.Comp.FrameFwd:
                                    item.Value = GetStringValue(comp.GetCMOLocationRows().FirstOrDefault(), "mFrameNoFwdEnd");
                                    break;
                                case Enums.Comp.TransversalPosition:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mTransversalPosition");
                                    break;
                                case Enums.Comp.LongitudinalPosition:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mLongitudinalPosition");
                                    break;
                                case Enums.Comp.VerticalPosition:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mVerticalPosition");
                                    break;
                                case Enums.Comp.Sequencer:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mSequencer");
                                    break;
                                case Enums.Comp.TransverseAbsoluteDistance:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mTransverseAbsoluteDistance");
                                    break;
                                case Enums.Comp.TransverseAbsoluteType:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mTransverseAbsoluteType");
                                    break;
                                case Enums.Comp.LongitudinalAbsoluteDistance:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mLongitudinalAbsoluteDistance");
                                    break;
                                case Enums.Comp.LongitudinalAbsoluteType:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mLongitudinalAbsoluteType");
                                    break;
                                case Enums.Comp.VerticalAbsoluteDistance:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mVerticalAbsoluteDistance");
                                    break;
                                case Enums.Comp.VerticalAbsoluteType:
                                    item.Value = GetIntValue(comp.GetCMOLocationRows().FirstOrDefault(), "mVerticalAbsoluteType");
                                    break;
                                case Enums.Comp.Draught_IGC:
                                    // The draught is taken from the matched filling condition's
                                    // mTAft column; with no matching condition it is "0", the same
                                    // text GetDoubleValue gives for a null row.
                                    item.Value = fillingRatioCase == null ? 0.ToString(CultureInfo.InvariantCulture) : GetDoubleValue(fillingRatioCase, "mTAft");
                                    break;
                                case Enums.Comp.GM_IGC:
                                    item.Value = fillingRatioCase == null ? 0.ToString(CultureInfo.InvariantCulture) : GetDoubleValue(fillingRatioCase, "mGM");
                                    break;
                                default:
                                    // A key that parses but has no case throws here. A new Comp
                                    // member therefore needs its own case before any template uses
                                    // it. The analysis entries are only replaced after the loop,
                                    // so the throw leaves Compartment as it was.
                                    throw new Exception("Enum 'Comp." + currentComp.ToString() + "' not inplemented.");
                            }
                        }
                        else
                        {
                            // An unrecognised key is only logged; the item is still stored below
                            // with the value it already carried.
                            LogService.Debug("'" + item.Name.ToString() + "' is unknown.");
                        }
                        // The item is stored at the same index as its template item, so positions
                        // match across entries.
                        compartment.Item[i] = item;
                    }
                }
                // Every compartment row adds an entry, even if none of its items matched a key.
                list.Add(compartment);
            }

            // The list is empty only when the compartment table has no rows.
            if (list.Count == 0)
            {
                ///only one empty
                if (calculation.Compartments.Compartment.Length > 1)
                {
                    // Entries after the first are dropped, leaving the template as the single
                    // entry.
                    calculation.Compartments.Compartment = new[] { calculation.Compartments.Compartment.First() };
                }
                // The kept entry is the template itself, so its values are cleared in place.
                var compartment = calculation.Compartments.Compartment[0];

                foreach (var item in compartment.Item)
                {
                    // Every item is cleared, not only "Comp." items; a null value is not equal to
                    // string.Empty, so it also becomes "".
                    if (item.Value != string.Empty)
                    {
                        item.Value = string.Empty;
                    }
                }
            }
            else
            {
                // The built list replaces every original entry, including the template.
                calculation.Compartments.Compartment = list.ToArray();
            }
        }

        /// <summary>
        /// A missing row or DBNull gives 0; otherwise the cell is unboxed as double, so the column
        /// must hold a double exactly. Invariant culture writes 12.5 as "12.5" on any machine.
        /// DataRow.IsNull throws when the column is not in the row's table.
        /// </summary>
        private static string GetDoubleValue(DataRow row, string column) => (row == null || row.IsNull(column) ? 0 : (double)row[column]).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Same rules as GetDoubleValue, but the cell is unboxed as Int32, and a missing value
        /// gives "0".
        /// </summary>
        private static string GetIntValue(DataRow row, string column) => (row == null || row.IsNull(column) ? 0 : (int)row[column]).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// A missing row or DBNull gives "False"; a stored value prints as "True" or "False".
        /// </summary>
        private static string GetBoolValue(DataRow row, string column) => (row == null || row.IsNull(column) ? false : (bool)row[column]).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// A missing row or DBNull gives an empty string; any other value uses its own ToString,
        /// without the invariant culture used by the numeric getters.
        /// </summary>
        private static string GetStringValue(DataRow row, string column) => row == null || row.IsNull(column) ? string.Empty : row[column].ToString();
    }
}
