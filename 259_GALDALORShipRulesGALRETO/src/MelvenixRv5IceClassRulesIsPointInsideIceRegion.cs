/*
 * Builds the set of ice region borders for a ship's ice class and finds which region a point lies
 * in. GetAllIceRegionBorders reads the ice code and takes one of two branches. Polar classes get
 * bow, midbody and stern belts, plus intermediate and bottom regions depending on the class, the
 * ice breaker flag and the astern flag. All other classes get bow borders chosen by frame or plate
 * structure, plus optional upper bow, fore foot, lower bow and midbody/stern belts. Every border
 * passes through Add, and the point lookup is delegated to the shared rules class.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
  /// <summary>
  /// Collects the ice region borders of the MELVENIX RV5 rules that apply to the ship's ice class, and
  /// finds the region a point of a cross-section lies in. Borders are polygons in the profile plane
  /// (X, Z) in meters.
  /// </summary>
  public static class MelvenixRv5IceClassRulesIsPointInsideIceRegion
  {
    /// <summary>
    /// All RV5 ice regions of the ship's ice class; regions without a border (missing ship data) are
    /// left out. The ship data hold no service speed, so the Baltic upper bow belt is taken for the
    /// classes that have it at any speed.
    /// </summary>
    public static IceRegionBorders GetAllIceRegionBorders(CsisShipData csisMod, IceClassStructureType structure, double sternAndBowAdditionalExtend, double polarClassBottomRegionUpperZ)
    {
      var borders = new IceRegionBorders();
      // Without ship data or an ice code, an empty set is returned, never null.
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return borders;
      }

      int iceClass = csisMod.CVesselClassNotationsAttr.mIceCode;
      // The frame or plate choice only matters in the non-polar branch; the polar borders do not
      // depend on it.
      bool frames = structure == IceClassStructureType.Frames;
      double extend = sternAndBowAdditionalExtend;
      double bottomZ = polarClassBottomRegionUpperZ;
      if (MelvenixRv5IceClassRulesRegionBorders.IsPolarIceClass(iceClass))
      {
        bool isIceBreaker = IceClassRulesRegionBorders.CheckIfIceBreaker(csisMod);
        // Astern operation counts only when the flag is present and true. A missing value is
        // treated as false.
        bool astern = !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
        // Because the lookup returns the first matching border, this add order decides which
        // region wins where borders overlap.
        Add(borders, IceBeltRegion.Bow, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionBow(csisMod));
        if (MelvenixRv5IceClassRulesRegionBorders.HasPolarIntermediateBowIceBelt(iceClass))
        {
          Add(borders, IceBeltRegion.BowIntermediateIceBelt, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionBowIntermediateIceBelt(csisMod));
          Add(borders, IceBeltRegion.BowIntermediateLower, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionBowIntermediateLower(csisMod, bottomZ));
          Add(borders, IceBeltRegion.BowIntermediateBottom, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionBowIntermBottom(csisMod, bottomZ));
        }
        Add(borders, IceBeltRegion.Midbody, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionMidbodyIceBelt(csisMod));
        Add(borders, IceBeltRegion.MidbodyLower, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionMidbodyLower(csisMod, bottomZ));
        if (MelvenixRv5IceClassRulesRegionBorders.HasPolarMidbodyBottomIceRegion(iceClass, isIceBreaker))
        {
          Add(borders, IceBeltRegion.MidbodyBottom, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionMidbodyBottom(csisMod, bottomZ));
        }
        if (MelvenixRv5IceClassRulesRegionBorders.HasPolarSternIntermediateIceRegion(iceClass, astern))
        {
          Add(borders, IceBeltRegion.SternIntermediateIceBelt, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionSternIntermediateIceBelt(csisMod));
          Add(borders, IceBeltRegion.SternIntermediateLower, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionSternIntermediateLower(csisMod, bottomZ));
          Add(borders, IceBeltRegion.SternIntermediateBottom, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionSternIntermBottom(csisMod, bottomZ));
        }
        Add(borders, IceBeltRegion.Stern, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionSternIceBelt(csisMod, bottomZ, extend));
        Add(borders, IceBeltRegion.SternLower, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionSternLower(csisMod, bottomZ, extend));
        if (MelvenixRv5IceClassRulesRegionBorders.HasPolarSternBottomIceRegion(iceClass, isIceBreaker))
        {
          Add(borders, IceBeltRegion.SternBottom, MelvenixRv5IceClassRulesRegionBorders.PolarIceRegionSternBottom(csisMod, bottomZ, extend));
        }
        // The polar branch returns here, so polar and non-polar regions never end up in the same
        // set.
        return borders;
      }

      Add(borders, IceBeltRegion.Bow, frames ? MelvenixRv5IceClassRulesRegionBorders.IceRegionBowForFrame(csisMod, extend) : MelvenixRv5IceClassRulesRegionBorders.IceRegionBowForPlate(csisMod, extend));
      if (MelvenixRv5IceClassRulesRegionBorders.HasBalticUpperBowIceBelt(iceClass, 0))
      {
        Add(borders, IceBeltRegion.UpperBow, MelvenixRv5IceClassRulesRegionBorders.IceRegionUpperBow(csisMod, structure, extend));
      }
      if (MelvenixRv5IceClassRulesRegionBorders.HasBalticForeFootIceBelt(iceClass))
      {
        Add(borders, IceBeltRegion.ForeFoot, MelvenixRv5IceClassRulesRegionBorders.IceRegionForeFoot(csisMod, structure));
      }
      // Only ice code 3 gets the lower bow and bow bottom regions.
      if (iceClass == 3)
      {
        Add(borders, IceBeltRegion.LowerBow, MelvenixRv5IceClassRulesRegionBorders.IceRegionBowLower(csisMod, bottomZ));
        Add(borders, IceBeltRegion.BowBottom, MelvenixRv5IceClassRulesRegionBorders.IceRegionBowBottom(csisMod, bottomZ));
      }
      // Both midbody and stern belts are added under one check, so a class gets both or neither.
      if (MelvenixRv5IceClassRulesRegionBorders.HasMidbodyAndSternIceBelts(iceClass))
      {
        Add(borders, IceBeltRegion.Midbody, frames ? MelvenixRv5IceClassRulesRegionBorders.IceRegionMidbodyForFrame(csisMod) : MelvenixRv5IceClassRulesRegionBorders.IceRegionMidbodyForPlate(csisMod));
        Add(borders, IceBeltRegion.Stern, frames ? MelvenixRv5IceClassRulesRegionBorders.IceRegionSternForFrame(csisMod, extend) : MelvenixRv5IceClassRulesRegionBorders.IceRegionSternForPlate(csisMod, extend));
        Add(borders, IceBeltRegion.SternLower, MelvenixRv5IceClassRulesRegionBorders.BalticIceRegionSternLower(csisMod, bottomZ, extend));
      }
      return borders;
    }

    /// <summary>
    /// The first region whose border holds the point; None when no border does.
    /// </summary>
    public static IceBeltRegion GetIceBeltRegionForPoint(double xPosInMeter, MPoint point, IceRegionBorders borders)
    {
      // The call passes through unchanged, so both ice rule sets share one point-in-region test.
      return IceClassRulesIsPointInsideIceRegion.GetIceBeltRegionForPoint(xPosInMeter, point, borders);
    }

    private static void Add(IceRegionBorders borders, IceBeltRegion region, IceRegionPointCollection points)
    {
      // A border with fewer than three points cannot enclose an area, so it is skipped silently
      // and that region is simply missing from the set.
      if (points.Count >= 3)
      {
        borders.Add(new IceRegionBorder(region, points));
      }
    }
  }
}
