/*
 * Builds, for one mesh vertex, a local plane and the cyclic order of its incident edges for face
 * finding. The constructor first derives a normal from the incident edge directions in
 * AveragedEdgeCrossProducts, which may also flag the vertex as difficult. It then builds Plane
 * from that normal, orders the mapped FaceFinderEdge objects with EdgeComparer when there are more
 * than two, and reconciles and caches the angle gap after each sorted edge. The normal search
 * combines a vector sum of edge directions, pairwise cross products, a depth-first search for a
 * closed ring of consistently oriented cross products, and clustering of similar cross products.
 * It then chooses among the candidate normals by how close the edges lie to each candidate's
 * perpendicular plane. GetProjectedAngleBetweenEdges reads the cached gaps, so it relies on the
 * constructor having run StoreAnglesForSortedEdges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder
{
    public class FaceFinderVertex
    {
        #region Private variables
        /// <summary>
        /// One entry per sorted edge, holding that edge's AngleToNext after reconciliation: index i
        /// is the gap from edge i to edge i+1, and the last index is the gap back to edge 0.
        /// </summary>
        private readonly List<double> _sortedEdgesAngles = new List<double>();
        #endregion

        #region Constructors
        public FaceFinderVertex(Vertex vertex,
            Dictionary<Edge, FaceFinderEdge> edgeToFaceFinderEdgeMap)
        {
            Vertex = vertex;
            // Set before the normal search, because AveragedEdgeCrossProducts may switch it to
            // true.
            IsDifficultVertex = false;

            // Calculating a normal in a singular vertex
            var normalDir = AveragedEdgeCrossProducts(edgeToFaceFinderEdgeMap);
            // The normal can be a zero vector, for fewer than two edges or two nearly collinear
            // edges, in which case the plane has no usable orientation.
            Plane = new Plane(vertex.Point.Point3D, normalDir);

            // Sorting the edges in a clock-wise manner
            var sortedEdges = vertex.Edges.Select(e => edgeToFaceFinderEdgeMap[e]).ToList();

            // With two or fewer edges the order of Vertex.Edges is kept and their angle values are
            // left as they are, since two edges have only one cyclic order.
            if (sortedEdges.Count > 2)
            {
                // Create edge comparer
                var edgeComparer = new EdgeComparer(vertex, Plane, sortedEdges[0]);

                // Reset edge angles
                foreach (var edge in sortedEdges)
                {
                    // Zeroed before the sort; StoreAnglesForSortedEdges later reads these values,
                    // so any gap not set during sorting counts as zero.
                    edge.AngleToNext = 0d;
                    edge.AngleToPrevious = 0d;
                }

                // use the comparer to sort the edges
                sortedEdges.Sort(edgeComparer);
            }

            SortedEdges = sortedEdges;

            // Store the angle between each edge when projected on the vertex plane.
            StoreAnglesForSortedEdges();
        }
        #endregion

        #region Properties
        public Vertex Vertex { get; }
        public Plane Plane { get; set; }
        public List<FaceFinderEdge> SortedEdges { get; }
        public bool IsDifficultVertex { get; private set; }
        /// <summary>
        /// False both when the normal is NaN and when its squared length is within the snap
        /// tolerance, such as the zero vectors the normal search returns for degenerate vertices.
        /// </summary>
        internal bool IsPlaneDefined => !double.IsNaN(Plane.Normal.LengthSquared) && Plane.Normal.LengthSquared > Tolerance.SnapSquared;
        #endregion

        #region Public methods

        public override string ToString()
        {
            if (Vertex == null)
                return base.ToString();

            return Vertex?.ToString() + " - " + Plane;
        }

        /// <summary>
        /// Both edges must be in SortedEdges and be neighbours in the cyclic order. If e2 directly
        /// follows e1, the gap after e1 is returned; otherwise the gap after e2, assuming e1
        /// follows e2. Example with four edges: e1 at index 3 and e2 at index 0 wraps around and
        /// gives entry 3, while e1 at 1 and e2 at 0 gives entry 0.
        /// </summary>
        public double GetProjectedAngleBetweenEdges(FaceFinderEdge e1, FaceFinderEdge e2)
        {
            var index1 = SortedEdges.IndexOf(e1);
            var index2 = SortedEdges.IndexOf(e2);

            var nextVertexIndex = index1 == SortedEdges.Count - 1 ? 0 : index1 + 1;
            return nextVertexIndex == index2 ? _sortedEdgesAngles[index1] : _sortedEdgesAngles[index2];
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Runs once, from the constructor; each call appends a full set of entries to
        /// _sortedEdgesAngles.
        /// </summary>
        private void StoreAnglesForSortedEdges()
        {
            var sumOfAngles = 0d;

            FaceFinderEdge prevEdge = null;
            foreach (var edge in SortedEdges)
            {
                if (prevEdge != null)
                {
                    // Neighbouring edges each hold a value for their shared gap, and both are
                    // lowered to the smaller one so the gap reads the same from either side.
                    // Example: AngleToNext 1.2 and the next edge's AngleToPrevious 1.0 both become
                    // 1.0.
                    if (prevEdge.AngleToNext > edge.AngleToPrevious)
                        prevEdge.AngleToNext = edge.AngleToPrevious;
                    if (prevEdge.AngleToNext < edge.AngleToPrevious)
                        edge.AngleToPrevious = prevEdge.AngleToNext;
                }

                // The sum includes the first edge's AngleToPrevious, read before it is overwritten
                // below.
                sumOfAngles += edge.AngleToPrevious;
                prevEdge = edge;
            }

            // Patch to avoid precision errors in angles between first and last edge
            if (SortedEdges.Count > 0)
            {
                // The gap from the last edge back to the first is set to what remains of a full
                // turn. Example: a first-edge AngleToPrevious of 0 and reconciled gaps 1.0 and 2.0
                // among three edges give a closing gap of 2π − 3.0 ≈ 3.283.
                SortedEdges[0].AngleToPrevious = 2.0 * System.Math.PI - sumOfAngles;
                SortedEdges[SortedEdges.Count - 1].AngleToNext = 2.0 * System.Math.PI - sumOfAngles;
            }

            // Added in sorted order so that index i matches SortedEdges[i].
            foreach (var edge in SortedEdges)
                _sortedEdgesAngles.Add(edge.AngleToNext);
        }

        /// <summary>
        /// Sums the directions of the edges leaving this vertex.
        /// For a vertex with two nearly parallel edges a zero vector is returned.
        /// </summary>
        private Vector3D GetVectorSum(Dictionary<Edge, FaceFinderEdge> edgeToFaceFinderEdgeMap)
        {	
	        Vector3D dirSum;
	        if (Vertex.Edges.Count == 2)
	        {
		        var edge1 = edgeToFaceFinderEdgeMap[Vertex.Edges[0]];
		        var edge2 = edgeToFaceFinderEdgeMap[Vertex.Edges[1]];

		        var dir1 = edge1.GetEdgeDirectionFromVertex(Vertex);
		        var dir2 = edge2.GetEdgeDirectionFromVertex(Vertex);
		        var angle = Vector3D.AngleBetween(dir1, dir2);

		        // The thresholds are in degrees: two edges within 2 degrees of parallel or of
		        // opposite give no useful direction, so a zero vector is returned. Example:
		        // directions (1,0,0) and (0,1,0) are 90 degrees apart and sum to (1,1,0).
		        if (angle < 2 || angle > 178)
			        return new Vector3D();

		        return dir1 + dir2;
	        }
	
	        dirSum = new Vector3D();
	        foreach (var edge in Vertex.Edges)
	        {
		        var dir = edgeToFaceFinderEdgeMap[edge].GetEdgeDirectionFromVertex(Vertex);

		        // Zero-length directions are skipped, and the sum for three or more edges is
		        // returned unnormalized.
		        if (dir.LengthSquared > 0)
			        dirSum += dir;
	        }
	
	
	       return dirSum;
        }

        /// <summary>
        /// Calculates cross products of all pairs of surrounding edges seen from this vertex
        /// and derives the normal direction from the best aligned cross products.
        /// </summary>
        private Vector3D AveragedEdgeCrossProducts(Dictionary<Edge, FaceFinderEdge> edgeToFaceFinderEdgeMap)
        {
	        // With no edge or one edge there is no pair, so a zero normal is returned.
	        if (Vertex.Edges.Count < 2)
	        {
		        return new Vector3D();
	        }

	        var numEdges = Vertex.Edges.Count;
	        // The direction sum acts as a fallback normal and, later, as a second candidate
	        // weighed against the averaged cross products.
	        var vertBestNormalDir = GetVectorSum(edgeToFaceFinderEdgeMap);
	
	        if (vertBestNormalDir.LengthSquared > Tolerance.SnapSquared)
	        {
		        vertBestNormalDir = vertBestNormalDir.Normalized();
	        }
	        else if(Vertex.Edges.Count == 2)
	        {
		        // Probably a true edge - meaning returning normal later on could lead to faces aligned to be unable to merge
		        return new Vector3D();
	        }
	        else
	        {
		        // With three or more edges a vanishing sum only drops this candidate; the
		        // cross-product search still runs.
		        vertBestNormalDir = new Vector3D();
	        }
	        
            // Keyed by the first edge of each opposite-direction pair met in the pair loop; for a
            // given edge only the first such pair is stored.
            var checkedCrossProductsRefs = new Dictionary<Edge, Edge>();
            var normalDirs = new List<Vector3D>();
            // Each entry is a cross product with the indices of its two edges in Vertex.Edges, so
            // the entries link edges into a graph that SearchBestAlignedCrossProducts walks.
            var crossProductsWithRefs = new List<Tuple<Vector3D, int, int>>();
            // Clusters of similar cross products; element 0 of each cluster is a running sum used
            // as its representative, and the later elements are the members added after the first.
            var bestAlignedCrossProductsArray = new List<List<Vector3D>>();
            // Cross products recomputed away from the vertex for edge pairs that leave it in the
            // same direction; they are later compared with the chosen normal to detect anomalies.
            var weightedCrossProducts = new List<Vector3D>();
            Vector3D normalSum = new Vector3DS();

            var isInCurve = false;
            var checkedCurvesNames = new List<string>();
            
            // Metrics
            double maxSignificantAngleBetweenCrossProducts = 0;
            
	        for (var i = 0; i < numEdges - 1; ++i)
	        {
		        for (var j = i + 1; j < numEdges; ++j)
		        {
			        // A curve name is recorded once when both edges of a pair lie on curves with
			        // that name; more than one such name sets isInCurve below.
			        if(Vertex.Edges[i].Curve.Name == Vertex.Edges[j].Curve.Name)
			        {
				        if (!checkedCurvesNames.Contains(Vertex.Edges[i].Curve.Name))
					        checkedCurvesNames.Add(Vertex.Edges[i].Curve.Name);
			        }
			
			        var dir1 = edgeToFaceFinderEdgeMap[Vertex.Edges[i]].GetEdgeDirectionFromVertex(Vertex);
			        var dir2 = edgeToFaceFinderEdgeMap[Vertex.Edges[j]].GetEdgeDirectionFromVertex(Vertex);
			        var cross = Vector3D.CrossProduct(dir1, dir2);
			
			        // the two edges are aligned - unable to make cross product
			        if (cross.LengthSquared < Tolerance.SnapSquared)
			        {
				        // A tiny cross product with a dot product near 1 means both edges leave in
				        // the same direction, so the directions are sampled slightly away from the
				        // vertex. The new cross product is kept as a weighted check and, since no
				        // continue follows, also added as a regular pair below.
				        if (Vector3D.DotProduct(dir1, dir2) > 1.0 - Tolerance.Snap)
				        {
					        // Try with other edge pair that is not aligned
					        dir1 = edgeToFaceFinderEdgeMap[Vertex.Edges[i]].GetEdgeDirectionSlightlyAwayFromVertex(Vertex);
					        dir2 = edgeToFaceFinderEdgeMap[Vertex.Edges[j]].GetEdgeDirectionSlightlyAwayFromVertex(Vertex);
					        cross = Vector3D.CrossProduct(dir1, dir2);
						
					        weightedCrossProducts.Add(cross);
				        }
				        else 
				        {
					        // Going further along the tube and getting what should be rectangular vectors.
					        if(checkedCrossProductsRefs.ContainsKey(Vertex.Edges[i]))
						        continue;
					        
					        checkedCrossProductsRefs.Add(Vertex.Edges[i], Vertex.Edges[j]);
					        continue;
				        }

			        }
			        crossProductsWithRefs.Add(new Tuple<Vector3D, int, int>(cross, i, j));
		        }
	        }

	        // Only parallel or opposite pairs were found, so the direction sum, possibly zero, is
	        // the result.
	        if (crossProductsWithRefs.Count == 0)
	        {
		        return vertBestNormalDir;
	        }
	        
	        // Find out if singularity is in a curve
	        if(checkedCurvesNames.Count > 1)
	        	isInCurve = true;

	        // True when exactly one opposite-direction pair was seen; this case skips the ring
	        // search and later derives a normal from that pair's edge.
	        var checkCrossSearchIgnoreCondition = checkedCrossProductsRefs.Count == 1;
	        
	        var foundBestAligned = false;
	        // The ring search needs more than three edges. Each cross product is tried as a start,
	        // and only rings with as many cross products as there are edges are kept, together
	        // with their summed turning angle.
	        if (numEdges > 3 && !checkCrossSearchIgnoreCondition)
	        {
		        var checkedProducts = new List<Tuple<double, List<Vector3D>>>();
		        foreach (var crossProductRef in crossProductsWithRefs)
		        {
			        var bestAlignedCrossProducts = new List<Tuple<Vector3D, int, int>>();
			        var checkedEdgeRefs = new List<int>();
			        var bestAlignedCrossProductsOnly = new List<Vector3D>();
			        double angleSum = 0;
			        if (SearchBestAlignedCrossProducts(crossProductRef, crossProductsWithRefs,
				            bestAlignedCrossProducts, checkedEdgeRefs, ref angleSum, bestAlignedCrossProductsOnly,
				            out var prevEdgeRef))
			        {
				        if (bestAlignedCrossProductsOnly.Count != numEdges)
					        continue;

				        var checkedProduct = new Tuple<double, List<Vector3D>>(angleSum, bestAlignedCrossProductsOnly);
				        checkedProducts.Add(checkedProduct);
				        foundBestAligned = true;
			        }
		        }
		        
		        // ReSharper disable once InvertIf
		        if (foundBestAligned)
		        {
			        // Sorts ascending by summed angle so the smoothest ring comes first; the
			        // comparison never returns 0, even for equal sums.
			        checkedProducts.Sort((sum1, sum2) => sum1.Item1 > sum2.Item1 ? 1 : -1);

			        //Found best aligned products - choosing first one in list, as this has smallest angle.
			        normalDirs.Clear();
			        ushort count = 0;
			        foreach (var crossProd in checkedProducts[0].Item2)
			        {
				        normalSum += crossProd;

				        if (count == 0)
				        {
					        normalDirs.Add(crossProd);
					        bestAlignedCrossProductsArray.Add(new List<Vector3D>());
					        bestAlignedCrossProductsArray[0].Add(crossProd);
				        }
				        else
				        {
					        normalDirs.Add(crossProd);
					        var addToExisting = true;
					        // A cross product joins every cluster whose representative is within
					        // 10 degrees of it, so it can be counted in several clusters; if none
					        // matches, it starts a new cluster.
					        foreach (var bestAlignedCross in bestAlignedCrossProductsArray)
					        {
						        if (Vector3D.AngleBetween(bestAlignedCross[0], crossProd) < 10)
						        {
							        bestAlignedCross[0] += crossProd;
							        bestAlignedCross.Add(crossProd);
							        addToExisting = false;
						        }
					        }

					        if (addToExisting)
					        {
						        var newBestAlignedCross = new List<Vector3D> {crossProd};
						        bestAlignedCrossProductsArray.Add(newBestAlignedCross);
					        }
				        }

				        count++;
			        }
		        }
	        }
	        
	        if (!foundBestAligned)
	        {
		        ushort count = 0;
		        foreach (var crossProd in crossProductsWithRefs)
		        {
			        if (count == 0)
			        {
				        normalSum += crossProd.Item1;
				        normalDirs.Add(crossProd.Item1);
				        bestAlignedCrossProductsArray.Add(new List<Vector3D>());
				        bestAlignedCrossProductsArray[0].Add(crossProd.Item1);
			        }
			        else
			        {
				        var crossProdToAdd = crossProd.Item1;
				        // Without a ring, each later cross product is negated when it points more
				        // than 90 degrees away from the running sum, keeping all contributions in
				        // one hemisphere. Example: with a running sum along +Z, a cross product
				        // along −Z is flipped before it is added.
				        if (Vector3D.AngleBetween(normalSum, crossProd.Item1) > 90)
				        {
					        crossProdToAdd *= -1;
				        }

				        normalSum += crossProdToAdd;
				        normalDirs.Add(crossProdToAdd);

				        var addToExisting = true;
				        foreach (var bestAlignedCross in bestAlignedCrossProductsArray)
				        {
					        if (Vector3D.AngleBetween(bestAlignedCross[0], crossProdToAdd) < 10)
					        {
						        bestAlignedCross[0] += crossProdToAdd;
						        bestAlignedCross.Add(crossProdToAdd);
						        addToExisting = false;
					        }
				        }

				        if (addToExisting)
				        {
					        var newBestAlignedCross = new List<Vector3D> {crossProdToAdd};
					        bestAlignedCrossProductsArray.Add(newBestAlignedCross);
				        }
			        }

			        count++;
		        }
	        }

	        normalSum = normalSum.Normalized();
	        var bestAlignedArrayIndex = 0;
	        var largestCount = 0;
	        // The winning cluster is the one with the most entries; on a tie the earlier cluster
	        // stays, because only a strictly larger count replaces it.
	        for (var index = 0; index < bestAlignedCrossProductsArray.Count; index++)
	        {
		        var bestAlignedCrossProduct = bestAlignedCrossProductsArray[index];
		        if (bestAlignedCrossProduct.Count <= largestCount) continue;

		        largestCount = bestAlignedCrossProduct.Count;
		        bestAlignedArrayIndex = index;
	        }

	        Vector3DS bestAVG = bestAlignedCrossProductsArray[bestAlignedArrayIndex][0];
	        bestAVG.Normalize();

	        // Records the largest deviation from 90 degrees between any edge and the cluster
	        // normal, that is, how far the edges stray from the plane perpendicular to it.
	        // Example: edges at 85 and 97 degrees give 7, which passes the 10-degree test below.
	        double goodAngleCount = 0;
	        for (var i = 0; i < numEdges; i++)
	        {
		        var edgeAngle = Vector3D.AngleBetween(
			        edgeToFaceFinderEdgeMap[Vertex.Edges[i]].GetEdgeDirectionFromVertex(Vertex), bestAVG);
		        if (System.Math.Abs(90 - edgeAngle) > goodAngleCount)
		        {
			        goodAngleCount = System.Math.Abs(90 - edgeAngle);
		        }
	        }
	        
	        // Early the mean crossproduct is best when angle between all original cross products are small.
	        if (goodAngleCount < 10)
	        {
		        var anomalyDetected = false;
		        
		        if (weightedCrossProducts.Count > 0)
		        {
			        foreach (var thisProduct in weightedCrossProducts)
			        {
				        // cross should not be a vertex average direction (only quite alike)
				        var angle = Vector3D.AngleBetween(thisProduct, bestAVG);
				        // A same-direction pair whose away-from-vertex cross product is more than
				        // 10 degrees off the cluster normal blocks the early return.
				        if (angle > 10)
				        {
					        anomalyDetected = true;
				        }
				        if (angle > maxSignificantAngleBetweenCrossProducts)
				        {
					        maxSignificantAngleBetweenCrossProducts = angle;
				        }
			        }
		        }
		        
		        //angle between vertex sum and this one
		        if(maxSignificantAngleBetweenCrossProducts > 87){
			        IsDifficultVertex = true;
		        }
		        
		        if (!anomalyDetected)
		        {
			        return bestAVG;
		        }	
	        }
	        
	        // Adds the spread of all collected normals around their normalized sum into the same
	        // maximum, which may already hold the weighted-check angles.
	        foreach (var normal in normalDirs)
	        {
		        var angle = Vector3D.AngleBetween(normalSum, normal);

		        if (angle > maxSignificantAngleBetweenCrossProducts)
		        {
			        maxSignificantAngleBetweenCrossProducts = angle;
		        }
	        }

	        // The normalized sum is returned directly unless the spread exceeds 20 degrees, in
	        // which case it is weighed against the direction-based candidate.
	        if (maxSignificantAngleBetweenCrossProducts > 20)
	        {
		        // Finding the normal that is most parallel with incident edges
		        double maxSignifcantAngleBetwenCrossProducts2 = 0;
		        if (checkCrossSearchIgnoreCondition)
		        {
			        Vector3DS avg3 = new Vector3DS();
			        foreach (var crossProdRef in checkedCrossProductsRefs)
			        {
				        // For the single opposite pair, the direction sum is made perpendicular to
				        // that pair's edge: crossing the edge with the sum, then crossing the
				        // result back with the edge, keeps only the part of the sum at right
				        // angles to the edge. A first cross product shorter than 0.1, including
				        // one from a zero direction sum, is skipped.
				        Vector3DS cross = Vector3D.CrossProduct(edgeToFaceFinderEdgeMap[crossProdRef.Key].GetEdgeDirectionFromVertex(Vertex), vertBestNormalDir);
				        if (cross.Length > 0.1)
				        {
					        cross.Normalize();
					        Vector3D derivedNormalDir =
						        Vector3D.CrossProduct(cross,
							        edgeToFaceFinderEdgeMap[crossProdRef.Key].GetEdgeDirectionFromVertex(Vertex));
					        avg3 += (Vector3DS)derivedNormalDir;
				        }
			        }
			        
			        if (avg3.Length > Tolerance.Default)
			        {
				        avg3.Normalize();
				        
				        vertBestNormalDir = avg3;
			        }
		        }
		        // Angles are folded into 0 to 90 degrees so that a normal pointing the opposite
		        // way counts as aligned. Example: 170 degrees becomes 10.
		        foreach (var normal in normalDirs)
		        {
			        // calculate angle, and flip it if too obtruse, e.g. don't allow normals > 90 degrees away from direction
			        // unless it's the best direction, in which case we must accept it.
			        var angle = Vector3D.AngleBetween(vertBestNormalDir, normal);

			        if (angle > 90)
				        angle = 180 - (angle);

			        if (angle > maxSignifcantAngleBetwenCrossProducts2)
			        {
				        maxSignifcantAngleBetwenCrossProducts2 = angle;
			        }
		        }

		        // Both spreads near 90 degrees mean the collected normals disagree with either
		        // candidate.
		        if (maxSignificantAngleBetweenCrossProducts > 87 && maxSignifcantAngleBetwenCrossProducts2 > 87)
		        {
			        IsDifficultVertex = true;
		        }

		        if (bestAlignedCrossProductsArray.Count > 1 && numEdges > 3 &&
		            !checkCrossSearchIgnoreCondition &&
		            normalDirs.Count > 1)
		        {
			        //Check for flipped normals
			        double largestFlipDiff = 0;
			        // Largest pairwise difference between collected normals, again folded so
			        // opposite normals count as close; above 87 it means two normals are nearly
			        // perpendicular.
			        for (var i = 0; i < normalDirs.Count - 1; ++i)
			        {
				        for (var j = i + 1; j < normalDirs.Count; ++j)
				        {
					        var angle = Vector3D.AngleBetween(normalDirs[i], normalDirs[j]); 
					        if (angle < 90.0 && angle > largestFlipDiff)
					        {
						        largestFlipDiff = angle;
					        }
					        else if (angle >= 90.0 && System.Math.Abs(180.0 - angle) > largestFlipDiff)
					        {
						        largestFlipDiff = System.Math.Abs(180.0 - angle);
					        }
				        }
			        }

			        if (maxSignificantAngleBetweenCrossProducts + maxSignifcantAngleBetwenCrossProducts2 > 150)
			        {
				        if (largestFlipDiff > 87)
					        IsDifficultVertex = true;
			        }
		        }

		        double minCrossAngle = 0;
		        double maxCrossAngle = 0;
		        {
			        double minCrossAngleToVect = 0;
			        double maxCrossAngleToVect = 0;
			        {
				        // For each edge, the largest lean towards each candidate normal (angle
				        // below 90) and the largest lean away from it (angle 90 or more) are
				        // tracked; a good normal keeps every edge near 90 degrees.
				        foreach (var edge in Vertex.Edges)
				        {
					        double diffCross =
						        Vector3D.AngleBetween(
							        edgeToFaceFinderEdgeMap[edge].GetEdgeDirectionFromVertex(Vertex), normalSum);
					        double diffCross2 =
						        Vector3D.AngleBetween(
							        edgeToFaceFinderEdgeMap[edge].GetEdgeDirectionFromVertex(Vertex),
							        vertBestNormalDir);

					        if (diffCross < 90 && 90 - diffCross > minCrossAngle)
						        minCrossAngle = 90 - diffCross;
					        else if (diffCross >= 90 && System.Math.Abs(90 - diffCross) > maxCrossAngle)
						        maxCrossAngle = System.Math.Abs(90 - diffCross);

					        if (diffCross2 < 90 && 90 - diffCross2 > minCrossAngleToVect)
						        minCrossAngleToVect = 90 - diffCross2;
					        else if (diffCross2 >= 90 && System.Math.Abs(90 - diffCross2) > maxCrossAngleToVect)
						        maxCrossAngleToVect = System.Math.Abs(90 - diffCross2);
				        }

				        // Each candidate gets the larger and the smaller of its two leans; their
				        // sum is the candidate's total deviation, used in the choices below.
				        var minDiffCross = System.Math.Max(minCrossAngle, maxCrossAngle);
				        var minDiffCross2 = System.Math.Max(minCrossAngleToVect, maxCrossAngleToVect);

				        var maxDiffCross = System.Math.Min(minCrossAngle, maxCrossAngle);
				        var maxDiffCross2 = System.Math.Min(minCrossAngleToVect, maxCrossAngleToVect);

				        if (!checkCrossSearchIgnoreCondition &&
				            (maxSignificantAngleBetweenCrossProducts +
				             maxSignifcantAngleBetwenCrossProducts2) > 150 &&
				            maxDiffCross2 > 10 &&
				            maxDiffCross > 10 &&
				            bestAlignedCrossProductsArray.Count > 3)
				        {
					        IsDifficultVertex = true;
				        }

				        // In the single-opposite-pair case the normalized sum wins only when both
				        // its leans stay under 15 degrees and the vertex is not in a curve.
				        if (checkCrossSearchIgnoreCondition)
				        {
					        if (maxDiffCross < 15 && minDiffCross < 15 && !isInCurve)
					        {
						        return normalSum;
					        }
					        return vertBestNormalDir;
				        }

				        // Otherwise the candidate with the smaller total deviation wins within the
				        // shown bounds. If neither qualifies, the vertex is flagged as difficult
				        // and the direction-based candidate is still returned when it deviates
				        // less and spreads less, with normalSum as the last fallback.
				        if (maxDiffCross2 + minDiffCross2 < maxDiffCross + minDiffCross && minDiffCross2 < 66 && maxDiffCross2 < 10)
				        {
					        return vertBestNormalDir;
				        }

				        if (maxDiffCross + minDiffCross < maxDiffCross2 + minDiffCross2 && minDiffCross < 66)
				        {
					        return normalSum;
				        }

				        IsDifficultVertex = true;
				        if (maxDiffCross2 + minDiffCross2 < minCrossAngle + maxCrossAngle &&
				            maxSignifcantAngleBetwenCrossProducts2 < maxSignificantAngleBetweenCrossProducts)
				        {
					        return vertBestNormalDir;
				        }
			        }
		        }
	        }

	        return normalSum;

        }

        /// <summary>
        /// Depth-first search for a closed ring of cross products in which each step shares one
        /// edge index with the step before. Visited products and edge indices accumulate in
        /// checkedVectors and checkedEdgeRefs and are not removed on backtracking. On success it
        /// returns true and, as the recursion unwinds, appends one vector per ring step, negated
        /// where needed so neighbours share an orientation, and adds each neighbour angle to
        /// angleSum. prevEdgeRef hands back an edge index of the current product, which the caller
        /// uses to pick the sign of the vector it appends.
        /// </summary>
        private bool SearchBestAlignedCrossProducts(Tuple<Vector3D, int, int> currentProduct, 
            List<Tuple<Vector3D, int, int>> crossProductsWithRefs,
            List<Tuple<Vector3D, int, int>> checkedVectors,
            List<int> checkedEdgeRefs,
            ref double angleSum,
            List<Vector3D> bestAlignedCrossProducts,
            out int prevEdgeRef)
        {
	        prevEdgeRef = 0;
	        checkedVectors.Add(currentProduct);
	        // If the current product's first edge is new, both of its edges are marked visited,
	        // and the walk continues through unvisited products sharing that first edge, tried in
	        // order of closest angle.
	        if (!checkedEdgeRefs.Contains(currentProduct.Item2))
	        {
		        var unchecked1 = crossProductsWithRefs.Where(c =>
			        !checkedVectors.Any(a => a.Equals(c)) && (c.Item2 == currentProduct.Item2 || c.Item3 == currentProduct.Item2)).ToList();

				checkedEdgeRefs.Add(currentProduct.Item2);
				if (!checkedEdgeRefs.Contains(currentProduct.Item3))
					checkedEdgeRefs.Add(currentProduct.Item3);
		        
		        var crossProductComparer = new CrossProductComparer(currentProduct, currentProduct.Item2);
		        unchecked1.Sort(crossProductComparer);
		        foreach (var c in unchecked1)
		        {
			        if (SearchBestAlignedCrossProducts(c, crossProductsWithRefs, checkedVectors, checkedEdgeRefs,
				            ref angleSum, bestAlignedCrossProducts, out var prevEdgeFx))
			        {
				        bestAlignedCrossProducts.Add(currentProduct.Item2 == prevEdgeFx ? c.Item1 : c.Item1 * -1);
				        prevEdgeRef = currentProduct.Item2 == prevEdgeFx ? currentProduct.Item3 : currentProduct.Item2;
				        angleSum += currentProduct.Item2 == c.Item3
					        ? Vector3D.AngleBetween(currentProduct.Item1, c.Item1)
					        : Vector3D.AngleBetween(currentProduct.Item1, c.Item1 * -1);
				        return true;
			        }
		        }
		        return false;
	        }

	        // Otherwise the walk continues through the second edge in the same way, with the sign
	        // tests mirrored.
	        if (!checkedEdgeRefs.Contains(currentProduct.Item3))
	        {
		        var unchecked2 = crossProductsWithRefs.Where(c =>
			        !checkedVectors.Any(a => a.Equals(c)) && (c.Item2 == currentProduct.Item3 || c.Item3 == currentProduct.Item3)).ToList();

				checkedEdgeRefs.Add(currentProduct.Item3);
				if (!checkedEdgeRefs.Contains(currentProduct.Item2))
					checkedEdgeRefs.Add(currentProduct.Item2);

		        var crossProductComparer = new CrossProductComparer(currentProduct, currentProduct.Item3);
		        unchecked2.Sort(crossProductComparer);
		        foreach (var c in unchecked2)
		        {
			        if (SearchBestAlignedCrossProducts(c, crossProductsWithRefs, checkedVectors, checkedEdgeRefs,
				            ref angleSum, bestAlignedCrossProducts, out var prevEdgeFx))
			        {
				        bestAlignedCrossProducts.Add(currentProduct.Item3 == prevEdgeFx ? c.Item1 * -1 : c.Item1);
				        prevEdgeRef = currentProduct.Item3 == prevEdgeFx ? currentProduct.Item2 : currentProduct.Item3;
				        angleSum += currentProduct.Item3 == c.Item2
					        ? Vector3D.AngleBetween(currentProduct.Item1, c.Item1)
					        : Vector3D.AngleBetween(currentProduct.Item1, c.Item1 * -1);
				        return true;
			        }
		        }
		        return false;
	        }

	        // Both edges are already visited, so the ring closes when the current product touches
	        // checkedEdgeRefs[1], the start product's second edge, and the start vector is
	        // appended as the last step. Example: with products (0,1), (0,3), (2,3) and (1,2),
	        // starting at (0,1) the walk goes via edge 0 to (0,3), edge 3 to (2,3) and edge 2 to
	        // (1,2), which touches edge 1 and closes a ring of four vectors.
	        if (checkedVectors.Count > 1 && checkedEdgeRefs.Count > 1)
	        {
		        if (checkedEdgeRefs[1] == (currentProduct.Item2) ||
		            checkedEdgeRefs[1] == (currentProduct.Item3))
		        {
			        bestAlignedCrossProducts.Add(checkedVectors[0].Item1);
			        prevEdgeRef = checkedVectors[0].Item3;
			        angleSum += checkedVectors[0].Item3 == currentProduct.Item2 || checkedVectors[0].Item2 == currentProduct.Item3
				        ? Vector3D.AngleBetween(currentProduct.Item1, checkedVectors[0].Item1)
				        : Vector3D.AngleBetween(currentProduct.Item1, checkedVectors[0].Item1 * -1);
			        return true;
		        }
	        }
	        return false;
        }

        #endregion

        #region Helper classes
        /// <summary>
        /// Orders candidate cross products by their angle to a start product around a shared edge
        /// index. A candidate keeps its orientation only when the shared edge sits on opposite
        /// sides of the two tuples (Item2 of one, Item3 of the other); otherwise it is negated
        /// first, so orientation flips along the ring do not count as large turns. Null entries
        /// compare as equal.
        /// </summary>
        private class CrossProductComparer : IComparer<Tuple<Vector3D, int, int>>
        {
	        private readonly Tuple<Vector3D, int, int> _startCrossProduct;
	        private readonly int _edgeStartIndex;

	        public CrossProductComparer(Tuple<Vector3D, int, int> start, int edgeIndex)
	        {
		        _startCrossProduct = start;
		        _edgeStartIndex = edgeIndex;
	        }
	        
	        public int Compare(Tuple<Vector3D, int, int> cp1, Tuple<Vector3D, int, int> cp2)
	        {
		        if (cp1 == null || cp2 == null)
			        return 0;

		        var firstAngleBetween =
			        _startCrossProduct.Item2 == _edgeStartIndex && cp1.Item3 == _edgeStartIndex ||
			        _startCrossProduct.Item3 == _edgeStartIndex && cp1.Item2 == _edgeStartIndex
				        ? Vector3D.AngleBetween(_startCrossProduct.Item1, cp1.Item1)
				        : Vector3D.AngleBetween(_startCrossProduct.Item1, cp1.Item1 * -1);

		        var secondAngleBetween = _startCrossProduct.Item2 == _edgeStartIndex && cp2.Item3 == _edgeStartIndex ||
		                                 _startCrossProduct.Item3 == _edgeStartIndex && cp2.Item2 == _edgeStartIndex
			        ? Vector3D.AngleBetween(_startCrossProduct.Item1, cp2.Item1)
			        : Vector3D.AngleBetween(_startCrossProduct.Item1, cp2.Item1 * -1);

		        if (firstAngleBetween < secondAngleBetween)
			        return -1;

		        return firstAngleBetween > secondAngleBetween ? 1 : 0;
	        }
        }

        #endregion
    }
}
