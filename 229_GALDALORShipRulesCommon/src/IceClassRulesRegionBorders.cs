/*
 * Builds hull ice-belt region outlines as ordered lists of (x, z) points from the ship data model,
 * and also supplies region short names, descriptions, ice-class predicates and a minimum forward
 * draft. Each public region method first checks for missing data. It then takes signed vertical
 * offsets from GetIceBeltExtension and adds border lines to the neighbouring regions through the
 * AddLineBetween… helpers; some of these pass through MoveAndAddPoints, which slides a line to its
 * offset heights and applies the capped setback. Heights come from the three-point waterlines read
 * by GetWaterLinePoints, either directly or through the piecewise linear lookup in
 * GetDraftInMeterAtXPos. The class holds no state apart from one constant, and the point order in
 * each list traces the outline in one direction, so switchOrder flags choose which end of a border
 * is added first.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
  /// <summary>
  /// Parametric definition of ice belts.
  /// </summary>
  public static class IceClassRulesRegionBorders
  {
    /// <summary>
    /// Stem rake threshold in degrees. Below it, IceRegionBow substitutes 70 degrees, and the
    /// raked-stem geometry in the bow, upper bow and fore-foot methods is used only at or above it.
    /// </summary>
    private const double MinimumRequiredStemAngleInDegrees = 10; 
    /// <summary>
    /// Get region short name
    /// </summary>
    /// <param name="region">region type</param>
    /// <returns>name string</returns>
    public static string GetIceBeltRegionShortName(int region)
    {
      // Starts empty, so an int outside the listed IceBeltRegion members falls through the switch
      // and yields an empty string; the cast itself does not check the range.
      string regionName = "";
      switch ((IceBeltRegion)region)
      {
        case IceBeltRegion.Bow:
          regionName = "B";
          break;
        case IceBeltRegion.Midbody:
          regionName = "M_i";
          break;
        case IceBeltRegion.Stern:
          regionName = "S_i";
          break;
        case IceBeltRegion.ForeFoot:
          regionName = "FF";
          break;
        case IceBeltRegion.UpperBow:
          regionName = "UB";
          break;
        case IceBeltRegion.LowerBow:
          regionName = "LB";
          break;
        case IceBeltRegion.BowIntermediateIceBelt:
          regionName = "BI_i";
          break;
        case IceBeltRegion.BowIntermediateLower:
          regionName = "BI_L";
          break;
        case IceBeltRegion.BowIntermediateBottom:
          regionName = "BI_b";
          break;
        case IceBeltRegion.MidbodyLower:
          regionName = "M_L";
          break;
        case IceBeltRegion.MidbodyBottom:
          regionName = "M_b";
          break;
        case IceBeltRegion.SternIntermediateIceBelt:
          regionName = "SI_i";
          break;
        case IceBeltRegion.SternIntermediateLower:
          regionName = "SI_L";
          break;
        case IceBeltRegion.SternIntermediateBottom:
          regionName = "SI_b";
          break;
        case IceBeltRegion.SternLower:
          regionName = "S_L";
          break;
        case IceBeltRegion.SternBottom:
          regionName = "S_b";
          break;
        case IceBeltRegion.BowBottom:
          regionName = "B_b";
          break;
      }
      return regionName;
    }

    /// <summary>
    /// Returns the enum member name; an int with no matching member comes back as its decimal
    /// digits (99 gives "99"), because Enum.ToString falls back to the numeric value.
    /// </summary>
    public static string GetIceBeltRegionLongName(int region)
    {
      return ((IceBeltRegion)region).ToString();
    }

    public static string GetIceBeltRegionDescription(int region)
    {
      // Same fall-through rule as the short name: ints outside the listed members produce an empty
      // description.
      string description = "";
      switch ((IceBeltRegion)region)
      {
        case IceBeltRegion.Bow:
          description = "Bow";
          break;
        case IceBeltRegion.Midbody:
          description = "Midbody Ice Belt";
          break;
        case IceBeltRegion.Stern:
          description = "Stern Ice Belt";
          break;
        case IceBeltRegion.ForeFoot:
          description = "Fore Foot";
          break;
        case IceBeltRegion.UpperBow:
          description = "Upper Bow";
          break;
        case IceBeltRegion.LowerBow:
          description = "Lower Bow";
          break;
        case IceBeltRegion.BowIntermediateIceBelt:
          description = "Bow Intermediate Ice Belt";
          break;
        case IceBeltRegion.BowIntermediateLower:
          description = "Bow Intermediate Lower";
          break;
        case IceBeltRegion.BowIntermediateBottom:
          description = "Bow Intermediate Bottom";
          break;
        case IceBeltRegion.MidbodyLower:
          description = "Midbody Lower";
          break;
        case IceBeltRegion.MidbodyBottom:
          description = "Midbody Bottom";
          break;
        case IceBeltRegion.SternIntermediateIceBelt:
          description = "Stern Intermediate Ice Belt";
          break;
        case IceBeltRegion.SternIntermediateLower:
          description = "Stern Intermediate Lower";
          break;
        case IceBeltRegion.SternIntermediateBottom:
          description = "Stern Intermediate Bottom";
          break;
        case IceBeltRegion.SternLower:
          description = "Stern Lower";
          break;
        case IceBeltRegion.SternBottom:
          description = "Stern Bottom";
          break;
        case IceBeltRegion.BowBottom:
          description = "Bow Bottom";
          break;
      }
      return description;
    }

    /// <summary>
    /// Reads the upper ice waterline height at an x position through the linear interpolation in
    /// GetDraftInMeterAtXPos; a null model gives 0.
    /// </summary>
    public static double GetUpperIceWaterLineDraftForThisCrossSection(double xPositionInMeter, CsisShipData csisMod)
    {
      return GetDraftInMeterAtXPos(xPositionInMeter, csisMod, IceWaterLine.Upper);
    }

    /// <summary>
    /// Lower ice waterline counterpart of the method above, with the same interpolation and null
    /// handling.
    /// </summary>
    public static double GetLowerIceWaterLineDraftForThisCrossSection(double xPositionInMeter, CsisShipData csisMod)
    {
      return GetDraftInMeterAtXPos(xPositionInMeter, csisMod, IceWaterLine.Lower);
    }

    /// <summary>
    /// Returns 0 when the model, the ice code or the upper-waterline displacement is missing.
    /// Otherwise the result is (2 + 0.00025 × displacement) × h, capped at 4h, where h comes from
    /// IceThicknessHoLevelTable10. Example: ice code 5 gives h = 0.8. A displacement of 4000 gives
    /// (2 + 1) × 0.8 = 2.4, while 10000 gives 4.5 × 0.8 = 3.6, which the cap cuts to 3.2.
    /// </summary>
    public static double GetMinimumAllowedForwardDraftInMeter(CsisShipData csisMod)
    {
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ||
         csisMod.CIceClassDataAttr.IsmIceDisplacementUpperWlNull())
      {
        return 0;
      }
      // An ice code outside 1–7 yields h = 0, so both the formula and the cap become 0.
      var thickness = IceThicknessHoLevelTable10(csisMod.CVesselClassNotationsAttr.mIceCode);
      double maxValue = 4 * thickness;
      double displacement = csisMod.CIceClassDataAttr.mIceDisplacementUpperWl;
      double minimumForwardDraft = (2.0 + 0.00025 * displacement) * thickness;
      if (minimumForwardDraft > maxValue)
      {
        minimumForwardDraft = maxValue;
      }

      return minimumForwardDraft;
    }

    /// <summary>
    /// Maps the ice code to a thickness in meters by a fixed table. Codes 3 and 4 share the largest
    /// value, and codes 1, 2 and 7 share the smallest. Anything else, including codes 8 and up,
    /// falls to 0.
    /// </summary>
    private static double IceThicknessHoLevelTable10(int iceClass)
    {
      switch (iceClass)
      {
        case 3:
        case 4:
          return 1.0;
        case 5:
          return 0.8;
        case 6:
          return 0.6;
        case 7:
        case 2:
        case 1:
          return 0.4;
        default:
          return 0.0;
      }
    }

    /// <summary>
    /// Selects which of the two waterline row tables GetWaterLinePoints reads; Upper is the default
    /// wherever a method takes this as an optional argument.
    /// </summary>
    internal enum IceWaterLine
    {
      Upper,
      Lower
    }

    /// <summary>
    /// Fills signed vertical offsets (positive adds height above a waterline, negative lowers below
    /// it) in layers. Basic values are set first, then replaced by the Table14 values for codes 3–7
    /// or by the polar values for codes 8 and up. Codes 1, 2 and anything below 1 keep the basic
    /// values. region matters only for codes 3–7 and isFrontOfBowRegion only for polar codes; each
    /// later layer overwrites both outputs completely.
    /// </summary>
    internal static void GetIceBeltExtension(int iceClass, IceClassStructureType plateOrFrame, IceBeltRegion region, bool isFrontOfBowRegion, out double upperPlateWlOffset, out double lowerPlateWlOffset)
    {
      // Assigning the basic values first guarantees both out parameters are set even when neither
      // branch below applies.
      GetIceBeltExtensionForBasicPt6Ch6Sec1(plateOrFrame, out upperPlateWlOffset, out lowerPlateWlOffset);
      if (iceClass >= 3 && iceClass <= 7)
      {
        GetIceBeltExtensionForBalticPt6Ch6Sec2Table14(iceClass, plateOrFrame, region, out upperPlateWlOffset, out lowerPlateWlOffset);
      }

      if (iceClass >= 8)
      {
        GetIceBeltExtensionForPolarPt6Ch6Sec5Figure1AndFigure6(iceClass, isFrontOfBowRegion, out upperPlateWlOffset, out lowerPlateWlOffset);
      }
    }

    /// <summary>
    /// Plates get +0.40 / -0.50 and frames +0.62 / -1.00; any structure type other than Frames
    /// receives the plate values.
    /// </summary>
    private static void GetIceBeltExtensionForBasicPt6Ch6Sec1(IceClassStructureType plateOrFrame, out double upperWlOffset, out double lowerWlOffset)
    {
      upperWlOffset = 0.40;
      lowerWlOffset = -0.50;
      if (plateOrFrame == IceClassStructureType.Frames)
      {
        upperWlOffset = 0.62;
        lowerWlOffset = -1.00;
      }
    }

    /// <summary>
    /// Starts from +0.4 / -0.5 and refines the pair by ice code, structure type and region.
    /// Example: code 4 plates give +0.6 / -1.2 in Midbody and +0.6 / -1.0 in Stern; code 5 frames
    /// give +1.0 / -1.3 in Midbody. An unmatched code or structure type keeps the starting pair.
    /// </summary>
    private static void GetIceBeltExtensionForBalticPt6Ch6Sec2Table14(int iceClass, IceClassStructureType plateOrFrame, IceBeltRegion region, out double upperWlOffset, out double lowerWlOffset)
    {
      upperWlOffset = 0.4;
      lowerWlOffset = -0.5;
      // Ice Class IC and IB  regions regions  Region type Table  Region  plate/Frame Vertical extension (m) Above TF aboveTF below TF below TF
      // B1_0 ApproxBow,fore foot region, upper bow and lower bow  
      // M_i  Midbody 
      // S_i Stern 
      // FF Fore foot
      // UB Upper
      // LB Lower bow
      if (plateOrFrame == IceClassStructureType.Plates)
      {
        if ((iceClass == 4) || (iceClass == 3))
        {
          upperWlOffset = 0.6;
          // Only Bow and Midbody take the deeper lower edge here; every other region, including
          // the intermediate, lower and bottom ones, gets -1.0.
          if ((region == IceBeltRegion.Bow) || (region == IceBeltRegion.Midbody))
          {
            lowerWlOffset = -1.2;
          }
          else
          {
            lowerWlOffset = -1.0;
          }
        }
        else if (iceClass == 5)
        {        
          upperWlOffset = 0.5;
          // For this code only Bow differs; Midbody and Stern share -0.75.
          if (region == IceBeltRegion.Bow)
          {
            lowerWlOffset = -0.9;
          }
          else
          {
            lowerWlOffset = -0.75;
          }
        }
        else if ((iceClass == 6) || (iceClass == 7))
        {
          upperWlOffset = 0.4;
          // Same split as code 5 with smaller values: Bow gets -0.7 and every other region -0.6.
          if (region == IceBeltRegion.Bow)
          {
            lowerWlOffset = -0.7;
          }
          else
          {
            lowerWlOffset = -0.6;
          }
        }
      }
      // Plates
      // Frames
      else if (plateOrFrame == IceClassStructureType.Frames)
      {
        // Frames distinguish three cases on the lower edge: Bow is deepest, then Midbody, then all
        // remaining regions share the shallowest value.
        if ((iceClass == 4) || (iceClass == 3))
        {      
          upperWlOffset = 1.2;
          if (region == IceBeltRegion.Bow)
          {     
            lowerWlOffset = -2.4;
          }
          else if (region == IceBeltRegion.Midbody)
          {
            lowerWlOffset = -2.0;
          }
          else
          {
            lowerWlOffset = -1.6;
          }
        }
        else if ((iceClass == 5) || (iceClass == 6) || (iceClass == 7))
        {     
          // Codes 5, 6 and 7 share one frame table, whereas for plates code 5 has its own values.
          upperWlOffset = 1.0;
          if (region == IceBeltRegion.Bow)
          {
            lowerWlOffset = -1.6;
          }
          else if (region == IceBeltRegion.Midbody)
          {
            lowerWlOffset = -1.3;
          }
          else
          {
            lowerWlOffset = -1.0;
          }
        }
        else if ((iceClass == 2) || (iceClass == 1))
        {          
          // Same pair as the basic frame values in GetIceBeltExtensionForBasicPt6Ch6Sec1.
          upperWlOffset = 0.6200;
          lowerWlOffset = -1.0;
        }
      }
    }

    /// <summary>
    /// Polar offsets depend on neither structure type nor region. The default is +1.5 / -1.5. The
    /// upper offset is raised to 2.0 when isFrontOfBowRegion is set, even for codes 12 and up;
    /// otherwise it is lowered to 1.0 for codes 12 and up. Example: code 12 outside the
    /// front-of-bow case gives +1.0 / -1.5.
    /// </summary>
    private static void GetIceBeltExtensionForPolarPt6Ch6Sec5Figure1AndFigure6(int iceClass, bool isFrontOfBowRegion, out double upperPlateWlOffset, out double lowerPlateWlOffset)
    {
      upperPlateWlOffset = 1.5;
      lowerPlateWlOffset = -1.5;
      if (isFrontOfBowRegion)
      {
        upperPlateWlOffset = 2.0;
      }
      else if (iceClass >= 12)
      {
        upperPlateWlOffset = 1.0;
      }
    }

    /// <summary>
    /// Horizontal setback used to move a region border line: 0.04 × rule length, capped at 6 for
    /// codes 3–5 and at 5 for codes 2, 6 and 7. Other codes, including 1 and all polar codes, are
    /// not capped. Example: L = 200 gives 8, which is cut to 6 for code 4 and to 5 for code 6 but
    /// stays 8 for code 9; L = 100 gives 4 for every code.
    /// </summary>
    private static double GetAftOffsetForBorderLineBetweenIceBeltRegions(int iceClass, double lengthLrule)
    {
      double aftOffset = 0.04 * lengthLrule;
      if ((iceClass == 3) || (iceClass == 4) || (iceClass == 5))
      {
        if (aftOffset > 6)
        {
          aftOffset = 6;
        }
          
      }
      if ((iceClass == 6) || (iceClass == 7) || (iceClass == 2))
      {
        if (aftOffset > 5)
        {
          aftOffset = 5;
        }          
      }
      return aftOffset;
    }


    /// <summary>
    /// True for every code above 2, so polar codes also report midbody and stern belts.
    /// </summary>
    public static bool HasMidbodyAndSternIceBelts(int iceClass)
    {
      return iceClass > 2;
    }

    /// <summary>
    /// Only codes 3 and 4 get a fore-foot belt.
    /// </summary>
    public static bool HasBalticForeFootIceBelt(int iceClass)
    {
      return (iceClass == 3) || (iceClass == 4);
    }

    /// <summary>
    /// Code 3 has the belt at any speed; codes 4 and 5 have it only at a service speed of 18 knots
    /// or more; all other codes do not have it.
    /// </summary>
    public static bool HasBalticUpperBowIceBelt(int iceClass, double serviceSpeedInKnots)
    {
      if (iceClass == 3)
        return true;
      if (((iceClass == 4) || (iceClass == 5))
          && (serviceSpeedInKnots >= 18.0))
        return true;

      return false;
    }

    /// <summary>
    /// Codes 8 and above count as polar; several builders below switch to polar geometry at the
    /// same threshold.
    /// </summary>
    public static bool IsPolarIceClass(int iceClass)
    {
      return iceClass >= 8;
    }

    /// <summary>
    /// Same condition as IsPolarIceClass, so every polar code has the intermediate bow belt.
    /// </summary>
    public static bool HasPolarIntermediateBowIceBelt(int iceClass)
    {
      if (iceClass >= 8)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// An icebreaker has this region regardless of code; otherwise only codes 8–10 do.
    /// </summary>
    public static bool HasPolarMidbodyBottomIceRegion(int iceClass, bool isIcebreaker)
    {
      if (isIcebreaker || ((iceClass >= 8) && (iceClass <= 10)))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// An icebreaker has this region regardless of code; otherwise codes 8–12 do, a wider range
    /// than for the midbody bottom.
    /// </summary>
    public static bool HasPolarSternBottomIceRegion(int iceClass, bool isIcebreaker)
    {
      if (isIcebreaker || ((iceClass >= 8) && (iceClass <= 12)))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Requires both a polar code and astern operation; the icebreaker flag plays no part here.
    /// </summary>
    public static bool HasPolarSternIntermediateIceRegion(int iceClass, bool asternOperation)
    {
      if ((iceClass >= 8) && asternOperation)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the aft x of the upper bow belt. Code 3 uses angleZeroDegreePos minus the capped
    /// setback; codes 4 and 5 use Lpp minus 0.2 × rule length; any other code returns Lpp itself,
    /// which leaves the belt with no length. Example: code 4 with Lpp 150 and L 148 gives 150 -
    /// 29.6 = 120.4. IceRegionUpperBow passes the upper waterline's parallel-forward x as
    /// angleZeroDegreePos.
    /// </summary>
    public static double GetBalticUpperBowRegionAftPosition(int iceClass, double angleZeroDegreePos, double lengthLpp, double lengthLrule)
    {
      if (iceClass == 3)
      {
        return angleZeroDegreePos - GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthLrule);
      }

      if ((iceClass == 5) || (iceClass == 4))
      {
        return  lengthLpp-0.2*lengthLrule;
      }
      return lengthLpp;
    }

    /// <summary>
    /// The polar bow aft end is the larger of 0.55 × L and the 10-degree x position. Example: L 100
    /// with the 10-degree point at 60 gives 60, and with it at 40 gives 55. Non-polar codes return
    /// 0.
    /// </summary>
    public static double GetPolarBowRegionAftPosition(int iceClass, double angle10DegreePos, double rulelengthL)
    {
      if (iceClass >= 8)
      {
        return System.Math.Max((0.55 * rulelengthL), angle10DegreePos);  
      }
      return 0;
    }

    /// <summary>
    /// Starts from GetPolarSternRegionFwdPosition; with astern operation the result is pushed
    /// forward to at least aftParallelPos + 0.04 × L. Example: aftParallelPos 30, L 100, no
    /// icebreaker or pods gives a stern boundary of max(21, 15) = 21, and astern raises it to
    /// max(21, 34) = 34. Without astern operation the two boundaries coincide. Non-polar codes
    /// return 0.
    /// </summary>
    public static double GetPolarSternIntermediateRegionFwdPosition(int iceClass, double aftParallelPos, double ruleLengthL, bool operatesAstern,
      bool hasIceBreakerNotation, bool hasAzPoddedPropellers)
    {
      if (iceClass >= 8)
      {
        var fwdBoundary = GetPolarSternRegionFwdPosition(iceClass, aftParallelPos, ruleLengthL, hasIceBreakerNotation, hasAzPoddedPropellers);
        if (operatesAstern)
        {
          return System.Math.Max(fwdBoundary, aftParallelPos + 0.04 * ruleLengthL);
        }
        return fwdBoundary;
      }
      return 0;
    }

    /// <summary>
    /// The base value is 0.7 × aftParallelPos. For an icebreaker or podded propulsion it is
    /// replaced by aftParallelPos + 0.04 × L, and the result is then floored at 0.15 × L. Example:
    /// aftParallelPos 30 and L 100 give max(21, 15) = 21, or max(34, 15) = 34 with pods. The single
    /// | evaluates both flags but gives the same result as ||.
    /// </summary>
    public static double GetPolarSternRegionFwdPosition(int iceClass, double aftParallelPos, double ruleLengthL, bool hasIceBreakerNotation, bool hasAzPoddedPropellers)
    {
      if (iceClass >= 8)
      {
        var result = 0.7 * aftParallelPos;
        if (hasIceBreakerNotation | hasAzPoddedPropellers)
        {
          result = aftParallelPos + 0.04 * ruleLengthL;
        }
        var minimumPosition = 0.15 * ruleLengthL;
        return System.Math.Max(result, minimumPosition);
      }
      return 0;
    }

    /// <summary>
    /// Bow for Plate
    /// </summary>
    /// <param name="csisMod">CSIS model</param>
    /// <returns>bow region point collection for plate</returns>
    public static IceRegionPointCollection IceRegionBowForPlate(CsisShipData csisMod, double addFwdExtend = 0)
    {
      // If no data enterd.
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        // A null model or a missing ice code yields an empty outline.
        return new IceRegionPointCollection();
      }

      double upperPlateWlOffset;
      double lowerPlateWlOffset;
      // Bow plate offsets go to IceRegionBow with the polar forward offset left at 0, so the
      // general bow outline is built even for polar codes, using their polar offset pair.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.Bow, false, out upperPlateWlOffset, out lowerPlateWlOffset);
      return IceRegionBow(csisMod, upperPlateWlOffset, lowerPlateWlOffset, 0, addFwdExtend);
    }

    /// <summary>
    /// Bow for Frame
    /// </summary>
    /// <param name="csisMod">CSIS model</param>
    /// <returns>bow region point collection for frame</returns>
    public static IceRegionPointCollection IceRegionBowForFrame(CsisShipData csisMod, double addFwdExtend = 0)
    {
      // If no data enterd.
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }

      double upperWlOffset;
      double lowerWlOffset;
      var iceCode = csisMod.CVesselClassNotationsAttr.mIceCode;
      GetIceBeltExtension(iceCode, IceClassStructureType.Frames, IceBeltRegion.Bow, false, out upperWlOffset, out lowerWlOffset);
      // Codes 3 and 4 make the frame belt reach down to the bow double bottom. IceRegionBow and
      // AddLineBetweenBowAndMidbodyRegions then rewrite the lower offset so the lower edge sits at
      // mBowDblBottomHeight (1 when missing) instead of below the lower waterline.
      var isFrameToDblBottom = (iceCode == 3) || (iceCode == 4);
      return IceRegionBow(csisMod, upperWlOffset, lowerWlOffset, 0, addFwdExtend, isFrameToDblBottom);
    }
    
    public static IceRegionPointCollection PolarIceRegionBow(CsisShipData csisMod)
    {
      // If no data enterd.
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double upperPlateWlOffset;
      double lowerPlateWlOffset;
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.Bow, false, out upperPlateWlOffset, out lowerPlateWlOffset);
      // A positive fwdUpperOffsetPolarClass switches IceRegionBow into polar mode. The lower edge
      // drops to z = 0, the aft end moves to GetPolarBowRegionAftPosition, and the upper offset at
      // the stem becomes at least 2.0.
      return IceRegionBow(csisMod, upperPlateWlOffset, lowerPlateWlOffset, 2.0);
    }

    public static IceRegionPointCollection PolarIceRegionBowIntermediateIceBelt(CsisShipData csisMod)
    {
      // If no data enterd.
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }

      double upperWlOffset;
      double lowerWlOffset;
      // Polar offsets for this belt are +1.5 / -1.5, or +1.0 / -1.5 for codes 12 and up, since
      // isFrontOfBowRegion is false.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.BowIntermediateIceBelt, false, out upperWlOffset, out lowerWlOffset);
      IceRegionPointCollection points = new IceRegionPointCollection();
      // Without mLrule the border positions cannot be computed, so the empty collection is
      // returned after the offsets have been read.
      if (csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
      {
        return points;
      }
        
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.mLrule;
      double xPosition = 0;
      // Aft border: a vertical line at the upper parallel-forward x (default 4) minus the setback,
      // running from upper waterline + upper offset down to lower waterline + lower offset. With
      // switchOrder false the top point is added first, so points[0] is the aft top and its x
      // bounds the knuckle tests below.
      AddLineBetweenPolarBowIntermAndMidBodyRegions(csisMod, points, ruleLengthL, upperWlOffset, lowerWlOffset, false);
      double xPosAfter10DegreeAngle;
      // Front line
      // Get the first point in front
      var xPositionMidfirst = points[0].XposInMeter;
      // xPosition is 0, so this is the 10-degree x position, with a fallback of 4.5 when it is
      // missing.
      var xPosition0degree = (csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull()
       ? 4.5 : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX) - xPosition;
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // The lower waterline's middle point is inserted only when it lies strictly between the two
      // borders, so the bottom edge follows the waterline's bend rather than a straight chord.
      if ((waterLineX2 > xPositionMidfirst) && (waterLineX2 < xPosition0degree))
      {
        points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
      }

      // Forward border at the 10-degree x. switchOrder true adds the lower point before the upper
      // one, continuing the outline around the region. It also keeps the lower point on lower
      // waterline + offset instead of moving it to z = 0.
      AddLineBetweenPolarBowAndBowIntermRegions(csisMod, points, upperWlOffset, lowerWlOffset, out xPosAfter10DegreeAngle, true, false);
      GetWaterLinePoints(csisMod, IceWaterLine.Upper, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // The upper waterline's middle point closes the top edge back toward points[0], under the
      // same strict range test.
      if ((waterLineX2 > xPositionMidfirst) && (waterLineX2 < xPosition0degree))
      {
        points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + upperWlOffset));
      }

      return points;
    }

    public static IceRegionPointCollection PolarIceRegionBowIntermediateLower(CsisShipData csisMod, double bottomUpperZ = 0)
    {
      // If no data enterd.
      if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }

      double upperWlOffset;
      double lowerWlOffset;
      // Same polar offset pair as the belt above; only the lower offset is used, and it forms the
      // top edge of this region.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.BowIntermediateLower, false, out upperWlOffset, out lowerWlOffset);
      IceRegionPointCollection points = new IceRegionPointCollection();
      if (csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
      {
        return points;
      }

      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.mLrule;
      // isLower true turns the aft border into a line from the belt's lower edge (lower waterline
      // + lower offset) down to bottomUpperZ. points[0] is that top point and points[1] the bottom
      // one.
      AddLineBetweenPolarBowIntermAndMidBodyRegions(csisMod, points, ruleLengthL, upperWlOffset, lowerWlOffset, false, true, bottomUpperZ);
      double xPosAfter10DegreeAngle;
      // The forward border at the 10-degree x is added bottom first (switchOrder true), so
      // points[2] is at bottomUpperZ and points[3] on the belt's lower edge.
      AddLineBetweenPolarBowAndBowIntermRegions(csisMod, points, upperWlOffset, lowerWlOffset, out xPosAfter10DegreeAngle, true, true, bottomUpperZ);
      // Horizontal line max constraint
      var xPositionMidfirst = points[0].XposInMeter;
      // points[3] exists because each of the two border helpers adds exactly two points; its x is
      // the forward limit for the knuckle test.
      var xPositionMidLast = points[3].XposInMeter;
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      if ((waterLineX2 > xPositionMidfirst))
      {
        if (waterLineX2 < xPositionMidLast)
        {
          points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
        }
      }
      // If the belt's lower edge at the aft border lies below bottomUpperZ, the region would be
      // inverted, so an empty list is returned. Example: a lower draft of 8 with offset -1.5 gives
      // 6.5; with bottomUpperZ 7 the result is empty.
      if (points[0].ZposInMeter < points[1].ZposInMeter)
      {
        return new IceRegionPointCollection();
      }
      return points;
    }

    /// <summary>
    /// Builds the border line between bow and midbody. For polar codes without switchOrder it
    /// delegates to the polar bow/intermediate border at the 10-degree x and reports a setback of
    /// 0. Otherwise the line runs from the upper waterline at its parallel-forward x (default 4) to
    /// the lower waterline at its own (default 3), or at the upper x for polar codes.
    /// MoveAndAddPoints then shifts the line by the setback and onto the offset heights. The lpp
    /// parameter feeds only the setback; IceRegionMidbody passes the rule length here.
    /// </summary>
    private static void AddLineBetweenBowAndMidbodyRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, double lpp, double uiwlOffsetInMeter, double liwlOffsetInMeter, out double dxAftOffset, bool switchOrder = false, bool isFrameToDblBottom = false)
    {
      var iceClass = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;     // Number for Ice Class
      if (iceClass > 7 && !switchOrder)
      {
        AddLineBetweenPolarBowAndBowIntermRegions(csisMod, iceBorderPoints, uiwlOffsetInMeter, liwlOffsetInMeter, out dxAftOffset);
        return;
      }

      // The setback is also returned to the caller; IceRegionBow derives the aft bound of its
      // lower knuckle test from it.
      dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lpp);
      var uiwlParallelFwdX = csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 4.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
      var liwlParallelFwdX = csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelFwdX; 
      var uppPosition = uiwlParallelFwdX;
      var uppDraft = GetDraftInMeterAtXPos(uppPosition, csisMod, IceWaterLine.Upper);
      IceRegionPoint uiwlPoint = new IceRegionPoint(uppPosition, uppDraft);
      //
      var lowPosition = liwlParallelFwdX;
      // Polar codes use a vertical border: both ends share the upper point's x.
      if (iceClass > 7)
      {
        lowPosition = uppPosition;
      }
      var lowDraft = GetDraftInMeterAtXPos(lowPosition, csisMod, IceWaterLine.Lower);
      // Frames down to the double bottom: the lower offset is rewritten so that lower draft +
      // offset equals the double-bottom height. Example: a lower draft of 7 and a height of 1.5
      // give an offset of -5.5, and MoveAndAddPoints places the point at 7 - 5.5 = 1.5.
      if (isFrameToDblBottom)
      {
        var bowDblBottomHeight = csisMod.CIceClassDataAttr.IsmBowDblBottomHeightNull() ? 1 : csisMod.CIceClassDataAttr.mBowDblBottomHeight;
        liwlOffsetInMeter = -(lowDraft - bowDblBottomHeight);
      }
      var liwlPoint = new IceRegionPoint(lowPosition, lowDraft);
      MoveAndAddPoints(csisMod, iceBorderPoints, uiwlPoint, liwlPoint, uiwlOffsetInMeter, liwlOffsetInMeter, dxAftOffset, switchOrder, isFrameToDblBottom);
    }

    /// <summary>
    /// Polar border at the 10-degree x (default 4.5), with the setback fixed at 0. Without
    /// switchOrder the lower point lands at z = 0, because draft2 is set to -offset and draft2 +
    /// offset cancels: an offset of -1.5 gives draft2 1.5 and z 0. With switchOrder the lower point
    /// stays on lower waterline + offset.
    /// </summary>
    private static void AddLineBetweenPolarBowAndBowIntermRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, double uiwlOffsetInMeter, double liwlOffsetInMeter, out double dxAftOffset, bool switchOrder = false, bool isLowerRegion = false, double bottomUpperZ = 0)
    {
      dxAftOffset = 0;
      var position = (csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull() ? 4.5 : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX) - dxAftOffset;
      var draft = GetDraftInMeterAtXPos(position, csisMod, IceWaterLine.Upper);
      var uiwlPoint = new IceRegionPoint(position, draft + uiwlOffsetInMeter);
      //
      var position2 = position;
      var draft2 = GetDraftInMeterAtXPos(position2, csisMod, IceWaterLine.Lower);
      if (!switchOrder)
      {
        draft2 = 0 - liwlOffsetInMeter;
      }
      var liwlPoint = new IceRegionPoint(position2, draft2 + liwlOffsetInMeter);
      // Lower regions reuse the belt's lower edge as their top point and bottomUpperZ as their
      // bottom point, both at the same x.
      if (isLowerRegion)
      {
        uiwlPoint = new IceRegionPoint(position2, draft2 + liwlOffsetInMeter);
        liwlPoint = new IceRegionPoint(position, bottomUpperZ);
      }

      // The adding order decides the direction the outline travels; callers pick it so the border
      // joins the points they added before.
      if (switchOrder)
      {
        iceBorderPoints.Add(liwlPoint);
        iceBorderPoints.Add(uiwlPoint);
      }
      else
      {
        iceBorderPoints.Add(uiwlPoint);
        iceBorderPoints.Add(liwlPoint);
      }
    }

    /// <summary>
    /// Polar border between the intermediate bow region and midbody. It is vertical, at the upper
    /// parallel-forward x (default 4) minus the setback computed from the lpp parameter, which
    /// callers fill with the rule length. Example: code 9 with L 100 gives an uncapped setback of
    /// 4, so a parallel-forward x of 120 puts the border at 116.
    /// </summary>
    private static void AddLineBetweenPolarBowIntermAndMidBodyRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, double lpp, double uiwlOffsetInMeter, double liwlOffsetInMeter,
    bool switchOrder = false, bool isLower = false, double bottomUpperZ = 0)
    {
      var aftOffsetInMeter = GetAftOffsetForBorderLineBetweenIceBeltRegions(csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode, lpp);
      var position = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 4.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX) - aftOffsetInMeter;
      var draft = GetDraftInMeterAtXPos(position, csisMod, IceWaterLine.Upper);
      var uiwlPoint = new IceRegionPoint(position, draft + uiwlOffsetInMeter);
      //
      var position2 = position;
      var draft2 = GetDraftInMeterAtXPos(position2, csisMod, IceWaterLine.Lower);
      var liwlPoint = new IceRegionPoint(position2, draft2 + liwlOffsetInMeter);
      // For lower regions the top point becomes the belt's lower edge and the bottom point sits at
      // bottomUpperZ.
      if (isLower)
      {
        uiwlPoint = liwlPoint;
        liwlPoint = new IceRegionPoint(position, bottomUpperZ);
      }
      if (switchOrder)
      {
        iceBorderPoints.Add(liwlPoint);
        iceBorderPoints.Add(uiwlPoint);
      }
      else
      {
        iceBorderPoints.Add(uiwlPoint);
        iceBorderPoints.Add(liwlPoint);
      }
    }

    // Ice region for bow
    private static IceRegionPointCollection IceRegionBow(CsisShipData csisMod, double uiwlOffsetInMeter, double liwlOffsetInMeter, double fwdUpperOffsetPolarClass = 0, double addFwdExtend = 0, bool isFrameToDblBottom = false)
    {
      // Builds the bow outline point by point. It starts with the forward top at the stem, then
      // the optional extension and knuckle points along the top edge. Next come the bow/midbody
      // border (top, then bottom), the optional knuckle and extension points along the bottom
      // edge, and finally the forward bottom at the stem. The list therefore traces the outline in
      // one direction.
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if ((csisMod == null) || (csisMod.CVesselPrincipleDataAttr.IsmLppNull()))
      {
        return iceBorderPoints;
      }

      double lpp = csisMod.CVesselPrincipleDataAttr.mLpp;
      double position;
      double aftOffsetOfPolarClass = 0;
      // Stem rake in degrees, 90 when missing. Zero or negative values become 90, and anything
      // under the 10-degree minimum becomes 70, so angles under 10 degrees never reach the tangent
      // below.
      double shipsideAngleDegree = csisMod.CIceClassDataAttr.IsmStemRakeAtClNull()
        ? 90.0 : csisMod.CIceClassDataAttr.mStemRakeAtCl;
      if (shipsideAngleDegree <= 0.0)
      {
        shipsideAngleDegree = 90.0;
      }

      if (shipsideAngleDegree < MinimumRequiredStemAngleInDegrees)
      {
        shipsideAngleDegree = 70; // Insufficient stem angle.
      }
            
      var shipsideAngle = shipsideAngleDegree * System.Math.PI / 180;
      // Stem heights: both waterlines are read at x = Lpp, the forward end.
      var topDraft = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Upper);
      var botDraft = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Lower);
      // Same double-bottom rule as in AddLineBetweenBowAndMidbodyRegions: botDraft + offset equals
      // the double-bottom height (default 1).
      if (isFrameToDblBottom)
      {
        var bowDblBottomHeight = csisMod.CIceClassDataAttr.IsmBowDblBottomHeightNull() ? 1 : csisMod.CIceClassDataAttr.mBowDblBottomHeight;
        liwlOffsetInMeter = bowDblBottomHeight - botDraft;
      }

      var uiwlParallelFwdX = csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 4.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
      var isPolarBow = false;
      // Polar mode: the lower edge is the keel line z = 0, since botDraft and the offset are both
      // 0. The aft end moves to GetPolarBowRegionAftPosition, with the 10-degree x defaulting to
      // 6.0 and the rule length to Lpp. That value replaces uiwlParallelFwdX as the aft bound of
      // the upper knuckle test.
      if (fwdUpperOffsetPolarClass > 0)
      {
        isPolarBow = true;
        botDraft = 0;
        liwlOffsetInMeter = 0;
        var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? lpp : csisMod.CVesselPrincipleDataAttr.mLrule;
        var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
        var angle10Position = csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull() ? 6.0 : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX;
        aftOffsetOfPolarClass = GetPolarBowRegionAftPosition(iceCode, angle10Position, ruleLengthL);
        uiwlParallelFwdX = aftOffsetOfPolarClass;
      }

      var t = csisMod.CVesselPrincipleDataAttr.IsmTNull() ? 0.0 : csisMod.CVesselPrincipleDataAttr.mT;
      double offsetInMeterAtUpperPoint2 = 0;
      IceRegionPoint tuiPoint;
      IceRegionPoint tliPoint;
      // Raked stem: each stem point is moved forward by (height - t) / tan(angle), where t is mT
      // or 0. Example: at 45 degrees with t 9, a top height of 10 puts the top point at Lpp + 1
      // and a bottom height of 7 puts it at Lpp - 2. Angles within 0.5 degrees of 90 count as
      // vertical.
      if ((shipsideAngleDegree >= MinimumRequiredStemAngleInDegrees) && (System.Math.Abs(shipsideAngleDegree - 90) > 0.5))
      {
        var dZ = (topDraft - t) / System.Math.Tan(shipsideAngle);
        offsetInMeterAtUpperPoint2 = (botDraft - t) / System.Math.Tan(shipsideAngle);
        var uiOfpt = new IceRegionPoint(lpp + dZ, topDraft);
        var liOfpt = new IceRegionPoint(lpp + offsetInMeterAtUpperPoint2, botDraft);

        IceRegionPointCollection tempIceBorderPoints = new IceRegionPointCollection();
        // MoveAndAddPoints with no setback slides both stem points along the stem line to their
        // offset heights. A temporary list captures the two results so they can be placed at
        // opposite ends of the outline. The upper offset is at least fwdUpperOffsetPolarClass.
        MoveAndAddPoints(csisMod, tempIceBorderPoints, uiOfpt, liOfpt, System.Math.Max(uiwlOffsetInMeter, fwdUpperOffsetPolarClass), liwlOffsetInMeter, 0, false, false, isPolarBow);
        tuiPoint = tempIceBorderPoints[0];
        tliPoint = tempIceBorderPoints[1];
      }
      else
      {
        // Vertical stem: both points sit at Lpp plus the forward extension.
        position = lpp + addFwdExtend;
        tuiPoint = new IceRegionPoint(position, topDraft + System.Math.Max(uiwlOffsetInMeter, fwdUpperOffsetPolarClass));
        tliPoint = new IceRegionPoint(position, botDraft + liwlOffsetInMeter);
      }

      iceBorderPoints.Add(tuiPoint);

      // With a forward extension, the top edge passes back through the stem line at Lpp.
      if (addFwdExtend > 0)
      {
        iceBorderPoints.Add(new IceRegionPoint(lpp, topDraft + System.Math.Max(uiwlOffsetInMeter, fwdUpperOffsetPolarClass)));
      }

      // Horizontal line min constraint depending on upper OR lower surface
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Upper, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // The upper knuckle point is added only when it lies strictly between the aft bound and Lpp.
      // It uses the plain upper offset, not the polar stem minimum.
      if ((waterLineX2 > uiwlParallelFwdX) && (waterLineX2 < lpp))
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + uiwlOffsetInMeter));
      }
      // Adds the aft border (top, then bottom) and returns the setback in position, which is
      // reused just below.
      AddLineBetweenBowAndMidbodyRegions(csisMod, iceBorderPoints, lpp, uiwlOffsetInMeter, liwlOffsetInMeter, out position, false, isFrameToDblBottom); //out aftOffset
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      var liwlParallelFwdX = csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
      // Aft bound for the lower knuckle test: the lower parallel-forward x (default 3) minus the
      // setback. Polar mode replaces it with the polar aft end and puts the point at z = 0. Frames
      // to the double bottom keep the point at the double-bottom height.
      var position2 = liwlParallelFwdX - position;
      var draft2 = waterLineT2 + liwlOffsetInMeter;
      if (fwdUpperOffsetPolarClass > 0)
      {
        draft2 = 0;
        position2 = aftOffsetOfPolarClass;
      }
      else if (isFrameToDblBottom)
      {
        draft2 = botDraft + liwlOffsetInMeter;
      }
      // Horizontal line min constraint.
      if ((waterLineX2 > position2) && (waterLineX2 < (lpp + offsetInMeterAtUpperPoint2)))
      {
        // The forward bound of this test is the bottom stem point's x, Lpp +
        // offsetInMeterAtUpperPoint2, so a stem raked aft at the bottom also narrows the knuckle
        // range.
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, draft2));
      }

      // The stem point at Lpp on the bottom edge is added when the forward extension exceeds the
      // bottom point's aft shift. Example: a bottom shift of -2 with no extension tests 0 > 2,
      // which is false, so the outline runs straight to the raked bottom point. A shift of +1 adds
      // the point even without an extension. A vertical stem adds it only when addFwdExtend is
      // positive.
      if (addFwdExtend > -offsetInMeterAtUpperPoint2)
      {
        iceBorderPoints.Add(new IceRegionPoint(lpp, botDraft + liwlOffsetInMeter));
      }
      iceBorderPoints.Add(tliPoint);
      return iceBorderPoints;
    }

    /// <summary>
    /// Upper bow belt: a band that starts at the upper waterline plus the bow upper offset and
    /// extends a further 2 (3 for code 3) upward, running from GetBalticUpperBowRegionAftPosition
    /// to the stem. Returns empty when the model, Lpp or the ice code is missing.
    /// </summary>
    public static IceRegionPointCollection IceRegionUpperBow(CsisShipData csisMod, IceClassStructureType structure, double addFwdExtend = 0)
    {
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselPrincipleDataAttr.IsmLppNull() ||
         csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return iceBorderPoints;
      }

      var lpp = csisMod.CVesselPrincipleDataAttr.IsmLppNull() ? 1.0 : csisMod.CVesselPrincipleDataAttr.mLpp;
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? lpp : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      double addDbl = 2;
      if (iceCode == 3)
      {
        addDbl = 3.0;
      }

      var upperWlOffset = addDbl;
      double upperPlateWlOffset;
      double lowerPlateWlOffset;
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.Bow, false, out upperPlateWlOffset, out lowerPlateWlOffset);

      // For frames the band starts at the frame upper offset, while its top stays where the plate
      // version puts it. Example: code 3 has plate +0.6 and frame +1.2, so the band height becomes
      // 3 - 1.2 + 0.6 = 2.4 and the band spans +1.2 to +3.6 above the upper waterline.
      if (structure == IceClassStructureType.Frames)
      {
        double framesOffset;
        double dummy;
        GetIceBeltExtension(iceCode, IceClassStructureType.Frames, IceBeltRegion.Bow, false, out framesOffset, out dummy);
        upperWlOffset = addDbl - framesOffset + upperPlateWlOffset;
        upperPlateWlOffset = framesOffset;
      }

      double uiwlParallelFwdX = csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 4.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
      // For codes other than 3, 4 and 5 this is Lpp, which leaves the belt with no length.
      var beltXpos = GetBalticUpperBowRegionAftPosition(iceCode, uiwlParallelFwdX, lpp, ruleLengthL);
      var beltDraft = GetDraftInMeterAtXPos(beltXpos, csisMod, IceWaterLine.Upper) + upperPlateWlOffset;
      // beltUiwlPoint is the band's lower edge at the aft end and beltLiwlPoint its top edge.
      IceRegionPoint beltUiwlPoint = new IceRegionPoint(beltXpos, beltDraft);
      IceRegionPoint beltLiwlPoint = new IceRegionPoint(beltXpos, beltDraft + upperWlOffset);
      var stemAngleDegree = csisMod.CIceClassDataAttr.IsmStemRakeAtClNull() ? 90.0 : csisMod.CIceClassDataAttr.mStemRakeAtCl;
      var shipsideAngle = stemAngleDegree * System.Math.PI / 180;
      var topDraft = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Upper) + upperPlateWlOffset;
      // botDraft here is the band's top edge, higher than topDraft, which is its lower edge at the
      // stem.
      var botDraft = topDraft + upperWlOffset;
      var t = csisMod.CVesselPrincipleDataAttr.IsmTNull() ? 0.0 : csisMod.CVesselPrincipleDataAttr.mT;
      double point2PosOfUpperLine = addFwdExtend;
      double point2PosOfLowerLine = addFwdExtend;
      // Stem rake shifts, as in IceRegionBow; without a usable rake both shifts keep the forward
      // extension. Angles under 10 degrees are treated as vertical here, with no substitution.
      if ((System.Math.Abs(stemAngleDegree - 90) > 0.5) && (stemAngleDegree >= MinimumRequiredStemAngleInDegrees))
      {
        point2PosOfUpperLine = (botDraft - t) / System.Math.Tan(shipsideAngle);
        point2PosOfLowerLine = (topDraft - t) / System.Math.Tan(shipsideAngle);
      }

      // A shift larger than Lpp in magnitude is dropped to 0, so that stem point falls back to
      // Lpp.
      if (System.Math.Abs(point2PosOfUpperLine) > lpp)
      {
        point2PosOfUpperLine = 0;
      }

      if (System.Math.Abs(point2PosOfLowerLine) > lpp)
      {
        point2PosOfLowerLine = 0;
      }

      var point2OfUpperLine = new IceRegionPoint(lpp, botDraft);
      var point2OfLowerLine = new IceRegionPoint(lpp, topDraft);
      // hullpoint is the top-forward corner and hullpoint2 the lower-forward corner of the band.
      var hullpoint = new IceRegionPoint(lpp + point2PosOfUpperLine, botDraft);
      var hullpoint2 = new IceRegionPoint(lpp + point2PosOfLowerLine, topDraft);
      iceBorderPoints.Add(hullpoint);

      // When the top stem point lies forward of Lpp, the outline passes through Lpp at the same
      // height before heading aft.
      if (point2PosOfUpperLine > 0)//ext > 0
      {
        iceBorderPoints.Add(point2OfUpperLine);
      }

      // Horizontal line min constraint depending on upper OR lower surface
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Upper, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      if ((waterLineX2 > beltXpos) && (waterLineX2 < lpp))
      {
        // This uses the same upper offset that the band edges use, so the point is level with the
        // band top.
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + upperPlateWlOffset + upperWlOffset));
      }

      // Aft edge, top first and then bottom, so the outline turns and runs forward along the lower
      // edge.
      iceBorderPoints.Add(beltLiwlPoint);
      iceBorderPoints.Add(beltUiwlPoint);
      
      // Same knuckle test as for the top edge, with the point placed on the band's lower edge.
      if ((waterLineX2 > beltXpos) && (waterLineX2 < lpp))
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + upperPlateWlOffset));
      }

      // Mirror of the top-edge rule: a lower stem point forward of Lpp gets a matching point at
      // Lpp.
      if (point2PosOfLowerLine > 0)
      {
        iceBorderPoints.Add(point2OfLowerLine);
      }

      iceBorderPoints.Add(hullpoint2);

      return iceBorderPoints;
    }

    /// <summary>
    /// Fore-foot region: bounded above by the lower waterline plus the bow lower offset and below
    /// by the keel line z = 0, reaching from its aft start forward to the stem. Returns empty when
    /// the model, Lpp or the ice code is missing.
    /// </summary>
    public static IceRegionPointCollection IceRegionForeFoot(CsisShipData csisMod, IceClassStructureType structure)
    {
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselPrincipleDataAttr.IsmLppNull() ||
        csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return iceBorderPoints;
      }

      var lpp = csisMod.CVesselPrincipleDataAttr.mLpp;
      // The rule length falls back to 5 when missing; here it only feeds the setback.
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      double upperPlateWlOffset2;
      double lowerPlateWlOffset2;
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.Bow, false, out upperPlateWlOffset2, out lowerPlateWlOffset2);
      var lowerWlOffset = lowerPlateWlOffset2;

      double liwlParallelFwdX = csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
      // The start x is mForeFootAftPos (0 when missing) but is never further aft than the lower
      // parallel-forward x (default 3) minus the setback. Example: a parallel-forward x of 130
      // with code 3 and L 150 gives a setback of 6 and a limit of 124, so a stored start of 110
      // becomes 124.
      var startingPositionX = csisMod.CIceClassDataAttr.IsmForeFootAftPosNull() ? 0.0 : csisMod.CIceClassDataAttr.mForeFootAftPos;
      var limitedAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, ruleLengthL);
      var limitedStartingPositionX = liwlParallelFwdX - limitedAftOffset;
      if (startingPositionX < limitedStartingPositionX)
      {
        startingPositionX = limitedStartingPositionX;
      }
      
      // Frames replace only the lower offset, using the frame value for Bow, e.g. -2.4 for codes 3
      // and 4.
      if (structure == IceClassStructureType.Frames)
      {
        double framesOffset2;
        double dummy;
        GetIceBeltExtension(iceCode, IceClassStructureType.Frames, IceBeltRegion.Bow, false, out dummy, out framesOffset2);
        lowerWlOffset = framesOffset2;
      }
      
      var forefootDraftAtStartPosOfFF = GetDraftInMeterAtXPos(startingPositionX, csisMod, IceWaterLine.Lower);
      // pointALoc is the keel corner and pointBLoc the belt corner at the aft start.
      var pointALoc = new IceRegionPoint(startingPositionX, 0);
      var pointBLoc = new IceRegionPoint(startingPositionX, forefootDraftAtStartPosOfFF + lowerWlOffset);
      var stemAngleDegree = csisMod.CIceClassDataAttr.IsmStemRakeAtClNull() ? 90.0 : csisMod.CIceClassDataAttr.mStemRakeAtCl;
      var shipsideAngle = stemAngleDegree * System.Math.PI / 180;
      var botDraft = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Lower) + lowerWlOffset;
      var t = csisMod.CVesselPrincipleDataAttr.IsmTNull() ? 0.0 : csisMod.CVesselPrincipleDataAttr.mT;
      var point2PosOfUpperLine = 0.0;
      var point2PosOfLowerLine = 0.0;
      // Stem rake shifts measured from t: the top edge moves by (botDraft - t) / tan and the keel
      // by -t / tan. For rakes between 10 and 90 degrees with a positive t, the keel corner
      // therefore lies aft of Lpp.
      if ((stemAngleDegree >= MinimumRequiredStemAngleInDegrees) && (System.Math.Abs(stemAngleDegree - 90) > 0.5))
      {
        point2PosOfUpperLine = (botDraft - t) / System.Math.Tan(shipsideAngle);
        point2PosOfLowerLine = (0 - t) / System.Math.Tan(shipsideAngle);
      }

      var hullpoint = new IceRegionPoint(lpp + point2PosOfUpperLine, botDraft);
      var hullpoint2 = new IceRegionPoint(lpp + point2PosOfLowerLine, 0);
      iceBorderPoints.Add(hullpoint);
      // Horizontal line min constraint depending on upper OR lower surface
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // Horizontal line min constraint.
      if ((waterLineX2 > startingPositionX) && (waterLineX2 < (lpp + point2PosOfUpperLine)))
      {
        // Knuckle point on the lower waterline, kept only strictly between the start and the top
        // stem point.
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
      }

      // Order: forward top, optional knuckle, aft top, aft keel, forward keel, tracing the outline
      // once around.
      iceBorderPoints.Add(pointBLoc);
      iceBorderPoints.Add(pointALoc);
      iceBorderPoints.Add(hullpoint2);

      return iceBorderPoints;
    }

    /// <summary>
    /// Bow lower region, built for code 3 only. It is a quadrilateral between the aft end of the
    /// bow belt and the fore-foot start, from bottomZ up to the lower waterline plus the bow lower
    /// offset. Any other code, or a fore-foot start not forward of that end, yields an empty list.
    /// </summary>
    public static IceRegionPointCollection IceRegionBowLower(CsisShipData csisMod, double lowerTurnOfBilgeZ)
    {
      // The floor is at least 0.002, so a turn-of-bilge height of 0 or below still gives a region
      // above the keel line.
      var bottomZ = System.Math.Max(0.002, lowerTurnOfBilgeZ);
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselPrincipleDataAttr.IsmLppNull() ||
        csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return iceBorderPoints;
      }

      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      double lowerWlOffset;
      double upperWlOffset;
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.Bow, false, out upperWlOffset, out lowerWlOffset);
      var limitedAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, ruleLengthL);

      double uiwlParallelFwdX = csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
      double liwlParallelFwdX = csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
      var topDraft = GetDraftInMeterAtXPos(uiwlParallelFwdX, csisMod, IceWaterLine.Upper);
      var botDraft = GetDraftInMeterAtXPos(liwlParallelFwdX, csisMod, IceWaterLine.Lower);
      var deltaOfSlope = 0.0;
      if ((topDraft - botDraft) > 0)
      {
        // Horizontal distance the border line travels while dropping by -lowerWlOffset along the
        // chord between the upper waterline at its parallel-forward x and the lower waterline at
        // its own. Example: x values 130 and 124, heights 10 and 7 and an offset of -1.2 give 1.2
        // × 6 / 3 = 2.4. A non-positive height difference leaves it at 0.
        deltaOfSlope = (-lowerWlOffset) * (uiwlParallelFwdX - liwlParallelFwdX) / (topDraft - botDraft);
      }

      var forefootPosition = csisMod.CIceClassDataAttr.IsmForeFootAftPosNull() ? 0.0 : csisMod.CIceClassDataAttr.mForeFootAftPos;
      // point A
      var endPos = liwlParallelFwdX - limitedAftOffset - deltaOfSlope;
      // endPos is the lower parallel-forward x minus the setback and the slope term. With a level
      // lower waterline this equals the x where MoveAndAddPoints puts the lower end of the
      // bow/midbody border: with the numbers above and a setback of 6, both give 124 - 6 - 2.4 =
      // 115.6.
      if ((forefootPosition > endPos) && (iceCode == 3))
      {
        var endPosDraft = GetDraftInMeterAtXPos(endPos, csisMod, IceWaterLine.Lower);
        var forefootPositionDraft = GetDraftInMeterAtXPos(forefootPosition, csisMod, IceWaterLine.Lower);
        var point1 = new IceRegionPoint(endPos, bottomZ);
        var point2 = new IceRegionPoint(forefootPosition, bottomZ);
        var point3 = new IceRegionPoint(endPos, endPosDraft + lowerWlOffset);
        var point4 = new IceRegionPoint(forefootPosition, forefootPositionDraft + lowerWlOffset);
        // Outline order: bottom aft, bottom at the fore foot, top at the fore foot, optional
        // knuckle, top aft.
        iceBorderPoints.Add(point1);
        iceBorderPoints.Add(point2);
        iceBorderPoints.Add(point4);
        // Horizontal line min constraint depending on upper OR lower surface
        double waterLineX1;
        double waterLineT1;
        double waterLineX2;
        double waterLineT2;
        double waterLineX3;
        double waterLineT3;
        GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
          out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
        // Horizontal line min constraint.
        if ((waterLineX2 > endPos) && (waterLineX2 < forefootPosition))
        {
          iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
        }

        iceBorderPoints.Add(point3);
      }
      return iceBorderPoints;
    }

    /// <summary>
    /// Bottom strip, built for code 3 only, spanning from 0.002 below z = 0 to 0.002 above
    /// lowerTurnOfBilgeZ.
    /// </summary>
    public static IceRegionPointCollection IceRegionBowBottom(CsisShipData csisMod, double lowerTurnOfBilgeZ)
    {
      const double margeZ = 0.002;
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselPrincipleDataAttr.IsmLppNull() ||
        csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return iceBorderPoints;
      }

      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      double lowerWlOffset;
      double upperWlOffset;
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.Bow, false, out upperWlOffset, out lowerWlOffset);
      var limitedAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, ruleLengthL);

      double uiwlParallelFwdX = csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
      double liwlParallelFwdX = csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
      var topDraft = GetDraftInMeterAtXPos(uiwlParallelFwdX, csisMod, IceWaterLine.Upper);
      var botDraft = GetDraftInMeterAtXPos(liwlParallelFwdX, csisMod, IceWaterLine.Lower);
      var deltaOfSlope = 0.0;
      if ((topDraft - botDraft) > 0)
      {
        deltaOfSlope = (-lowerWlOffset) * (uiwlParallelFwdX - liwlParallelFwdX) / (topDraft - botDraft);
      }

      var forefootPosition = csisMod.CIceClassDataAttr.IsmForeFootAftPosNull() ? 0.0 : csisMod.CIceClassDataAttr.mForeFootAftPos;
      // point A
      var endPos = liwlParallelFwdX - limitedAftOffset - deltaOfSlope;
      // Same endPos and fore-foot condition as IceRegionBowLower, so the two regions share their
      // aft and forward x.
      if ((forefootPosition > endPos) && (iceCode == 3))
      {
        var point1 = new IceRegionPoint(endPos, -margeZ);
        var point2 = new IceRegionPoint(forefootPosition, -margeZ);
        var point3 = new IceRegionPoint(endPos, lowerTurnOfBilgeZ + margeZ);
        var point4 = new IceRegionPoint(forefootPosition, lowerTurnOfBilgeZ + margeZ);
        iceBorderPoints.Add(point1);
        iceBorderPoints.Add(point2);
        iceBorderPoints.Add(point4);
        iceBorderPoints.Add(point3);
      }
      return iceBorderPoints;
    }

    /// <summary>
    /// Ice region for MidbodyForPlate
    /// </summary>
    /// <param name="csisMod">CSIS model</param>
    /// <returns>midbody region point collection for plate</returns>
    public static IceRegionPointCollection IceRegionMidbodyForPlate(CsisShipData csisMod)
    {
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double plateWlOffsetInMeterUpper;
      double plateWlOffsetInMeterLower;
      // Midbody offsets by code; for polar codes the region plays no part and the polar pair is
      // returned.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.Midbody, false, out plateWlOffsetInMeterUpper, out plateWlOffsetInMeterLower);
      return IceRegionMidbody(csisMod, plateWlOffsetInMeterUpper, plateWlOffsetInMeterLower);
    }

    /// <summary>
    /// Ice region for MidbodyForFrame
    /// </summary>
    /// <param name="csisMod">CSIS model</param>
    /// <returns>midbody region point collection for frame</returns>
    public static IceRegionPointCollection IceRegionMidbodyForFrame(CsisShipData csisMod)
    {
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double plateWlOffsetInMeterUpper;
      double plateWlOffsetInMeterLower;
      // These variables hold the frame offsets for Midbody, e.g. +1.2 / -2.0 for codes 3 and 4.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Frames, IceBeltRegion.Midbody, false, out plateWlOffsetInMeterUpper, out plateWlOffsetInMeterLower);
      return IceRegionMidbody(csisMod, plateWlOffsetInMeterUpper, plateWlOffsetInMeterLower);
    }

    public static IceRegionPointCollection PolarIceRegionMidbodyIceBelt(CsisShipData csisMod)
    {
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double plateWlOffsetInMeterUpper;
      double plateWlOffsetInMeterLower;
      // Same path as IceRegionMidbodyForPlate; the polar offsets come from GetIceBeltExtension,
      // and IceRegionMidbody switches to polar borders by ice code.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.Midbody, false, out plateWlOffsetInMeterUpper, out plateWlOffsetInMeterLower);
      return IceRegionMidbody(csisMod, plateWlOffsetInMeterUpper, plateWlOffsetInMeterLower);

    }

    /// <summary>
    /// Polar midbody lower region: from the forward end of the stern intermediate region to the bow
    /// intermediate/midbody border, between bottomUpperZ and the lower waterline plus offset.
    /// </summary>
    public static IceRegionPointCollection PolarIceRegionMidbodyLower(CsisShipData csisMod, double bottomUpperZ = 0)
    {
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double upperWlOffset;
      double lowerWlOffset;
      var iceCode = csisMod.CVesselClassNotationsAttr.mIceCode;
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.MidbodyLower, false, out upperWlOffset, out lowerWlOffset);
      IceRegionPointCollection points = new IceRegionPointCollection();
      if (csisMod.CVesselPrincipleDataAttr.IsmLppNull())
      {
        return points;
      }

      // The rule length falls back to 5 and the aft parallel x to 1; the astern and podded flags
      // count as false when missing.
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      var isDesignedForAsternOperation = !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() &&  csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
      var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
      var isIceBreaker = CheckIfIceBreaker(csisMod);
      // The aft border sits at the forward end of the stern intermediate region, which equals the
      // stern forward end when astern operation is off.
      var xPosition = GetPolarSternIntermediateRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion, ruleLengthL, isDesignedForAsternOperation, isIceBreaker, hasPoddedPropulsers);
      // Aft border added top first: the belt's lower edge, then bottomUpperZ.
      AddLineBetweenPolarMidBodyAndSternRegions(csisMod, points, xPosition, upperWlOffset, lowerWlOffset, false, true, bottomUpperZ);
      // Forward border added bottom first, so points[3] is its top; the optional knuckle then
      // closes the top edge back toward points[0].
      AddLineBetweenPolarBowIntermAndMidBodyRegions(csisMod, points, ruleLengthL, upperWlOffset,
        lowerWlOffset, true, true, bottomUpperZ);
      // Horizontal line max constraint
      var point1X = points[0].XposInMeter;
      // The knuckle on the lower waterline has to lie strictly between the aft and forward border
      // tops.
      var xPositionMidLast = points[3].XposInMeter;
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      if ((waterLineX2 > point1X) && (waterLineX2 < xPositionMidLast))
      {
        points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
      }

      return points;
    }

    /// <summary>
    /// Compares mShipTypeNotation, read as 0 when missing, with the IceBreaker enum value.
    /// </summary>
    public static bool CheckIfIceBreaker(CsisShipData csisMod)
    {
      return (csisMod.CVesselClassNotationsAttr.IsmShipTypeNotationNull() ? 0 : csisMod.CVesselClassNotationsAttr.mShipTypeNotation) == (int)GALDALOR.Nauticus.Hull.CsisModel.Enums.ShipTypeNotationsRV5.Types.IceBreaker;
    }

    /// <summary>
    /// Border line between midbody and stern. For non-polar codes it runs from the upper waterline
    /// at its parallel-aft x (default 1) to the lower waterline at its parallel-aft x (default 0),
    /// shifted aft by the capped setback in MoveAndAddPoints. For polar codes it is vertical: at
    /// the forward end of the stern intermediate region when that region exists and switchOrder is
    /// false, otherwise at the forward end of the stern region.
    /// </summary>
    private static void AddLineBetweenMidbodyAndSternRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, double rulelengthL, double uiwlOffsetInMeter, double liwlOffsetInMeter, out double dxAftOffset, bool switchOrder = false)
    {
      var iceClass = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;     // Number for Ice Class
      dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, rulelengthL);
      var uiwlParallelAftX = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      var aftBoundaryOfSternIntermRegion = uiwlParallelAftX;
      if (iceClass >= 8)
      {
        bool isIceBreaker = CheckIfIceBreaker(csisMod);
        var isDesignedForAsternOperation =
          !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
        var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() &&
          csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
        // The setback is negated and pre-added to the x; MoveAndAddPoints subtracts it again, so a
        // vertical polar line ends exactly at the computed position. Example: position 34 with
        // setback 4 gives 30 here, and 30 - (-4) = 34 after the move. The negated value is also
        // what the caller receives.
        dxAftOffset = -dxAftOffset;
        if (HasPolarSternIntermediateIceRegion(iceClass, isDesignedForAsternOperation) && !switchOrder)
        {
          aftBoundaryOfSternIntermRegion = GetPolarSternIntermediateRegionFwdPosition(iceClass,
            uiwlParallelAftX,
            rulelengthL, isDesignedForAsternOperation, isIceBreaker, hasPoddedPropulsers) + dxAftOffset;
        }
        else
        {
          aftBoundaryOfSternIntermRegion = GetPolarSternRegionFwdPosition(iceClass, uiwlParallelAftX,
            rulelengthL, isIceBreaker, hasPoddedPropulsers) + dxAftOffset;
        }

      }
      var xPosition = aftBoundaryOfSternIntermRegion;
      var draft = GetDraftInMeterAtXPos(xPosition, csisMod, IceWaterLine.Upper);
      IceRegionPoint uiwlPoint = new IceRegionPoint(xPosition, draft);
      //
      var xPosition2 = csisMod.CIceClassDataAttr.IsmLiwlParallelAftXNull() ? 0.0 : csisMod.CIceClassDataAttr.mLiwlParallelAftX;
      if (iceClass >= 8)
      {
        xPosition2 = aftBoundaryOfSternIntermRegion;
      }
      var draft2 = GetDraftInMeterAtXPos(xPosition2, csisMod, IceWaterLine.Lower);
      IceRegionPoint liwlPoint = new IceRegionPoint(xPosition2, draft2);
      // Both points are handed over on the raw waterlines; MoveAndAddPoints applies the offsets.
      MoveAndAddPoints(csisMod, iceBorderPoints, uiwlPoint, liwlPoint, uiwlOffsetInMeter, liwlOffsetInMeter, dxAftOffset, switchOrder);
    }

    /// <summary>
    /// Vertical border at atXposition: the upper point at upper waterline + upper offset and the
    /// lower one at lower waterline + lower offset. For lower regions the belt's lower edge becomes
    /// the top and bottomUpperZ the bottom; switchOrder sets which point is added first.
    /// </summary>
    private static void AddLineBetweenPolarMidBodyAndSternRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, double atXposition, double uiwlOffsetInMeter, double liwlOffsetInMeter, bool switchOrder = false, bool isLowerRegion = false, double bottomUpperZ = 0)
    {
      // Midpart
      var xPosition = atXposition;
      var draft = GetDraftInMeterAtXPos(xPosition, csisMod, IceWaterLine.Upper);
      var draft2 = GetDraftInMeterAtXPos(xPosition, csisMod, IceWaterLine.Lower);
      IceRegionPoint uiwlPoint = new IceRegionPoint(xPosition, draft + uiwlOffsetInMeter);
      IceRegionPoint liwlPoint = new IceRegionPoint(xPosition, draft2 + liwlOffsetInMeter);
      if (isLowerRegion)
      {
        uiwlPoint = liwlPoint;
        liwlPoint = new IceRegionPoint(xPosition, bottomUpperZ);
      }
      if (switchOrder)
      {
        iceBorderPoints.Add(liwlPoint);
        iceBorderPoints.Add(uiwlPoint);
      }
      else
      {
        iceBorderPoints.Add(uiwlPoint);
        iceBorderPoints.Add(liwlPoint);
      }
    }

    /// <summary>
    /// Midbody outline: aft border (top, then bottom), optional lower knuckle, forward border
    /// (bottom, then top), optional upper knuckle. Returns empty without the model or mLrule.
    /// </summary>
    private static IceRegionPointCollection IceRegionMidbody(CsisShipData csisMod, double uiwlOffsetInMeter, double liwlOffsetInMeter)
    {
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
      {
        return iceBorderPoints;
      }

      var rulelengthL = csisMod.CVesselPrincipleDataAttr.mLrule;
      double aftOffsetInMeter;
      AddLineBetweenMidbodyAndSternRegions(csisMod, iceBorderPoints, rulelengthL, uiwlOffsetInMeter, liwlOffsetInMeter, out aftOffsetInMeter, false);
      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      var position2 = csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
      var position1 = csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 3.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
      var iceClass = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      if (IsPolarIceClass(iceClass))
      {
        position2 = position1;
      }

      var draft = GetDraftInMeterAtXPos(position2, csisMod, IceWaterLine.Lower);
      var draftUpper = GetDraftInMeterAtXPos(position1, csisMod, IceWaterLine.Upper);
      var lengthAbreast = position1 - position2;
      var draftAbreast = draftUpper - draft;
      // iceBorderPoints[1] is the bottom of the aft border, added second.
      var aftBoundaryEnd = iceBorderPoints[1].XposInMeter;
      // Forward bound for the lower knuckle: the lower parallel-forward x minus the setback, moved
      // along the slope between the two parallel-forward points by the lower offset. Example: x
      // values 130 and 124, heights 10 and 7, offset -1.2 and setback 6 give 124 - 6 - 1.2 × 6 / 3
      // = 115.6. For polar codes the setback comes back negated and both x values are equal, so
      // the slope term is 0.
      var fwdBoundaryHead = position2 - aftOffsetInMeter;
      if (System.Math.Abs(draftAbreast) > 0)
      {
        fwdBoundaryHead = fwdBoundaryHead + liwlOffsetInMeter * lengthAbreast / draftAbreast;
      }

      // Horizontal line min constraint.
      if ((waterLineX2 > aftBoundaryEnd) && (waterLineX2 < fwdBoundaryHead))
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + liwlOffsetInMeter));
      }
      // switchOrder true adds the forward border bottom first. For polar codes it also skips the
      // polar delegate and builds a vertical line at the upper parallel-forward x minus the
      // setback, the same x the polar intermediate bow/midbody helper uses.
      AddLineBetweenBowAndMidbodyRegions(csisMod, iceBorderPoints, rulelengthL, uiwlOffsetInMeter, liwlOffsetInMeter, out aftOffsetInMeter, true);
      GetWaterLinePoints(csisMod, IceWaterLine.Upper, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // The upper knuckle must fall between the first point (aft border top) and the last point
      // (forward border top).
      var aftBoundaryBegin = iceBorderPoints[0].XposInMeter;
      var count = iceBorderPoints.Count;
      var fwdBoundaryEnd = iceBorderPoints[count-1].XposInMeter;
      // Horizontal line max constraint.
      if ((waterLineX2 > aftBoundaryBegin) && (waterLineX2 < fwdBoundaryEnd))
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + uiwlOffsetInMeter));
      }

      return iceBorderPoints;
    }
    /// <summary>
    /// Ice region for SternForPlate
    /// </summary>
    /// <param name="csisMod">CSIS model</param>
    /// <returns>stern region point collection for plate</returns>
    public static IceRegionPointCollection IceRegionSternForPlate(CsisShipData csisMod, double addAftExtend = 0)
    {
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double plateWlOffsetInMeterUpper;
      double plateWlOffsetInMeterLower;
      // Stern plate offsets, or the polar pair for codes 8 and up.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Plates, IceBeltRegion.Stern, false, out plateWlOffsetInMeterUpper, out plateWlOffsetInMeterLower);
      return IceRegionStern(csisMod, plateWlOffsetInMeterUpper, plateWlOffsetInMeterLower, addAftExtend);
    }

    /// <summary>
    /// Ice region for SternForFrame
    /// </summary>
    /// <param name="csisMod">CSIS model</param>
    /// <returns>stern region point collection for frame</returns>
    public static IceRegionPointCollection IceRegionSternForFrame(CsisShipData csisMod, double addAftExtend = 0)
    {
      // Like the plate version, this checks for a missing ice code before reading it.
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      double frameWlOffsetInMeterUpper;
      double frameWlOffsetInMeterLower;
      // Frame offsets for Stern: for codes 3 and 4 the lower edge is -1.6, for codes 5–7 it is
      // -1.0.
      GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode, IceClassStructureType.Frames, IceBeltRegion.Stern, false, out frameWlOffsetInMeterUpper, out frameWlOffsetInMeterLower);
      return IceRegionStern(csisMod, frameWlOffsetInMeterUpper, frameWlOffsetInMeterLower, addAftExtend);
    }

    public static IceRegionPointCollection PolarIceRegionSternIntermediateIceBelt(CsisShipData csisMod)
    {
      // Shares PolarIceRegionSternIntermediate with the lower variant; only the region value
      // differs.
      return PolarIceRegionSternIntermediate(csisMod, IceBeltRegion.SternIntermediateIceBelt);
    }

    public static IceRegionPointCollection PolarIceRegionSternIntermediateLower(CsisShipData csisMod, double bottomUpperZ = 0)
    {
      return PolarIceRegionSternIntermediate(csisMod, IceBeltRegion.SternIntermediateLower, bottomUpperZ);
    }

    public static IceRegionPointCollection PolarIceRegionSternIceBelt(CsisShipData csisMod, double bottomUpperZ = 0, double addAftExtend = 0)
    {
      // Delegates to the plate stern outline; for polar codes IceRegionStern moves its forward
      // bound to the polar stern position.
      return IceRegionSternForPlate(csisMod, addAftExtend);
    }

    /// <summary>
    /// Polar stern lower region: from the aft end of the lower waterline (optionally extended
    /// further aft) to the polar stern forward position, between bottomUpperZ and the lower
    /// waterline plus the stern lower offset. Only a null model returns empty; a missing ice code
    /// reads as 0, which puts the forward border at x = 0.
    /// </summary>
    public static IceRegionPointCollection PolarIceRegionSternLower(CsisShipData csisMod, double bottomUpperZ = 0, double addAftExtend = 0)
    {
      IceRegionPointCollection points = new IceRegionPointCollection();
      if (csisMod == null)
      {
        return points;
      }

      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // A nonzero extension adds a corner further aft by its absolute value, so the sign passed in
      // does not matter.
      if (System.Math.Abs(addAftExtend) > 0)
      {
        points.Add(new IceRegionPoint(waterLineX1 - System.Math.Abs(addAftExtend), bottomUpperZ));
      }
      points.Add(new IceRegionPoint(waterLineX1, bottomUpperZ));
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;

      var isIceBreaker = CheckIfIceBreaker(csisMod);
      var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
      var xPosition = GetPolarSternRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion, ruleLengthL, isIceBreaker, hasPoddedPropulsers);
      double lowerWlOffset;
      double upperWlOffset;
      // calculate Ice draft
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.Stern, false, out upperWlOffset, out lowerWlOffset);
      // With switchOrder and isLowerRegion both true, the bottom corner at bottomUpperZ is added
      // first, then the belt's lower edge, continuing the outline upward.
      AddLineBetweenPolarMidBodyAndSternRegions(csisMod, points, xPosition, upperWlOffset, lowerWlOffset, true, true, bottomUpperZ);

      // The knuckle is kept only for a positive middle height and an x between 0 and the border; a
      // middle point with no height has already been replaced by the third point in
      // GetWaterLinePoints.
      if ((waterLineX2 > 0) && (waterLineX2 < xPosition) && (waterLineT2 > 0))
      {
        points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
      }
      // Closes along the lower edge to the aft end of the lower waterline, and then to the
      // extended corner if there is one.
      points.Add(new IceRegionPoint(waterLineX1, waterLineT1 + lowerWlOffset));
      if (System.Math.Abs(addAftExtend) > 0)
      {
        points.Add(new IceRegionPoint(waterLineX1 - System.Math.Abs(addAftExtend), waterLineT1 + lowerWlOffset));
      }
      return points;
    }

    /// <summary>
    /// Stern lower region, built for code 3 only and empty otherwise. It has the same shape as the
    /// polar version, but the forward border lies at the lower parallel-aft x minus the setback and
    /// the slope term, as in IceRegionBowLower.
    /// </summary>
    public static IceRegionPointCollection BalticIceRegionSternLower(CsisShipData csisMod, double bottomUpperZ, double addAftExtend = 0)
    {
      IceRegionPointCollection points = new IceRegionPointCollection();
      if (csisMod == null)
      {
        return points;
      }

      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      if (iceCode != 3)
      {
        return points;
      }
      double lowerWlOffset;
      double upperWlOffset;
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, IceBeltRegion.Stern, false, out upperWlOffset, out lowerWlOffset);

      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      if (System.Math.Abs(addAftExtend) > 0)
      {
        points.Add(new IceRegionPoint(waterLineX1 - System.Math.Abs(addAftExtend), bottomUpperZ));
      }
      // The bottom edge starts at the aft end of the lower waterline, not at x = 0.
      points.Add(new IceRegionPoint(waterLineX1, bottomUpperZ));
      var limitedAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, ruleLengthL);
      var uiwlParallelAftX = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 3.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      var liwlParallelAftX = csisMod.CIceClassDataAttr.IsmLiwlParallelAftXNull() ? 3.0 : csisMod.CIceClassDataAttr.mLiwlParallelAftX;
      var topDraft = GetDraftInMeterAtXPos(uiwlParallelAftX, csisMod, IceWaterLine.Upper);
      var botDraft = GetDraftInMeterAtXPos(liwlParallelAftX, csisMod, IceWaterLine.Lower);
      var deltaOfSlope = 0.0;
      if ((topDraft - botDraft) > 0)
      {
        // Slope term from the parallel-aft points. Example: x values 30 and 24, heights 10 and 7
        // and the code 3 stern plate offset -1.0 give 1.0 × 6 / 3 = 2. With L 150 the setback is
        // 6, so the border sits at 24 - 6 - 2 = 16.
        deltaOfSlope = (-lowerWlOffset) * (uiwlParallelAftX - liwlParallelAftX) / (topDraft - botDraft);
      }
      var xStartPos = liwlParallelAftX - limitedAftOffset - deltaOfSlope;
      var zEndPos = GetDraftInMeterAtXPos(xStartPos, csisMod, IceWaterLine.Lower) + lowerWlOffset;
      // The border is added bottom first, so the outline goes up and then aft along the lower
      // edge.
      points.Add(new IceRegionPoint(xStartPos, bottomUpperZ));
      points.Add(new IceRegionPoint(xStartPos, zEndPos));

      if ((waterLineX2 > 0) && (waterLineX2 < xStartPos) && (waterLineT2 > 0))
      {
        points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
      }
      points.Add(new IceRegionPoint(waterLineX1, waterLineT1 + lowerWlOffset));

      if (System.Math.Abs(addAftExtend) > 0)
      {
        points.Add(new IceRegionPoint(waterLineX1 - System.Math.Abs(addAftExtend), waterLineT1 + lowerWlOffset));
      }
      return points;
    }

    /// <summary>
    /// Builds either the stern intermediate belt or its lower part, selected by region. Returns
    /// empty without the model, the ice code or Lpp. It also returns empty when the region does not
    /// exist (a polar code and astern operation are both required), or when the intermediate
    /// region's forward end is not forward of the stern region's forward end.
    /// </summary>
    private static IceRegionPointCollection PolarIceRegionSternIntermediate(CsisShipData csisMod, IceBeltRegion region, double bottomUpperZ = 0)
    {
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return new IceRegionPointCollection();
      }
      var isLowerRegion = (region == IceBeltRegion.SternIntermediateLower);
      double upperWlOffset;
      double lowerWlOffset;
      var iceCode = csisMod.CVesselClassNotationsAttr.mIceCode;
      // Polar offsets; for polar codes region does not change them.
      GetIceBeltExtension(iceCode, IceClassStructureType.Plates, region, false, out upperWlOffset, out lowerWlOffset);
      IceRegionPointCollection points = new IceRegionPointCollection();
      if (csisMod.CVesselPrincipleDataAttr.IsmLppNull())
      {
        return points;
      }

      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      var isDesignedForAsternOperation = !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
      var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
      var isIceBreaker = CheckIfIceBreaker(csisMod);
      if (!HasPolarSternIntermediateIceRegion(iceCode, isDesignedForAsternOperation))
      {
        return points;
      }

      var xPosBoundaryFromAft = GetPolarSternRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
        ruleLengthL, isIceBreaker, hasPoddedPropulsers);

      var xPosition = GetPolarSternIntermediateRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
        ruleLengthL, isDesignedForAsternOperation, isIceBreaker, hasPoddedPropulsers);
      // Example: aft parallel x 30, L 100, no icebreaker or pods, with astern operation. The stern
      // region ends at 21 and the intermediate region at 34, so this region spans 21 to 34.
      if (xPosition > xPosBoundaryFromAft)
      {
        // Front line
        // Get the first point in front
        AddLineBetweenPolarMidBodyAndSternRegions(csisMod, points, xPosBoundaryFromAft, upperWlOffset, lowerWlOffset, false, isLowerRegion, bottomUpperZ);
        double waterLineX1;
        double waterLineT1;
        double waterLineX2;
        double waterLineT2;
        double waterLineX3;
        double waterLineT3;
        GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
          out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
        // Lower-edge knuckle for both variants; for the belt variant it lies on the belt's lower
        // edge.
        if ((waterLineX2 > xPosBoundaryFromAft) && (waterLineX2 < xPosition))
        {
          points.Add(new IceRegionPoint(waterLineX2, waterLineT2 + lowerWlOffset));
        }

        // Forward border added bottom first, so from here the outline runs aft along the top edge.
        AddLineBetweenPolarMidBodyAndSternRegions(csisMod, points, xPosition, upperWlOffset, lowerWlOffset, true, isLowerRegion, bottomUpperZ);
        if (!isLowerRegion)
        {
          // The belt variant closes along the upper waterline, so the knuckle x is taken from the
          // upper row at index 1, or 0 when that x is missing. This read is not inside a try, so
          // the upper row array needs at least two rows.
          waterLineX2 = GetUpperPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCUpperIceClassWaterLineRows(), 1,  0.0);
        }
        // Horizontal line min constraint depending on upper OR lower surface
       
        // Horizontal line min constraint.
        if ((waterLineX2 > xPosBoundaryFromAft) && (waterLineX2 < xPosition))
        {
          if (isLowerRegion)
          {
            // For the lower variant the top edge is lower waterline + offset, read again at the
            // same x.
            var waterLineT2Lower = GetDraftInMeterAtXPos(waterLineX2, csisMod, IceWaterLine.Lower);
            IceRegionPoint iceRegionPoint = new IceRegionPoint(waterLineX2, waterLineT2Lower + lowerWlOffset);
            points.Add(iceRegionPoint);
          }
          else
          {
            var waterLineT2Upper = GetDraftInMeterAtXPos(waterLineX2, csisMod, IceWaterLine.Upper);
            IceRegionPoint iceRegionPoint = new IceRegionPoint(waterLineX2, waterLineT2Upper + upperWlOffset);
            points.Add(iceRegionPoint);
          }

        }
      }
      return points;
    }

    /// <summary>
    /// Stern belt outline: aft end of the lower waterline (with optional aft extension), lower
    /// knuckle, midbody/stern border bottom then top, upper knuckle, and aft end of the upper
    /// waterline (with optional extension). The offsets move each edge away from its own waterline.
    /// </summary>
    private static IceRegionPointCollection IceRegionStern(CsisShipData csisMod, double uiwlOffsetInMeter, double liwlOffsetInMeter, double addAftExtend)
    {
      IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
      if (csisMod == null)
      {
        return iceBorderPoints;
      }

      double waterLineX1;
      double waterLineT1;
      double waterLineX2;
      double waterLineT2;
      double waterLineX3;
      double waterLineT3;
      GetWaterLinePoints(csisMod, IceWaterLine.Lower, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      if (System.Math.Abs(addAftExtend) > 0)
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX1 - System.Math.Abs(addAftExtend), waterLineT1 + liwlOffsetInMeter));
      }
      iceBorderPoints.Add(new IceRegionPoint(waterLineX1, waterLineT1 + liwlOffsetInMeter));
      var rulelengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      var aftOffsetInMeter = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, rulelengthL);
      // Parallel-aft x of the upper waterline, 0 when missing.
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 0.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      // Non-polar forward bound for the lower knuckle: the lower parallel-aft x (default 2) minus
      // the setback. Polar codes use the polar stern forward position instead.
      var xPosition = (csisMod.CIceClassDataAttr.IsmLiwlParallelAftXNull() ? 2.0 : csisMod.CIceClassDataAttr.mLiwlParallelAftX) - aftOffsetInMeter;
      if (iceCode >= 8)
      {
        var isIceBreaker = CheckIfIceBreaker(csisMod);
        var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
        xPosition = GetPolarSternRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
          rulelengthL, isIceBreaker, hasPoddedPropulsers);
      }
      // Horizontal line min constraint.
      if ((waterLineX2 > 0) && (waterLineX2 < xPosition))
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + liwlOffsetInMeter));
      }

      // switchOrder true adds the border bottom first. For polar codes it also places the border
      // at the stern forward position rather than the intermediate one. aftOffsetInMeter is
      // overwritten with the setback used there, which is negated for polar codes.
      AddLineBetweenMidbodyAndSternRegions(csisMod, iceBorderPoints, rulelengthL, uiwlOffsetInMeter, liwlOffsetInMeter, out aftOffsetInMeter, true);
      GetWaterLinePoints(csisMod, IceWaterLine.Upper, out waterLineX1, out waterLineT1,
        out waterLineX2, out waterLineT2, out waterLineX3, out waterLineT3);
      // Forward bound for the upper knuckle; polar codes reuse the stern forward position.
      var fwdBoundaryEnd = aftBoundaryOfSternIntermRegion - aftOffsetInMeter;
      if (iceCode >= 8)
      {
        fwdBoundaryEnd = xPosition;
      }
      // Horizontal line min constraint.
      if ((waterLineX2 > 0) && (waterLineX2 < fwdBoundaryEnd))
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX2, waterLineT2 + uiwlOffsetInMeter));
      }
      // The outline ends at the aft end of the upper waterline, vertically above the first point,
      // which closes the aft side.
      iceBorderPoints.Add(new IceRegionPoint(waterLineX1, waterLineT1 + uiwlOffsetInMeter));
      if (System.Math.Abs(addAftExtend) > 0)
      {
        iceBorderPoints.Add(new IceRegionPoint(waterLineX1 - System.Math.Abs(addAftExtend), waterLineT1 + uiwlOffsetInMeter));
      }
      return iceBorderPoints;
    }

    /// <summary>
    /// Bottom strip under the polar intermediate bow belt: from the bow intermediate/midbody border
    /// to the polar bow aft end, between 0.002 below z = 0 and bottomUpperZ. Empty for non-polar
    /// codes or a missing ice code.
    /// </summary>
    public static IceRegionPointCollection PolarIceRegionBowIntermBottom(CsisShipData csisMod, double bottomUpperZ)
    {
      const double margeZ = 0.002;
      IceRegionPointCollection points = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return points;
      }

      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? MinimumRequiredStemAngleInDegrees : csisMod.CVesselPrincipleDataAttr.mLrule;
      var aftOffsetInMeter = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, ruleLengthL);
      var position = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 4.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX) - aftOffsetInMeter;
      //
      var angle10Position = csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull() ? 6.0 : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX;
      var aftOffsetInMeter10DegreeAngle = GetPolarBowRegionAftPosition(iceCode, angle10Position, ruleLengthL);
      if (!HasPolarIntermediateBowIceBelt(iceCode))
      {
        return points;
      }
      // Points run from the border along the bottom to the bow aft end, up to bottomUpperZ, and
      // back along that height.
      points.Add(new IceRegionPoint(position, -margeZ));
      // Bow Part
      // Bow H2, H3
      points.Add(new IceRegionPoint(aftOffsetInMeter10DegreeAngle, -margeZ));
      //
      points.Add(new IceRegionPoint(aftOffsetInMeter10DegreeAngle, bottomUpperZ));
      // Bow Part
      // Bow H1
      points.Add(new IceRegionPoint(position, bottomUpperZ));

      return points;
    }

    /// <summary>
    /// Polar midbody bottom strip: from the forward end of the stern intermediate region to the bow
    /// intermediate/midbody border. It is built only when the region exists and the forward x
    /// exceeds the aft x.
    /// </summary>
    public static IceRegionPointCollection PolarIceRegionMidbodyBottom(CsisShipData csisMod, double bottomUpperZ)
    {
      const double margeZ = 0.002;
      IceRegionPointCollection points = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return points;
      }

      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      // The rule length falls back to 100 here; it feeds both the stern boundary and the setback.
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 100 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var isDesignedForAsternOperation = !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
      var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
      var isIceBreaker = CheckIfIceBreaker(csisMod);
      // aftOffset holds an x position: the forward end of the stern intermediate region, which
      // equals the stern forward end without astern operation.
      var aftOffset = GetPolarSternIntermediateRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
        ruleLengthL, isDesignedForAsternOperation, isIceBreaker, hasPoddedPropulsers);
      var aaftOffsetInMeter = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceCode, ruleLengthL);
      var outerBoundaryX = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull() ? 4.0 : csisMod.CIceClassDataAttr.mUiwlParallelFwdX) - aaftOffsetInMeter;
      if (!HasPolarMidbodyBottomIceRegion(iceCode, isIceBreaker))
        return points;
      if (outerBoundaryX > aftOffset)
      {
        points.Add(new IceRegionPoint(aftOffset, -margeZ));
        points.Add(new IceRegionPoint(outerBoundaryX, -margeZ));
        points.Add(new IceRegionPoint(outerBoundaryX, bottomUpperZ));
        points.Add(new IceRegionPoint(aftOffset, bottomUpperZ));
      }
      return points;
    }

    /// <summary>
    /// Polar stern intermediate bottom strip between the stern and stern intermediate forward
    /// positions. It is built only when the intermediate region exists and has positive length.
    /// </summary>
    public static IceRegionPointCollection PolarIceRegionSternIntermBottom(CsisShipData csisMod, double bottomUpperZ)
    {
      const double margeZ = 0.002;
      IceRegionPointCollection points = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return points;
      }

      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 100 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var isDesignedForAsternOperation = !csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull() && csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation;
      var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
      var isIceBreaker = CheckIfIceBreaker(csisMod);
      var xPosBoundaryFromAft = GetPolarSternRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
        ruleLengthL, isIceBreaker, hasPoddedPropulsers);
      var xPosition = GetPolarSternIntermediateRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
        ruleLengthL, isDesignedForAsternOperation, isIceBreaker, hasPoddedPropulsers);
      if (!HasPolarSternIntermediateIceRegion(iceCode, isDesignedForAsternOperation))
      {
        return points;
      }

      if (xPosition > xPosBoundaryFromAft)
      {
        // Front line
        // Get the first point in front
        points.Add(new IceRegionPoint(xPosBoundaryFromAft, -margeZ));
        points.Add(new IceRegionPoint(xPosition, -margeZ));
        points.Add(new IceRegionPoint(xPosition, bottomUpperZ));
        points.Add(new IceRegionPoint(xPosBoundaryFromAft, bottomUpperZ));
      }
      return points;
    }

    /// <summary>
    /// Polar stern bottom strip from x = 0, moved aft by |addAftExtend|, to the stern forward
    /// position. HasPolarSternBottomIceRegion must hold.
    /// </summary>
    public static IceRegionPointCollection PolarIceRegionSternBottom(CsisShipData csisMod, double bottomUpperZ, double addAftExtend)
    {
      const double margeZ = 0.002;
      IceRegionPointCollection points = new IceRegionPointCollection();
      if ((csisMod == null) || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
      {
        return points;
      }

      var iceCode = csisMod.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
      var aftBoundaryOfSternIntermRegion = csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull() ? 1.0 : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
      var ruleLengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 100 : csisMod.CVesselPrincipleDataAttr.mLrule;
      var isIceBreaker = CheckIfIceBreaker(csisMod);
      var hasPoddedPropulsers = !csisMod.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() && csisMod.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
      var xPosition = GetPolarSternRegionFwdPosition(iceCode, aftBoundaryOfSternIntermRegion,
          ruleLengthL, isIceBreaker, hasPoddedPropulsers);
      if (!HasPolarSternBottomIceRegion(iceCode, isIceBreaker))
      {
        return points;
      }

      // Front line
      // Aft line Bow Part
      points.Add(new IceRegionPoint(0 - System.Math.Abs(addAftExtend), -margeZ));
      points.Add(new IceRegionPoint(xPosition, -margeZ));
      points.Add(new IceRegionPoint(xPosition, bottomUpperZ));
      points.Add(new IceRegionPoint(0 - System.Math.Abs(addAftExtend), bottomUpperZ));
      return points;
    }
    
    // Expect a line composed of 3 points
    private static void GetWaterLinePoints(CsisShipData csisMod,
      IceWaterLine wl, out double uX1, out double uT1, out double uX2, out double uT2, out double uX3, out double uT3)
    {
      // All six outputs start at 0, so a null model or an early failure still leaves defined
      // values. Each waterline is read from three rows, index 0 to 2. A null x takes 0, half of
      // Lpp or Lpp respectively, and a null height takes 0.
      uX1 = 0;
      uT1 = 0;
      uX2 = 0;
      uT2 = 0;
      uX3 = 0;
      uT3 = 0;
      try
      {
        if (csisMod == null)
        {
          return;
        }

        var result = (wl == IceWaterLine.Upper);
        // Lpp falls back to 5 when missing; it only sets the default x of the second and third
        // points.
        var lpp = csisMod.CVesselPrincipleDataAttr.IsmLppNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLpp;
        if (result)
        {
          var rows = csisMod.CIceClassDataAttr.GetCUpperIceClassWaterLineRows();
          uX1 = GetUpperPointOrDefaultXpos(rows, 0, 0);
          uT1 = GetUpperPointOrDefaultZpos(rows, 0, 0);
          uX2 = GetUpperPointOrDefaultXpos(rows, 1, lpp / 2);
          uT2 = GetUpperPointOrDefaultZpos(rows, 1, 0);
          uX3 = GetUpperPointOrDefaultXpos(rows, 2, lpp);
          uT3 = GetUpperPointOrDefaultZpos(rows, 2, 0);
        }
        else
        {
          var rows = csisMod.CIceClassDataAttr.GetCLowerIceClassWaterLineRows();
          uX1 = GetLowerPointOrDefaultXpos(rows, 0, 0);
          uT1 = GetLowerPointOrDefaultZpos(rows, 0, 0);
          uX2 = GetLowerPointOrDefaultXpos(rows, 1, lpp / 2);
          uT2 = GetLowerPointOrDefaultZpos(rows, 1, 0);
          uX3 = GetLowerPointOrDefaultXpos(rows, 2, lpp);
          uT3 = GetLowerPointOrDefaultZpos(rows, 2, 0);
        }

        // A middle height at or below 0.000001 counts as missing. The middle point then collapses
        // onto the third, which turns the waterline into one straight segment from the first point
        // to the third.
        if (uT2 <= 0.000001) // Not defined.
        {
          uT2 = uT3;
          uX2 = uX3;
        }
      }
        // Force to return none-line
      catch (System.Exception)
      {
        // Any exception, such as a rows array with fewer than three elements, sets the first
        // height to -1; the other outputs keep whatever was assigned before the throw.
        uT1 = -1;
      }
    }

    /// <summary>
    /// Returns the row's x unless it is null; indx must lie inside the array, or the indexing
    /// throws.
    /// </summary>
    private static double GetUpperPointOrDefaultXpos(GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CUpperIceClassWaterLineRow[] rows,
     int indx, double defaultVal)
    {
      if (!rows[indx].IsmXposNull())
      {
        return rows[indx].mXpos;
      }
      return defaultVal;
    }

    /// <summary>
    /// Height counterpart of the reader above, with the same indexing rule.
    /// </summary>
    private static double GetUpperPointOrDefaultZpos(GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CUpperIceClassWaterLineRow[] rows,
     int indx, double defaultVal)
    {
      if (!rows[indx].IsmZposNull())
      {
        return rows[indx].mZpos;
      }
      return defaultVal;
    }

    /// <summary>
    /// Lower-table x reader, with the same null default and indexing rule.
    /// </summary>
    private static double GetLowerPointOrDefaultXpos(GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CLowerIceClassWaterLineRow[] rows,
    int indx, double defaultVal)
    {
      if (!rows[indx].IsmXposNull())
      {
        return rows[indx].mXpos;
      }
      return defaultVal;
    }

    /// <summary>
    /// Lower-table height reader, with the same null default and indexing rule.
    /// </summary>
    private static double GetLowerPointOrDefaultZpos(GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CLowerIceClassWaterLineRow[] rows,
     int indx, double defaultVal)
    {
      if (!rows[indx].IsmZposNull())
      {
        return rows[indx].mZpos;
      }
      return defaultVal;
    }

    /// <summary>
    /// Get draft at position (X) of x ship
    /// </summary>
    /// <param name="xPosInMeter">position to get draft</param>
    /// <param name="csisMod">csis data</param>
    /// <param name="wl">type of ice class water line</param>
    /// <returns>draft at position (m)</returns>
    internal static double GetDraftInMeterAtXPos(double xPosInMeter, CsisShipData csisMod, IceWaterLine wl = IceWaterLine.Upper)
    {
      // Piecewise linear lookup on the three waterline points. Forward of the third point the
      // third height holds; between the second and third points, and between the first and second,
      // the height is interpolated. At or aft of the first point, or when the first two x values
      // coincide, the first height holds. Example: with points (0, 6), (100, 8), (200, 9), x 150
      // gives 8 + 50 / 100 × 1 = 8.5, x 250 gives 9 and x -5 gives 6.
      try
      {
        if (csisMod == null)
        {
          return 0;
        }

        double uX1;
        double uT1;
        double uX2;
        double uT2;
        double uX3;
        double uT3;
        GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);
        double result;
        // After a collapse in GetWaterLinePoints the second and third points are equal, so the
        // middle branch cannot match and the first segment runs straight to the third point.
        if (xPosInMeter > uX3)
        {
          result = uT3;
        }
        else if (xPosInMeter > uX2)
        {
          result = uT2 + (xPosInMeter - uX2) / (uX3 - uX2) * (uT3 - uT2);
        }
        else if ((xPosInMeter > uX1) && (System.Math.Abs(uX2 - uX1) > 0.000001))
        {
          result = uT1 + (xPosInMeter - uX1) / (uX2 - uX1) * (uT2 - uT1);
        }
        else
        {
          result = uT1;
        }

        return result;

      }
      catch (System.Exception)
      {
        // Any exception during the lookup returns -1.
        return -1;
      }
    }

    /// <summary>
    /// Get tan value of ice class (IWL)
    /// </summary>
    /// <param name="xPosInMeter">position to get draft</param>
    /// <param name="csisMod">csis data</param>
    /// <param name="wl">type of ice class water line</param>
    /// <returns>tan value</returns>
    private static double GetInclinationAtXPos(double xPosInMeter, CsisShipData csisMod, IceWaterLine wl = IceWaterLine.Upper)
    {
      // Slope dT/dX of the waterline segment containing x. Forward of the second point, including
      // beyond the third, the second segment is used; between the first and second points, the
      // first segment; at or aft of the first point, the chord from the first point to the third.
      // A segment of length 0.000001 or less, or one running aft, gives 0. Example: with (0, 6),
      // (100, 8), (200, 9), x 50 gives 0.02 and x 150 gives 0.01.
      try
      {
        if (csisMod == null)
        {
          return 0;
        }

        double uX1;
        double uT1;
        double uX2;
        double uT2;
        double uX3;
        double uT3;
        GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);
        double result = 0;
        double dT, dX;
        if (xPosInMeter > uX2)
        {
          dT = (uT3 - uT2);
          dX = (uX3 - uX2);
        }
        else if ((xPosInMeter > uX1) && (System.Math.Abs(uX2 - uX1) > 0.000001))
        {
          dT = (uT2 - uT1);
          dX = (uX2 - uX1);
        }
        else
        {
          dT = (uT3 - uT1);
          dX = (uX3 - uX1);
        }
        if (dX > 0.000001)
        {
          result = dT / dX;
        }
        return result;
      }
      catch (System.Exception)
      {
        // Exceptions give a slope of 0, so MoveAndAddPoints then applies no inclination
        // correction.
        return 0;
      }
    }

    private static void MoveAndAddPoints(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, IceRegionPoint uiwlPoint,
      IceRegionPoint liwlPoint, double uiwlOffsetInMeter, double liwlOffsetInMeter, double aftOffsetInMeter, bool switchOrder = false, bool isFrameToDblBottom = false, bool isPolarBow = false)
    {
      // Takes a border line given by two points on the raw waterlines and slides each end along
      // the line's own slope until it meets its offset height: the horizontal shift is offset × dX
      // / dZ. Both ends then move aft by aftOffsetInMeter.
      var dX = uiwlPoint.XposInMeter - liwlPoint.XposInMeter;
      var dZ = uiwlPoint.ZposInMeter - liwlPoint.ZposInMeter;
      var uiPosOffset = 0.0;
      var liPosOffset = 0.0;
      // A line with equal end heights (dZ = 0) gets no slope shift, and neither does a vertical
      // one (dX = 0), so only the setback moves such a line.
      if ((System.Math.Abs(dZ) > 0))
      {
        uiPosOffset = uiwlOffsetInMeter * dX / dZ;
        liPosOffset = liwlOffsetInMeter * dX / dZ;
      }
      // Example: upper (130, 10), lower (124, 7), offsets +0.6 / -1.2 and setback 6 give dX / dZ =
      // 2, so the ends move to 130 + 1.2 - 6 = 125.2 and 124 - 2.4 - 6 = 115.6.
      var uiwlParallelXpos = uiwlPoint.XposInMeter + uiPosOffset - aftOffsetInMeter;
      var liwlParallelXpos = liwlPoint.XposInMeter + liPosOffset - aftOffsetInMeter;
      var offsetInMeterX1 = 0.0;
      var offsetInMeterX2 = 0.0;
      // Correction for an inclined waterline: moving a sloped line aft by the setback changes the
      // height it meets, so each end is shifted by -slope × setback × dX / dZ, since posOffset /
      // offset reduces to dX / dZ. A zero offset skips this, avoiding a division by zero.
      if (System.Math.Abs(uiwlOffsetInMeter) > 0)
        offsetInMeterX1 = -GetInclinationAtXPos(uiwlParallelXpos, csisMod, IceWaterLine.Upper) * aftOffsetInMeter * uiPosOffset / uiwlOffsetInMeter;
      if (System.Math.Abs(liwlOffsetInMeter) > 0)
        offsetInMeterX2 = -GetInclinationAtXPos(liwlParallelXpos, csisMod, IceWaterLine.Lower) * aftOffsetInMeter * liPosOffset / liwlOffsetInMeter;
      uiwlParallelXpos += offsetInMeterX1;
      liwlParallelXpos += offsetInMeterX2;
      // Heights are re-read at the final x on the respective waterline and then raised or lowered
      // by the offset.
      var uiwlDraftInMeter = GetDraftInMeterAtXPos(uiwlParallelXpos, csisMod) + uiwlOffsetInMeter;
      var liwlDraftInMeter = GetDraftInMeterAtXPos(liwlParallelXpos, csisMod, IceWaterLine.Lower) + liwlOffsetInMeter;
      // For the polar bow the lower end keeps the given point's height plus offset, which
      // IceRegionBow sets to 0.
      if (isPolarBow)
      {
        liwlDraftInMeter = liwlPoint.ZposInMeter + liwlOffsetInMeter;
      }
      IceRegionPoint uiwlPoint2 = new IceRegionPoint(uiwlParallelXpos, uiwlDraftInMeter);
      IceRegionPoint liwlPoint2 = new IceRegionPoint(liwlParallelXpos, liwlDraftInMeter);
      // Frames to the double bottom: the lower end drops the inclination correction and keeps the
      // given height plus offset, which equals the double-bottom height.
      if (isFrameToDblBottom)
      {
        liwlPoint2 = new IceRegionPoint(liwlParallelXpos - offsetInMeterX2, liwlPoint.ZposInMeter + liwlOffsetInMeter);
      }

      // As in the polar helpers, the adding order lets the caller choose the direction of travel
      // around the outline.
      if (switchOrder)
      {
        iceBorderPoints.Add(liwlPoint2);
        iceBorderPoints.Add(uiwlPoint2);
      }
      else
      {
        iceBorderPoints.Add(uiwlPoint2);
        iceBorderPoints.Add(liwlPoint2);
      }
    }
    
  }
}
