/*
 * Builds the rule-side cross-section dimensions of a midship cargo hold for light bulk loads. When
 * both the hopper and topside tank geometry of the CSIS compartment can be read, those values are
 * scaled by 1000. Otherwise each dimension comes from cross-section queries at the hold's mid X. A
 * null compartment yields an unfilled dimensions object.
 */
using System;
using Microsoft.CSharp.RuntimeBinder;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.ShipRules.GALRETO
{
  #region Ship Commands

  public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
  {
    /// <summary>
    /// Mapping of CSIS parameters to GALRETO rule parameters.
    /// </summary>
    /// <param name="xMidHold">The cargo hold midship X pos</param>
    /// <param name="cargoHoldMidship">The cargo hold component</param>
    /// <returns>The rule representation of the cargo hold dimensions</returns>
    object GetLightBulkLoadCrossSectionDimensions(double xMidHold, CompAndLoadsDS.CCompartment cargoHoldMidship)
    {
      // Created before the null check so callers get a dimensions object even without a
      // compartment.
      dynamic lightBulkDimensions = RuleClient.Classes.CrossSectionDimensions();

      if (cargoHoldMidship == null)
        return lightBulkDimensions;

      double xMin = 0.0, yMin = 0.0, zMin = 0.0, xMax = 0.0, yMax = 0.0, zMax = 0.0;
      // Of this bounding box, only zMin (inner bottom at centreline) and yMax (fallback breadth)
      // are used below.
      CompartmentsDSF.GetCSISCompartmentBoundingBox(cargoHoldMidship, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax);

      double yHopper1, zBottomHopper, yTopHopper, zTopHopper, zDeckHatch, yTopsideTopIB, yTopsideTank;
      // The topside tank query runs only if the hopper query succeeds, and both must succeed for
      // this branch.
      if (CompartmentsDSF.GetCSISCompartmentHopperGeometry(cargoHoldMidship, out yHopper1, out zBottomHopper, out yTopHopper, out zTopHopper, out zDeckHatch, out yTopsideTopIB, out yTopsideTank) &&
        CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(cargoHoldMidship, out double yTankTop, out double zTankTop, out double yTopsideBottom, out double zTopsideBottom, out double yTopsideTop, out double zTopsideTop, out double zInnerBottomCL, out double zDeckHatchTop))
      {
        // This uses the topside tank's deck hatch top, not the zDeckHatch returned by the hopper
        // query.
        lightBulkDimensions.zDeckHatch = zDeckHatchTop * 1000;
        lightBulkDimensions.YTopsideTop = yTopsideTop * 1000;
        lightBulkDimensions.ZTopsideTop = zTopsideTop * 1000;
        lightBulkDimensions.YTopsideBottom = yTopsideBottom * 1000;
        lightBulkDimensions.ZTopsideBottom = zTopsideBottom * 1000;
        lightBulkDimensions.ZBotHopper = zBottomHopper * 1000;
        lightBulkDimensions.ZTopHopper = zTopHopper * 1000;
        lightBulkDimensions.InnerBottomHeightCL = zMin * 1000;
        // yHopper1 is a half-breadth, so it is doubled.
        lightBulkDimensions.InnerBottomBreadth = yHopper1 * 2 * 1000;
        
        // When the tank top is more than 2 below depth D, the half-breadth is interpolated at
        // mid-height between hopper top and tank top, e.g. at 12 for heights 4 and 20. Otherwise
        // the tank-top half-breadth is used.
        if (ShipHM.MainDimensions.D - zTankTop > 2)
          lightBulkDimensions.bHoldMean = InterpolateValue(zTopHopper, zTankTop, yTopHopper, yTankTop, (zTopHopper + zTankTop) / 2) * 2 * 1000;
        else
          lightBulkDimensions.bHoldMean = yTankTop * 2 * 1000;
      }
      else
      {
        // Deck height is read at half the hatch breadth, in the same 1000 scale.
        lightBulkDimensions.zDeckHatch = GetCrossSectionDeckHeight(xMidHold, CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(cargoHoldMidship) * 1000 / 2);

        List<double> yTopside = new List<double>();
        List<double> zTopside = new List<double>();

        // The code below treats the first point as the topside top and the last as its bottom.
        GetCrossSectionTopWingGeometry(xMidHold, yTopside, zTopside);

        // A topside wing counts only with at least two points spanning more than 1000 in Y.
        if (yTopside.Count > 1 && (Math.Abs(yTopside[0] - yTopside[yTopside.Count - 1])) > 1000)
        {
          lightBulkDimensions.YTopsideTop = yTopside[0];
          lightBulkDimensions.ZTopsideTop = zTopside[0];
          // The last intermediate point within 10 in Y of the first becomes the top; e.g. for
          // first 8000, points at 8005 then 8009 leave 8009.
          for (int i = 1; i < yTopside.Count - 1; i++)
          {
            if (Math.Abs(yTopside[0] - yTopside[i]) < 10)
            {
              lightBulkDimensions.YTopsideTop = yTopside[i];
              lightBulkDimensions.ZTopsideTop = zTopside[i];
            }
          }
          lightBulkDimensions.YTopsideBottom = yTopside[yTopside.Count - 1];
          lightBulkDimensions.ZTopsideBottom = zTopside[zTopside.Count - 1];
          lightBulkDimensions.bHoldMean = GetCrossSectionHoldBreadth(xMidHold);
        }
        else
        {
          // Without a usable topside, the top corner is placed at the hatch side.
          double yHopper = CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(cargoHoldMidship) * 1000 / 2;
          double zHopper = GetCrossSectionDeckHeight(xMidHold, yHopper);
          lightBulkDimensions.YTopsideTop = yHopper;
          lightBulkDimensions.ZTopsideTop = zHopper;

          // With an inner side, its Y sets the topside bottom and the hold breadth; otherwise the
          // bounding box's yMax does.
          if (GetCrossSectionInnerSide(xMidHold))
          {
            double yInnerSide = GetCrossSectionInnerSideY(xMidHold);
            double zInnerSide = GetCrossSectionDeckHeight(xMidHold, yInnerSide);
            lightBulkDimensions.YTopsideBottom = yInnerSide;
            lightBulkDimensions.ZTopsideBottom = zInnerSide;
            lightBulkDimensions.bHoldMean = yInnerSide * 2;
          }
          else
          {
            // Deck height is read 0.001 inboard of the scaled yMax.
            double zDeckHeight = GetCrossSectionDeckHeight(xMidHold, yMax * 1000 - 0.001);
            lightBulkDimensions.YTopsideBottom = yMax * 1000;
            lightBulkDimensions.ZTopsideBottom = zDeckHeight;
            lightBulkDimensions.bHoldMean = yMax * 2 * 1000;
          }
        }

        // Both variables are reused as outputs for the hopper start and end queries.
        double yHopperStart = 0, zHopperStart = 0;

        lightBulkDimensions.InnerBottomHeightCL = GetCrossSectionInnerBottomHeight(xMidHold, 0);

        // If no hopper start is found, the inner bottom height at centreline serves as hopper
        // bottom.
        if (GetCrossSectionHopperStartPoint(xMidHold, ref yHopperStart, ref zHopperStart))
        {
          lightBulkDimensions.ZBotHopper = zHopperStart;
        }
        else
        {
          lightBulkDimensions.ZBotHopper = GetCrossSectionInnerBottomHeight(xMidHold, 0);
        }

        // The hopper end point's Z gives the hopper top, else a separate hopper height query does.
        if (GetCrossSectionHopperEndPoint(xMidHold, ref yHopperStart, ref zHopperStart))
        {
          lightBulkDimensions.ZTopHopper = zHopperStart;
        }
        else
        {
          lightBulkDimensions.ZTopHopper = GetCrossSectionHopperHeight(xMidHold);
        }

        lightBulkDimensions.InnerBottomBreadth = GetCrossSectionInnerBottomBreadth(xMidHold);
      }

    return lightBulkDimensions;
  }
  }
  #endregion
}
