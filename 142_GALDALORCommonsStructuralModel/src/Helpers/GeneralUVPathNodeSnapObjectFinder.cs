/*
 * Snaps the UV nodes of a general panel to nearby structural objects: master nodes of other paths
 * on the same panel, intersecting stiffeners, surfaces, or paths that lie in the same location.
 * TryFindAndSetSnapObjects visits the nodes with the two end nodes first and runs
 * TryFindSnapObject on each. That method first looks for a master node; failing that, it builds
 * ClosestObject candidates from stiffeners, surfaces and paths and measures their distance. The
 * nearest usable candidate then goes through ChooseSnapUorV, which compares the candidate's
 * direction with the panel's own direction to decide whether it binds the node's U or its V
 * coordinate. After the data is applied, the panel geometry is rebuilt, and any node whose snap
 * did not succeed falls back to plain coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class GeneralUVPathNodeSnapObjectFinder
    {
        /// <summary>
        /// The general panel whose nodes are snapped; its ParentPart, SnappableAncestor, UVNodes,
        /// Curve and LocationPlane drive every search below.
        /// </summary>
        private readonly GeneralPanel _generalPanel;
        /// <summary>
        /// Nearest Panel ancestor of the general panel, resolved once in the constructor; it limits
        /// master-node candidates to the same panel and is passed to every intersection and curve
        /// query on the snapping context.
        /// </summary>
        private readonly Panel _currentPanel;
        private readonly IObjectSnappingContext _snappingContext;

        public GeneralUVPathNodeSnapObjectFinder(GeneralPanel generalPanel, IObjectSnappingContext snappingContext)
        {
            _generalPanel = generalPanel;
            // GetAncestor is resolved here once, so moving the general panel to another Panel
            // later needs a new finder.
            _currentPanel = _generalPanel.GetAncestor<Panel>();
            _snappingContext = snappingContext;
        }

        /// <summary>
        /// Finds one snap target for a node. It returns true either with masterNode set, or with
        /// exactly one of the U and V outputs set by ChooseSnapUorV. It returns false without a
        /// parent part, without a snappable ancestor, or when the node has no curve point.
        /// </summary>
        private bool TryFindSnapObject(UVNode node, IObjectSnappingContext snappingContext,
            IEnumerable<IObjectSnappableTo> feasibleSnapObjectsOverride, out IObjectSnappableTo objectSnappableToU,
            out IObjectSnappableTo objectSnappableToV, out UVNode masterNode)
        {
            objectSnappableToU = null;
            objectSnappableToV = null;
            masterNode = null;

            if (_generalPanel.ParentPart == null)
                return false;
            var snappableAncestor = _generalPanel.SnappableAncestor;
            if (snappableAncestor == null)
                return false;

            if (node.IsCurvePointDefined() == false)
                return false;

            var pointToSnap = node.CurvePoint.Point3D;

            // When the caller gives an override collection, it replaces the ancestor's allowed
            // snap objects entirely; an empty override leaves no candidates.
            var feasibleSnapObjects = feasibleSnapObjectsOverride?.ToArray() ??
                                      snappableAncestor.GetAllowedSnapObjects(snappingContext).ToArray();

            // --- Find master node snap object ---
            var masterNodes = feasibleSnapObjects.OfType<IScantlingsObjectWithPathDefinition>()
                .Where(o => o.GetAncestor<Panel>() == _currentPanel)
                .Select(o => o.Path)
                .OfType<GeneralUVPath>()
                .SelectMany(n => n.GeneralPanel.UVNodes)
                .ToArray();

            // The test uses squared distance against Tolerance.SnapSquared, so no square root is
            // taken, and the first qualifying node in enumeration order is chosen even if a later
            // one is closer.
            masterNode = masterNodes.FirstOrDefault(n =>
                n.CurvePoint.DistanceToSquared(pointToSnap) < Tolerance.SnapSquared
                && _generalPanel.CanSetMasterNode(n));

            if (masterNode != null)
                return true;

            var newClosestObjects = new List<ClosestObject>();

            // --- Find intersecting stiffeners ---
            foreach (var snapObject in feasibleSnapObjects)
            {
                if (IsSnapObjectIntersectingStiffener(snapObject, out var stiffener) &&
                    CanCreateClosestObjectFromIntersectingStiffener(stiffener, pointToSnap, out var closest))
                {
                    newClosestObjects.Add(closest);
                }
            }

            // --- Find closest object for each snap object using CanCreateClosestObjectFromSurface ---
            foreach (var snapObject in feasibleSnapObjects)
            {
                if (TryGetClosestObjectFromSnapObject(snapObject, pointToSnap, out var closestObject))
                {
                    newClosestObjects.Add(closestObject);
                }
            }

            // The default candidate has Distance set to double.MaxValue and is not near enough, so
            // the first candidate with a finite distance replaces it.
            var currentClosestObject = ClosestObject.CreateDefault();

            foreach (var obj in newClosestObjects)
            {
                obj.Calculate();
                // A candidate inside Tolerance.Snap that the ancestor may reference is taken
                // immediately. If ChooseSnapUorV rejects it, for example because it runs parallel
                // to the panel, the loop goes on with the rest.
                if (obj.IsNearest() && CanReference(snappableAncestor, obj))
                {
                    if (ChooseSnapUorV(obj, out objectSnappableToU, out objectSnappableToV))
                        return true;
                }
                else if (obj.IsNearEnough() == false || CanReference(snappableAncestor, obj))
                {
                    if (obj.IsNearer(currentClosestObject, _snappingContext, _currentPanel))
                        currentClosestObject = obj;
                }
            }

            // The best ranked candidate must pass both the near-enough distance and the reference
            // check before it is used.
            if (currentClosestObject != null && currentClosestObject.IsNearEnough() &&
                CanReference(snappableAncestor, currentClosestObject))
                return ChooseSnapUorV(currentClosestObject, out objectSnappableToU, out objectSnappableToV);

            return false;
        }

        /// <summary>
        /// Delegates to ISnappable.CanSnapTo on the candidate's snap object.
        /// </summary>
        private static bool CanReference(ISnappable currentObject, ClosestObject wantedSource)
        {
            return currentObject.CanSnapTo(wantedSource.SnapObject);
        }

        /// <summary>
        /// Matches only Stiffener instances, and only those the snapping context reports as
        /// intersecting the current Panel; the stiffener is still returned through the out value
        /// when the intersection test fails.
        /// </summary>
        private bool IsSnapObjectIntersectingStiffener(IObjectSnappableTo snapObject, out Stiffener stiffener)
        {
            stiffener = null;
            if (snapObject is not Stiffener st)
                return false;

            stiffener = st;
            return _snappingContext.IsSnapObjectIntersecting(stiffener, _currentPanel);
        }

        /// <summary>
        /// Tries a surface-based candidate first. Otherwise it uses a path object whose path lies
        /// in the same location as this general panel, taking the path's single curve and the
        /// unprojected point.
        /// </summary>
        private bool TryGetClosestObjectFromSnapObject(
            IObjectSnappableTo snapObject,
            Point3D pointToSnap,
            out ClosestObject closestObject)
        {
            if (CanCreateClosestObjectFromSurface(snapObject, pointToSnap, out closestObject))
                return true;

            if (snapObject is IScantlingsObjectWithPathDefinition pathObject &&
                snapObject is not null &&
                GeneralPanelLocationChecks.LocationEquals(_generalPanel, pathObject.Path))
            {
                var curves = new List<Curve> {pathObject.Path.GetCurve()};
                closestObject =
                    ClosestObject.Create(snapObject, curves, pointToSnap);
                return true;
            }

            closestObject = null;
            return false;
        }

        /// <summary>
        /// Public entry point. It snaps the given nodes, or all of the panel's UV nodes when nodes
        /// is null, then rebuilds the geometry once. The result is true only when the last visited
        /// node got a snap and none of the visited nodes failed the rebuild check. The keep flags
        /// keep an existing U or V snap on nodes where no new object is found.
        /// </summary>
        public bool TryFindAndSetSnapObjects(IReadOnlyList<UVNode> nodes = null, bool keepOldSnapUIfNoNewFound = false,
            bool keepOldSnapVIfNoNewFound = false,
            ICollection<IObjectSnappableTo> feasibleSnapObjects = null)
        {
            // Holds the last master node or snap object that was applied, so that a following node
            // that resolves to that same object is not given new data.
            object masterSnapObject = null;

            // Ensure first the nodes are snapping to an end point
            var nodeList = GetNodeListWithEndPointsSortedFirst(nodes ?? _generalPanel.UVNodes.ToList());
            var anyNewSnapObject = false;

            foreach (var node in nodeList)
            {
                if (TryFindSnapObject(node, _snappingContext, feasibleSnapObjects, out var snapU, out var snapV,
                    out var masterNode))
                {
                    // A new master node different from the previous one is applied as master-node
                    // data. An object matching the previous one on either U or V skips the apply
                    // in the next branch.
                    if (masterNode is not null && masterNode != masterSnapObject)
                    {
                        var data = new UVNodeMasterNodeData(masterNode);
                        data.ApplyToNode(node);
                        masterSnapObject = masterNode;
                    }
                    else if ((masterSnapObject is null || (!ReferenceEquals(snapU, masterSnapObject) &&
                                                           !ReferenceEquals(snapV, masterSnapObject))))
                    {
                        var data = new UVNodeSnapData(node.UPos.Expression, node.VPos.Expression, snapU, snapV);
                        data.ApplyToNode(node);
                        // Records the object the node now snaps to, U first, for comparison with
                        // the next node.
                        masterSnapObject = snapU ?? snapV;
                    }

                    anyNewSnapObject = true;
                }
                else if (ShouldClearOldSnap(node, keepOldSnapUIfNoNewFound, keepOldSnapVIfNoNewFound))
                {
                    // No target was found and the old snap must not be kept, so the node is reset
                    // to coordinate input built from its current U and V expressions, with the
                    // flag argument set to false.
                    var data = new UVNodeCoordinateInputData(node.UPos.Expression, node.VPos.Expression, false);
                    data.ApplyToNode(node);
                    anyNewSnapObject = false;
                }
            }

            // Geometry is rebuilt once after all nodes are set, so each node's
            // ConnectionNodeSurfaceInfo reflects the new snaps before the check below.
            _generalPanel.BuildGeometry(true, _snappingContext);

            foreach (var node in _generalPanel.UVNodes)
            {
                // Only an explicit false counts as a failed snap; a null ConnectionNodeSurfaceInfo
                // is left alone. A failed node falls back to coordinates from its current X and Y,
                // and counts against the result only if it was in the processed list.
                if (node.CurvePoint.ConnectionNodeSurfaceInfo?.IsSnapSuccessful == false)
                {
                    new UVNodeCoordinateInputData(node.X, node.Y).ApplyToNode(node);

                    if (nodeList.Contains(node))
                        anyNewSnapObject = false;
                }
            }

            return anyNewSnapObject;
        }

        /// <summary>
        /// Decides whether a node with no new target loses its old snap. Nodes without a snap panel
        /// are never cleared, and a snap to a stiffener of Undefined type is always cleared.
        /// Otherwise the node is cleared unless a keep flag protects a side that is defined; for
        /// example, with keepU true and only a U snap defined, the node is kept.
        /// </summary>
        private static bool ShouldClearOldSnap(UVNode node, bool keepOldSnapUIfNoNewFound,
            bool keepOldSnapVIfNoNewFound)
        {
            if (node == null || !node.SnapPanelDefined())
                return false;

            if (node.GetSnapUVObject() is Stiffener stiffener &&
                stiffener.Type == StiffenerType.Undefined)
                return true;

            return (!keepOldSnapUIfNoNewFound || !node.SnapPanelUDefined()) &&
                   (!keepOldSnapVIfNoNewFound || !node.SnapPanelVDefined());
        }

        // Returns a list based on the param nodeList where the two first items are nodes containing endpoints of the panel
        private static List<UVNode> GetNodeListWithEndPointsSortedFirst(IReadOnlyList<UVNode> originalNodeList)
        {
            if (originalNodeList.Count < 2)
                return originalNodeList.ToList();

            var nodeList = new List<UVNode> {originalNodeList[0]};
            nodeList.Add(originalNodeList[originalNodeList.Count - 1]);

            // Add the other (interior) nodes last in the nodeList 
            for (var i = 1; i < originalNodeList.Count - 1; i++)
                nodeList.Add(originalNodeList[i]);
            return nodeList;
        }

        /// <summary>
        /// Builds a candidate whose curve is a web-height segment that starts at the stiffener's
        /// web root and runs along its web direction. The snapping context may move pointToSnap,
        /// since it is passed by ref. The result is true only when an intersection curve of the
        /// stiffener panel's surface concepts gives a direction longer than the snap tolerance.
        /// </summary>
        private bool CanCreateClosestObjectFromIntersectingStiffener(Stiffener longStiff, Point3D pointToSnap,
            out ClosestObject closestObject)
        {
            closestObject = null;
            var panel = longStiff.Panel;
            var rootPointOfSnapObject = default(Point3D);
            if (panel == null ||
                !_snappingContext.TryGetWebRootAndSnapPoint(longStiff, out rootPointOfSnapObject,
                    ref pointToSnap))
                return false;

            var pointAtTraceLine = rootPointOfSnapObject;
            // Stiffeners whose web root is not within a web-height box around the point are
            // dropped before any curve is built.
            if (!IsPointNearIntersectingStiffener(longStiff, pointAtTraceLine, pointToSnap))
                return false;

            var webVector = GetStiffenerWebVector(longStiff, pointAtTraceLine);
            var secondPointInWebDirection = rootPointOfSnapObject + webVector;

            var curve =
                Curve.CreateCurveStraightSegments(new List<Point3D>
                {
                    rootPointOfSnapObject, secondPointInWebDirection
                });

            var curves = new List<Curve> {curve};
            closestObject =
                ClosestObject.Create(longStiff, curves, pointToSnap);

            // Combined surface concepts are expanded into their parts, so that the intersection
            // curves of each part are queried on its own.
            var panelSurfaceConcepts = panel.GetSurfaceConceptsOnPanel().ToList()
                .SelectMany(s => s.IsCombined(out List<SurfaceConceptBase> combined) ? combined : new List<SurfaceConceptBase> {s}).ToList();

            var snapCurves = panelSurfaceConcepts
                .SelectMany(s => _snappingContext.GetIntersectionCurves(s, _currentPanel) ?? new List<Curve>())
                .ToList();

            // First pass: direction taken at the web root itself. The direction is captured in a
            // closure and later replaces the curve-based direction in GetDirectionAtPoint.
            foreach (var curveOnStiffener in snapCurves)
            {
                if (curveOnStiffener is not null)
                {
                    var dir = curveOnStiffener.GetDirectionVector(rootPointOfSnapObject);
                    if (dir.LengthSquared > Tolerance.SnapSquared)
                    {
                        closestObject.SetCustomDirectionFunction(() => dir);
                        return true;
                    }
                }
            }

            // Second pass, used only when every curve gave a near-zero direction at the root:
            // direction taken at each curve's nearest point to the root.
            foreach (var snapCurve in snapCurves)
            {
                if (snapCurve is not null)
                {
                    var pointOnCurve = snapCurve.NearestPointOnCurve(rootPointOfSnapObject);
                    var dir = snapCurve.GetDirectionVector(pointOnCurve);
                    if (dir.LengthSquared > Tolerance.SnapSquared)
                    {
                        closestObject.SetCustomDirectionFunction(() => dir);
                        return true;
                    }
                }
            }

            // No usable direction was found, so the candidate is discarded even though
            // closestObject was already assigned.
            return false;
        }
        
        /// <summary>
        /// Only surface concepts qualify. The point must lie inside the surface's bounding box, and
        /// the surface must produce at least one intersection curve with the current Panel.
        /// </summary>
        private bool CanCreateClosestObjectFromSurface(
            IObjectSnappableTo snapObject,
            Point3D pointToSnap,
            out ClosestObject closestObject)
        {
            closestObject = null;

            if (snapObject is SurfaceConceptBase surfaceConcept)
            {
                if (!surfaceConcept.BoundingBox.Includes(pointToSnap, 1))
                    return false;

                var curves = _snappingContext.GetIntersectionCurves(surfaceConcept, _currentPanel);
                if (curves == null || !curves.Any())
                    return false;

                var point = GetPointProjected(pointToSnap, surfaceConcept);

                closestObject = ClosestObject.Create(surfaceConcept, curves, point);
                return true;
            }

            return false;
        }

        /// <summary>
        /// For a 3D general panel whose parent part is a cross-section part, the point is projected
        /// into UV space through its first general panel; all other surfaces use the point as
        /// given.
        /// </summary>
        private static Point3D GetPointProjected(Point3D pointToSnap, SurfaceConceptBase surface)
        {
            if (surface is GeneralPanel3DBase && surface.ParentPart is ICrossSectionPart)
                return ((GeneralPanel3DBase) surface).GeneralPanels[0].ProjectPointOntoUVSpace(pointToSnap);

            return pointToSnap;
        }

        /// <summary>
        /// Builds a box around the web root, offset by the web height in Y and Z but with no extent
        /// in X. Example: web height 0.3 and root (1, 2, 3) give corners (1, 1.7, 2.7) and (1, 2.3,
        /// 3.3). A stiffener with no profile entries never matches.
        /// </summary>
        private static bool IsPointNearIntersectingStiffener(Stiffener stiffener, Point3D pointAtTraceLine,
            Point3D pointToSnap)
        {
            if (stiffener == null || stiffener.ProfilePropertyEntries.Count <= 0)
                return false;

            var webHeight = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            var lowerPoint = new Point3D(pointAtTraceLine.X, pointAtTraceLine.Y - webHeight,
                pointAtTraceLine.Z - webHeight);
            var higherPoint = new Point3D(pointAtTraceLine.X, pointAtTraceLine.Y + webHeight,
                pointAtTraceLine.Z + webHeight);
            var boundingBox = new BoundingBox(new List<Point3D> {lowerPoint, higherPoint});
            return boundingBox.Includes(pointToSnap, 1);
        }

        // Make sure we are not snapping to a line that is coincident with the snap panel seam
        private bool ChooseSnapUorV(ClosestObject closest, out IObjectSnappableTo snapU, out IObjectSnappableTo snapV)
        {
            if (SnapU(closest, out var allowSnapV))
            {
                snapU = closest.SnapObject;
                snapV = null;
                return true;
            }

            if (allowSnapV)
            {
                snapU = null;
                snapV = closest.SnapObject;
                return true;
            }

            snapU = null;
            snapV = null;
            return false;
        }

        /// <summary>
        /// Uses the candidate's initial point on this general panel and the candidate's direction,
        /// either the custom one or the one taken from its curves.
        /// </summary>
        private bool SnapU(ClosestObject closest, out bool allowSnapV)
        {
            return SnapU(_generalPanel, closest.InitialPoint, closest.GetDirectionAtPoint(), out allowSnapV);
        }

        /// <summary>
        /// Compares the snap object's direction with the panel's own direction at the point.
        /// Parallel directions allow neither coordinate. With U preferred, U is taken when the
        /// other direction has a V-axis component; with V preferred, U is taken only when the other
        /// direction has no U-axis component, and otherwise V is allowed.
        /// </summary>
        private static bool SnapU(GeneralPanel generalPanel, Point3D pointOnGeneralPanel,
            Vector3D directionAtSnapPointAlongIntersectionCurve, out bool allowSnapV)
        {
            var dirOtherPanel = directionAtSnapPointAlongIntersectionCurve;

            var dirOnPanel = generalPanel.Curve.GetDirectionVector(pointOnGeneralPanel);

            var preferredSnapCoordinate = GetPreferredSnapCoordinateOnGeneralPanel(generalPanel, dirOnPanel,
                out var canSnapOtherCoordinate);

            allowSnapV = true;
            if (Vector3DHelper.AreVectorsParallel(dirOtherPanel, dirOnPanel, 1))
            {
                allowSnapV = false;
                return false;
            }

            if (preferredSnapCoordinate == EnumUVCoordinate.U)
            {
                allowSnapV = canSnapOtherCoordinate;
                return CanSnapToInU(generalPanel, dirOtherPanel);
            }

            if (preferredSnapCoordinate == EnumUVCoordinate.V)
            {
                allowSnapV = true;
                return !CanSnapToInV(generalPanel, dirOtherPanel);
            }

            allowSnapV = false;
            return false;
        }

        /// <summary>
        /// Splits the panel direction into in-plane u and v components; for example, an X-plane
        /// panel uses (Y, Z). A component below the seam tolerance forces the other coordinate and
        /// forbids the second one. Otherwise the larger magnitude wins, so on a Z plane the
        /// direction (0.8, 0.6, 0) gives U.
        /// </summary>
        private static EnumUVCoordinate GetPreferredSnapCoordinateOnGeneralPanel(GeneralPanel generalPanel,
            Vector3DS dirOnPanel, out bool canSnapOtherCoordinate)
        {
            canSnapOtherCoordinate = true;
            double u;
            double v;
            switch (generalPanel.LocationPlane.ToEnumCoordinate())
            {
                case EnumCoordinate.X:
                    u = dirOnPanel.Y;
                    v = dirOnPanel.Z;
                    break;
                case EnumCoordinate.Y:
                    u = dirOnPanel.X;
                    v = dirOnPanel.Z;
                    break;
                case EnumCoordinate.Z:
                    u = dirOnPanel.X;
                    v = dirOnPanel.Y;
                    break;
                default:
                    // For panels off the principal planes, the direction is transformed into the
                    // projection's local frame. The transformed origin is subtracted so that only
                    // the rotational part remains.
                    var projection2D = generalPanel.GetProjection();
                    var origin = projection2D.WorldToLocal.Transform(Vector3D.Zero);
                    var dirOnPanelInProjectionCO = projection2D.WorldToLocal.Transform(dirOnPanel) - origin;
                    u = dirOnPanelInProjectionCO.X;
                    v = dirOnPanelInProjectionCO.Y;
                    break;
            }

            if (Math.Abs(u) < Tolerance.SnapPlateSeam)
            {
                canSnapOtherCoordinate = false;
                return EnumUVCoordinate.V;
            }

            if (Math.Abs(v) < Tolerance.SnapPlateSeam)
            {
                canSnapOtherCoordinate = false;
                return EnumUVCoordinate.U;
            }

            return Math.Abs(u) < Math.Abs(v) ? EnumUVCoordinate.V : EnumUVCoordinate.U;
        }

        /// <summary>
        /// Tests whether the snap direction has a component along the panel's V axis (Z, Z, Y or
        /// local Y by plane) that is larger than the seam tolerance.
        /// </summary>
        private static bool CanSnapToInU(GeneralPanel generalPanel, Vector3D dirOnSnapPanel)
        {
            switch (generalPanel.LocationPlane.ToEnumCoordinate())
            {
                case EnumCoordinate.X:
                    return Math.Abs(dirOnSnapPanel.Z) > Tolerance.SnapPlateSeam;
                case EnumCoordinate.Y:
                    return Math.Abs(dirOnSnapPanel.Z) > Tolerance.SnapPlateSeam;
                case EnumCoordinate.Z:
                    return Math.Abs(dirOnSnapPanel.Y) > Tolerance.SnapPlateSeam;
                default:
                    var projection2D = generalPanel.GetProjection();
                    var origin = projection2D.WorldToLocal.Transform(Vector3D.Zero);
                    var dirOnPanelInProjectionCO = projection2D.WorldToLocal.Transform(dirOnSnapPanel) - origin;
                    return Math.Abs(dirOnPanelInProjectionCO.Y) > Tolerance.SnapPlateSeam;
            }
        }

        /// <summary>
        /// Tests whether the snap direction has a component along the panel's U axis (Y, X, X or
        /// local X by plane) that is larger than the seam tolerance.
        /// </summary>
        private static bool CanSnapToInV(GeneralPanel generalPanel, Vector3D dirOnSnapPanel)
        {
            switch (generalPanel.LocationPlane.ToEnumCoordinate())
            {
                case EnumCoordinate.X:
                    return Math.Abs(dirOnSnapPanel.Y) > Tolerance.SnapPlateSeam;
                case EnumCoordinate.Y:
                    return Math.Abs(dirOnSnapPanel.X) > Tolerance.SnapPlateSeam;
                case EnumCoordinate.Z:
                    return Math.Abs(dirOnSnapPanel.X) > Tolerance.SnapPlateSeam;
                default:
                    var projection2D = generalPanel.GetProjection();
                    var origin = projection2D.WorldToLocal.Transform(Vector3D.Zero);
                    var dirOnPanelInProjectionCO = projection2D.WorldToLocal.Transform(dirOnSnapPanel) - origin;
                    return Math.Abs(dirOnPanelInProjectionCO.X) > Tolerance.SnapPlateSeam;
            }
        }
        
        /// <summary>
        /// Returns the normalized web direction at the root, scaled to the first profile entry's
        /// web height; for example, a height of 0.25 gives a vector 0.25 long. It returns Undefined
        /// when the path's first co-edge has no curve.
        /// </summary>
        private static Vector3D GetStiffenerWebVector(Stiffener stiffener, Point3D pointAtRoot)
        {
            if (stiffener?.Path.Wire.CoEdges.FirstOrDefault()?.Edge.Curve is null)
                return Vector3D.Undefined;

            var webHeight = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            stiffener.GetStiffenerWebDirection(pointAtRoot, out var currentDirectionOfWeb, out var rootPoint);
            var webVector = currentDirectionOfWeb.Normalized();
            return webVector * webHeight;
        }
        
        /// <summary>
        /// Public static form of the U/V choice for a given node, direction and target, using the
        /// node's parent panel. It returns false when the node, the target or the parent panel is
        /// null, or when the direction allows neither coordinate.
        /// </summary>
        public static bool GetCorrectSnapCoordinates(UVNode node, Vector3D directionAtIntersectionPoint,
            IObjectSnappableTo snapTo, out IObjectSnappableTo snapU, out IObjectSnappableTo snapV)
        {
            snapU = null;
            snapV = null;
            if (node == null || snapTo == null)
                return false;

            var generalPanel = node.ParentPanel;
            if (generalPanel == null)
                return false;

            if (SnapU(generalPanel, node.CurvePoint.Point3D, directionAtIntersectionPoint, out var allowSnapV))
            {
                snapU = snapTo;
                snapV = null;
                return true;
            }

            if (allowSnapV)
            {
                snapU = null;
                snapV = snapTo;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A snap candidate: the object, its curves, and the query point. Calculate fills in the
        /// distance and the nearest curve point, which drive the ranking and the direction lookup.
        /// </summary>
        private class ClosestObject
        {
            internal IObjectSnappableTo SnapObject { get; private set; }
            private List<Curve> SnapObjectCurves { get; set; }
            internal Point3D InitialPoint { get; private set; }
            private Point3D PointOnSnapObjectCurve { get; set; }
            private double Distance { get; set; }

            /// <summary>
            /// When set, this overrides the direction derived from the curves;
            /// intersecting-stiffener candidates use it to supply the direction of the intersection
            /// curve.
            /// </summary>
            private Func<Vector3D> CustomDirectionFunction;

            internal void SetCustomDirectionFunction(Func<Vector3D> f)
            {
                CustomDirectionFunction = f;
            }
            
            internal static ClosestObject Create(IObjectSnappableTo snapObj, List<Curve> curves, Point3D point)
            {
                return new ClosestObject
                {
                    SnapObject = snapObj,
                    SnapObjectCurves = curves,
                    InitialPoint = point,
                    Distance = double.MaxValue
                };
            }

            /// <summary>
            /// Only curves whose bounding box includes the initial point are measured. If none do,
            /// or there are no curves, Distance stays at double.MaxValue and the candidate never
            /// counts as near.
            /// </summary>
            internal void Calculate()
            {
                if (SnapObjectCurves == null || !SnapObjectCurves.Any())
                    return;

                var minDist = double.MaxValue;
                Point3D point = default;
                double dist;

                foreach (var c in SnapObjectCurves)
                {
                    if (c.BoundingBox.Includes(InitialPoint, 1))
                    {
                        dist = c.GetDistanceToPoint(InitialPoint, out point);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            Distance = dist;
                            PointOnSnapObjectCurve = point;
                        }
                    }
                }
            }

            internal static ClosestObject CreateDefault()
            {
                return new ClosestObject {Distance = double.MaxValue};
            }

            /// <summary>
            /// Needs a strictly smaller distance. Once the current best is near enough, a surface
            /// on the current best stiffener's own panel cannot replace that stiffener when it
            /// intersects the panel.
            /// </summary>
            internal bool IsNearer(ClosestObject currentClosest, IObjectSnappingContext snapContext, Panel panel)
            {
                if (!currentClosest.IsNearEnough())
                    return Distance < currentClosest.Distance;

                return Distance < currentClosest.Distance &&
                       !currentClosest.IsLongitudinalStiffenerOnOtherPanel(this, snapContext, panel);
            }

            /// <summary>
            /// True when this candidate is a stiffener, the other candidate is a surface concept on
            /// the stiffener's panel (combined concepts expanded), and the stiffener intersects the
            /// given panel.
            /// </summary>
            private bool IsLongitudinalStiffenerOnOtherPanel(ClosestObject otherObject,
                IObjectSnappingContext snapContext,
                Panel panel)
            {
                if (SnapObject is Stiffener stiffener &&
                    otherObject.SnapObject is SurfaceConceptBase sc &&
                    GetAllSurfaceConceptsOnPanel(stiffener.Panel).Contains(sc))
                {
                    return snapContext.IsSnapObjectIntersecting(stiffener, panel);
                }

                return false;
            }

            private static List<SurfaceConceptBase> GetAllSurfaceConceptsOnPanel(Panel panel)
            {
                return panel.GetSurfaceConceptsOnPanel().ToList()
                    .SelectMany(s => s.IsCombined(out List<SurfaceConceptBase> combined) ? combined : new List<SurfaceConceptBase> {s})
                    .ToList();
            }

            /// <summary>
            /// The tighter threshold: it triggers the early U/V choice in TryFindSnapObject.
            /// </summary>
            internal bool IsNearest()
            {
                return Distance < Tolerance.Snap;
            }

            internal bool IsNearEnough()
            {
                // The looser threshold, converted from millimetres to the distance units; for
                // example, 50 mm gives 0.05.
                return Distance < DisplayOptions.MinScantlingsDistanceMm / 1000.0;
            }

            /// <summary>
            /// Returns the custom direction if one is set. Otherwise it returns the first curve
            /// direction at the nearest curve point that has non-zero length, and a default vector
            /// when none does.
            /// </summary>
            internal Vector3D GetDirectionAtPoint()
            {
                if (CustomDirectionFunction != null)
                {
                    return CustomDirectionFunction();
                }

                foreach (var snapCurve in SnapObjectCurves)
                {
                    var dir = snapCurve.GetDirectionVector(PointOnSnapObjectCurve);
                    if (dir.LengthSquared > 0)
                        return dir;
                }

                return default(Vector3D);
            }
        }
    }
}
