/*
 * Builds the cross-section dimensions of the midship cargo hold for the light bulk load case. When
 * the compartment's stored hopper and topside tank geometry can both be read, every field is
 * filled from those values and the compartment bounding box, each multiplied by 1000. Otherwise
 * the hull cross section at xMidHold is probed point by point for the deck, top wing, inner side,
 * hopper and inner bottom. A null compartment gives back the dimensions object with none of its
 * fields set here.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : GALDALOR.ShipRules.Common.CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Gets the cross section dimensions of the midship cargo hold.
        /// </summary>
        /// <returns>Cross section dimensions</returns>
        private object GetLightBulkLoadCrossSectionDimensions(double xMidHold, CCompartment cargoHoldMidship)
        {
            dynamic result = RuleClient.Classes.CrossSectionDimensions();
            if (cargoHoldMidship == null)
            {
                return result;
            }

            double hopperBreadth;
            double hopperHeight;
            double hopperSlopeZ;
            double hopperSlopeZ_YMax;
            double hopperSlopeZ_ZMin;
            double hopperSlopeZ_ZMax;
            double hopperSlopeY;

            double topsideBreadth;
            double topsideHeight;
            double topsideSlopeZ;
            double topsideSlopeZ_YMax;
            double topsideSlopeZ_ZMin;
            double topsideSlopeZ_ZMax;
            double topsideSlopeY;
            double topsideDeckZ;

            // The && short-circuits, so topside geometry is read only if the hopper read succeeds,
            // and a failure of either sends the whole method to the cross-section probing branch.
            if (CompartmentsDSF.GetCSISCompartmentHopperGeometry(cargoHoldMidship, out hopperBreadth, out hopperHeight, out hopperSlopeZ,
                    out hopperSlopeZ_YMax, out hopperSlopeZ_ZMin, out hopperSlopeZ_ZMax, out hopperSlopeY) &&
                CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(cargoHoldMidship, out topsideBreadth, out topsideHeight, out topsideSlopeZ,
                    out topsideSlopeZ_YMax, out topsideSlopeZ_ZMin, out topsideSlopeZ_ZMax, out topsideSlopeY, out topsideDeckZ))
            {
                double xMin = 0;
                double yMax = 0;
                double yMin = 0;
                double zMax = 0;
                double zMin = 0;
                double zMean = 0;
                // Of the bounding box values only yMin is used below, as the inner bottom height
                // at the centreline.
                CompartmentsDSF.GetCSISCompartmentBoundingBox(cargoHoldMidship, ref xMin, ref yMax, ref yMin, ref zMax, ref zMin, ref zMean);
                result.zDeckHatch = topsideDeckZ * 1000;
                result.YTopsideTop = topsideSlopeZ_ZMin * 1000;
                result.ZTopsideTop = topsideSlopeZ_ZMax * 1000;
                result.YTopsideBottom = topsideSlopeZ * 1000;
                result.ZTopsideBottom = topsideSlopeZ_YMax * 1000;
                result.ZBotHopper = hopperHeight * 1000;
                result.ZTopHopper = hopperSlopeZ_YMax * 1000;
                // Evaluates InterpolateValue at the height halfway between the hopper top and the
                // topside height, then doubles the result to cover both sides. For example, 2 and
                // 20 give a query height of 11.
                result.bHoldMean = InterpolateValue(hopperSlopeZ_YMax, topsideHeight, hopperSlopeZ, topsideBreadth, ((hopperSlopeZ_YMax + topsideHeight) / 2)) * 2 * 1000;
                result.InnerBottomHeightCL = yMin * 1000;
                // hopperBreadth is doubled in the same way as bHoldMean.
                result.InnerBottomBreadth = hopperBreadth * 2 * 1000;
            }
            else
            {
                // The hatch breadth is halved to give the hatch side offset from the centreline
                // and multiplied by 1000 so it matches the units of the cross-section calls.
                result.zDeckHatch = GetCrossSectionDeckHeight(xMidHold,
                    CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(cargoHoldMidship) * 1000.0 / 2);
                {
                    List<double> wingSideListNormalised = new List<double>();
                    List<double> wingHeightListNormalised = new List<double>();
                    GetCrossSectionTopWingGeometry(xMidHold, wingSideListNormalised, wingHeightListNormalised);
                    // The top wing is used only if it has at least two points and its first and
                    // last points lie more than 1000 apart in y. Otherwise the hatch side and
                    // inner side or deck corner are used instead.
                    double yInnerLimit = 1000;
                    if ((wingSideListNormalised.Count > 1) &&
                        (Math.Abs(wingSideListNormalised[0] - wingSideListNormalised[wingSideListNormalised.Count - 1]) > yInnerLimit))
                    {
                        result.YTopsideTop = wingSideListNormalised[0];
                        result.ZTopsideTop = wingHeightListNormalised[0];
                        // Scans the inner points, leaving out the last one. The last point within
                        // 10 in y of the first point becomes the topside top. For example, y
                        // values 5000, 5005, 5008 and 8000 select 5008.
                        for (int i = 1; i < wingSideListNormalised.Count - 1; i++)
                        {
                            if (Math.Abs(wingSideListNormalised[0] - wingSideListNormalised[i]) < 10)
                            {
                                result.YTopsideTop = wingSideListNormalised[i];
                                result.ZTopsideTop = wingHeightListNormalised[i];
                            }
                        }
                        // The last wing point is taken as the lower corner of the topside.
                        result.YTopsideBottom = wingSideListNormalised[wingSideListNormalised.Count - 1];
                        result.ZTopsideBottom = wingHeightListNormalised[wingHeightListNormalised.Count - 1];
                        result.bHoldMean = GetCrossSectionHoldBreadth(xMidHold);
                    }
                    else
                    {
                        // Without a usable top wing, the topside top is placed at the hatch side,
                        // at the deck height found there.
                        double bValue = 
                        CompartmentsDSF.GetCSISCompartmentBreadthOfHatch(cargoHoldMidship) * 1000.0 / 2;
                        double deckValue = GetCrossSectionDeckHeight(xMidHold, bValue);
                        result.YTopsideTop = bValue;
                        result.ZTopsideTop = deckValue;
                        // If the section has an inner side, the topside bottom and the hold
                        // breadth come from that side's y position.
                        if (GetCrossSectionInnerSide(xMidHold))
                        {
                            double iYTop = GetCrossSectionInnerSideY(xMidHold);
                            double deckTop = GetCrossSectionDeckHeight(xMidHold, iYTop);
                            result.YTopsideBottom = iYTop;
                            result.ZTopsideBottom = deckTop;
                            result.bHoldMean = 2.0 * iYTop;
                        }
                        else
                        {
                            // With no inner side, the deck corner gives the topside bottom, and
                            // twice its y gives the hold breadth.
                            double toSideY=0;
                            double toSideZ=0;
                            GetCrossSectionDeckCorner(xMidHold, ref toSideY, ref toSideZ);
                            result.YTopsideBottom = toSideY;
                            result.ZTopsideBottom = toSideZ;
                            result.bHoldMean = 2.0 * toSideY;
                        }
                    }
                }
                // Both hopper calls below share these variables, and only the z value from each
                // call is kept.
                double hopperStartY = 0;
                double hopperStartZ = 0;
                result.InnerBottomHeightCL = GetCrossSectionInnerBottomHeight(xMidHold, 0);
                // If there is no hopper start point, the hopper bottom falls back to the inner
                // bottom height at the centreline.
                if (GetCrossSectionHopperStartPoint(xMidHold, ref hopperStartY, ref hopperStartZ))
                {
                    result.ZBotHopper = hopperStartZ;
                }
                else
                {
                    result.ZBotHopper = GetCrossSectionInnerBottomHeight(xMidHold, 0);
                }
                // If there is no hopper end point, the hopper top falls back to the hopper height
                // at xMidHold.
                if (GetCrossSectionHopperEndPoint(xMidHold, ref hopperStartY, ref hopperStartZ))
                {
                    result.ZTopHopper = hopperStartZ;
                }
                else
                {
                    result.ZTopHopper = GetCrossSectionHopperHeight(xMidHold);
                }
                result.InnerBottomBreadth = GetCrossSectionInnerBottomBreadth(xMidHold);
            }
            return result;
        }
    }
}
