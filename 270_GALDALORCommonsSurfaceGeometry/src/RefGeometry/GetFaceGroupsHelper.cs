using GALDALOR.Commons.RefGeometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.RefGeometry
{
    /// <summary>
    /// Helpers that split faces into edge-connected groups; every traversal marks faces in a shared
    /// set so each face lands in at most one group.
    /// </summary>
    public static class GetFaceGroupsHelper
    {
        /// <summary>
        /// Get groups of faces connected by edge without seams
        /// </summary>
        public static List<List<RefFace>> GetFaceGroups(this IEnumerable<RefFace> faces, HashSet<string> applicableSeamNames = null)
        {
            List<List<RefFace>> faceGroups = new();
            // Shared with the recursive walk, so faces reached from an earlier seed are never used
            // as a new seed.
            HashSet<RefFace> attachedFaces = new();

            foreach (RefFace currentFace in faces)
            {
                if (!attachedFaces.Contains(currentFace))
                {
                    List<RefFace> tmpGroup = new() { currentFace };
                    faceGroups.Add(tmpGroup);
                    attachedFaces.Add(currentFace);
                    // A null name set makes any edge with one face, or any seam or limit name, a
                    // border.
                    IEnumerable<RefFace> connectedFaces = GetGroupedFaces(currentFace, attachedFaces, applicableSeamNames);
                    tmpGroup.AddRange(connectedFaces);
                }
            }

            return faceGroups;
        }

        /// <summary>
        /// Get groups of faces connected by edge without liming to seams
        /// </summary>
        public static List<List<RefFace>> GetFaceGroups(this IEnumerable<RefFace> faces, HashSet<RefFace> applicableFaces)
        {
            List<List<RefFace>> faceGroups = new();
            HashSet<RefFace> attachedFaces = new();

            foreach (RefFace currentFace in faces)
            {
                // Faces outside applicableFaces never start a group, so they never appear in the
                // result.
                if (attachedFaces.Contains(currentFace) == false && applicableFaces.Contains(currentFace))
                {
                    List<RefFace> tmpGroup = new() { currentFace };
                    faceGroups.Add(tmpGroup);
                    attachedFaces.Add(currentFace);
                    IEnumerable<RefFace> connectedFaces = GetGroupedFaces(currentFace, attachedFaces, applicableFaces);
                    tmpGroup.AddRange(connectedFaces);
                }
            }

            return faceGroups;
        }

        internal static List<RefFace> GetFaceGroup_ByCurveName(IEnumerable<RefFace> faces, HashSet<RefFace> alreadyAttachedFaces, HashSet<string> curveNames, BoundingBox oldPlateBB)
        {
            return GetFaceGroup(faces, alreadyAttachedFaces, curveNames, IsEdgeOnCurve, checkAllInsideLimits: false, oldPlateBB);
        }

        public static List<RefFace> GetFaceGroup_BySeamOrLimitName(IEnumerable<RefFace> faces, HashSet<RefFace> alreadyAttachedFaces, HashSet<string> seamOrLimitNames, bool checkAllInsideLimits, BoundingBox oldPlateBB)
        {
            return GetFaceGroup(faces, alreadyAttachedFaces, seamOrLimitNames, IsEdgeOnSeamOrLimit, checkAllInsideLimits, oldPlateBB);
        }

        /// <summary>
        /// Fetches a group of connected faces using the applicable names as border indicator.
        /// </summary>
        /// <param name="faces">Faces to fetch groups from</param>
        /// <param name="names">Any border edge with a Named seam or Limit with a name in the given set will be considered a border part.</param>
        /// <param name="isEdgeOnFaceGroupBoundary">
        /// A method for determining if an edge should be counted as a border or not.
        /// The names will be passed to it and it should return true with foundName!=null if the edge is part of the border
        /// </param>
        /// <returns>List of refFaces sorted by Priority when needed</returns>
        private static List<RefFace> GetFaceGroup(IEnumerable<RefFace> faces, HashSet<RefFace> alreadyAttachedFaces, HashSet<string> names, IsEdgeOnFaceGroupBoundary isEdgeOnFaceGroupBoundary, bool checkAllInsideLimits = false, BoundingBox oldPlateBB = null)
        {
            /*
             * This method fetches faces through RefEdges, which might not directly link faces together when having a corner.            
             */
            int index = 0;
            List<RefFace> returnFaceGroup = new();
            Dictionary<int, List<RefFace>> faceGroups = new();

            HashSet<RefFace> checkedFaces = new();

            foreach (RefFace currentFace in faces)
            {
                if (!alreadyAttachedFaces.Contains(currentFace) && !checkedFaces.Contains(currentFace))
                {
                    HashSet<string> limitsFound = new();
                    List<RefFace> tmpFaceGroup = currentFace.GetGroupedFaces(alreadyAttachedFaces, checkedFaces, limitsFound, names, isEdgeOnFaceGroupBoundary);

                    // A group counts only when it is closed and touched every requested name; with
                    // two names, a region bounded by just one is dropped.
                    if (tmpFaceGroup.Count != 0 && limitsFound.Count == names.Count)
                    {
                        faceGroups.Add(index, new List<RefFace>());
                        faceGroups[index].AddRange(tmpFaceGroup);
                        index++;
                    }
                }
            }

            if (faceGroups.Count > 0)
            {
                // With one qualifying group it is returned directly and no priority rules run.
                List<RefFace> tmpFaceGroup = faceGroups[0];
                if (faceGroups.Count > 1)
                {
                    Dictionary<int, List<RefFace>> prioritisedFaceGroups = new();
                    if (oldPlateBB != null)
                    {
                        List<Tuple<int, double>> sortList = new();

                        foreach (KeyValuePair<int, List<RefFace>> faceGroup in faceGroups)
                        {
                            double overlappingValue = faceGroup.Value.GetBoundingBox().CalcOverlappingValue(oldPlateBB);
                            sortList.Add(new Tuple<int, double>(faceGroup.Key, overlappingValue));
                        }

                        // Descending overlap, so the group overlapping the old plate most comes
                        // first; the dictionary is refilled in this order for the later
                        // FirstOrDefault.
                        sortList.Sort(delegate(Tuple<int, double> a, Tuple<int, double> b)
                        {
                            return b.Item2.CompareTo(a.Item2);
                        });
                        foreach (Tuple<int, double> sortItem in sortList)
                        {
                            prioritisedFaceGroups.Add(sortItem.Item1, faceGroups[sortItem.Item1]);
                        }
                    }

                    // Without oldPlateBB, the groups keep their discovery order.
                    if (prioritisedFaceGroups.Count == 0)
                    {
                        prioritisedFaceGroups = faceGroups;
                    }

                    Dictionary<int, List<RefFace>> turn2FaceGroups = new();

                    if (prioritisedFaceGroups.Count >1 & checkAllInsideLimits)
                    {
                        foreach (KeyValuePair<int, List<RefFace>> faceGroup in prioritisedFaceGroups)
                        {
                            // A group that reached only faces from the input is preferred over
                            // overlap ranking, but the kept groups stay in overlap order.
                            if (faceGroup.Value.All(f => faces.Contains(f)))
                            {
                                // This faceGroup is to be trusted over any bounding box comparisons
                                turn2FaceGroups.Add(faceGroup.Key, faceGroup.Value);
                            }
                        }
                    }

                    // If no group lies wholly inside, the filter is ignored instead of leaving
                    // nothing to choose.
                    if (turn2FaceGroups.Count == 0)
                    {
                        turn2FaceGroups = prioritisedFaceGroups;
                    }

                    // This is to be used as a last basic choice in cases with no BB input information and multiple face areas enclosed by seams.
                    if (oldPlateBB == null && turn2FaceGroups.Count > 1)
                    {
                        int kindaTheSmallestKey = 0;
                        int kindaTheSmallestCount = int.MaxValue;
                        foreach (KeyValuePair<int, List<RefFace>> faceGroup in turn2FaceGroups)
                        {
                            // Strict less-than keeps the earliest group on ties in face count.
                            if (faceGroup.Value.Count < kindaTheSmallestCount)
                            {
                                kindaTheSmallestKey = faceGroup.Key;
                                kindaTheSmallestCount = faceGroup.Value.Count;
                            }
                        }
                        tmpFaceGroup = turn2FaceGroups[kindaTheSmallestKey];
                    }
                    else
                    {
                        // With oldPlateBB set this is the highest overlap among the remaining
                        // groups.
                        tmpFaceGroup = turn2FaceGroups.FirstOrDefault().Value;
                    }
                }
                returnFaceGroup.AddRange(tmpFaceGroup);
            }
            return returnFaceGroup;
        }

        /// <summary>
        /// Finds connected faces without crossing seams, as defined as Seams by nameing or where refEdge and refFace does not form a two sided connection i.e. RefEdge.Faces = 1.
        /// </summary>
        private static IEnumerable<RefFace> GetGroupedFaces(this RefFace initialFace, HashSet<RefFace> attachedFaces, HashSet<string> applicableSeamBoundaries = null)
        {
            List<RefFace> faceGroup = new();
            foreach ((RefEdge refEdge, RefFace neighborFace) in initialFace.FindNeighbourFacesByEdge())
            {
                // Seam edges stop the walk; an edge with no neighbour face is skipped since
                // neighborFace is null.
                if (!IsEdgeOnSeamOrLimit(refEdge, applicableSeamBoundaries, out string _) && neighborFace != null && !attachedFaces.Contains(neighborFace))
                {
                    faceGroup.Add(neighborFace);
                    attachedFaces.Add(neighborFace);
                    IEnumerable<RefFace> connectedFaces = neighborFace.GetGroupedFaces(attachedFaces, applicableSeamBoundaries);
                    faceGroup.AddRange(connectedFaces);
                }
            }
            return faceGroup;
        }

        private static IEnumerable<RefFace> GetGroupedFaces(this RefFace initialFace, HashSet<RefFace> attachedFaces, HashSet<RefFace> applicableFaces)
        {
            List<RefFace> faceGroup = new();
            foreach (var edgeFacetuple in initialFace.FindNeighbourFacesByEdge())
            {
                (_, RefFace neighborFace) = edgeFacetuple;
                // Edges are ignored here; only membership in applicableFaces bounds the group.
                if (neighborFace != null && !attachedFaces.Contains(neighborFace) && applicableFaces.Contains(neighborFace))
                {
                    faceGroup.Add(neighborFace);
                    attachedFaces.Add(neighborFace);
                    IEnumerable<RefFace> connectedFaces = neighborFace.GetGroupedFaces(attachedFaces, applicableFaces);
                    faceGroup.AddRange(connectedFaces);
                }
            }
            return faceGroup;
        }

        delegate bool IsEdgeOnFaceGroupBoundary(RefEdge refEdge, HashSet<string> applicableNames, out string foundName);

        /// <summary>
        /// Finds connected faces without crossing the boundaries given by the names, as decided by isEdgeOnFaceGroupBoundary.
        /// Returns an empty list if the group is open where no boundary is found.
        /// </summary>
        private static List<RefFace> GetGroupedFaces(this RefFace initialFace, HashSet<RefFace> attachedFaces, HashSet<RefFace> checkedFaces, HashSet<string> limitsFound, HashSet<string> curveNames, IsEdgeOnFaceGroupBoundary isEdgeOnFaceGroupBoundary)
        {
            // checkedFaces is filled even when the group is later discarded, so faces of an open
            // region are not retried from another seed.
            List<RefFace> faceGroup = new List<RefFace> { initialFace };
            checkedFaces.Add(initialFace);

            foreach ((RefEdge refEdge, RefFace neighborFace) in initialFace.FindNeighbourFacesByEdge())
            {
                // Is this edge on the curve that we are looking for?
                bool isOnTheRightCurve = isEdgeOnFaceGroupBoundary(refEdge, curveNames, out string limitFound);

                if (neighborFace != null && !checkedFaces.Contains(neighborFace) && !attachedFaces.Contains(neighborFace) && isOnTheRightCurve == false)
                {
                    // Check the neighbor
                    List<RefFace> connectedFaceGroup = neighborFace.GetGroupedFaces(attachedFaces, checkedFaces, limitsFound, curveNames, isEdgeOnFaceGroupBoundary);
                    // One open branch makes the whole group open, so the empty result travels up
                    // to the seed.
                    if(connectedFaceGroup.Count==0)
                    {
                        return new List<RefFace>();
                    }
                    faceGroup.AddRange(connectedFaceGroup);
                }
                else if (neighborFace == null && isOnTheRightCurve == false)
                {
                    // Not on the correct curve but no neighbor found, this group
                    //must be 'dangling' from a surface with a boundary on curveName
                    return new List<RefFace>();
                }
                else if (isOnTheRightCurve == true && limitFound != null)
                {
                    // Found a border where we are hulnting for it.
                    limitsFound.Add(limitFound);
                }
            }

            return faceGroup;
        }

        private static bool IsEdgeOnCurve(RefEdge refEdge, ICollection<string> applicableCurveNames, out string foundCurveName)
        {
            foreach (Edge edge in refEdge.Edges)
            {
                if (edge?.Curve != null)
                {
                    if (applicableCurveNames.Contains(edge.Curve.Name))
                    {
                        foundCurveName = edge.Curve.Name;
                        return true;
                    }
                    else if (edge?.Curve?.GetUnsplitOriginal()?.Curve != null && applicableCurveNames.Contains(edge.Curve.GetUnsplitOriginal().Curve.Name))
                    {
                        foundCurveName = edge.Curve.GetUnsplitOriginal().Curve.Name;
                        return true;
                    }
                }
            }
            foundCurveName = null;
            return false;
        }

        private static bool IsEdgeOnSeamOrLimit(RefEdge refEdge, HashSet<string> applicableSeamOrLimitNames, out string foundSeamOrLimitName)
        {
            foundSeamOrLimitName = null;

            if (applicableSeamOrLimitNames == null)
            {
                // With no names, any free edge or any named seam or limit is a border.
                return refEdge.Faces.Count == 1 || refEdge.Edges.Any(HasSeamOrLimitName);
            }

            foreach (Edge edge in refEdge.Edges)
            {
                if (edge?.Curve != null)
                {
                    // Seam names are checked before limit names, so the seam name is reported when
                    // both match.
                    foundSeamOrLimitName = edge.Curve.SeamNames?.FirstOrDefault(applicableSeamOrLimitNames.Contains)
                         ?? edge.Curve.LimitNames?.FirstOrDefault(applicableSeamOrLimitNames.Contains);
                    if (foundSeamOrLimitName != null) return true;
                }
            }
            // A free edge stays a border even when it carries no requested name, but
            // foundSeamOrLimitName is then null.
            return refEdge.Faces.Count == 1;
        }

        private static bool HasSeamOrLimitName(Edge edge)
        {
            if(edge?.Curve == null) return false;
            return edge.Curve.HasSeamName() || edge.Curve.HasLimitName();
        }
    }
}
