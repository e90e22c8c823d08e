/*
 * Computes hull girder section properties for one cross-section: the effective area, the centroid,
 * the second moments Iy, Iz and Iyz, the areas in the bottom, neutral-axis and deck zones,
 * weights, and per-material summaries, followed by the first moment of area above the neutral axis
 * and the I/S ratio. RunCalculateHullGirderProperties first resets every accumulator, then sets
 * the neutral-axis zone bounds, and then walks each panel's plate parts, stiffeners and transverse
 * stiffener parts. Each Calculate method adds its share to the same HgCrossSection totals, moving
 * the running centroid and inertia with a parallel-axis update. The zone bounds must be set before
 * any part is added, and the first moment must come after the loop, because it measures heights
 * from the final centroid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Weldetec.TaskExecution;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks
{
  /// <summary>
  /// Keeps no state of its own: every result is written into the HgCrossSection and the analysis
  /// objects hanging off the model objects it is given.
  /// </summary>
  public class CalculateNeutralAxisAndMomentOfInertia_Generator
  {
  
    /// <summary>
    /// Entry point. corrosionFraction is stored on the cross-section and later scales the profile
    /// corrosion additions as a percentage (divided by 100). subtractCutOuts makes both passes skip
    /// CutOut plate parts.
    /// </summary>
    public void RunCalculateHullGirderProperties(
      Ship ship,
      MCrossSection mCrossSection,
      MEnumEfficiencyType efficiencyType,
      bool subtractCutOuts,
      double corrosionFraction,
      RuleErrorList errorList)
    {
      Console.WriteLine("Calculate hull girder properties with: Substract cut outs = " + subtractCutOuts.ToString() + " and corrosion fraction = " + corrosionFraction.ToString());

      // Only records the error; execution carries on after this check.
      if (ship == null)
      {
        errorList.AddError("Ship was not loaded correctly.", "Ship was not found on the context.");
      }

      HgCrossSection hgCrossSection = null;
      if (mCrossSection != null)
      {
        // If the hull-girder analysis object is missing or is not an HgCrossSection, the 'as' cast
        // gives null and the method returns quietly at the next check, without logging an error.
        hgCrossSection = mCrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
      }
      else
      {
        errorList.AddError("MCrossSection is not given in the neutral axis and moment of inertia calculations.", "");
        return;
      }

      if (hgCrossSection == null)
        return;
      
      // Add variables for substraction of cut outs and corrosion fraction to the HgCrossSection object
      hgCrossSection.IsCutOutsSubtracted = subtractCutOuts;
      hgCrossSection.EfficiencyType = efficiencyType;
      hgCrossSection.CorrosionFraction = corrosionFraction;

      // Every Calculate method adds to its totals with +=, so this reset must run before the
      // loops; without it a second run on the same cross-section would double every total.
      initializeHgObjects(hgCrossSection);

      if (mCrossSection?.SegmentsByPositionCode != null)
      {
        Console.WriteLine("Calculate neutral axis zone" );
        // The upper bound of the neutral-axis zone is 0.9 of the depth D, scaled by 1000 to the
        // coordinate units; for example D = 20 gives 18000.
        hgCrossSection.NeutralAxisZoneMaxZ = ship.MainDimensions.D * 0.9 * 1000;
        // MinValue works as a sentinel, so the first real endpoint Z always wins the Math.Max
        // below.
        hgCrossSection.NeutralAxisZoneMinZ = Double.MinValue;

        // The lower bound becomes the highest endpoint Z of any GBOTTOM segment; the N group below
        // can only raise it further.
        Tuple<MEnumLevel1, MEnumLevel2> positionCodeBottomShell = new Tuple<MEnumLevel1, MEnumLevel2>(MEnumLevel1.GBOTTOM, MEnumLevel2.Undefined);
        if (mCrossSection.SegmentsByPositionCode.Keys.Contains(positionCodeBottomShell))
        {
          foreach (var segment in mCrossSection.SegmentsByPositionCode[positionCodeBottomShell])
          {
            hgCrossSection.NeutralAxisZoneMinZ = Math.Max(hgCrossSection.NeutralAxisZoneMinZ, segment.StartPoint.Z);
            hgCrossSection.NeutralAxisZoneMinZ = Math.Max(hgCrossSection.NeutralAxisZoneMinZ, segment.EndPoint.Z);
          }
        }

        Tuple<MEnumLevel1, MEnumLevel2> positionCodeBtmCarlings = new Tuple<MEnumLevel1, MEnumLevel2>(MEnumLevel1.N, MEnumLevel2.Undefined);
        if (mCrossSection.SegmentsByPositionCode.Keys.Contains(positionCodeBtmCarlings))
        {
          foreach (var segment in mCrossSection.SegmentsByPositionCode[positionCodeBtmCarlings])
          {
            hgCrossSection.NeutralAxisZoneMinZ = Math.Max(hgCrossSection.NeutralAxisZoneMinZ, segment.StartPoint.Z);
            hgCrossSection.NeutralAxisZoneMinZ = Math.Max(hgCrossSection.NeutralAxisZoneMinZ, segment.EndPoint.Z);
          }
        }

        // If neither position-code group has segments, both bounds become NaN. Every comparison
        // with NaN is false, so later zone sorting gives meaningless results; those results are
        // cleared to NaN after the loops.
        if (hgCrossSection.NeutralAxisZoneMinZ == Double.MinValue)
        {
          hgCrossSection.NeutralAxisZoneMinZ = Double.NaN;
          hgCrossSection.NeutralAxisZoneMaxZ = Double.NaN;
        }

        Console.WriteLine("Neutral axis zone min Z = " + hgCrossSection.NeutralAxisZoneMinZ.ToString() + ", max Z = " + hgCrossSection.NeutralAxisZoneMaxZ.ToString());
      }

      Console.WriteLine("Calculating moment of inertia");
      
      foreach (MPanel mPanel in mCrossSection.Panels)
      {
        // The panel's instance count is used as a multiplier on area, inertia and weight; the code
        // below treats 2 as a mirrored pair and overrides it to 1 for parts on the centre line.
        var symmetryFactor = mPanel.NoOfInstances(!mCrossSection.IsSymmetric);
        var hgPanel = mPanel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;

        // Calculate Plates
        foreach (MPlate mPlate in mPanel.Plates)
        {
          var hgPlate = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
          if (hgPlate != null)
          {
            foreach (HgPlatePart hgPlatePart in hgPlate.HgPlateParts)
            {

              // Don't include cut outs if they have the same afp as plate and there has been calculated cut outs (In the cad task for calculation of cross section type FileImport)
              if (hgPlatePart.Type == HgPlatePartType.CutOut && hgCrossSection.IsCutOutsSubtracted)
                continue;

              // The overrides run in order, so damage wins over the centre-line check:
              // SymmetricDamage gives 0, which removes the part's area entirely, and
              // NonSymmetricDamage counts the part once.
              var tempSymmetryFactor = symmetryFactor;
              if (IsAtCenterLine(hgPlatePart))
              {
                tempSymmetryFactor = 1;
              }

              if (hgPlatePart.Type == HgPlatePartType.SymmetricDamage)
              {
                tempSymmetryFactor = 0;
              }

              if (hgPlatePart.Type == HgPlatePartType.NonSymmetricDamage)
              {
                tempSymmetryFactor = 1;
              }

              CalculatePlatePart(hgCrossSection, hgPanel, hgPlatePart, tempSymmetryFactor);
            }
          }
        }

        // Calculate Stiffeners
        foreach (var mStiffener in mPanel.Stiffeners)
        {
          var tempSymmetryFactor = symmetryFactor;
          // A stiffener whose Y lies within 1e-6 of zero sits on the centre line and is counted
          // once.
          if (Math.Abs(mStiffener.Position.Y) <= 1e-06)
          {
            tempSymmetryFactor = 1;
          }

          if (hgCrossSection.HgDamageList != null)
          {
            // Only the first damage entry that matches this panel's ScriptId and whose inclusive
            // curve-distance range holds the stiffener applies. Its DamageFactor replaces the
            // symmetry factor, even one already set to 1 for the centre line.
            foreach (var hgDamage in hgCrossSection.HgDamageList)
            {
              if (mPanel.ScriptId == hgDamage.PanelScriptID &&
                  mStiffener.CurveDistance >= hgDamage.CurveDistanceStart &&
                  mStiffener.CurveDistance <= hgDamage.CurveDistanceEnd)
              {
                tempSymmetryFactor = hgDamage.DamageFactor;
                break;
              }
            }
          }

          CalculateStiffener(hgCrossSection, hgPanel, mStiffener, tempSymmetryFactor);
        }

        // Calculate Transverse stiffeners
        foreach (var mTransverseStiffener in mPanel.TransverseStiffeners)
        {
          var hgTransverseStiffener = mTransverseStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
          if (hgTransverseStiffener != null)
          {
            foreach (var hgTransverseStiffenerPart in hgTransverseStiffener.HgTransverseStiffenerParts)
            {
              // Transverse stiffener parts get only the centre-line override; damage entries are
              // not applied to them.
              var tempSymmetryFactor = symmetryFactor;
              if (IsAtCenterLine(hgTransverseStiffenerPart))
              {
                tempSymmetryFactor = 1;
              }
              
              CalculateTransverseStiffenerPart(hgCrossSection, hgPanel, hgTransverseStiffenerPart, tempSymmetryFactor);
            }
          }
        }
      }

      // When the zone bounds are undefined, the zone areas summed during the loops were sorted
      // against NaN bounds, so they are replaced with NaN rather than reported.
      if (Double.IsNaN(hgCrossSection.NeutralAxisZoneMinZ))
      {
        hgCrossSection.BottomZoneArea = Double.NaN;
        hgCrossSection.NeutralAxisZoneArea = Double.NaN;
        hgCrossSection.DeckZoneArea = Double.NaN;
      }

      Console.WriteLine("Calculating first moment of area above neutral axis");
      // Must run after all parts are added, because heights are measured from the final
      // hgCrossSection.Centroid.Z.
      hgCrossSection.FirstMomentOfInertiaAboveNeutralAxis = CalculateFirstMomentOfAreaAboveTheNeutralAxis(mCrossSection, hgCrossSection);

      Console.WriteLine("Calculating I/S");
      // The tolerance guard avoids division by zero or by a tiny value; when it fails, I_S keeps
      // the 0 set during the reset. For example, Iy = 2 and a first moment of 0.5 give 400000000.
      if (hgCrossSection.FirstMomentOfInertiaAboveNeutralAxis > MConst.TOLERANCE)
      {
        hgCrossSection.I_S = hgCrossSection.Iy * 100000000 / hgCrossSection.FirstMomentOfInertiaAboveNeutralAxis; // from m4/m3 to cm4/cm3
      }

    }

    /// <summary>
    /// Method that finds out if a plate part is at the center line
    /// </summary>
    /// <param name="hgPlatePart">Plate part to check if it is at the center line or not</param>
    /// <returns></returns>
    private bool IsAtCenterLine(HgPlatePart hgPlatePart)
    {
      var sumY = Math.Abs(hgPlatePart.StartPoint.Y + hgPlatePart.EndPoint.Y);
      var minusY = Math.Abs(hgPlatePart.StartPoint.Y - hgPlatePart.EndPoint.Y);
      var radius = 0.0;

      // A missing segment is treated as radius 0, so only the Y values decide.
      if (hgPlatePart.MSegment != null)
      {
        radius = Math.Abs(hgPlatePart.MSegment.Radius);
      }

      if (sumY < 1e-05) // To check min 0.01mm on both sides
      {
        if (radius < 1e-05 && minusY < 1e-05) // To check min 0.01mm on both sides
        {
          return true;
        }

        if (hgPlatePart.IsHorizontal())
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Method that finds out if a transverse stiffener part is at the center line
    /// </summary>
    /// <param name="hgTransverseStiffenerPart">Transverse stiffener part to check if it is at the center line or not</param>
    /// <returns></returns>
    private bool IsAtCenterLine(HgTransverseStiffenerPart hgTransverseStiffenerPart)
    {
      var sumY = Math.Abs(hgTransverseStiffenerPart.StartPoint.Y + hgTransverseStiffenerPart.EndPoint.Y);
      var minusY = Math.Abs(hgTransverseStiffenerPart.StartPoint.Y - hgTransverseStiffenerPart.EndPoint.Y);
      var radius = 0.0;
      if (hgTransverseStiffenerPart.MSegment != null)
      {
        radius = Math.Abs(hgTransverseStiffenerPart.MSegment.Radius);
      }

      if (sumY < 1e-05) // To check min 0.01mm on both sides
      {
        if (radius < 1e-05 && minusY < 1e-05) // To check min 0.01mm on both sides
        {
          return true;
        }

        if (hgTransverseStiffenerPart.IsHorizontal())
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Method for initializing the varaiables controlled by this calculation task (calculateNeutralAxisAndMomentOfInertia)
    /// to make it possible to call multiple times in a row for the same cross-section.
    /// </summary>
    /// <param name="hgCrossSection"></param>
    private void initializeHgObjects(HgCrossSection hgCrossSection)
    {
      hgCrossSection.Area = 0;
      hgCrossSection.Centroid.Y = 0;
      hgCrossSection.Centroid.Z = 0;
      hgCrossSection.Iy = 0;
      hgCrossSection.Iz = 0;
      hgCrossSection.Iyz = 0;
      hgCrossSection.DeckZoneArea = 0;
      hgCrossSection.NeutralAxisZoneArea = 0;
      hgCrossSection.BottomZoneArea = 0;
      // The bounds become NaN here; if the cross-section has no SegmentsByPositionCode, they are
      // never set, and the zone areas end up NaN.
      hgCrossSection.NeutralAxisZoneMinZ = double.NaN;
      hgCrossSection.NeutralAxisZoneMaxZ = double.NaN;
      hgCrossSection.FirstMomentOfInertiaAboveNeutralAxis = 0;
      hgCrossSection.I_S = 0;
      hgCrossSection.TotalArea = 0;
      hgCrossSection.WeightPerMeter = 0;
      hgCrossSection.WeightTransverse = 0;
      // New lists drop the per-material entries from an earlier run instead of adding to them.
      hgCrossSection.WSMaterialsLongitudinal = new List<HgWeightSummary.WSMaterialLongitudinal>();
      hgCrossSection.WSMaterialsTransverse = new List<HgWeightSummary.WSMaterialTransverse>();

      // Walks the panels of the model cross-section bound to hgCrossSection. Panel-level and child
      // resets are skipped for any panel without an HgPanel.
      foreach (MPanel mPanel in hgCrossSection.MCrossSection.Panels)
      {
        var hgPanel = mPanel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
        if (hgPanel != null)
        {
          hgPanel.PlateArea = 0;
          hgPanel.StiffenerArea = 0;
          hgPanel.PlateWeightPerMeter = 0;
          hgPanel.StiffenerWeightPerMeter = 0;
          hgPanel.TransverseStiffenerWeight = 0;

          foreach (MPlate mPlate in mPanel.Plates)
          {
            var hgPlate = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
            if (hgPlate != null)
            {
              foreach (var hgPlatePart in hgPlate.HgPlateParts)
              {
                hgPlatePart.Area = 0;
                hgPlatePart.Cn.Y = 0;
                hgPlatePart.Cn.Z = 0;
                hgPlatePart.Iv = 0;
                hgPlatePart.Ih = 0;
                hgPlatePart.Ihv = 0;
              }
            }
          }

          foreach (var mStiffener in mPanel.Stiffeners)
          {
            var hgStiffener = mStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
            if (hgStiffener != null)
            {
              hgStiffener.Area = 0;
              // The centroid may not exist yet; CalculateStiffener creates it on first use.
              if (hgStiffener.Centroid != null)
              {
                hgStiffener.Centroid.Y = 0;
                hgStiffener.Centroid.Z = 0;
              }
              hgStiffener.IyGlobalAxis = 0;
              hgStiffener.IzGlobalAxis = 0;
              hgStiffener.IyzGlobalAxis = 0;
            }
          }

          foreach (var mTransverseStiffener in mPanel.TransverseStiffeners)
          {
            var hgTransverseStiffener = mTransverseStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
            if (hgTransverseStiffener != null)
            {
              foreach (var hgTransverseStiffenerPart in hgTransverseStiffener.HgTransverseStiffenerParts)
              {
                hgTransverseStiffenerPart.Area = 0;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Method for calculating a plate part and its accessories (that is battens and brackets). 
    /// Called for all individual plate parts in the plate.
    /// </summary>
    /// <param name="hgCrossSection"></param>
    /// <param name="hgPanel"></param>
    /// <param name="hgPlatePart"></param>
    /// <param name="symmetryFactor"></param>
    public void CalculatePlatePart(
      HgCrossSection hgCrossSection, 
      HgPanel hgPanel, 
      HgPlatePart hgPlatePart, 
      int symmetryFactor)
    {
      // For example, symmetry 2 and an efficiency of 100 give a factor of 2; a symmetry of 0
      // (symmetric damage) zeroes every effective contribution.
      var efficiencyFactor = symmetryFactor * hgPlatePart.HgPlate.GetEfficiency() / 100;
      int tempSymmetry;

      // tempSymmetry is 1 only for a part counted once. For a mirrored pair, the Y offsets and the
      // product-of-inertia terms of the two sides cancel, so they are multiplied by 0.
      if (symmetryFactor == 1)
      {
        tempSymmetry = 1;
      }
      else
      {
        tempSymmetry = 0;
      }

      // The part's properties are cleared and then refilled by Cirdat with the current corrosion
      // fraction; the lines below read Area, Cn and the inertias back from the part.
      hgPlatePart.Area = 0;
      hgPlatePart.Cn.Y = 0;
      hgPlatePart.Cn.Z = 0;
      hgPlatePart.Iv = 0;
      hgPlatePart.Ih = 0;
      hgPlatePart.Ihv = 0;
      hgPlatePart.Cirdat(hgCrossSection.CorrosionFraction);

      var Cn_Y = hgPlatePart.Cn.Y;
      
      // For example, a part area of 50 with a factor of 2 gives A = 1.
      var A = hgPlatePart.Area * efficiencyFactor / 100; // NOTE: This is including the random eccentricities and the symmetry factor...
      
      var Atemp = hgPlatePart.Area * symmetryFactor / 100; // Only including the symmetry factor
      // Weight and the gross area use the symmetry factor only, not the efficiency.
      var weightPerMeter = hgPlatePart.WeightPerMeter * symmetryFactor;
      
      // Sum(Area)
      var XSumArea = hgCrossSection.Area + A;
      
      // If the summed area is not positive, the new centroid stays a freshly constructed point.
      var Centroid = new MPoint();
      if (XSumArea > 0)
      {
        // An area-weighted average of the old centroid and the part's centroid. For example, area
        // 10 at Z = 100 plus a part with A = 10 at Z = 300 gives Z = 200. A mirrored pair adds
        // area but contributes nothing to Y.
        Centroid.Y = (hgCrossSection.Area * hgCrossSection.Centroid.Y + A * Cn_Y * tempSymmetry) / XSumArea;
        Centroid.Z = (hgCrossSection.Area * hgCrossSection.Centroid.Z + A * hgPlatePart.Cn.Z) / XSumArea;
      }

      // Differential in x-direction in meter
      double dx_Y = (Centroid.Y - hgCrossSection.Centroid.Y) / 100;
      // dx/dy are how far the old centroid moves; dX/dY are the part's offset from the new
      // centroid. Both feed the parallel-axis terms below.
      double dX_Y = (Centroid.Y - Cn_Y) / 100;
      // Differential in y-direction in meter
      double dy_Z = (Centroid.Z - hgCrossSection.Centroid.Z) / 100;
      double dY_Z = (Centroid.Z - hgPlatePart.Cn.Z) / 100;

      // Parallel-axis update: the old Iy was taken about the old centroid, so moving the axis adds
      // the old area times its shift squared and the part's area times its offset squared, plus
      // the part's own Ih scaled by efficiency.
      hgCrossSection.Iy += hgPlatePart.Ih * efficiencyFactor + (hgCrossSection.Area * dy_Z * dy_Z + A * dY_Z * dY_Z) / 1000000;
      hgCrossSection.Iz += hgPlatePart.Iv * efficiencyFactor + (hgCrossSection.Area * dx_Y * dx_Y + A * dX_Y * dX_Y) / 1000000;
      hgCrossSection.Iyz += hgPlatePart.Ihv * efficiencyFactor * tempSymmetry + (hgCrossSection.Area * dx_Y * dy_Z + A * dX_Y * dY_Z * tempSymmetry) / 1000000;
      // Area and centroid are updated only after the inertia lines, because those lines need the
      // previous area and centroid.
      hgPanel.PlateArea += A;
      hgCrossSection.Area += A;
      hgCrossSection.Centroid.SetCoordinates(Centroid);

      // curLenSplit carries a meaningful value only when the zone is BNSplitZone.
      var renewalZone = getRenewalZone(hgCrossSection, hgPlatePart, out double curLenSplit);
      switch (renewalZone)
      {
        case RenewalZone.BottomZone:
          hgCrossSection.BottomZoneArea += A;
          break;
        case RenewalZone.NeutralAxisZone:
          hgCrossSection.NeutralAxisZoneArea += A;
          break;
        case RenewalZone.DeckZone:
          hgCrossSection.DeckZoneArea += A;
          break;
        // The part crosses the lower zone bound, so A is split in proportion to the curve length
        // along the panel on each side of the cut point. For example, LenBB = 10 and LenNN = 4 put
        // 60% into the bottom zone and 40% into the neutral-axis zone.
        case RenewalZone.BNSplitZone:
          MPoint upperPoint;
          MPoint lowerPoint;
          // The endpoints are sorted by Z so that upperPoint is the higher one, which keeps LenNN
          // measured downward from the top of the part.
          if (hgPlatePart.StartPoint.Z <= hgPlatePart.EndPoint.Z)
          {
            upperPoint = hgPlatePart.EndPoint;
            lowerPoint = hgPlatePart.StartPoint;
          }
          else
          {
            upperPoint = hgPlatePart.StartPoint;
            lowerPoint = hgPlatePart.EndPoint;
          }

          var LenBB = hgPlatePart.HgPlate.MPlate.Panel.curLen(upperPoint) - hgPlatePart.HgPlate.MPlate.Panel.curLen(lowerPoint);
          var LenNN = hgPlatePart.HgPlate.MPlate.Panel.curLen(upperPoint) - curLenSplit;
          var LenBN = LenBB - LenNN;
          hgCrossSection.BottomZoneArea += (A * LenBN / LenBB);
          hgCrossSection.NeutralAxisZoneArea += (A * LenNN / LenBB);
          break;
        case RenewalZone.None:
        default:
          // Do nothing
          break;
      }

      hgPanel.PlateWeightPerMeter += weightPerMeter;
      hgCrossSection.WeightPerMeter += weightPerMeter;
      hgCrossSection.TotalArea += Atemp;
      // The material summary receives the gross area, not the effective area.
      WSAggregateLongitudinalsPerMaterial(hgCrossSection, hgPlatePart.MaterialLib, true, Atemp, weightPerMeter);
    }

    /// <summary>
    /// Method for calculating a stiffener. 
    /// Called for all stiffeners (accessories, such as battens and brackets, are calculated through the plate part calculation)
    /// </summary>
    /// <param name="hgCrossSection"></param>
    /// <param name="hgPanel"></param>
    /// <param name="mStiffener"></param>
    /// <param name="symmetryFactor"></param>
    public void CalculateStiffener(
      HgCrossSection hgCrossSection, 
      HgPanel hgPanel, 
      MStiffener mStiffener, 
      int symmetryFactor)
    {
      // Get profile for stiffener
      var hgStiffener = mStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
      // A stiffener without a hull-girder analysis object contributes nothing.
      if (hgStiffener == null)
      {
        return;
      }
      if (hgStiffener.Centroid == null)
      {
        hgStiffener.Centroid = new MPoint();
      }
      if (hgStiffener.Centroid_gross == null)
      {
        hgStiffener.Centroid_gross = new MPoint();
      }
      var inIdealCoordinates = hgStiffener.MoldedEccentricPosition;
      // The profile is looked up by type, code and the h, bf, tw and tf dimensions; angles and
      // corrosion additions are set on it before its results are read.
      var stiffenerProfile = ProfileLibrary.Library.GetProfile(new IdentificationData(
        (ProfileType)mStiffener.Properties.StType, 
        mStiffener.Properties.RussianCode,
        mStiffener.Properties.h, 
        mStiffener.Properties.bf, 
        mStiffener.Properties.tw, 
        mStiffener.Properties.tf));

      // Update coordinates for stiffener profile
      stiffenerProfile.PlateSlopeAngleInDegrees = mStiffener.Slope;
      stiffenerProfile.WebSlopeAngleInDegrees = mStiffener.Ang_web;
      stiffenerProfile.FlangeToWebAngleInDegrees = mStiffener.Ang_flange;
      stiffenerProfile.CorrosionAdditionFlangeInMilliMeter =
        hgStiffener.CorrosionAdditionFlange * hgCrossSection.CorrosionFraction / 100;
      stiffenerProfile.CorrosionAdditionWebInMilliMeter =
        hgStiffener.CorrosionAdditionWeb * hgCrossSection.CorrosionFraction / 100;
      // With the root point at the origin, the profile centroid is relative to the stiffener root;
      // the molded eccentric position is then added to place it in cross-section coordinates.
      stiffenerProfile.StiffenerRootPointGlobalYInMeter = 0.0;
      stiffenerProfile.StiffenerRootPointGlobalZInMeter = 0.0;

      // Update area for the stiffener
      hgStiffener.Area = stiffenerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter * 1000000; // Now in cm2
      // The computed area is also copied onto the model stiffener.
      mStiffener.Area = hgStiffener.Area;

      // Update center of grativy of stiffener
      hgStiffener.Centroid.Y = stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisYInMillimeter + inIdealCoordinates.Y;
      hgStiffener.Centroid.Z = stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisZInMillimeter + inIdealCoordinates.Z;

      // Update Iy, Iz and Iyz of stiffener for the global axis
      hgStiffener.IyGlobalAxis = stiffenerProfile.ResultsFromCalculation.IyyGlobalAxisInMeter4;
      hgStiffener.IzGlobalAxis = stiffenerProfile.ResultsFromCalculation.IzzGlobalAxisInMeter4;
      hgStiffener.IyzGlobalAxis = stiffenerProfile.ResultsFromCalculation.IyzGlobalAxisInMeter4;

      // Buckling stiffeners and stiffeners with zero area still get their own properties set above
      // but add nothing to the cross-section totals.
      if ( !mStiffener.IsBucklingStiffener && hgStiffener.Area > 0 )
      {
        // A second centre-line check with a looser tolerance: the caller only catches |Y| <= 1e-6,
        // so for example Y = 0.00005 with a factor of 2 is counted once here.
        if (symmetryFactor == 2 && Math.Abs(mStiffener.Position.Y) < 0.0001) //middle of cross-section (ie not quite 0)
        {
          symmetryFactor = 1;
        }
        // n = 1, so the loop body runs exactly once.
        const int n = 1;

        var efficiencyFactor = symmetryFactor * hgStiffener.GetEfficiency() / 100;
        // randomEfficiencyFactor is the effective area added to the totals (area × efficiency
        // factor / 100); grossAreaFactor uses only the symmetry factor.
        var randomEfficiencyFactor = hgStiffener.Area * efficiencyFactor / 100;
        var grossAreaFactor = hgStiffener.Area * symmetryFactor / 100;
        var weightPerMeter = hgStiffener.WeightPerMeter * symmetryFactor;
        var tempSymmetry = symmetryFactor == 1 ? 1 : 0;
        var cn_Y = hgStiffener.Centroid.Y;
        
        for (var i = 1; i <= n; i++)
        {
          // The same running centroid and parallel-axis update as for plate parts, with a 0.0001
          // area threshold in place of > 0.
          var XSumArea = hgCrossSection.Area + randomEfficiencyFactor;
          hgPanel.StiffenerArea += randomEfficiencyFactor;
          var centroid = new MPoint();
          if (XSumArea > 0.0001)
          {
            centroid.Y = (hgCrossSection.Area * hgCrossSection.Centroid.Y + randomEfficiencyFactor * cn_Y * tempSymmetry) / XSumArea;
            centroid.Z = (hgCrossSection.Area * hgCrossSection.Centroid.Z + randomEfficiencyFactor * hgStiffener.Centroid.Z) / XSumArea;
          }
          // Differential in x-direction in meter
          double dx_Y = (centroid.Y - hgCrossSection.Centroid.Y) / 100;
          double dX_Y = (centroid.Y - cn_Y) / 100;
          // Differential in y-direction in meter
          double dy_Z = (centroid.Z - hgCrossSection.Centroid.Z) / 100;
          double dY_Z = (centroid.Z - hgStiffener.Centroid.Z) / 100;

          hgCrossSection.Iy += hgStiffener.IyGlobalAxis * efficiencyFactor + (hgCrossSection.Area * dy_Z * dy_Z + randomEfficiencyFactor * dY_Z * dY_Z) / 1000000; // Convert to meter^4
          hgCrossSection.Iz += hgStiffener.IzGlobalAxis * efficiencyFactor + (hgCrossSection.Area * dx_Y * dx_Y + randomEfficiencyFactor * dX_Y * dX_Y) / 1000000; // Convert to meter^4
          hgCrossSection.Iyz += hgStiffener.IyzGlobalAxis * efficiencyFactor * tempSymmetry + (hgCrossSection.Area * dx_Y * dy_Z + randomEfficiencyFactor * dX_Y * dY_Z * tempSymmetry) / 1000000; // Convert to meter^4

          // Updated after the inertia lines for the same reason as in CalculatePlatePart.
          hgCrossSection.Area += randomEfficiencyFactor;
          hgCrossSection.Centroid.SetCoordinates(centroid);

          // Zone sorting needs both the actual position and the owning plate; otherwise the
          // stiffener goes into no zone. The bottom test uses the stiffener's Z, and the deck test
          // uses the highest endpoint Z of the plate.
          var plate = mStiffener.GetPlate();
          if (mStiffener.ActualPosition != null && plate != null)
          {
            if (mStiffener.ActualPosition.Z <= hgCrossSection.NeutralAxisZoneMinZ)
            {
              hgCrossSection.BottomZoneArea += randomEfficiencyFactor;
            }
            else if (Math.Max(plate.EndPoint.Z, plate.StartPoint.Z) > hgCrossSection.NeutralAxisZoneMaxZ)
            {
              hgCrossSection.DeckZoneArea += randomEfficiencyFactor;
            }
            else
            {
              hgCrossSection.NeutralAxisZoneArea += randomEfficiencyFactor;
            }
          }

          hgPanel.StiffenerWeightPerMeter += weightPerMeter;
          hgCrossSection.WeightPerMeter += weightPerMeter;
          hgCrossSection.TotalArea += grossAreaFactor;
          WSAggregateLongitudinalsPerMaterial(hgCrossSection, hgStiffener.MaterialLib, false, grossAreaFactor, weightPerMeter);
        }
      }
    }

    /// <summary>
    /// Method for calculating a transverse stiffener part.
    /// </summary>
    /// <param name="hgCrossSection"></param>
    /// <param name="hgPanel"></param>
    /// <param name="hgTransverseStiffenerPart"></param>
    /// <param name="symmetryFactor"></param>
    public void CalculateTransverseStiffenerPart(
      HgCrossSection hgCrossSection,
      HgPanel hgPanel, 
      HgTransverseStiffenerPart hgTransverseStiffenerPart,
      int symmetryFactor)
    {
      // The area is cleared first, so an early return leaves it at 0.
      hgTransverseStiffenerPart.Area = 0;
      
      // Get profile for stiffener
      var mTransverseStiffener = hgTransverseStiffenerPart.HgTransverseStiffener.MTransverseStiffener;
      var material = hgTransverseStiffenerPart.MaterialLib;
      if (mTransverseStiffener == null || material == null)
      {
        return;
      }
      var transverseStiffenerProfile = ProfileLibrary.Library.GetProfile(new IdentificationData(
        (ProfileType)mTransverseStiffener.Properties.StType,
        mTransverseStiffener.Properties.RussianCode,
        mTransverseStiffener.Properties.h,
        mTransverseStiffener.Properties.bf,
        mTransverseStiffener.Properties.tw,
        mTransverseStiffener.Properties.tf));

      // Update area for the stiffener
      hgTransverseStiffenerPart.Area = transverseStiffenerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter * 1000000; // Now in cm2
      transverseStiffenerProfile.Material.DensityInKgPerDm3 = material.Density / 1000.0; // From kg/m3 to kg/dm3

      // The weight is scaled by the symmetry factor, so a centre-line part counts once and a
      // mirrored part twice.
      var weight = hgTransverseStiffenerPart.Weight * symmetryFactor;

      // TrackLineBracket parts are left out of every transverse weight total.
      if (mTransverseStiffener.ElementType != MEnumLevel3Element.TrackLineBracket)
      {
        hgPanel.TransverseStiffenerWeight += weight;
        hgCrossSection.WeightTransverse += weight;
        WSAggregateTransversalsPerMaterial(hgCrossSection, material, weight);
      }
    }

    /// <summary>
    /// This method calculates the first moment of area above the neutral axis.
    /// Solution: For each plate part in the cross-section, find the centroid (geomoetric centre) of the plate part,
    /// calculate the area of that plate part times the vertical distance from the calculated centroid of the entire cross-section.
    /// Add those values together to get total first moment of area above the neutral axis.
    /// </summary>
    /// <param name="mCrossSection"></param>
    /// <param name="hgCrossSection"></param>
    /// <returns></returns>
    private double CalculateFirstMomentOfAreaAboveTheNeutralAxis(MCrossSection mCrossSection, HgCrossSection hgCrossSection)
    {
      var firstMomentOfAreaAboveNeutralAxis = 0.0;

      foreach (MPanel mPanel in mCrossSection.Panels)
      {
        // This is a per-panel variable; the NonSymmetricDamage assignment below changes it for all
        // later plate parts and stiffeners of the same panel.
        var symmetryFactor = mPanel.NoOfInstances(!mCrossSection.IsSymmetric);

        foreach (MPlate mPlate in mPanel.Plates)
        {
          var hgPlate = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
          if (hgPlate != null)
          {
            foreach (var hgPlatePart in hgPlate.HgPlateParts)
            {
              // Don't include cut outs if they have the same afp as plate and there has been calculated cut outs 
              // (In the cad task for calculation of cross section type FileImport)
              if (hgPlatePart.Type == HgPlatePartType.CutOut && hgCrossSection.IsCutOutsSubtracted)
                continue;

              // Symmetric damage is left out entirely, matching its factor of 0 in the property
              // pass.
              if (hgPlatePart.Type == HgPlatePartType.SymmetricDamage)
              {
                continue;
              }

              if (hgPlatePart.Type == HgPlatePartType.NonSymmetricDamage)
              {
                symmetryFactor = 1;
              }

              // Converting from cm^3 to m^3
              var smoMC = smomc(hgCrossSection, hgPlatePart);

              // Without corrosion, only the symmetry factor applies. With it, for example,
              // symmetry 2 and a ShearEfficiency of 90 give 1.8.
              double efficiency = symmetryFactor;
              // Only applying efficiency if there is a corrosion addition
              if (Math.Abs(hgCrossSection.CorrosionFraction) > 1e-05)
              {
                efficiency = symmetryFactor * mPlate.ShearEfficiency / 100.0;
              }

              // smomc's result is divided by 10 before it is added.
              firstMomentOfAreaAboveNeutralAxis += efficiency * smoMC / 10;
            }
          }
        }

        foreach (var mStiffener in mPanel.Stiffeners)
        {
          // Buckling stiffeners are skipped, as in the property pass.
          if (mStiffener.IsBucklingStiffener)
          {
            continue;
          }

          double efficiency = symmetryFactor;
          bool match = false;
          bool damageFactorIsOne = false;
          if (hgCrossSection.HgDamageList != null)
          {
            // Unlike the property pass, the match here uses curve distance alone, without the
            // panel ScriptId. Only the first matching entry decides: factor 0 skips the stiffener,
            // factor 1 counts it once, and any other factor leaves the efficiency unchanged.
            foreach (var hgDamage in hgCrossSection.HgDamageList)
            {
              if (mStiffener.CurveDistance >= hgDamage.CurveDistanceStart &&
                  mStiffener.CurveDistance <= hgDamage.CurveDistanceEnd)
              {
                if (hgDamage.DamageFactor == 0)
                {
                  match = true;
                  break;
                }
                else if (hgDamage.DamageFactor == 1)
                {
                  damageFactorIsOne = true;
                  break;
                }
                else
                {
                  break;
                }
              }
            }
          }

          if (match)
          {
            // Symmetric damage => We don't include this in first moment of area above neutral axis
            continue;
          }

          if (damageFactorIsOne)
          {
            // Non-symmetric damage. Won't be changed when damage is outside zone, but when it is within, we have to divide by two.
            efficiency = 1.0;
          }

          var hgStiffener =
            mStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
          if (hgStiffener != null)
          {
            // z is the stiffener centroid's height above the cross-section centroid. Only
            // stiffeners above it contribute, and then with their whole area.
            var z = hgStiffener.Centroid.Z - hgCrossSection.Centroid.Z;

            if (z > 0)
            {
              // A centre-line stiffener in a mirrored panel is counted once, even when no damage
              // matched.
              if (symmetryFactor == 2 && Math.Abs(mStiffener.Position.Y) <= 1e-05)
              {
                efficiency = 1.0;
              }

              // Only applying efficiency if there is a corrosion addition
              if (Math.Abs(hgCrossSection.CorrosionFraction) > 1e-05)
              {
                efficiency *= (hgStiffener.GetShearEfficiency() / 100);
              }

              var smoMC = efficiency * z * hgStiffener.Area / 1000; // Converting from cm^3 to m^2 by dividing with 1000
              firstMomentOfAreaAboveNeutralAxis += smoMC;
            }
          }
        }
      }

      return firstMomentOfAreaAboveNeutralAxis;
    }

    /// <summary>
    /// This method calculates the first moment of area for the plate part and its accessories.
    /// Solution: For each part of the plate part (that is the part upwards from the centroid's z-coordinate value), 
    /// find the centroid and multiply with the part's area to calculate the first moment of area.
    /// </summary>
    /// <param name="hgCrossSection"></param>
    /// <param name="hgPlatePart"></param>
    /// <returns></returns>
    private double smomc(HgCrossSection hgCrossSection, HgPlatePart hgPlatePart)
    {
      double smmc = 0.0;

      var p1 = new MPoint(hgPlatePart.StartPoint.Y, hgPlatePart.StartPoint.Z - hgCrossSection.Centroid.Z);
      var p2 = new MPoint(hgPlatePart.EndPoint.Y, hgPlatePart.EndPoint.Z - hgCrossSection.Centroid.Z);
      var cpt = new MPoint(hgPlatePart.MSegment.Centre.Y, hgPlatePart.MSegment.Centre.Z - hgCrossSection.Centroid.Z);
      var ps1 = new MPoint();
      var ps2 = new MPoint();
      var radius = hgPlatePart.MSegment.Radius;
      var CA = hgCrossSection.CorrosionFraction;

      var check = MCurLib.cirxLine(p1, p2, cpt, radius, MEnumLineDirection.Horizontal, 0.0, ref ps1, ref ps2);

      double ys1 = 0.0;
      double zs1 = 0.0;
      double ys2 = 0.0;
      double zs2 = 0.0;

      var upperZ = new MPoint(0, 0);
      var lowerZ = new MPoint(0, 0);
      var temp = new MPoint(0, 0);

      switch (check)
      {
        case MEnumIntersect.CIRX1:
          // With one crossing, the portion kept runs from the crossing point to whichever endpoint
          // is higher.
          if (hgPlatePart.EndPoint.Z > hgPlatePart.StartPoint.Z)
          {
            hgPlatePart.Cirdat(CA, ps1, p2, ref ys1, ref cpt, ref zs1, ref zs2, ref ys2, ref upperZ);
          }
          else
          {
            hgPlatePart.Cirdat(CA, p1, ps1, ref ys1, ref cpt, ref zs1, ref zs2, ref ys2, ref upperZ);
          }
          break;
        // With two crossings, only the ps1-ps2 span is passed to Cirdat; CIRX2B fills lowerZ,
        // while CIRX2A fills upperZ and then lowerZ from the same span.
        case MEnumIntersect.CIRX2B:
          hgPlatePart.Cirdat(CA, ps1, ps2, ref ys1, ref cpt, ref zs1, ref zs2, ref ys2, ref lowerZ);
          break;
        case MEnumIntersect.CIRX2A:
          hgPlatePart.Cirdat(CA, ps1, ps2, ref ys1, ref cpt, ref zs1, ref zs2, ref ys2, ref upperZ);
          hgPlatePart.Cirdat(CA, ps1, ps2, ref ys1, ref cpt, ref zs1, ref zs2, ref ys2, ref lowerZ);
          break;
        // With no crossing, CIRX0A passes the whole part to Cirdat, while CIRX0B adds nothing.
        case MEnumIntersect.CIRX0A:
          hgPlatePart.Cirdat(CA, p1, p2, ref ys1, ref cpt, ref zs1, ref zs2, ref ys2, ref upperZ);
          break;
        case MEnumIntersect.CIRX0B:
          break;
        case MEnumIntersect.Undefined:
          break;
        default:
          break;
      }

      // The result is the sum of the Y components of upperZ, temp and lowerZ; only upperZ and
      // lowerZ are ever passed to Cirdat.
      if (check != MEnumIntersect.CIRX0B)
      {
        smmc = (upperZ.Y + temp.Y + lowerZ.Y);
      }

      return smmc;
    }

    /// <summary>
    /// Method for aggregating longitudinail materials.
    /// </summary>
    /// <param name="crossSection"></param>
    /// <param name="material"></param>
    /// <param name="IsPlate"></param>
    /// <param name="area"></param>
    /// <param name="weightPerMeter"></param>
    private void WSAggregateLongitudinalsPerMaterial(
      HgCrossSection crossSection, 
      Material material, 
      bool IsPlate, 
      double area, 
      double weightPerMeter)
    {
      // A null material drops the entry from the summary only; the caller has already added the
      // area and weight to the totals.
      if (crossSection == null || material == null)
      {
        return;
      }

      HgWeightSummary.WSMaterialLongitudinal mat;

      // Find-or-create keyed on Material compared with ==, so each material appears at most once
      // in the list.
      if (crossSection.WSMaterialsLongitudinal.Count(item => item.Material == material) == 0)
      {
        mat = new HgWeightSummary.WSMaterialLongitudinal(material);
        crossSection.WSMaterialsLongitudinal.Add(mat);
      }
      else
      {
        mat = crossSection.WSMaterialsLongitudinal.Find(item => item.Material == material);
      }

      // Plate and stiffener shares are kept apart within the same material entry.
      if (IsPlate)
      {
        // Is plate
        mat.PlateArea += area;
        mat.PlateWeightPerMeter += weightPerMeter;
      }
      else
      {
        // Is stiffener
        mat.StiffenerArea += area;
        mat.StiffenerWeightPerMeter += weightPerMeter;
      }
    }

    /// <summary>
    /// Method for aggregating transverse materials.
    /// </summary>
    /// <param name="crossSection"></param>
    /// <param name="material"></param>
    /// <param name="weight"></param>
    private void WSAggregateTransversalsPerMaterial(
      HgCrossSection crossSection,
      Material material,
      double weight)
    {
      if (crossSection == null || material == null)
      {
        return;
      }

      HgWeightSummary.WSMaterialTransverse mat;

      // The same find-or-create rule as the longitudinal summary, accumulating weight only.
      if (crossSection.WSMaterialsTransverse.Count(item => item.Material == material) == 0)
      {
        mat = new HgWeightSummary.WSMaterialTransverse(material);
        crossSection.WSMaterialsTransverse.Add(mat);
      }
      else
      {
        mat = crossSection.WSMaterialsTransverse.Find(item => item.Material == material);
      }

      mat.Weight += weight;
    }

    /// <summary>
    /// BNSplitZone marks a plate part that straddles the lower bound of the neutral-axis zone.
    /// </summary>
    private enum RenewalZone
    {
      None, BottomZone, NeutralAxisZone, DeckZone, BNSplitZone
    }

    /// <summary>
    /// The checks run in order: any point above the upper bound puts the whole part in the deck
    /// zone; then a part wholly below the lower bound goes to the bottom zone; then one wholly
    /// above it goes to the neutral-axis zone. For example, with bounds 2000 and 18000, a part from
    /// Z 1500 to 2500 is a split, and a part from 1000 to 19000 is counted entirely as deck. A part
    /// whose lowest point equals the lower bound also becomes a split.
    /// </summary>
    private RenewalZone getRenewalZone(HgCrossSection hgCrossSection, HgPlatePart hgPlatePart, out double curLenSplit)
    {
      double maxX = 100000;
      curLenSplit = 0;
      if (hgPlatePart == null)
      {
        return RenewalZone.None;
      }
      var min = Math.Min(hgPlatePart.EndPoint.Z, hgPlatePart.StartPoint.Z);
      var max = Math.Max(hgPlatePart.EndPoint.Z, hgPlatePart.StartPoint.Z);
      if (max > hgCrossSection.NeutralAxisZoneMaxZ)
      {
        return RenewalZone.DeckZone;
      }

      if (max < hgCrossSection.NeutralAxisZoneMinZ)
      {
        return RenewalZone.BottomZone;
      }

      if (min > hgCrossSection.NeutralAxisZoneMinZ)
      {
        return RenewalZone.NeutralAxisZone;
      }

      // A horizontal line at the lower bound, running from Y = 0 to 100000, is intersected with
      // the whole owning panel, not just this part, to find the cut point.
      var naLine = new MSegment(new MPanel(), new MNode(0, hgCrossSection.NeutralAxisZoneMinZ),
        new MNode(maxX, hgCrossSection.NeutralAxisZoneMinZ), MEnumForm.Straight, 0.0, MEnumRotationDirection.NoRotation);
      var naSegObj = new MSegmentedObject();
      naSegObj.Segments.Add(naLine);
      var cutPoint = new MPoint();
      int intersectionCountFirst = 0;
      int intersectionCountSecond = 0;
      double curveDistanceForFirstIntersection = 0;
      double curveDistanceForSecondIntersection = 0;

      hgPlatePart.HgPlate.MPlate.Panel.Intersection(1, naSegObj, ref cutPoint, ref intersectionCountFirst,
        ref intersectionCountSecond, ref curveDistanceForFirstIntersection, ref curveDistanceForSecondIntersection);
      // The curve length of the cut point along the panel is returned, so the caller can split the
      // part's area by length.
      curLenSplit = hgPlatePart.HgPlate.MPlate.Panel.curLen(cutPoint);
      return RenewalZone.BNSplitZone;
    }
  }
}
