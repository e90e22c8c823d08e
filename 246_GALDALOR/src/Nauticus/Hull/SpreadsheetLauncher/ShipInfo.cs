/*
 * Fills the spreadsheet's shared input values from a ship's stored data. FillIn walks the common
 * input items, keeps those whose names start with "Ship." and parses the rest of each name as a
 * Ship member. It then writes a string taken from CsisShipData into that item. Numbers are written
 * with the invariant culture, and many cases write an empty string when the stored value is null.
 * HasChanges runs FillIn on a copy of the analysis and reports whether the given message builder
 * grew longer in the meantime.
 */
using System;
using System.Globalization;
using System.Text;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Obrezo.Hull.SpreadsheetLauncher;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.SpreadsheetLauncher.Data_v1;
using GALDALOR.Nauticus.Hull.SpreadsheetLauncher.Enums;

namespace GALDALOR.Nauticus.Hull.SpreadsheetLauncher
{
    /// <summary>
    /// Holds only static methods and no fields, so no state carries over from one call to the next.
    /// </summary>
    class ShipInfo
    {
        /// <summary>
        /// Changes each matching item's Value in place and returns nothing. Items without the
        /// "Ship." prefix are never touched. Each item is handled on its own, so the order of items
        /// in the list does not change the values written.
        /// </summary>
        public static void FillIn(XLAnalysis calculation, CsisShipData shipData)
        {
            // Setting Value on an element does not change the collection itself, so writing inside
            // this foreach is allowed.
            foreach (var variable in calculation.CommonInput.Item)
            {
                // The prefix test ignores case, so a name such as "ship.L" is taken as well as
                // "Ship.L".
                if (variable.Name.StartsWith("Ship.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Substring(5) drops the five characters of "Ship.", and TryParse is called
                    // with ignoreCase true, so "Ship.lbp" parses to Ship.Lbp. Enum.TryParse also
                    // accepts a numeric suffix such as "Ship.3". If that number matches no member,
                    // the switch falls to the default branch and throws.
                    if (Enum.TryParse(variable.Name.Substring(5), true, out Ship ship))
                    {
                        switch (ship)
                        {
                            // The vessel id is written exactly as stored, with no number
                            // formatting.
                            case Ship.VesselId:
                                variable.Value = shipData.VesselId;
                                break;
                            // Each GetDouble value is formatted with the invariant culture, so the
                            // decimal separator is always a dot whatever the machine's culture.
                            // For example, 123.5 is written as "123.5" and never "123,5".
                            case Ship.L:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_L).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.Lbp:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_LBP).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.Lll:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_LLL).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.B:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_B).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.Bwl:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_BWL).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.Bwl2:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_BWL2).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.D:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_D).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.T:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_T).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // Tbal is read from the IDAD_SHIP_TNBA key and not from a key with a
                            // matching name.
                            case Ship.Tbal:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_TNBA).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // Unlike the GetDouble cases above, this value is read straight from
                            // the attribute row. It is checked for null first, and a null value
                            // gives an empty string instead of a number.
                            case Ship.TFe:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmT_FeNull() ? shipData.CVesselShipDataAttr.mT_Fe.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.Cb:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_CB).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.CbHSLC:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_CBHSLC).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.Cwp:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_CWP).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.V:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_V).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // The deck count is read as a double, so a stored 3 is written as "3",
                            // with no decimals.
                            case Ship.NumDeck07:
                                variable.Value = shipData.GetDouble(AttrShip.IDAD_SHIP_DECKS).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // Formatting a bool ignores the format provider, so the value is
                            // always "True" or "False".
                            case Ship.BilgeKeel:
                                variable.Value = shipData.GetBool(AttrShip.IDAB_SHIP_BILGE).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // Displacement is worked out only when IsOBBEBEX_HSLC is true and
                            // Lrule, Bwl, T and CbHSLC are all present. If any of these fails, the
                            // value is empty.
                            case Ship.DisplacementHSLC:
                                if (shipData.IsOBBEBEX_HSLC() && !shipData.CVesselPrincipleDataAttr.IsmLruleNull() && !shipData.CVesselPrincipleDataAttr.IsmBwlNull() && !shipData.CVesselPrincipleDataAttr.IsmTNull() && !shipData.CVesselPrincipleDataAttr.IsmCbHSLCNull())
                                {
                                    // Math.Round with AwayFromZero rounds to a whole number, and
                                    // halves move away from zero. For example, 1234.5 becomes
                                    // "1235", while 1234.4 becomes "1234".
                                    variable.Value = Math.Round(csisShipDataDSF.CalculateDisplacement(shipData.CVesselPrincipleDataAttr.mLrule, shipData.CVesselPrincipleDataAttr.mBwl, shipData.CVesselPrincipleDataAttr.mT, shipData.CVesselPrincipleDataAttr.mCbHSLC), MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                }
                                else
                                {
                                    variable.Value = string.Empty;
                                }

                                break;
                            case Ship.Cw:
                                // Only Lrule is tested for null. The HSLC service code and the two
                                // patrol flags are passed to CalculateCw as they are.
                                if (!shipData.CVesselPrincipleDataAttr.IsmLruleNull())
                                {
                                    variable.Value = csisShipDataDSF.CalculateCw(shipData.HSLCServiceCode, shipData.IsPatrolM, shipData.IsPatrolS, shipData.CVesselPrincipleDataAttr.mLrule).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                }
                                else
                                {
                                    variable.Value = string.Empty;
                                }

                                break;
                            // Each case from here to Ew follows the same rule: a null stored value
                            // gives an empty string, and any other value is written with the
                            // invariant culture.
                            case Ship.ZBulkheadDeck:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmZBulkheadDeckNull() ? shipData.CVesselShipDataAttr.mZBulkheadDeck.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.DeepestEqWLDamaged:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmDeepestEqWLDamagedNull() ? shipData.CVesselShipDataAttr.mDeepestEqWLDamaged.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.DeadriseAngle:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmDeadriseAngleNull() ? shipData.CVesselShipDataAttr.mDeadriseAngle.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.DesignAcceleration:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmDesignAccelerationNull() ? shipData.CVesselShipDataAttr.mDesignAcceleration.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.Bsfwd:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmBsfwdNull() ? shipData.CVesselShipDataAttr.mBsfwd.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.Bsmid:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmBsmidNull() ? shipData.CVesselShipDataAttr.mBsmid.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.Bsaft:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmBsaftNull() ? shipData.CVesselShipDataAttr.mBsaft.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.Ew:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmEwNull() ? shipData.CVesselShipDataAttr.mEw.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            // Btn needs three things: Btn is not null, mHSLCShipType is not null,
                            // and mHSLCHullType is not zero. If any one fails, the value is empty
                            // even when Btn is stored.
                            case Ship.Btn:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmBtnNull() && !shipData.CVesselClassNotationsAttr.IsmHSLCShipTypeNull() && shipData.CVesselClassNotationsAttr.mHSLCHullType != 0 ? shipData.CVesselShipDataAttr.mBtn.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            // ZWet uses exactly the same three-part condition as Btn.
                            case Ship.ZWet:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmZWetNull() && !shipData.CVesselClassNotationsAttr.IsmHSLCShipTypeNull() && shipData.CVesselClassNotationsAttr.mHSLCHullType != 0 ? shipData.CVesselShipDataAttr.mZWet.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            // Alat is written only when mHSLCHullType equals 6. Any other hull
                            // type gives an empty string, even when mAlat is stored.
                            case Ship.Alat:
                                variable.Value = !shipData.CVesselShipDataAttr.IsmAlatNull() && !shipData.CVesselClassNotationsAttr.IsmHSLCShipTypeNull() && shipData.CVesselClassNotationsAttr.mHSLCHullType == 6 ? shipData.CVesselShipDataAttr.mAlat.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            // The rule class code, the rule edition and the service code are read
                            // with GetLong and written as plain integers.
                            case Ship.Rule:
                                variable.Value = shipData.GetLong(AttrShip.IDAL_SHIP_RULE_CLASS_CODE).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.RuleVersion:
                                variable.Value = shipData.GetLong(AttrShip.IDAL_SHIP_RULE_EDITION).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.ServiceRestrictions:
                                variable.Value = shipData.GetLong(AttrShip.IDAL_SHIP_SERVICE_CODE).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // The long form uses the ServiceCode property's own ToString with no
                            // culture argument. The short form above writes the number from
                            // GetLong instead.
                            case Ship.ServiceRestrictionsLong:
                                variable.Value = !shipData.CVesselClassNotationsAttr.IsmServiceCodeNull() ? shipData.ServiceCode.ToString() : string.Empty;
                                break;
                            case Ship.HSLCServiceRestrictions:
                                variable.Value = shipData.GetLong(AttrShip.IDAL_SHIP_HSLC_SERVICE_CODE).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // As with the service code, the short form writes the raw number and
                            // the long form writes the HSLCServiceCode property's own ToString
                            // text.
                            case Ship.HSLCServiceRestrictionsLong:
                                variable.Value = !shipData.CVesselClassNotationsAttr.IsmHSLCServiceCodeNull() ? shipData.HSLCServiceCode.ToString() : string.Empty;
                                break;
                            // Underscores in the member name become spaces and " Rules" is added.
                            // For example, a member named A_B is written as "A B Rules".
                            case Ship.RuleLong:
                                variable.Value = !shipData.CVesselClassNotationsAttr.IsmRuleCategoryNull() ? shipData.RuleCategoryEnum.ToString().Replace("_", " ") + " Rules" : string.Empty;
                                break;
                            case Ship.RuleVersionLong:
                                // Worked example: 201807 gives the month digits "07", which
                                // int.Parse turns into 7. With an English current culture the
                                // result is "'July 2018". Only the first six digits are used, so
                                // 20180799 gives the same text.
                                var ruleValue = shipData.GetLong(AttrShip.IDAL_SHIP_RULE_EDITION);
                                // The rule edition is read as digits where the first four are the
                                // year and the next two are the month. The month is shown as its
                                // name in the current culture, not the invariant one, and the text
                                // gets a leading apostrophe. A value of zero or less gives an
                                // empty string. A positive value with fewer than six digits makes
                                // Substring throw.
                                variable.Value = ruleValue > 0 ? "'" + CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(int.Parse(ruleValue.ToString(CultureInfo.InvariantCulture.NumberFormat).Substring(4, 2))) + " " + ruleValue.ToString(CultureInfo.InvariantCulture.NumberFormat).Substring(0, 4) : string.Empty;
                                break;
                            // The text comes from ClassNotations.ClassNotationInfo and is written
                            // without any further change.
                            case Ship.ClassNot:
                                variable.Value = ClassNotations.ClassNotationInfo(shipData);
                                break;
                            // The project name is the vessel's name exactly as stored.
                            case Ship.ProjectName:
                                variable.Value = shipData.CVessel.mName;
                                break;
                            // The short form writes the stored dry cargo number using its own
                            // ToString.
                            case Ship.DryCargo:
                                variable.Value = !shipData.CVesselClassNotationsAttr.IsmDryCargoNull() ? shipData.CVesselClassNotationsAttr.mDryCargo.ToString() : string.Empty;
                                break;
                            // Casting to DryCargoNotationsEnum writes the member name. A number
                            // with no matching member is written as the number itself.
                            case Ship.DryCargoLong:
                                variable.Value = !shipData.CVesselClassNotationsAttr.IsmDryCargoNull() ? ((DryCargoNotationsEnum)shipData.CVesselClassNotationsAttr.mDryCargo).ToString() : string.Empty;
                                break;
                            case Ship.Dll:
                                variable.Value = !shipData.CVesselPrincipleDataAttr.IsmDllNull() ? shipData.CVesselPrincipleDataAttr.mDll.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
                                break;
                            case Ship.ShipTypeRV5:
                                // The RV5 ship type is given only when the rules are MELVENIX RV5. For
                                // any other rules it is empty, even when a ship type is stored.
                                variable.Value = shipData.IsGALRETO() && !shipData.CVesselClassNotationsAttr.IsmShipTypeNotationNull() ? shipData.CVesselClassNotationsAttr.mShipTypeNotation.ToString() : string.Empty;
                                break;
                            // The three HSLC cases below are filled only when IsOBBEBEX_HSLC is
                            // true and the stored field is not null. Otherwise they are empty.
                            case Ship.ShipTypeHSLC:
                                variable.Value = shipData.IsOBBEBEX_HSLC() && !shipData.CVesselClassNotationsAttr.IsmHSLCShipTypeNull() ? shipData.CVesselClassNotationsAttr.mHSLCShipType.ToString() : string.Empty;
                                break;
                            case Ship.NotationsHSLC:
                                variable.Value = shipData.IsOBBEBEX_HSLC() && !shipData.CVesselClassNotationsAttr.IsmNotationsHSLCNull() ? shipData.CVesselClassNotationsAttr.mNotationsHSLC.ToString() : string.Empty;
                                break;
                            case Ship.HullTypeHSLC:
                                variable.Value = shipData.IsOBBEBEX_HSLC() && !shipData.CVesselClassNotationsAttr.IsmHSLCHullTypeNull() ? shipData.CVesselClassNotationsAttr.mHSLCHullType.ToString() : string.Empty;
                                break;
                            // The ice class cases put the null test first and the empty string in
                            // the first branch. The rule is the same as above, only written the
                            // other way round.
                            case Ship.IC_Alpha_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmLiwlWaterLineAngleAtB4Null() ? string.Empty : shipData.CIceClassDataAttr.mLiwlWaterLineAngleAtB4.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_Alpha_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmWaterLineAngleAtB4Null() ? string.Empty : shipData.CIceClassDataAttr.mWaterLineAngleAtB4.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_AreaWlB_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmLiwlBowWaterLineAreaAwfNull() ? string.Empty : shipData.CIceClassDataAttr.mLiwlBowWaterLineAreaAwf.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_AreaWlB_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmUiwlBowWaterLineAreaAwfNull() ? string.Empty : shipData.CIceClassDataAttr.mUiwlBowWaterLineAreaAwf.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_Displacement:
                                variable.Value = shipData.CIceClassDataAttr.IsmIceDisplacementUpperWlNull() ? string.Empty : shipData.CIceClassDataAttr.mIceDisplacementUpperWl.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // These cases index the lower or upper waterline rows by casting
                            // WaterlineIndexEnum to int, so the rows must hold an entry at that
                            // index. The row getter is called twice, once for the null test and
                            // once to read the value.
                            case Ship.IC_IceWL_X_Aft_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].IsmXposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].mXpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_X_Aft_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].IsmXposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].mXpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_X_Fwd_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].IsmXposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].mXpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_X_Fwd_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].IsmXposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].mXpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // The parallel-section X positions are read straight from the ice
                            // class row, not from the waterline rows.
                            case Ship.IC_IceWL_X_Aft_LIWL_Parallel:
                                variable.Value = shipData.CIceClassDataAttr.IsmLiwlParallelAftXNull() ? string.Empty : shipData.CIceClassDataAttr.mLiwlParallelAftX.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_X_Aft_UIWL_Parallel:
                                variable.Value = shipData.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? string.Empty : shipData.CIceClassDataAttr.mUiwlParallelAftX.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_X_Fwd_LIWL_Parallel:
                                variable.Value = shipData.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? string.Empty : shipData.CIceClassDataAttr.mLiwlParallelFwdX.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_X_Fwd_UIWL_Parallel:
                                variable.Value = shipData.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? string.Empty : shipData.CIceClassDataAttr.mUiwlParallelFwdX.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // The Z positions also use the MIDDLE row, which the X positions never
                            // read.
                            case Ship.IC_IceWL_Z_Aft_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].IsmZposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].mZpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_Z_Aft_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].IsmZposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].mZpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_Z_Mid_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.MIDDLE].IsmZposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.MIDDLE].mZpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_Z_Mid_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.MIDDLE].IsmZposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.MIDDLE].mZpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_Z_Fwd_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].IsmZposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCLowerIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].mZpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_Z_Fwd_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].IsmZposNull() ? string.Empty : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].mZpos.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_IceWL_Lpp:
                                // Calc Lice bow
                                var L = shipData.CVesselPrincipleDataAttr.IsmLppNull() ? 0 : shipData.CVesselPrincipleDataAttr.mLpp;
                                // A missing forward X falls back to Lpp, and a missing aft X falls
                                // back to 0. If nothing is stored, the result is Lpp, or 0 when
                                // Lpp is null too.
                                var Fwd = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].IsmXposNull() ? L : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.FORWARD].mXpos;
                                var Aft = shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].IsmXposNull() ? 0 : shipData.CIceClassDataAttr.GetCUpperIceClassWaterLineRows()[(int)WaterlineIndexEnum.AFT].mXpos;
                                // A negative length is written as "0". For example, Fwd 10 with
                                // Aft 12 gives "0", and Fwd 150.5 with Aft 20 gives "130.5".
                                variable.Value = Fwd - Aft < 0 ? (0d).ToString(CultureInfo.InvariantCulture.NumberFormat) : (Fwd - Aft).ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_Notation:
                                // The ice notation is written as the stored ice code, using the
                                // invariant culture.
                                variable.Value = shipData.CVesselClassNotationsAttr.IsmIceCodeNull() ? string.Empty : shipData.CVesselClassNotationsAttr.mIceCode.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // The Phi1 and Phi2 cases read the stem rake at the centre line and at
                            // B4. The lower waterline fields have the Liwl prefix and the upper
                            // ones have none.
                            case Ship.IC_Phi1_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmLiwlStemRakeAtClNull() ? string.Empty : shipData.CIceClassDataAttr.mLiwlStemRakeAtCl.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_Phi1_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmStemRakeAtClNull() ? string.Empty : shipData.CIceClassDataAttr.mStemRakeAtCl.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_Phi2_LIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmLiwlStemRakeAtB4Null() ? string.Empty : shipData.CIceClassDataAttr.mLiwlStemRakeAtB4.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_Phi2_UIWL:
                                variable.Value = shipData.CIceClassDataAttr.IsmStemRakeAtB4Null() ? string.Empty : shipData.CIceClassDataAttr.mStemRakeAtB4.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // Propeller diameter, propeller count, propeller type and machinery
                            // power are each written only when stored. Otherwise they are an empty
                            // string.
                            case Ship.IC_PropDia:
                                variable.Value = shipData.CIceClassDataAttr.IsmPropellerDiameterNull() ? string.Empty : shipData.CIceClassDataAttr.mPropellerDiameter.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_PropNo:
                                variable.Value = shipData.CIceClassDataAttr.IsmNumberOfPropellersNull() ? string.Empty : shipData.CIceClassDataAttr.mNumberOfPropellers.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_PropType:
                                variable.Value = shipData.CIceClassDataAttr.IsmIcePropellerTypeNull() ? string.Empty : shipData.CIceClassDataAttr.mIcePropellerType.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case Ship.IC_PS:
                                variable.Value = shipData.CIceClassDataAttr.IsmActualMachineryPowerNull() ? string.Empty : shipData.CIceClassDataAttr.mActualMachineryPower.ToString(CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            // Reached when a name parses to a Ship value that has no case here.
                            // The exception ends FillIn at once, so items earlier in the list keep
                            // their new values and later ones stay unchanged.
                            default:
                                throw new Exception("Enum '" + variable.Name.ToString() + "' not inplemented.");
                        }
                    }
                    else
                    {
                        // A "Ship." name that does not parse is only logged at debug level. The
                        // item keeps its old value and the loop goes on to the next one.
                        LogService.Debug("'" + variable.Name.ToString() + "' is unknown.");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only if changeMessages is longer after FillIn has run on the copy than it
        /// was before. Because FillIn runs on calculation.Copy(), the passed calculation object is
        /// not filled by this call.
        /// </summary>
        public static bool HasChanges(XLAnalysis calculation, CsisShipData shipData, StringBuilder changeMessages)
        {
            // The starting length is saved first, so any text already in the builder does not
            // count as a change.
            var originalMessageSize = changeMessages.Length;
            var spreadSheetAsIs = calculation.Copy();
            ShipInfo.FillIn(spreadSheetAsIs, shipData);
            return changeMessages.Length > originalMessageSize;
        }
    }
}
