/*
 * Checks, derives and tracks the inputs of prescriptive loads for cargo holds and other
 * compartments, as part of a larger command class. CheckCargoHoldAttributes raises warnings when
 * hold data is below ZeroTol for the hold's load type. GetCSISCompartmentVh and
 * GetCSISCompartmentMfull derive hold volume and mass from the same compartment getters, and
 * GetCSISCompartmentContent maps a compartment's CSR type to a fill load type. Attribute changes
 * are handled in two stages that gather loads the same way:
 * CompartmentLoadsAffectedByCompAttrChanges asks whether any changed attribute name appears in the
 * per-load list built by GetCompartmentAttributesAffectingCompLoad, and
 * RecalculateCompartmentLoads passes every gathered load to RecalculateCompartmentLoad. Names are
 * matched as exact strings, so the names added here must equal those the caller reports.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.CompartmentsDSF;

namespace GALDALOR.ShipRules.GALRETO
{
  public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
  {
    // Loat tolerance for zero comparison use: (a > zl) OR (a
    // < - zl)
    //  zl is used when the value being compared is typically
    //  zero

    #region Override_Methods

    #region Create_Warnings_Methods
    /// <summary>
    /// Check the defined attributes of a cargo hold in a particular
    /// loading condition.
    /// </summary>
    /// <param name="comp">the compartment in the loading condition</param>
    /// <param name="compLoad">the compartment load in the
    /// condition</param>
    /// <param name="loadType">the type of load on the
    /// compartment</param>
    /// <param name="conditionType">the type of load condition</param>
    private void CheckCargoHoldAttributes(CCompartment comp, CCompLoad compLoad, CompLoadTypeEnum loadType,
      ConditionTypeEnum conditionType)
    {
      // A null compartment produces no warnings at all.
      if (comp == null)
      {
        return;
      }

      // Warnings are tied to a loading condition; a load with no condition produces no warnings.
      CLoadCondition loadingCondition = compLoad.CLoadCondition;
      if (loadingCondition == null)
      {
        return;
      }
      string compartmentName = GetCSISCompartmentName(comp);

      // Only the first attribute row of the load is used as the target of every warning; with no
      // rows, null is passed to CreateWarning.
      CCompLoadAttr compLoadAttr = null;
      {
        var localArr = compLoad?.GetCCompLoadAttrRows();
        if (localArr != null && localArr.Length > 0)
        {
          compLoadAttr = localArr[0];
        }
      }

      // The condition's loading type and whether the ship has any dry cargo notation decide
      // whether the Mhd checks apply below.
      LoadingTypeEnum loadConditionMCondition = GetCSISLoadConditionCondition(loadingCondition);
      bool bulkCargoNotation =
        (ShipHM.ApplicableRules.DryCargoEnum != DryCargoNotationsEnum.NoDryCargoNotation);

      // Load types not listed in this switch get no checks.
      switch (loadType)
      {
        case CompLoadTypeEnum.FloodableDryBulkHoldFilled:
          {
            // The test is "< ZeroTol", so an exact zero or a tiny positive value below the
            // tolerance also warns, which matches the "less or equal to zero" wording.
            if (GetCSISCompartmentMh(comp) < ZeroTol)
            {
              CreateWarning("Design bulk cargo mass, Mh, for cargo hold " + compartmentName +
                " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
            }
            // Mhd is only required when the ship has a dry cargo notation and the condition's
            // loading type is Alternate.
            if (bulkCargoNotation &&
                (loadConditionMCondition == LoadingTypeEnum.Alternate) &&
                (GetCSISCompartmentMhd(comp) < ZeroTol))
            {
              CreateWarning("Design bulk cargo mass, Mhd, for cargo hold " + compartmentName +
                " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
            }
            if (GetCSISCompartmentVolume(comp) < ZeroTol)
            {
              CreateWarning("Volume, VFull, for cargo hold " + compartmentName +
                " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
            }
            // Missing hatch dimensions are collected into one warning; for example, if top and
            // length are missing the text becomes "top of hatch ,length of hatch", and no warning
            // is raised when all three are set.
            string hatchString = "";
            if (GetCSISCompartmentTopOfHatch(comp) < ZeroTol)
            {
              if (hatchString.Length > 0)
              {
                hatchString += " ,";
              }
              hatchString += "top of hatch";
            }
            if (GetCSISCompartmentBreadthOfHatch(comp) < ZeroTol)
            {
              if (hatchString.Length > 0)
              {
                hatchString += " ,";
              }
              hatchString += "breadth of hatch";
            }
            if (GetCSISCompartmentLengthOfHatch(comp) < ZeroTol)
            {
              if (hatchString.Length > 0)
              {
                hatchString += " ,";
              }
              hatchString += "length of hatch";
            }
            if (hatchString != "")
            {
              CreateWarning("Hatch data for cargo hold " + compartmentName + " are not specified (" +
                hatchString + ") .This may result in incorrect loads", compLoadAttr);
            }
            break;
          }
        // For these four load types only the design mass Mh is checked.
        case CompLoadTypeEnum.LiquidCargoHoldCompletelyFilled:
        case CompLoadTypeEnum.UndefinedLType54:
        case CompLoadTypeEnum.UndefinedLType55:
        case CompLoadTypeEnum.UndefinedLType56:
          {
            if (GetCSISCompartmentMh(comp) < ZeroTol)
            {
              CreateWarning("Design bulk cargo mass, Mh, for cargo hold " + compartmentName +
                " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
            }
            break;
          }
        case CompLoadTypeEnum.OreMudHoldFilled:
          {
            // In a Loaded condition only Mhd is checked, and only with a dry cargo notation; in
            // any other condition type Mh is checked as well.
            if (conditionType == ConditionTypeEnum.Loaded)
            {
              if (bulkCargoNotation && (GetCSISCompartmentMhd(comp) < ZeroTol))
              {
                CreateWarning("Design bulk cargo mass, Mhd, for cargo hold " + compartmentName +
                  " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
              }
            }
            else
            {
              if (GetCSISCompartmentMh(comp) < ZeroTol)
              {
                CreateWarning("Design bulk cargo mass, Mh, for cargo hold " + compartmentName +
                  " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
              }
              if (bulkCargoNotation && (GetCSISCompartmentMhd(comp) < ZeroTol))
              {
                CreateWarning("Design bulk cargo mass, Mhd, for cargo hold " + compartmentName +
                  " is less or equal to zero. This may result in incorrect loads", compLoadAttr);
              }
            }
            break;
          }
      }
    }
    #endregion Create_Warnings

    /// <summary>
    /// Get the calculated volume occupied by the cargo in a cargo
    /// hold.
    /// The associated hatch volume is deducted from the total
    /// volume. The vhgold volume must be positive.
    /// </summary>
    /// <param name="csisComp">the compartment</param>
    /// <returns>the volume occupied by cargo in the cargo hold
    /// (m3)</returns>
    private double GetCSISCompartmentVh(CCompartment csisComp)
    {
      // A null compartment gives a volume of 0.0 rather than failing.
      if (csisComp == null)
      {
        return 0.0;
      }

      // The total volume of the compartment
      double totalVolume = GetCSISCompartmentVolume(csisComp);

      // The volume of the associated hatch, or 0 if none
      double hatchVolume = GetCSISCompartmentHatchVolume(csisComp);

      // The difference is clamped at zero, so total 500 and hatch 20 give 480, while total 50 and
      // hatch 60 give 0 instead of -10.
      return Math.Max(totalVolume - hatchVolume, 0.0);
    }
    /// <summary>
    /// Get the cargo mass of the full hold: the larger of the
    /// hold volume at unit density and the design cargo mass,
    /// never negative.
    /// </summary>
    /// <param name="csisComp">the compartment</param>
    /// <returns>the cargo mass of the full hold</returns>
    private double GetCSISCompartmentMfull(CCompartment csisComp)
    {
      if (csisComp == null)
      {
        return 0.0;
      }

      // The total volume of the compartment
      double compartmentTotalVolume = GetCSISCompartmentVolume(csisComp);

      // The maximum cargo mass in the compartment
      double maxMCargo = GetCSISCompartmentMh(csisComp);

      // Example: volume 120 and Mh 150 give max(120, 150) = 150; volume 200 and Mh 150 give 200;
      // if both are negative the outer Max returns 0.
      return Math.Max(Math.Max(1.0 * compartmentTotalVolume, maxMCargo), 0.0);
    }

    /// <summary>
    /// Get the content of a compartment. This is the type of
    /// fill load for the compartment.
    /// </summary>
    /// <param name="csisComp">the compartment</param>
    /// <returns>the content type</returns>
    protected override CompLoadTypeEnum GetCSISCompartmentContent(
      CCompartment csisComp)
    {
      // Undefined is the result both for a null compartment and for any CSR type not mapped below.
      CompLoadTypeEnum compLoadType = CompLoadTypeEnum.Undefined;
      if (csisComp == null)
      {
        return compLoadType;
      }

      // Only these six CSR types are mapped; every other type falls through to Undefined.
      switch (GetCSISCompartmentCSRType(csisComp))
      {
        case CSRCompartmentTypeEnum.BallastWaterTank:
          {
            compLoadType = CompLoadTypeEnum.WaterBallastHoldPartiallyFilled;
            break;
          }
        case CSRCompartmentTypeEnum.DryCargo:
          {
            compLoadType = CompLoadTypeEnum.FloodableDryBulkHoldFilled;
            break;
          }
        case CSRCompartmentTypeEnum.VoidSpace:
          {
            compLoadType = CompLoadTypeEnum.WaterBallastHoldEmptyHolds;
            break;
          }
        case CSRCompartmentTypeEnum.HFOFuel:
          {
            compLoadType = CompLoadTypeEnum.LiquidCargoHoldPartiallyFilled;
            break;
          }
        case CSRCompartmentTypeEnum.OtherLiquids:
          {
            compLoadType = CompLoadTypeEnum.UndefinedLType19;
            break;
          }
        case CSRCompartmentTypeEnum.LiquidMud:
          {
            compLoadType = CompLoadTypeEnum.UndefinedLType18;
            break;
          }
        default:
          {
            compLoadType = CompLoadTypeEnum.Undefined;
            break;
          }
      }
      return compLoadType;
    }
    /// <summary>
    /// Get the empty holds specified in the attribute of the
    /// loading condition.
    /// </summary>
    /// <param name="loadingCondition">the loading condition</param>
    /// <param name="emptyHolds">out - the empty holds</param>
    private void GetEmptyHoldsForAlternateCondition(
      CLoadCondition loadingCondition, List<int> emptyHolds)
    {
      // Each early return leaves emptyHolds exactly as passed in, so callers cannot tell a skipped
      // condition from one with no empty holds.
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
      // Only conditions whose loading type is Alternate have empty holds read from the attribute
      // strings.
      if (loadingCondition.mLoadingType != (int)LoadingTypeEnum.Alternate)
      {
        return;
      }
      List<string> emptyHoldsStrings = new List<string>();
      // Candidate strings are supplied by GetEmptyHoldsStrings; with none, nothing is added.
      GetEmptyHoldsStrings(emptyHoldsStrings);
      if (emptyHoldsStrings.Count > 0)
      {
        // The first candidate is the default. With several candidates, the last one whose text
        // appears in the condition name wins: if candidates A and B are given and the name
        // contains both, B is used; if it contains neither, A is used. IndexOf here uses
        // culture-sensitive comparison.
        string emptyHoldsString = emptyHoldsStrings[0];
        if (emptyHoldsStrings.Count > 1)
        {
          string condName = loadingCondition.mName;
          foreach (string str in emptyHoldsStrings)
          {
            if (condName.IndexOf(str) >= 0)
            {
              emptyHoldsString = str;
            }
          }
        }
        GetEmptyHoldsFromString(emptyHoldsString, emptyHolds);
      }
      return;
    }

    #endregion Override_Methods

    /// <summary>
    /// Loads for a compartment can be affected by attribute changes
    /// of the compartment.
    /// </summary>
    /// <param name="compartment">the compartment that changed</param>
    /// <param name="compAttributesChanged">the changed attributes</param>
    /// <returns>yes or no</returns>
    public override bool CompartmentLoadsAffectedByCompAttrChanges(
      CCompartment compartment, List<string> compAttributesChanged)
    {
      // Any missing or empty input is reported as "not affected".
      if (compartment == null)
      {
        return false;
      }
      if (compAttributesChanged == null)
      {
        return false;
      }
      if (compAttributesChanged.Count <= 0)
      {
        return false;
      }
      List<CLoadCondition> allLoadingConditions = new List<CLoadCondition>();
      // The set of conditions searched depends on the IsOBBEBEX_HSLC flag: StillWaterCondition
      // only, or else both the extreme and the port still water conditions.
      if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
      {
        GetLoadingConditions((int)LoadConditionTypeEnum.StillWaterCondition,
          allLoadingConditions);
      }
      else
      {
        GetLoadingConditions((int)LoadConditionTypeEnum.StillWaterExtremeCondition,
          allLoadingConditions);
        GetLoadingConditions((int)LoadConditionTypeEnum.StillWaterPortCondition,
          allLoadingConditions);
      }
      if (allLoadingConditions.Count <= 0)
      {
        return false;
      }

      // get the compartments that the compartment can load
      List<CCompLoad> loadsOnCompartment = new List<CCompLoad>();
      // Loads from all gathered conditions go into one list, so the check covers the compartment
      // in every selected condition.
      foreach (CLoadCondition pLoadingCondition in allLoadingConditions)
      {
        GetCompartmentLoads(pLoadingCondition, compartment, loadsOnCompartment);
      }
      if (loadsOnCompartment.Count <= 0)
      {
        return false;
      }

      // If any of the loads on the compartment can be be
      // affected by
      // the changed attribute then we are done. The loads
      // must be checked to see if they need to be changed
      bool affected = false;
      // The loop stops at the first load that is affected.
      for (int idx = 0; (idx < loadsOnCompartment.Count) && !affected; idx++)
      {
        CCompLoad pLoad = loadsOnCompartment[idx];
        if (CompartmentLoadAffectedByCompAttrChanges(pLoad, compAttributesChanged))
        {
          affected = true;
        }
      }
      return affected;
    }

    /// <summary>
    /// Reports whether any changed attribute name is among the attributes that this single load
    /// depends on.
    /// </summary>
    private bool CompartmentLoadAffectedByCompAttrChanges(
      CCompLoad compLoad, List<string> compAttributesChanged)
    {
      if (compLoad == null)
      {
        return false;
      }
      if (compAttributesChanged == null)
      {
        return false;
      }
      if (compAttributesChanged.Count <= 0)
      {
        return false;
      }

      // Without the compartments-and-loads data set the load's compartment cannot be looked up, so
      // the load is treated as unaffected.
      if (_csisDSCompAndLoads == null)
      {
        return false;
      }
      // The attribute list is rebuilt for each load, because it depends on that load's type and
      // its condition.
      List<string> compAttributes = new List<string>();
      GetCompartmentAttributesAffectingCompLoad(compLoad, compAttributes);

      // Check if the loads will be impacted by the change in
      // attribute
      bool affected = false;
      // Stops at the first match; duplicate names in either list do not change the result.
      for (int kdx = 0; (kdx < compAttributes.Count) && !affected; kdx++)
      {
        if (compAttributesChanged.Contains(compAttributes[kdx]))
        {
          affected = true;
        }
      }
      return affected;
    }

    /// <summary>
    /// Appends to compAttributes the names of the compartment attributes that this load's values
    /// depend on, chosen by load type, compartment CSR type and the condition. It appends without
    /// clearing, and it adds nothing when the load, its condition or its compartment cannot be
    /// resolved.
    /// </summary>
    private void GetCompartmentAttributesAffectingCompLoad(CCompLoad compLoad,
      List<string> compAttributes)
    {
      if (compLoad == null)
      {
        return;
      }

      if (compAttributes == null)
      {
        return;
      }

      CLoadCondition loadingCondition = compLoad.CLoadCondition;

      if (loadingCondition == null)
      {
        return;
      }

      CCompartment compartment = null;
      // The compartment is found by the OID held in the load's rCompartment; a null or empty
      // reference leaves the list untouched.
      if (!compLoad.IsrCompartmentNull() && (compLoad.rCompartment != ""))
      {
        compartment = GetCompartmentByOID(_csisDSCompAndLoads, compLoad.rCompartment);
      }

      if (compartment == null)
      {
        return;
      }

      CSRCompartmentTypeEnum compCSRType = GetCSISCompartmentCSRType(compartment);
      CompLoadTypeEnum compLoadType = GetCSISCompartmentLoadType(compLoad);
      // Two different "alternate" tests are used: alternateCondition comes from the condition's
      // mType, and condition comes from its loading type, and the cases below use one or the
      // other.
      bool alternateCondition = (loadingCondition.mType == (int)LoadConditionTypeEnum.AlternateLoading);
      HSRDensityTypeEnum densityType = GetCSISLoadConditionDensityType(loadingCondition);
      LoadingTypeEnum condition = GetCSISLoadConditionCondition(loadingCondition);

      // mCSRCompartmentType is added for every resolved load, whatever its load type.
      compAttributes.Add("mCSRCompartmentType");

      switch (compLoadType)
      {
        case CompLoadTypeEnum.FloodableDryBulkHoldFilled:
        case CompLoadTypeEnum.UndefinedLType55:
          {
            compAttributes.Add("mMh");
            compAttributes.Add("mVolume");
            compAttributes.Add("mTopOfHatch");
            compAttributes.Add("mLengthOfHatch");
            compAttributes.Add("mBreadthOfHatch");
            // The dry bulk cases depend on mMhd only when the loading type is Alternate, which
            // matches the Mhd warning rule above.
            if (condition == LoadingTypeEnum.Alternate)
            {
              compAttributes.Add("mMhd");
            }

            compAttributes.Add("mHopperTankGeometry");
            compAttributes.Add("mTopWingTankGeometry");
            break;
          }
        case CompLoadTypeEnum.LiquidCargoHoldCompletelyFilled:
          {
            compAttributes.Add("mMh");
            compAttributes.Add("mLowerStoolVolume");
            compAttributes.Add("mHopperTankGeometry");
            compAttributes.Add("mTopWingTankGeometry");

            break;
          }
        case CompLoadTypeEnum.UndefinedLType54:
          {
            compAttributes.Add("mBBoxMaxZ");
            compAttributes.Add("mVolume");
            break;
          }
        case CompLoadTypeEnum.OreMudHoldFilled:
          {
            compAttributes.Add("mMhd");
            compAttributes.Add("mLowerStoolVolume");
            // In an AlternateLoading condition this load does not depend on mMh, so a change to
            // mMh alone will not mark it as affected.
            if (!alternateCondition)
            {
              compAttributes.Add("mMh");
            }
            compAttributes.Add("mHopperTankGeometry");
            compAttributes.Add("mTopWingTankGeometry");
            break;
          }
        case CompLoadTypeEnum.WaterBallastHoldPartiallyFilled:
          {
            compAttributes.Add("mBBoxMaxZ");
            compAttributes.Add("mHeel");
            compAttributes.Add("mUseMaxPointHeel");

            // A ballast load in a dry cargo hold also depends on the top of the hatch.
            if (compCSRType == CSRCompartmentTypeEnum.DryCargo)
            {
              compAttributes.Add("mTopOfHatch");
            }
            break;
          }
        case CompLoadTypeEnum.LiquidCargoHoldPartiallyFilled:
        case CompLoadTypeEnum.UndefinedLType17:
        case CompLoadTypeEnum.UndefinedLType18:
        case CompLoadTypeEnum.UndefinedLType19:
        case CompLoadTypeEnum.UndefinedLType52:
        case CompLoadTypeEnum.UndefinedLType53:
          {
            compAttributes.Add("mBBoxMaxZ");
            compAttributes.Add("mHeel");
            compAttributes.Add("mUseMaxPointHeel");

            // In AlternateLoading conditions these partial-fill loads also depend on the lower
            // bounding box limit.
            if (alternateCondition)
            {
              compAttributes.Add("mBBoxMinZ");
            }

            break;
          }
        // Any other load type depends on the same three attributes as the partial-fill cases,
        // without the alternate or hatch additions.
        default:
          {
            compAttributes.Add("mBBoxMaxZ");
            compAttributes.Add("mHeel");
            compAttributes.Add("mUseMaxPointHeel");
            break;
          }
      }
    }
    /// <summary>
    /// Recalculate the compartment loads using the compartment
    /// attributes that have been changed.
    /// </summary>
    /// <param name="compartment">the compartment</param>
    /// <param name="compAttributesChanged">the changed
    /// attributes</param>
    public override void RecalculateCompartmentLoads(CCompartment compartment,
      List<string> compAttributesChanged)
    {
      // Missing or empty inputs leave all loads unchanged.
      if (compartment == null)
      {
        return;
      }

      if (compAttributesChanged == null)
      {
        return;
      }

      if (compAttributesChanged.Count <= 0)
      {
        return;
      }

      // The conditions are selected exactly as in CompartmentLoadsAffectedByCompAttrChanges, so
      // recalculation reaches the same loads that the affected check examined.
      List<CLoadCondition> allLoadingConditions = new List<CLoadCondition>();
      if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
      {
        GetLoadingConditions((int)LoadConditionTypeEnum.StillWaterCondition,
          allLoadingConditions);
      }
      else
      {
        GetLoadingConditions((int)LoadConditionTypeEnum.StillWaterExtremeCondition,
          allLoadingConditions);
        GetLoadingConditions((int)LoadConditionTypeEnum.StillWaterPortCondition,
          allLoadingConditions);
      }
      if (allLoadingConditions.Count <= 0)
      {
        return;
      }

      List<CCompLoad> loadsOnCompartment = new List<CCompLoad>();
      // The loads of every selected condition are gathered before any recalculation starts.
      foreach (CLoadCondition pLoadingCondition in allLoadingConditions)
      {
        GetCompartmentLoads(pLoadingCondition, compartment, loadsOnCompartment);
      }
      if (loadsOnCompartment.Count <= 0)
      {
        return;
      }

      // Check if any of the loads need to be recalculated.
      // The loads must be checked to see if they need to be changed
      for (int idx = 0; idx < loadsOnCompartment.Count; idx++)
      {
        CCompLoad pLoad = loadsOnCompartment[idx];
        // Each load is passed along with the full list of changed names; the per-load attribute
        // test used in the affected check is not applied here.
        RecalculateCompartmentLoad(pLoad, compAttributesChanged);
      }
    }
  }
}
