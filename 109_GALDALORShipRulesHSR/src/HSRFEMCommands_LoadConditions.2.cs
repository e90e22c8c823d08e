/*
 * Builds HSR finite-element load conditions and supplies per-hold bulk cargo densities. Helper
 * command objects and the rule client start as null and are created on first property access, then
 * cached in their fields. GetCommonData fills the shared constants in _HSRCommon. The two Create
 * methods add a row to _csisCompAndLoadsDS through csisCompAndLoadsDSF, using the ship state
 * returned by the inherited getters at call time. They then fill in the target position strings
 * and the two target bulkhead positions.
 */
using System;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.HSR
{
   public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
   {
      private const double _maxDoubleBottomSlope        = 5;

      /// <summary>
      /// Shared constant holder; its g, pi and seawater density are set only when GetCommonData is
      /// called.
      /// </summary>
      private HSRCommonType _HSRCommon;
      private HSRDesignLoadsType _HSRDesignLoads;
      /// <summary>
      /// Helper command fields stay null until their property getter first runs, and then keep that
      /// instance.
      /// </summary>
      private HSRFEMCommands_Compartments _compCmd;
      private HSRCommand_PrescriptiveLoads _prescrCmd;
      private HSRFEMCommands_BoundaryConditions _bcCmd;
      private HSRFEMCommands_CorrosionAdditions _corrAddCmd;
      private FEMCommands_HullGeometry _hgCmd;
      private RuleInprocClient _ruleClient;

      /// <summary>
      /// The helpers are left null here so that each one is built lazily, passing this object, when
      /// first used.
      /// </summary>
      public HSRFEMCommands_LoadConditions(CsisShip csisShip):base(csisShip)
      {
         _HSRCommon = new HSRCommonType();
         _HSRDesignLoads = new HSRDesignLoadsType();
         _logFile = "LoadConditionLog.txt";
         _compCmd = null;
         _bcCmd = null;
         _corrAddCmd = null;
         _ruleClient = null;
      }

      /// <summary>
      /// Initialize(command) runs before the helper fields are nulled, so any helper it stores in
      /// those fields is discarded and rebuilt on first access.
      /// </summary>
      public HSRFEMCommands_LoadConditions(GALDALOR.ShipRules.Common.FEMCommands_Parent command):base(command.GetCSISShip())
      {
         _HSRCommon = new HSRCommonType();
         _HSRDesignLoads = new HSRDesignLoadsType();
         _logFile = "LoadConditionLog.txt";
         Initialize(command);    
         _compCmd = null;
         _bcCmd = null;
         _corrAddCmd = null;
         _ruleClient = null;
      }

      #region properties

      /// <summary>
      /// Asks the provider for a client of the CSR_H category and the ship's rule edition, then
      /// keeps only its PrescriptiveClient; the cast throws InvalidCastException if the provider
      /// returns a client that is not a CSRHClient.
      /// </summary>
      protected override RuleInprocClient RuleClient
      {
         get
         {
            if (_ruleClient == null)
            {
               RuleCalculationsClientProvider rccp = new RuleCalculationsClientProvider();
               IRuleCalculationsClient ruleCalculationsClient = rccp.GetClient(RuleCategories.CSR_H, ShipHM.ApplicableRules.RuleEdition);
               _ruleClient = ((CSRHClient)ruleCalculationsClient).PrescriptiveClient;
            }
            return _ruleClient;
         }
      }

      /// <summary>
      /// The getter builds an HSRFEMCommands_Compartments bound to this object the first time it is
      /// read.
      /// </summary>
      public override FEMCommands_Compartments CompCmd
      {
         get
         {
            if (_compCmd == null)
            {
               _compCmd = new HSRFEMCommands_Compartments(this);
            }
            return _compCmd;
         }
         // The setter casts, so assigning a different FEMCommands_Compartments subtype throws;
         // assigning null makes the next get build a fresh instance.
         set
         {
            _compCmd = (HSRFEMCommands_Compartments)value;
         }
      }

      /// <summary>
      /// Built once from the current dataset and vessel ID; CrossSectionComponent is assigned only
      /// at that first creation, so later reads return the same cached command.
      /// </summary>
      public override PrescriptiveLoadsInterface PrescriptiveLoadCommand
      {
         get
         {
            if (_prescrCmd == null)
            {
               CompAndLoadsDS compAndLoadsDS = _csisCompAndLoadsDS;
               string vesselID = GetVesselID();
              _prescrCmd = new HSRCommand_PrescriptiveLoads(GetCSISShip(), compAndLoadsDS, vesselID, 2);
              _prescrCmd.CrossSectionComponent = CrossSectionComponent;
            }
            return _prescrCmd;
         }
      }

      /// <summary>
      /// Same lazy pattern as CompCmd, but the setter stores any value without a cast; null forces
      /// a rebuild on next read.
      /// </summary>
      private HSRFEMCommands_BoundaryConditions bcCmd
      {
         get
         {
            if (_bcCmd == null)
            {
               _bcCmd = new HSRFEMCommands_BoundaryConditions(this);
            }
            return _bcCmd;
         }
         set
         {
            _bcCmd = value;
         }
      }

      private HSRFEMCommands_CorrosionAdditions corrAddCmd
      {
         get
         {
            if (_corrAddCmd == null)
            {
               _corrAddCmd = new HSRFEMCommands_CorrosionAdditions(this);
            }
            return _corrAddCmd;
         }
         set
         {
            _corrAddCmd = value;
         }
      }

      /// <summary>
      /// The hull geometry helper is created with GetDataDirectory() as read at first access.
      /// </summary>
      private FEMCommands_HullGeometry hgCmd
      {
         get
         {
            if (_hgCmd == null)
            {
               _hgCmd = new FEMCommands_HullGeometry(this, GetDataDirectory());
            }
            return _hgCmd;
         }
         set
         {
            _hgCmd = value;
         }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Must run before any code reads _HSRCommon's g, pi or rho_seawater; until then they keep
      /// their type defaults.
      /// </summary>
      public void GetCommonData()
      {
         _HSRCommon.g = 9.81;
         _HSRCommon.pi = Math.PI;
         _HSRCommon.rho_seawater = 1.025;
      }

      /// <summary>
      /// Content codes -7 and 5 derive density from the masses and volumes, code 7 takes
      /// GetMaxBulkCargoDensity(), and any other code yields 0. The result is rounded to three
      /// decimals, away from zero.
      /// </summary>
      public double GetBulkCargoDensity(int cargoHoldContent, bool fatigue, LoadingTypeEnum condition, double MH, double MHD, double VH, double MFull, double VFull)
      {
         double bulkCargoDensity = 0;
         // Volumes at or below this threshold are treated as empty, which avoids dividing by zero
         // or a tiny number; those cases fall back to density 1.
         double applicatedZero = 0.000001;

         if (cargoHoldContent == -7 || cargoHoldContent == 5)
         {
            if (fatigue)
            {
               // Fatigue uses the hold mass alone, e.g. MH 9000 over VFull 7000 gives 1.2857,
               // stored as 1.286.
               if (VFull > applicatedZero)
               {
                  bulkCargoDensity = MH / VFull;
               }
               else
               {
                  bulkCargoDensity = 1;
               }
            }
            else
            {
               if (VFull > applicatedZero)
               {
                  // Non-homogeneous strength cases add a tenth of MH to MHD, e.g. MHD 5000, MH
                  // 2000 and VFull 6000 give 5200/6000 = 0.8667, returned as 0.867.
                  if (condition != LoadingTypeEnum.Homogenous)
                  {
                     bulkCargoDensity = (MHD + 0.1 * MH) / VFull;
                  }
                  else
                  {
                     // The homogeneous condition takes the full-hold mass over the full-hold volume
                     // but never less than 1, e.g. MFull 6000, VFull 8000 gives 0.75, raised to 1.
                     bulkCargoDensity = System.Math.Max((MFull / VFull), 1);
                  }
               }
               else
               {
                  bulkCargoDensity = 1;
               }
            }
         }
         else if (cargoHoldContent == 7)
         {
            bulkCargoDensity = GetMaxBulkCargoDensity();
         }
         else
         {
            bulkCargoDensity = 0;
         }
         // AwayFromZero settles exact midpoints upward for positive densities instead of to the
         // even digit.
         bulkCargoDensity = Math.Round(bulkCargoDensity, 3, MidpointRounding.AwayFromZero);
         return bulkCargoDensity;
      }

      /// <summary>
      /// Creates a new HSRFEA row under a fresh Guid. Draught, kr, GM, displacement, waterplane
      /// area and load case are read from the getters at this moment, so they must already describe
      /// the intended condition. The last boolean sent is the negation of GetIsHoggingCondition().
      /// </summary>
      public CompAndLoadsDS.CLoadCondition CreateCSISDesignLoadCondition(
         string name, 
         int midHoldNo, 
         int loadScenario, 
         HSRMomentCorrectionEnum adjustVBM,
         HSRShearForceCorrectionEnum adjustVSF,
         HSRMomentCorrectionEnum adjustHBM,
         HSRMomentCorrectionEnum adjustTM,
         TargetCalculationPositionEnum targetCalcPosVBM,
         TargetCalculationPositionEnum targetCalcPosHBM,
         TargetTMPositionEnum targetCalcPosTM,
         double factorSWVBM, 
         double factorSWVSF,
         TargetSFBulkheadEnum targetSFBhd,
         string posTargetVBM, 
         string posTargetHBM, 
         double posTargetTM, 
         AftBulkheadForAdjustmentOfSFEnum aftBulkheadForAdjustmentOfSFEnum, 
         int dataVersion)
      {
         Guid loadConditionID = Guid.NewGuid();
         CompAndLoadsDS.CLoadCondition localLoadCondition = csisCompAndLoadsDSF.CreateHSRDesignLoadCondition(
                                                            _csisCompAndLoadsDS,
                                                            loadConditionID,
                                                            _vesselID,
                                                            (int)LoadConditionTypeEnum.HSRFEA,
                                                            name,
                                                            midHoldNo,
                                                            loadScenario,
                                                            GetLoadCase(),
                                                            GetDraught(),
                                                            Getkr(),
                                                            GetGM(),
                                                            GetDisplacement(),
                                                            GetWaterPlaneArea(),
                                                            (int)adjustVBM,
                                                            (int)(targetCalcPosVBM),
                                                            factorSWVBM,
                                                            (int)adjustVSF,
                                                            factorSWVSF,
                                                            (int)adjustHBM,
                                                            (int)(targetCalcPosHBM),
                                                            (int)adjustTM,
                                                            (int)targetCalcPosTM,
                                                            !GetIsHoggingCondition(),
                                                            dataVersion);

         // Only the "all web frame and bulkhead positions" choice rewrites the VBM and HBM target
         // strings via CreatePositionsAndZeroTargetsString; other choices leave whatever the
         // factory stored.
         if (targetCalcPosVBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
         {
            localLoadCondition.mTargetVBMstr = CreatePositionsAndZeroTargetsString(posTargetVBM);
         }
         if (targetCalcPosHBM == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
         {
            localLoadCondition.mTargetHBMstr = CreatePositionsAndZeroTargetsString(posTargetHBM);
         }

         // The SF bulkhead choice, TM position and aft-bulkhead option are stored before the
         // bulkhead lookup below, so that call receives the fully populated row.
         localLoadCondition.mTargetSFBulkhead = (int)targetSFBhd;
         localLoadCondition.mTargetAppPosTM = posTargetTM;
         localLoadCondition.mAftBhdForAdjustmentOfSF = (int)aftBulkheadForAdjustmentOfSFEnum;
         double firstTargetPosition, secondTargetPosition;
         // The two outputs are written back as the aft and forward target bulkhead positions, in
         // that order.
         GetTargetTransverseBulkheadPositionsForLoadCondition(localLoadCondition, out firstTargetPosition, out secondTargetPosition);
         localLoadCondition.mPosAftTargetBhd = firstTargetPosition;
         localLoadCondition.mPosFwdTargetBhd = secondTargetPosition;

         return localLoadCondition;
      }

      /// <summary>
      /// Mirrors CreateCSISDesignLoadCondition, with three differences: the row type is
      /// HSRFEAFatigue, the scenario is fixed, and the loading type is recorded.
      /// </summary>
      public CompAndLoadsDS.CLoadCondition CreateCSISFatigueLoadCondition(
         string name, 
         int midHoldNo, 
         LoadingTypeEnum condition,
         HSRMomentCorrectionEnum adjustVBM, 
         HSRShearForceCorrectionEnum adjustVSF, 
         HSRMomentCorrectionEnum adjustHBM, 
         HSRMomentCorrectionEnum adjustTM, 
         TargetCalculationPositionEnum targetCalcPosVBM, 
         TargetCalculationPositionEnum targetCalcPosHBM, 
         TargetTMPositionEnum targetCalcPosTM, 
         double factorSWVBM, 
         double factorSWVSF,
         TargetSFBulkheadEnum targetSFBhd,
         string posTargetVBM, 
         string posTargetHBM, 
         double posTargetTM, 
         AftBulkheadForAdjustmentOfSFEnum aftBulkheadForAdjustmentOfSFEnum,
         int dataVersion)
      {
         // Fatigue rows always use scenario 7; callers cannot choose one, unlike the design
         // method.
         int loadScenario = 7;
         Guid loadConditionID = Guid.NewGuid();
         CompAndLoadsDS.CLoadCondition localLoadCondition = csisCompAndLoadsDSF.CreateHSRDesignLoadCondition(
                                                                                 _csisCompAndLoadsDS,
                                                                                 loadConditionID,
                                                                                 _vesselID,
                                                                                 (int)LoadConditionTypeEnum.HSRFEAFatigue,
                                                                                 name,
                                                                                 midHoldNo,
                                                                                 loadScenario,
                                                                                 GetLoadCase(),
                                                                                 GetDraught(),
                                                                                 Getkr(),
                                                                                 GetGM(),
                                                                                 GetDisplacement(),
                                                                                 GetWaterPlaneArea(),
                                                                                 (int)adjustVBM,
                                                                                 (int)(targetCalcPosVBM),
                                                                                 factorSWVBM,
                                                                                 (int)adjustVSF,
                                                                                 factorSWVSF,
                                                                                 (int)adjustHBM,
                                                                                 (int)(targetCalcPosHBM),
                                                                                 (int)adjustTM,
                                                                                 (int)targetCalcPosTM,
                                                                                 !GetIsHoggingCondition(),
                                                                                 dataVersion);
         // Stores the loading type as its integer value; the design method leaves this field as
         // the factory set it.
         localLoadCondition.mLoadingType = ((int)condition);

         // As in the design method, target strings are rebuilt only for the all-positions choice.
         if (targetCalcPosVBM == (TargetCalculationPositionEnum.AtAllWFandBHDPositions))
         {
            localLoadCondition.mTargetVBMstr = CreatePositionsAndZeroTargetsString(posTargetVBM);
         }
         if (targetCalcPosHBM == (TargetCalculationPositionEnum.AtAllWFandBHDPositions))
         {
            localLoadCondition.mTargetHBMstr = CreatePositionsAndZeroTargetsString(posTargetHBM);
         }

         localLoadCondition.mTargetSFBulkhead = (int)targetSFBhd;
         localLoadCondition.mTargetAppPosTM = posTargetTM;
         localLoadCondition.mAftBhdForAdjustmentOfSF = (int)aftBulkheadForAdjustmentOfSFEnum;
         double firstTargetPosition, secondTargetPosition;
         // Runs after the SF target fields are written, and fills the aft and forward target
         // bulkhead positions from its two outputs.
         GetTargetTransverseBulkheadPositionsForLoadCondition(localLoadCondition, out firstTargetPosition, out secondTargetPosition);
         localLoadCondition.mPosAftTargetBhd = firstTargetPosition;
         localLoadCondition.mPosFwdTargetBhd = secondTargetPosition;

         return localLoadCondition;
      }

      #endregion      
   }
}
