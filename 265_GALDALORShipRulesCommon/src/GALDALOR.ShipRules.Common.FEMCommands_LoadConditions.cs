/*
 * Builds load conditions for a finite-element model from the compartment-and-load dataset held in
 * _csisCompAndLoadsDS, which the methods that read it check for null before walking its tables.
 * One group of methods keeps container arrangements consistent with their hatch covers or hold
 * bays, prunes compartment loads and lists unused container bays, while two helpers read and
 * refine sea pressure grids. Point loads are placed by GetLoadApplicationPoint: it tries three
 * load directions through its per-direction overload, which calls GetLoadApplicationPlate twice to
 * find two crossing plate edges, and then falls back to stiffeners. Vertical forces of container
 * stacks are summed down onto their bottom containers and returned as parallel lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GRAPI;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.ProfileLibrary;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Summary description for FEMCommands_LoadConditions.
    /// </summary>
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        #region ---------- Protected methods ----------

        /// <summary>
        /// Returns the sea pressure value (in bar) from the given positions, at the given 3D-position.
        /// </summary>
        /// <param name="xPos">The list of x-positions for the matrix holding the pressure values.</param>
        /// <param name="yPos">The list of y-positions for the matrix holding the pressure values.</param>
        /// <param name="zPos">The list of z-positions for the matrix holding the pressure values.</param>
        /// <param name="pressure">The 3-dimensional (xyz) matrix holding the pressure values.</param>
        /// <param name="pos">The 3D-position the calculate sea pressure at.</param>
        /// <returns>The sea pressure at the given 3D-position, interpolated from the given pressure matrix.</returns>
        private static double GetPressureAtPoint(List<double> xPos, List<double> yPos, List<double> zPos, List<double> pressure, Vector pos)
        {
            // Any null input yields 0.0, the same value as a genuine zero pressure.
            if (xPos == null || yPos == null || zPos == null || pressure == null || pos == null)
            { return 0.0; }

            // The pressure list is a flattened grid and must hold exactly one value per (x, y, z)
            // combination. For 3 x-, 4 y- and 5 z-positions that is 60 values; any other count
            // returns 0.0 before any indexing happens.
            if (Convert.ToInt32(xPos.Count) * Convert.ToInt32(yPos.Count) * Convert.ToInt32(zPos.Count) != pressure.Count)
            {
                return 0.0;
            }


            double result = 0.0;

            // Sentinel larger than any real distance, so the first grid point visited always
            // becomes the initial candidate.
            double minDistance = 9.999E+100;

            // counter starts at -1 and is incremented before use, so it walks the flattened list
            // in x-outer, y-middle, z-inner order. Grid point (i, j, k) maps to index (i*yCount +
            // j)*zCount + k; for example (1, 2, 3) in a 2x3x4 grid is (1*3+2)*4+3 = 23. The
            // pressure list must be stored in that same order.
            int counter = -1;
            for(int i=0; i < xPos.Count; i++)
            {
                for (int j = 0; j < yPos.Count; j++)
                {
                    for (int k = 0; k < zPos.Count; k++)
                    {
                        counter++;

                        Vector tempPos = new Vector(xPos[i], yPos[j], zPos[k]);

                        double distance = pos.distance(tempPos);

                        // The value of the single nearest grid point is taken, with no blending
                        // between neighbours. On equal distances the strict comparison keeps the
                        // point visited first.
                        if (distance < minDistance)
                        {
                            result = pressure[counter];

                            minDistance = distance;
                        }
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Sorts of deletes identical positions from the given list.
        /// </summary>
        /// <param name="positions">The list of positions to refine.</param>
        /// <param name="startPos">The start position, where positions should be distributed from.</param>
        /// <param name="endPos">The end position, where positions should be distributed to.</param>
        /// <param name="maxDistance">The maximum allowed distance between positions</param>
        protected void RefineSeaPressureMatrixPositions(List<double> positions, double startPos, double endPos, double maxDistance)
        {
            // Works in place on positions. The list is sorted and duplicates are collapsed. The
            // part of [startPos, endPos] inside the list's own span then has its ends inserted as
            // breakpoints, and every gap longer than maxDistance there is split into equal pieces
            // no longer than maxDistance. No point outside the existing span is ever added.
            if (positions == null) { return; }

            // The code below reads the first entry as the minimum and the last as the maximum, so
            // it depends on this sort.
            DoubleListSort(true, positions);

            DoubleListDeleteIdentical(0.01, positions);

            // With fewer than two distinct positions there is no interval to subdivide.
            if (positions.Count < 2)
            {
                return;
            }


            double min = positions[0];

            double max = positions[positions.Count - 1];

            // Nothing is refined unless the requested range overlaps the existing span. startPos
            // and endPos may come in either order, hence Math.Min and Math.Max below.
            if (GetOverlapLength(min, max, startPos, endPos) > 0.0)
            {
                double actualMin = Math.Min(startPos, endPos);

                // A range end beyond the span is clamped to the span's bound, which is already a
                // breakpoint; an end inside the span is added as a new breakpoint. Example: span
                // 0..10 and range 2..15 give actualMin 2 (added) and actualMax 10 (clamped).
                if (actualMin < min)
                {
                    actualMin = min;
                }
                else
                {
                    positions.Add(actualMin);
                }


                double actualMax = Math.Max(startPos, endPos);

                if (actualMax > max)
                {
                    actualMax = max;
                }
                else
                {
                    positions.Add(actualMax);
                }


                // Re-sort so the inserted bounds fall into order, and collapse them if they
                // coincide with existing positions.
                DoubleListSort(true, positions);

                DoubleListDeleteIdentical(0.01, positions);


                // New points are gathered separately so positions is not modified while its
                // intervals are being walked.
                List<double> newPositions = new List<double>();

                for (int i = 0; i < positions.Count - 1; i++)
                {
                    double tempStart = positions[i];

                    double tempEnd = positions[i + 1];

                    // Because actualMin and actualMax are breakpoints, each interval lies wholly
                    // inside or wholly outside the refined range. An inside interval's overlap
                    // therefore equals its own length, and points stepped from tempStart stay
                    // within it.
                    double overlap = GetOverlapLength(actualMin, actualMax, tempStart, tempEnd);

                    if (overlap > maxDistance)
                    {
                        // numberOfSegments is the quotient rounded up. Example: overlap 2.5 and
                        // maxDistance 1.0 give 2, then 3 segments of 0.8333. The points
                        // tempStart+0.8333 and tempStart+1.6667 are added, and the interval's end
                        // is skipped because it is already a position.
                        int numberOfSegments = (int)(overlap / maxDistance);

                        if (maxDistance * numberOfSegments < overlap)
                        {
                            numberOfSegments++;
                        }

                        double segmentLength = overlap / (Convert.ToDouble(numberOfSegments));


                        double pos = tempStart;

                        for (int j = 1; j < numberOfSegments; j++)
                        {
                            pos += segmentLength;

                            newPositions.Add(pos);
                        }
                    }
                }


                // Merge, then sort and collapse duplicates again so the list stays ordered without
                // repeats.
                if (newPositions.Count > 0)
                {
                    positions.AddRange(newPositions);

                    DoubleListSort(true, positions);

                    DoubleListDeleteIdentical(0.01, positions);
                }
            }
        }

        /// <summary>
        /// Updates the container contents by updating the container positions for ALL container arrangements to match their cargo hold.
        /// </summary>
        public void UpdateContainerPositionsForHatchCoverLoads()
        {
            // For every live hatch cover load, the Y and then Z positions of its container
            // arrangement are recomputed from its hatch cover arrangement. Loads missing either
            // arrangement are skipped.
            if (_csisCompAndLoadsDS == null) { return; }


            foreach (CHatchCoverLoad row in _csisCompAndLoadsDS.CHatchCoverLoadTable)
            {
                // Rows marked Deleted or Detached are left out, since a Deleted row's values
                // cannot be read without an exception; the other table loops here use the same
                // filter.
                if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    CContainerArr toBeUpdateArr = GetCSISHatchCoverLoadContainerArr(row);

                    CHatchCoverArr toBeUpdateHatchArr = GetCSISHatchCoverLoadHatchCoverArr(row);


                    if (toBeUpdateArr != null && toBeUpdateHatchArr != null)
                    {
                        ContCmd.CalculateContainersYPosOnDeck(toBeUpdateArr, toBeUpdateHatchArr);

                        ContCmd.CalculateContainersZPosOnDeck(toBeUpdateArr, toBeUpdateHatchArr);
                    }                    
                }
            }
        }

        /// <summary>
        /// Updates the container positions for the ContainerArr using the given HatchCoverArrId.
        /// </summary>
        /// <param name="hatchCoverArrId">The ID of the HatchCoverArr all ContainerArrs to be updated belongs to.</param>
        public void UpdateContainerPositionsForHatchCoverLoads(string hatchCoverArrId)
        {
            // Same recomputation as the parameterless overload, limited to hatch cover loads whose
            // rHatchCoverArr equals hatchCoverArrId. The null test comes first because reading a
            // null typed-DataSet column throws.
            if (_csisCompAndLoadsDS == null) { return; }


            foreach (CHatchCoverLoad row in _csisCompAndLoadsDS.CHatchCoverLoadTable)
            {
                if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && !row.IsrHatchCoverArrNull() && row.rHatchCoverArr == hatchCoverArrId)
                {
                    CContainerArr toBeUpdateArr = GetCSISHatchCoverLoadContainerArr(row);

                    CHatchCoverArr toBeUpdateHatchArr = GetCSISHatchCoverLoadHatchCoverArr(row);


                    if (toBeUpdateArr != null && toBeUpdateHatchArr != null)
                    {
                        ContCmd.CalculateContainersYPosOnDeck(toBeUpdateArr, toBeUpdateHatchArr);

                        ContCmd.CalculateContainersZPosOnDeck(toBeUpdateArr, toBeUpdateHatchArr);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the container contents for each container array by calling CheckContainerVsHatchCoverExtent() for each container. Length is adjusted to fit hatch cover length, decreasing the side of the container facing the moving direction,
        /// which means a previousely...
        /// 20R A 40R       is turned into
        /// 20R 20R    40R
        /// </summary>
        public void UpdateContainerLengthsForHatchCoverLoads()
        {
            // For each live hatch cover load, every container in its arrangement is checked
            // against the hatch cover extent, which may shorten it. The stored containers
            // description is refreshed only if the arrangement's display string changed.
            if (_csisCompAndLoadsDS == null) { return; }


            foreach (CHatchCoverLoad row in _csisCompAndLoadsDS.CHatchCoverLoadTable)
            {
                if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    CContainerArr toBeUpdateArr = GetCSISHatchCoverLoadContainerArr(row);

                    CHatchCoverArr toBeUpdateHatchArr = GetCSISHatchCoverLoadHatchCoverArr(row);

                    if(toBeUpdateArr != null && toBeUpdateHatchArr != null)
                    {
                        List<CContainer> containersInArr = new List<CContainer>();

                        FEMCommands_Containers.GetContainersInContainerArr(toBeUpdateArr, containersInArr);



                        foreach (CContainer tempCont in containersInArr)
                        {
                            ContCmd.CheckContainerVsHatchCoverExtent(tempCont, toBeUpdateHatchArr);
                        }

                        string newDiscription = FEMCommands_Containers.GetContainerArrangementDisplayString(toBeUpdateArr);

                        // The setter receives only the row, so it derives the description itself
                        // rather than taking newDiscription.
                        if (GetCSISHatchCoverLoadContainersDescription(row) != newDiscription) { SetCSISHatchCoverLoadContainersDescription(row); }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the container contents for each container array by calling CheckContainerVsHoldBoundaries() for each container. Length is adjusted to fit the hold boundaries, decreasing the side of the container facing the moving direction,
        /// which means a previousely...
        /// 20R A 40R       is turned into
        /// 20R 20R    40R
        /// </summary>
        /// <param name="userSelectedCrossSection">The cross section used when checking the containers against the hold boundaries.</param>
        public void UpdateContainerLengthsForCompartmentLoads(MCrossSection userSelectedCrossSection)
        {
            // Works like the hatch cover variant, but only for compartment loads of type
            // ContainerLoad, checking each container against the load's container bay and the
            // chosen cross section.
            if (_csisCompAndLoadsDS == null) { return; }


            foreach (CCompLoad row in _csisCompAndLoadsDS.CCompLoadTable)
            {
                if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && GetCSISCompartmentLoadType(row) == (int)CompLoadTypeEnum.ContainerLoad)
                {
                    CContainerArr toBeUpdateArr = GetCSISCompartmentLoadContainerArr(row);

                    CContainerBay toBeUpdateHoldBays = GetCSISCompartmentLoadContainerBay(row);

                    if (toBeUpdateArr != null && toBeUpdateHoldBays != null)
                    {
                        List<CContainer> containersInArr = new List<CContainer>();

                        FEMCommands_Containers.GetContainersInContainerArr(toBeUpdateArr, containersInArr);


                        foreach (CContainer tempCont in containersInArr)
                        {
                            // The same cross section is passed for both cross-section parameters.
                            ContCmd.CheckContainerVsHoldBoundaries(tempCont, toBeUpdateHoldBays, userSelectedCrossSection, userSelectedCrossSection);
                        }

                        string newDiscription = FEMCommands_Containers.GetContainerArrangementDisplayString(toBeUpdateArr);

                        if (GetCSISCompartmentLoadContainersDescription(row) != newDiscription) { SetCSISCompartmentLoadContainersDescription(row); }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes (if any) all but the given CompLoadAttr, from the corresponding CompLoad, its CompLoadAttr(s), CpntArr(s) and lastly from CpntLoad.
        /// </summary>
        /// <param name="keepCompLoadAttrId">The ID of the CompLoadAttr to keep (thus none of the others).</param>
        public void DeleteIllegalCompartmentLoads(string keepCompLoadAttrId)
        {
            // Finds the CCompLoadAttr whose C_OID is keepCompLoadAttrId and takes its parent
            // compartment load. Every other compartment load on the same compartment in the same
            // loading condition is then deleted. Any missing link in that chain ends the method
            // without deleting anything.
            if (_csisCompAndLoadsDS == null) { return; }


            CCompLoadAttr topCCompLoadAttrToKeep = null;

            // The whole table is scanned without breaking out, so if several live rows share the
            // ID the last one wins.
            foreach (CCompLoadAttr row1 in _csisCompAndLoadsDS.CCompLoadAttrTable)
            {
                if (row1 != null && row1.RowState != DataRowState.Deleted && row1.RowState != DataRowState.Detached && !row1.IsC_OIDNull() && row1.C_OID == keepCompLoadAttrId)
                {
                    topCCompLoadAttrToKeep = row1;
                }
            }

            if (topCCompLoadAttrToKeep == null) { return; }


            CCompLoad compLoadToKeepCompLoadAttrFor = topCCompLoadAttrToKeep.CCompLoad;

            if (compLoadToKeepCompLoadAttrFor == null) { return; }


            CCompartment comp = GetCSISCompartmentLoadCompartment(compLoadToKeepCompLoadAttrFor);

            if (comp == null) { return; }


            CLoadCondition loadingCondition = compLoadToKeepCompLoadAttrFor.CLoadCondition;

            if (loadingCondition == null) { return; }


            List<CCompLoad> allCompLoads = new List<CCompLoad>();

            GetCompartmentLoads(loadingCondition, comp, allCompLoads);


            // With at most one load on the compartment, zero included, there is nothing to delete.
            if (allCompLoads.Count <= 1)
            {
                return;
            }


            // allCompLoads is a separate list, so deleting dataset rows here does not disturb this
            // iteration. Rows are compared by reference, so only the exact kept row survives.
            foreach (CCompLoad row in allCompLoads)
            {
                if (row != compLoadToKeepCompLoadAttrFor)
                {
                    DeleteCSISCompartmentLoad(row);
                }
            }
        }
        
        /// <summary>
        /// Returns all empty container bays associate with the given loading condition, based on the check against existing CCompLoad's of type Container (10).
        /// NOTE: Only one holdArr per comp allowed.
        /// </summary>
        /// <param name="loadingCondition"></param>
        /// <param name="comp">The compartment whose container bays are checked.</param>
        /// <param name="emptyContainerBays"></param>
        public void GetEmptyContainerBays(CLoadCondition loadingCondition, CCompartment comp, List<CContainerBay> emptyContainerBays)
        {
            // Results are appended to emptyContainerBays, which is not cleared, so a reused list
            // accumulates entries. A bay counts as occupied when any ContainerLoad compartment
            // load on comp in loadingCondition references its ID.
            if (loadingCondition == null) { return; }

            if (comp == null) { return; }

            if (_csisCompAndLoadsDS == null) { return; }

            if (emptyContainerBays == null) { return; }

            if (comp.IsC_OIDNull()) { return; }


            List<CCompLoad> loads = new List<CCompLoad>();

            GetCompartmentLoads(loadingCondition, comp, loads);


            List<string> toSkipContainerBayIDs = new List<string>();

            foreach (CCompLoad tempCompLoad in loads)
            {
                if (GetCSISCompartmentLoadType(tempCompLoad) == (int)CompLoadTypeEnum.ContainerLoad)
                {
                    string containerBayID = GetCSISCompartmentLoadContainerBayId(tempCompLoad);

                    // An empty bay ID belongs to a container load without a bay and marks no bay
                    // as occupied.
                    if (containerBayID != "")
                    {
                        toSkipContainerBayIDs.Add(containerBayID);
                    }
                }
            }


            List<CContainerBay> containerBays = new List<CContainerBay>();

            FEMCommands_Compartments.GetCSISCompartmentContainerBays(comp, containerBays);

            foreach (CContainerBay row in containerBays)
            {
                // Bays without an ID cannot be matched against occupied IDs and are left out of
                // the result.
                if (!row.IsC_OIDNull())
                {
                    if (!toSkipContainerBayIDs.Contains(row.C_OID))
                    {
                        emptyContainerBays.Add(row);
                    }
                }
            }
        }

        #endregion



        #region ---------- Protected, internal methods ----------


        /// <summary>
        /// Moves a point load at pBasis onto the structure. It prefers the nearest plate corner,
        /// then the nearest plate edge projection, then a stiffener line within
        /// PointLoadPosTolerance. snapped reports whether the returned point counts as attached.
        /// The returned Vector is a new object, never pBasis itself.
        /// </summary>
        protected internal Vector GetLoadApplicationPoint(List<GRAPI.PlatesType> xmlPlates, List<BeamsType> xmlStiffeners, Vector pBasis, double maxDistance, ref bool snapped)
        {
            Vector result = new Vector();

            if (pBasis != null) { result.copy(pBasis); }


            // On this early return snapped is not written, so it keeps whatever value the caller
            // passed in.
            if (xmlPlates == null || pBasis == null) { return result; }


            //Do X, Y and Z direction checks to find a plate.
            Vector cornerBasis = new Vector(pBasis.x - PointLoadPosTolerance, pBasis.y - PointLoadPosTolerance, pBasis.z - PointLoadPosTolerance);

            // Only plates touching a cube of half-width PointLoadPosTolerance around pBasis reach
            // the three direction checks; maxDistance is applied later inside the per-direction
            // overload.
            Vector cornerEx = new Vector(pBasis.x + PointLoadPosTolerance, pBasis.y + PointLoadPosTolerance, pBasis.z + PointLoadPosTolerance);


            List<PlatesType> directionValidatedPlates = new List<PlatesType>();

            foreach (PlatesType row in xmlPlates)
            {
                if(PlateCmd.IsXMLPlateInsideOrPartlyInsideBox(row, cornerBasis, cornerEx))
                {
                    directionValidatedPlates.Add(row);
                }
            }


            snapped = false;

            // viableSnap ends the loop as soon as a direction finds a hard point, so Longitudinal
            // is preferred over Vertical, and Vertical over Transverse.
            bool viableSnap = false;

            double nonSnapDistanceFound = 9.999E+100; //To pick the nearest, if we cannot find a direct snap.

            for (int i = 0; i < 3 && !viableSnap; i++)
            {
                LoadDirection loadDirection = LoadDirection.Longitudinal;

                switch (i)
                {
                    case 0:
                        {
                            loadDirection = LoadDirection.Longitudinal;
                        }
                        break;
                    case 1:
                        {
                            loadDirection = LoadDirection.Vertical;
                        }
                        break;
                    case 2:
                        {
                            loadDirection = LoadDirection.Transverse;
                        }
                        break;
                }


                bool onPlateEdge = false;

                Vector position = GetLoadApplicationPoint(directionValidatedPlates, loadDirection, pBasis, maxDistance, out viableSnap, out onPlateEdge);

                if (viableSnap)
                {
                    result.copy(position);

                    snapped = true;
                }
                else if (onPlateEdge)
                {
                    // Without a corner, the nearest edge projection over all directions is kept.
                    // It still counts as snapped if it lies within PointLoadPosTolerance of the
                    // original point.
                    double distance = pBasis.distance(position);

                    if (distance < nonSnapDistanceFound)
                    {
                        nonSnapDistanceFound = distance;

                        result.copy(position);

                        if (nonSnapDistanceFound <= PointLoadPosTolerance) { snapped = true; }
                    }
                }
            }


            //Now check stiffeners as well, e.g. a grinder point load agains a stiffener
            if(!snapped && xmlStiffeners != null)
            {
                // Stiffeners are tried only when no plate result snapped. nonSnapDistanceFound
                // carries over from the plate pass, so a stiffener projection replaces the result
                // only if it is nearer than the best plate edge and within PointLoadPosTolerance.
                // A nearer one beyond the tolerance still lowers the threshold for later
                // stiffeners.
                foreach (BeamsType row in xmlStiffeners)
                {
                    if (StiffCmd.IsXMLStiffenerInsideOrPartlyInsideBox(row, cornerBasis, cornerEx))
                    {
                        Vector startPos = new Vector();

                        Vector endPos = new Vector();

                        if (StiffCmd.GetXMLStiffenerEndPoints(row, startPos, endPos))
                        {
                            bool projectPointOnLine = false;

                            Vector posStiff = Vector.ProjectPointOnLine(startPos, endPos, pBasis, 0.01, ref projectPointOnLine);

                            // Only projections that ProjectPointOnLine flags as valid are
                            // compared.
                            if (projectPointOnLine)
                            {
                                double distance = pBasis.distance(posStiff);

                                if (distance < nonSnapDistanceFound)
                                {
                                    nonSnapDistanceFound = distance;

                                    if (nonSnapDistanceFound <= PointLoadPosTolerance)
                                    {
                                        result.copy(posStiff);

                                        snapped = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Returns the Vector for identified hard point (corners between plates) or a projected point for plate edges.
        /// Note, if the surfaces are coplanar no projection occurs and point is returned 1:1.
        /// </summary>
        /// <param name="xmlPlates"></param>
        /// <param name="direction"></param>
        /// <param name="pBasis"></param>
        /// <param name="maxDistance"></param>
        /// <param name="hardPoint">True if point is corner between two or more plates or if line between two points.</param>
        /// <param name="onPlateEdge">True if point is on the edge of one or more plates.</param>
        /// <returns>The Vector for identified hard point (corners between plates) or a projected point for plate edges. Note, if the surfaces are coplanar no projection occurs and point is returned 1:1.</returns>
        protected Vector GetLoadApplicationPoint(List<PlatesType> xmlPlates, LoadDirection direction, Vector pBasis, double maxDistance, out bool hardPoint, out bool onPlateEdge)
        {
            // For one load direction, looks for two plate edges, one on plates of each of two
            // orientations. It returns their crossing point, an edge endpoint, a projection onto
            // an edge, or pBasis unchanged. hardPoint and onPlateEdge are reset to false first.
            Vector result = new Vector();

            hardPoint = false;

            onPlateEdge = false;


            if (pBasis != null) { result.copy(pBasis); }

            else { return result; }
            

            if (xmlPlates == null) { return result; }


            Vector tempPlateNormal1 = new Vector();
            Vector tempPlateNormal2 = new Vector();
            Vector tempEdgeDirection1 = new Vector();
            Vector tempEdgeDirection2 = new Vector();
            // Each direction picks two plate orientations and the edge axis sought on each.
            // Longitudinal pairs Z-normal plates with Y edges and Y-normal plates with Z edges, so
            // neither edge runs along X. Transverse leaves out Y in the same way, and Vertical
            // leaves out Z.
            switch(direction)
            {
                case LoadDirection.Longitudinal:
                    {
                        tempPlateNormal1.init(0, 0, 1); //Z
                        tempPlateNormal2.init(0, 1, 0); //Y

                        tempEdgeDirection1.init(0, 1, 0); //Y
                        tempEdgeDirection2.init(0, 0, 1);  //Z
                    }
                    break;
                case LoadDirection.Transverse:
                    {
                        tempPlateNormal1.init(0, 0, 1);  //Z
                        tempPlateNormal2.init(1, 0, 0); //X

                        tempEdgeDirection1.init(1, 0, 0); //X
                        tempEdgeDirection2.init(0, 0, 1);  //Z
                    }
                    break;
                case LoadDirection.Vertical:
                    {
                        tempPlateNormal1.init(0, 1, 0);  //Y
                        tempPlateNormal2.init(1, 0, 0); //X

                        tempEdgeDirection1.init(1, 0, 0);  //X
                        tempEdgeDirection2.init(0, 1, 0); //Y
                    }
                    break;
            }
            

            List<PlatesType> validatedPlates = new List<PlatesType>();
            
            foreach (PlatesType xmlPlate in xmlPlates)
            {
                Vector lowerLeftPoint = new Vector();
                Vector upperRightPoint = new Vector();

                PlateCmd.GetXMLPlateBoundingBox(xmlPlate, lowerLeftPoint, upperRightPoint);


                // Prefilter: a plate stays only if pBasis lies strictly inside its bounding box
                // grown by maxDistance on every side.
                if (pBasis.x > lowerLeftPoint.x - maxDistance && pBasis.x < upperRightPoint.x + maxDistance && pBasis.y > lowerLeftPoint.y - maxDistance && pBasis.y < upperRightPoint.y + maxDistance && pBasis.z > lowerLeftPoint.z - maxDistance && pBasis.z < upperRightPoint.z + maxDistance)
                {
                    validatedPlates.Add(xmlPlate);
                }
            }


            Vector lineP1 = new Vector();
            Vector lineP2 = new Vector();
            double distanceToFirst;
            // Each call fills its own endpoint pair and distance, so lineP1/lineP2 belong to the
            // first orientation and lineP3/lineP4 to the second. With no match the distance stays
            // double.MaxValue.
            PlatesType plate1 = GetLoadApplicationPlate(validatedPlates, pBasis, tempPlateNormal1, tempEdgeDirection1, lineP1, lineP2, out distanceToFirst);

            Vector lineP3 = new Vector();
            Vector lineP4 = new Vector();
            double distanceToSecond;
            PlatesType plate2 = GetLoadApplicationPlate(validatedPlates, pBasis, tempPlateNormal2, tempEdgeDirection2, lineP3, lineP4, out distanceToSecond);


            // If neither edge is within maxDistance, the point stays where it is and both flags
            // stay false.
            if ((plate1 == null && plate2 == null) || (distanceToFirst > maxDistance && distanceToSecond > maxDistance))
            {
                result.copy(pBasis);
            }
            else if (plate1 == null || distanceToFirst > maxDistance)
            {
                // Only the second edge is usable. The point snaps to the edge's nearer endpoint
                // when that endpoint is within maxDistance, which makes a hard point; otherwise it
                // is projected onto the edge line. Equal endpoint distances fall through to the
                // projection, and a distance exactly equal to maxDistance keeps pBasis.
                if (distanceToSecond < maxDistance)
                {
                    double dist3 = pBasis.distance(lineP3);

                    double dist4 = pBasis.distance(lineP4);


                    if (dist3 < dist4 && dist3 < maxDistance)
                    {
                        result.copy(lineP3);

                        hardPoint = true;
                    }
                    else if (dist4 < dist3 && dist4 < maxDistance)
                    {
                        result.copy(lineP4);

                        hardPoint = true;
                    }
                    else
                    {
                        bool projectPointOnLine = false;

                        result = Vector.ProjectPointOnLine(lineP3, lineP4, pBasis, 0.0, ref projectPointOnLine);

                        onPlateEdge = true;
                    }
                }
                else
                {
                    result.copy(pBasis);
                }
            }
            else if (plate2 == null || distanceToSecond > maxDistance)
            {
                // Mirror of the branch above for the first edge only, using lineP1 and lineP2.
                if (distanceToFirst < maxDistance)
                {
                    double dist1 = pBasis.distance(lineP1);

                    double dist2 = pBasis.distance(lineP2);


                    if (dist1 < dist2 && dist1 < maxDistance)
                    {
                        result.copy(lineP1);

                        hardPoint = true;
                    }
                    else if (dist2 < dist1 && dist2 < maxDistance)
                    {
                        result.copy(lineP2);

                        hardPoint = true;
                    }
                    else
                    {
                        bool projectPointOnLine = false;

                        result = Vector.ProjectPointOnLine(lineP1, lineP2, pBasis, 0.0, ref projectPointOnLine);

                        onPlateEdge = true;
                    }
                }
                else
                {
                    result.copy(pBasis);
                }
            }
            else
            {
                // Both edges are close, so each projection of pBasis is projected again onto the
                // other line. Example: first edge along Y at x=5, z=2, second along Z at x=5, y=3,
                // and pBasis (5, 1, 0). proj1 (5,1,2) and proj2 (5,3,0) both reproject to (5,3,2),
                // the corner. Edges at different x would reproject apart.
                bool projectPointOnLine = false;

                Vector proj1 = Vector.ProjectPointOnLine(lineP1, lineP2, pBasis, 0.0, ref projectPointOnLine);

                Vector proj2 = Vector.ProjectPointOnLine(lineP3, lineP4, pBasis, 0.0, ref projectPointOnLine);

                Vector proj3 = Vector.ProjectPointOnLine(lineP3, lineP4, proj1, 0.0, ref projectPointOnLine);

                Vector proj4 = Vector.ProjectPointOnLine(lineP1, lineP2, proj2, 0.0, ref projectPointOnLine);


                if (pBasis.distance(proj3) < pBasis.distance(proj4))
                {
                    result.copy(proj3);
                }
                else
                {
                    result.copy(proj4);
                }


                // Reprojections closer than 0.005 mean the edges meet, so the result is a corner.
                // onPlateEdge is set either way.
                if (proj3.distance(proj4) < 0.005)
                {
                    hardPoint = true;
                }

                onPlateEdge = true;
            }


            return result;
        }

        /// <summary>
        /// Among plates whose normal is within 5 degrees of plateNormal, finds the edge nearest
        /// pBasis that lies within 5 degrees of edgeDirection. Its endpoints are copied into the
        /// caller's edgeP1 and edgeP2 and its distance into distanceToPoint. Returns null with
        /// distanceToPoint at double.MaxValue when an argument is null or no edge qualifies,
        /// leaving edgeP1 and edgeP2 untouched.
        /// </summary>
        protected PlatesType GetLoadApplicationPlate(List<GRAPI.PlatesType> xmlPlates, Vector pBasis, Vector plateNormal, Vector edgeDirection, Vector edgeP1, Vector edgeP2, out double distanceToPoint)
        {
            distanceToPoint = double.MaxValue;

            if (xmlPlates == null) { return null; }

            if (pBasis == null) { return null; }

            if (plateNormal == null) { return null; }

            if (edgeDirection == null) { return null; }

            if (edgeP1 == null) { return null; }

            if (edgeP2 == null) { return null; }

            PlatesType resultPlate = null;

            double minDistFound = 9.999E+100;

            foreach (PlatesType xmlPlate in xmlPlates)
            {
                Vector xmlPlateNormal = PlateCmd.GetXMLPlateNormalVector(xmlPlate);

                double xmlPlateNormalAngle = xmlPlateNormal.angle(plateNormal);

                // Angles are folded into 0..90 so the sign of a direction does not matter: a
                // normal at 178 degrees to plateNormal becomes 2 degrees and passes the 5-degree
                // test.
                if (xmlPlateNormalAngle > 90.0)
                {
                    xmlPlateNormalAngle = 180.0 - xmlPlateNormalAngle;
                }


                if (xmlPlateNormalAngle < 5.0)
                {
                    List<Vector> xmlPlateEdgeP1s = new List<Vector>();

                    List<Vector> xmlPlateEdgeP2s = new List<Vector>();

                    PlateCmd.GetXMLPlateEdges(xmlPlate, xmlPlateEdgeP1s, xmlPlateEdgeP2s);
                    
                    for (int i = 0; i < xmlPlateEdgeP1s.Count; i++)
                    {
                        double edgeAngle = Vector.sub(xmlPlateEdgeP2s[i], xmlPlateEdgeP1s[i]).angle(edgeDirection);

                        if (edgeAngle > 90.0)
                        {
                            edgeAngle = 180.0 - edgeAngle;
                        }


                        if (edgeAngle < 5.0)
                        {
                            bool valid = false;

                            // The edge lists are read as parallel pairs by index, and only
                            // projections flagged valid take part in choosing the nearest edge.
                            Vector tempPoint = Vector.ProjectPointOnLine(xmlPlateEdgeP1s[i], xmlPlateEdgeP2s[i], pBasis, 0.01, ref valid);

                            if (tempPoint != null && valid)
                            {
                                double tempMinDist = pBasis.distance(tempPoint);

                                if (tempMinDist < minDistFound)
                                {
                                    minDistFound = tempMinDist;

                                    distanceToPoint = tempMinDist;

                                    edgeP1.copy(xmlPlateEdgeP1s[i]);

                                    edgeP2.copy(xmlPlateEdgeP2s[i]);

                                    resultPlate = xmlPlate;
                                }
                            }
                        }
                    }
                }
            }


            return resultPlate;
        }

        /// <summary>
        /// Zeros all six force components, aft and forward in X, Y and Z, on every container of the
        /// arrangement.
        /// </summary>
        protected void ResetContainerLoads(CContainerArr containerArr)
        {
            if (containerArr == null) { return; }


            List<CContainer> containersInArr = new List<CContainer>();

            FEMCommands_Containers.GetContainersInContainerArr(containerArr, containersInArr);


            foreach (CContainer container in containersInArr)
            {
                 FEMCommands_Containers.SetContainerFxAft(container, 0.0);

                 FEMCommands_Containers.SetContainerFxFwd(container, 0.0);

                 FEMCommands_Containers.SetContainerFyAft(container, 0.0);

                 FEMCommands_Containers.SetContainerFyFwd(container, 0.0);

                 FEMCommands_Containers.SetContainerFzAft(container, 0.0);

                 FEMCommands_Containers.SetContainerFzFwd(container, 0.0);
            }
        }

        /// <summary>
        /// NOTE: Added in February 2013 as a GIAPI patch.
        /// </summary>
        /// <param name="containerArr"></param>
        protected void DistributeVerticalLoadsToBottomContainers(CContainerArr containerArr, List<CContainer> bottomContainers, List<double> fzAft, List<double> fzMid, List<double> fzFwd)
        {
            // For each stack number from the arrangement's minimum to its maximum, sums the
            // vertical forces of the bottom aft and bottom forward containers and of everything
            // stacked above them. One entry per bottom container is appended to bottomContainers,
            // fzAft, fzMid and fzFwd as parallel lists, so the lists must start aligned. A null
            // argument makes the method do nothing.
            if (containerArr == null) { return; }

            if (bottomContainers == null) { return; }

            if (fzAft == null) { return; }

            if (fzMid == null) { return; }

            if (fzFwd == null) { return; }


            // Only the bottom most container of each stack (ContainerStackNo) is added
            int minStackNumber = FEMCommands_Containers.GetContainerArrangementMinStackNo(containerArr);

            int maxStackNumber = FEMCommands_Containers.GetContainerArrangementMaxStackNo(containerArr);

            for (int stackNumber = minStackNumber; stackNumber <= maxStackNumber; stackNumber++)
            {
                List<CContainer> containersInStack = new List<CContainer>();

                FEMCommands_Containers.GetContainersInStack(containerArr, stackNumber, containersInStack);
                
                CContainer stackBottomContainerAft = null;

                CContainer stackBottomContainerFwd = null;

                int stackBottomContainerAftStackTier = 0;

                int stackBottomContainerFwdStackTier = 0;

                FEMCommands_Containers.GetBottomContainersInStack(containerArr, stackNumber, out stackBottomContainerAft, out stackBottomContainerFwd, out stackBottomContainerAftStackTier, out stackBottomContainerFwdStackTier);
                

                double tempFzAft = 0.0;

                double tempFzMid = 0.0;

                // The aft side uses FzAft only. A bottom container of length type 1, the case
                // named isLength20, puts its whole FzAft at the aft point; any other type splits
                // it equally between aft and mid. Example: a non-type-1 bottom container with
                // FzAft 10 gives aft 5 and mid 5.
                if (stackBottomContainerAft != null)
                {
                    bool isLength20 = (FEMCommands_Containers.GetContainerLengthType(stackBottomContainerAft) == 1);


                    if (isLength20) { tempFzAft += FEMCommands_Containers.GetContainerFzAft(stackBottomContainerAft); }

                    else
                    {
                        tempFzAft += (FEMCommands_Containers.GetContainerFzAft(stackBottomContainerAft) / 2.0);

                        tempFzMid += (FEMCommands_Containers.GetContainerFzAft(stackBottomContainerAft) / 2.0);
                    }


                    // Containers above are read from containersInStack by index, starting one past
                    // the bottom tier, so the tier number is used as a list position. Each load
                    // goes wholly aft if that container or the bottom one is type 1, else half aft
                    // and half mid. Adding a non-type-1 container with FzAft 6 to the example
                    // raises aft and mid to 8 each.
                    for (int j = (stackBottomContainerAftStackTier + 1); j < containersInStack.Count; j++)
                    {
                        CContainer tempContainer = containersInStack[j];


                        if (FEMCommands_Containers.GetContainerLengthType(tempContainer) == 1 | isLength20)
                        {
                            tempFzAft += FEMCommands_Containers.GetContainerFzAft(tempContainer);
                        }
                        else
                        {
                            tempFzAft += (FEMCommands_Containers.GetContainerFzAft(tempContainer) / 2.0);

                            tempFzMid += (FEMCommands_Containers.GetContainerFzAft(tempContainer) / 2.0);
                        }
                    }
                }


                double tempFzMid2 = 0.0;

                double tempFzFwd = 0.0;

                if (stackBottomContainerFwd != null)
                {
                    bool isLength20 = (FEMCommands_Containers.GetContainerLengthType(stackBottomContainerFwd) == 1);


                    // The forward bottom container's own weight and the tiers above it are read
                    // from FzFwd.
                    if (isLength20) { tempFzFwd += FEMCommands_Containers.GetContainerFzFwd(stackBottomContainerFwd); }

                    else
                    {
                        // A non-type-1 forward bottom container splits FzFwd equally between the
                        // second mid sum and the forward point. The tiers above follow the same
                        // rules as on the aft side.
                        tempFzMid2 += (FEMCommands_Containers.GetContainerFzFwd(stackBottomContainerFwd) / 2.0);

                        tempFzFwd += (FEMCommands_Containers.GetContainerFzFwd(stackBottomContainerFwd) / 2.0);
                    }


                    for (int j = (stackBottomContainerFwdStackTier + 1); j < containersInStack.Count; j++)
                    {
                        CContainer tempContainer = containersInStack[j];


                        if (FEMCommands_Containers.GetContainerLengthType(tempContainer) == 1 | isLength20)
                        {
                            tempFzFwd += FEMCommands_Containers.GetContainerFzFwd(tempContainer);
                        }
                        else
                        {
                            tempFzMid2 += (FEMCommands_Containers.GetContainerFzFwd(tempContainer) / 2.0);

                            tempFzFwd += (FEMCommands_Containers.GetContainerFzFwd(tempContainer) / 2.0);
                        }
                    }
                }


                //If only one bottom container we may add it only once, but with the two sub containers summed together.
                if (stackBottomContainerAft != null && stackBottomContainerFwd != null && stackBottomContainerAft == stackBottomContainerFwd)
                {
                    // A single container that is the bottom on both sides yields one entry
                    // carrying both mid halves. With FzAft 10 and FzFwd 10 on a non-type-1
                    // container, that gives aft 5, mid 10 and fwd 5.
                    bottomContainers.Add(stackBottomContainerAft); //Add as Aft, as Fwd = null

                    fzAft.Add(tempFzAft);

                    fzMid.Add(tempFzMid + tempFzMid2);

                    fzFwd.Add(tempFzFwd);
                }
                else
                {
                    // Otherwise each bottom container gets its own entry, with a zero at the end
                    // it does not carry; a stack with no bottom container adds nothing.
                    if(stackBottomContainerAft != null)
                    {
                        bottomContainers.Add(stackBottomContainerAft);

                        fzAft.Add(tempFzAft);

                        fzMid.Add(tempFzMid);

                        fzFwd.Add(0.0);
                    }


                    if(stackBottomContainerFwd != null)
                    {
                        bottomContainers.Add(stackBottomContainerFwd);

                        fzAft.Add(0.0);

                        fzMid.Add(tempFzMid2);

                        fzFwd.Add(tempFzFwd);
                    }
                }
            }
        }

        #endregion
    }
}
