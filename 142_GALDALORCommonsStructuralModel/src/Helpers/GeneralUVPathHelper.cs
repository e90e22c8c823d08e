/*
 * Trims scantlings objects that have UV paths so their paths end on the panel boundary, and
 * converts curve paths into UV paths with snapped nodes. The trimming method marks each UV node as
 * outside, inside or on the boundary with IsNodeOnPanel, and collects the points where the path
 * crosses the boundary with GetIntersectionPointsWithPanelBoundary. It then picks a case from
 * those counts, deletes the outside nodes and moves the end nodes onto the crossings through
 * TrySetSnapObject. The conversion method first converts each path, then searches snap targets for
 * every node that is not yet snapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class GeneralUVPathHelper
    {
        /// <summary>
        /// Both outputs are assigned before any early return, so null or empty input yields two
        /// empty lists. An object ends up in neither list when it is neither a cutout nor UV-path
        /// based, when it has no Panel ancestor, or when its node and crossing counts match no case
        /// below. One example is all nodes outside with exactly one crossing.
        /// </summary>
        public static void TrimScantlingsObjectsOnPanelBoundary(IReadOnlyList<IScantlingsObjectWithPathDefinition> newObjects, IObjectSnappingContext snappingContext, out ICollection<IScantlingsObjectWithPathDefinition> objectsOutsidePanel, out ICollection<GeneralUVPath> uvPaths, bool checkIfOutsidePanel = true)
        {
            objectsOutsidePanel = new List<IScantlingsObjectWithPathDefinition>();
            uvPaths = new List<GeneralUVPath>();
            if (newObjects == null || newObjects.Count <= 0)
            {
                return;
            }

            foreach (IScantlingsObjectWithPathDefinition newObject in newObjects)
            {
                // Cutouts are only classified, never trimmed, and when checkIfOutsidePanel is
                // false they are added to neither output.
                if (newObject is GeneralCutOut cutOut)
                {
                    if (checkIfOutsidePanel && Utilities.IsCutoutOutsidePanel(cutOut))
                    {
                        objectsOutsidePanel.Add(cutOut);
                    }
                }
                else if (newObject.Path is GeneralUVPath uvPath)
                {
                    Panel panel = newObject.GetAncestor<Panel>();
                    if (panel == null)
                    {
                        continue;
                    }

                    // The IsInsidePanel setter stores state 2 for a node found on the panel and
                    // state 0 for one outside, so no node starts in the boundary state.
                    UVNodeOnOrOffPanel[] nodes = uvPath.GeneralPanel.UVNodes.Select(n => new UVNodeOnOrOffPanel
                    {
                        Node              = n,
                        IsInsidePanel = IsNodeOnPanel(n, panel)
                    }).ToArray();

                    List<Tuple<Point3D, SurfaceConceptBase, Vector3D>> intersections = GetIntersectionPointsWithPanelBoundary(newObject);

                    // The loop runs over a copy because matched crossings are removed from
                    // intersections inside it. A crossing within snap tolerance of an on-panel
                    // node marks that node as on the boundary, so only crossings where no node
                    // already sits remain.
                    foreach (Tuple<Point3D, SurfaceConceptBase, Vector3D> intersectionPointAndSurface in intersections.ToList())
                    {
                        UVNodeOnOrOffPanel node = nodes.FirstOrDefault(
                            n => n.IsOnPanel && ((PointObject) n.Node.CurvePoint).DistanceToSquared(intersectionPointAndSurface.Item1) < Tolerance.SnapSquared);
                        if (node != null)
                        {
                            node.IsOnBoundary = true;
                            intersections.Remove(intersectionPointAndSurface);
                        }
                    }

                    // Despite its name, intersectionCount holds the number of nodes.
                    var intersectionCount = nodes.Length;
                    // If all UV nodes are outside then skip this
                    if (nodes.All(n => n.IsOutsidePanel)
                        && intersections.Count <= 0)
                    {
                        objectsOutsidePanel.Add(newObject);
                        continue;
                    }

                    // This handles a path that only touches the panel at one node. Example: three
                    // nodes, one on the boundary, two outside and no remaining crossing gives 1 ==
                    // 1 and 2 == 3 - 1, so the object counts as outside.
                    if (nodes.Count(n => n.IsOnBoundary) == 1
                        && nodes.Count(n => n.IsOutsidePanel) == intersectionCount-1
                        && intersections.Count <= 0)
                    {
                        objectsOutsidePanel.Add(newObject);
                        continue;
                    }
                    
                    // One remaining crossing with the first node on the panel means the path runs
                    // from inside outward. Every outside node except the last is deleted, and the
                    // kept last node is moved onto the crossing. Equals here is the reference
                    // comparison of UVNodeOnOrOffPanel.
                    if (intersections.Count == 1
                        && nodes[0].IsOnPanel)
                    {
                        Tuple<Point3D, SurfaceConceptBase, Vector3D> pointOnBoundary = intersections[0];
                        UVNode lastNodeOnPath = uvPath.GeneralPanel.UVNodes.Last();
                        uvPath.GeneralPanel.DeleteUVNodes(nodes.Where(
                                       n => n.IsOutsidePanel && !n.Equals(lastNodeOnPath))
                        .Select(n => n.Node)
                        .ToList(), false);

                        TrySetSnapObject(pointOnBoundary, lastNodeOnPath, snappingContext);
                        // Moving the end node can collapse the path onto its start, so the result
                        // is rechecked before it counts as trimmed.
                        if (IsPathShortOrInvalid(uvPath))
                        {
                            objectsOutsidePanel.Add(newObject);
                        }
                        else
                        {
                            uvPaths.Add(uvPath);
                        }
                    }
                    else if (
                          intersections.Count == 1
                           && nodes[nodes.Length - 1].IsOnPanel)
                    {
                        Tuple<Point3D, SurfaceConceptBase, Vector3D> pointOnBoundary = intersections[0];
                        UVNode firstNodeOnPath = uvPath.GeneralPanel.UVNodes.First();
                        uvPath.GeneralPanel.DeleteUVNodes(nodes.Where(
                                       n => n.IsOutsidePanel && !n.Equals(firstNodeOnPath))
                                                              .Select(n => n.Node)
                                                              .ToList(), false);

                        TrySetSnapObject(pointOnBoundary, firstNodeOnPath, snappingContext);
                        if (IsPathShortOrInvalid(uvPath))
                        {
                            objectsOutsidePanel.Add(newObject);
                        }
                        else
                        {
                            uvPaths.Add(uvPath);
                        }
                    }
                    else if (nodes.All(n => n.IsOutsidePanel)
                         && intersections.Count == 2)
                    {
                        UVNode firstNodeOnPath = uvPath.GeneralPanel.UVNodes.First();
                        UVNode lastNodeOnPath = uvPath.GeneralPanel.UVNodes.Last();
                        Tuple<Point3D, SurfaceConceptBase, Vector3D> firstPointOnBoundary = intersections.GetObjectWithMinValue(
                            bi => bi.Item1.DistanceToSquared(firstNodeOnPath.CurvePoint.Point3D));
                        Tuple<Point3D, SurfaceConceptBase, Vector3D> secondPointOnBoundary = intersections.FirstOrDefault(bi => !ReferenceEquals(bi, firstPointOnBoundary));
                        if (secondPointOnBoundary != null)
                        {
                            uvPath.GeneralPanel.DeleteUVNodes(nodes
                                .Where(n => n.IsOutsidePanel && !n.Equals(firstNodeOnPath)
                                                             && !n.Equals(lastNodeOnPath))
                                .Select(n => n.Node)
                                .ToList(), false);
                            TrySetSnapObject(firstPointOnBoundary, firstNodeOnPath, snappingContext);
                            TrySetSnapObject(secondPointOnBoundary, lastNodeOnPath, snappingContext);
                            uvPaths.Add(uvPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The check treats fewer than two nodes, or end points closer than 0.001 (squared distance
        /// under 1e-6), as too short to keep.
        /// </summary>
        private static bool IsPathShortOrInvalid(GeneralUVPath uvPath)
        {
            return uvPath.GeneralPanel.UVNodes.Count < 2 ||
                 ((PointObject) uvPath.GeneralPanel.UVNodes[0].CurvePoint).DistanceToSquared(uvPath.GeneralPanel.UVNodes.Last().CurvePoint) < 1e-6;
        }

        /// <summary>
        /// The crossing is turned into the node's UV coordinates. When the crossing came from a
        /// limit surface (Item2 set) and snap targets are found for that surface and the boundary
        /// direction, the node gets those coordinates with the snap line and point. For a node
        /// under a Stiffener, an extra snap onto that surface panel's stiffeners is tried. A
        /// crossing without a surface only gets plain coordinates.
        /// </summary>
        private static void TrySetSnapObject(Tuple<Point3D, SurfaceConceptBase, Vector3D> pointOnBoundary, UVNode node,
            IObjectSnappingContext snappingContext)
        {
            Point2D boundaryPointUVCoordinates = node.GetUVFromXYZ(pointOnBoundary.Item1);
            if (pointOnBoundary.Item2 != null
                && GeneralUVPathNodeSnapObjectFinder.GetCorrectSnapCoordinates(node, pointOnBoundary.Item3, pointOnBoundary.Item2, out IObjectSnappableTo snapLineTo, out IObjectSnappableTo snapPointTo))
            {
                var nodeInput = new UVNodeSnapData(boundaryPointUVCoordinates.X, boundaryPointUVCoordinates.Y, snapLineTo, snapPointTo);
                nodeInput.ApplyToNode(node);
                node.SetProperties(null, snappingContext);
                if (node.GetAncestor<Stiffener>() != null && snappingContext != null)
                {
                    List<IObjectSnappableTo> stiffenersToFind = GetStiffeners(pointOnBoundary.Item2);
                    if (stiffenersToFind?.Count > 0)
                    {
                        var finder = new GeneralUVPathNodeSnapObjectFinder(node.ParentPanel, snappingContext);
                        var nodesToSnap = new List<UVNode> { node };
                        if (!finder.TryFindAndSetSnapObjects(nodesToSnap, snapLineTo != null, snapPointTo != null, stiffenersToFind))
                        {
                            // When the stiffener search reports failure, the boundary snap data is
                            // applied to the node again.
                            nodeInput.ApplyToNode(node);
                        }
                    }
                }
            }
            else
            {
                var nodeInput = new UVNodeCoordinateInputData(boundaryPointUVCoordinates.X, boundaryPointUVCoordinates.Y);
                nodeInput.ApplyToNode(node);
            }
        }

        /// <summary>
        /// The method returns null when the surface's ScantlingsPanel is not a Panel, and the
        /// caller's null-conditional count check then skips the stiffener search.
        /// </summary>
        private static List<IObjectSnappableTo> GetStiffeners(SurfaceConceptBase surface)
        {
            if (!(surface.ScantlingsPanel is Panel panel))
            {
                return null;
            }
            return panel.GetAllValidStiffeners().OfType<IObjectSnappableTo>().ToList();
        }

        /// <summary>
        /// Crossings are gathered in three passes. The first covers named panel limits, then
        /// unnamed boundary curves of the first reference surface, then that surface's unnamed
        /// edges. A point within snap tolerance of one already found is skipped, so limit
        /// crossings, which carry their surface, win over unnamed ones, which carry null. Each
        /// entry also stores the boundary curve's direction at the point.
        /// </summary>
        private static List<Tuple<Point3D, SurfaceConceptBase, Vector3D>> GetIntersectionPointsWithPanelBoundary(IScantlingsObjectWithPathDefinition scantlingsObject)
        {
            Panel panel = scantlingsObject.GetAncestor<Panel>();
            if (panel == null)
            {
                return new List<Tuple<Point3D, SurfaceConceptBase, Vector3D>>();
            }
            List<SurfaceLimitConcept> limits = Utilities.GetPanelLimits(panel);

            Curve      curve           = scantlingsObject.Path.GetCurve();
            var        result = new List<Tuple<Point3D, SurfaceConceptBase, Vector3D>>();

            foreach (SurfaceLimitConcept limit in limits)
            {
                // Only the first curve reference whose curve lists this limit's name is used for
                // the limit.
                CurveReference curveRef = panel.PlateTopology.CurveReferences.FirstOrDefault(cRef => cRef.Curve.LimitNames.Contains(limit.GetLimitName()));
                if (curveRef != null)
                {
                    // A limit counts only when its curve reference has edges and none of them is
                    // shared by two faces. This restricts it to limits lying on this panel's own
                    // boundary.
                    if (curveRef.Edges.Count > 0 &&
                        !curveRef.Edges.Any(e => e.NumberOfFaces == 2))
                    {
                        // This means the curve reference is part of the panel
                        // Intersect only with this
                        foreach (Curve intersectionCurve in limit.SurfaceLimit.IntersectionCurves)
                        {
                            foreach (CurvePoint ip in intersectionCurve.IntersectCurveCurve(curve, 20))
                            {
                                if (!result.Any(i => ip.DistanceToSquared(i.Item1) < Tolerance.SnapSquared))
                                {
                                    Vector3DS vector3D = intersectionCurve.GetDirectionVector(ip.Point3D);
                                    result.Add(new Tuple<Point3D, SurfaceConceptBase, Vector3D>(ip.Point3D, limit.Surface.Value, vector3D));
                                }
                            }
                        }
                    }
                }
            }

            // Only the first reference surface is examined, and without one the result holds limit
            // crossings only.
            Surface ? surface = panel.RefSurfaces.FirstOrDefault()?.Surface;
            if (surface != null)
            {
                surface.GetBoundary(out List<Curve> boundaryCurves, out List<Edge> edges);

                foreach (Curve boundaryCurve in boundaryCurves)
                {
                    if (!boundaryCurve.HasLimitName())
                    {
                        foreach (CurvePoint ip in boundaryCurve.IntersectCurveCurve(curve, 20))
                        {
                            if (!result.Any(i => ip.DistanceToSquared(i.Item1) < Tolerance.SnapSquared))
                            {
                                Vector3DS vector3D = boundaryCurve.GetDirectionVector(ip.Point3D);
                                result.Add(new Tuple<Point3D, SurfaceConceptBase, Vector3D>(ip.Point3D, null, vector3D));
                            }
                        }
                    }
                }

                foreach (Edge edge in edges)
                {
                    if (!edge.Curve.HasLimitName())
                    {
                        foreach (Point3D ip in edge.Intersect(curve, false))
                        {
                            if (!result.Any(i => ip.DistanceToSquared(i.Item1) < Tolerance.SnapSquared))
                            {
                                Vector3DS vector3D  = edge.Curve.GetDirectionVector(ip);
                                result.Add(new Tuple<Point3D, SurfaceConceptBase, Vector3D>(ip, null, vector3D));
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// _onPanel encodes the node state as 0 outside, 1 on the boundary and 2 inside, so
        /// IsOnPanel is true for both 1 and 2.
        /// </summary>
        private class UVNodeOnOrOffPanel
        {
            public UVNode Node { get; set; }

            private int _onPanel;

            public bool   IsOutsidePanel => _onPanel == 0;

            public bool   IsOnBoundary { get => _onPanel == 1;
                // Setting IsOnBoundary to false leaves the state unchanged, and setting it to true
                // overwrites any state with 1. The caller only sets it on nodes already on the
                // panel.
                set => _onPanel = value ? 1 : _onPanel;
            }

            public bool IsOnPanel => _onPanel > 0;

            public bool IsInsidePanel
            {
                set => _onPanel = value ? 2 : 0;
            }
            
            /// <summary>
            /// This overload compares against a UVNode by reference. It lets the LINQ filters keep
            /// the chosen end nodes out of the deletion lists.
            /// </summary>
            public bool Equals(UVNode node)
            {
                return ReferenceEquals(node, Node);
            }

            public override string ToString()
            {
                return Node?.ToString() + " - _onPanel = " + _onPanel;
            }
        }

        /// <summary>
        /// The method returns false for a null panel or node, or for a point outside the panel's
        /// bounding box widened by the snap tolerance. Inside the box, snap relations are checked
        /// before the geometric point-on-panel test.
        /// </summary>
        private static bool IsNodeOnPanel(UVNode node, Panel panel)
        {
            if (panel == null
                || node == null
                || !panel.BoundingBox.Includes(node.CurvePoint.Point3D, Tolerance.Snap))
            {
                return false;
            }

            // Case 1) UV node is snapped to something outside of the panel but which is attached to the panel
            IRelationalObject snapUVObject = (IRelationalObject)node.MasterNode.Value ?? node.GetSnapUVObject() as IRelationalObject;
            Panel panelAncestor = snapUVObject?.GetAncestor<Panel>();
            if (ReferenceEquals(panelAncestor, panel))
            {
                return true;
            }

            List<SurfaceLimitConcept> limits = Utilities.GetPanelLimits(panel);
            // A node snapped to an object whose panel is one of this panel's limit surfaces also
            // counts as on the panel.
            if (panelAncestor != null
                && limits.Any(l => ReferenceEquals(l.Surface.Value?.ScantlingsPanel, panelAncestor)))
            {
                return true;
            }

            SurfaceConceptBase surfaceAncestor = snapUVObject?.GetAncestor<SurfaceConceptBase>();
            if (surfaceAncestor != null
                && limits.Any(l => ReferenceEquals(l.Surface.Value, surfaceAncestor)))
            {
                return true;
            }

            // Case 2) UV node is not snapped and we need to check with high tolerance if it is on the panel
            return panel.IsPointOnPanel(node.CurvePoint.Point3D);
        }

        /// <summary>
        /// Each object is converted with snap objects from the optional cache. When none converts,
        /// nothing else happens. Otherwise every object that now has a UV path, including one that
        /// was already UV, has its nodes searched for snap targets. Nodes that have slaves or an
        /// already defined snap panel are excluded from that search.
        /// </summary>
        public static void ConvertCurvePathsToUVPath(ICollection<IScantlingsObjectWithPathDefinition> scantlingsObjects, bool requireStraightCurve = false, ConvertScantlingsSnapObjectCache snapObjectCache = null)
        {
            if (scantlingsObjects == null || !scantlingsObjects.Any())
            {
                return;
            }

            bool convertedToUV = false;
            foreach (IScantlingsObjectWithPathDefinition scantlingsObject in scantlingsObjects)
            {
                IObjectSnappableTo snapLineTo = null;
                IObjectSnappableTo snapPointTo = null;
                snapObjectCache?.TryGetSnapObjects(scantlingsObject, out snapLineTo, out snapPointTo);
                if (scantlingsObject.TryConvertToUVPath( true, false, requireStraightCurve, snapLineTo, snapPointTo))
                {
                    convertedToUV = true;
                }
            }

            if (!convertedToUV)
            {
                return;
            }

            // The snapping context is built from the first object's panel for the whole
            // collection. It is null when that object has no panel or structural part, and it is
            // passed on to the finders as is.
            IObjectSnappingContext snappingContext = scantlingsObjects.First().Panel?.StructuralPart?.GetSnapContext(scantlingsObjects);
            using (new InitializationScope(false, false))
            {
                //Try to find snap objects
                foreach (IScantlingsObjectWithPathDefinition scantlingsObject in scantlingsObjects)
                {
                    if (scantlingsObject.Path is GeneralUVPath uvPath)
                    {
                        GeneralUVPathNodeSnapObjectFinder finder = new GeneralUVPathNodeSnapObjectFinder(uvPath.GeneralPanel, snappingContext);
                        UVNode[] nodesNotAlreadySnapped = uvPath.GeneralPanel.UVNodes.Where(
                                                                     n => n.GetSlaves().Count <= 0 &&
                                                                          !n.SnapPanelDefined())
                                                                .ToArray();
                        finder.TryFindAndSetSnapObjects(nodesNotAlreadySnapped, false);
                    }
                }
            }
        }

        /// <summary>
        /// The panel overload converts all valid path-defined scantlings objects of the panel with
        /// default settings, with no straight-curve requirement and no snap cache, and does nothing
        /// for a null panel.
        /// </summary>
        public static void ConvertCurvePathsToUVPath(Panel panel)
        {
            if (panel == null)
            {
                return;
            }
            ConvertCurvePathsToUVPath(panel.GetAllValidScantlingsObjectsWithPath());
        }
    }
}
