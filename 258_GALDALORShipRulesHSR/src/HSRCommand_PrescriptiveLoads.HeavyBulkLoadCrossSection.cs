/*
 * Builds the cross-section dimensions used for a heavy bulk load at one longitudinal position.
 * Hopper and top-side tank geometry come from the compartment model when both can be read, and
 * otherwise from cross-section queries at xmid. The compartment branch multiplies its values by
 * 1000 before storing them, while the fallback branch stores query results as returned. Each
 * branch picks one of three cases: a hopper with height, a flat hopper below a wider or narrower
 * top wing, or neither, where a 1-unit hopper height and a 2-unit breadth reduction are set.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR {
  public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads {
    /// <summary>
    /// cross section dimensions for heavy bulk load
    /// </summary>
    /// <param name="xmid">longitudinal position of the cross section</param>
    /// <param name="comp">compartment</param>
    /// <returns>dimension object</returns>
    private object GetHeavyBulkLoadCrossSectionDimensions(double xmid, CompAndLoadsDS.CCompartment comp) {
      dynamic result = RuleClient.Classes.CrossSectionDimensions();
      // A null compartment returns the new object with no dimensions set.
      if (comp == null) {
        return result;
      }
      double hopperBottomY;
      double hopperBottomZ;
      double hopperTopY;
      double hopperTopZ;
      double hopperValue5;
      double hopperValue6;
      double hopperValue7;
      // These two start at zero because the compiler cannot tell that they are read only after the
      // top-side call has run.
      double topSideBottomY = 0;
      double topSideBottomZ = 0;
      double topSideValue3;
      double topSideValue4;
      double topSideValue5;
      double topSideValue6;
      double topSideValue7;
      double topSideValue8;
      // Because of the short-circuit, the top-side query runs only if the hopper query succeeds,
      // and both must succeed to use compartment geometry.
      bool hasCompartmentGeometry = CompartmentsDSF.GetCSISCompartmentHopperGeometry(comp, out hopperBottomY, out hopperBottomZ, out hopperTopY, out hopperTopZ, out hopperValue5, out hopperValue6, out hopperValue7)
          && CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(comp, out topSideBottomY, out topSideBottomZ, out topSideValue3, out topSideValue4, out topSideValue5, out topSideValue6, out topSideValue7, out topSideValue8);
      if (hasCompartmentGeometry) {
        double boxValue1 = 0;
        double boxValue2 = 0;
        double innerBottomHeight = 0;
        double boxValue4 = 0;
        double boxValue5 = 0;
        double boxValue6 = 0;
        // Only the third bounding-box value is used, as the inner bottom height at centreline.
        CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref boxValue1, ref boxValue2, ref innerBottomHeight, ref boxValue4, ref boxValue5, ref boxValue6);
        result.InnerBottomHeightCL = innerBottomHeight * 1000;
        // Hopper bottom Y is a half-breadth, so it is doubled, e.g. 7.5 gives 15000.
        result.InnerBottomBreadth = hopperBottomY * 2 * 1000;
        if (hopperTopZ - hopperBottomZ > 0.001) {
          result.ZBotHopper = hopperBottomZ * 1000;
          result.ZTopHopper = hopperTopZ * 1000;
          // The mean hold breadth is twice the half-breadth interpolated at mid-height between the
          // hopper top and the top-side bottom, e.g. at 9 for heights 4 and 14.
          result.bHoldMean = Common.CommonCommand_PrescriptiveLoads.InterpolateValue(hopperTopZ, topSideBottomZ, hopperTopY, topSideBottomY, ((hopperTopZ + topSideBottomZ) / 2)) * 2 * 1000;
        } else if (Math.Abs(hopperTopY - topSideBottomY) > 1) {
          result.ZBotHopper = hopperBottomZ * 1000;
          result.ZTopHopper = topSideBottomZ * 1000;
          result.bHoldMean = topSideBottomY * 2 * 1000;
        } else {
          result.ZBotHopper = hopperBottomZ * 1000;
          // Hopper top sits 1 above its bottom and the inner bottom is narrowed by 2.
          result.ZTopHopper = (hopperBottomZ * 1000) + 1;
          result.InnerBottomBreadth = (hopperBottomY * 2 * 1000) - 2;
          result.bHoldMean = Common.CommonCommand_PrescriptiveLoads.InterpolateValue(hopperBottomZ, topSideBottomZ, hopperBottomY, topSideBottomY, ((hopperBottomZ + topSideBottomZ) / 2)) * 2 * 1000;
        }
      } else {
        result.InnerBottomHeightCL = GetCrossSectionInnerBottomHeight(xmid, 0);
        result.InnerBottomBreadth = GetCrossSectionInnerBottomBreadth(xmid);
        double deckHeight = 0;
        double deckBreadth = 0;
        List<double> ys = new List<double>();
        List<double> zs = new List<double>();
        GetCrossSectionTopWingGeometry(xmid, ys, zs);
        // The deck point is the last top-wing point when there is more than one, else the inner
        // side, else the deck corner.
        if (ys.Count > 1) {
          deckBreadth = ys[ys.Count - 1];
 deckHeight = zs[zs.Count - 1];
        } else if (GetCrossSectionInnerSide(xmid)) {
          deckBreadth = GetCrossSectionInnerSideY(xmid);
          deckHeight = GetCrossSectionDeckHeight(xmid, deckBreadth);
        } else {
          GetCrossSectionDeckCorner(xmid, ref deckBreadth, ref deckHeight);
        }
        double xcwbh = 0, zcwbh = 0, x2cwbh = 0, y2cwbh = 0;
        // Both hopper points must be found, and the end point's second value is used as the hopper
        // top height.
        if (GetCrossSectionHopperStartPoint(xmid, ref xcwbh, ref zcwbh) && GetCrossSectionHopperEndPoint(xmid, ref x2cwbh, ref y2cwbh)) {
          result.ZBotHopper = zcwbh;
          result.ZTopHopper = y2cwbh;
 result.bHoldMean = GetCrossSectionHoldBreadth(xmid, ((y2cwbh + deckHeight) / 2));
        } else {
          double deckMiddle = GetCrossSectionInnerBottomBreadth(xmid) / 2;
          double deckMiddleHeight = GetCrossSectionInnerBottomHeight(xmid, deckMiddle);
          // Inner bottom half-breadth and deck breadth differing by more than 1000 is treated as a
          // step, using twice the deck breadth.
          if (Math.Abs(deckMiddle - deckBreadth) > 1000) {
            result.ZBotHopper = deckMiddleHeight;
            result.ZTopHopper = deckHeight;
            result.bHoldMean = 2 * deckBreadth;
          } else {
            result.ZBotHopper = deckMiddleHeight;
            result.ZTopHopper = deckMiddleHeight + 1;
            // Same narrowing by 2 as the compartment branch's flat case.
            result.InnerBottomBreadth = GetCrossSectionInnerBottomBreadth(xmid) - 2;
            result.bHoldMean = GetCrossSectionHoldBreadth(xmid, ((deckMiddleHeight + deckHeight) / 2));
          }
        }
      }
      return result;
    }
  }
}
