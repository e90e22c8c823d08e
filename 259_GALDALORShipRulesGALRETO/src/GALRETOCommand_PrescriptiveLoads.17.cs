/*
 * Builds a cross-section dimensions object for a heavy bulk load in a compartment, filling the
 * inner bottom height and breadth, the hopper bottom and top heights and the mean hold breadth.
 * When both the compartment's hopper and topside tank geometry can be read, the values come from
 * them, scaled by 1000. Otherwise they come from cross-section queries at xmid.
 */
using System;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads:CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Returns the cross section dimensions of the heavy bulk load item
        /// </summary>
        /// <param name="xmid">x value of the frame</param>
        /// <param name="comp">Loaded compartment</param>
        /// <returns>Heavy bulk load item</returns>
        private dynamic GetHeavyBulkLoadCrossSectionDimensions(double xmid, CompAndLoadsDS.CCompartment comp)
        {
            // The dimensions object comes from the rule client, and a null compartment gets it
            // back with no fields set.
            dynamic newDim = RuleClient.Classes.CrossSectionDimensions(); 

            if( comp == null)
                return newDim;

            // The bounding box outputs are passed by ref, so they must start initialised;
            // ctrLongit is reused later in the cross-section path.
            double xAft = 0, xMid = 0, xFwd = 0, axLength = 0, ctrLongit = 0, ctrVert = 0;

            //calculate bounding box
            CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref xAft, ref xMid, ref xFwd, ref axLength, ref ctrLongit, ref ctrVert);

            //assume they are in m and convert them to mm
            newDim.InnerBottomHeightCL = xFwd * 1000;

            //set hoppers if present
            double bottomLBD, bottomRBD, topLBD, topRBD;
           
            double locationWHP, locationWIP, locationWJP;
            
            double locationDKP, locationDMP, locationDNP, 
                locationDOP, locationKRP, locationLCP, 
                locationLMP, locationLNP;

            // The && short-circuits, so the topside tank geometry is only read when the hopper
            // geometry call succeeds, and this path needs both to return true.
            if (CompartmentsDSF.GetCSISCompartmentHopperGeometry(comp, out bottomLBD, out bottomRBD, 
                out topLBD, out topRBD, out locationWHP, out locationWIP, out locationWJP) && 
                CompartmentsDSF.GetCSISCompartmentTopSideTankGeometry(comp, out locationDKP, out locationDMP,
                out locationDNP, out locationDOP, out locationKRP, out locationLCP,
                out locationLMP, out locationLNP))
            {
                // bottomLBD is doubled and scaled, so 8 becomes 16000.
                newDim.InnerBottomBreadth = bottomLBD * 2 * 1000;
            
                // The hopper counts as sloped when topRBD exceeds bottomRBD by more than 1E-3; for
                // example, 1.8 and 4.2 give ZBotHopper 1800 and ZTopHopper 4200.
                if ((topRBD - bottomRBD) > 1E-3)
                {
                    newDim.ZBotHopper = bottomRBD * 1000;
                    newDim.ZTopHopper = topRBD * 1000;
                }
                else if (Math.Abs(topLBD - locationDKP) > 1)
                {
                    // When the hopper is flat but topLBD and locationDKP differ by more than 1,
                    // the hopper top is taken from locationDMP.
                    newDim.ZBotHopper = bottomRBD * 1000;
                    newDim.ZTopHopper = locationDMP * 1000;
                }
                else
                {
                    // Otherwise the hopper is collapsed to a 1 mm rise, and the breadth is reset
                    // to bottomLBD * 1000 minus 2.
                    newDim.ZBotHopper = bottomRBD * 1000;
                    newDim.ZTopHopper = bottomRBD * 1000 + 1;
                    newDim.InnerBottomBreadth = bottomLBD * 1000 - 2;
                }

                // With D more than 2 above locationDMP, InterpolateValue is evaluated at the
                // midpoint (topRBD + locationDMP) / 2, for example (4 + 16) / 2 = 10, and doubled
                // to a full breadth; otherwise locationDKP is doubled.
                if (ShipHM.MainDimensions.D-locationDMP > 2)
                    newDim.bHoldMean = InterpolateValue(topRBD, locationDMP, topLBD, locationDKP, (topRBD + locationDMP) / 2) * 2 * 1000;
                else
                    newDim.bHoldMean = locationDKP * 2 * 1000;
            }
            else
            {
                // These queries replace the bounding-box height set earlier with values taken from
                // the cross section at xmid.
                newDim.InnerBottomHeightCL = GetCrossSectionInnerBottomHeight(xmid);
                newDim.InnerBottomBreadth = GetCrossSectionInnerBottomBreadth(xmid);
                
                bool hasTopWing = true;

                double zWingOutboard = 0; 
                double zWingLower = 0;
                List<double> xInterPoint = new List<double>();
                List<double> zInterPoint = new List<double>();

                // The method fills both lists, and the last entries are used as the outboard wing
                // point.
                GetCrossSectionTopWingGeometry(xmid, xInterPoint, zInterPoint);
                //use outboard one
                if (xInterPoint.Count > 1)
                {
                    zWingOutboard = xInterPoint[xInterPoint.Count - 1];
                    zWingLower = zInterPoint[zInterPoint.Count - 1];                   
                }
                else
                {
                    // Without at least two wing points, ctrLongit * 1000 and the deck height there
                    // are used instead, and hasTopWing is cleared.
                    zWingOutboard = ctrLongit * 1000;
                    zWingLower = GetCrossSectionDeckHeight(xmid, zWingOutboard);                   
                    hasTopWing = false;
                }

                //bilge hopper, asume no sloped outer shell .... 
                double xHopperStart = 0, zHopperStart = 0;
                double xHopperEnd = 0, zHopperEnd = 0;
                // The end point is only queried when the start point query succeeds.
                bool hasHopper = GetCrossSectionHopperStartPoint(xmid, ref xHopperStart, ref zHopperStart) &&
                    GetCrossSectionHopperEndPoint(xmid, ref xHopperEnd, ref zHopperEnd);
                if (hasHopper)
                {
                    newDim.ZBotHopper = zHopperStart;
                    newDim.ZTopHopper = zHopperEnd;
                }
                else
                {
                    //bottom breadth and height
                    double obBot = GetCrossSectionInnerBottomBreadth(xmid) / 2.0;
                    double bottomH = GetCrossSectionInnerBottomHeight(xmid, obBot);

                    newDim.ZBotHopper = bottomH;
                    // A gap above 500 between the half inner bottom breadth and zWingOutboard is
                    // treated as an upper bilge; for example, 9000 and 12000 give 3000.
                    if (Math.Abs(obBot - zWingOutboard) > 500)
                    {
                        //upper bilge
                        double xBilge = 0, zBilge = 0;
                        // The search starts at ctrLongit * 1000 + 100, and when it finds nothing
                        // the wing's lower height becomes the hopper top.
                        if (GetCrossSectionUpperPointOfSlopedInnerSide(xmid, ctrLongit * 1000 + 100,
                            out xBilge, out zBilge))
                        {
                            newDim.ZTopHopper = zBilge;
                        }
                        else
                        {
                            newDim.ZTopHopper = zWingLower;
                        }
                        newDim.bHoldMean = 2 * zWingOutboard;
                    }
                    else
                    {
                        // Otherwise the hopper is collapsed to a 1 mm rise, the breadth is reduced
                        // by 2, and the hold breadth is read midway between the bottom and the
                        // wing's lower height.
                        newDim.ZBotHopper = bottomH;
                        newDim.ZTopHopper = bottomH + 1;
                        newDim.InnerBottomBreadth = GetCrossSectionInnerBottomBreadth(xmid) - 2;
                        newDim.bHoldMean = GetCrossSectionHoldBreadth(xmid, (bottomH + zWingLower) / 2);
                    }
                }

                //hold
                if (hasHopper)
                {
                    // The hopper path has not set bHoldMean yet, so it is read here at mid-height
                    // between the hopper end and the wing's lower height.
                    if (hasTopWing)
                        newDim.bHoldMean = GetCrossSectionHoldBreadth(xmid, (zHopperEnd + zWingLower) / 2);
                    else
                        newDim.bHoldMean = GetCrossSectionHoldBreadth(xmid, (zHopperEnd + zWingLower) / 2);
                }
            }
            // The object goes back with whichever fields the chosen path filled.
            return newDim;
        }
    }
}
