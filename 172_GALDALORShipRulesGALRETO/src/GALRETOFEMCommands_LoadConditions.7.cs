/*
 * Converts compartment container loads and hatch cover loads of a load condition into point loads
 * on the finite element structure, and logs each step. For a compartment load, the code checks the
 * compartment and its container bay, runs the container load calculation, and calls a builder for
 * each force direction whose summed container force is non-zero. The transverse builder spreads
 * each container's Fy over side points at the aft, mid and fwd sections of the bay, finds plates
 * and stiffeners that can carry each point, and merges the forces into shared point loads. Hatch
 * cover loads are handled one row at a time: arrangement forces, container forces or a block load
 * are combined, then horizontal, vertical and pillar builders are called. Every compartment or
 * hatch cover load first empties the shared point and line load collections, so forces from one
 * load are never merged into the next.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GRAPI;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Private Methods

        /// <summary>
        ///     Create .xml-file for one compartment load. It is assumed that there may be only one container load in a load
        ///     container.
        /// </summary>
        /// <param name="csisCompLoad"></param>
        /// <param name="csisLoadCondition"></param>
        private void CreateXmlContainerLoad(CCompLoad csisCompLoad, CLoadCondition csisLoadCondition)
        {
            // A null compartment load is skipped before the progress bar moves, so progress
            // advances only for real loads.
            if (csisCompLoad == null)
            {
                return;
            }
            IncrementProgressBar();

            // Forces accumulate in these shared collections until CreateXMLPointLoads at the end
            // of the method, so they must start empty here.
            ClearPointLoads();
            ClearLineLoads();

            // Every failed check below logs and returns before any load is built; a missing
            // compartment is logged as an error, an unmapped Genie compartment as a warning.
            CCompartment csisCompartment = GetCSISCompartmentLoadCompartment(csisCompLoad);
            if (csisCompartment == null)
            {
                LogFileNewLine(2);
                LogFileText("ERROR", "Unable to create compartment load (Compartment was not found in model)");
                return;
            }

            if (CompCmd.GetXMLCompartment(csisCompartment) == null)
            {
                LogFileNewLine(2);
                LogFileText("WARNING", "Unable to create compartment load for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisCompartment) +
                                       " (No Genie compartment was mapped to this compartment)");
                return;
            }

            LogFileNewLine(2);
            LogFileHeader2("Compartment load");
            LogFileText("Compartment", FEMCommands_Compartments.GetCSISCompartmentName(csisCompartment));
            LogFileText("Load type",   "Containers");

            CContainerBay containerBay = GetCSISCompartmentLoadContainerBay(csisCompLoad);
            if (containerBay == null)
            {
                LogFileNewLine(2);
                LogFileText("Error", "Container bay was not found");
                return;
            }

            LogFileText("Container bay", FEMCommands_Compartments.GetCSISContainerBayName(containerBay));
            // Unlike a missing bay, a missing arrangement is only logged, and processing continues
            // with a null arrangement.
            CContainerArr containerArrangement = GetCSISCompartmentLoadContainerArr(csisCompLoad);
            if (containerArrangement == null)
            {
                LogFileNewLine(2);
                LogFileText("Error", "Container arrangement was not found");
            }
            else
            {
                string str = FEMCommands_Containers.GetContainerArrangementDisplayString(containerArrangement);
                LogFileText("Containers in bay", str);
            }

            // Compartment loads pass a zero reference height and false for the hatch-cover flag,
            // whereas the hatch cover path passes the arrangement top and true.
            double containerArrangementAftX = FEMCommands_Containers.GetContainerArrangementAftX(containerBay);
            bool hasContainers = true;
            CalculateContainerLoads(containerArrangement, containerArrangementAftX, 0, false, hasContainers, csisLoadCondition, false);

            // The per-container forces are summed only after CalculateContainerLoads has run for
            // this arrangement.
            List<CContainer> containers = new List<CContainer>();
            FEMCommands_Containers.GetContainersInContainerArr(containerArrangement, containers);

            // Each direction is built only when the summed force exceeds 1e-6 in magnitude, so two
            // containers with Fy of +5 and -5 sum to zero and skip the transverse step.
            if (Math.Abs(FEMCommands_Containers.GetContainersFx(containers)) > 0.000001)
            {
                CreateXMLContainerLoadsLongitudinal(containerBay, containerArrangement);
            }

            if (Math.Abs(FEMCommands_Containers.GetContainersFy(containers)) > 0.000001)
            {
                CreateXmlContainerLoadsTransverse(containerBay, containerArrangement);
            }

            if (Math.Abs(FEMCommands_Containers.GetContainersFz(containers)) > 0.000001)
            {
                CreateXMLContainerLoadsVertical(containerBay, containerArrangement);
            }

            // The directional builders only add to the shared collection; it is written and logged
            // once here and then emptied for the next load.
            CreateXMLPointLoads();
            LogPointLoads("Point loads applied to supporting structures");
            ClearPointLoads();
        }

        /// <summary>
        ///     Create the transverse point container load on the receiving structure
        /// </summary>
        /// <param name="containerBay"></param>
        /// <param name="containerArr"></param>
        private void CreateXmlContainerLoadsTransverse(CContainerBay containerBay, CContainerArr containerArr)
        {
            // Both inputs are needed to locate the containers and the bay sections; either being
            // null produces no loads.
            if (containerBay == null)
            {
                return;
            }

            if (containerArr == null)
            {
                return;
            }

            // Locate containers
            List<CContainer> containers = new List<CContainer>();
            FEMCommands_Containers.GetContainersInContainerArr(containerArr, containers);

            // Find bay dimensions
            double aft = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double fwd = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            // With aft 10 and fwd 22 the mid section is 16; when GetCSISContainerBay40ft is false
            // the mid section is moved onto fwd, giving 22.
            double mid = (aft + fwd) / 2;

            if (!FEMCommands_Compartments.GetCSISContainerBay40ft(containerBay))
            {
                mid = fwd;
            }

            // The extreme start values are replaced by the first box found; only y and z are
            // gathered, x is set for each section below. If no container has a noticeable Fy, min
            // stays above max.
            Vector minPt = new Vector(0, 9.999E+100, 9.999E+100);
            Vector maxPt = new Vector(0, -9.999E+100, -9.999E+100);
            double y1, y2, z1, z2;

            foreach (CContainer container in containers)
            {
                // Containers without a transverse force do not widen the search box.
                if (Math.Abs(FEMCommands_Containers.GetContainerFy(container)) <= 0.000001)
                {
                    continue;
                }

                y1 = y2 = z1 = z2 = 0;
                FEMCommands_Containers.GetContainerBoundingBox(container, ref y1, ref y2, ref z1, ref z2);
                minPt.y = Math.Min(minPt.y, y1);
                minPt.z = Math.Min(minPt.z, z1);
                maxPt.y = Math.Max(maxPt.y, y2);
                maxPt.z = Math.Max(maxPt.z, z2);
            }

            // Widening by the tolerance keeps members lying exactly on the container edges inside
            // the box.
            minPt.@add(0, -PointLoadPosTolerance, -PointLoadPosTolerance);
            maxPt.@add(0, PointLoadPosTolerance, PointLoadPosTolerance);
            // Each section gets a slab 2 × PointLoadPosTolerance thick around its x, sharing the
            // y/z extent, used to search for plates and stiffeners crossing that section.
            Vector minPtAft = new Vector(minPt);
            Vector maxPtAft = new Vector(maxPt);
            minPtAft.x = aft - PointLoadPosTolerance;
            maxPtAft.x = aft + PointLoadPosTolerance;

            // Null marks a section whose members have not been searched yet; each section is
            // searched at most once, on first use.
            List<PlatesType> platesAft = null;
            List<BeamsType> beamsAft = null;

            Vector minPtMid = new Vector(minPt);
            Vector maxPtMid = new Vector(maxPt);
            minPtMid.x = mid - PointLoadPosTolerance;
            maxPtMid.x = mid + PointLoadPosTolerance;

            List<PlatesType> platesMid = null;
            List<BeamsType> beamsMid = null;

            Vector minPtFwd = new Vector(minPt);
            Vector maxPtFwd = new Vector(maxPt);
            minPtFwd.x = fwd - PointLoadPosTolerance;
            maxPtFwd.x = fwd + PointLoadPosTolerance;

            List<PlatesType> platesFwd = null;
            List<BeamsType> beamsFwd = null;

            int stackType = 999; // No filtering
            double stackLoad = 0; // For no filtering
            List<double> stackX = new List<double>();
            List<double> stackY = new List<double>();
            List<int> stackTwenty = new List<int>(); // Will be filled when containers are found
            MCrossSection dummyCrossSection = null;
            ContCmd.GetContainerStacksAtZ(containerBay, ShipHM.MainDimensions.D - 0.5, 0, stackType, stackLoad, stackX, stackY, stackTwenty, dummyCrossSection,
                                          dummyCrossSection);

            // Loop all containers
            List<PointLoad> completeYLoads = new List<PointLoad>();

            foreach (CContainer container in containers)
            {
                double yLoad = FEMCommands_Containers.GetContainerFy(container);
                if (Math.Abs(yLoad) <= 0.000001)
                {
                    continue;
                }

                List<Vector> stackPos1 = new List<Vector>(); // Stack positions
                List<Vector> stackPos2 = new List<Vector>();
                List<Vector> stackPos3 = new List<Vector>();

                // The sign of Fy selects the Po or Sb side points; aft, mid and fwd are passed
                // together with three lists to fill.
                if (yLoad > 0.0)
                {
                    FEMCommands_Containers.GetContainerSidePointsPo(container, aft, mid, fwd, stackPos1, stackPos2, stackPos3);
                }
                else
                {
                    FEMCommands_Containers.GetContainerSidePointsSb(container, aft, mid, fwd, stackPos1, stackPos2, stackPos3);
                }

                // locate stack positions to be used
                List<Vector> movingForcePositions = new List<Vector>(); // Moving loads from all stack positions
                List<Vector> movingForceForce = new List<Vector>();

                // Each point gets a quarter of Fy: with Fy = 8 and two points in each of the two
                // lists, four points carry 2 each, totalling 8.
                if (FEMCommands_Containers.GetContainerLengthType(container) == (int)MELVENIXContainerLengthEnum.ft20)
                {
                    // Lifted/Fixed 20 feet alone
                    movingForcePositions.AddRange(stackPos1);
                    movingForcePositions.AddRange(stackPos3);

                    for (int ii = 0; ii < movingForcePositions.Count; ii++)
                    {
                        movingForceForce.Add(new Vector(0.0, yLoad / 2.0 / 2.0, 0));
                    }
                }
                else if (!FEMCommands_Compartments.GetCSISContainerBay40ft(containerBay))
                {
                    // Simple 40 feet bay
                    movingForcePositions.AddRange(stackPos1);
                    movingForcePositions.AddRange(stackPos2);

                    for (int ii = 0; ii < movingForcePositions.Count; ii++)
                    {
                        movingForceForce.Add(new Vector(0.0, (yLoad / 2.0) / 2.0, 0));
                    }
                }
                else // Double 20 feet bay
                {
                    // The bottom containers of the same stack decide where the mid points lie; the
                    // twenty-count outputs are not used further in this method.
                    int stack = FEMCommands_Containers.GetContainerStack(container);
                    CContainer A40Aft = null, A40Fwd = null;
                    int TwentyInStackAft = 0, TwentyInStackFwd = 0;
                    FEMCommands_Containers.GetBottomContainersInStack(containerArr, stack, out A40Aft, out A40Fwd, out TwentyInStackAft, out TwentyInStackFwd);

                    // Load on 40 feet aft
                    if (FEMCommands_Containers.GetContainerRelevantAft(container))
                    {
                        // The side points from GetContainerSidePoints are dropped; if A40Aft is
                        // null the list stays empty and only the two-thirds share is applied.
                        stackPos2.Clear(); // Reset

                        if (A40Aft != null)
                        {
                            // The two mid points sit at x = mid, at the minimum and maximum y of
                            // the bottom container, both at its minimum z.
                            stackPos2.Add(new Vector(mid, FEMCommands_Containers.GetContainerMinY(A40Aft), FEMCommands_Containers.GetContainerMinZ(A40Aft)));
                            stackPos2.Add(new Vector(mid, FEMCommands_Containers.GetContainerMaxY(A40Aft), FEMCommands_Containers.GetContainerMinZ(A40Aft)));
                        }

                        // Only the aft component is spread here. With FyAft = 6 and two points per
                        // list, the end points get 2 each and the mid points 1 each, totalling 6.
                        yLoad = FEMCommands_Containers.GetContainerFyAft(container);
                        movingForcePositions.AddRange(stackPos1);

                        for (int row = 0; row < stackPos1.Count; ++row)
                        {
                            movingForceForce.Add(new Vector(0.0, (2.0 / 3.0) * (yLoad / 2.0), 0));
                        }

                        movingForcePositions.AddRange(stackPos2);

                        for (int row = 0; row < stackPos2.Count; ++row)
                        {
                            movingForceForce.Add(new Vector(0.0, (1.0 / 3.0) * (yLoad / 2.0), 0));
                        }
                    }

                    // Load on 40 feet forward
                    if (FEMCommands_Containers.GetContainerRelevantFwd(container))
                    {
                        stackPos2.Clear(); // Reset

                        if (A40Fwd != null)
                        {
                            stackPos2.Add(new Vector(mid, FEMCommands_Containers.GetContainerMinY(A40Fwd), FEMCommands_Containers.GetContainerMinZ(A40Fwd)));
                            stackPos2.Add(new Vector(mid, FEMCommands_Containers.GetContainerMaxY(A40Fwd), FEMCommands_Containers.GetContainerMinZ(A40Fwd)));
                        }

                        // yLoad is overwritten again, so a container relevant both aft and fwd
                        // adds two separate sets of positions and forces.
                        yLoad = FEMCommands_Containers.GetContainerFyFwd(container);
                        movingForcePositions.AddRange(stackPos3);

                        for (int row = 0; row < stackPos3.Count; ++row)
                        {
                            movingForceForce.Add(new Vector(0.0, (2.0 / 3.0) * (yLoad / 2.0), 0));
                        }

                        movingForcePositions.AddRange(stackPos2);

                        for (int row = 0; row < stackPos2.Count; ++row)
                        {
                            movingForceForce.Add(new Vector(0.0, (1.0 / 3.0) * (yLoad / 2.0), 0));
                        }
                    }
                } // End if,  else

                // Kept parallel to the position and force lists: one entry per position, null
                // where no supporting member was found, so indices stay aligned for
                // redistribution.
                List<PointLoad> xmlLoads = new List<PointLoad>();

                for (int ii = 0; ii < movingForcePositions.Count; ii++)
                {
                    Vector movingPos = movingForcePositions[ii];
                    Vector movingForce = movingForceForce[ii];
                    // A point load already at the raw position takes the force directly, skipping
                    // the member search.
                    PointLoad xmlLoad = GetPointLoad(movingPos);

                    if (xmlLoad != null)
                    {
                        xmlLoad.AddForce(movingForce);
                        xmlLoads.Add(xmlLoad);
                        continue;
                    }

                    // Find load point
                    Vector loadPoint = GetCachedLoadPoint(movingPos);
                    bool loadOnStrMbrFound = loadPoint != null;

                    if (loadPoint == null)
                    {
                        // The nearest section in x is chosen and ties fall to fwd; when mid equals
                        // fwd, distMid equals distFwd, so the mid branch is never taken.
                        double distAft = Math.Abs(movingPos.x - aft);
                        double distMid = Math.Abs(movingPos.x - mid);
                        double distFwd = Math.Abs(movingPos.x - fwd);

                        List<PlatesType> plates = null;
                        List<BeamsType> beams = null;

                        if (distAft < distMid && distAft < distFwd)
                        {
                            // Aft
                            if ((platesAft == null) || (beamsAft == null))
                            {
                                platesAft = new List<PlatesType>();
                                beamsAft = new List<BeamsType>();
                                PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(minPtAft, maxPtAft, platesAft);
                                StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(minPtAft, maxPtAft, beamsAft);
                            }

                            plates = platesAft;
                            beams = beamsAft;
                        }
                        else if (distMid < distAft && distMid < distFwd)
                        {
                            // Mid
                            if ((platesMid == null) || (beamsMid == null))
                            {
                                platesMid = new List<PlatesType>();
                                beamsMid = new List<BeamsType>();
                                PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(minPtMid, maxPtMid, platesMid);
                                StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(minPtMid, maxPtMid, beamsMid);
                            }

                            plates = platesMid;
                            beams = beamsMid;
                        }
                        else
                        {
                            // Fwd
                            if ((platesFwd == null) || (beamsFwd == null))
                            {
                                platesFwd = new List<PlatesType>();
                                beamsFwd = new List<BeamsType>();
                                PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(minPtFwd, maxPtFwd, platesFwd);
                                StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(minPtFwd, maxPtFwd, beamsFwd);
                            }

                            plates = platesFwd;
                            beams = beamsFwd;
                        }

                        // The flag is reset before the call sets it; only successful projections
                        // are cached, so a miss is searched again for later positions.
                        loadOnStrMbrFound = false;
                        loadPoint = GetLoadApplicationPoint(plates, beams, movingPos, PointLoadPosTolerance, ref loadOnStrMbrFound);

                        if (loadOnStrMbrFound)
                        {
                            AddCachedLoadPoint(movingPos, loadPoint);
                        }
                    }

                    if (loadOnStrMbrFound)
                    {
                        // Existing load point, add force to this
                        xmlLoad = GetPointLoad(loadPoint);

                        if (xmlLoad != null)
                        {
                            xmlLoad.AddForce(movingForce);
                        }
                        else
                        {
                            // New load point
                            xmlLoad = new PointLoad(loadPoint);
                            xmlLoad.SetForce(movingForce);
                            // The new load is described by the first container that creates it.
                            xmlLoad.SetDescription(container);
                            AddPointLoad(xmlLoad);
                        }

                        xmlLoads.Add(xmlLoad);
                    }
                    else
                    {
                        // The null placeholder keeps this entry aligned with its position and
                        // force.
                        xmlLoads.Add(null);
                    }
                }

                // Redistribute forces on receiving members
                RedistributeContainerLoads(xmlLoads, movingForcePositions, movingForceForce, completeYLoads);
            }

            // Add the forces holding on to the first or last container
            foreach (PointLoad xmlLoad in completeYLoads)
            {
                // These complete y-loads were set with too restrictive tolerance , use find closest instead
                PointLoad xmlLoadClosest = GetClosestPointLoad(xmlLoad.GetPosition());

                // When no point load exists at all, GetClosestPointLoad returns null and this
                // force is not applied.
                if (xmlLoadClosest != null)
                {
                    xmlLoadClosest.AddForce(xmlLoad.GetForce());
                }
            }
        }

        /// <summary>
        ///     Create hatch cover langements load for an input load condition
        /// </summary>
        /// <param name="csisLC"></param>
        private void CreateXmlHatchCoverLoads(CLoadCondition csisLC)
        {
            // A null or empty row set produces nothing; null rows below are skipped without moving
            // the progress bar.
            CHatchCoverLoad[] csisHatchCoverLoads = csisLC.GetCHatchCoverLoadRows();

            if ((csisHatchCoverLoads == null) || (csisHatchCoverLoads.Length == 0))
            {
                return;
            }

            foreach (CHatchCoverLoad csisHatchCoverLoad in csisHatchCoverLoads)
            {
                if (csisHatchCoverLoad == null)
                {
                    continue;
                }
                IncrementProgressBar();

                // Each row is independent, since CreateXMLHatchCoverLoad empties the shared loads
                // itself.
                CreateXMLHatchCoverLoad(csisHatchCoverLoad, csisLC);
            }
        }

        /// <summary>
        /// Builds every point load for one hatch cover row: missing data ends quietly, containers
        /// on deck take their own path, and the others split into block loading or container forces
        /// before the horizontal, vertical and pillar builders.
        /// </summary>
        private void CreateXMLHatchCoverLoad(CHatchCoverLoad hatchCoverLoad, CLoadCondition csisLoadCondition)
        {
            if (hatchCoverLoad == null)
            {
                return;
            }

            // An unset load type defaults to ContainerLoad.
            LoadTypeOnHatchCoversEnum loadType =
                !hatchCoverLoad.IsmLoadTypeNull() ? (LoadTypeOnHatchCoversEnum)hatchCoverLoad.mLoadType : LoadTypeOnHatchCoversEnum.ContainerLoad;

            CHatchCoverArr hatchCoverArr = GetCSISHatchCoverLoadHatchCoverArr(hatchCoverLoad);

            if (hatchCoverArr == null)
            {
                return;
            }

            CContainerArr containerArr = GetCSISHatchCoverLoadContainerArr(hatchCoverLoad);

            // Only block loading may go on without a container arrangement.
            if ((containerArr == null) && (loadType != LoadTypeOnHatchCoversEnum.BlockLoading))
            {
                return;
            }

            // Clear possible point loads from previous loads containing containers
            ClearPointLoads();
            ClearLineLoads();

            LogFileNewLine(2);
            LogFileHeader2("Hatch cover load");
            LogFileText("Hatch cover arrangement", FEMCommands_HatchCovers.GetHatchCoverArrangementName(hatchCoverArr));

            LogFileText("Containers on hatch cover arrangement", FEMCommands_Containers.GetContainerArrangementDisplayString(containerArr));

            double fxHatchCoverArr                        = 0;
            double fyHatchCoverArr                        = 0;
            double fzHatchCoverArr                        = 0;
            // True requests the arrangement's own forces; they are added to the container or block
            // forces further down.
            CalculateHatchCoverArrangementLoads(hatchCoverArr, true, out fxHatchCoverArr, out fyHatchCoverArr, out fzHatchCoverArr);

            double containerArrangementAftX = FEMCommands_Containers.GetContainerArrangementAftX(hatchCoverArr);
            double containerArrangementTop  = HatchCmd.GetHatchCoverArrangementTop(hatchCoverArr);

            // A load type of -1, or an arrangement whose hatch cover count is unset or zero, is
            // treated as containers on deck, which skips all hatch cover builders.
            bool containersOnDeck = (int)loadType == -1 || hatchCoverArr.IsmNoOfHatchCoversNull() || hatchCoverArr.mNoOfHatchCovers == 0;
            bool hasContainers = true;

            CalculateContainerLoads(containerArr, containerArrangementAftX, containerArrangementTop, true, hasContainers, csisLoadCondition, containersOnDeck);

            if (containersOnDeck)
            {
                // Create XML container load for container on deck
                CreateXmlContainerOnDeckLoads(hatchCoverLoad, hatchCoverArr, containerArr);
                return;
            }

            // Built for every load type because the multi-purpose branch reads its accelerations;
            // the null-conditional passes null when the ship or frame table is missing.
            CargoBlockLoading cargoBlockLoading = new CargoBlockLoading(hatchCoverLoad, _csisShip?.FrameTable?.CFrametable);
            List<CContainer>  containers        = new List<CContainer>();
            FEMCommands_Containers.GetContainersInContainerArr(containerArr, containers);

            double fx = 0.0;
            double fy = 0.0;
            double fz = 0.0;
            // Block loading replaces container forces with weight times acceleration at the
            // block's centre of gravity.
            if (loadType == LoadTypeOnHatchCoversEnum.BlockLoading)
            {
                double environmentWeight = 0;
                double environmentCgX = 0;
                double environmentCgY = 0;
                double environmentCgZ = 0;
                double accelerationY = 0;
                double accelerationZ = 0;
                environmentWeight = cargoBlockLoading.TotalWeight;
                cargoBlockLoading.GetCenterOfGravityInMeter(out environmentCgX, out environmentCgY, out environmentCgZ);

                // Use envelope if specified, else pick up acceleration values from ruleload
                if (cargoBlockLoading.UseEnvelopeAcceleration)
                {
                    accelerationY = GetEnvelopeAccelerationY(environmentCgZ);
                    accelerationZ = GetEnvelopeAccelerationZ(environmentCgX, environmentCgY);
                }
                else
                {
                    // With rule loads, the accelerations come from the load condition at the
                    // centre of gravity; fz is also passed in.
                    GetAccelerationsRuleLoad(csisLoadCondition, environmentCgX, environmentCgY, environmentCgZ, ref fz, ref accelerationY, ref accelerationZ);
                }

                fx = 0;
                // With 100 t and accelerationY 2, fy is -200 kN; with accelerationZ 1 and Gravity
                // 9.81, AccelerationZ is 10.81 and the logged Fz is -1081 kN.
                fy = -environmentWeight * accelerationY;
                cargoBlockLoading.AccelerationY = accelerationY;
                cargoBlockLoading.AccelerationZ = accelerationZ + Gravity; // Tot acc

                // Only fx and fy join the arrangement forces; containerArr becomes null, so the
                // vertical builder below returns without loads for block loading.
                fxHatchCoverArr += fx;
                fyHatchCoverArr += fy;
                containerArr = null;
                double blockLoadFz = -environmentWeight * cargoBlockLoading.AccelerationZ;

                LogFileNewLine();
                LogFileText("Block load data");
                LogFileText("   UDL           ", Math.Round(cargoBlockLoading.UDL, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),          "[kN/m2]");
                LogFileText("   Load area     ", Math.Round(cargoBlockLoading.LoadArea, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),     "[m2]");
                LogFileText("   Total weight  ", Math.Round(environmentWeight, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),              "[t]");
                LogFileText("   CG x          ", Math.Round(environmentCgX, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),                  "[m]");
                LogFileText("   CG y          ", Math.Round(environmentCgY, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),      "[m]");
                LogFileText("   CG z          ", Math.Round(environmentCgZ, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),                  "[m]");
                LogFileText("   Block load Fy ", Math.Round(fy, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),                                     "[kN]");
                LogFileText("   Block load Fz ", Math.Round(blockLoadFz, 3).ToString(System.Globalization.CultureInfo.InvariantCulture),                         "[kN]");
                LogFileText("   (Please note that Forces in longitudinal direction are omitted. Ref. Pt.5 Ch.1 Sec.5 [7.2.7] )");
            }
            else
            {
                // normal hatch cover loads: containers + lashing_eq + weights
                fx = FEMCommands_Containers.GetContainersFx(containers) + fxHatchCoverArr;
                fy = FEMCommands_Containers.GetContainersFy(containers) + fyHatchCoverArr;
            }

            // The builder receives the arrangement forces, which in block loading include the
            // block's fy.
            if (Math.Abs(fx) > 0.001 || Math.Abs(fy) > 0.001)
            {
                CreateXmlHatchCoverLoadHorizontal(hatchCoverArr, containerArr, fxHatchCoverArr, fyHatchCoverArr, loadType);
            }

            // This branch replaces the separate vertical and pillar steps; its accelerations are
            // set only in the block-loading branch above.
            if (IsDryCargoMultiPurposeVesselWithLongCargoHold)
            {
                CreateXMLHatchCoverLoadVerticalPointLoadsForMpv(hatchCoverArr, containerArr, fzHatchCoverArr, cargoBlockLoading, cargoBlockLoading.AccelerationY,
                                                                cargoBlockLoading.AccelerationZ);
            }
            else
            {
                // Calculate vertical load
                double fzWhcAft, fzWhcFwd;
                double fzWhc = FEMCommands_Containers.GetContainersFz(containers) + fzHatchCoverArr;
                fzWhcAft = FEMCommands_Containers.GetContainersFzlAft(containers);
                fzWhcFwd = FEMCommands_Containers.GetContainersFzlFwd(containers);

                // The vertical step runs when the total, aft or fwd vertical force exceeds 0.001.
                if (Math.Abs(fzWhc) > 0.001 || Math.Abs(fzWhcAft) > 0.001 || Math.Abs(fzWhcFwd) > 0.001)
                {
                    CreateXmlHatchCoverLoadVertical(hatchCoverArr, containerArr, fzHatchCoverArr);
                }

                // Calculate pillar load
                if (Math.Abs(fx) > 0.001 || Math.Abs(fy) > 0.001 || Math.Abs(fzWhc) > 0.001 || Math.Abs(fzWhcAft) > 0.001 || Math.Abs(fzWhcFwd) > 0.001)
                {
                    CreateXmlHatchCoverLoadPillars(hatchCoverArr, containerArr);
                }
            }
        }

        /// <summary>
        /// Checks the inputs, reads the arrangement geometry and samples accelerations before the
        /// vertical point loads are built with the arrangement's own vertical force.
        /// </summary>
        private void CreateXmlHatchCoverLoadVertical(CHatchCoverArr hatchCoverArr, CContainerArr containerArr, double fzHatchCoverArr)
        {
            // A null arrangement or null containers, as in block loading, produce no vertical
            // loads.
            if (hatchCoverArr == null)
            {
                return;
            }

            if (containerArr == null)
            {
                return;
            }

            double zBottom = HatchCmd.GetHatchCoverArrangementZBottom(hatchCoverArr);
            double width = FEMCommands_HatchCovers.GetHatchCoverArrangementTotalWidth(hatchCoverArr);
            double x1 = FEMCommands_HatchCovers.GetHatchCoverArrangementXAft(hatchCoverArr);
            double x2 = FEMCommands_HatchCovers.GetHatchCoverArrangementXFwd(hatchCoverArr);

            // Retrieve the container vertical accelerations

            // Aft line
            double A1 = 0;
            double B1 = 0;
            double C1 = 0;
            double A2 = 0;
            double B2 = 0;
            double C2 = 0;
            GetAccelerations(x1, width / 2.0, zBottom, ref A1, ref B1, ref C1);
            GetAccelerations(x1, -width / 2.0, zBottom, ref A2, ref B2, ref C2);

            // Fwd line
            double D1 = 0;
            double E1 = 0;
            double F1 = 0;
            double D2 = 0;
            double E2 = 0;
            double F2 = 0;
            GetAccelerations(x2, width / 2.0, zBottom, ref D1, ref E1, ref F1);
            GetAccelerations(x2, -width / 2.0, zBottom, ref D2, ref E2, ref F2);

            // Receives the arrangement's own vertical force; the container forces are taken from
            // containerArr.
            CreateXmlHatchCoverLoadVerticalPointLoads(hatchCoverArr, containerArr, fzHatchCoverArr);
        }

        #endregion
    }
}
