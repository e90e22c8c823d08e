/*
 * Recomputes default attributes of a compartment load after attributes of its compartment have
 * changed, and raises low pressure valve settings on tank loads. RecalculateCompartmentLoad turns
 * the load condition type into a ConditionTypeEnum and a label for messages. It then compares the
 * load's current type with the default type for the compartment and either deletes the load or
 * sets flags naming the attributes to recompute. A second stage writes each flagged value only
 * when it is unset or differs by more than ZeroTol, and reports what changed through CreateMessage
 * on the attribute row. UpdatePressureValve walks the prescriptive and fatigue conditions and
 * rewrites the setting on every load of one compartment whose value is under 25.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// compAttributesChanged holds the names of the changed compartment members, such as "mMh"
        /// or "mCSRCompartmentType", and decides which attributes are recomputed. The method
        /// returns without changes or messages when any input, the data set, the attribute row, the
        /// compartment or the condition type is missing.
        /// </summary>
        private void RecalculateCompartmentLoad(CCompLoad compLoad, List<string> compAttributesChanged)
        {
            if (compLoad == null) { return; }
            if (compAttributesChanged == null) { return; }
            if (compAttributesChanged.Count <= 0) { return; }
            if (_csisDSCompAndLoads == null) { return; }
            // Every value read and written below lives on this attribute row rather than on
            // compLoad itself, and messages are attached to it.
            CCompLoadAttr compLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
            if (compLoadAttr == null) { return; }
            CCompartment compartment = GetCSISCompartmentLoadCompartment(compLoad);
            if (compartment == null) { return; }
            CLoadCondition loadCondition = compLoad.CLoadCondition;
            // The condition type picks the default rules below, so a condition without a type
            // cannot be evaluated and is left as it is.
            if (loadCondition == null || loadCondition.IsmTypeNull()) { return; }
            CSRCompartmentTypeEnum compartmentCSRType = GetCSISCompartmentCSRType(compartment);
            string condTypeText = "";
            // Design and an empty label stay in effect for any condition type not listed in the
            // switch.
            ConditionTypeEnum condType = ConditionTypeEnum.Design;
            switch (loadCondition.mType)
            {
                case (int)LoadConditionTypeEnum.Prescriptive:
                    condType = ConditionTypeEnum.Design;
                    condTypeText = "(prescriptive)";
                    break;
                case (int)LoadConditionTypeEnum.SpecialOperation:
                    condType = ConditionTypeEnum.SpecialOperation;
                    condTypeText = "(special operation)";
                    break;
                case (int)LoadConditionTypeEnum.Fatigue:
                    condType = ConditionTypeEnum.Fatigue;
                    condTypeText = "(fatigue)";
                    break;
                case (int)LoadConditionTypeEnum.Flooding:
                    condType = ConditionTypeEnum.Flooding;
                    condTypeText = "(flooding)";
                    break;
                default: break;
            }

            // The current load type is compared with the default below to find out whether a
            // compartment type change also changes the load type.
            CompLoadTypeEnum compLoadType = GetCSISCompartmentLoadType(compLoad);
            bool bDefaultExists = false;
            // bDefaultExists is filled in by the call; when it comes back false the returned type
            // is not used.
            CompLoadTypeEnum defaultCompLoadType = GetDefaultCompartmentLoadType(loadCondition, compartment, condType, ref bDefaultExists);
            if (!bDefaultExists)
            {
                // no default load -> use undefined
                defaultCompLoadType = CompLoadTypeEnum.Undefined;
            }

            // The first group of flags records what has to be recomputed, and the second group
            // records what actually changed and therefore goes into the update message.
            bool bCleanAllChanged = false;
            bool bRecalculateDensity = false;
            bool bRecalculateBulkMass = false;
            bool bRecalculateFillingHeight = false;
            bool bRecalculateAngleOfRepose = false;
            bool bRecalculateAnyOtherAttribute = false;

            bool bCalculationDone = false;
            bool bTypeChanged = false;
            bool bBulkMassChanged = false;
            bool bDensityChanged = false;
            bool bFillingHeightChanged = false;
            bool bAngleOfReposeChanged = false;
            bool bPressureValveChanged = false;

            // A type change is only acted on when it moves the load away from its default type. If
            // the compartment type changed but the load type already matches, the code falls
            // through to the per-type checks below.
            if (compAttributesChanged.Contains("mCSRCompartmentType") && !(compLoadType == defaultCompLoadType))
            {
                if (defaultCompLoadType == CompLoadTypeEnum.Undefined)
                {
                    // The new compartment type has no default load here, so the load is removed.
                    // bCleanAllChanged then keeps the update stage below from touching the deleted
                    // row.
                    DeleteCompartmentLoad(compLoad);
                    bCleanAllChanged = true;
                    // The result reads like "Compartment load for compartment 'H1' in loading
                    // condition 'C1' (prescriptive) is deleted". A missing name drops the name and
                    // its closing quote.
                    string strMessage = "Compartment load for compartment '";
                    if (!compartment.IsmNameNull()) { strMessage = strMessage + compartment.mName + "' "; }
                    strMessage += "in loading condition '";
                    if (!loadCondition.IsmNameNull()) { strMessage = strMessage + loadCondition.mName + "' "; }
                    strMessage += condTypeText;
                    strMessage += " is deleted";
                    CreateMessage(strMessage, compLoadAttr);
                }
                else
                {
                    // change the load type
                    bCalculationDone = true;
                    // Only a move between two bulk load types recomputes all four bulk attributes.
                    // A move between non-bulk types outside a crude oil tank only rewrites the
                    // type.
                    if (IsBulkCompartmentLoad(compLoadType) && IsBulkCompartmentLoad(defaultCompLoadType))
                    {
                        bRecalculateFillingHeight = true;
                        bRecalculateBulkMass = true;
                        bRecalculateDensity = true;
                        bRecalculateAngleOfRepose = true;
                    }
                    // Crude oil tanks also get a fresh density and pressure valve setting on a
                    // type change, whatever the bulk status.
                    if (compartmentCSRType == CSRCompartmentTypeEnum.CrudeOilTank)
                    {
                        bRecalculateDensity = true;
                        bRecalculateAnyOtherAttribute = true;
                    }
                }
            }
            else // not changed the load type
            {
                // calculate only the attributes affected by the changes
                switch (compLoadType)
                {
                    // These load types have no attributes that depend on the listed compartment
                    // members, so no flag is set.
                    case CompLoadTypeEnum.WTDensityStowageRate:
                    case CompLoadTypeEnum.MarineDensityStowageRate:
                    case CompLoadTypeEnum.FreshWaterDensityStowageRate:
                    case CompLoadTypeEnum.Default:
                    case CompLoadTypeEnum.ContinuousOverflow:
                    case CompLoadTypeEnum.InhibitedLNGCarrierTank:
                    case CompLoadTypeEnum.UninhibitedLNGCarrierTank:
                    case CompLoadTypeEnum.BigLNGCarrierTank:
                        break;
                    case CompLoadTypeEnum.GranularCargoLight:
                        // For light granular cargo, changes to mass-related members or hatch
                        // dimensions affect mass, density and filling height together. Hopper and
                        // top wing geometry only change the filling height.
                        if (compAttributesChanged.Contains("mMh") ||
                            compAttributesChanged.Contains("mMhd") ||
                            compAttributesChanged.Contains("mVolume") ||
                            compAttributesChanged.Contains("mTopOfHatch") ||
                            compAttributesChanged.Contains("mLengthOfHatch") ||
                            compAttributesChanged.Contains("mBreadthOfHatch"))
                        {
                            bRecalculateBulkMass = true;
                            bRecalculateDensity = true;
                            bRecalculateFillingHeight = true;
                        }
                        if (compAttributesChanged.Contains("mHopperTankGeometry") || compAttributesChanged.Contains("mTopWingTankGeometry"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        break;
                    case CompLoadTypeEnum.GranularCargoBulkhead:
                        if (compAttributesChanged.Contains("mMhd"))
                        {
                            bRecalculateBulkMass = true;
                            bRecalculateFillingHeight = true;
                        }
                        // A change of "mMh" affects bulkhead loads only in design and special
                        // operation conditions. In fatigue and flooding conditions only "mMhd"
                        // drives the mass.
                        if (condType == ConditionTypeEnum.Design || condType == ConditionTypeEnum.SpecialOperation)
                        {
                            if (compAttributesChanged.Contains("mMh"))
                            {
                                bRecalculateBulkMass = true;
                                bRecalculateFillingHeight = true;
                            }
                        }
                        if (compAttributesChanged.Contains("mLowerStoolVolume"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        if (compAttributesChanged.Contains("mHopperTankGeometry") || compAttributesChanged.Contains("mTopWingTankGeometry"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        break;
                    case CompLoadTypeEnum.CommonLiquidDensity:
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        // mTopOfHatch matters for this load type only in ore carrier holds of this
                        // CSR type.
                        if (compartmentCSRType == CSRCompartmentTypeEnum.OreCarrierCargoHoldH1H2L &&
                            compAttributesChanged.Contains("mTopOfHatch"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        break;
                    case CompLoadTypeEnum.CargoHoldDensityWTorMAOrFWD:
                    case CompLoadTypeEnum.CargoHoldDensityWTorFW:
                    case CompLoadTypeEnum.CargoHoldDensityMAorFW:
                    case CompLoadTypeEnum.DensityROCargoHold:
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        break;
                    case CompLoadTypeEnum.GranularCargoHeavy:
                    case CompLoadTypeEnum.BCLIQDensity:
                    case CompLoadTypeEnum.GranularCargoBulkheadInclLightCargo:
                    case CompLoadTypeEnum.GranularCargoHeavyInclLightCargo:
                        if (compAttributesChanged.Contains("mMh"))
                        {
                            bRecalculateBulkMass = true;
                            bRecalculateFillingHeight = true;
                        }
                        if (compAttributesChanged.Contains("mLowerStoolVolume") || compAttributesChanged.Contains("mBBoxMaxZ"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        if (compAttributesChanged.Contains("mHopperTankGeometry") || compAttributesChanged.Contains("mTopWingTankGeometry"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        break;
                    case CompLoadTypeEnum.HeavyBallast:
                    case CompLoadTypeEnum.ClosedHeavyBallast:
                    case CompLoadTypeEnum.HighDensityHeavyBallast:
                    case CompLoadTypeEnum.AnyLiquidDensity:
                    case CompLoadTypeEnum.SwitchableLiquidDensity:
                        // Density is recomputed for these ballast and liquid types whenever the
                        // type is unchanged, even if none of the listed members changed.
                        bRecalculateDensity = true;
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        // The lower bound of the bounding box affects the filling height of these
                        // types only in fatigue conditions.
                        if (condType == ConditionTypeEnum.Fatigue &&
                            compAttributesChanged.Contains("mBBoxMinZ"))
                        {
                            bRecalculateFillingHeight = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Nothing is written after a deletion. Otherwise the block runs when a type change was
            // decided or at least one attribute flag is set.
            if (!bCleanAllChanged &&
                ((bCalculationDone && !bCleanAllChanged) ||
                bRecalculateDensity ||
                bRecalculateFillingHeight ||
                bRecalculateBulkMass ||
                bRecalculateAngleOfRepose ||
                bRecalculateAnyOtherAttribute))
            {
                // set the attributes
                if (bCalculationDone && !bCleanAllChanged)
                {
                    // type
                    if (compLoadAttr.IsmCompLoadTypeNull() || (int)defaultCompLoadType != compLoadAttr.mCompLoadType)
                    {
                        // The local compLoadType is updated as well, so density, angle of repose,
                        // filling height and pressure valve defaults below are all taken for the
                        // new type.
                        bTypeChanged = true;
                        compLoadAttr.mCompLoadType = (int)defaultCompLoadType;
                        compLoadType = defaultCompLoadType;
                    }
                }
                if (bRecalculateBulkMass)
                {
                    // bulk cargo mass - BULK cargo only
                    double defaultMass = GetDefaultBulkCargoMass(compartment, loadCondition, condType);
                    // A value is overwritten only when it is unset or differs from the default by
                    // more than ZeroTol. A stored value within tolerance counts as unchanged and
                    // produces no message.
                    if (compLoadAttr.IsmBulkCargoMassNull() || Math.Abs(defaultMass - compLoadAttr.mBulkCargoMass) > ZeroTol)
                    {
                        bBulkMassChanged = true;
                        compLoadAttr.mBulkCargoMass = defaultMass;
                    }
                }
                if (bRecalculateDensity)
                {
                    // density
                    double defaultDensity = GetDefaultDensity(compartment, loadCondition, compLoadType, condType);
                    if (compLoadAttr.IsmDensityStowageRateNull() || Math.Abs(defaultDensity - compLoadAttr.mDensityStowageRate) > ZeroTol)
                    {
                        bDensityChanged = true;
                        compLoadAttr.mDensityStowageRate = defaultDensity;
                    }
                }
                if (bRecalculateAngleOfRepose)
                {
                    // angle of repose
                    double defaultAngle = GetDefaultAngleOfRepose(compLoadType);
                    if (compLoadAttr.IsmAngleOfReposeNull() || Math.Abs(defaultAngle - compLoadAttr.mAngleOfRepose) > ZeroTol)
                    {
                        bAngleOfReposeChanged = true;
                        compLoadAttr.mAngleOfRepose = defaultAngle;
                    }
                }
                if (bRecalculateFillingHeight)
                {
                    // filling height
                    double defaultFillingHeight = 0.0;
                    // Heavy and bulkhead granular types, including the variants with light cargo,
                    // share one filling height routine that writes through the ref argument. Light
                    // granular cargo has its own routine.
                    if (compLoadType == CompLoadTypeEnum.GranularCargoHeavy || 
                        compLoadType == CompLoadTypeEnum.GranularCargoBulkhead ||
                        compLoadType == CompLoadTypeEnum.GranularCargoBulkheadInclLightCargo ||
                        compLoadType == CompLoadTypeEnum.GranularCargoHeavyInclLightCargo)
                    {
                        CalculateHeavyBulkLoadFillingHeight(compLoad, ref defaultFillingHeight);
                    }
                    else if (compLoadType == CompLoadTypeEnum.GranularCargoLight)
                    {
                        CalculateLightBulkLoadFillingHeight(compLoad, ref defaultFillingHeight);
                    }
                    else if (compLoadType == CompLoadTypeEnum.BCLIQDensity)
                    {
                        defaultFillingHeight = GetDefaultBCLIQFillingHeight(compartment);
                    }
                    else
                    {
                        // Every type not handled above, such as liquid and ballast types, takes
                        // the liquid default, which depends on the condition type.
                        defaultFillingHeight = GetDefaultLiquidFillingHeight(compartment, condType);
                    }
                    if (compLoadAttr.IsmFillingHeightTopOfHatchNull() || Math.Abs(defaultFillingHeight - compLoadAttr.mFillingHeightTopOfHatch) > ZeroTol)
                    {
                        bFillingHeightChanged = true;
                        compLoadAttr.mFillingHeightTopOfHatch = defaultFillingHeight;
                    }
                }
                // The "any other attribute" flag is set only for crude oil tanks and covers only
                // the pressure valve setting.
                if (bRecalculateAnyOtherAttribute)
                {
                    // pressure valve setting
                    double defaultValue = GetDefaultPressureValveSetting(compartment, condType, compLoadType);
                    if (compLoadAttr.IsmPressureValveSettingSNull() || Math.Abs(defaultValue - compLoadAttr.mPressureValveSettingS) > ZeroTol)
                    {
                        bPressureValveChanged = true;
                        compLoadAttr.mPressureValveSettingS = defaultValue;
                    }
                }
                // The message is built only from values that were actually written, not from the
                // flags that asked for recomputation.
                if (bTypeChanged || bDensityChanged || bFillingHeightChanged || bBulkMassChanged || bPressureValveChanged)
                {
                    // add message
                    string strMessage = "Compartment load for compartment '";
                    if (!compartment.IsmNameNull()) { strMessage = strMessage + compartment.mName + "' "; }
                    strMessage += "in loading condition '";
                    if (!loadCondition.IsmNameNull()) { strMessage = strMessage + loadCondition.mName + "' "; }
                    strMessage += condTypeText;
                    strMessage += " is updated";
                    // The extension starts as " (" with length 2, so the first item goes in
                    // without a comma and every later item gets one. Type and density give "
                    // (type, density)".
                    string strMessageExtension = " (";
                    if (bTypeChanged)
                    {
                        if (strMessageExtension.Length > 2) { strMessageExtension += ", "; }
                        strMessageExtension += "type";
                    }
                    if (bDensityChanged)
                    {
                        if (strMessageExtension.Length > 2) { strMessageExtension += ", "; }
                        strMessageExtension += "density";
                    }
                    if (bFillingHeightChanged)
                    {
                        if (strMessageExtension.Length > 2) { strMessageExtension += ", "; }
                        strMessageExtension += "filling height";
                    }
                    if (bBulkMassChanged)
                    {
                        if (strMessageExtension.Length > 2) { strMessageExtension += ", "; }
                        strMessageExtension += "mass";
                    }
                    if (bAngleOfReposeChanged)
                    {
                        if (strMessageExtension.Length > 2) { strMessageExtension += ", "; }
                        strMessageExtension += "angle of repose";
                    }
                    if (bPressureValveChanged)
                    {
                        if (strMessageExtension.Length > 2) { strMessageExtension += ", "; }
                        // The pressure valve setting is reported under the label "vapour
                        // pressure".
                        strMessageExtension += "vapour pressure";
                    }
                    strMessageExtension += ")";
                    strMessage += strMessageExtension;
                    CreateMessage(strMessage, compLoadAttr);
                }
            }
        }

        // update pressureValveSettingS of the compartment loads in prescriptive and fatigue conditions, where it is below 25 kPa
        public void UpdatePressureValve(string compId, bool setValue)
        {
            // setValue false leaves every compartment load untouched.
            if (!setValue) { return; }
            // The compartment is looked up by its OID in the shared data set, and only loads on
            // this compartment are considered.
            CCompartment compartment = CompartmentsDSF.GetCompartmentByOID(_csisDSCompAndLoads, compId);
            List<CLoadCondition> listTankLoadConditions = new List<CLoadCondition>();
            // Both calls append to the same list, so prescriptive conditions come first and
            // fatigue conditions follow.
            GetLoadingConditions((int)LoadConditionTypeEnum.Prescriptive, listTankLoadConditions);
            GetLoadingConditions((int)LoadConditionTypeEnum.Fatigue, listTankLoadConditions);
            // With no prescriptive or fatigue conditions there is nothing to update.
            if (listTankLoadConditions.Count <= 0) { return; }
            foreach (CLoadCondition loadCondition in listTankLoadConditions)
            {
                List<CCompLoad> listOfAllCompLoads = new List<CCompLoad>();
                GetCompartmentLoads(loadCondition, compartment, listOfAllCompLoads);
                if (listOfAllCompLoads.Count > 0)
                {
                    // Fatigue is the fallback for any condition type not listed. With the
                    // conditions collected above, only the prescriptive and fatigue cases apply.
                    ConditionTypeEnum condType = ConditionTypeEnum.Fatigue;
                    switch (loadCondition.mType)
                    {
                        case (int)LoadConditionTypeEnum.Prescriptive: condType = ConditionTypeEnum.Design; break;
                        case (int)LoadConditionTypeEnum.Fatigue: condType = ConditionTypeEnum.Fatigue; break;
                        case (int)LoadConditionTypeEnum.Flooding: condType = ConditionTypeEnum.Flooding; break;
                        default: break;
                    }
                    foreach (CCompLoad compLoad in listOfAllCompLoads)
                    {
                        // The load type passed to the default comes from the condition's
                        // mLoadingType and stays Undefined when that is unset.
                        CompLoadTypeEnum compLoadType = CompLoadTypeEnum.Undefined;
                        if (!compLoad.CLoadCondition.IsmLoadingTypeNull())
                        {
                            compLoadType = (CompLoadTypeEnum)compLoad.CLoadCondition.mLoadingType;
                        }
                        // Values of 25 and above are kept as they are. Anything lower, including
                        // an unset value, is replaced by the default for this compartment,
                        // condition type and load type.
                        if (CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS(compLoad) < 25.0)
                        {
                            // it is 0.0 if it is not set. If some old RV value is defined (mostly 10 kPa), set it to new value
                            CompartmentLoadsDSF.SetCSISCompartmentLoadPressureValveSettingS(compLoad, GetDefaultPressureValveSetting(compartment, condType, compLoadType));
                        }
                    }
                }
            }
        }
    }
}
