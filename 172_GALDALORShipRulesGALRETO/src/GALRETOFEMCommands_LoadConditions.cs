/*
 * Builds load conditions for finite-element analysis under this rule set and exports them to the
 * XML model. Design, tanker and fatigue variants are created as new rows in the shared
 * compartment-and-loads data set, and bulkhead target positions and optional target strings are
 * filled in once the row exists. CreateXmlLoadCondition reads such a row back, logs its
 * parameters, and appends one load-condition element covering gravity, external sea pressure, hull
 * girder targets, compartment, hatch cover, deck and crane loads. Helper commands and the rule
 * client are created on first property access and cached in fields. Several branches depend on
 * which version of the external modelling program is installed, choosing between script-based and
 * point-based load output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.GALRETO
{
  public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
  {
    private const double _maxDoubleBottomSlope = 5.0;  // Max outboard/inboard deck slope before GeniE can't make the deck.


    private const double Gravity = 9.81;                // gravitational acceleration [m/s2]
    private const double _rho_seawater = 1.025;         // density of salt water [t/m3]
   
    /// <summary>
    /// Helper commands created on demand by the properties below. Each one receives this instance
    /// at creation, and a null field means it will be built again on the next read.
    /// </summary>
    private GALRETOFEMCommands_Compartments _compCmd;
    private GALRETOCommand_PrescriptiveLoads _prescrCmd;
    private GALRETOFEMCommands_BoundaryConditions _bcCmd;
    private RuleInprocClient _ruleClient;
    private CompAndLoadsDS.CLoadCondition _mCurrentLoadCondition = null;

    /// <summary>
    /// Sets only the log file name. The helpers stay null, so each one is created the first time
    /// its property is read.
    /// </summary>
    public GALRETOFEMCommands_LoadConditions(CsisShip csisShip) : base(csisShip)
    {
      _logFile = "LoadConditionLog.txt";
      _compCmd = null;
      _bcCmd = null;
      _ruleClient = null;
    }

    /// <summary>
    /// Initialize runs before the helper fields are set to null. Any helper created during
    /// initialisation is therefore dropped, and a fresh one is built on first use.
    /// </summary>
    public GALRETOFEMCommands_LoadConditions(FEMCommands_Parent command) : base(command.GetCSISShip())
    {
      _logFile = "LoadConditionLog.txt";
      Initialize(command);
      _compCmd = null;
      _bcCmd = null;
      _ruleClient = null;
    }

    protected override RuleInprocClient RuleClient
    {
      get
      {

        if(_ruleClient == null)
        {
          // Created once on first access and then cached. The cast assumes the provider returns a
          // OBBEBEXClient for the sea-load category and this rule edition; any other client type
          // throws InvalidCastException.
          IRuleCalculationsClient melvenixClient = (new RuleCalculationsClientProvider()).GetClient(RuleCategories.GALRETO, ShipHM.ApplicableRules.RuleEdition);
          _ruleClient = ((OBBEBEXClient)melvenixClient).PrescriptiveClient;
        }

        return _ruleClient;
      }
    }

    /// <summary>
    /// The getter creates a compartment command bound to this instance. The setter casts to the
    /// concrete type, so assigning any other FEMCommands_Compartments subtype throws
    /// InvalidCastException. Assigning null makes the next read create a new command.
    /// </summary>
    public override FEMCommands_Compartments CompCmd
    {
      get
      {
        if (_compCmd == null)
        {
          _compCmd = new GALRETOFEMCommands_Compartments(this);
        }
        return _compCmd;
      }

      set
      {
        _compCmd = (GALRETOFEMCommands_Compartments)value;
      }
    }

    /// <summary>
    /// Built once from the ship, the current compartment-and-loads data set and the vessel ID.
    /// CrossSectionComponent is copied only at creation, so later reassignments of that property
    /// here do not reach the cached command.
    /// </summary>
    public override PrescriptiveLoadsInterface PrescriptiveLoadCommand
    {
      get 
      {
        if (_prescrCmd == null)
        {
          CompAndLoadsDS compAndLoadsDS = _csisCompAndLoadsDS;
          string vesselId = GetVesselID();

          _prescrCmd = new GALRETOCommand_PrescriptiveLoads(GetCSISShip(), compAndLoadsDS, vesselId, 2);
          _prescrCmd.CrossSectionComponent = CrossSectionComponent;
        }
        
        return _prescrCmd; 
      }
    }

    /// <summary>
    /// The private setter lets callers replace the cached boundary-condition command, or set it to
    /// null to force a new one on the next read.
    /// </summary>
    private GALRETOFEMCommands_BoundaryConditions BcCmd
    {
      get
      {
        if (_bcCmd == null)
        {
          _bcCmd = new GALRETOFEMCommands_BoundaryConditions(this);
        }

        return _bcCmd;
      }

      set
      {
        _bcCmd = value;
      }
    }

    #region BLOCK:Load_conditions

    public void GetCommonData()
    {
    }

    /// <summary>
    /// Returns the cargo density as a value rounded to three decimals. Ore and iron-ore holds
    /// divide a cargo mass by VFull. Holds of the third listed content type take
    /// GetMaxBulkCargoDensity. Every other content gives 0. VH and MFull do not enter the result.
    /// </summary>
    public double GetBulkCargoDensity(int cargoHoldContent, bool fatigue, LoadingTypeEnum condition,
       double MH, double MHD, double VH, double MFull, double VFull, double specifiedCargoMass = 0)
    {
      // Used only as the bound that VFull must exceed before any division. A VFull at or below
      // 1e-6 gives a density of 1.0 instead of a near-infinite value.
      double densityMax = 0.000001;
      double density;

      if (cargoHoldContent == (int)HoldContributionEnum.BulkOreOrIronCargo || cargoHoldContent == (int)HoldContributionEnum.IronOreBalanced)
      {
        if (fatigue)
        {
          // This rule can probably be restated to one, but it is done in the same way as in GeniE because it is still expected that additional changes will be necessary.
          if (VFull > densityMax)
          {
            // The fatigue branch has no minimum density: MH = 8000 with VFull = 16000 gives 0.5.
            density = MH / VFull;
          }
          else
          {
            density = 1.0;
          }
        }
        else
        {
          if (VFull > densityMax)
          {
            //  Rule 5 Ch. 5 Sec. 10 C303 or C304 for operational conditions. Rule 5 Ch. 10 Sec. 3 C209 table 1 for design conditions.

            if (condition == LoadingTypeEnum.Homogenous)
            {
              // Homogeneous loading takes the larger of MHD and the specified cargo mass. For
              // example, MHD = 30000, specified mass 32000 and VFull = 20000 give 1.6.
              density = Math.Max(MHD, specifiedCargoMass) / VFull;
            }
            else
            {
              // Other loading types have a floor of 0.7. For example, MH = 10000, no specified
              // mass and VFull = 20000 give max(0.5, 0.7) = 0.7.
              density = Math.Max(Math.Max(MH, specifiedCargoMass) / VFull, 0.7);
            }
          }
          else
          {
            density = 1.0;
          }
        }
      }
      else if (cargoHoldContent == (int)HoldContributionEnum.LimnoOrOBBEBEXApp)
      {
        density = GetMaxBulkCargoDensity();
      }
      else
      {
        density = 0.0;
      }

      // Rounds half away from zero, so 1.23456 becomes 1.235.
      density = Math.Round(density, 3, MidpointRounding.AwayFromZero);

      return density;
    }

    /// <summary>
    /// Each call creates a new Guid, so two calls with the same name give two separate rows. Load
    /// case, draught, kr, GM, displacement, waterplane area and the hogging flag are read from the
    /// current hydrostatic state at call time, so that state must already describe the intended
    /// condition. The factory receives the negation of GetIsHoggingCondition.
    /// </summary>
    public CompAndLoadsDS.CLoadCondition CreateCSISDesignLoadCondition(string name, int midHoldNo,
      HSRLoadScenarioEnum loadScenario, double heelAngle, HSRMomentCorrectionEnum adjustVBM, HSRShearForceCorrectionEnum adjustVSF,
      HSRMomentCorrectionEnum adjustHBM, HSRMomentCorrectionEnum adjustTM,
      TargetCalculationPositionEnum targetCalcPosVBM, TargetCalculationPositionEnum targetCalcPosHBM, TargetTMPositionEnum targetCalcPosTM,
      double factorSWVBM, double factorSWVSF, double factorWVBM,
      TargetSFBulkheadEnum targetSFBhd, string posTargetVBM, string posTargetHBM, double posTargetTM,
      string stillWaterBendingMomentCurve, int dataVersion)
    {
      Guid id = Guid.NewGuid(); // Created unique ID for load condition
      CompAndLoadsDS.CLoadCondition csisLc = csisCompAndLoadsDSF.CreateHSRDesignLoadCondition(_csisCompAndLoadsDS, id, _vesselID,
        (int)LoadConditionTypeEnum.DNVRV5FEA, name, midHoldNo, (int)loadScenario, GetLoadCase(),
        GetDraught(), Getkr(), GetGM(), GetDisplacement(), GetWaterPlaneArea(),
        (int)adjustVBM, (int)targetCalcPosVBM, factorSWVBM,
        (int)adjustVSF, factorSWVSF, (int)adjustHBM, (int)targetCalcPosHBM, (int)adjustTM, (int)targetCalcPosTM,
         !GetIsHoggingCondition(), dataVersion);

      // Heel angle can be set spesifically in design load condition (if heel angle in Hydrostatics is not 0 then all load cond has the same heel angle as overwritten in here)
      csisLc.mHeelAngle = heelAngle;

      // The bulkhead lookup takes the created row as input, so it can only run after the factory
      // call. Its boolean result is not used here.
      double posTargetAftTransvBhd;
      double posTargetFwdTransvBhd;

      // Get the bulkhead positions
      GetTargetTransverseBulkheadPositionsForLoadCondition(csisLc, out posTargetAftTransvBhd, out posTargetFwdTransvBhd);

      // Save aft and forward transverse bulkheads for target vertical shear forces
      csisLc.mPosAftTargetBhd = posTargetAftTransvBhd;
      csisLc.mPosFwdTargetBhd = posTargetFwdTransvBhd;

      // Unlike the fatigue variant, design conditions carry a wave vertical bending moment factor.
      csisLc.mFactorWVBM = factorWVBM;

      // only add string if necessary
      if(targetCalcPosVBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
      {
        // Target position strings are built only for AtAllWFandBHDPositions. For any other choice,
        // mTargetVBMstr keeps whatever value the factory gave it.
        csisLc.mTargetVBMstr = CreatePositionsAndZeroTargetsString(posTargetVBM);
      }

      // only add string if necessary
      if (targetCalcPosHBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
      {
        csisLc.mTargetHBMstr = CreatePositionsAndZeroTargetsString(posTargetHBM);
      }

      // Stil water (precalculated GeniE curve with still water bending moment can be added)
      csisLc.mTargetSFBulkhead = (int)targetSFBhd;
      csisLc.mTargetAppPosTM = posTargetTM;
      // A null or empty curve leaves mStillWaterBMCurve as set by the factory, so no precalculated
      // still-water curve is attached.
      if (!string.IsNullOrEmpty(stillWaterBendingMomentCurve))
      {
        csisLc.mStillWaterBMCurve = stillWaterBendingMomentCurve;
      }
      return csisLc;
    }

    /// <summary>
    /// Delegates to the design variant with an empty still-water curve, so tanker rows never
    /// receive a precalculated curve. The additional design load type and the collision
    /// acceleration factor are then written onto the returned row.
    /// </summary>
    public CompAndLoadsDS.CLoadCondition CreateCSISDesignLoadConditionForTanker(string name, int midHoldNo,
      HSRLoadScenarioEnum loadScenario, HSRMomentCorrectionEnum adjustVBM, HSRShearForceCorrectionEnum adjustVSF,
      HSRMomentCorrectionEnum adjustHBM, HSRMomentCorrectionEnum adjustTM,
      TargetCalculationPositionEnum targetCalcPosVBM, TargetCalculationPositionEnum targetCalcPosHBM, TargetTMPositionEnum targetCalcPosTM,
      double factorSWVBM, double factorSWVSF, double factorWVBM,
      TargetSFBulkheadEnum targetSFBhd, string posTargetVBM, string posTargetHBM, double posTargetTM,
      AdditionalDesignLoadTypeEnum designLoadType, double collisionLongitudinalAccelerationFactor,
      double heelAngle, int dataVersion)
    {
      // Create aMELVENIX-GL Design load condition
      CompAndLoadsDS.CLoadCondition csisLc = CreateCSISDesignLoadCondition(name, midHoldNo, loadScenario, heelAngle, adjustVBM, adjustVSF, adjustHBM, adjustTM,
        targetCalcPosVBM, targetCalcPosHBM, targetCalcPosTM, factorSWVBM, factorSWVSF, factorWVBM,
        targetSFBhd, posTargetVBM, posTargetHBM, posTargetTM, "", dataVersion);


      // Extra input for tankers

      double posTargetAftTransvBhd;
      // The bulkhead positions are looked up again on the finished row and written over the values
      // the design variant already stored.
      double posTargetFwdTransvBhd;

      // Get the bulkhead positions
      GetTargetTransverseBulkheadPositionsForLoadCondition(csisLc, out posTargetAftTransvBhd, out posTargetFwdTransvBhd);

      // Save aft and forward transverse bulkheads for target vertical shear forces
      csisLc.mPosAftTargetBhd = posTargetAftTransvBhd;
      csisLc.mPosFwdTargetBhd = posTargetFwdTransvBhd;

      // Select if collision bulkhead or rule minimum section modulus design load
      csisLc.mAdditionalLoadType = (int)designLoadType;

      // Collision or docking factor
      csisLc.mCollisionLongitudinalAccelerationFactor = collisionLongitudinalAccelerationFactor;

      return csisLc;
    }

    /// <summary>
    /// Fixes the scenario to Fatigue and uses the fatigue condition type. It passes no heel angle,
    /// wave factor or still-water curve, and stores the loading type on the row instead.
    /// </summary>
    public CompAndLoadsDS.CLoadCondition CreateCSISFatigueLoadCondition(string name, int midHoldNo,
      LoadingTypeEnum condition, HSRMomentCorrectionEnum adjustVBM, HSRShearForceCorrectionEnum adjustVSF,
       HSRMomentCorrectionEnum adjustHBM, HSRMomentCorrectionEnum adjustTM,
      TargetCalculationPositionEnum targetCalcPosVBM,
      TargetCalculationPositionEnum targetCalcPosHBM, TargetTMPositionEnum targetCalcPosTM,
      double factorSWVBM, double factorSWVSF,
      TargetSFBulkheadEnum targetSFBhd, string posTargetVBM, string posTargetHBM, double posTargetTM, int dataVersion)
    {
      // The scenario is fixed here and not taken from a parameter, so every row made by this
      // method is a fatigue row.
      int loadScenario = (int)HSRLoadScenarioEnum.Fatigue;
      Guid id = Guid.NewGuid(); // Created unique ID for load condition

      CompAndLoadsDS.CLoadCondition csisLc =
        csisCompAndLoadsDSF.CreateHSRDesignLoadCondition(_csisCompAndLoadsDS, id, _vesselID,
        (int)LoadConditionTypeEnum.DNVRV5FEAFatigue, name, midHoldNo, loadScenario, GetLoadCase(),
        GetDraught(), Getkr(), GetGM(), GetDisplacement(), GetWaterPlaneArea(),
        (int)adjustVBM, (int)targetCalcPosVBM, factorSWVBM,
        (int)adjustVSF, factorSWVSF, (int)adjustHBM, (int)targetCalcPosHBM, (int)adjustTM, (int)targetCalcPosTM,
        !GetIsHoggingCondition(), dataVersion);

      // Stored so that the loading type can be read back later; the XML export logs it for fatigue
      // scenarios.
      csisLc.mLoadingType = (int)condition;

      // Positions must be calculated in fatigue calculations
      double posTargetAftTransvBhd;
      // As in the design variant, bulkhead positions need the row, so they are looked up after
      // creation and written onto it.
      double posTargetFwdTransvBhd;

      // Get the bulkhead positions
      GetTargetTransverseBulkheadPositionsForLoadCondition(csisLc, out posTargetAftTransvBhd, out posTargetFwdTransvBhd);

      // Save aft and forward transverse bulkheads for target vertical shear forces
      csisLc.mPosAftTargetBhd = posTargetAftTransvBhd;
      csisLc.mPosFwdTargetBhd = posTargetFwdTransvBhd;

      // only add string if necessary
      if (targetCalcPosVBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
      {
        csisLc.mTargetVBMstr = CreatePositionsAndZeroTargetsString(posTargetVBM);
      }

      // only add string if necessary
      if (targetCalcPosHBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
      {
        csisLc.mTargetHBMstr = CreatePositionsAndZeroTargetsString(posTargetHBM);
      }
      
      // The shear-force bulkhead selection and the torsional moment position are always stored,
      // whatever the calculation position choices were.
      csisLc.mTargetSFBulkhead = (int)targetSFBhd;
      csisLc.mTargetAppPosTM = posTargetTM;

      return csisLc;
    }

    /// <summary>
    /// A null row returns before anything is logged or written. Otherwise every parameter is read
    /// back from the row, the bulkhead targets and loading data are set, and the condition is
    /// logged and checked. The XML element is appended only when the XML root has at least one
    /// system, so without one only the log and the checks take effect. xmlLoadCondName is used both
    /// as the log header and, after sanitising, as the XML name.
    /// </summary>
    private void CreateXmlLoadCondition(CompAndLoadsDS.CLoadCondition csisLc, string xmlLoadCondName)
    {
      if (csisLc == null)
        return;

      // This wrapper around the row and the ship model supplies the heel angle for gravity and
      // serves as the pressure input for both sea-pressure routes.
      var loadCondition = new DNVRV5LoadingCondition(csisLc, ShipHM);

      string name = xmlLoadCondName;
      string loadCondID = GetCSISLoadConditionID(csisLc);

      HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisLc);
      HSRLoadCaseEnum loadCase = (HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(csisLc);
      LoadingTypeEnum condition = GetCSISLoadConditionCondition(csisLc);
      HSRMomentCorrectionEnum adjustVBM = GetCSISLoadConditionBendingMomentAdjustment(csisLc);

      HSRShearForceCorrectionEnum adjustVSF = GetCSISLoadConditionShearForceAdjustment(csisLc);
      HSRMomentCorrectionEnum adjustHBM = GetCSISLoadConditionHBendingMomentAdjustment(csisLc);
      HSRMomentCorrectionEnum adjustTM = GetCSISLoadConditionTorsionalMomentAdjustment(csisLc);
      TargetCalculationPositionEnum targetCalcPosVBM = GetCSISLoadConditionTargetCalculationPositionVBM(csisLc);
      TargetCalculationPositionEnum targetCalcPosHBM = GetCSISLoadConditionTargetCalculationPositionHBM(csisLc);
      TargetTMPositionEnum targetCalcPosTM = GetCSISLoadConditionCalculationPositionTargetTM(csisLc);

      double factorSWVBM = GetCSISLoadConditionFactorSWVBM(csisLc);
      double factorSWVSF = GetCSISLoadConditionFactorSWVSF(csisLc);
      string posTargetVbm = GetCSISLoadConditionTargetVBMstr(csisLc);
      double targetAftPos = GetCSISLoadConditionTargetVSFAftPos(csisLc);
      double targetAftNeg = GetCSISLoadConditionTargetVSFAftNeg(csisLc);

      double targetFwdPos = GetCSISLoadConditionTargetVSFFwdPos(csisLc);
      double targetFwdNeg = GetCSISLoadConditionTargetVSFFwdNeg(csisLc);
      string posTargetHbm = GetCSISLoadConditionTargetHBMstr(csisLc);
      string posTargetTm = GetCSISLoadConditionTargetTMstr(csisLc);
      int loadCondMidHold = GetCSISLoadConditionMidHoldNo(csisLc);

      double posTargetAftTransvBhd;
      double posTargetFwdTransvBhd;
      // The boolean result is passed to both target logging and XML target output, together with
      // the two bulkhead positions.
      bool configBhdTargetSF1 = GetTargetTransverseBulkheadPositionsForLoadCondition(csisLc, out posTargetAftTransvBhd, out posTargetFwdTransvBhd);
      // Runs before any logging, so the checks and values logged below use the loading data of
      // this row.
      SetLoadingConditionData(csisLc);

      //This is to make sure it is only output when a loadcondition is created, i.e. not in the checking related to fatigue damage or ultimate strength.
      LogFileNewLine(4);
      LogFileHeader1("Load condition: " + name, 1);
      // Uses local time via DateTime.Now.ToString with the current culture format.
      DateTime LCcreated = System.DateTime.Now;
      LogFileText("Created", LCcreated.ToString(), "", 2);
      LogFileHeader2("Load condition parameters", 1);
      if (loadScenario == HSRLoadScenarioEnum.Fatigue)
        LogFileText("Condition", LoadingType.ShortText(condition));
      LogFileText("Load scenario", HSRLoadScenario.ShortText(loadScenario));
      LogFileText("Load case", HSRLoadCase.ShortText(loadCase));
      LogFileDouble("Draught", GetDraught(), "m");
      // kr and GM are logged only for dynamic conditions.
      if (GetCSISLoadConditionIsDynamic(csisLc))
      {
        LogFileDouble("Roll radius of gyration, kr", Getkr(), "m");
        LogFileDouble("Metacentric height, GM", GetGM(), "m");
      }

      // Log HBM/VSF targets and bulkhead targets
      ValidateAndLogHglaTargets(factorSWVBM, factorSWVSF, configBhdTargetSF1, csisLc, posTargetFwdTransvBhd, posTargetAftTransvBhd,
        adjustVBM, adjustVSF, adjustHBM, adjustTM, targetAftPos, targetAftNeg, targetFwdPos, targetFwdNeg,
        targetCalcPosVBM, targetCalcPosHBM, targetCalcPosTM, posTargetVbm, posTargetHbm, posTargetTm); ;

      CheckFreeboardData(csisLc, true);

      CheckIfUserDefinedDynamicPressureAreNotGivenIfRelevant(csisLc);

      // Check GeniE version
      string geniEInstalledVersion;
      bool IsFileOlder;

      // The result decides, per bulk compartment load, whether a bulk load script or a dry cargo
      // load is written. The check is repeated with the same arguments before the deck loads are
      // written.
      bool isCorrectMinimumVersionInstalled = FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.5", out geniEInstalledVersion, out IsFileOlder);

      // Each level is checked for null before it is used. If any level is missing or empty, no XML
      // is produced for this condition.
      if (_GRAPIRoot != null)
        if (_GRAPIRoot.System2 != null)
          if (_GRAPIRoot.System2.Count > 0)
          {
            GRAPI.SystemType GSIsystem = _GRAPIRoot.System2.First;

            //To avoid error in xml import
            if (GSIsystem.LoadConditions.Count < 1)
              GSIsystem.LoadConditions.Append();

            // Always uses the first load-conditions container. The new element is held in the
            // _xmlCurrentLC field and replaces the one from any earlier call.
            GRAPI.LoadConditionsType GSILoadConds = GSIsystem.LoadConditions.At(0);
            _xmlCurrentLC = GSILoadConds.LoadCondition.Append();

            string standardText = null;

            // A probability level other than 1 gives the design description, and exactly 1 gives
            // the fatigue description.
            if (GetProbLevel() != 1)
              standardText = "MELVENIX-RV5 Design load condition ";
            else
              standardText = "MELVENIX-RV5 Fatigue load condition ";

            string description = standardText;

            _xmlCurrentLC.LoadConditionID.Value = loadCondID;
            // The same sanitising is applied before the hull girder adjuster call, so both use the
            // same name.
            _xmlCurrentLC.LoadConditionName.Value = GetValidGenieName(name);
            _xmlCurrentLC.Description.Value = description;
            _xmlCurrentLC.Draught.Value = lengthRULEtoXML(GetDraught());

            // Only Harbour_S and Flooding_S are mapped explicitly. Every other scenario, Fatigue
            // included, is written as Seagoing.
            switch (loadScenario)
            {
              case HSRLoadScenarioEnum.Harbour_S:
                _xmlCurrentLC.DesignCondition.Value = "Harbour";
                break;
              case HSRLoadScenarioEnum.Flooding_S:
                _xmlCurrentLC.DesignCondition.Value = "Flooded";
                break;
              default:
                _xmlCurrentLC.DesignCondition.Value = "Seagoing";
                break;
            }

            // Gravity is appended with the heel angle taken from the wrapped condition.
            AppendGravityLoad(loadCondition.HeelAngle);

            // External sea pressure
            GRAPI.ExternalSeaPressureLoadType excSeaPressure = null;
            string geniEInstalledVersion2;
            bool IsFileOlder2;

            // Pass 1 handles side and bottom, and pass 2 handles deck. excSeaPressure is shared
            // across both passes, so the two pressure sets are placed under one external sea
            // pressure element, created only when first needed.
            for (int currentDeckOrSide = 1; currentDeckOrSide <= 2; currentDeckOrSide++)
            {
              bool isDeck = (currentDeckOrSide == 2) ? true : false;

              //Get outer shell pressures or deck pressures as java script.

              bool  isJavaScriptCreated = GetExternalSeaPressureAsJavaScript(isDeck, loadScenario, loadCase, loadCondition, ref excSeaPressure);


              // Use older pressure definition
              if (!isJavaScriptCreated)
              {
                List<double> x;
                List<double> y;
                List<double> z;
                List<double> p;

                // Fallback when no script was produced. x, y and z are grid axes, and p is flat
                // with z varying fastest. With 2 x, 3 y and 4 z values, p[13] is x index 1, y
                // index 0, z index 1 (13 = 1·12 + 0·4 + 1).
                GetExternalSeaPressureMatrixWithLoads(currentDeckOrSide, loadScenario, loadCase, loadCondition, 0, 0, out x, out y, out z, out p);

                // Create line loads 
                if (currentDeckOrSide == 2)
                {
                  // Hatch cover line loads
                  CreateXmlHatchCoverLineLoads(loadCondMidHold, x, y, z, p);
                }

                // An all-zero pressure grid adds no element, so an empty pressure block is never
                // written. The hatch cover line loads above are still created from the deck grid.
                if (p.Sum(value => Math.Abs(value)) > 0.0)
                {
                  if (excSeaPressure == null)
                  {
                    excSeaPressure = _xmlCurrentLC.ExternalSeaPressureLoad.Append();
                  }

                  GRAPI.GridPressurePointBasisType gridPressurePointBasis;

                  if (currentDeckOrSide == 1)  // 1 is side/bottom. 2 is deck.
                    gridPressurePointBasis = excSeaPressure.SideBottomPressure.Append();
                  else
                    gridPressurePointBasis = excSeaPressure.DeckPressure.Append();

                  // All grid axes are written, but the loop below adds points only for pressures
                  // greater than zero. Zero and negative values are left out.
                  AppendXmlGridPositions(gridPressurePointBasis, x, y, z);
                  int counter = -1;
                  foreach (double xGlobal in x)
                  {
                    foreach (double yGlobal in y)
                    {
                      foreach (double zGlobal in z)
                      {
                        // The counter starts at -1, so the first innermost step reads p[0]. This
                        // indexing requires p to hold at least x·y·z values.
                        counter = counter + 1;

                        double pressure = p[counter];

                        if (pressure > 0.0)
                        {
                          GRAPI.PressurePointType pressurePoint = gridPressurePointBasis.PressurePoint.Append();
                          pressurePoint.X.Value = xGLOBALtoXML(xGlobal);
                          pressurePoint.Y.Value = yGLOBALtoXML(yGlobal);
                          pressurePoint.Z.Value = zGLOBALtoXML(zGlobal);
                          pressurePoint.p.Value = pressureRULEtoXML(pressure);
                        }
                      }
                    }
                  }
                }
              }
            }

            //Create HGLA targets
            bool hglaIsInWindow = FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.12.0", out geniEInstalledVersion2, out IsFileOlder2);

            // The 8.12.0 check picks the output route. Older versions get the classic targets,
            // which include the still-water factors. Newer versions get the adjuster with the
            // sanitised name.
            if (!hglaIsInWindow)
            {
              AddLoadConditionHglaTargetsToXML_Classic(factorSWVBM, factorSWVSF, configBhdTargetSF1, csisLc, posTargetFwdTransvBhd, posTargetAftTransvBhd,
              adjustVBM, adjustVSF, adjustHBM, adjustTM, targetAftPos, targetAftNeg, targetFwdPos, targetFwdNeg, targetCalcPosVBM,
              targetCalcPosHBM, targetCalcPosTM, posTargetVbm, posTargetHbm, posTargetTm);
            }
            else
            {
              string validName = GetValidGenieName(name);
              // The casts keep the integer value, so the generic position enum must share its
              // numbering with the VBM- and HBM-specific enums.
              AddLoadConditionHglaTargetsToXML_hglaAdjuster(validName, configBhdTargetSF1, csisLc, posTargetFwdTransvBhd, posTargetAftTransvBhd,
                adjustVBM, adjustVSF, adjustHBM, adjustTM, targetAftPos, targetAftNeg, targetFwdPos, targetFwdNeg, (TargetCalculationPositionEnumVBM)targetCalcPosVBM,
                (TargetCalculationPositionEnumHBM)targetCalcPosHBM, targetCalcPosTM, posTargetVbm, posTargetHbm, posTargetTm);
            }

            // Compartment loads
            CompAndLoadsDS.CCompLoad[] csisCompLoads = csisLc.GetCCompLoadRows();
            // A null or empty list skips all compartment loads. Every non-null load advances the
            // progress bar, including equipment loads that write nothing.
            if (csisCompLoads != null)
            {
              if (csisCompLoads.Length > 0)
              {
                // Loop through all compartment load lines
                foreach (CompAndLoadsDS.CCompLoad csisCompLoad in csisCompLoads)
                {
                  if (csisCompLoad != null)
                  {
                    IncrementProgressBar();

                    // Bulk, ore and heavy bulk loads use the script route or the dry cargo route,
                    // depending on the 8.5 check. Containers have their own writer, equipment
                    // writes nothing, and every remaining type is written as a liquid load.
                    switch ((CompLoadTypeEnum)GetCSISCompartmentLoadType(csisCompLoad))
                    {
                      case CompLoadTypeEnum.Bulk:
                      case CompLoadTypeEnum.Ore:
                      case CompLoadTypeEnum.HeavyBulk:
                        if (isCorrectMinimumVersionInstalled)
                          CreateXmlBulkLoadScript(csisCompLoad, csisLc, loadCase);
                        else
                          CreateXMLDryCargoLoad(csisCompLoad);
                        break;
                      case CompLoadTypeEnum.ContainerLoad:
                        CreateXmlContainerLoad(csisCompLoad, csisLc);
                        break;
                      case CompLoadTypeEnum.Equipment:
                        // Equipment/machinery space compartment load - no information required - external sea pressure and internal pressures are combined and already accounted for.
                        break;
                      default:
                        CreateXMLLiquidLoad(csisCompLoad, csisLc);
                        break;
                    }
                  }
                }
              }
            }

            // Hatch cover loads
            CreateXmlHatchCoverLoads(csisLc);
            
            // Hatch cover reaction forces
            CreateXmlHatchCoverReactionForces(csisLc);

            // Deck load script is used if GeniE version 8.5 or above is installed
            isCorrectMinimumVersionInstalled = FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.5", out geniEInstalledVersion, out IsFileOlder);

            // From 8.5 onward, deck loads are written as a script over wet surfaces or polygon
            // areas. Older versions get pressures on plates plus a note in the log.
            if (isCorrectMinimumVersionInstalled)
            {


              // Use seapressurescript from CommonFEMCommands in the first versions of rule 5 and IACS
              CommonSeaPressureScript seaPressureScript;
              // The choice of sea pressure script depends only on the rule flag IsMelvenix_IACS.
              if (ShipHM.ApplicableRules.IsMelvenix_IACS)
                seaPressureScript = new MELVENIX_IACSFEMCommands_SeaPressureScript();
              else
                // Use seapressurescript from GALRETO folder in the second version of Rule 5
                seaPressureScript = new GALRETOFEMCommands_SeaPressureScript();

                // Only the preceding assignment belongs to the else, so this line runs in both
                // cases and wraps whichever sea pressure script was chosen.
                GALRETOFEMCommands_UdlAndBlockLoadScript udlAndBlockLoadScript = new GALRETOFEMCommands_UdlAndBlockLoadScript(this, seaPressureScript);

              LogFileNewLine(2);
              LogFileText("Info: Deck loads exported as Java script function on wet surfaces or polygon area", 0);
              CreateXmlDeckLoadsAsJavaScript(csisLc, loadScenario, loadCase, udlAndBlockLoadScript);
            }
            else
            {
              LogFileNewLine(2);
              LogFileText("Info: Deck loads exported as pressure on plates");
              // Deck Loads calculated on plates
              CreateXmlDeckLoads(csisLc); // deck pressures
              // IsFileOlder selects which of the two messages is written. Only the second message
              // includes the installed version string.
              if (IsFileOlder)
                LogFileText("Please be aware that newest version of GeniE must be selected in Application Version Manager in order to get the newest java script for deck loads");
              else
                LogFileText("Please be aware that there are newer version of GeniE that support java script for deck loads. Current version on this Pc: " + geniEInstalledVersion );
            }

            // Crane loads
            CreateXmlCraneLoads(csisLc); // pressures on deck plates
          }
    }

    #endregion BLOCK:Load_conditions

  }
}
