/*
 * Runs the crankshaft fatigue calculation and writes its report into a WPF FlowDocument.
 * BeginCalculation clears WarningsList and adds input warnings. It then calls the Utility routines
 * in a fixed order: rotating-mass forces, nominal torsional stress, bending and torsional
 * stresses, equivalent alternating stress, fatigue strength, acceptability criteria, shrink fit
 * and CIMAC allowable stresses. Each routine writes its results into fields through ref
 * parameters, and later routines read those fields, so the order of calls cannot change.
 * BuildReport should run after BeginCalculation: it clears the document, appends sections in a
 * fixed order from those fields, and uses WarningsList, which both methods add to.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using System;
 using System.IO;
 using System.Linq;
 using System.Windows;
using System.Windows.Controls;
 using System.Windows.Documents;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
  public partial class CalculationResult
  {
    #region Methods
    //-------------------------------------------------------------------
    private void BeginCalculation(double[] tangentialForce, double[] radialForce, bool isManualInput,
        int manualInputTorsionalStressMultiplier)
    {
      //-- Reset Warning list
      WarningsList.Clear();

      //=== Add report here that 3 point bending method is applied, and mean bending moment in journal MBONGM is neglected
      if (Model.CurrentMethodName == "Load")
      {
        // The string comparison is exact and case-sensitive, so this informative note appears only
        // when the current method name is exactly "Load".
        var bendingMoment = new ParameterList();
        bendingMoment.ParameterName = "Bending moment calculation";
        bendingMoment.Notation = "The 3-point bending method is applied, so the mean bending moment in the journal MBONGM is neglected. MBONG is calculated as 0.5 * MBON";
        bendingMoment.Status = "Informative";
        WarningsList.Add(bendingMoment);

        //== No MELVENIX Rule, Additional check here added
        if (IsLoadDataOptionalInput && _tauNUi > DTauN)
        {
          // This is checked only for optional load input. DTauN already holds the user τN, set from
          // MaxTauN by FillReferenceData; the torsional stress call below keeps it in that mode.
          var checkInput = new ParameterList();
          // The user value is formatted with one decimal using the current culture, so 123.456
          // shows as 123.5; the warning is only recorded and the calculation carries on.
          checkInput.ParameterName = "Check input";
          checkInput.Notation = $"The user specified τN should be larger than {_tauNUi.ToString("F1")} [N/mm^2]";
          checkInput.Status = "Out of range";
          WarningsList.Add(checkInput);
        }
      }
      // Checks that only apply to semi-built crankshafts; the friction coefficient and Mtmax read
      // here are the same fields that the shrink fit routine uses later.
      if (isSemiBuilt)
      {
        if (dFrictionCoefficient > 0.2 || dFrictionCoefficient <= 0)
        {
          if (dFrictionCoefficient > 0.2)
          {
            // For example a coefficient of 0.25 adds this entry with status "-"; the value is
            // still passed unchanged to the shrink fit calculation further down.
            var paramList = new ParameterList();
            paramList.ParameterName = "Shrink fit calculation";
            paramList.Notation = "Coefficient of static friction is greater than 0.2 and should be documented by experiments";
            paramList.Status = "-";
            WarningsList.Add(paramList);
          }
        }
        //== No MELVENIX Rule, Additional check here added
        if (IsLoadDataOptionalInput && _mtmaxUi > DMTmax)
        {
          // Like the τN check above, this compares the user value with DMTmax and only records an
          // "Out of range" entry; DMTmax itself is not changed here.
          var checkInput = new ParameterList();
          checkInput.ParameterName = "Check input";
          checkInput.Notation = $"The user specified Mtmax should be larger than {_mtmaxUi.ToString("F1")} [Nm]";
          checkInput.Status = "Out of range";
          WarningsList.Add(checkInput);
        }
      }
      //=== Calculate Bending Moment Raio (MBRF,MBO,MBRFN,MBRFNM, MBON,MBONG,MBONGM,MBONM,QBRN) ===
      //== and Shearing Force Ratio (QRF and QRFN) 
      Utility.CN41_3_Jan2009_CalculateRotatingMassForces(radialForce, tangentialForce,
        totalCrankAngle, dPsiHlower,
        dEngineSpeed, dStroke, dWebWidth, dWebThickness,
        dCrankpinDiameter, dCrankpinBoreDiameter,
        dJournalDiameter, dJournalBoreDiameter,
        dMBOGmax, dMBOGmin,
        dL1Left, dMassCrank1, dMassCrank2, dMassCounterWeight1, dMassCounterWeight2,
        dAngleCounterWeight1, dAngleCounterWeight2,
        dL3, dL4,
        dL2Left, dFiringAngleBetweenBanks,
        isInline, isFourStroke, isSemiBuilt, isManualInput,
        ref dMBRFmax, ref dMBRFmin,
        ref dQRFmax, ref dQRFmin,
        ref dMBOmax, ref dMBOmin, ref dRmax, ref dRmin,
        ref dMBRFN, ref dMBRFNM,
        ref dMBON, ref dMBONM,
        ref dMBONG, ref dMBONGM,
        ref dQRFN, ref dQRFNM,
        ref dKe, ref dWeqw, ref dWe, ref dF,
        ref dSigmaBFN, ref dSigmaQFN, ref dSigmaBFNM, ref dSigmaQFNM,
        ref dSigmaBON, ref dSigmaBONM, ref dSigmaBONG, ref dSigmaBONGM,
        ref WarningsList);

      // The subsurface block must follow the rotating-mass call, because that call fills
      // dSigmaBFN, dSigmaBON and related fields, which are interpolated here. The equivalent
      // thickness is the square root of the squared web thickness plus the squared crankpin
      // overlap, and the result is halved. For example, thickness 30 and overlap 40 give sqrt(900
      // + 1600) = 50, then 25.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        //== The subsurface Stresses are determined for the critical point between fillet and web (GammaC = 45deg)
        //== sqrt( WebThickness^2 + (CrDiam - JDiam) / 2))^2)  is hypotenuse length of a right triangle 
        //== for which the 90deg angle is determined by the fillet radius WebThickess (vertical line) and the half of the Crankpin Overlap (horizontal line). 
        var dEquivalentWebThicknessForSubsurfaceStrength = Math.Sqrt(dWebThickness * dWebThickness + dCrankpinOverlap * dCrankpinOverlap) / 2.0;

        //== Used Formula OBBEBEX-RU-MAOM-0134 ch.2 sec.4 item 2. [Equation 1]---
        dSigmaBFN_Subsurface = Utility.LinearInterpolate(dSigmaBFN, dEquivalentWebThicknessForSubsurfaceStrength, this.tH);
        // The "2" variants use depth tG where the first pair uses tH. They are not read again
        // until the second bending stress call, which receives them as its trailing arguments.
        dSigmaBFN2_Subsurface = Utility.LinearInterpolate(dSigmaBFN, dEquivalentWebThicknessForSubsurfaceStrength, this.tG);
        dSigmaBFNM_Subsurface = Utility.LinearInterpolate(dSigmaBFNM, dEquivalentWebThicknessForSubsurfaceStrength, this.tH);
        dSigmaBFNM2_Subsurface = Utility.LinearInterpolate(dSigmaBFNM, dEquivalentWebThicknessForSubsurfaceStrength, this.tG);
        // Pin bending stresses are interpolated over the crankpin radius (half the diameter) with
        // toH, and journal stresses over the journal radius with toG, not over the equivalent web
        // thickness.
        dSigmaBON_Subsurface = Utility.LinearInterpolate(dSigmaBON, (dCrankpinDiameter / 2.0), this.toH);
        dSigmaBONM_Subsurface = Utility.LinearInterpolate(dSigmaBONM, (dCrankpinDiameter / 2.0), this.toH);
        dSigmaBONG_Subsurface = Utility.LinearInterpolate(dSigmaBONG, (dJournalDiameter / 2.0), this.toG);
        dSigmaBONGM_Subsurface = Utility.LinearInterpolate(dSigmaBONGM, (dJournalDiameter / 2.0), this.toG);
      }
      //=== Calulate Nominal Torsional Stress (MTN)-AmpMax,Mean, AmpMin,MeanMin) ===
      //=== with No dimension:tauN at crankpin(H)/Journal(G) at maximum stress area.

      Utility.CN41_3_Jan2009_CalculateNominalTorsionalStress(dCrankpinDiameter, dCrankpinBoreDiameter,
        dJournalDiameter,
        dJournalBoreDiameter, DMTmax, dMTmin, isManualInput,
        dTaumax, manualInputTorsionalStressMultiplier,
        ref DMTN, ref DMTNM, ref DTauN, ref DTauNG, ref DTauNHM, ref DTauNGM, ref DWpH, ref DWpG,
        ref WarningsList, IsLoadDataOptionalInput);

      // Reads DTauN, DTauNHM, DTauNG and DTauNGM, which the nominal torsional stress call just
      // above has written. Moving this block above that call would interpolate stale values.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        //== Used Formula OBBEBEX-RU-MAOM-0134 ch.2 sec.4 item 3. [Equation 2]---
        DTauN_Subsurface = Utility.LinearInterpolate(DTauN, (dCrankpinDiameter / 2.0), this.tH);
        DTauNHM_Subsurface = Utility.LinearInterpolate(DTauNHM, (dCrankpinDiameter / 2.0), this.tH);
        // The "2" torsional values use toH/toG depths instead of tH/tG. They are consumed only as
        // the four trailing arguments of the second torsional stress call.
        DTauN2_Subsurface = Utility.LinearInterpolate(DTauN, (dCrankpinDiameter / 2.0), this.toH);
        DTauNHM2_Subsurface = Utility.LinearInterpolate(DTauNHM, (dCrankpinDiameter / 2.0), this.toH);
        DTauNG_Subsurface = Utility.LinearInterpolate(DTauNG, (dJournalDiameter / 2.0), this.tG);
        DTauNGM_Subsurface = Utility.LinearInterpolate(DTauNGM, (dJournalDiameter / 2.0), this.tG);
        DTauNG2_Subsurface = Utility.LinearInterpolate(DTauNG, (dJournalDiameter / 2.0), this.toG);
        DTauNGM2_Subsurface = Utility.LinearInterpolate(DTauNGM, (dJournalDiameter / 2.0), this.toG);
      }
      //=== Calclate Nominal Bending Stress(Angular Dependent) ===
      //=== with No dimension: sigmaBH, sigmaBG (at the greater stress range)
      //=== sigmaQH, sigmaQG at the greater stress range

      Utility.CN41_3_Jan2009_CalculateBendingStress(isSemiBuilt, dAlfaB_MELVENIX, dBetaB_MELVENIX, dBetaQ_MELVENIX, dGammaB_MELVENIX, dGammaBG_MELVENIX,
        dAlfaB_CIMAC, dBetaB_CIMAC, dBetaQ_CIMAC, dGammaB_CIMAC, dSigmaBFN, dSigmaQFN, dSigmaBFNM, dSigmaQFNM, dSigmaBON, dSigmaBONM, dSigmaBONG, dSigmaBONGM,
        ref dSigmaBH_MELVENIX, ref dSigmaBG_MELVENIX, ref dSigmaBH_CIMAC, ref dSigmaBG_CIMAC, ref dSigmaBHM_MELVENIX, ref dSigmaBGM_MELVENIX, ref dSigmaBO_CIMAC, ref dSigmaBO_MELVENIX,
        ref dSigmaBOM_MELVENIX, ref dSigmaBOG_MELVENIX, ref dSigmaBOGM_MELVENIX, 0.0, 0.0, false);

      // A second pass of the same bending routine with subsurface factors and interpolated bending
      // stresses. The shear stresses dSigmaQFN and dSigmaQFNM go in unchanged. The first call
      // passes 0.0, 0.0, false at the end, while this one passes the tG-based values and true.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        //== Used Formula OBBEBEX-RU-MAOM-0134 ch.2 sec.4 item 3. [Equation 3]---

        Utility.CN41_3_Jan2009_CalculateBendingStress(isSemiBuilt, dAlfaB_Subsurface_MELVENIX, dBetaB_Subsurface_MELVENIX, dBetaQ_Subsurface_MELVENIX, dGammaB_Subsurface_MELVENIX, dGammaBG_Subsurface_MELVENIX,
        dAlfaB_Subsurface_CIMAC, dBetaB_Subsurface_CIMAC, dBetaQ_Subsurface_CIMAC, dGammaB_Subsurface_CIMAC, dSigmaBFN_Subsurface, dSigmaQFN, dSigmaBFNM_Subsurface, dSigmaQFNM, dSigmaBON_Subsurface, dSigmaBONM_Subsurface, dSigmaBONG_Subsurface, dSigmaBONGM_Subsurface,
        ref dSigmaBH_Subsurface_MELVENIX, ref dSigmaBG_Subsurface_MELVENIX, ref dSigmaBH_Subsurface_CIMAC, ref dSigmaBG_Subsurface_CIMAC, ref dSigmaBHM_Subsurface_MELVENIX, ref dSigmaBGM_Subsurface_MELVENIX, ref dSigmaBO_Subsurface_CIMAC, ref dSigmaBO_Subsurface_MELVENIX,
        ref dSigmaBOM_Subsurface_MELVENIX, ref dSigmaBOG_Subsurface_MELVENIX, ref dSigmaBOGM_Subsurface_MELVENIX,
        dSigmaBFN2_Subsurface, dSigmaBFNM2_Subsurface, true);
      }
      //== Calculate Torsional Stress (TauH, TauG and SigmaTO)(AmpMax,Mean, AmpMin,MeanMin) ===  
      Utility.CN41_3_Jan2009_CalculateTorsionalStress(isSemiBuilt, dAlfaT_MELVENIX, dBetaT_MELVENIX, dGammaT_MELVENIX,
        dGammaTG_MELVENIX, dGammaBG_MELVENIX, dAlfaT_CIMAC, dBetaT_CIMAC, dGammaT_CIMAC,
        DTauN, DTauNHM, DTauNG, DTauNGM,
        ref dTauH_MELVENIX, ref dTauG_MELVENIX, ref dTauHM_MELVENIX, ref dTauGM_MELVENIX,
        ref dSigmaTO_MELVENIX, ref dSigmaTOM_MELVENIX, ref dSigmaTOG_MELVENIX, ref dSigmaTOGM_MELVENIX,
        ref dTauH_CIMAC, ref dTauG_CIMAC, ref dSigmaTO_CIMAC, 0.0, 0.0, 0.0, 0.0, false);

      // The same torsional routine runs again with subsurface factors and the interpolated nominal
      // stresses. Its outputs go to the _Subsurface fields, so the surface results from the call
      // above stay intact.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        //== Used Formula OBBEBEX-RU-MAOM-0134 ch.2 sec.4 item 3. [Equation 4]---
        Utility.CN41_3_Jan2009_CalculateTorsionalStress(isSemiBuilt, dAlfaT_Subsurface_MELVENIX, dBetaT_Subsurface_MELVENIX,
        dGammaT_Subsurface_MELVENIX, dGammaTG_Subsurface_MELVENIX, dGammaBG_Subsurface_MELVENIX,
        dAlfaT_Subsurface_CIMAC, dBetaT_Subsurface_CIMAC, dGammaT_Subsurface_CIMAC,
        DTauN_Subsurface, DTauNHM_Subsurface, DTauNG_Subsurface, DTauNGM_Subsurface,
        ref dTauH_Subsurface_MELVENIX, ref dTauG_Subsurface_MELVENIX, ref dTauHM_Subsurface_MELVENIX, ref dTauGM_Subsurface_MELVENIX,
        ref dSigmaTO_Subsurface_MELVENIX, ref dSigmaTOM_Subsurface_MELVENIX, ref dSigmaTOG_Subsurface_MELVENIX, ref dSigmaTOGM_Subsurface_MELVENIX,
        ref dTauH_Subsurface_CIMAC, ref dTauG_Subsurface_CIMAC, ref dSigmaTO_Subsurface_CIMAC,
        DTauN2_Subsurface, DTauNHM2_Subsurface, DTauNG2_Subsurface, DTauNGM2_Subsurface, true);
      }
      //=== CN32.5 Calculate Equivalent Alternating Stress(Sigma_VH,Sigma_VG,Sigma_VOH) ===  
      Utility.CN41_3_Jan2009_CalculateEquivalentAlternatingStress(isFourStroke, isSemiBuilt, dSigmaBH_CIMAC, dTauH_CIMAC,
      dSigmaBG_CIMAC, dTauG_CIMAC, dSigmaBO_CIMAC, dSigmaTO_CIMAC,
      ref dSigmaVH_CIMAC, ref dSigmaVG_CIMAC, ref dSigmaVOH_CIMAC);
      // The equivalent alternating stress is computed only for the CIMAC values. Its subsurface
      // version reads the outputs of both subsurface passes above, so it must follow them.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        // The inputs are the subsurface CIMAC bending and torsional stresses, and the outputs go
        // to separate _Subsurface fields read by the second acceptability call.
        Utility.CN41_3_Jan2009_CalculateEquivalentAlternatingStress(isFourStroke, isSemiBuilt, dSigmaBH_Subsurface_CIMAC, dTauH_Subsurface_CIMAC,
        dSigmaBG_Subsurface_CIMAC, dTauG_Subsurface_CIMAC, dSigmaBO_Subsurface_CIMAC, dSigmaTO_Subsurface_CIMAC,
        ref dSigmaVH_Subsurface_CIMAC, ref dSigmaVG_Subsurface_CIMAC, ref dSigmaVOH_Subsurface_CIMAC);
      }
      //======= Calculate Fatigue/Yield Strength =========
      //===  Normal(sigmaY,SigmaB)-Hpos,Hmax,Hneg,Gpos,Gmax,Gneg & Shear(tauY)-Hpos,Hmax,Hneg,Gpos,Gmax,Gneg
      //===  Calculate Normal(sigmaFH,sigmaFG,sigmaFOH,sigmaFOG), & Shear(tauFH,tauFG) Fatigue/ Yield Strength-AmpMax,AmpMin,Mean,MeanMin
      //===dK is surface class and CrK, JK from screen 
      //===  Stress Concentration Factor : Fillet and Oil Hole

      Utility.CN41_3_Jan2009_CalculateFatigueStrength(dCrankpinDiameter, dJournalDiameter, dCrankpinOilholeDiameter,
      dJournalOilholeDiameter, dCrankpinFilletRadius, dJournalFilletRadius, dSigmaBCrankpin, dSigmaBJournal, dSigmaYCrankpin,
      dSigmaYJournal, dK, dKb, dKt, dKh, dRoughnessFactorOilHole,
      dRoughnessFactorFillet,
      isSemiBuilt, dSigmaBHM_MELVENIX, dSigmaBGM_MELVENIX, dTauHM_MELVENIX, dTauGM_MELVENIX, dSigmaBOM_MELVENIX,
      dSigmaTOM_MELVENIX, dSigmaBOGM_MELVENIX, dSigmaTOGM_MELVENIX,
      ref dSigmaDWH_CIMAC, ref dSigmaDWOH_CIMAC, ref dSigmaDWG_CIMAC, IsFatigueStrengthManualInput, ref dSigmaFH_MELVENIX,
      ref dSigmaFG_MELVENIX, ref dSigmaFOH_MELVENIX, ref dSigmaFOG_MELVENIX, ref dTauFH_MELVENIX, ref dTauFG_MELVENIX,
      ref WarningsList, this.Model.IsIACS, true);

      // These routines change the surface fatigue strengths in place through ref. The surface
      // acceptability call further down therefore sees the treated values, not the ones that
      // CalculateFatigueStrength produced just before.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        //== This procedure will determines DWH_CIMAC, DWOH_CIMAC or DWG_CIMAC according the hardening type selected in Advanced Mode
        //== Reduces or keeps the surface fatigue strength the same depending on the surface treatment
        Utility.SurfaceFatigueStrengthForTreatedParts(Model, ref dSigmaDWH_CIMAC, ref dSigmaDWOH_CIMAC, ref dSigmaDWG_CIMAC, ref dSigmaFH_MELVENIX, ref dSigmaFG_MELVENIX,
        ref dSigmaFOH_MELVENIX, ref dSigmaFOG_MELVENIX, ref dTauFH_MELVENIX, ref dTauFG_MELVENIX);

        //== If the surface layer is induced + additional fillet treatment
        if (Model.IsInductionOrNitrideTreated)
        {
          // The fillet strengths are adjusted first. The fatigue strength routine is then rerun
          // with both roughness factors set to 1.0, subsurface mean stresses and a final false
          // flag, and it writes only into the _Subsurface strength fields.
          Utility.AdjustFilletStrengthDueToBearingSurfaceTreatedOnly(Model, ref dSigmaDWH_CIMAC, ref dSigmaDWG_CIMAC, ref dSigmaFH_MELVENIX, ref dSigmaFG_MELVENIX, ref dTauFH_MELVENIX, ref dTauFG_MELVENIX);

          //--recalculate the Fillet Fatigue Strength for type selection of Induction + Fillet treatment            
          Utility.CN41_3_Jan2009_CalculateFatigueStrength(dCrankpinDiameter, dJournalDiameter, dCrankpinOilholeDiameter,
          dJournalOilholeDiameter, dCrankpinFilletRadius, dJournalFilletRadius, dSigmaBCrankpin, dSigmaBJournal, dSigmaYCrankpin,
          dSigmaYJournal, dK, dKb, dKt, dKh, 1.0, 1.0, isSemiBuilt, dSigmaBHM_Subsurface_MELVENIX, dSigmaBGM_Subsurface_MELVENIX, dTauHM_Subsurface_MELVENIX, dTauGM_Subsurface_MELVENIX, dSigmaBOM_Subsurface_MELVENIX,
          dSigmaTOM_Subsurface_MELVENIX, dSigmaBOGM_Subsurface_MELVENIX, dSigmaTOGM_Subsurface_MELVENIX,
          ref dSigmaDWH_Subsurface_CIMAC, ref dSigmaDWOH_Subsurface_CIMAC, ref dSigmaDWG_Subsurface_CIMAC, IsFatigueStrengthManualInput, ref dSigmaFH_Subsurface_MELVENIX,
          ref dSigmaFG_Subsurface_MELVENIX, ref dSigmaFOH_Subsurface_MELVENIX, ref dSigmaFOG_Subsurface_MELVENIX, ref dTauFH_Subsurface_MELVENIX, ref dTauFG_Subsurface_MELVENIX,
          ref WarningsList, this.Model.IsIACS, false);

          //--Tweak if induced hardening + derating parameter        
          if (!IsFatigueStrengthManualInput && (Model.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening))
          {
            // The derating runs only for computed strengths with induction hardening. When
            // IsFatigueStrengthManualInput is set, the recalculated subsurface strengths are kept
            // as they are.
            var reduction = 1.0 - (dSubsurfaceStrengthReductionResidualStress / 100.0); //== 0.95 for 5%
                                                                                        //~~ Fillet
            dSigmaFH_Subsurface_MELVENIX = dSigmaFH_Subsurface_MELVENIX * reduction;
            dSigmaFG_Subsurface_MELVENIX = dSigmaFG_Subsurface_MELVENIX * reduction;
            dSigmaFOH_Subsurface_MELVENIX = dSigmaFOH_Subsurface_MELVENIX * reduction;
            dSigmaFOG_Subsurface_MELVENIX = dSigmaFOG_Subsurface_MELVENIX * reduction;
            dTauFH_Subsurface_MELVENIX = dTauFH_Subsurface_MELVENIX * reduction;
            dTauFG_Subsurface_MELVENIX = dTauFG_Subsurface_MELVENIX * reduction;
            //~~bearing surface
            dSigmaDWH_Subsurface_CIMAC = dSigmaDWH_Subsurface_CIMAC * reduction;
            dSigmaDWOH_Subsurface_CIMAC = dSigmaDWOH_Subsurface_CIMAC * reduction;
            dSigmaDWG_Subsurface_CIMAC = dSigmaDWG_Subsurface_CIMAC * reduction;
            //=== If both is greater than zero (0)
            if (Model.Material.WithHardnessDrop && dSubsurfaceStrengthReductionHardnessDrop > 0)
            {
              // This factor multiplies the already derated values, so the two reductions compound.
              // For example, 5% then 10% gives 0.95 × 0.90 = 0.855, and a strength of 400 ends at
              // 342.
              var reduction01 = 1.0 - (dSubsurfaceStrengthReductionHardnessDrop / 100.0);
              //~~Fillet
              dSigmaFH_Subsurface_MELVENIX = dSigmaFH_Subsurface_MELVENIX * reduction01;
              dSigmaFG_Subsurface_MELVENIX = dSigmaFG_Subsurface_MELVENIX * reduction01;
              dSigmaFOH_Subsurface_MELVENIX = dSigmaFOH_Subsurface_MELVENIX * reduction01;
              dSigmaFOG_Subsurface_MELVENIX = dSigmaFOG_Subsurface_MELVENIX * reduction01;
              dTauFH_Subsurface_MELVENIX = dTauFH_Subsurface_MELVENIX * reduction01;
              dTauFG_Subsurface_MELVENIX = dTauFG_Subsurface_MELVENIX * reduction01;
              //~~bearing surface
              dSigmaDWH_Subsurface_CIMAC = dSigmaDWH_Subsurface_CIMAC * reduction01;
              dSigmaDWOH_Subsurface_CIMAC = dSigmaDWOH_Subsurface_CIMAC * reduction01;
              dSigmaDWG_Subsurface_CIMAC = dSigmaDWG_Subsurface_CIMAC * reduction01;
            }
          }
        }
      }

      //=== Acceptability Criteria (ACH,ACG)
      //=== No dimension (SigmaH(or G)/D[(Sigma_VH(G)/Sigma_DWH(G)))]^(B/1.5) + (Tau/Tau_DWH(G)]^B <1--should be positive number < 1
      //=== Define S value

      Utility.CN41_3_Jan2009_CalculateAcceptabilityCriteria(UseVonMisesCriterionIACS, isFourStroke, isSemiBuilt,
      dSigmaDWH_CIMAC, dSigmaDWOH_CIMAC, dSigmaDWG_CIMAC, dTauDWH_CIMAC, dTauDWG_CIMAC,
      dSigmaVH_CIMAC, dSigmaBH_CIMAC, dSigmaVOH_CIMAC, dSigmaVG_CIMAC, dSigmaBG_CIMAC, dTauH_CIMAC, dTauG_CIMAC,
      dSigmaBH_MELVENIX, dSigmaFH_MELVENIX, dTauH_MELVENIX, dTauFH_MELVENIX,
      dSigmaBG_MELVENIX, dSigmaFG_MELVENIX, dTauG_MELVENIX, dTauFG_MELVENIX, dSigmaBO_MELVENIX, dSigmaTO_MELVENIX,
      dSigmaFOH_MELVENIX, dSigmaBOG_MELVENIX, dSigmaTOG_MELVENIX, dSigmaFOG_MELVENIX,
      dAlfaT_MELVENIX, dBetaT_MELVENIX, dGammaT_MELVENIX, dGammaTG_MELVENIX, ref dQH_CIMAC, ref dQG_CIMAC, ref dQOH_CIMAC,
      ref dCritertiaLeftSideH_MELVENIX, ref dCritertiaRightSideH_MELVENIX, ref dSH_MELVENIX, ref dSigmaH_MELVENIX,
      ref dSigmaG_MELVENIX, ref dCritertiaLeftSideG_MELVENIX, ref dCritertiaRightSideG_MELVENIX, ref dSG_MELVENIX,
      ref dCritertiaLeftSideOH_MELVENIX, ref dCritertiaRightSideOH_MELVENIX, ref dSOH_MELVENIX,
      ref dCritertiaLeftSideOG_MELVENIX, ref dCritertiaRightSideOG_MELVENIX, ref dSOG_MELVENIX,
      ref dTauHAllowable_MELVENIX, ref dTauGAllowable_MELVENIX, ref dTauOHAllowable_MELVENIX, ref dTauOGAllowable_MELVENIX);

      // This block is keyed on SurfaceHardening, not on IsSubsurfaceFatigueRelevant as the earlier
      // subsurface blocks are, so the two conditions decide independently whether the _Subsurface
      // values are computed and whether they are evaluated here.
      if (Model.Material.SurfaceHardening != Utility.SurfaceHardening.NoHardening)
      {
        // It uses the same routine and argument order as the surface call above, fed with
        // _Subsurface inputs. The Q values it writes are read by the subsurface CIMAC allowable
        // stress call at the end.
        Utility.CN41_3_Jan2009_CalculateAcceptabilityCriteria(UseVonMisesCriterionIACS, isFourStroke, isSemiBuilt,
        dSigmaDWH_Subsurface_CIMAC, dSigmaDWOH_Subsurface_CIMAC, dSigmaDWG_Subsurface_CIMAC, dTauFH_Subsurface_MELVENIX, dTauFG_Subsurface_MELVENIX,
        dSigmaVH_Subsurface_CIMAC, dSigmaBH_Subsurface_CIMAC, dSigmaVOH_Subsurface_CIMAC, dSigmaVG_Subsurface_CIMAC, dSigmaBG_Subsurface_CIMAC, dTauH_Subsurface_CIMAC, dTauG_Subsurface_CIMAC,
        dSigmaBH_Subsurface_MELVENIX, dSigmaFH_Subsurface_MELVENIX, dTauH_Subsurface_MELVENIX, dTauFH_Subsurface_MELVENIX,
        dSigmaBG_Subsurface_MELVENIX, dSigmaFG_Subsurface_MELVENIX, dTauG_Subsurface_MELVENIX, dTauFG_Subsurface_MELVENIX, dSigmaBO_Subsurface_MELVENIX, dSigmaTO_Subsurface_MELVENIX,
        dSigmaFOH_Subsurface_MELVENIX, dSigmaBOG_Subsurface_MELVENIX, dSigmaTOG_Subsurface_MELVENIX, dSigmaFOG_Subsurface_MELVENIX,
        dAlfaT_Subsurface_MELVENIX, dBetaT_Subsurface_MELVENIX, dGammaT_Subsurface_MELVENIX, dGammaTG_Subsurface_MELVENIX, ref dQH_Subsurface_CIMAC, ref dQG_Subsurface_CIMAC, ref dQOH_Subsurface_CIMAC,
        ref dCritertiaLeftSideH_Subsurface_MELVENIX, ref dCritertiaRightSideH_Subsurface_MELVENIX, ref dSH_Subsurface_MELVENIX, ref dSigmaH_Subsurface_MELVENIX,
        ref dSigmaG_Subsurface_MELVENIX, ref dCritertiaLeftSideG_Subsurface_MELVENIX, ref dCritertiaRightSideG_Subsurface_MELVENIX, ref dSG_Subsurface_MELVENIX,
        ref dCritertiaLeftSideOH_Subsurface_MELVENIX, ref dCritertiaRightSideOH_Subsurface_MELVENIX, ref dSOH_Subsurface_MELVENIX,
        ref dCritertiaLeftSideOG_Subsurface_MELVENIX, ref dCritertiaRightSideOG_Subsurface_MELVENIX, ref dSOG_Subsurface_MELVENIX,
        ref dTauHAllowable_Subsurface_MELVENIX, ref dTauGAllowable_Subsurface_MELVENIX, ref dTauOHAllowable_Subsurface_MELVENIX, ref dTauOGAllowable_Subsurface_MELVENIX);
      }

      //====shrinkfit calculation for semibuilt
      if (isSemiBuilt)
      {
        // Only for semi-built shafts. It reads DMTmax, the friction coefficient and the yield
        // strengths, sets the fretting and bore-diameter flags plus the fit quantities through
        // ref, and can add entries to WarningsList.
        Utility.CN41_3_Jan2009_CalculateSemiBuiltShrinkFits(dJournalBoreDiameter, dYoungsModulus, DMTmax,
        dDiameterWeb, dDiameterShrinkfit, dLengthShrinkfit, dDistanceBetweenAdjacentBearings, dFrictionCoefficient, dSafetyAgainstSlipping,
        dSigmaYJournal, dSigmaYWeb,
        ref isFrettingProblem, ref isBoreDiamProblem, ref dQA, ref dQS, ref dSR, ref dDBGmax, ref dZmin1, ref dZmin2, ref dZmax,
        ref dMtmaxPlasticLimit, ref WarningsList);
      }

      // Now, we are simply mimicking the standard MELVENIX calculations for Four stroke and Semibuilt with Modified C value for T and K value for B and Q. Other calculations are same as that of MELVENIX results
      //To mimic CIMAC Structure@3 Berlin 2009 as per Chairman comment, we need Alpha value calculation, B/T/Q allowable stress, Equivalent alternating stress and Acceptability criterion for semibuilt crankshaft without roller bearing
      Utility.CalculateNominalAllowableStressesForTvcCIMAC(isFourStroke, isSemiBuilt, dSigmaDWH_CIMAC, dSigmaDWG_CIMAC,
        dSigmaDWOH_CIMAC,
        dSigmaBH_CIMAC, dAlfaT_CIMAC, dSigmaBG_CIMAC, dBetaT_CIMAC, dSigmaBO_CIMAC, dGammaT_CIMAC, dQH_CIMAC, dQG_CIMAC, dQOH_CIMAC,
        ref dTauHAllowable_CIMAC, ref dTauGAllowable_CIMAC, ref dTauOHAllowable_CIMAC);

      // The CIMAC allowable torsional stresses depend on dQH, dQG and dQOH from the acceptability
      // call. That is why both allowable stress calls come last.
      if (Model.Material.SurfaceHardening != Utility.SurfaceHardening.NoHardening)
      {
        Utility.CalculateNominalAllowableStressesForTvcCIMAC(isFourStroke, isSemiBuilt, dSigmaDWH_Subsurface_CIMAC, dSigmaDWG_Subsurface_CIMAC,
        dSigmaDWOH_Subsurface_CIMAC,
        dSigmaBH_Subsurface_CIMAC, dAlfaT_Subsurface_CIMAC, dSigmaBG_Subsurface_CIMAC, dBetaT_Subsurface_CIMAC,
        dSigmaBO_Subsurface_CIMAC, dGammaT_Subsurface_CIMAC, dQH_Subsurface_CIMAC, dQG_Subsurface_CIMAC, dQOH_Subsurface_CIMAC,
        ref dTauHAllowable_Subsurface_CIMAC, ref dTauGAllowable_Subsurface_CIMAC, ref dTauOHAllowable_Subsurface_CIMAC);
      }
    }
    //-------------------------------------------------------------------
    public Pressure SigmaDWH_CIMAC
    {
      // The stored double is multiplied by the Bar unit, so the exposed Pressure treats the raw
      // field value as bar. The two properties below follow the same rule.
      get { return dSigmaDWH_CIMAC * Pressure.Bar; }
    }
    //-------------------------------------------------------------------
    public Pressure SigmaDWOH_CIMAC
    {
      get { return dSigmaDWOH_CIMAC * Pressure.Bar; }
    }
    //-------------------------------------------------------------------
    public Pressure SigmaDWG_CIMAC
    {
      get { return dSigmaDWG_CIMAC * Pressure.Bar; }
    }
    //-------------------------------------------------------------------
    public void BuildReport(FlowDocument builder, bool isMELVENIX, bool isCIMAC,
      Stream tangentialForceChart, Stream radialForceChart, ChartDataItem torqueDiagram)
    {
      // This warning is added when the report is built, not during the calculation. WarningsList
      // is cleared only at the start of BeginCalculation.
      if (isCIMAC && ShowOutVonMisesCriterionWarning)
      {
        var paramList = new ParameterList();
        paramList.ParameterName = "Acceptability criteria (IACS method)";
        paramList.Notation = "The ratio between bending and torsion fatigue differs significantly from SQRT(3),one should consider replacing the use of the von Mises criterion with the Gough Pollard criterion.";
        paramList.Status = "-";
        WarningsList.Add(paramList);
      }

      // The existing blocks are removed so the document holds only this report. The sections below
      // appear in the order they are called.
      builder.Blocks.Clear();

      // Header sections come first and in a fixed order; AddGeneralInformation can add nothing
      // when all four identifying fields are empty.
      this.AddGeneralInformation(builder);
      AddEngineData(builder);
      AddAdditionalEngineData(builder, isMELVENIX, isCIMAC);
      AddGeometryData(builder, isMELVENIX, isCIMAC);
      AddMaterialData(builder, isMELVENIX, isCIMAC);
      AddWarningAndInputValidation(builder, isMELVENIX, isCIMAC);

      // Manual input data is written before the "Calculation results" heading; every call below
      // appends after that heading.
      AddManualInputData(builder);


      // The two boolean arguments of WriteText are passed here as true, false.
      FlowDocumentReport.WriteText(builder, "Calculation results", true, false);

      // The torque and torsional stress section depends on the load-based inputs, so it is left
      // out when the method is "Manual input"; the same check below omits the force charts.
      if (Model.CurrentMethodName != "Manual input")
      {
        AddTorquesAndTorsionalStresses(builder);
      }

      AddNominalBendingStress(builder);
      AddNominalTorsionalStress(builder);

      // The surface heading appears only for materials where subsurface fatigue matters. Otherwise
      // the following sections appear directly under the nominal stresses.
      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        FlowDocumentReport.AppendLine(builder);
        FlowDocumentReport.WriteText(builder, "Surface fatigue strength related", 13.5, true);
      }

      // This pattern repeats for every section. The first call uses the primary method. When both
      // methods are requested, a second call with isMELVENIX false adds the CIMAC variant right
      // after it.
      AddSCF(builder, isMELVENIX);
      // Worked cases: with isMELVENIX true and isCIMAC false, only one call is made, with true.
      // With both true, the call with true is followed by one with false. With isMELVENIX false, a
      // single call with false is made, whatever isCIMAC holds.
      if (isCIMAC && isMELVENIX)
        AddSCF(builder, isMELVENIX: false);

      AddBendingStress(builder, isMELVENIX);
      if (isCIMAC && isMELVENIX)
        AddBendingStress(builder, isMELVENIX: false);

      AddTorsionalStress(builder, isMELVENIX);
      if (isCIMAC && isMELVENIX)
        AddTorsionalStress(builder, isMELVENIX: false);

      AddEquivalentAlternatingStress(builder, isMELVENIX);
      if (isCIMAC && isMELVENIX)
        AddEquivalentAlternatingStress(builder, isMELVENIX: false);

      AddFatigueStrength(builder, isMELVENIX);
      if (isCIMAC && isMELVENIX)
        AddFatigueStrength(builder, isMELVENIX: false);

      AddAcceptabilityCriteria(builder, isMELVENIX);
      if (isCIMAC && isMELVENIX)
        AddAcceptabilityCriteria(builder, isMELVENIX: false);

      // This test reads the geometry type from Model, while BeginCalculation uses the isSemiBuilt
      // field, so both must agree for the shrink fit results to match the report.
      if (Model.Geometry.Type == Utility.CrankShaftType.SemiBuilt)
      {
        AddShrinkfitSemibuilt(builder);
      }

      //==Subsurface Fatigue Strength Related

      if (Model.Material.IsSubsurfaceFatigueRelevant)
      {
        // The subsurface results follow the surface sections under their own heading, using the
        // same primary-then-CIMAC pattern as above.
        FlowDocumentReport.AppendLine(builder);
        FlowDocumentReport.WriteText(builder, "Subsurface fatigue strength related", 13.5, true);

        // The subsurface input information is written once, before the per-method subsurface
        // sections.
        AddSubsurfaceInputInformation(builder);
        AddScfSubsurface(builder, isMELVENIX);
        if (isCIMAC && isMELVENIX)
          AddScfSubsurface(builder, isMELVENIX: false);

        AddBendingStressSubsurface(builder, isMELVENIX);
        if (isCIMAC && isMELVENIX)
          AddBendingStressSubsurface(builder, isMELVENIX: false);

        AddTorsionalStressSubsurface(builder, isMELVENIX);
        if (isCIMAC && isMELVENIX)
          AddTorsionalStressSubsurface(builder, isMELVENIX: false);

        AddEquivalentAlternatingStressSubsurface(builder, isMELVENIX);
        if (isCIMAC && isMELVENIX)
          AddEquivalentAlternatingStressSubsurface(builder, isMELVENIX: false);

        AddFatigueStrengthSubsurface(builder, isMELVENIX);
        if (isCIMAC && isMELVENIX)
          AddFatigueStrengthSubsurface(builder, isMELVENIX: false);

        AddAcceptabilityCriteriaSubsurface(builder, isMELVENIX);
        if (isCIMAC && isMELVENIX)
          AddAcceptabilityCriteriaSubsurface(builder, isMELVENIX: false);
      }




      // The force and torque charts are always the last blocks of the report when they are
      // included.
      if (Model.CurrentMethodName != "Manual input")
      {
        AddCrankForceChart(builder, tangentialForceChart, radialForceChart, torqueDiagram);
      }
    }
    //-------------------------------------------------------------------
    private void AddCrankForceChart(FlowDocument builder, Stream tangentialTorqueChart,
      Stream radialTorqueChart, ChartDataItem torqueDiagram)
    {
      // The two chart streams passed in are embedded as pictures of 800 by 250.
      FlowDocumentReport.AddPicture(builder, tangentialTorqueChart, 800, 250);
      FlowDocumentReport.AddPicture(builder, radialTorqueChart, 800, 250);

      //--Torque Diagram Picture----
      var field = new ChartField();
      // The torque diagram has no image yet, so it is rendered from its data through a ChartField
      // control.
      field.LoadDataInternal(torqueDiagram);


      // The control is hosted in a window placed at Left = 40000, far outside the normal desktop
      // area. Showing the window runs WPF layout so the control has a rendered size before Export
      // is called.
      var wnd = new Window
      {
        Content = field,
        Left = 40000,
        Width = 2000,
        Height = 300
      };
      // The window is closed at once; only the laid-out control is needed after this.
      wnd.Show();
      wnd.Close();


      // The chart is exported into an in-memory stream and embedded wider than the other charts,
      // at 2000 by 250, to match the host window width.
      var stream = new MemoryStream();
      field.Export(stream);
      FlowDocumentReport.AddPicture(builder, stream, 2000, 250);

    }


    private void AddGeneralInformation(FlowDocument builder)
    {
      // The section is skipped only when all four fields are null or empty. If any one has a
      // value, all four rows are written, and the empty ones show blank cells.
      if (string.IsNullOrEmpty(Model.Manufacturer)&&
          string.IsNullOrEmpty(Model.EngineModel)&&
          string.IsNullOrEmpty(Model.ProjectReference)&&
          string.IsNullOrEmpty(Model.CrankshaftDrawingNumber))
      {
        return;
      }

      // The fixed widths add up to 620 for the table.
      const double descriptionColumnWidth = 310.0;
      const double notationColumnWidth    = 248.0;
      const double statusColumnWidth      = 62.0;

      FlowDocumentReport.WriteText(builder, "General", true, false);
      var table = new Table();
      builder.Blocks.Add(table);

      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns.Add(new TableColumn());
      table.Columns[0].Width = new GridLength(descriptionColumnWidth);
      table.Columns[1].Width = new GridLength(notationColumnWidth);
      table.Columns[2].Width = new GridLength(statusColumnWidth);

      // A row group is added before any rows; the four AddTableRow calls that follow then fill the
      // table.
      table.RowGroups.Add(new TableRowGroup());
      // Each row passes three cells; the third is empty so that the status column stays blank in
      // this section.
      FlowDocumentReport.AddTableRow(table, new[] { "Manufacturer", Model.Manufacturer, string.Empty});
      FlowDocumentReport.AddTableRow(table, new[] { "Engine type designation", Model.EngineModel, string.Empty});
      FlowDocumentReport.AddTableRow(table, new[] { "Project reference", Model.ProjectReference, string.Empty});
      FlowDocumentReport.AddTableRow(table, new[] { "Crankshaft drawing number", Model.CrankshaftDrawingNumber, string.Empty} );
    }

    #endregion
  }
}
