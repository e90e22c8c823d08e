/*
 * Copies the calculation model's engine, geometry, material and factor inputs into this result's
 * own numeric fields, converting each quantity to a fixed unit (meter, kilogram, degree, rpm, bar,
 * megapascal) so later formulas read plain numbers. Some values are derived on the way: half the
 * stroke, L4 from L3 and L2Left, the total crank angle from the engine type, and hardening depths
 * scaled for gas nitriding. Optional strengths and loads are copied only when their flags allow it
 * and the model value is not null; otherwise those fields are left unassigned here. Once every
 * field is set, it calls FillInputValidationList and then builds the per-bank firing-order and
 * firing-angle display strings.
 */
namespace GALDALOR.NMCP.CrankShaftFatigue.Model {
  public partial class CalculationResult {
    /// <summary>
    /// Fill reference data from calculation model to request to calculation method.  
    /// </summary>
    private void FillReferenceData() {
      // The four subsurface relevance flags are copied unchanged from the model.
      this.isCrankpinFilletSubsurfaceRelevant = this.Model.IsCrankpinFilletSubsurfaceRelevant;
      this.isJournalFilletSubsurfaceRelevant = this.Model.IsJournalFilletSubsurfaceRelevant;
      this.isCrankPinBearingSurfaceSubsurfaceRelevant = this.Model.IsCrankPinBearingSurfaceSubsurfaceRelevant;
      this.isJournalBearingSurfaceSubsurfaceRelevant = this.Model.IsJournalBearingSurfaceSubsurfaceRelevant;


      // Every length is converted to meters, so the formulas that combine these fields need no
      // further conversion.
      this.dWebWidth = this.Model.Geometry.WebWidth.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dWebThickness = this.Model.Geometry.WebThickness.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dCrankpinDiameter = this.Model.Geometry.CrankpinDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dCrankpinBoreDiameter = this.Model.Geometry.CrankpinBoreDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dJournalDiameter = this.Model.Geometry.JournalDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dJournalBoreDiameter = this.Model.Geometry.JournalBoreDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      // Despite its name, dStroke holds half the engine stroke. For example, a 400 mm stroke
      // becomes 0.4 m and is stored as 0.2 m, so any formula reading dStroke gets the half value.
      this.dStroke = this.Model.Engine.Stroke.ConvertTo(GALDALOR.Brix.Units.Length.Meter) / 2;
      this.dFiringAngleBetweenBanks = this.Model.Engine.FiringAngleBetweenBanks.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dL1Left = this.Model.Geometry.L1Left.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dL1Right = this.Model.Geometry.L1Right.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dL2Left = this.Model.Geometry.L2Left.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dL2Right = this.Model.Geometry.L2Right.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dL3 = this.Model.Geometry.L3.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      // L4 is derived, not read from the model, and depends on dL3 and dL2Left having been set
      // above. For example, L3 = 0.30 m and L2Left = 0.12 m give dL4 = 0.18 m.
      this.dL4 = this.dL3 - this.dL2Left;
      // The speed unit comes from the Common unit set rather than the Brix units used for the
      // other quantities.
      this.dEngineSpeed = this.Model.Engine.Speed.ConvertTo(GALDALOR.NMCP.Common.Unit.RotationalSpeed.rpm);
      this.dMassCrank1 = this.Model.Geometry.MassCrank1.ConvertTo(GALDALOR.Brix.Units.Mass.Kilogram);
      this.dMassCrank2 = this.Model.Geometry.MassCrank2.ConvertTo(GALDALOR.Brix.Units.Mass.Kilogram);
      this.dMassCounterWeight1 = this.Model.Geometry.MassCounterWeight1.ConvertTo(GALDALOR.Brix.Units.Mass.Kilogram);
      this.dMassCounterWeight2 = this.Model.Geometry.MassCounterWeight2.ConvertTo(GALDALOR.Brix.Units.Mass.Kilogram);
      this.dAngleCounterWeight1 = this.Model.Geometry.AngleCounterWeight1.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dAngleCounterWeight2 = this.Model.Geometry.AngleCounterWeight2.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dPSIH = this.Model.Geometry.PSIH.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dPhiH = this.Model.Geometry.PhiH.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dPsiHlower = this.Model.Geometry.PsiHlower.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dPhiG = this.Model.Geometry.PhiG.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dPSIG = this.Model.Geometry.PSIG.ConvertTo(GALDALOR.Brix.Units.Angle.Degree);
      this.dCrankpinOilholeDiameter = this.Model.Geometry.CrankpinOilholeDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dJournalOilholeDiameter = this.Model.Geometry.JournalOilholeDiameter.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dCrankpinFilletRadius = this.Model.Geometry.CrankpinFilletRadius.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dJournalFilletRadius = this.Model.Geometry.JournalFilletRadius.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dCrankpinRecess = this.Model.Geometry.CrankpinRecess.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dJournalRecess = this.Model.Geometry.JournalRecess.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dCrankpinOverlap = this.Model.Geometry.CrankpinOverlap.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dCrankpinEccentricity = this.Model.Geometry.CrankpinEccentricity.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      // Unlike the lengths, these strengths and the modulus take no unit named here: the
      // calculation context's GetDisplayUnitAmount2 decides the unit of the returned amount.
      this.dSigmaBCrankpin = this.CalculationContext.GetDisplayUnitAmount2(this.Model.Material.SigmaBCrankpin);
      this.dSigmaBJournal = this.CalculationContext.GetDisplayUnitAmount2(this.Model.Material.SigmaBJournal);
      this.dSigmaYCrankpin = this.CalculationContext.GetDisplayUnitAmount2(this.Model.Material.SigmaYCrankpin);
      this.dSigmaYJournal = this.CalculationContext.GetDisplayUnitAmount2(this.Model.Material.SigmaYJournal);
      this.dSigmaYWeb = this.CalculationContext.GetDisplayUnitAmount2(this.Model.Material.SigmaYWeb);
      this.dYoungsModulus = this.CalculationContext.GetDisplayUnitAmount2(this.Model.Material.YoungsModulus);
      // These values are copied without any unit conversion.
      this.dSafetyAgainstSlipping = this.Model.Geometry.SafetyAgainstSlipping;
      this.dFrictionCoefficient = this.Model.Geometry.FrictionCoefficient;
      this.dDiameterShrinkfit = this.Model.Geometry.DiameterShrinkfit.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dLengthShrinkfit = this.Model.Geometry.LengthShrinkfit.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dDiameterWeb = this.Model.Geometry.DiameterWeb.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dDistanceBetweenAdjacentBearings = this.Model.Geometry.DistanceBetweenAdjacentBearings.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      // The model's Oversize property feeds the upper oversize field, and OverSizeLower feeds the
      // lower one.
      this.dOversizeUpper = this.Model.Geometry.Oversize.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dOversizeLower = this.Model.Geometry.OverSizeLower.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.dWebRatio = this.Model.Geometry.WebRatio;
      this.dShaftRatio = this.Model.Geometry.ShaftRatio;
      // The material factors and hardness values are copied as plain numbers with no conversion.
      this.dK = this.Model.Material.K;
      this.dKb = this.Model.Material.Kb;
      this.dKt = this.Model.Material.Kt;
      this.dKh = this.Model.Material.Kh;
      this.dRoughnessFactorOilHole = this.Model.Material.FRa;
      this.dRoughnessFactorFillet = this.Model.Material.FRaFillet;
      this.dHVH = this.Model.Material.HVH;
      this.dHVG = this.Model.Material.HVG;
      // A four-stroke cycle spans 720 degrees of crank angle and a two-stroke cycle 360. Any other
      // engine type leaves totalCrankAngle with its earlier value.
      if (this.Model.Engine.Type == Utility.EngineType.FourStroke) {
        this.totalCrankAngle = 720;
      }
      else if (this.Model.Engine.Type == Utility.EngineType.TwoStroke) {
        this.totalCrankAngle = 360;
      }

      // CylindersPerBank also bounds both firing-order loops at the end of this method.
      this.dCylindersPerBank = this.Model.Engine.CylindersPerBank;
      // isInline is true only for the InLine configuration, so every other configuration counts as
      // not inline.
      this.isInline = this.Model.Engine.CylinderConfiguration == Utility.EngineCylinderConfiguration.InLine;
      this.isFourStroke = this.Model.Engine.Type == Utility.EngineType.FourStroke;
      this.isSemiBuilt = this.Model.Geometry.Type == Utility.CrankShaftType.SemiBuilt;
      // The surface SCF flag is read from IsSurfaceHardeningManualInput, a differently named model
      // property.
      this.IsManualInputSurfaceSCF = this.Model.IsSurfaceHardeningManualInput;
      this.IsManualInputSubsurfaceSCF = this.Model.IsManualInputSubsurfaceSCF;

      // The CIMAC and MELVENIX factor sets are copied side by side, so each method reads its own
      // coefficients. The MELVENIX set also carries the two G-variants.
      this.dAlfaB_CIMAC = this.Model.AlfaB_CIMAC;
      this.dAlfaT_CIMAC = this.Model.AlfaT_CIMAC;
      this.dBetaB_CIMAC = this.Model.BetaB_CIMAC;
      this.dBetaT_CIMAC = this.Model.BetaT_CIMAC;
      this.dBetaQ_CIMAC = this.Model.BetaQ_CIMAC;
      this.dGammaB_CIMAC = this.Model.GammaB_CIMAC;
      this.dGammaT_CIMAC = this.Model.GammaT_CIMAC;

      this.dAlfaB_MELVENIX = this.Model.AlfaB_MELVENIX;
      this.dAlfaT_MELVENIX = this.Model.AlfaT_MELVENIX;
      this.dBetaB_MELVENIX = this.Model.BetaB_MELVENIX;
      this.dBetaT_MELVENIX = this.Model.BetaT_MELVENIX;
      this.dBetaQ_MELVENIX = this.Model.BetaQ_MELVENIX;
      this.dGammaB_MELVENIX = this.Model.GammaB_MELVENIX;
      this.dGammaT_MELVENIX = this.Model.GammaT_MELVENIX;
      this.dGammaBG_MELVENIX = this.Model.GammaBG_MELVENIX;
      this.dGammaTG_MELVENIX = this.Model.GammaTG_MELVENIX;

      // The subsurface bending factors follow the same split, but the CIMAC subsurface set has no
      // GammaBG counterpart.
      this.dAlfaB_Subsurface_MELVENIX = this.Model.AlfaB_Subsurface_MELVENIX;
      this.dBetaB_Subsurface_MELVENIX = this.Model.BetaB_Subsurface_MELVENIX;
      this.dBetaQ_Subsurface_MELVENIX = this.Model.BetaQ_Subsurface_MELVENIX;
      this.dGammaB_Subsurface_MELVENIX = this.Model.GammaB_Subsurface_MELVENIX;
      this.dGammaBG_Subsurface_MELVENIX = this.Model.GammaBG_Subsurface_MELVENIX;

      this.dAlfaB_Subsurface_CIMAC = this.Model.AlfaB_Subsurface_CIMAC;
      this.dBetaB_Subsurface_CIMAC = this.Model.BetaB_Subsurface_CIMAC;
      this.dBetaQ_Subsurface_CIMAC = this.Model.BetaQ_Subsurface_CIMAC;
      this.dGammaB_Subsurface_CIMAC = this.Model.GammaB_Subsurface_CIMAC;

      this.dAlfaT_Subsurface_MELVENIX = this.Model.AlfaT_Subsurface_MELVENIX;
      this.dBetaT_Subsurface_MELVENIX = this.Model.BetaT_Subsurface_MELVENIX;
      this.dGammaT_Subsurface_MELVENIX = this.Model.GammaT_Subsurface_MELVENIX;
      this.dGammaTG_Subsurface_MELVENIX = this.Model.GammaTG_Subsurface_MELVENIX;

      this.dAlfaT_Subsurface_CIMAC = this.Model.AlfaT_Subsurface_CIMAC;
      this.dBetaT_Subsurface_CIMAC = this.Model.BetaT_Subsurface_CIMAC;
      this.dGammaT_Subsurface_CIMAC = this.Model.GammaT_Subsurface_CIMAC;

      // The two subsurface strength reductions are copied without conversion.
      this.dSubsurfaceStrengthReductionResidualStress = this.Model.Material.SubsurfaceStrengthReductionResidualStress;
      this.dSubsurfaceStrengthReductionHardnessDrop = this.Model.Material.SubsurfaceStrengthReductionHardnessDrop;

      this.IsLoadDataOptionalInput = this.Model.IsLoadDataOptionalInput;

      // DTauN is set only when the model has a value, and it is converted to newtons per square
      // millimeter. Otherwise DTauN keeps whatever it already held.
      if(this.Model.MaxTauN != null) {
        this.DTauN = this.Model.MaxTauN.ConvertTo(GALDALOR.NMCP.Common.Unit.VibratoryStress.NewtonPerMilimeterSquared);
      }

      // DMTmax is taken only when all three conditions hold: a value is present, the crankshaft is
      // semi-built, and load data is optional input. A full crankshaft never fills it here, even
      // when Mtmax is set.
      if(this.Model.Mtmax != null && this.Model.Geometry.Type == Utility.CrankShaftType.SemiBuilt && this.Model.IsLoadDataOptionalInput) {
        this.DMTmax = this.Model.Mtmax.ConvertTo(GALDALOR.Brix.Units.MomentOfForce.NewtonMeter);
      }

      this.IsFatigueStrengthManualInput = this.Model.Material.IsFatigueStrengthManualInput;

      // Each manual strength below is copied only when its model value is not null, so any missing
      // entry leaves the matching fields untouched.
      if(this.IsFatigueStrengthManualInput) {
        this.UseVonMisesCriterionIACS = this.Model.Material.UseVonMiseCriterionIACS;
        if(this.Model.Material.SigmaDwg != null) {
          // One converted value feeds both the MELVENIX and CIMAC fields, so the two methods get
          // the same journal fillet strength. The surface strengths here are converted to bar.
          this.dSigmaFG_MELVENIX = this.dSigmaDWG_CIMAC = this.Model.Material.SigmaDwg.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);
        }
        if(this.Model.Material.TauDwg != null) {
          this.dTauFG_MELVENIX = this.dTauDWG_CIMAC = this.Model.Material.TauDwg.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);
        }

        if(this.Model.Material.SigmaDwh != null) {
          this.dSigmaFH_MELVENIX = this.dSigmaDWH_CIMAC = this.Model.Material.SigmaDwh.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);
        }
        if(this.Model.Material.TauDwh != null) {
          this.dTauFH_MELVENIX = this.dTauDWH_CIMAC = this.Model.Material.TauDwh.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);
        }

        if(this.Model.Material.SigmaDwoh != null) {
          this.dSigmaFOH_MELVENIX = this.dSigmaDWOH_CIMAC = this.Model.Material.SigmaDwoh.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);
        }
        if(this.Model.Material.SigmaDwog != null) {
          // The journal oil hole strength has only a MELVENIX field to fill.
          this.dSigmaFOG_MELVENIX = this.Model.Material.SigmaDwog.ConvertTo(GALDALOR.Brix.Units.Pressure.Bar);
        }


        // The subsurface strengths are converted to megapascal, while the surface strengths above
        // are converted to bar. Code reading both sets must not mix them without converting.
        if(this.Model.Material.SubCrankpinFilletStrengthTested != null) {
          this.dSigmaDWH_Subsurface_CIMAC = this.dSigmaFH_Subsurface_MELVENIX = this.Model.Material.SubCrankpinFilletStrengthTested.ConvertTo(GALDALOR.Brix.Units.ForcePerUnitArea.Megapascal);
        }
        if(this.Model.Material.SubJournalFilletStrengthTested != null) {
          this.dSigmaDWG_Subsurface_CIMAC = this.dSigmaFG_Subsurface_MELVENIX = this.Model.Material.SubJournalFilletStrengthTested.ConvertTo(GALDALOR.Brix.Units.ForcePerUnitArea.Megapascal);
        }

        // The crankpin oil hole subsurface strength fills both a CIMAC field and a MELVENIX field.
        // The journal oil hole value below fills only the MELVENIX field.
        if(this.Model.Material.SubCrankpinOilholeStrengthTested != null) {
          this.dSigmaDWOH_Subsurface_CIMAC = this.dSigmaFOH_Subsurface_MELVENIX = this.Model.Material.SubCrankpinOilholeStrengthTested.ConvertTo(GALDALOR.Brix.Units.ForcePerUnitArea.Megapascal);
        }
        if(this.Model.Material.SubJournalOilholeStrengthTested != null) {
          this.dSigmaFOG_Subsurface_MELVENIX = this.Model.Material.SubJournalOilholeStrengthTested.ConvertTo(GALDALOR.Brix.Units.ForcePerUnitArea.Megapascal);
        }

        if(this.Model.Material.SubCrankpinFilletStrengthTorsionTested != null) {
          // Torsional subsurface strengths fill only the MELVENIX fields.
          this.dTauFH_Subsurface_MELVENIX = this.Model.Material.SubCrankpinFilletStrengthTorsionTested.ConvertTo(GALDALOR.Brix.Units.ForcePerUnitArea.Megapascal);
        }
        if(this.Model.Material.SubJournalFilletStrengthTorsionTested != null) {
          this.dTauFG_Subsurface_MELVENIX = this.Model.Material.SubJournalFilletStrengthTorsionTested.ConvertTo(GALDALOR.Brix.Units.ForcePerUnitArea.Megapascal);
        }
      }
      else {
        // Without manual fatigue strengths, the von Mises criterion is switched on, whatever the
        // model's setting.
        this.UseVonMisesCriterionIACS = true;
      }

      // The UI-side load values are copied as they are, unconverted, alongside the converted
      // DMTmax and DTauN.
      this._mtmaxUi = this.Model.MtmaxUi;
      this._tauNUi = this.Model.MaxTauNUi;

      // The hardening depths default to the model's Tb and Tt depths in meters. The gas nitriding
      // branch below replaces all four.
      this.tH = this.Model.Material.TbH.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.tG = this.Model.Material.TbG.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.toH = this.Model.Material.TtH.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      this.toG = this.Model.Material.TtG.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      // For gas nitriding, each depth is 1.2 times the corresponding TN depth. For example, a TNH
      // of 0.5 mm gives tH = 1.2 × 0.0005 m = 0.0006 m.
      if(this.Model.Material.SurfaceHardening == Utility.SurfaceHardening.NitridingGas) {
        this.tH = 1.2 * this.Model.Material.TNH.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
        this.tG = 1.2 * this.Model.Material.TNG.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
        this.toH = 1.2 * this.Model.Material.TNOH.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
        this.toG = 1.2 * this.Model.Material.TNOG.ConvertTo(GALDALOR.Brix.Units.Length.Meter);
      }

      // The validation list is filled only after every input field above has been assigned, and
      // before the firing-order text is built.
      this.FillInputValidationList();

      var bankA = new System.Text.StringBuilder();
      var bankB = new System.Text.StringBuilder();
      var AngleBankA = new System.Text.StringBuilder();
      var AngleBankB = new System.Text.StringBuilder();
      // Builds dash-separated firing orders for both banks. Both order lists must have at least
      // CylindersPerBank entries, or indexing fails. For example, three cylinders with order 1, 3,
      // 2 give "1-3-2".
      for(int i = 0; i < this.Model.Engine.CylindersPerBank; i++) {
        bankA.Append(this.Model.Engine.EngineFiringOrderBankA[i]);
        bankB.Append(this.Model.Engine.EngineFiringOrderBankB[i]);
        if(i != this.Model.Engine.CylindersPerBank - 1) {
          bankA.Append("-");
          bankB.Append("-");
          // A line break follows the dash after index 12, 24 and so on, so the first text line
          // holds 13 entries. Since the check sits inside the non-last branch, no break ever
          // trails the final entry.
          if(i > 0 && i % 12 == 0) {
            bankA.AppendLine();
            bankB.AppendLine();
          }
        }
        else {
          // The opening parenthesis of the angle strings is written on the last iteration of this
          // loop, so the angle loop appends its values after it. With zero cylinders, neither loop
          // runs and all four strings end up empty, with no parentheses.
          AngleBankA.Append("(");
          AngleBankB.Append("(");
        }
      }
      // Joins the firing angles the same way, using a break after index 7, 14 and so on, so the
      // first line holds 8 angles, and closes with a parenthesis. For example, angles 0, 240, 480
      // give "(0-240-480)".
      for(int i = 0; i < this.Model.Engine.CylindersPerBank; i++) {
        AngleBankA.Append(this.Model.Engine.EngineFiringOrderBankAAngle[i]);
        AngleBankB.Append(this.Model.Engine.EngineFiringOrderBankBAngle[i]);
        if(i != this.Model.Engine.CylindersPerBank - 1) {
          AngleBankA.Append("-");
          AngleBankB.Append("-");
          if(i > 0 && i % 7 == 0) {
            AngleBankA.AppendLine();
            AngleBankB.AppendLine();
          }
        }
        else {
          AngleBankA.Append(")");
          AngleBankB.Append(")");
        }
      }
      // The four strings are stored only after both loops finish, so each field holds the complete
      // text for its bank.
      this.engineFiringOrderBankA = bankA.ToString();
      this.engineFiringOrderBankB = bankB.ToString();
      this.engineFiringAngleBankA = AngleBankA.ToString();
      this.engineFiringAngleBankB = AngleBankB.ToString();
    }
  }
}
