/*
 * Converts container and hatch-cover inertial forces into point loads on the finite element model.
 * The two container methods split each container's force evenly over its end points or bottom
 * points. Each point is then mapped to an application point found among the plates and stiffeners
 * inside a thin box around the bay's aft, mid or forward plane. Forces landing on the same point
 * are merged through GetPointLoad and AddPointLoad, and resolved positions are remembered with
 * AddCachedLoadPoint so that later containers skip the geometry search. The hatch-cover method
 * spreads the combined hatch and container forces over the stoppers, then writes, logs and clears
 * the accumulated point loads.
 */
using System;
using System.Collections.Generic;
using GRAPI;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using CsisModel = GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        /// <summary>
        /// Applies each container's longitudinal force Fx at its aft or forward end points. Corners
        /// that get no supporting structure pass their share to neighbouring resolved points, or in
        /// the end to the closest existing point load.
        /// </summary>
        protected void CreateXMLContainerLoadsLongitudinal(
            CsisModel.CompAndLoadsDS.CContainerBay containerBay,
            CsisModel.CompAndLoadsDS.CContainerArr containerArr)
        {
            // A missing bay or arrangement adds no loads; both are needed for the bay planes and
            // the container list.
            if (containerBay == null) { return; }
            if (containerArr == null) { return; }

            // List all containers in bay
            List<CsisModel.CompAndLoadsDS.CContainer> containers = new List<CsisModel.CompAndLoadsDS.CContainer>();
            // Fills the local list in place; the two loops below both iterate it.
            FEMCommands_Containers.GetContainersInContainerArr(containerArr, containers);

            // Aft, forward and mid positions of container bay
            double aftPos = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double fwdPos = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            // Example: an aft plane at 10.0 and a forward plane at 22.0 give a mid plane at 16.0.
            double midPos = (aftPos + fwdPos) / 2;


            // Sentinel limits so the first qualifying container sets the box. x stays 0 here
            // because each plane later gets its own x range.
            Vector pmin = new Vector(0, 9.999e100, 9.999e100);
            Vector pmax = new Vector(0, -9.999e100, -9.999e100);

            // For each container with loads, find min/max y/z position
            foreach (CsisModel.CompAndLoadsDS.CContainer container in containers)
            {
                // Only containers with a significant Fx widen the y/z search box. If none qualify,
                // the limits stay at the sentinels.
                if (Math.Abs(FEMCommands_Containers.GetContainerFx(container)) > IsZeroTolerance)
                {
                    double contYmin = 0;
                    double contYmax = 0;
                    double contZmin = 0;
                    double contZmax = 0;
                    FEMCommands_Containers.GetContainerBoundingBox(container, ref contYmin, ref contYmax, ref contZmin, ref contZmax);
                    pmin.y = Math.Min(pmin.y, contYmin);
                    pmin.z = Math.Min(pmin.z, contZmin);
                    pmax.y = Math.Max(pmax.y, contYmax);
                    pmax.z = Math.Max(pmax.z, contZmax);
                }
            }

            // Widens the combined box by the tolerance in y and z only; x is set per plane below.
            pmin.add(0, -PointLoadPosTolerance, -PointLoadPosTolerance);
            pmax.add(0, PointLoadPosTolerance, PointLoadPosTolerance);

            // Positions
            Vector pminAft = new Vector(pmin);
            Vector pmaxAft = new Vector(pmax);
            pminAft.x = aftPos - PointLoadPosTolerance;
            pmaxAft.x = aftPos + PointLoadPosTolerance;
            // Null means "not fetched yet". Each plane's plates and stiffeners are queried only
            // the first time a point needs that plane, and at most once per call.
            List<PlatesType> xmlPlatesAft = null;
            List<BeamsType> xmlBeamsAft = null;

            Vector pminMid = new Vector(pmin);
            Vector pmaxMid = new Vector(pmax);
            pminMid.x = midPos - PointLoadPosTolerance;
            pmaxMid.x = midPos + PointLoadPosTolerance;
            List<PlatesType> xmlPlatesMid = null;
            List<BeamsType> xmlBeamsMid = null;

            Vector pminFwd = new Vector(pmin);
            Vector pmaxFwd = new Vector(pmax);
            pminFwd.x = fwdPos - PointLoadPosTolerance;
            pmaxFwd.x = fwdPos + PointLoadPosTolerance;
            List<PlatesType> xmlPlatesFwd = null;
            List<BeamsType> xmlBeamsFwd = null;

            // Collects corner forces that RedistributeContainerLoads could not attach to any
            // neighbour; they are placed after all containers are done.
            List<PointLoad> additionalPointLoads = new List<PointLoad>();

            // Loop all containers in container bay
            foreach (CsisModel.CompAndLoadsDS.CContainer container in containers)
            {
                // Get Fx
                double fx = FEMCommands_Containers.GetContainerFx(container);
                // If significant Fx
                if (Math.Abs(fx) > IsZeroTolerance)
                {
                    List<Vector> posList = new List<Vector>();
                    // The sign of Fx picks the end. Negative Fx uses end points between aftPos and
                    // midPos, and positive Fx uses those between midPos and fwdPos.
                    if (fx < 0)
                    {
                        FEMCommands_Containers.GetContainerEndPointsAft(container, aftPos, midPos, posList);
                    }
                    else
                    {
                        // If fx is positive, load is applied at the forward end points
                        FEMCommands_Containers.GetContainerEndPointsFwd(container, midPos, fwdPos, posList);
                    }

                    // Add loads at point on aft or midpoint-pos
                    if (posList.Count > 0)
                    {
                        // pointLoadList, posList and loadList stay index-aligned, one entry per
                        // end point, because RedistributeContainerLoads pairs them by index.
                        List<PointLoad> pointLoadList = new List<PointLoad>();
                        List<Vector> loadList = new List<Vector>();
                        // Even split over the end points. Example: fx = -80 with four end points
                        // gives -20 per point.
                        double fxForPoint = fx / (posList.Count * 1.0);
                        foreach (Vector pos in posList)
                        {
                            // The intended force is recorded even if no point load is found, so an
                            // unsupported corner still has a force to redistribute.
                            loadList.Add(new Vector(fxForPoint, 0, 0));

                            // A point load already registered at the exact position just receives
                            // this share.
                            PointLoad pointLoad = GetPointLoad(pos);
                            if (pointLoad != null)
                            {
                                pointLoad.AddForce(fxForPoint, 0, 0);
                                pointLoadList.Add(pointLoad);
                            }
                            else
                            {
                                // Uses a position resolved earlier for this raw point and skips
                                // the plate and stiffener search.
                                Vector posFirst = GetCachedLoadPoint(pos);
                                // A cache hit counts as found, so the search block is skipped and
                                // the cached point is used directly.
                                bool foundPos = (posFirst != null);
                                if (posFirst == null)
                                {
                                    // The search uses the plane nearest the point in x. Because
                                    // the comparisons are strict, a point equally distant from aft
                                    // and mid fails both tests and uses the forward plane's lists.
                                    double distAft = Math.Abs(pos.x - aftPos);
                                    double distMid = Math.Abs(pos.x - midPos);
                                    double distFwd = Math.Abs(pos.x - fwdPos);
                                    List<PlatesType> inPlates;
                                    List<BeamsType> inBeams;
                                    if ((distAft < distMid) && (distAft < distFwd))
                                    {
                                        if (xmlPlatesAft == null)
                                        {
                                            xmlPlatesAft = new List<PlatesType>();
                                            xmlBeamsAft = new List<BeamsType>();
                                            PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pminAft, pmaxAft, xmlPlatesAft);
                                            StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(pminAft, pmaxAft, xmlBeamsAft);
                                        }
                                        inPlates = xmlPlatesAft;
                                        inBeams = xmlBeamsAft;
                                    }
                                    else if ((distMid < distAft) && (distMid < distFwd))
                                    {
                                        if (xmlPlatesMid == null)
                                        {
                                            xmlPlatesMid = new List<PlatesType>();
                                            xmlBeamsMid = new List<BeamsType>();
                                            PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pminMid, pmaxMid, xmlPlatesMid);
                                            StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(pminMid, pmaxMid, xmlBeamsMid);
                                        }
                                        inPlates = xmlPlatesMid;
                                        inBeams = xmlBeamsMid;
                                    }
                                    else
                                    {
                                        if (xmlPlatesFwd == null)
                                        {
                                            xmlPlatesFwd = new List<PlatesType>();
                                            xmlBeamsFwd = new List<BeamsType>();
                                            PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pminFwd, pmaxFwd, xmlPlatesFwd);
                                            StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(pminFwd, pmaxFwd, xmlBeamsFwd);
                                        }
                                        inPlates = xmlPlatesFwd;
                                        inBeams = xmlBeamsFwd;
                                    }
                                    // Searches the chosen plane's plates and stiffeners within
                                    // PointLoadPosTolerance; foundPos reports success through ref.
                                    posFirst = GetLoadApplicationPoint(inPlates, inBeams, pos, PointLoadPosTolerance, ref foundPos);

                                    // Only successful searches are cached, so a failed point is
                                    // searched again when it reappears.
                                    if (foundPos)
                                    {
                                        AddCachedLoadPoint(pos, posFirst);
                                    }
                                }

                                // Several raw points may resolve to the same structural point, so
                                // an existing load there is added to rather than duplicated.
                                if (foundPos)
                                {
                                    pointLoad = GetPointLoad(posFirst);
                                    if (pointLoad != null)
                                    {
                                        pointLoad.AddForce(fxForPoint, 0, 0);
                                    }
                                    else
                                    {
                                        pointLoad = new PointLoad(posFirst);
                                        pointLoad.SetForce(fxForPoint, 0, 0);
                                        pointLoad.SetDescription(container);
                                        AddPointLoad(pointLoad);
                                    }

                                    // Keeps the list aligned with posList whether the load was new
                                    // or already existed.
                                    pointLoadList.Add(pointLoad);
                                }
                                else
                                {
                                    // The null placeholder marks this corner as unsupported for
                                    // RedistributeContainerLoads while keeping the indices
                                    // aligned.
                                    pointLoadList.Add(null);
                                }
                            }
                        }

                        // Runs per container, so only that container's own resolved corners can
                        // take over its unsupported shares.
                        RedistributeContainerLoads(pointLoadList, posList, loadList, additionalPointLoads);
                    }
                }
            }

            // Handle possibly unresolved point loads
            foreach (PointLoad pl in additionalPointLoads)
            {
                // Each leftover force goes to the nearest existing point load. If
                // GetClosestPointLoad returns null, that force is not applied.
                PointLoad pointLoad = GetClosestPointLoad(pl.GetPosition());
                if (pointLoad != null)
                {
                    pointLoad.AddForce(pl.GetForce());
                }
            }
        }


        /// <summary>
        /// Applies vertical container loads at the bottom points of the containers on the aft, mid
        /// and forward planes, using per-container loads from
        /// DistributeVerticalLoadsToBottomContainers.
        /// </summary>
        protected void CreateXMLContainerLoadsVertical(
            CsisModel.CompAndLoadsDS.CContainerBay containerBay,
            CsisModel.CompAndLoadsDS.CContainerArr containerArr)
        {
            if (containerBay == null) { return; }
            if (containerArr == null) { return; }

            // List all containers in bay
            List<CsisModel.CompAndLoadsDS.CContainer> containers = new List<CsisModel.CompAndLoadsDS.CContainer>();
            // Parallel lists indexed like containers. fxList, fyList and fzList are used below as
            // the loads for the aft, mid and forward bottom points, each applied in z.
            List<double> fxList = new List<double>();
            List<double> fyList = new List<double>();
            List<double> fzList = new List<double>();

            // Fills containers and the three load lists together, so entry i of each list belongs
            // to containers[i].
            DistributeVerticalLoadsToBottomContainers(containerArr,
                containers, fxList, fyList, fzList);


            // Aft, forward and mid positions of container bay
            double aftPos = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double fwdPos = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            double midPos = (aftPos + fwdPos) / 2;

            // When the bay is not a 40 ft bay, the mid plane is moved onto the forward plane, so
            // the mid and forward boxes share the same x.
            if (FEMCommands_Compartments.GetCSISContainerBay40ft(containerBay) == false)
            {
                midPos = fwdPos;
            }


            // Each plane's box starts with its x fixed at the plane and y/z at sentinels, so only
            // loaded containers set its extent.
            Vector pminAft = new Vector(aftPos, 9.999e100, 9.999e100);
            Vector pmaxAft = new Vector(aftPos, -9.999e100, -9.999e100);

            Vector pminMid = new Vector(midPos, 9.999e100, 9.999e100);
            Vector pmaxMid = new Vector(midPos, -9.999e100, -9.999e100);

            Vector pminFwd = new Vector(fwdPos, 9.999e100, 9.999e100);
            Vector pmaxFwd = new Vector(fwdPos, -9.999e100, -9.999e100);

            for (int i = 0; i < containers.Count; i++)
            {
                CsisModel.CompAndLoadsDS.CContainer container = containers[i];
                // Skips containers with no significant load on any plane, so they do not enlarge
                // any search box.
                if (Math.Abs(fxList[i]) > IsZeroTolerance || Math.Abs(fyList[i]) > IsZeroTolerance || Math.Abs(fzList[i]) > IsZeroTolerance)
                {
                    double contYmin = 0;
                    double contYmax = 0;
                    double contZmin = 0;
                    double contZmax = 0;
                    FEMCommands_Containers.GetContainerBoundingBox(container, ref contYmin, ref contYmax, ref contZmin, ref contZmax);

                    // Each plane's box grows only from containers that carry load on that plane:
                    // the aft box from fxList, the mid box from fyList and the forward box from
                    // fzList.
                    if (Math.Abs(fxList[i]) > IsZeroTolerance)
                    {
                        pminAft.y = Math.Min(pminAft.y, contYmin);
                        pminAft.z = Math.Min(pminAft.z, contZmin);
                        pmaxAft.y = Math.Max(pmaxAft.y, contYmax);
                        pmaxAft.z = Math.Max(pmaxAft.z, contZmin);
                    }

                    if (Math.Abs(fyList[i]) > IsZeroTolerance)
                    {
                        pminMid.y = Math.Min(pminMid.y, contYmin);
                        pminMid.z = Math.Min(pminMid.z, contZmin);
                        pmaxMid.y = Math.Max(pmaxMid.y, contYmax);
                        pmaxMid.z = Math.Max(pmaxMid.z, contZmin);
                    }

                    if (Math.Abs(fzList[i]) > IsZeroTolerance)
                    {
                        pminFwd.y = Math.Min(pminFwd.y, contYmin);
                        pminFwd.z = Math.Min(pminFwd.z, contZmin);
                        pmaxFwd.y = Math.Max(pmaxFwd.y, contYmax);
                        pmaxFwd.z = Math.Max(pmaxFwd.z, contZmin);
                    }
                }
            }

            // Widens all three axes, so each box's x range becomes its plane
            // ±PointLoadPosTolerance.
            pminAft.add(-PointLoadPosTolerance, -PointLoadPosTolerance, -PointLoadPosTolerance);
            pmaxAft.add(PointLoadPosTolerance, PointLoadPosTolerance, PointLoadPosTolerance);

            pminMid.add(-PointLoadPosTolerance, -PointLoadPosTolerance, -PointLoadPosTolerance);
            pmaxMid.add(PointLoadPosTolerance, PointLoadPosTolerance, PointLoadPosTolerance);

            pminFwd.add(-PointLoadPosTolerance, -PointLoadPosTolerance, -PointLoadPosTolerance);
            pmaxFwd.add(PointLoadPosTolerance, PointLoadPosTolerance, PointLoadPosTolerance);

            // Lazily fetched per plane, as in the longitudinal method; null means not yet queried.
            List<PlatesType> xmlPlatesAft = null;
            List<BeamsType> xmlBeamsAft = null;

            List<PlatesType> xmlPlatesMid = null;
            List<BeamsType> xmlBeamsMid = null;

            List<PlatesType> xmlPlatesFwd = null;
            List<BeamsType> xmlBeamsFwd = null;

            // Loop all containers in container bay
            for (int i = 0; i < containers.Count; i++)
            {
                CsisModel.CompAndLoadsDS.CContainer container = containers[i];
                List<Vector> posListAft = new List<Vector>();
                List<Vector> posListMid = new List<Vector>();
                List<Vector> posListFwd = new List<Vector>();

                // Splits the container's bottom points into the three lists by plane, using the
                // bay positions passed in.
                FEMCommands_Containers.GetContainerBottomPoints(container, aftPos, midPos, fwdPos,
                    posListAft, posListMid, posListFwd);

                // One pass per plane: 1 is aft, 2 is mid and 3 is forward.
                for (int j = 1; j <= 3; j++)
                {
                    List<Vector> posList = null;

                    // Get Fz
                    double fLoad = 0;

                    // Pairs each plane's point list with that plane's load from the parallel
                    // lists.
                    switch (j)
                    {
                        case 1:
                            posList = posListAft;
                            fLoad = fxList[i];
                            break;
                        case 2:
                            posList = posListMid;
                            fLoad = fyList[i];
                            break;
                        case 3:
                            posList = posListFwd;
                            fLoad = fzList[i];
                            break;
                    }

                    // Here any nonzero load counts, not only loads above IsZeroTolerance. A plane
                    // with no bottom points for this container is skipped.
                    if (posList != null && posList.Count > 0 && Math.Abs(fLoad) > 0.0)
                    {
                        // Even split applied as a vertical force. Example: a load of -60 over two
                        // bottom points gives -30 at each point.
                        double fload = fLoad / (posList.Count * 1.0);
                        foreach (Vector pos in posList)
                        {
                            PointLoad pointLoad = GetPointLoad(pos);
                            if (pointLoad != null)
                            {
                                // Exact-position hit: the share is merged into the existing load.
                                pointLoad.AddForce(0, 0, fload);
                            }
                            else
                            {
                                // A cached position avoids repeating the geometry search for a
                                // point seen before.
                                Vector posFirst = GetCachedLoadPoint(pos);

                                if (posFirst == null)
                                {
                                    bool foundPos = false;
                                    // Searches only the plates and stiffeners of the plane this
                                    // pass belongs to, fetching them on first use.
                                    switch (j)
                                    {
                                        case 1:
                                            if (xmlPlatesAft == null)
                                            {
                                                xmlPlatesAft = new List<PlatesType>();
                                                xmlBeamsAft = new List<BeamsType>();
                                                PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pminAft, pmaxAft, xmlPlatesAft);
                                                StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(pminAft, pmaxAft, xmlBeamsAft);
                                            }
                                            posFirst = GetLoadApplicationPoint(xmlPlatesAft, xmlBeamsAft, pos, PointLoadPosTolerance, ref foundPos);
                                            break;
                                        case 2:
                                            if (xmlPlatesMid == null)
                                            {
                                                xmlPlatesMid = new List<PlatesType>();
                                                xmlBeamsMid = new List<BeamsType>();
                                                PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pminMid, pmaxMid, xmlPlatesMid);
                                                StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(pminMid, pmaxMid, xmlBeamsMid);
                                            }
                                            posFirst = GetLoadApplicationPoint(xmlPlatesMid, xmlBeamsMid, pos, PointLoadPosTolerance, ref foundPos);
                                            break;
                                        case 3:
                                            if (xmlPlatesFwd == null)
                                            {
                                                xmlPlatesFwd = new List<PlatesType>();
                                                xmlBeamsFwd = new List<BeamsType>();
                                                PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pminFwd, pmaxFwd, xmlPlatesFwd);
                                                StiffCmd.GetXMLStiffenersInsideOrPartlyInsideBox(pminFwd, pmaxFwd, xmlBeamsFwd);
                                            }
                                            posFirst = GetLoadApplicationPoint(xmlPlatesFwd, xmlBeamsFwd, pos, PointLoadPosTolerance, ref foundPos);
                                            break;
                                    }

                                    // Unlike the longitudinal method, the result is cached whether
                                    // or not a point was found.
                                    AddCachedLoadPoint(pos, posFirst);
                                }

                                // With no resolved point, this share is not applied and there is
                                // no redistribution step in this method.
                                if (posFirst != null)
                                {
                                    // Different raw points can resolve to the same structural
                                    // point, so the share is merged into any load already there.
                                    pointLoad = GetPointLoad(posFirst);
                                    if (pointLoad != null)
                                    {
                                        pointLoad.AddForce(0, 0, fload);
                                    }
                                    else
                                    {
                                        pointLoad = new PointLoad(posFirst);
                                        pointLoad.SetForce(0, 0, fload);
                                        pointLoad.SetDescription(container);
                                        AddPointLoad(pointLoad);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// For each corner whose point load is null, hands its force to the resolved point loads
        /// lying within 1.0 in x. Corners with no such neighbour are returned as new loads in
        /// pointLoadsUnresolved. The three input lists must be index-aligned and at least as long
        /// as pointLoads.
        /// </summary>
        protected void RedistributeContainerLoads(List<PointLoad> pointLoads,
            List<Vector> containerCorners, List<Vector> containerForces, List<PointLoad> pointLoadsUnresolved)
        {
            // Any missing list makes the call do nothing, leaving all shares unassigned.
            if (pointLoads == null) { return; }
            if (containerCorners == null) { return; }
            if (containerForces == null) { return; }
            if (pointLoadsUnresolved == null) { return; }

            for (int i = 0; i < pointLoads.Count; i++)
            {
                if (pointLoads[i] == null)
                {
                    // No support for this container corner point found
                    // Find actual force application points that support
                    // this container corner point
                    double x = containerCorners[i].x;
                    // Neighbours are matched on x only. Example: a corner at x = 12.3 takes a load
                    // at 12.8 but not one at 13.4.
                    List<PointLoad> list = new List<PointLoad>();
                    foreach (PointLoad pl in pointLoads)
                    {
                        if (pl != null)
                        {
                            Vector v = pl.GetPosition();
                            if (Math.Abs(x - v.x) < 1.0)
                            {
                                list.Add(pl);
                            }
                        }
                    }

                    // An entry that appears twice in pointLoads is collected twice, so it receives
                    // two shares.
                    if (list.Count > 0)
                    {
                        // Redistribute the load
                        double fx = containerForces[i].x / (list.Count * 1.0);
                        // Example: a corner force of (-20, 0, 0) with two neighbours adds (-10, 0,
                        // 0) to each.
                        double fy = containerForces[i].y / (list.Count * 1.0);
                        double fz = containerForces[i].z / (list.Count * 1.0);

                        foreach (PointLoad pl in list)
                        {
                            pl.AddForce(fx, fy, fz);
                        }
                    }
                    else
                    {
                        // This load is not registered with AddPointLoad; the caller decides where
                        // its force ends up.
                        PointLoad loadPoint = new PointLoad(containerCorners[i]);
                        loadPoint.SetForce(containerForces[i]);
                        pointLoadsUnresolved.Add(loadPoint);
                    }
                }
            }
        }


        /// <summary>
        /// Sums horizontal inertial forces for each hatch cover segment and spreads them over the
        /// stoppers near that segment as x and y point loads at the hatch bottom height. The forces
        /// come from the hatch cover's width share of fxHca/fyHca plus, unless the load type
        /// excludes them, the containers in the segment.
        /// </summary>
        protected void CreateXmlHatchCoverLoadHorizontal(CsisModel.CompAndLoadsDS.CHatchCoverArr hatchCoverArr,
            CsisModel.CompAndLoadsDS.CContainerArr containerArr, double fxHca, double fyHca, CsisModel.Enums.LoadTypeOnHatchCoversEnum loadType)
        {
            // Only the hatch cover arrangement is checked; containerArr is passed on to the
            // helpers as given.
            if (hatchCoverArr == null) { return; }

            // Receive the indices of stacks beyond the hatch cover's transverse extent at the
            // lower and upper ends; they add half loads to the first and last segments.
            List<int> nsIndexLower = new List<int>();
            List<int> nsIndexUpper = new List<int>();

            GetStacksOutsideTransverseExtentOfHatchCover(hatchCoverArr, containerArr,
                    nsIndexLower, nsIndexUpper);


            // Every stopper load in this method is placed at this z.
            double hatchZpos = HatchCmd.GetHatchCoverArrangementZBottom(hatchCoverArr);

            List<CsisModel.CompAndLoadsDS.CStopper> stoppers = new List<CsisModel.CompAndLoadsDS.CStopper>();
            FEMCommands_HatchCovers.GetHatchCoverArrangementStoppers(hatchCoverArr, stoppers);


            Vector minStop = new Vector();
            Vector maxStop = new Vector();

            FEMCommands_HatchCovers.GetStoppersBoundingBoxXY(stoppers, minStop, maxStop);

            minStop.x -= PointLoadPosTolerance;
            minStop.y -= PointLoadPosTolerance;
            minStop.z = hatchZpos - PointLoadPosTolerance;

            maxStop.x += PointLoadPosTolerance;
            maxStop.y += PointLoadPosTolerance;
            maxStop.z = hatchZpos + PointLoadPosTolerance;



            // Used to give each segment a width share of the hatch cover's own inertial force.
            double totalWidth = FEMCommands_HatchCovers.GetHatchCoverArrangementTotalWidth(hatchCoverArr);

            bool isDb = IsDryCargoMultiPurposeVesselWithLongCargoHold;

            List<double> hatchPos = new List<double>();
            // n positions bound n - 1 segments. With fewer than two positions the loop does not
            // run, and only the write, log and clear steps at the end take place.
            FEMCommands_HatchCovers.GetHatchCoverArrangementHatchCoversYpos(hatchCoverArr, hatchPos, isDb);

            // Each pass handles the segment between two consecutive positions; combfx and combfy
            // restart at zero for each one.
            for (int i = 0; i < hatchPos.Count - 1; i++)
            {
                double combfx = 0;
                double combfy = 0;

                // Inertial loads on hatch cover itself
                double posFwd = hatchPos[i];
                double posAft = hatchPos[i + 1];

                // Absolute value, so the width share does not depend on the order of the two
                // positions.
                double ydist = Math.Abs(posAft - posFwd);

                // Skips the hatch share when the total width is about zero, which avoids dividing
                // by it.
                if (totalWidth > IsZeroTolerance)
                {
                    // F hca = m hca * a => F hca / m hca = a  => F hca / rho /V = a
                    // Vi/V = mhca,i / mhca = die
                    // => F hca,i * ( Vi/V ) = m hca,i * a
                    combfx += fxHca * ydist / totalWidth;
                    // Example: fxHca = 100, a segment width of 5 and a total width of 20 give 25
                    // for this segment.
                    combfy += fyHca * ydist / totalWidth;
                }

                // Do not add inertial loads from container if "hanging" loading condition
                if (loadType != CsisModel.Enums.LoadTypeOnHatchCoversEnum.ONLY_WEIGHT_EXCEPT_CERTAIN_HATCH_COVERS)
                {
                    // Inertial loads from containers in gap between open hatches
                    // and gap between open hatch and forward/aft end bulkhead.
                    List<CsisModel.CompAndLoadsDS.CContainer> containers = new List<CsisModel.CompAndLoadsDS.CContainer>();
                    // Adds the full inertial force of the containers whose y lies within this
                    // segment's range.
                    FEMCommands_Containers.GetContainersInsideYRange(containerArr, posFwd, posAft, containers);

                    combfx += FEMCommands_Containers.GetContainersFx(containers);
                    combfy += FEMCommands_Containers.GetContainersFy(containers);

                    // For first and last gap: The stack(s) forward and aft of the opening issue the loads only on half the gap.
                    if (i == 0 && nsIndexLower.Count > 0)
                    {
                        // On the first segment, every lower outside stack adds half its Fx and Fy.
                        foreach (int nsiIndex in nsIndexLower)
                        {
                            List<CsisModel.CompAndLoadsDS.CContainer> containers2 = new List<CsisModel.CompAndLoadsDS.CContainer>();
                            FEMCommands_Containers.GetContainersInStack(containerArr, nsiIndex, containers2);

                            combfx += FEMCommands_Containers.GetContainersFx(containers2) / 2.0;
                            combfy += FEMCommands_Containers.GetContainersFy(containers2) / 2.0;
                        }
                    }
                    // Upper outside stacks add half their load to the last segment. With exactly
                    // one segment, both this test and the lower one are true, so both ends
                    // contribute.
                    if (i == hatchPos.Count - 2 && nsIndexUpper.Count > 0)
                    {
                        foreach (int nsiIndex in nsIndexUpper)
                        {
                            List<CsisModel.CompAndLoadsDS.CContainer> containers2 = new List<CsisModel.CompAndLoadsDS.CContainer>();
                            FEMCommands_Containers.GetContainersInStack(containerArr, nsiIndex, containers2);

                            combfx += FEMCommands_Containers.GetContainersFx(containers2) / 2.0;
                            combfy += FEMCommands_Containers.GetContainersFy(containers2) / 2.0;
                        }
                    }
                }

                // Create load point cloud based on stoppers fwd and aft of the posFwd and posAft.
                // Apply current combined load distributed to points
                if (Math.Abs(combfx) > IsZeroTolerance)
                {
                    List<CsisModel.CompAndLoadsDS.CStopper> stoppersAround = new List<CsisModel.CompAndLoadsDS.CStopper>();
                    // Collects stoppers from two of the arrangement's stopper groups within the
                    // segment's range into one list; the transverse branch below uses a different
                    // pair of groups.
                    FEMCommands_HatchCovers.GetHatchCoverArrangementStoppers(hatchCoverArr, 0, posFwd, posAft, stoppersAround);
                    FEMCommands_HatchCovers.GetHatchCoverArrangementStoppers(hatchCoverArr, 2, posFwd, posAft, stoppersAround);

                    // Without stoppers, this segment's longitudinal force is only reported in the
                    // log and is not applied.
                    if (stoppersAround.Count <= 0)
                    {
                        // Counts hatch covers from one in the log message.
                        int hatchIndex = i + 1;

                        LogFileNewLine(1);
                        LogFileText("ERROR", "No stoppers with support in longitudinal direction (x)"
                            + " were found for hatch cover #" + Convert.ToString(hatchIndex), "", 0);
                        LogFileText("I.e. no container loads due to longitudinal acceleration were transferred"
                            + " to top of hatch coaming.", 0);
                        LogFileText("Please check the stoppers specified for the hatch cover arrangement.", 0);
                    }
                    else
                    {
                        // Even split over all collected stoppers. Example: combfx = 90 with three
                        // stoppers gives 30 each.
                        double loadPerStopper = combfx / (stoppersAround.Count * 1.0);
                        foreach (CsisModel.CompAndLoadsDS.CStopper stopper in stoppersAround)
                        {
                            Vector pos = new Vector(FEMCommands_HatchCovers.GetStopperXPos(stopper),
                                FEMCommands_HatchCovers.GetStopperYPos(stopper), hatchZpos);
                            PointLoad pointLoad = GetPointLoad(pos);
                            if (pointLoad != null)
                            {
                                pointLoad.AddForce(loadPerStopper, 0, 0);
                            }
                            else
                            {
                                Vector posFirst = GetCachedLoadPoint(pos);
                                if (posFirst == null)
                                {
                                    // The search tolerance is 0.6 of the container breadth, not
                                    // PointLoadPosTolerance, and no plate or stiffener lists are
                                    // given to the search.
                                    double tol = 0.6 * FEMCommands_Containers.GetContainerBreadth();
                                    bool foundPos = false;

                                    posFirst = GetLoadApplicationPoint(null, null, pos, tol, ref foundPos);

                                    if (posFirst != null)
                                    {
                                        // Only non-null results are cached.
                                        AddCachedLoadPoint(pos, posFirst);
                                    }
                                }

                                // The lookup above was on the stopper position and not on the
                                // resolved point, so the resolved point is checked as well.
                                pointLoad = GetPointLoad(posFirst);
                                if (pointLoad != null)
                                {
                                    pointLoad.AddForce(loadPerStopper, 0, 0);
                                }
                                else
                                {
                                    // The new load starts from zero and receives this share
                                    // through AddForce.
                                    pointLoad = new PointLoad(posFirst);
                                    pointLoad.AddForce(loadPerStopper, 0, 0);
                                    AddPointLoad(pointLoad);
                                }
                            }
                        }
                    }
                } // if > 0

                // Transverse counterpart: same split and lookup, but the force goes in y.
                if (Math.Abs(combfy) > IsZeroTolerance)
                {
                    List<CsisModel.CompAndLoadsDS.CStopper> stoppersAround = new List<CsisModel.CompAndLoadsDS.CStopper>();
                    FEMCommands_HatchCovers.GetHatchCoverArrangementStoppers(hatchCoverArr, 1, posFwd, posAft, stoppersAround);
                    FEMCommands_HatchCovers.GetHatchCoverArrangementStoppers(hatchCoverArr, 2, posFwd, posAft, stoppersAround);

                    if (stoppersAround.Count <= 0)
                    {
                        int hatchIndex = i + 1;

                        LogFileNewLine(1);
                        LogFileText("ERROR", "No stoppers with support in transverse direction (y)"
                            + " were found for hatch cover #" + Convert.ToString(hatchIndex), "", 0);
                        LogFileText("I.e. no container loads due to longitudinal acceleration were transferred"
                            + " to top of hatch coaming.", 0);
                        LogFileText("Please check the stoppers specified for the hatch cover arrangement.", 0);
                    }
                    else
                    {
                        // Even split of combfy over the stoppers found for this segment.
                        double loadPerStopper = combfy / (stoppersAround.Count * 1.0);
                        foreach (CsisModel.CompAndLoadsDS.CStopper stopper in stoppersAround)
                        {
                            Vector pos = new Vector(FEMCommands_HatchCovers.GetStopperXPos(stopper),
                                FEMCommands_HatchCovers.GetStopperYPos(stopper), hatchZpos);
                            PointLoad pointLoad = GetPointLoad(pos);
                            if (pointLoad != null)
                            {
                                pointLoad.AddForce(0, loadPerStopper, 0);
                            }
                            else
                            {
                                Vector posFirst = GetCachedLoadPoint(pos);
                                if (posFirst == null)
                                {
                                    // Same widened tolerance as the longitudinal branch, 0.6 of
                                    // the container breadth.
                                    double tol = 0.6 * FEMCommands_Containers.GetContainerBreadth();
                                    bool foundPos = false;

                                    posFirst = GetLoadApplicationPoint(null, null, pos, tol, ref foundPos);

                                    if (posFirst != null)
                                    {
                                        AddCachedLoadPoint(pos, posFirst);
                                    }
                                }

                                // The resolved point may already hold a load from another stopper
                                // or segment, so the share is merged into it.
                                pointLoad = GetPointLoad(posFirst);
                                if (pointLoad != null)
                                {
                                    pointLoad.AddForce(0, loadPerStopper, 0);
                                }
                                else
                                {
                                    pointLoad = new PointLoad(posFirst);
                                    pointLoad.AddForce(0, loadPerStopper, 0);
                                    AddPointLoad(pointLoad);
                                }
                            }
                        }
                    }
                } // if > 0


            } // for i

            // Writes every accumulated point load, logs it, then clears the set, so the next call
            // starts empty. This includes any loads left by the container methods above, which
            // never write or clear loads themselves.
            CreateXMLPointLoads();
            LogPointLoads("Horizontal point loads applied to top of hatch coaming in stopper positions", true, false);
            ClearPointLoads();
        }
    }
}
