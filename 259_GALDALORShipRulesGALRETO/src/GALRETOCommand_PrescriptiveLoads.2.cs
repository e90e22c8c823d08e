/*
 * Builds the default loading conditions for dry cargo ships, tank ships, container ships and the
 * HSLC case, one method per case, all following the same path. A helper fills a list of loading
 * types; for dry cargo it also fills parallel lists of densities, applications, name texts and
 * flagged indices. The conditions already stored under the mapped load condition type are read
 * once, and each loading type without a match gets a new condition. Each new condition is created
 * in _csisDSCompAndLoads for _vesselID with _csisDataVersion, given draughts, stability values, a
 * wave bending moment curve and, for fatigue, the fatigue fields, then its warnings and
 * compartment loads, and is appended to the caller's list.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.GALRETO
{
  public partial class GALRETOCommand_PrescriptiveLoads: CommonCommand_PrescriptiveLoads
  {
    /// <summary>
    /// Creates the missing standard dry cargo conditions for conditionType and appends each new one
    /// to loadingConditions. The loop reads loadingTypes, hsrLoadApplications,
    /// hsrLoadingDensityTypes and lcNameValuePairs by the same index i, so
    /// GetStandardConditionsDryCargoShip must fill them to equal lengths.
    /// number_of_ballastloading_conditionsList holds indices into those lists, not values.
    /// </summary>
    private void CreateStandardLoadingConditionsDryCargoShip(ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CLoadCondition> loadingConditions)
    {
      List<LoadingTypeEnum> loadingTypes = new List<LoadingTypeEnum>();
      List<HSRLoadApplicationEnum> hsrLoadApplications = new List<HSRLoadApplicationEnum>();
      List<HSRDensityTypeEnum> hsrLoadingDensityTypes = new List<HSRDensityTypeEnum>();
      List<string> lcNameValuePairs = new List<string>();
      List<int> number_of_ballastloading_conditionsList = new List<int>();

      this.GetStandardConditionsDryCargoShip(conditionType, loadingTypes, hsrLoadApplications, hsrLoadingDensityTypes, lcNameValuePairs, number_of_ballastloading_conditionsList);


      // The number of Alternate entries is counted before any condition is created because both
      // the name suffix and the fatigue part of time of every alternate condition depend on this
      // total.
      int number_of_alternate_loading_conditions = 0;

      foreach (LoadingTypeEnum loadingType in loadingTypes)
      {
        if (loadingType == LoadingTypeEnum.Alternate)
        {
          number_of_alternate_loading_conditions++;
        }
      }

      LoadConditionTypeEnum loadConditionType = GetCSISLoadingConditionType(conditionType);
      List<CLoadCondition> existingLoadConditions = new List<CLoadCondition>();
      // Existing conditions are read once, before the loop, so a condition created later in this
      // call is not in existingLoadConditions and is never matched against by later entries.
      this.GetLoadingConditions((int)loadConditionType, existingLoadConditions);

      for (int i = 0; i < loadingTypes.Count; i++)
      {
        LoadingTypeEnum loadingType = loadingTypes[i];
        HSRDensityTypeEnum densityType = hsrLoadingDensityTypes[i];
        HSRLoadApplicationEnum loadApplication = hsrLoadApplications[i];
        String lc_name_number_of_ballast_loading_conditions = lcNameValuePairs[i];
        // True only when index i is in the flagged list. It selects the HD-Cat1 name over LD-Cat2
        // for CATEG density and is also passed to the matching and to the kr and GM defaults.
        bool ballast_number_of_loading_conditions_set = number_of_ballastloading_conditionsList.Contains(i);

        bool exists = false;
        // Linear search that stops at the first stored condition LoadingConditionMatchDryCargo
        // accepts; when nothing is stored the entry is always created.
        for (int j = 0; j < existingLoadConditions.Count && !exists; j++)
        {
          CLoadCondition lc = existingLoadConditions[j];
          exists = this.LoadingConditionMatchDryCargo(lc, conditionType, loadingType, number_of_alternate_loading_conditions, densityType, lc_name_number_of_ballast_loading_conditions, ballast_number_of_loading_conditions_set);
        }
        if (!exists)
        {
          string name = "";
          double draught = 0.0;
          // kr and gm are computed before the switch, so every loading type gets them; they end up
          // in mRollRadiusOfGyration and mGM.
          double kr = this.GetDefaultKrDryCargoShip(conditionType, loadingType, densityType, ballast_number_of_loading_conditions_set);
          double gm = this.GetDefaultGMDryCargoShip(conditionType, loadingType, densityType, ballast_number_of_loading_conditions_set);
          double partoftime = 0.0;
          CMomentAndShearForceCurves waveBendingMomentCurve = null;
          List<string> warnings = new List<string>();

          // A loading type not handled by this switch keeps an empty name, zero draught, zero part
          // of time and a null curve.
          switch (loadingType)
          {
            case LoadingTypeEnum.Homogenous:
              name = "Homogeneous";
              if (densityType == HSRDensityTypeEnum.HD)
              {
                name += " HD";
              }
              else if (densityType == HSRDensityTypeEnum.LD)
              {
                name += " LD";
              }
              else if (densityType == HSRDensityTypeEnum.CATEG)
              {
                name += ballast_number_of_loading_conditions_set ? " HD-Cat1" : " LD-Cat2";
              }
              name = this.CreateLCName(name, conditionType);

              draught = this.GetMouldedDraught();
              // The warning tests the moulded draught itself, so it is still raised when the
              // fatigue branch below replaces draught with a scaled value.
              if (this.GetMouldedDraught() < ZeroTol) { warnings.Add($"Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              if (conditionType == ConditionTypeEnum.Fatigue)
              {
                // With useMPVFatData the fatigue homogeneous draught is 90 % of moulded draught,
                // e.g. T = 12.0 gives 10.8.
                if (this.useMPVFatData) { draught = 0.9 * this.GetMouldedDraught(); }
                partoftime = this.GetDefaultFatiguePartOfTimeDryCargoShip(loadingType);
              }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.FullLoad);
              break;
            case LoadingTypeEnum.Alternate:
              name = "Alternate";
              if (densityType == HSRDensityTypeEnum.HD)
              {
                name += " HD";
              }
              else if (densityType == HSRDensityTypeEnum.LD)
              {
                name += " LD";
              }
              else if (densityType == HSRDensityTypeEnum.LD178)
              {
                name += " 1.78";
              }
              // CATEG is tested in a separate if, but because densityType holds one value the Cat
              // suffix is added only when none of the three branches above applied.
              if (densityType == HSRDensityTypeEnum.CATEG)
              {
                name += ballast_number_of_loading_conditions_set ? " HD-Cat1" : " LD-Cat2";
              }
              name = this.CreateLCName(name, conditionType);
              // The " (X empty)" suffix, with X taken from lcNameValuePairs[i], is added only when
              // there are more alternate entries than a threshold. The threshold is 1 for Fatigue
              // and 2 for other types. For FLS it is 2, or 3 if
              // GetAlternateBulkCargoDensityLessThan1p78 is true. Example: FLS with three
              // alternate entries and the flag set gives num = 3; 3 > 3 is false, so no suffix is
              // added.
              if (conditionType == ConditionTypeEnum.Fatigue)
              {
                if (number_of_alternate_loading_conditions > 1)
                {
                  name = name + " (" + lc_name_number_of_ballast_loading_conditions + " empty)";
                }
              }
              else if (conditionType == ConditionTypeEnum.FLS)
              {
                int num = 2;
                if (this.GetAlternateBulkCargoDensityLessThan1p78()) { num++; }
                if (number_of_alternate_loading_conditions > num)
                {
                  name = name + " (" + lc_name_number_of_ballast_loading_conditions + " empty)";
                }
              }
              else if (number_of_alternate_loading_conditions > 2)
              {
                name = name + " (" + lc_name_number_of_ballast_loading_conditions + " empty)";
              }
              draught = this.GetMouldedDraught();
              if (this.GetMouldedDraught() < ZeroTol) { warnings.Add($"Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              if (conditionType == ConditionTypeEnum.Fatigue)
              {
                if (this.useMPVFatData) { draught = 0.9 * this.GetMouldedDraught(); }
                // The default fatigue part of time for Alternate is split evenly over all
                // alternate conditions and rounded to three decimals. For example, 0.5 over 3
                // conditions gives 0.1666… and is stored as 0.167. The * 1.0 forces floating-point
                // division.
                partoftime = Math.Round(this.GetDefaultFatiguePartOfTimeDryCargoShip(loadingType) / (number_of_alternate_loading_conditions * 1.0), 3, MidpointRounding.AwayFromZero);
              }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.FullLoad);
              break;
            case LoadingTypeEnum.Ballast:
              name = this.CreateLCName("Ballast", conditionType);
              draught = this.GetMinimumDesignDraughtAP();
              if (draught < ZeroTol) { warnings.Add($"Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              if (conditionType == ConditionTypeEnum.Fatigue)
              {
                // For fatigue with useMPVFatData the ballast draught becomes 70 % of moulded
                // draught instead of the minimum design draught at AP, e.g. T = 12.0 gives 8.4.
                // The warning above tests the AP draught, before this replacement.
                if (this.useMPVFatData) { draught = 0.7 * this.GetMouldedDraught(); }
                partoftime = this.GetDefaultFatiguePartOfTimeDryCargoShip(loadingType);
              }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.Ballast);
              break;
            // Heavy ballast takes the heavy ballast draught at AP and leaves partoftime at 0, even
            // for fatigue.
            case LoadingTypeEnum.HeavyBallast:
              name = this.CreateLCName("Heavy ballast", conditionType);
              draught = this.GetHeavyBallastDraughtAP();
              if (draught < ZeroTol) { warnings.Add($"Heavy ballast draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.Ballast);
              break;
            // Full load keeps draught 0 and, like SteelCoil, leaves the curve null, so null is
            // what GetHullGirderLoadCurveTypeString receives for both.
            case LoadingTypeEnum.Full:
              name = this.CreateLCName("Full load", conditionType);
              draught = 0.0;
              break;
            case LoadingTypeEnum.SteelCoil:
              name = this.CreateLCName("Steel coils", conditionType);
              draught = this.GetMouldedDraught();
              if (draught < ZeroTol) { warnings.Add($"Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              break;
          }
          // Creation happens only after the name is final. A null return skips every later step,
          // so that type gets no warnings, no loads and no list entry.
          CLoadCondition lc = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), this._vesselID, (int)loadConditionType, name, this._csisDataVersion);
          if (lc != null)
          {
            lc.mLoadingType = (int)loadingType;
            // Aft and forward draughts are equal and mTr and mHeelAngle are 0, so each condition
            // starts with no trim or heel. Unlike the other methods, the dry cargo draughts are
            // stored without rounding.
            lc.mTAft = draught;
            lc.mTForward = draught;
            lc.mTr = 0.0;
            lc.mRollRadiusOfGyration = kr;
            lc.mGM = gm;
            lc.mDensityType = (int)densityType;
            lc.mApplication = (int)loadApplication;
            lc.mWaveBMCurve = this.GetHullGirderLoadCurveTypeString(waveBendingMomentCurve);
            lc.mHeelAngle = 0.0;
            // These fatigue-only fields are set only for Fatigue; for other condition types they
            // keep whatever CreateLoadCondition gave them.
            if (conditionType == ConditionTypeEnum.Fatigue)
            {
              lc.mfe = this.GetDefaultEnvironmentalFactor(loadingType);
              lc.mFatiguePartOfTime = partoftime;
              lc.mFractionMaxPermissibleSWBM = this.GetDefaultFractionMaxPermissibleSWBM(loadingType);
            }

            // Warnings are attached here because CreateWarning needs the condition object, which
            // did not exist yet when the draught checks ran.
            foreach (string warning in warnings) { this.CreateWarning(warning, lc); }

            List<CCompLoad> _Loads = new List<CCompLoad>();

            // Compartment loads are created only after all header fields are set, and the
            // condition is appended to the caller's list after that.
            CreateStandardCompartmentLoads(lc, conditionType, compartments, _Loads);

            loadingConditions.Add(lc);
          }
        }
      }
    }

    /// <summary>
    /// Tank ship variant of the same flow, using a single loading type list. Matching uses
    /// LoadingConditionMatch with false, and only Full and Ballast get a name and a draught.
    /// </summary>
    private void CreateStandardLoadingConditionsTank(ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CLoadCondition> loadingConditions)
    {
      List<LoadingTypeEnum> loadingTypes = new List<LoadingTypeEnum>();
      this.GetStandardConditionsTank(conditionType, loadingTypes);

      LoadConditionTypeEnum loadConditionType = GetCSISLoadingConditionType(conditionType);
      List<CLoadCondition> existingLoadConditions = new List<CLoadCondition>();
      this.GetLoadingConditions((int)loadConditionType, existingLoadConditions);

      for (int i = 0; i < loadingTypes.Count; i++)
      {
        LoadingTypeEnum loadingType = loadingTypes[i];
        bool exists = false;
        for (int j = 0; j < existingLoadConditions.Count && !exists; j++)
        {
          CLoadCondition lc = existingLoadConditions[j];
          exists = this.LoadingConditionMatch(lc, loadingType, false);
        }
        if (!exists)
        {
          string name = "";
          double draught = 0.0;
          double kr = this.GetDefaultKrTank(conditionType, loadingType);
          double gm = this.GetDefaultGMTank(conditionType, loadingType);
          double partoftime = 0.0;
          CMomentAndShearForceCurves waveBendingMomentCurve = null;
          List<string> warnings = new List<string>();

          switch (loadingType)
          {
            case LoadingTypeEnum.Full:
              name = this.CreateLCName("Full load", conditionType);
              // For FLS the full load draught is 0; for other types it is the moulded draught,
              // with a warning when that is below ZeroTol.
              if (conditionType == ConditionTypeEnum.FLS)
              {
                draught = 0.0;
              }
              else
              {
                draught = this.GetMouldedDraught();
                if (this.GetMouldedDraught() < ZeroTol) { warnings.Add($"Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              }
              if (conditionType == ConditionTypeEnum.Fatigue)
              {
                // Part of time is taken from the tank default only for fatigue; for other types it
                // stays 0 and is never stored.
                partoftime =this.GetDefaultFatiguePartOfTimeTank(loadingType);
              }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.FullLoad);
              break;
            case LoadingTypeEnum.Ballast:
              name = this.CreateLCName("Ballast", conditionType);
              // The fatigue ballast draught is a fraction of moulded draught. Tankers with the
              // liquefied gas subnotation use 0.63 for cylindrical or prismatic A and B tanks, 0.8
              // for spherical tanks and 0.775 otherwise; every other tank ship uses 0.7. With T =
              // 10.0 these give 6.3, 8.0, 7.75 and 7.0.
              if (conditionType == ConditionTypeEnum.Fatigue)
              {
                if (this.ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation)
                {
                  if (this.ShipHM.ApplicableRules.IsGasTanker_Cylindrical || this.ShipHM.ApplicableRules.IsGasTanker_PrismaticAandB)
                  {
                    draught = 0.63 * this.GetMouldedDraught();
                  }
                  else if (this.ShipHM.ApplicableRules.IsGasTanker_Spherical)
                  {
                    draught = 0.8 * this.GetMouldedDraught();
                  }
                  else // Prismatic type C
                  {
                    // Setting to 0.775 to get a GCTD of 0 in CSR context. (Based on MELVENIX rule, tank [3.2.1.1 item a)] and bulk [4.2.3.1 item a)] Sec.2)
                    draught = 0.775 * this.GetMouldedDraught();
                  }
                  partoftime = this.GetDefaultFatiguePartOfTimeTank(loadingType);
                }
                else
                {
                  draught = 0.7 * this.GetMouldedDraught();
                  partoftime = this.GetDefaultFatiguePartOfTimeTank(loadingType);
                }
              }
              else
              {
                // Non-fatigue ballast uses the minimum design draught at AP, and this value is the
                // one checked against ZeroTol.
                draught = this.GetMinimumDesignDraughtAP();
                if (draught < ZeroTol) { warnings.Add($"Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.Ballast);
              break;
          }
          CLoadCondition lc = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), this._vesselID, (int)loadConditionType, name, this._csisDataVersion);
          if (lc != null)
          {
            lc.mLoadingType = (int)loadingType;
            // Draughts are rounded to three decimals with midpoints away from zero, e.g. 0.63 ×
            // 11.111 = 6.99993 is stored as 7.0.
            lc.mTAft = Math.Round(draught, 3, MidpointRounding.AwayFromZero);
            lc.mTForward = Math.Round(draught, 3, MidpointRounding.AwayFromZero);
            lc.mTr = 0.0;
            lc.mRollRadiusOfGyration = kr;
            lc.mGM = gm;
            lc.mWaveBMCurve = this.GetHullGirderLoadCurveTypeString(waveBendingMomentCurve);
            lc.mHeelAngle = 0.0;
            if (conditionType == ConditionTypeEnum.Fatigue)
            {
              lc.mfe = this.GetDefaultEnvironmentalFactor(loadingType);
              lc.mFatiguePartOfTime = partoftime;
              lc.mFractionMaxPermissibleSWBM = this.GetDefaultFractionMaxPermissibleSWBM(loadingType);
            }

            foreach (string warning in warnings) { this.CreateWarning(warning, lc); }

            List<CCompLoad> _Loads = new List<CCompLoad>();

            CreateStandardCompartmentLoads(lc, conditionType, compartments, _Loads);

            loadingConditions.Add(lc);
          }
        }
      }
    }

    /// <summary>
    /// Container variant. Besides Full and Ballast it handles the FULL1, BALL1, FULL2 and BALL2
    /// types, and its kr and GM come from the container defaults.
    /// </summary>
    private void CreateStandardLoadingConditionsContainer(ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CLoadCondition> loadingConditions)
    {
      List<LoadingTypeEnum> loadingTypes = new List<LoadingTypeEnum>();
      this.GetStandardConditionsContainer(conditionType, loadingTypes);

      LoadConditionTypeEnum loadConditionType = GetCSISLoadingConditionType(conditionType);
      List<CLoadCondition> existingLoadConditions = new List<CLoadCondition>();
      this.GetLoadingConditions((int)loadConditionType, existingLoadConditions);

      for (int i = 0; i < loadingTypes.Count; i++)
      {
        LoadingTypeEnum loadingType = loadingTypes[i];
        bool exists = false;
        for (int j = 0; j < existingLoadConditions.Count && !exists; j++)
        {
          CLoadCondition lc = existingLoadConditions[j];
          exists = this.LoadingConditionMatch(lc, loadingType, false);
        }
        if (!exists)
        {
          string name = "";
          double draught = 0.0;
          double kr = this.GetDefaultKrContainer(conditionType, loadingType);
          double gm = this.GetDefaultGMContainer(conditionType, loadingType);
          double partoftime = 0.0;
          CMomentAndShearForceCurves waveBendingMomentCurve = null;
          List<string> warnings = new List<string>();

          switch (loadingType)
          {
            case LoadingTypeEnum.Full:
              name = this.CreateLCName("Full load", conditionType);
              if (conditionType == ConditionTypeEnum.FLS)
              {
                draught = 0d;
              }
              else
              {
                // The moulded draught is rounded before the zero test; rounding it again when
                // storing gives the same value.
                draught = Math.Round(this.GetMouldedDraught(), 3, MidpointRounding.AwayFromZero);
                if (draught < ZeroTol) { warnings.Add($"Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              }

              // Full and Ballast are given no wave bending moment curve, so
              // GetHullGirderLoadCurveTypeString receives null for them.
              waveBendingMomentCurve = null;
              break;
            case LoadingTypeEnum.Ballast:
              name = this.CreateLCName("Ballast", conditionType);
              draught = this.GetMinimumDesignDraughtAP();
              if (draught < ZeroTol) { warnings.Add($"Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              waveBendingMomentCurve = null;
              break;
            case LoadingTypeEnum.FULL1:
            case LoadingTypeEnum.BALL1:
            case LoadingTypeEnum.FULL2:
            case LoadingTypeEnum.BALL2:
              // These four types take their name text from LoadingType.ShortText and use the
              // design draught rather than the moulded draught. partoftime is set for any
              // condition type but is stored only when conditionType is Fatigue.
              name = this.CreateLCName(LoadingType.ShortText(loadingType), conditionType);
              draught = Math.Round(this.GetDesignDraught(), 3, MidpointRounding.AwayFromZero);
              if (draught < ZeroTol) { warnings.Add($"Design draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              waveBendingMomentCurve = this.GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.FullLoad);
              partoftime = this.GetDefaultFaiguePartOfTimeContainer(loadingType);
              break;
          }
          CLoadCondition lc = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), this._vesselID, (int)loadConditionType, name, this._csisDataVersion);
          if (lc != null)
          {
            lc.mLoadingType = (int)loadingType;
            lc.mTAft = Math.Round(draught, 3, MidpointRounding.AwayFromZero);
            lc.mTForward = Math.Round(draught, 3, MidpointRounding.AwayFromZero);
            lc.mTr = 0.0;
            lc.mRollRadiusOfGyration = kr;
            lc.mGM = gm;
            lc.mWaveBMCurve = this.GetHullGirderLoadCurveTypeString(waveBendingMomentCurve);
            lc.mHeelAngle = 0.0;
            if (conditionType == ConditionTypeEnum.Fatigue)
            {
              lc.mfe = this.GetDefaultEnvironmentalFactor(loadingType);
              lc.mFatiguePartOfTime = partoftime;
              lc.mFractionMaxPermissibleSWBM = this.GetDefaultFractionMaxPermissibleSWBM(loadingType);
            }
            foreach (string warning in warnings) { this.CreateWarning(warning, lc); }
            List<CCompLoad> _Loads = new List<CCompLoad>();

            CreateStandardCompartmentLoads(lc, conditionType, compartments, _Loads);

            loadingConditions.Add(lc);
          }
        }
      }
    }

    /// <summary>
    /// HSLC variant. Besides the name it stores only draughts and zero values: no wave curve,
    /// density, application or fatigue fields are written.
    /// </summary>
    private void CreateStandardLoadingConditionsHSLC(ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CLoadCondition> loadingConditions)
    {
      List<LoadingTypeEnum> loadingTypes = new List<LoadingTypeEnum>();
      this.GetStandardConditionsHSLC(conditionType, loadingTypes);

      // The load condition type is chosen here rather than through GetCSISLoadingConditionType:
      // CargoHoldLoads by default, or FatigueAndFirstYield for FLS. Stored conditions are read
      // from the same type, so matching and creation use one category.
      LoadConditionTypeEnum loadConditionType = LoadConditionTypeEnum.CargoHoldLoads;
      if (conditionType == ConditionTypeEnum.FLS)
      {
        loadConditionType = LoadConditionTypeEnum.FatigueAndFirstYield;
      }

      List<CLoadCondition> existingLoadConditions = new List<CLoadCondition>();
      this.GetLoadingConditions((int)loadConditionType, existingLoadConditions);

      for (int i = 0; i < loadingTypes.Count; i++)
      {
        LoadingTypeEnum loadingType = loadingTypes[i];
        bool exists = false;
        for (int j = 0; j < existingLoadConditions.Count && !exists; j++)
        {
          CLoadCondition lc = existingLoadConditions[j];
          exists = this.LoadingConditionMatch(lc, loadingType, false);
        }
        if (!exists)
        {
          string name = "";
          double draught = 0.0;
          List<string> warnings = new List<string>();

          switch (loadingType)
          {
            case LoadingTypeEnum.Full:
              name = this.CreateLCName("Full load", conditionType);
              if (conditionType == ConditionTypeEnum.FLS)
              {
                draught = 0.0;
              }
              else
              {
                draught = this.GetMouldedDraught();
                if (this.GetMouldedDraught() < ZeroTol) { warnings.Add($"Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              }
              break;
            case LoadingTypeEnum.Ballast:
              name = this.CreateLCName("Ballast", conditionType);
              draught = this.GetMinimumDesignDraughtAP();
              if (draught < ZeroTol) { warnings.Add($"Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions"); }
              break;
          }
          CLoadCondition lc = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), this._vesselID, (int)loadConditionType, name, this._csisDataVersion);
          if (lc != null)
          {
            lc.mLoadingType = (int)loadingType;
            // Both draughts are rounded to three decimals; a Full condition under FLS keeps 0.
            lc.mTAft = Math.Round(draught, 3, MidpointRounding.AwayFromZero);
            lc.mTForward = Math.Round(draught, 3, MidpointRounding.AwayFromZero);
            lc.mTr = 0.0;
            // Roll radius of gyration, GM and heel are stored as 0 for every HSLC condition.
            lc.mRollRadiusOfGyration = 0.0;
            lc.mGM = 0.0;
            lc.mHeelAngle = 0.0;
            foreach (string warning in warnings) { this.CreateWarning(warning, lc); }
            List<CCompLoad> _Loads = new List<CCompLoad>();
            // As in the other variants, the compartment loads come after the header fields and
            // warnings, and the condition is appended last.
            CreateStandardCompartmentLoads(lc, conditionType, compartments, _Loads);
            loadingConditions.Add(lc);
          }
        }
      }
    }
  }
}
