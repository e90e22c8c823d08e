using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using GRAPI;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    ///   Class for creation of Load Conditions as xml.
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        ///   Creates vertical point loads, Fz, on hatch coaming for container loading condition.
        ///   The forces are calculated by a simplified approach.
        ///   It is assumed that at most one block layer of containers is placed on the hatch covers in a container stack.
        ///   For stacks outside the transverse extent of the hatch cover 50% of the force is given to one coaming and 50% of
        ///   the force is given to the other coaming.
        ///   For stacks inside the transverse extent of the hatch cover 25% of the force is given to each of the 4 coamings.
        /// </summary>
        /// <param name="hatchCoverArr"> Hatch cover arrangement object </param>
        /// <param name="containerArr"> Container arrangement object </param>
        /// <param name="fzHatchCoverArr"> Gravity and vertical acceleration force of hatch cover arrangement </param>
        private void CreateXmlHatchCoverLoadVerticalPointLoads(CHatchCoverArr hatchCoverArr, CContainerArr containerArr, double fzHatchCoverArr)
        {
            if (hatchCoverArr is null)
                return;

            if (containerArr is null)
                return;            

            double zHatchCoaming = HatchCmd.GetHatchCoverArrangementZBottom(hatchCoverArr);
            double breadthHatchCoverArr = FEMCommands_HatchCovers.GetHatchCoverArrangementTotalWidth(hatchCoverArr);
            // A width near zero would give no transverse extent, so the method stops after
            // logging.
            if (breadthHatchCoverArr < 1e-06)
            {
                LogFileNewLine();
                LogFileText("ERROR", "Total width of hatch cover arrangement " + FEMCommands_HatchCovers.GetHatchCoverArrangementName(hatchCoverArr) + " is less or equal to 0");
                LogFileText("Was not able to create vertical loads on hatch coaming");
                LogFileText("Please check width of hatch covers specified for the hatch cover arrangement");
                return;
            }
            CCompartment compartment = CompCmd.GetContainerHoldBelowHatchCoverArr(hatchCoverArr);
            // The transverse extent comes first from the hold breadth of hatch, then from the hold
            // bounding box. The hatch cover width is the fallback when neither is positive.
            double transExtent = breadthHatchCoverArr;
            if (compartment != null)
            {
                if (FEMCommands_Compartments.GetCSISCompartmentBreadthOfHatch(compartment) > 0.0)
                {
                    transExtent = FEMCommands_Compartments.GetCSISCompartmentBreadthOfHatch(compartment);
                }
                else
                {
                    Vector boundBox_lc = new Vector();
                    Vector boundBox_uc = new Vector();
                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(compartment, boundBox_lc, boundBox_uc);
                    if (boundBox_uc.y - boundBox_lc.y > 0.0)
                    {
                        transExtent = boundBox_uc.y - boundBox_lc.y;
                    }
                }
            }
            double aftX = FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr);
            double forX = FEMCommands_HatchCovers.GetHatchCoverArrangementXFwd(hatchCoverArr);
            double minY = -(transExtent / 2.0);
            double maxY = (transExtent / 2.0);
            Vector boundingBoxHchLcPoint = new Vector(aftX - PointLoadPosTolerance, minY - PointLoadPosTolerance, zHatchCoaming - PointLoadPosTolerance);
            Vector boundingBoxHchUcPoint = new Vector(forX + PointLoadPosTolerance, maxY + PointLoadPosTolerance, zHatchCoaming + PointLoadPosTolerance);

            // Find the stacks located on the hatch coaming outside the hatch cover. Containers in these stacks
            // should be treated as a special case
            List<int> stacksOutOfHchInDirNeg = new List<int>();
            List<int> stacksOutOfHchInDirPos = new List<int>();
            GetStacksOutsideTransverseExtentOfHatchCover(hatchCoverArr, containerArr, stacksOutOfHchInDirNeg,
                stacksOutOfHchInDirPos);
            string koordStr = "";

            int minStackNo = FEMCommands_Containers.GetContainerArrangementMinStackNo(containerArr);
            int maxStackNo = FEMCommands_Containers.GetContainerArrangementMaxStackNo(containerArr);

            // Weight of the hatch cover arrangement is divided on 4 vertical point loads applied for each stack
            double hchArrFzPrStack = fzHatchCoverArr / (4 * (maxStackNo - minStackNo + 1 - stacksOutOfHchInDirNeg.Count - stacksOutOfHchInDirPos.Count));

            for (int stackNo = minStackNo; stackNo <= maxStackNo; stackNo++)
            {
                List<CContainer> containersInStack = new List<CContainer>();
                FEMCommands_Containers.GetContainersInStack(containerArr, stackNo, containersInStack);
                if (containersInStack.Count <= 0)
                    continue;
                
                var lcPositions = new List<Vector>();
                var lcFzWeight = new List<double>();

                // Vector for the point loads applied at the coamings each stack.
                var lcPoints = new List<Vector>();
                var lcPointsPos = new List<Vector>();
                var lcPointsNeg = new List<Vector>();
                FEMCommands_Containers.GetContainerBottomPoints(containersInStack[0], aftX, (aftX + forX) / 2, forX, lcPoints, lcPointsPos, lcPointsNeg);

                // Bottom positions
                var bottomPositions = new List<Vector>();
                bottomPositions.AddRange(lcPoints);
                bottomPositions.AddRange(lcPointsPos);
                bottomPositions.AddRange(lcPointsNeg);
                // All bottom points are moved to coaming height so that the point load lookup and
                // the application point search run on the coaming top, not the container bottom.
                foreach (var position in bottomPositions)
                {
                    position.z = zHatchCoaming;
                }

                // Calculate total weights
                double Fz_aft = FEMCommands_Containers.GetContainersFzAft(containersInStack);
                double Fzl_aft = FEMCommands_Containers.GetContainersFzlAft(containersInStack);
                double Fzt_aft = FEMCommands_Containers.GetContainersFztAft(containersInStack);
                double Fz_For = FEMCommands_Containers.GetContainersFzFwd(containersInStack);
                double Fzl_For = FEMCommands_Containers.GetContainersFzlFwd(containersInStack);
                double Fzt_For = FEMCommands_Containers.GetContainersFztFwd(containersInStack);


                // Point load for the case where the stack is located outside the hatch cover and negative transverse direction.
                // In this situation 50% of the total force for that stack is distributed on one coaming.
                if (stacksOutOfHchInDirNeg.Contains(stackNo))
                {
                    if ( koordStr.Length > 0) 
                    {
                        koordStr += ", ";
                    }
                    koordStr += "50% of " + stackNo.ToString();

                    // For a stack outside in the negative direction, only index 1 of the aft and
                    // forward coaming points is used. Each point takes half of Fz and Fzl plus the
                    // full transverse term with a positive sign.
                    lcPositions.Add( lcPoints[1] );
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_aft / 2) + (Fzl_aft/2) + Fzt_aft);

                    lcPositions.Add( lcPointsNeg[1]);
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_For / 2) + (Fzl_For / 2) + Fzt_For);
                }
                // Point load for the case where the stack is located outside the hatch cover and positive transverse direction.
                // In this situation 50% of the total force for that stack is distributed on one coaming.
                else if (stacksOutOfHchInDirPos.Contains(stackNo))
                {
                    if ( koordStr.Length > 0) {
                        koordStr +=", ";
                    }
                    koordStr += "50% of " + stackNo.ToString();
                    // For a stack outside in the positive direction, only index 0 is used. The
                    // transverse term is subtracted, which mirrors the negative side.
                    lcPositions.Add( lcPoints[0] );
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_aft / 2) + (Fzl_aft/2) - Fzt_aft);

                    lcPositions.Add( lcPointsNeg[0]);
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_For / 2) + (Fzl_For/2) - Fzt_For);
                }
                else
                {
                    // Point load for the case where the stack is located inside the hatch cover.
                    // In this situation 25% of the total force for that is distributed on each of the 4 coamings.
                    if ( koordStr.Length > 0) {
                        koordStr +=", ";
                    }
                    koordStr += stackNo.ToString();
                    // For an inside stack, each of the 4 points takes half of Fz and Fzl. The
                    // transverse term is subtracted at index 0 and added at index 1, so the
                    // tipping moment balances across the pair.
                    lcPositions.Add( lcPoints[0] );
                    lcPositions.Add( lcPoints[1] );
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_aft / 2) + (Fzl_aft/2) - Fzt_aft);
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_aft / 2) + (Fzl_aft/2) + Fzt_aft);

                    lcPositions.Add( lcPointsNeg[0]);
                    lcPositions.Add( lcPointsNeg[1]);
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_For / 2) + (Fzl_For/2) - Fzt_For);
                    lcFzWeight.Add(hchArrFzPrStack + (Fz_For / 2) + (Fzl_For/2) + Fzt_For);
                }

                bool roundPositionaltolerance = false;
                for (int ii = 0; ii < lcPositions.Count; ++ii)
                {
                    Vector position = lcPositions[ii];
                    double weight = lcFzWeight[ii];

                    // A load already at this position gets the new force added instead of a second
                    // load, so stacks that share a coaming point add up.
                    PointLoad newLoad = GetPointLoad(position); // New or existing point load
                    if (newLoad != null)
                    {
                        newLoad.AddForce(0, 0, weight);
                        continue;
                    }

                    // The cached application point avoids searching the model again for the same
                    // position. Only successful searches are cached, and positions without an
                    // application point are dropped.
                    Vector appPos = GetCachedLoadPoint(position); // Load application point
                    if (appPos is null)
                    {
                        appPos = GetLoadApplicationPoint(null, null, position, LineLoadPosTolerance, ref roundPositionaltolerance);
                        if (appPos != null)
                            AddCachedLoadPoint(position, appPos);
                    }
                    if (appPos is null)
                        continue;

                    newLoad = new PointLoad(appPos, "");
                    newLoad.SetForce(0, 0, weight);
                    AddPointLoad(newLoad);
                }
            }
            // Loads are written and logged before clearing, so the next call starts with no point
            // loads left over.
            CreateXMLPointLoads();

            string modelAssumptionComment = "Vertical point loads applied to top of hatch coaming including:";
            modelAssumptionComment += "\n  * Vertical forces due to gravity and vertical acceleration for hatch covers";
            modelAssumptionComment += "\n  * Vertical forces due to gravity and vertical acceleration for containers on hatch covers";
            modelAssumptionComment += "\n  * Vertical forces due to longitudinal acceleration for containers on hatch covers (tipping moment)";
            modelAssumptionComment += "\n  * Vertical forces due to transverse acceleration for containers on hatch covers (tipping moment)";
            modelAssumptionComment += "\nStacks: " + koordStr;
            LogPointLoads(modelAssumptionComment, true, false);
            ClearPointLoads();
        }

        /// <summary>
        ///   Creates vertical point loads, Fz, on hatch coaming for the multipurpose vessel (mpv).<br />
        ///   The loads are calculated by a simplified approach. <br />
        ///   The gravity and vertical acceleration load of the cargo and the hatch cover arrangement is
        ///   distributed on the vertical supports of the hatch cover arrangement. <br />
        ///   The moment caused by transverse acceleration of the cargo is also included. <br />
        /// </summary>
        /// <param name="hatchCoverArr"> Hatch cover arrangement object </param>
        /// <param name="containerArr"> Container arrangement object </param>
        /// <param name="fzHatchCoverArr"> Gravity and vertical acceleration force of hatch cover arrangement </param>
        /// <param name="blockLoad">
        ///   Block loading object, if load on hatch cover arrangement is a 'Cargo Block' (CB)
        ///   If a container arrangement is applied directly on the hatch cover it is assumed that the load type is
        ///   'Container' (ct)
        /// </param>
        /// <param name="accelerationY"> Transverse acceleration </param>
        /// <param name="azPlusG"> Vertical acceleration plus gravity </param>
        public void CreateXMLHatchCoverLoadVerticalPointLoadsForMpv(CHatchCoverArr hatchCoverArr,
            CContainerArr containerArr, double fzHatchCoverArr, CargoBlockLoading blockLoad, double accelerationY = 0.0, double azPlusG = 0.0)
        {
            LoadTypeOnHatchCoversEnum loadType = default(LoadTypeOnHatchCoversEnum);
            if (blockLoad != null)
            {
                loadType = blockLoad.LoadType;
            }
            var supports = new List<CStopper>();
            FEMCommands_HatchCovers.GetHatchCoverArrangementVerticalStoppersTypeZ(hatchCoverArr, supports);
            double sumX = 0.0, sumY = 0.0;
            // The extreme values start reversed, so the first stopper sets both the minimum and
            // the maximum.
            double minX = Double.MaxValue, maxX = Double.MinValue, minY = Double.MaxValue, maxY = Double.MinValue;
            foreach (CStopper stopper in supports)
            {
                double xPos = FEMCommands_HatchCovers.GetStopperXPos(stopper);
                double yPos = FEMCommands_HatchCovers.GetStopperYPos(stopper);
                sumX += xPos;
                sumY += yPos;
                if (xPos < minX)
                    minX = xPos;
                if (xPos > maxX)
                    maxX = xPos;
                if (yPos < minY)
                    minY = yPos;
                if (yPos > maxY)
                    maxY = yPos;
            }

            int numSupports = supports.Count;
            // Average of all vertical stopper positions, which serves as the reference point for
            // the support factors.
            double xSupport = sumX / numSupports;
            double ySupport = sumY / numSupports;
            double weight;
            double CgX = 0.0;
            double CgY = 0.0;
            double CgZ = 0.0;
            // Container load
            if (loadType == default(LoadTypeOnHatchCoversEnum))
            {
                // Calculate total weight
                var containers = new List<CContainer>();
                if (containerArr != null)
                {
                    FEMCommands_Containers.GetContainersInContainerArr(containerArr, containers);
                }

                weight = FEMCommands_Containers.GetContainersWeight(containers);
                CgX = FEMCommands_Containers.GetContainersCGx(containers,
                    FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr));
                CgY = FEMCommands_Containers.GetContainersCGy(containers);
                CgZ = FEMCommands_Containers.GetContainersCGz(containers);

                LogFileNewLine(1);
                LogFileText("Total container load data");
                LogFileText("   Total weight  ", Math.Round(weight, 3).ToString(CultureInfo.InvariantCulture), "[t]");
                LogFileText("   CG x          ", Math.Round(CgX, 3).ToString(CultureInfo.InvariantCulture), "[m]");
                LogFileText("   CG y          ", Math.Round(CgY, 3).ToString(CultureInfo.InvariantCulture), "[m]");
                LogFileText("   CG z          ", Math.Round(CgZ, 3).ToString(CultureInfo.InvariantCulture), "[m]");
            }
            else
            {
                // A non-default load type without a block loading has no weight or CG, so nothing
                // is created.
                if (blockLoad is null)
                    return;

                weight = blockLoad.TotalWeight;
                blockLoad.GetCenterOfGravityInMeter(out CgX, out CgY, out CgZ);
            }

            // When both the transverse and the vertical acceleration are passed as about zero,
            // both are replaced by values at the cargo CG. accelerationY is a ref argument and is
            // overwritten. azPlusG is rebuilt as az + Gravity.
            if ( Math.Abs(accelerationY + azPlusG) <= 1e-06){
                double ax = 0.0; 
                double az = 0.0; 
                GetAccelerations(CgX, CgY, CgZ, ref ax, ref accelerationY, ref az);
                azPlusG = az + Gravity;
            }

            if (loadType == default(LoadTypeOnHatchCoversEnum))
            {
                double Fy = -weight * accelerationY;
                double Fz = -weight * azPlusG;
                LogFileText("   Containers Fy ", Math.Round(Fy, 3).ToString(CultureInfo.InvariantCulture), "[kN]");
                LogFileText("   Containers Fz ", Math.Round(Fz, 3).ToString(CultureInfo.InvariantCulture), "[kN]");
            }

            double zHatchCoaming = HatchCmd.GetHatchCoverArrangementZBottom(hatchCoverArr);
            // Determine factors for the vertical support distance from r1 to CGofCargo multiplied by r2 to CGofCargo.
            // (where r1 is support distance from front, r2 from after hatch cover arrangement)
            var hchb = new Point3D(xSupport, ySupport, 0.0);
            var Rcontainers = new Point3D(CgX, CgY, 0.0);
            // Lever arm of the cargo CG above the coaming top, used for the transverse tipping
            // moment.
            double Zdiff = CgZ - zHatchCoaming;

            var supportFactors = new List<Tuple<CStopper, double, double>>();

            double sumSupportXFactor = 0.0;
            double sumSupportYFactor = 0.0;
            foreach (CStopper stopper in supports)
            {
                double xPos = FEMCommands_HatchCovers.GetStopperXPos(stopper);
                double yPos = FEMCommands_HatchCovers.GetStopperYPos(stopper);
                var supportPos = new Point3D(xPos, yPos, 0.0);

                double diffX = Math.Abs(supportPos.X - hchb.X);
                double diffY = Math.Abs(supportPos.Y - hchb.Y);
                double diffXcontainer = Math.Abs(supportPos.X - Rcontainers.X);
                double diffYcontainer = Math.Abs(supportPos.Y - Rcontainers.Y);

                double xFactor = 1.0;
                if (diffX > 1e-06 && diffXcontainer > 1e-06)
                {
                    // The support weighting is the support's distance from the support centroid
                    // divided by its distance from the cargo CG, spread over numSupports. For
                    // example, 2 m and 4 m with 4 supports give 0.5 / 4 = 0.125. When either
                    // distance is near zero, an even share 1 / numSupports is used.
                    xFactor = diffX / diffXcontainer / numSupports;
                }
                else
                {
                    xFactor = 1.0 / numSupports;
                }
                if (diffY > 1e-06 && diffYcontainer > 1e-06)
                {
                    xFactor *= diffY / diffYcontainer;
                }

                double yFactor = 0.0;
                if (diffY > 1e-06)
                {
                    // The transverse moment factor uses the CG height above the coaming as the
                    // lever over the transverse support offset. For example, Zdiff 3 m, offset 6 m
                    // and 4 supports give 0.125. The factor is then weighted by the longitudinal
                    // ratio. Supports on the centroid line get no moment share.
                    yFactor = Zdiff / diffY / numSupports;
                }
                if (diffX > 1e-06 && diffXcontainer > 1e-06)
                {
                    yFactor *= diffX / diffXcontainer;
                }
                // Supports at positive y take the opposite sign from those at negative y, so the
                // heeling moment loads one side and unloads the other.
                if (stopper.mYPos > 0.0)
                    yFactor = -yFactor;

                sumSupportXFactor += xFactor;
                sumSupportYFactor += yFactor;
                supportFactors.Add(Tuple.Create(stopper, xFactor, yFactor));
            }

            var boundingBoxHchLcPoint = new Vector(minX - PointLoadPosTolerance, minY - PointLoadPosTolerance,
                zHatchCoaming - PointLoadPosTolerance);
            var boundingBoxHchUcPoint = new Vector(maxX + PointLoadPosTolerance, maxY + PointLoadPosTolerance,
                zHatchCoaming + PointLoadPosTolerance);
            List<PlatesType> hchPlatesInBoundingBox = null;
            List<BeamsType> hchBeamsInBoundingBox = null;

            var roundPositionaltolerance = false;
            for (int ii = 0; ii < supportFactors.Count; ++ii)
            {
                CStopper stopper = supportFactors[ii].Item1;
                double xFactor = 0.0;
                if (Math.Abs(sumSupportXFactor) > 0.0)
                {
                    // The vertical factors are scaled by their own sum, so the x parts of all
                    // supports add up to exactly weight * azPlusG + fzHatchCoverArr. For example,
                    // factors 0.2, 0.3 and 0.5 with 1000 kN in total give 200, 300 and 500 kN. If
                    // the sum is zero, every support gets no vertical share.
                    xFactor = supportFactors[ii].Item2 * (weight * azPlusG + fzHatchCoverArr) / sumSupportXFactor;
                }
                double yFactor = supportFactors[ii].Item3 * weight * accelerationY; // Container' and bulk loads moment
                double xPos = FEMCommands_HatchCovers.GetStopperXPos(stopper);
                double yPos = FEMCommands_HatchCovers.GetStopperYPos(stopper);
                var position = new Vector(xPos, yPos, zHatchCoaming);
                // Support forces are negated to point down. Forces with a magnitude below 1e-06
                // are not written.
                double supportForce = -(yFactor + xFactor);
                if (Math.Abs(supportForce) > 1e-06)
                {
                    PointLoad newLoad = GetPointLoad(position); // New or existing point load
                    if (newLoad != null)
                    {
                        newLoad.AddForce(0, 0, supportForce);
                        continue;
                    }
                    Vector appPos = GetCachedLoadPoint(position); // Load application point
                    if (appPos is null)
                    {
                        appPos = GetLoadApplicationPoint(hchPlatesInBoundingBox, hchBeamsInBoundingBox, position, LineLoadPosTolerance, ref roundPositionaltolerance);
                        if (appPos != null)
                            AddCachedLoadPoint(position, appPos);
                    }
                    if (appPos is null)
                        continue;

                    newLoad = new PointLoad(appPos, "");
                    newLoad.SetForce(0, 0, supportForce);
                    AddPointLoad(newLoad);
                }
            }

            // All accumulated support loads are written at once before logging and clearing.
            CreateXMLPointLoads();

            string modelAssumptionComment = "Vertical point loads applied to top of hatch coaming including:";
            modelAssumptionComment += "\n  * Vertical forces due to gravity and vertical acceleration for hatch covers";
            modelAssumptionComment +=
                "\n  * Vertical forces due to gravity and vertical acceleration for containers or block loads on hatch covers";
            modelAssumptionComment +=
                "\n  * Vertical forces due to transverse acceleration for containers on hatch covers (tipping moment)";
            LogPointLoads(modelAssumptionComment, true, false);

            ClearPointLoads();
        }

        /// <summary>
        ///   Calculate loads due to hatch cover arrangement
        /// </summary>
        /// <param name="hatchCoverArr"> </param>
        /// <param name="log"> </param>
        /// <param name="Fx"> </param>
        /// <param name="Fy"> </param>
        /// <param name="Fz"> </param>
        private void CalculateHatchCoverArrangementLoads(CHatchCoverArr hatchCoverArr, bool log, out double Fx,
            out double Fy, out double Fz)
        {
            Fx = 0.0;
            Fy = 0.0;
            Fz = 0.0;
            if (hatchCoverArr is null)
                return;

            double hchArrWeight = FEMCommands_HatchCovers.GetHatchCoverArrangementWeight(hatchCoverArr);
            double hchArrXPos = (FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr) +
                                 FEMCommands_HatchCovers.GetHatchCoverArrangementXFwd(hatchCoverArr)) / 2.0;
            // The hatch cover arrangement CG is taken on the centreline, halfway along its length
            // and halfway up its height.
            double hchArrYPos = 0.0;
            double hchArrZPos = (HatchCmd.GetHatchCoverArrangementZBottom(hatchCoverArr) +
                                 HatchCmd.GetHatchCoverArrangementTop(hatchCoverArr)) / 2.0;
            double Ax = 0.0;
            double Ay = 0.0;
            double Az = 0.0;
            GetAccelerations(hchArrXPos, hchArrYPos, hchArrZPos, ref Ax, ref Ay, ref Az);

            Fx = -hchArrWeight * Ax;
            Fy = -hchArrWeight * Ay;
            // The vertical force includes gravity, while Fx and Fy come from acceleration only.
            Fz = -hchArrWeight * (Gravity + Az);
            if (log)
            {
                LogFileNewLine();
                LogFileText("Hatch cover arrangement loads:");
                LogFileText("Weight".PadLeft(8) + "CG x".PadLeft(10) + "CG y".PadLeft(10) + "CG z".PadLeft(10) +
                            "ax".PadLeft(8) + "ay".PadLeft(8) + "az".PadLeft(8) + "Fx".PadLeft(8) + "Fy".PadLeft(8) +
                            "Fz".PadLeft(8));
                string row = "";
                // Rounding overwrites the local values only after the out forces are set, so the
                // returned forces stay unrounded. Positions are logged in mm.
                hchArrWeight = Math.Round(hchArrWeight, 1, MidpointRounding.AwayFromZero);
                row += hchArrWeight.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                hchArrXPos = Math.Round(hchArrXPos * 1000.0, 0, MidpointRounding.AwayFromZero);
                row += hchArrXPos.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                hchArrYPos = Math.Round(hchArrYPos * 1000.0, 0, MidpointRounding.AwayFromZero);
                row += hchArrYPos.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                hchArrZPos = Math.Round(hchArrZPos * 1000.0, 0, MidpointRounding.AwayFromZero);
                row += hchArrZPos.ToString(CultureInfo.InvariantCulture).PadLeft(10);

                Ax = Math.Round(Ax, 3, MidpointRounding.AwayFromZero);
                row += Ax.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                Ay = Math.Round(Ay, 3, MidpointRounding.AwayFromZero);
                row += Ay.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                Az = Math.Round(Az, 3, MidpointRounding.AwayFromZero);
                row += Az.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                double Fxnew = Math.Round(Fx, 1, MidpointRounding.AwayFromZero);
                row += Fxnew.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                double Fynew = Math.Round(Fy, 1, MidpointRounding.AwayFromZero);
                row += Fynew.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                double Fznew = Math.Round(Fz, 1, MidpointRounding.AwayFromZero);
                row += Fznew.ToString(CultureInfo.InvariantCulture).PadLeft(8);
                LogFileText(row);
            }
        }

        /// <summary>
        ///   Creates CSIS HatchCoverReactionForce. <br />
        /// </summary>
        /// <param name="csisLoadCondition"> CSIS Load Condition </param>
        /// <param name="xPosition"> X position in [mm] </param>
        /// <param name="yPosition"> Y position in [mm] </param>
        /// <param name="zPosition"> Z position in [mm] </param>
        /// <param name="xForce"> X force in [N] </param>
        /// <param name="yForce"> Y force in [N] </param>
        /// <param name="zForce"> Z force in [N] </param>
        /// <returns> The newly created CSIS HatchCoverReactionForce </returns>
        public new CHatchCoverReactionForceRow CreateCsisHatchCoverReactionForce(CLoadCondition csisLoadCondition, double xPosition,
            double yPosition, double zPosition,
            double xForce, double yForce, double zForce)
        {
            if (csisLoadCondition is null)
                throw new ArgumentNullException(nameof(csisLoadCondition));

            return _csisCompAndLoadsDS.CHatchCoverReactionForce.AddCHatchCoverReactionForceRow(csisLoadCondition,
                xPosition, yPosition, zPosition, xForce, yForce, zForce);
        }

        /// <summary>
        ///   Create hatch cover reaction forces in xml. <br />
        /// </summary>
        /// <param name="csisLC"> CSIS load condition </param>
        private void CreateXmlHatchCoverReactionForces(CLoadCondition csisLC)
        {
            // Clear point loads, to be in sync with point of coaming array
            ClearPointLoads();

            foreach (CHatchCoverReactionForceRow reaction in csisLC.GetCHatchCoverReactionForceRows())
            {
                IncrementProgressBar();
                CreteXmlHatchCoverReactionForce(reaction);
            }

            // Written once after all reactions are accumulated, then cleared for the next load
            // condition.
            CreateXMLPointLoads();
            ClearPointLoads();
        }

        private void CreteXmlHatchCoverReactionForce(CHatchCoverReactionForceRow reaction)
        {
            if (reaction is null)
                return;

            // Reaction rows store positions in mm. The point loads are placed in metres.
            var loadPos = new Vector(reaction.mXPos / 1000.0, reaction.mYPos / 1000.0, reaction.mZPos / 1000.0);
            var pointLoad = GetPointLoad(loadPos);
            if (pointLoad is null)
            {
                Vector appPos = GetCachedLoadPoint(loadPos);
                if (appPos is null)
                {
                    bool roundPositionaltolerance = false;
                    appPos = GetLoadApplicationPoint(null, null, loadPos, PointLoadPosTolerance, ref roundPositionaltolerance);
                    // A found application point is cached so that later reactions at the same position
                    // reuse it.
                    if (appPos != null)
                        AddCachedLoadPoint(loadPos, appPos);
                }
                if (appPos is null)
                    return;
                pointLoad = new PointLoad(appPos, "");
                AddPointLoad(pointLoad);
            }
            // Reactions at the same position add into one point load.
            pointLoad.AddForce(reaction.mXForce, reaction.mYForce, reaction.mZForce);
        }

        /// <summary>
        ///   Create loads on deck subject to surface loads, e.g. hatch cover arrangement, for single load condition load case.
        ///   Create xml file that can be used in FEM tool. <br />
        /// </summary>
        /// <param name="csisLC"> CSIS load condition </param>
        private void CreateXmlDeckLoads(CLoadCondition csisLC)
        {
            if (csisLC is null)
                return;

            CDistributedLoadRow[] distributedLoadRs = csisLC.GetCDistributedLoadRows();
            if (distributedLoadRs is null || distributedLoadRs.Length == 0)
                return;

            bool isVesselCondition = !GetIsHarbourCondition();
            bool IsMPVvesselWithLongCargoHold = IsDryCargoMultiPurposeVesselWithLongCargoHold;
            foreach (CDistributedLoadRow distributedLoadR in distributedLoadRs)
            {
                // Deleted or detached rows are skipped, because their field values cannot be read
                // from a deleted DataRow.
                if ((distributedLoadR.RowState == DataRowState.Deleted) ||
                    (distributedLoadR.RowState == DataRowState.Detached))
                {
                    continue;
                }
                
                // Transverse traction applies only on a multipurpose vessel with a long cargo hold
                // and only to rows with load type 1. The null test comes first because reading a
                // null typed column throws.
                bool createHeelTractionForHatchCover = IsMPVvesselWithLongCargoHold && !distributedLoadR.IsmLoadTypeNull() && distributedLoadR.mLoadType == 1;
                // Surface loads are cleared for each row, so each distributed load row is written
                // and logged on its own.
                ClearSurfaceLoads();
                CreateDeckLoad(distributedLoadR);
                foreach (SurfaceLoad surfaceLoad in _surfaceLoads)
                {
                    bool deckLoadUseEnvelopeAcceleration = csisCompAndLoadsDSF.GetDeckLoadUseEnvelopeAcceleration(surfaceLoad.DeckLoad);
                    double loadIntensity = csisCompAndLoadsDSF.GetDeckLoadIntensity(surfaceLoad.DeckLoad);
                    foreach (PressurePoint appPoint in surfaceLoad.ApplicationAreaPolygon)
                    {
                        GetDistributedDeckLoad(appPoint.Position.x, appPoint.Position.y, deckLoadUseEnvelopeAcceleration, loadIntensity, out var FzDeckLoad, out var FzHchLoad);
                        // Deck and hatch cover parts are summed and negated into a downward
                        // pressure.
                        appPoint.Pressure = -(FzDeckLoad + FzHchLoad);
                        if (createHeelTractionForHatchCover)
                        {
                            double axHeel = 0.0;
                            double ayHeel = 0.0;
                            double azHeel = 0.0;
                            double zPos = appPoint.Position.z;
                            if (deckLoadUseEnvelopeAcceleration)
                            {
                                // With envelope acceleration, only the height of the point sets
                                // the transverse acceleration. Otherwise the rule load
                                // accelerations at the full position are used.
                                ayHeel = GetEnvelopeAccelerationY(zPos);
                            }
                            else
                            {
                                double xPos = appPoint.Position.x;
                                double yPos = appPoint.Position.y;
                                GetAccelerationsRuleLoad(csisLC, xPos, yPos, zPos, ref axHeel, ref ayHeel, ref azHeel);
                            }

                            // Traction is created only at sea, not in harbour conditions.
                            if (isVesselCondition)
                            {
                                // Create line load in transverse direction to hatch cover
                                appPoint.Traction = -loadIntensity * ayHeel;
                            }
                        }
                    }
                }
                CreateXMLSurfaceLoads();
                LogSurfaceLoads();
                // Traction loads are written after the pressure loads of the same row and under
                // the same conditions that set Traction.
                if (createHeelTractionForHatchCover & isVesselCondition)
                {
                    CreateXMLSurfaceTransverseTractionLoads();
                }
            }
        }

        /// <summary>
        /// Determines whether hull girder accleration in MELVENIX Rules are envelope values
        /// </summary>
        protected override bool IsEnvelopeAccApplicableForDeckLoads => true;
    }
}
