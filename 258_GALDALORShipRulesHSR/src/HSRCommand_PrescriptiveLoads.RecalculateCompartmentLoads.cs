/*
 * Recalculates the default attributes of compartment loads for prescriptive loads after
 * compartment attributes change: load type, bulk cargo mass, density, angle of repose and filling
 * height. RecalculateCompartmentLoads and CompartmentLoadsAffectedByCompAttrChanges both gather
 * the compartment's loads from seagoing, homogeneous full and mixed load conditions. The first
 * decides, load by load, which values to recompute from the names of the changed attributes,
 * writes back only values that differ, and reports what changed. The second only checks whether
 * any changed name is one the load depends on, using GetCompartmentAttributesAffectingCompLoad.
 * Both depend on the dataset in _csisDSCompAndLoads and on the attribute-name strings matching in
 * both switch statements. Smaller helpers give default filling height, angle of repose and
 * permeability, warn about missing cargo hold data, and derive hold volume, mass and the empty
 * holds of alternate conditions.
 */
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        // Methods for Direct calculations
        // Get default filling height for a given Compartment Load Attribute ID
        public bool GetDefaultLiquidFillingHeight(string compLoadAttrId, ConditionTypeEnum conditionType, ref double fillingHeight)
        {
            // Resolves the chain attribute row, then compartment load, then compartment; if any
            // link is missing it returns false and fillingHeight keeps whatever value the caller
            // passed in.
            CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }
            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }
            CCompartment compartment = GetCSISCompartmentLoadCompartment(compLoad);
            if (compartment == null)
            {
                return false;
            }
            // Only on success is the ref value overwritten, with the condition-dependent default
            // from the compartment overload.
            fillingHeight = GetDefaultLiquidFillingHeight(compartment, conditionType);
            return true;
        }

        /// <summary>
        /// Returns 0.0 for a null compartment. Otherwise it takes the base default, raises it to at
        /// least the top of hatch for cargo holds, and rounds to whole units. For example, a base
        /// of 18.3 with a hatch top of 20.1 gives 20.1, which rounds to 20.
        /// </summary>
        protected override double GetCSISCompartmentDefaultFillingHeight(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return 0.0;
            }

            var defaultFillingHeight = base.GetCSISCompartmentDefaultFillingHeight(csisComp);

            if (GetCSISCompartmentCSRType(csisComp) == CSRCompartmentTypeEnum.CargoHold)
            {
                // Only cargo holds are lifted to the hatch top; other compartment types keep the
                // base value before rounding.
                defaultFillingHeight = System.Math.Max(defaultFillingHeight, GetCSISCompartmentTopOfHatch(csisComp));
            }

            // AwayFromZero makes a midpoint such as 12.5 round to 13 rather than to the even 12.
            return System.Math.Round(defaultFillingHeight, 0, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Maps a load type to its default angle of repose in degrees: 30 for bulk hold and
        /// mineral, 35 for both hopper and stool types, and 0.0 for every other type.
        /// </summary>
        private double GetDefaultAngleOfRepose(CompLoadTypeEnum loadType)
        {
            double angleOfRepose = 0.0;

            switch (loadType)
            {
                case CompLoadTypeEnum.BULK_HOLD:
                    angleOfRepose = 30.0;
                    break;
                case CompLoadTypeEnum.HOPPER_UPPER_STOOL:
                case CompLoadTypeEnum.HOPPER_LOWER_STOOL:
                    angleOfRepose = 35.0;
                    break;
                case CompLoadTypeEnum.MINERAL:
                    angleOfRepose = 30.0;
                    break;
                default:
                    break;
            }

            return angleOfRepose;
        }

        /// <summary>
        /// Default permeability is 0.3 for every load type except MINERAL, which gets 0.0.
        /// </summary>
        private double GetDefaultPermeability(CompLoadTypeEnum loadType)
        {
            double defaultPermeability = 0.3;

            switch (loadType)
            {
                case CompLoadTypeEnum.MINERAL:
                    defaultPermeability = 0.0;
                    break;
                default:
                    break;
            }

            return defaultPermeability;
        }

        /// <summary>
        /// Issues warnings, not errors, when data a cargo hold load needs is zero or missing. The
        /// checks depend on the load type and, for the lower stool, on the condition type. It
        /// returns silently when the compartment or its load condition is missing.
        /// </summary>
        private void CheckCargoHoldAttributes(CCompartment comp, CCompLoad compLoad, CompLoadTypeEnum loadType, ConditionTypeEnum conditionType)
        {
            if (comp == null)
            {
                return;
            }

            CLoadCondition loadingCondition = compLoad.CLoadCondition;
            if (loadingCondition == null)
            {
                return;
            }

            // The compartment name is used only to build the warning texts.
            string compName = GetCSISCompartmentName(comp);

            // try find the compartment load attribute (so that we can set the error attached to it)
            CCompLoadAttr compLoadAttr = null;
            if (compLoad != null)
            {
                // Warnings are attached to the first attribute row of the load; if there is none,
                // compLoadAttr stays null and is passed to CreateWarning as null.
                CCompLoadAttr[] compLoadAttrs = compLoad.GetCCompLoadAttrRows();
                if (compLoadAttrs != null && compLoadAttrs.Length > 0)
                {
                    compLoadAttr = compLoadAttrs[0];
                }
            }

            // The loading type (for example Alternate) comes from the load condition and decides
            // whether Mhd must be present for bulk holds.
            LoadingTypeEnum loadingCondType = GetCSISLoadConditionCondition(loadingCondition);

            switch (loadType)
            {
                case CompLoadTypeEnum.BULK_HOLD:
                    {
                        // Values below 1e-06 count as unset, so zero and negative masses both
                        // raise the warning.
                        if (GetCSISCompartmentMh(comp) < 1e-06)
                        {
                            CreateWarning("Design bulk cargo mass, Mh, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                        }

                        // Mhd is checked for bulk holds only in alternate loading; in other
                        // loading types a missing Mhd is not reported.
                        if (loadingCondType == LoadingTypeEnum.Alternate)
                        {
                            if (GetCSISCompartmentMhd(comp) < 1e-06)
                            {
                                CreateWarning("Design bulk cargo mass, Mhd, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                            }
                        }

                        if (GetCSISCompartmentVolume(comp) < 1e-06)
                        {
                            CreateWarning("Volume, VFull, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                        }

                        // Hatch data
                        string str = "";
                        if (GetCSISCompartmentTopOfHatch(comp) < 1e-06)
                        {
                            // The separator is added only after the first name, so a single
                            // missing item has no leading comma.
                            if (str.Length > 0) str += " ,";
                            str += "top of hatch";
                        }

                        if (GetCSISCompartmentBreadthOfHatch(comp) < 1e-06)
                        {
                            if (str.Length > 0) str += " ,";
                            str += "breadth of hatch";
                        }

                        if (GetCSISCompartmentLengthOfHatch(comp) < 1e-06)
                        {
                            if (str.Length > 0) str += " ,";
                            str += "length of hatch";
                        }


                        // An empty list means all three hatch dimensions are above the threshold,
                        // so no hatch warning is issued.
                        if (str != "")
                        {
                            CreateWarning("Hatch data for cargo hold " + compName + " are not specified (" + str + ") .This may result in incorrect loads", compLoadAttr);
                        }


                    }
                    break;
                case CompLoadTypeEnum.HOPPER_UPPER_STOOL:
                    {
                        // The upper stool case checks only Mh, whatever the loading or condition
                        // type.
                        if (GetCSISCompartmentMh(comp) < 1e-06)
                        {
                            CreateWarning("Design bulk cargo mass, Mh, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                        }
                    }
                    break;
                case CompLoadTypeEnum.HOPPER_LOWER_STOOL:
                    {
                        // In a homogeneous full load only Mhd is required for the lower stool; in
                        // any other condition type both Mh and Mhd are checked, so up to two
                        // warnings can be issued.
                        if (conditionType == ConditionTypeEnum.HOMOGENOUS_FULL_LOAD)
                        {
                            if (GetCSISCompartmentMhd(comp) < 1e-06)
                            {
                                CreateWarning("Design bulk cargo mass, Mhd, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                            }
                        }
                        else
                        {
                            if (GetCSISCompartmentMh(comp) < 1e-06)
                            {
                                CreateWarning("Design bulk cargo mass, Mh, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                            }
                            if (GetCSISCompartmentMhd(comp) < 1e-06)
                            {
                                CreateWarning("Design bulk cargo mass, Mhd, for cargo hold " + compName + " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Hold volume without the hatch: full volume minus hatch volume, never negative. For
        /// example, 1000 − 50 gives 950, and 1000 − 1200 gives 0.
        /// </summary>
        private double GetCSISCompartmentVh(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return 0.0;
            }

            double fullVolume = GetCSISCompartmentVolume(csisComp);
            double hatchVolume = GetCSISCompartmentHatchVolume(csisComp);
            return System.Math.Max(fullVolume - hatchVolume, 0.0);
        }
        /// <summary>
        /// Returns the larger of the hold volume (factor 1.0) and the design bulk mass Mh, clamped
        /// at zero. For example, a volume of 800 and an Mh of 950 give 950, and a null compartment
        /// gives 0.0.
        /// </summary>
        private double GetCSISCompartmentMfull(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return 0.0;
            }

            // Get defined hold volume
            double fullVolume = GetCSISCompartmentVolume(csisComp);
            double bulkMass = GetCSISCompartmentMh(csisComp);

            return System.Math.Max(System.Math.Max(1.0 * fullVolume, bulkMass), 0.0);
        }

        /// <summary>
        /// Derives the default load type from the compartment's CSR type: ballast tank to WB, cargo
        /// hold to BULK_HOLD, cargo oil tank to CARGO_TANK, and three tank types to their
        /// namesakes. Any other CSR type, or a null compartment, gives Undefined.
        /// </summary>
        protected override CompLoadTypeEnum GetCSISCompartmentContent(CCompartment csisComp)
        {
            CompLoadTypeEnum retVal = CompLoadTypeEnum.Undefined;

            if (csisComp == null)
            {
                return retVal;
            }

            switch (GetCSISCompartmentCSRType(csisComp))
            {
                case CSRCompartmentTypeEnum.BallastWaterTank:
                    {
                        retVal = CompLoadTypeEnum.WB;
                    }
                    break;
                case CSRCompartmentTypeEnum.CargoHold:
                    {
                        retVal = CompLoadTypeEnum.BULK_HOLD;
                    }
                    break;
                case CSRCompartmentTypeEnum.CargoOilTank:
                    {
                        retVal = CompLoadTypeEnum.CARGO_TANK;
                    }
                    break;
                case CSRCompartmentTypeEnum.DOUBLE_HULL_VOID:
                    {
                        retVal = CompLoadTypeEnum.DOUBLE_HULL_VOID;
                    }
                    break;
                case CSRCompartmentTypeEnum.DoubleBottom:
                    {
                        retVal = CompLoadTypeEnum.DOUBLE_BOTTOM_TANK;
                    }
                    break;
                case CSRCompartmentTypeEnum.WING_TANK:
                    {
                        retVal = CompLoadTypeEnum.WING_TANK;
                    }
                    break;
                default:
                    {
                        retVal = CompLoadTypeEnum.Undefined;
                    }
                    break;
            }

            return retVal;
        }
        /// <summary>
        /// Fills emptyHolds only for alternate load conditions that have both a loading type and a
        /// name; any missing precondition leaves the list untouched.
        /// </summary>
        private void GetEmptyHoldsForAlternateCondition(CLoadCondition loadingCondition, List<int> emptyHolds)
        {
            if (loadingCondition == null)
            {
                return;
            }
            if (loadingCondition.IsmLoadingTypeNull())
            {
                return;
            }
            if (loadingCondition.IsmNameNull())
            {
                return;
            }
            if (emptyHolds == null)
            {
                return;
            }
            if (loadingCondition.mLoadingType != (int)LoadingTypeEnum.Alternate)
            {
                return;
            }

            List<string> emptyHoldsStrings = new List<string>();
            // Gets the candidate empty-hold strings; with none, nothing is added to emptyHolds.
            GetEmptyHoldsStrings(emptyHoldsStrings);
            if (emptyHoldsStrings.Count > 0)
            {
                // The first string is the fallback when only one exists or when none of them
                // occurs in the condition name.
                string emptyHoldsString = emptyHoldsStrings[0];
                if (emptyHoldsStrings.Count > 1)
                {
                    string name = loadingCondition.mName;
                    // The loop does not stop at a match, so when several strings occur in the name
                    // the last matching one in the list is used. For example, if both "A" and "B"
                    // occur, "B" wins.
                    foreach (string str in emptyHoldsStrings)
                    {
                        if (name.IndexOf(str) >= 0)
                        {
                            emptyHoldsString = str;
                        }
                    }
                }
                // The chosen string is handed to GetEmptyHoldsFromString, which fills emptyHolds.
                GetEmptyHoldsFromString(emptyHoldsString, emptyHolds);
            }
        }
        /// <summary>
        /// Answers whether recalculation is needed without changing anything. It returns false on
        /// null or empty input, when there are no load conditions of the three types, or when the
        /// compartment has no loads in them.
        /// </summary>
        public override bool CompartmentLoadsAffectedByCompAttrChanges(CCompartment compartment, List<string> compAttributesChanged)
        {
            if (compartment == null)
            {
                return false;
            }
            if (compAttributesChanged == null)
            {
                return false;
            }
            int count = compAttributesChanged.Count;
            if (count <= 0)
            {
                return false;
            }

            // Seagoing, homogeneous full and mixed conditions are collected into one list; these
            // are the same three types that RecalculateCompartmentLoads visits, so both methods
            // cover the same loads.
            List<CLoadCondition> conditions = new List<CLoadCondition>();
            GetLoadingConditions((int)LoadConditionTypeEnum.SEA_GOING_CONDITION, conditions);
            GetLoadingConditions((int)LoadConditionTypeEnum.HOMOGENOUS_FULL_CONDITION, conditions);
            GetLoadingConditions((int)LoadConditionTypeEnum.MIXED_CONDITION, conditions);
            count = conditions.Count;
            if (count <= 0)
            {
                return false;
            }

            List<CCompLoad> loads = new List<CCompLoad>();
            foreach (CLoadCondition loadCondition in conditions)
            {
                // Each condition adds the loads of this compartment to the shared loads list.
                GetCompartmentLoads(loadCondition, compartment, loads);
            }
            count = loads.Count;
            if (count <= 0)
            {
                return false;
            }



            bool changed = false;
            // The loop stops at the first affected load, since one is enough to answer true.
            for (int i = 0; i < count && !changed; i++)
            {
                CCompLoad compLoad = loads[i];
                if (CompartmentLoadAffectedByCompAttrChanges(compLoad, compAttributesChanged))
                {
                    changed = true;
                }
            }

            return changed;
        }
        /// <summary>
        /// Returns true if any of the attribute names this load depends on appears in the changed
        /// list. It returns false when the dataset _csisDSCompAndLoads is not loaded.
        /// </summary>
        private bool CompartmentLoadAffectedByCompAttrChanges(CCompLoad compLoad, List<string> compAttributesChanged)
        {
            if (compLoad == null)
            {
                return false;
            }

            if (compAttributesChanged == null)
            {
                return false;
            }

            int count = compAttributesChanged.Count;
            if (count <= 0)
            {
                return false;
            }

            if (_csisDSCompAndLoads == null)
            {
                return false;
            }

            List<string> compartmentAttributes = new List<string>();
            // The dependency list is rebuilt for each call, because it varies with the load type
            // and the load condition.
            GetCompartmentAttributesAffectingCompLoad(compLoad, compartmentAttributes);

            bool changed = false;

            count = compartmentAttributes.Count;

            // The search ends at the first match; for example, a bulk hold load with "mVolume"
            // changed returns true at once.
            for (int i = 0; i < count && !changed; i++)
            {
                if (compAttributesChanged.Contains(compartmentAttributes[i]))
                {
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Lists the compartment attribute names whose change can alter this load's defaults. These
        /// names must match the ones tested in RecalculateCompartmentLoad, or a change is either
        /// missed or reported needlessly.
        /// </summary>
        private void GetCompartmentAttributesAffectingCompLoad(CCompLoad compLoad, List<string> compAttributes)
        {
            if (compLoad == null)
            {
                return;
            }
            if (compAttributes == null)
            {
                return;
            }
            CLoadCondition loadCondition = compLoad.CLoadCondition;
            if (loadCondition == null)
            {
                return;
            }
            CCompartment compartment = null;
            // The compartment is looked up by its OID stored on the load; a null or empty
            // reference leaves the list unchanged.
            if (!compLoad.IsrCompartmentNull() && compLoad.rCompartment != "")
            {
                compartment = CompartmentsDSF.GetCompartmentByOID(_csisDSCompAndLoads, compLoad.rCompartment);
            }
            if (compartment == null)
            {
                return;
            }

            CSRCompartmentTypeEnum compartmentTypeEnum = GetCSISCompartmentCSRType(compartment);
            CompLoadTypeEnum compLoadTypeEnum = GetCSISCompartmentLoadType(compLoad);

            // True only for homogeneous full conditions. This adds mBBoxMinZ for tank types and
            // drops mMh for the lower stool.
            bool calculateCompartmentFillingHeight = loadCondition.mType == (int)LoadConditionTypeEnum.HOMOGENOUS_FULL_CONDITION;
            HSRDensityTypeEnum densityType = GetCSISLoadConditionDensityType(loadCondition);
            LoadingTypeEnum loadingCond = GetCSISLoadConditionCondition(loadCondition);

            switch (compLoadTypeEnum)
            {
                case CompLoadTypeEnum.BULK_HOLD:
                    {
                        compAttributes.Add("mPrismaticHold");
                        compAttributes.Add("mMh");
                        compAttributes.Add("mVolume");
                        compAttributes.Add("mTopOfHatch");
                        compAttributes.Add("mLengthOfHatch");
                        compAttributes.Add("mBreadthOfHatch");
                        // Mhd matters to a bulk hold only in alternate loading, in the same way as
                        // in the cargo hold warnings.
                        if (loadingCond == LoadingTypeEnum.Alternate)
                        {
                            compAttributes.Add("mMhd");
                        }

                        compAttributes.Add("mHopperTankGeometry");
                        compAttributes.Add("mTopWingTankGeometry");
                    }
                    break;
                case CompLoadTypeEnum.HOPPER_UPPER_STOOL:
                    {
                        compAttributes.Add("mPrismaticHold");
                        compAttributes.Add("mMh");
                        compAttributes.Add("mLowerStoolVolume");
                        if (loadingCond == LoadingTypeEnum.Alternate)
                        {
                            compAttributes.Add("mMhd");
                        }

                        compAttributes.Add("mHopperTankGeometry");
                        compAttributes.Add("mTopWingTankGeometry");
                    }
                    break;
                case CompLoadTypeEnum.HOPPER_LOWER_STOOL:
                    {
                        compAttributes.Add("mPrismaticHold");
                        compAttributes.Add("mMhd");
                        compAttributes.Add("mLowerStoolVolume");
                        // Outside homogeneous full conditions the lower stool also depends on Mh.
                        if (!calculateCompartmentFillingHeight)
                        {
                            compAttributes.Add("mMh");
                        }

                        compAttributes.Add("mHopperTankGeometry");
                        compAttributes.Add("mTopWingTankGeometry");
                    }
                    break;
                case CompLoadTypeEnum.WB:
                    {
                        compAttributes.Add("mBBoxMaxZ");
                        compAttributes.Add("mHeel");
                        compAttributes.Add("mUseMaxPointHeel");

                        // A ballast load in a cargo hold also depends on the hatch top, because
                        // the cargo hold default filling height is raised to it.
                        if (compartmentTypeEnum == CSRCompartmentTypeEnum.CargoHold)
                        {
                            compAttributes.Add("mTopOfHatch");
                        }
                    }
                    break;
                case CompLoadTypeEnum.DOUBLE_HULL_VOID:
                case CompLoadTypeEnum.DOUBLE_BOTTOM_TANK:
                case CompLoadTypeEnum.WING_TANK:
                    {
                        compAttributes.Add("mBBoxMaxZ");
                        compAttributes.Add("mHeel");
                        compAttributes.Add("mUseMaxPointHeel");

                        if (calculateCompartmentFillingHeight)
                        {
                            compAttributes.Add("mBBoxMinZ");
                        }

                    }
                    break;
                // A moon pool load depends on no compartment attribute, so a change never marks it
                // as affected.
                case CompLoadTypeEnum.UNLADEN_MOON_POOL:
                    break;
                case CompLoadTypeEnum.Undefined:
                case CompLoadTypeEnum.APPLIED:
                case CompLoadTypeEnum.DISTRIBUTED:
                case CompLoadTypeEnum.DRY_SPACE:
                // Unlisted types, including CARGO_TANK, fall here and depend on the same box
                // height and heel attributes as the tanks.
                default:
                    {
                        compAttributes.Add("mBBoxMaxZ");
                        compAttributes.Add("mHeel");
                        compAttributes.Add("mUseMaxPointHeel");
                    }
                    break;
            }
        }

        /// <summary>
        /// Recalculates every load of the compartment in seagoing, homogeneous full and mixed
        /// conditions after the named attributes changed. It does nothing on null or empty input or
        /// when no such load exists.
        /// </summary>
        public override void RecalculateCompartmentLoads(CCompartment compartment, List<string> compAttributesChanged)
        {
            if (compartment == null)
            {
                return;
            }
            if (compAttributesChanged == null)
            {
                return;
            }
            int count = compAttributesChanged.Count;
            if (count <= 0)
            {
                return;
            }

            List<CLoadCondition> conditions = new List<CLoadCondition>();
            GetLoadingConditions((int)LoadConditionTypeEnum.SEA_GOING_CONDITION, conditions);
            GetLoadingConditions((int)LoadConditionTypeEnum.HOMOGENOUS_FULL_CONDITION, conditions);
            GetLoadingConditions((int)LoadConditionTypeEnum.MIXED_CONDITION, conditions);
            count = conditions.Count;
            if (count <= 0)
            {
                return;
            }

            List<CCompLoad> loads = new List<CCompLoad>();
            foreach (CLoadCondition loadCondition in conditions)
            {
                GetCompartmentLoads(loadCondition, compartment, loads);
            }
            count = loads.Count;
            if (count <= 0)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                CCompLoad compLoad = loads[i];

                // Each load is handled on its own; one that cannot be resolved is skipped without
                // stopping the others.
                RecalculateCompartmentLoad(compLoad, compAttributesChanged);
            }
        }

        /// <summary>
        /// For one load, it turns the changed attribute names into flags for type, mass, density,
        /// angle of repose and filling height. It recomputes the flagged defaults, stores only
        /// values that differ, and posts a message listing what changed.
        /// </summary>
        private void RecalculateCompartmentLoad(CCompLoad compLoad, List<string> compAttributesChanged)
        {
            if (compLoad == null)
            {
                return;
            }

            if (compAttributesChanged == null)
            {
                return;
            }

            int count = compAttributesChanged.Count;
            if (count <= 0)
            {
                return;
            }

            if (_csisDSCompAndLoads == null)
            {
                return;
            }

            // All recalculated values are written into this attribute row; without it there is
            // nothing to update.
            CCompLoadAttr compLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
            if (compLoadAttr == null)
            {
                return;
            }

            CCompartment compartment = GetCSISCompartmentLoadCompartment(compLoad);
            if (compartment == null)
            {
                return;
            }

            CLoadCondition loadCondition = compLoad.CLoadCondition;
            // The condition type is needed to choose the default rules, so loads whose condition
            // has no type are skipped.
            if (loadCondition == null || loadCondition.IsmTypeNull())
            {
                return;
            }

            CSRCompartmentTypeEnum compartmentTypeEnum = GetCSISCompartmentCSRType(compartment);
            CompLoadTypeEnum compLoadTypeEnum = GetCSISCompartmentLoadType(compLoad);

            // Any condition type other than the three known ones is treated as seagoing.
            ConditionTypeEnum condition = ConditionTypeEnum.SEAGOING;
            switch (loadCondition.mType)
            {
                case (int)LoadConditionTypeEnum.SEA_GOING_CONDITION:
                    condition = ConditionTypeEnum.SEAGOING;
                    break;
                case (int)LoadConditionTypeEnum.HOMOGENOUS_FULL_CONDITION:
                    condition = ConditionTypeEnum.HOMOGENOUS_FULL_LOAD;
                    break;
                case (int)LoadConditionTypeEnum.MIXED_CONDITION:
                    condition = ConditionTypeEnum.MIXED;
                    break;
                default:
                    break;
            }

            // set up for different checks of changes
            bool checkCompLoadType = false;
            bool checkDensity = false;
            bool checkFillingHeight = false;
            bool checkMass = false;
            bool checkAngleOfRepose = false;

            switch (compLoadTypeEnum)
            {
                case CompLoadTypeEnum.BULK_HOLD:
                    {
                        // mPrismaticHold can change the default load type itself, so every value
                        // is flagged for recomputation.
                        if (compAttributesChanged.Contains("mPrismaticHold"))
                        {
                            checkCompLoadType = true;
                            checkMass = true;
                            checkDensity = true;
                            checkFillingHeight = true;
                            checkAngleOfRepose = true;
                        }
                        // Mass, volume and hatch inputs feed mass, density and filling height, but
                        // not the load type or the angle of repose.
                        if (compAttributesChanged.Contains("mMh") ||
                            compAttributesChanged.Contains("mMhd") ||
                            compAttributesChanged.Contains("mVolume") ||
                            compAttributesChanged.Contains("mTopOfHatch") ||
                            compAttributesChanged.Contains("mLengthOfHatch") ||
                            compAttributesChanged.Contains("mBreadthOfHatch"))
                        {
                            checkMass = true;
                            checkDensity = true;
                            checkFillingHeight = true;
                        }

                        // Hopper and top wing geometry changes affect only the filling height.
                        if (compAttributesChanged.Contains("mHopperTankGeometry") ||
                            compAttributesChanged.Contains("mTopWingTankGeometry"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                case CompLoadTypeEnum.HOPPER_UPPER_STOOL:
                    {
                        if (compAttributesChanged.Contains("mPrismaticHold"))
                        {
                            checkCompLoadType = true;
                            checkMass = true;
                            checkDensity = true;
                            checkFillingHeight = true;
                            checkAngleOfRepose = true;
                        }
                        if (compAttributesChanged.Contains("mMh"))
                        {
                            checkMass = true;
                            checkFillingHeight = true;
                        }
                        // Mhd can change the default type and angle of repose of an upper stool
                        // only in mixed conditions; otherwise it affects only mass and filling
                        // height.
                        if (compAttributesChanged.Contains("mMhd"))
                        {
                            checkMass = true;
                            checkFillingHeight = true;
                            if (condition == ConditionTypeEnum.MIXED)
                            {
                                checkCompLoadType = true;
                                checkAngleOfRepose = true;
                            }
                        }

                        if (compAttributesChanged.Contains("mLowerStoolVolume"))
                        {
                            checkFillingHeight = true;
                        }

                        if (compAttributesChanged.Contains("mHopperTankGeometry") ||
                            compAttributesChanged.Contains("mTopWingTankGeometry"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                case CompLoadTypeEnum.HOPPER_LOWER_STOOL:
                    {
                        if (compAttributesChanged.Contains("mPrismaticHold"))
                        {
                            checkCompLoadType = true;
                            checkMass = true;
                            checkDensity = true;
                            checkFillingHeight = true;
                            checkAngleOfRepose = true;
                        }
                        if (compAttributesChanged.Contains("mMhd"))
                        {
                            checkMass = true;
                            checkFillingHeight = true;
                        }
                        // Mh matters to a lower stool here only in seagoing conditions; in
                        // homogeneous full and mixed conditions an Mh change triggers nothing for
                        // this type.
                        if (condition == ConditionTypeEnum.SEAGOING && compAttributesChanged.Contains("mMh"))
                        {
                            checkMass = true;
                            checkFillingHeight = true;
                        }

                        if (compAttributesChanged.Contains("mLowerStoolVolume"))
                        {
                            checkFillingHeight = true;
                        }

                        if (compAttributesChanged.Contains("mHopperTankGeometry") ||
                            compAttributesChanged.Contains("mTopWingTankGeometry"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                case CompLoadTypeEnum.WB:
                    {
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            checkFillingHeight = true;
                        }

                        // The hatch top matters to a ballast load only when the compartment is a
                        // cargo hold.
                        if (compartmentTypeEnum == CSRCompartmentTypeEnum.CargoHold && compAttributesChanged.Contains("mTopOfHatch"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                case CompLoadTypeEnum.DOUBLE_HULL_VOID:
                case CompLoadTypeEnum.WING_TANK:
                    {
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            checkFillingHeight = true;
                        }
                        // mBBoxMinZ is checked only in homogeneous full conditions, for void and
                        // wing tanks but not for double bottom tanks.
                        if (condition == ConditionTypeEnum.HOMOGENOUS_FULL_LOAD && compAttributesChanged.Contains("mBBoxMinZ"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                case CompLoadTypeEnum.DOUBLE_BOTTOM_TANK:
                    {
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                case CompLoadTypeEnum.CARGO_TANK:
                    {
                        if (compAttributesChanged.Contains("mBBoxMaxZ") ||
                            compAttributesChanged.Contains("mHeel") ||
                            compAttributesChanged.Contains("mUseMaxPointHeel"))
                        {
                            checkFillingHeight = true;
                        }
                    }
                    break;
                // Moon pool loads, and types with no case here such as Undefined, set no flag and
                // are left unchanged.
                case CompLoadTypeEnum.UNLADEN_MOON_POOL:
                    {

                    }
                    break;
            }

            // If no flag is set, nothing is recomputed and no message is posted.
            if (checkCompLoadType || checkDensity || checkFillingHeight || checkMass || checkAngleOfRepose)
            {
                bool doUpdateType = false;
                bool doUpdateDensity = false;
                bool doUpdateFillingHeight = false;
                bool doUpdateMass = false;
                bool doUpdateAngleOfRepose = false;

                if (checkCompLoadType)
                {
                    bool dontChange = false;
                    // The type is updated first, and the local compLoadTypeEnum takes the new
                    // value. Density, angle of repose and the choice of filling-height method
                    // below then follow the new type rather than the old one.
                    CompLoadTypeEnum newCompLoadTypeEnum = GetDefaultCompartmentLoadType(loadCondition, compartment, condition, ref dontChange);
                    // A null stored type always counts as a change, so the first recalculation
                    // fills it in.
                    if (compLoadAttr.IsmCompLoadTypeNull() || (int)newCompLoadTypeEnum != compLoadAttr.mCompLoadType)
                    {
                        // we need to update compartment load attribute
                        doUpdateType = true;
                        compLoadAttr.mCompLoadType = (int)newCompLoadTypeEnum;
                        compLoadTypeEnum = newCompLoadTypeEnum;
                    }
                }
                // calculate new  masses
                if (checkMass)
                {
                    double newMass = GetDefaultBulkCargoMass(compartment, loadCondition, condition);
                    // A difference of 1e-06 or less is treated as unchanged, which avoids
                    // rewriting values over rounding noise.
                    if (compLoadAttr.IsmBulkCargoMassNull() || System.Math.Abs(newMass - compLoadAttr.mBulkCargoMass) > 1e-06)
                    {
                        doUpdateMass = true;
                        compLoadAttr.mBulkCargoMass = newMass;
                    }
                }

                // calculate new densities
                if (checkDensity)
                {
                    // Density uses the possibly updated load type and the condition type.
                    double newDensity = GetDefaultDensity(compartment, loadCondition, compLoadTypeEnum, condition);
                    if (compLoadAttr.IsmDensityStowageRateNull() || System.Math.Abs(newDensity - compLoadAttr.mDensityStowageRate) > 1e-06)
                    {
                        doUpdateDensity = true;
                        compLoadAttr.mDensityStowageRate = newDensity;
                    }
                }

                if (checkAngleOfRepose)
                {
                    // The angle of repose comes from the fixed table in GetDefaultAngleOfRepose;
                    // for example, a change from BULK_HOLD to HOPPER_LOWER_STOOL moves it from 30
                    // to 35.
                    double newAngleOfRepose = GetDefaultAngleOfRepose(compLoadTypeEnum);
                    if (compLoadAttr.IsmAngleOfReposeNull() || System.Math.Abs(newAngleOfRepose - compLoadAttr.mAngleOfRepose) > 1e-06)
                    {
                        doUpdateAngleOfRepose = true;
                        compLoadAttr.mAngleOfRepose = newAngleOfRepose;
                    }
                }

                if (checkFillingHeight)
                {
                    double newFillingHeight = 0.0;
                    // Hopper and stool loads use the heavy bulk calculation for this load, bulk
                    // holds use the light bulk calculation, and all other types use the liquid
                    // default, which for cargo holds is at least the hatch top and is rounded.
                    if (compLoadTypeEnum == CompLoadTypeEnum.HOPPER_UPPER_STOOL || compLoadTypeEnum == CompLoadTypeEnum.HOPPER_LOWER_STOOL)
                    {
                        CalculateHeavyBulkLoadFillingHeight(compLoad, ref newFillingHeight);
                    }
                    else if (compLoadTypeEnum == CompLoadTypeEnum.BULK_HOLD)
                    {
                        CalculateLightBulkLoadFillingHeight(ref newFillingHeight);
                    }
                    else
                    {
                        newFillingHeight = GetDefaultLiquidFillingHeight(compartment, condition);
                    }

                    // The value is stored in mFillingHeightTopOfHatch whichever of the three
                    // methods produced it.
                    if (compLoadAttr.IsmFillingHeightTopOfHatchNull() || System.Math.Abs(newFillingHeight - compLoadAttr.mFillingHeightTopOfHatch) > 1e-06)
                    {
                        doUpdateFillingHeight = true;
                        compLoadAttr.mFillingHeightTopOfHatch = newFillingHeight;
                    }
                }

                // A message is posted only when density, filling height or mass changed. A change
                // of type or angle of repose alone is still stored but posts no message.
                if (doUpdateDensity || doUpdateFillingHeight || doUpdateMass)
                {
                    string str = "Compartment load for compartment '";
                    if (!compartment.IsmNameNull())
                    {
                        str += compartment.mName + "' ";
                    }
                    str += "in loading condition '";
                    if (!loadCondition.IsmNameNull())
                    {
                        str += loadCondition.mName + "' ";
                    }
                    str += "is updated";
                    // updateStr starts as " (" of length 2, so a length above 2 means an item is
                    // already present and needs a comma. For example, updated density and mass
                    // give " (density, mass)".
                    string updateStr = " (";
                    if (doUpdateType)
                    {
                        if (updateStr.Length > 2) updateStr += ", ";
                        updateStr += "type";
                    }
                    if (doUpdateDensity)
                    {
                        if (updateStr.Length > 2) updateStr += ", ";
                        updateStr += "density";
                    }
                    if (doUpdateFillingHeight)
                    {
                        if (updateStr.Length > 2) updateStr += ", ";
                        updateStr += "filling height";
                    }
                    if (doUpdateMass)
                    {
                        if (updateStr.Length > 2) updateStr += ", ";
                        updateStr += "mass";
                    }
                    if (doUpdateAngleOfRepose)
                    {
                        if (updateStr.Length > 2) updateStr += ", ";
                        updateStr += "angle of repose";
                    }
                    updateStr += ")";
                    str += updateStr;

                    // The message is attached to the updated attribute row, for example
                    // "Compartment load for compartment 'H1' in loading condition 'LC1' is updated
                    // (filling height)".
                    CreateMessage(str, compLoadAttr);
                }
            }
        }
    }
}
