using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
  /// <summary>
  /// Collects the ice region borders that apply to the ship's ice class, and finds the region a
  /// point of a cross-section lies in. Borders are polygons in the profile plane (X, Z) in meters.
  /// </summary>
  public static class IceClassRulesIsPointInsideIceRegion
  {
    /// <summary>
    /// All ice regions of the ship's ice class; regions without a border (missing ship data) are
    /// left out. The ship data hold no service speed, so the Baltic upper bow belt is taken for the
    /// classes that have it at any speed.
    /// </summary>
    public static IceRegionBorders GetAllIceRegionBorders(CsisShipData csisMod, IceClassStructureType structure, double sternAndBowAdditionalExtend, double polarClassBottomRegionUpperZ)
    {
      var borders = new IceRegionBorders();
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return borders;
      }

      int iceClass = csisMod.CVesselClassNotationsAttr.mIceCode;
      bool frames = structure == IceClassStructureType.Frames;
      double extend = sternAndBowAdditionalExtend;
      double bottomZ = polarClassBottomRegionUpperZ;
      if (IceClassRulesRegionBorders.IsPolarIceClass(iceClass))
      {
        bool isIceBreaker = IceClassRulesRegionBorders.CheckIfIceBreaker(csisMod);
        bool astern = !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
        Add(borders, IceBeltRegion.Bow, IceClassRulesRegionBorders.PolarIceRegionBow(csisMod));
        if (IceClassRulesRegionBorders.HasPolarIntermediateBowIceBelt(iceClass))
        {
          Add(borders, IceBeltRegion.BowIntermediateIceBelt, IceClassRulesRegionBorders.PolarIceRegionBowIntermediateIceBelt(csisMod));
          Add(borders, IceBeltRegion.BowIntermediateLower, IceClassRulesRegionBorders.PolarIceRegionBowIntermediateLower(csisMod, bottomZ));
          Add(borders, IceBeltRegion.BowIntermediateBottom, IceClassRulesRegionBorders.PolarIceRegionBowIntermBottom(csisMod, bottomZ));
        }
        Add(borders, IceBeltRegion.Midbody, IceClassRulesRegionBorders.PolarIceRegionMidbodyIceBelt(csisMod));
        Add(borders, IceBeltRegion.MidbodyLower, IceClassRulesRegionBorders.PolarIceRegionMidbodyLower(csisMod, bottomZ));
        if (IceClassRulesRegionBorders.HasPolarMidbodyBottomIceRegion(iceClass, isIceBreaker))
        {
          Add(borders, IceBeltRegion.MidbodyBottom, IceClassRulesRegionBorders.PolarIceRegionMidbodyBottom(csisMod, bottomZ));
        }
        if (IceClassRulesRegionBorders.HasPolarSternIntermediateIceRegion(iceClass, astern))
        {
          Add(borders, IceBeltRegion.SternIntermediateIceBelt, IceClassRulesRegionBorders.PolarIceRegionSternIntermediateIceBelt(csisMod));
          Add(borders, IceBeltRegion.SternIntermediateLower, IceClassRulesRegionBorders.PolarIceRegionSternIntermediateLower(csisMod, bottomZ));
          Add(borders, IceBeltRegion.SternIntermediateBottom, IceClassRulesRegionBorders.PolarIceRegionSternIntermBottom(csisMod, bottomZ));
        }
        Add(borders, IceBeltRegion.Stern, IceClassRulesRegionBorders.PolarIceRegionSternIceBelt(csisMod, bottomZ, extend));
        Add(borders, IceBeltRegion.SternLower, IceClassRulesRegionBorders.PolarIceRegionSternLower(csisMod, bottomZ, extend));
        if (IceClassRulesRegionBorders.HasPolarSternBottomIceRegion(iceClass, isIceBreaker))
        {
          Add(borders, IceBeltRegion.SternBottom, IceClassRulesRegionBorders.PolarIceRegionSternBottom(csisMod, bottomZ, extend));
        }
        return borders;
      }

      Add(borders, IceBeltRegion.Bow, frames ? IceClassRulesRegionBorders.IceRegionBowForFrame(csisMod, extend) : IceClassRulesRegionBorders.IceRegionBowForPlate(csisMod, extend));
      if (IceClassRulesRegionBorders.HasBalticUpperBowIceBelt(iceClass, 0))
      {
        Add(borders, IceBeltRegion.UpperBow, IceClassRulesRegionBorders.IceRegionUpperBow(csisMod, structure, extend));
      }
      if (IceClassRulesRegionBorders.HasBalticForeFootIceBelt(iceClass))
      {
        Add(borders, IceBeltRegion.ForeFoot, IceClassRulesRegionBorders.IceRegionForeFoot(csisMod, structure));
      }
      if (iceClass == 3)
      {
        Add(borders, IceBeltRegion.LowerBow, IceClassRulesRegionBorders.IceRegionBowLower(csisMod, bottomZ));
        Add(borders, IceBeltRegion.BowBottom, IceClassRulesRegionBorders.IceRegionBowBottom(csisMod, bottomZ));
      }
      if (IceClassRulesRegionBorders.HasMidbodyAndSternIceBelts(iceClass))
      {
        Add(borders, IceBeltRegion.Midbody, frames ? IceClassRulesRegionBorders.IceRegionMidbodyForFrame(csisMod) : IceClassRulesRegionBorders.IceRegionMidbodyForPlate(csisMod));
        Add(borders, IceBeltRegion.Stern, frames ? IceClassRulesRegionBorders.IceRegionSternForFrame(csisMod, extend) : IceClassRulesRegionBorders.IceRegionSternForPlate(csisMod, extend));
        Add(borders, IceBeltRegion.SternLower, IceClassRulesRegionBorders.BalticIceRegionSternLower(csisMod, bottomZ, extend));
      }
      return borders;
    }

    /// <summary>
    /// The first region whose border holds the point (X = the cross-section position, Z = the
    /// point's height); None when no border does.
    /// </summary>
    public static IceBeltRegion GetIceBeltRegionForPoint(double xPosInMeter, MPoint point, IceRegionBorders borders)
    {
      foreach (IceRegionBorder border in borders)
      {
        if (IsInside(border.BorderPoints, xPosInMeter, point.Z))
        {
          return border.Region;
        }
      }
      return IceBeltRegion.None;
    }

    private static void Add(IceRegionBorders borders, IceBeltRegion region, IceRegionPointCollection points)
    {
      if (points.Count >= 3)
      {
        borders.Add(new IceRegionBorder(region, points));
      }
    }

    /// <summary>
    /// Even-odd rule: a ray from the point towards +X crosses the polygon's edges an odd number of
    /// times when the point is inside.
    /// </summary>
    private static bool IsInside(IceRegionPointCollection polygon, double x, double z)
    {
      bool inside = false;
      for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
      {
        IceRegionPoint a = polygon[i];
        IceRegionPoint b = polygon[j];
        if ((a.ZposInMeter > z) != (b.ZposInMeter > z)
            && x < (b.XposInMeter - a.XposInMeter) * (z - a.ZposInMeter) / (b.ZposInMeter - a.ZposInMeter) + a.XposInMeter)
        {
          inside = !inside;
        }
      }
      return inside;
    }
  }
}
