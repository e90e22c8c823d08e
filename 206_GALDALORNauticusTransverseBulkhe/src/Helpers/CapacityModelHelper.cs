using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using EnumValidation = GALDALOR.Commons.Plugin.Interfaces.EnumValidation;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Helpers
{
    /// <summary>
    /// The logic for faming this bulkhead is done using nauticus code.
    /// </summary>
    public static partial class CapacityModelHelper
    {
        /// <summary>
        /// Squared distance 0.01, so a plain distance of 0.1 in model units (metres, as the
        /// metre-based x position and the metre-to-millimetre conversions show). Within this
        /// distance a stiffener end counts as touching the tip of another stiffener's web, and it
        /// is also the snapping radius when a split curve end is pulled onto the panel boundary.
        /// </summary>
        private const double toleranceToBoundarySquared = 0.01;
        private const double toleranceConnectedStiffenersSquared = 0.01;
        /// <summary>
        ///     Gets the panel intersection with projection2D.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <returns></returns>
        private static PanelIntersection GetPanelIntersectionForStiffeners(this Panel panel)
        {
            // Takes the first entry of the panel's intersection list whatever its projection. It
            // yields null when the list is empty, and
            // CreateStiffenerSpanPlateIntersectionsForPanel treats null as nothing to do.
            return panel.PanelIntersectionList.FirstOrDefault();
        }

        /// <summary>
        ///     Get the projection of this transverse bulkhead.
        /// </summary>
        /// <param name="trvBhdPart">This transverse bulkhead.</param>
        /// <returns></returns>
        private static Projection2D GetProjection(this TransverseBulkheadPart trvBhdPart)
        {
            // The projection is the plane at the bulkhead's x position. Every 3D-to-2D conversion
            // in this file goes through this projection or through one built the same way at a
            // shifted x.
            return ScantlingsIntersectHelper.GetXProjectionAt(trvBhdPart.XPositionInMeter);
        }

        public static void CreateEppsAndCapacityModels(TransverseBulkheadPart trvBhdPart)
        {
            // Must run first: it fills panel.Epps and the panel's PanelIntersection, which both
            // later stages read.
            CreateEppsForTransverseBulkhead(trvBhdPart);
            // Must run before CreateCapacityModels, because the stiffener span models are built
            // from the StiffenerSpanPlateIntersections created here.
            CreateStiffenerSpanPlateIntersectionsForTransverseBulkhead(trvBhdPart);
            // Consumes the Epps and span plate intersections made by the two previous calls. If
            // those calls are skipped, it sees stale or empty data.
            CreateCapacityModels(trvBhdPart);
        }
        /// <summary>
        ///     Generate Epps and 2d representation of panel/plate intersect
        ///     and stiffener/planar intersect
        /// </summary>
        /// <param name="trvBhdPart"></param>
        private static void CreateEppsForTransverseBulkhead(this TransverseBulkheadPart trvBhdPart)
        {
            var projection = GetProjection(trvBhdPart);
            // Panels of the part that are not bulkhead panels serve only as boundaries. Their
            // reference surfaces limit the Epp topology, and their valid longitudinal stiffeners,
            // cut by the bulkhead plane, give web segments that bulkhead stiffener ends may be
            // snapped to.
            var otherPanels = trvBhdPart.GetPanels()
                .Where(panel => !trvBhdPart.TransverseBulkheadPanels.Contains(panel)).ToArray();
            var otherPanelsSurfaces = otherPanels.SelectMany(panel => panel.RefSurfaces)
                .Select(refSurface => refSurface.Surface).ToList();
            // Only stiffeners with Validity Valid are projected. ModifyStiffenerSplitData skips
            // any null entry this list may hold.
            var otherStiffeners2d = otherPanels.SelectMany(p => p.LongitudinalStiffeners.Where(s => s.Validity == EnumValidation.Valid))
                .Select(s => ScantlingsIntersectHelper.LongitudinalStiffenerIntersection(projection, s)).ToList();

            try
            {
                // The modelling category is switched globally while Epps are created. The finally
                // block puts the default back even when a panel throws, so later modelling on
                // other threads or calls is not left in the EPP category.
                Constants.SetEPPCategory();

                // Every parallel worker receives the same surface list, 2D stiffener list and
                // projection. Per-panel failures are caught and logged inside CreateEppsForPanel,
                // so one bad panel does not stop the loop.
                Parallel.ForEach(trvBhdPart.TransverseBulkheadPanels, new SurfaceGeometryParallelOptions(), panel =>
                {
                    CreateEppsForPanel(panel, otherPanelsSurfaces, otherStiffeners2d, projection);
                });
            }
            finally
            {
                Constants.SetDefaultModellingCategory();
            }
        }

        private static void GetMappedCompartmentsAtPosition(this TransverseBulkheadPart trvBhdPart, double XPositionInMeter,
            ref List<ICompartment2D> mappedCompartments)
        {
            // Cuts the part's cell topology at the given x, which can differ from the bulkhead
            // position. This lets the caller sample the compartments lying on each side of the
            // bulkhead plane.
            var projection = ScantlingsIntersectHelper.GetXProjectionAt(XPositionInMeter);
            var intersection = new Intersection2D();
            ScantlingsIntersectHelper.IntersectCellTopology(trvBhdPart.GetGeometryPart(),
                intersection, projection, false, forcePosition: true, hasSimplifiedImportedCells: false);
            // Only Compartment2D entries whose 3D compartment has a CsisReference are kept. They
            // are appended to the caller's list if the list does not already contain that 2D
            // object, so results from several positions accumulate in one list.
            foreach (var compartment2D in intersection.Compartments.Where(a => a is Compartment2D).Cast<Compartment2D>())
            {
                if (compartment2D.Compartment3D.CsisReference != null && !mappedCompartments.Contains(compartment2D))
                {
                    mappedCompartments.Add(compartment2D);
                }
            }
        }

        /// <summary>
        ///     Creates capacity model for gross job from epps and Hull model.
        /// </summary>
        /// <param name="trvBhdPart">This tranvers bulkhead.</param>
        private static void CreateCapacityModels(this TransverseBulkheadPart trvBhdPart)
        {
            // An offset of 0.001 (1 mm in metres) is used on each side of the bulkhead position.
            // Cutting exactly on the bulkhead plane would not separate the compartments on its two
            // sides, so both offsets are sampled into the same list.
            const double small = 0.001;
            // Earlier capacity models are cleared first, so repeated calls rebuild rather than
            // append.
            trvBhdPart.ClearCapacityModels();
            var compartments2d = new List<ICompartment2D>();
            trvBhdPart.GetMappedCompartmentsAtPosition(trvBhdPart.XPositionInMeter + small, ref compartments2d);
            trvBhdPart.GetMappedCompartmentsAtPosition(trvBhdPart.XPositionInMeter - small, ref compartments2d);
            // Spans and Epps are projected on the exact bulkhead plane, while compartments come
            // from the two offset cuts above.
            var projection = ScantlingsIntersectHelper.GetXProjectionAt(trvBhdPart.XPositionInMeter);
            foreach (var panel in trvBhdPart.TransverseBulkheadPanels)
            {
                panel.CreateCapacityModelsForPanel(trvBhdPart, projection, compartments2d);
            }
            // Called once, after every panel has added its plates and stiffeners, so the helper
            // lists cover the whole bulkhead.
            trvBhdPart.CreateCapacityHelperLists();
        }
        /// <summary>
        /// Create Epps based on panel and trracing intersection model.
        /// </summary>
        /// <param name="panel">Panel to be fammed.</param>
        /// <param name="otherPanelsSurfaces">Surfaces that are not within current panel.</param>
        /// <param name="otherStiffener">Stiffeners in other panels to use as boundary.</param>
        /// <param name="projection">Projection for 2d stiffeners representation.</param>
        private static void CreateEppsForPanel(this Panel panel, List<Surface> otherPanelsSurfaces, List<Stiffener2DIntersect> otherStiffener, Projection2D projection)
        {
            // Any exception is logged and swallowed, so one panel with bad geometry leaves its
            // Epps incomplete while the parallel loop carries on with the others.
            try
            {
                panel.UpdateRelations(true);
                List<string> stiffenerAndHelperNames;
                // Must be read before SplitDataList is cleared on the next line, because the new
                // split data is built from the panel's current split data.
                List<MultiSplitDataList> splitDataFromPlatesAndStiffeners =
                    GetSplitDataFromPlatesAndStiffeners(panel, otherStiffener, projection, out stiffenerAndHelperNames);
                panel.EppTopology.SplitDataList.Clear();
                // Snapshots each plate's face list into a new list. CreatePanelEppTopology may
                // change plate faces, and the loop below restores the original faces. Plates that
                // first appear during topology creation are not in the snapshot and keep whatever
                // faces they were given.
                var originalPlates = panel.PlateGroups.SelectMany(a => a.Plates).ToDictionary(p => p, p => new List<RefFace>(p.Faces));
                // Passes an empty list of doubles, so no extra scalar split positions are supplied
                // beyond the split data.
                CreateEppsHelper.CreatePanelEppTopology(panel, otherPanelsSurfaces, new List<double>(), splitDataFromPlatesAndStiffeners, stiffenerAndHelperNames);
                // Projects the freshly built Epps into the bulkhead plane. It runs before the
                // faces are restored and uses only panel.Epps.
                CreatePanelIntersection2d(panel, projection);
                foreach (var plate in panel.PlateGroups.SelectMany(a => a.Plates))
                {
                    if (!originalPlates.ContainsKey(plate)) continue;
                    plate.Faces.Clear();
                    plate.Faces.AddRange(originalPlates[plate]);
                }
            }
            catch (Exception e)
            {
                LogService.Error("Error generating Epps on " + panel.Name + ". Geometrical issues must be resolved by updating model.", true, false);
                LogService.Error(e, true, true);
            }
        }
        /// <summary>
        /// Create split data for generating epps.
        /// </summary>
        /// <param name="panel">Panel to generte epps on.</param>
        /// <param name="otherStiffener">Other stiffeners to use as boundary.</param>
        /// <param name="projection">projection for 2d stiffener representation.</param>
        /// <param name="stiffenerAndHelperNames">stiffener and helper names</param>
        /// <returns>List of splt data</returns>
        private static List<MultiSplitDataList> GetSplitDataFromPlatesAndStiffeners(Panel panel,
            List<Stiffener2DIntersect> otherStiffener, Projection2D projection, out List<string> stiffenerAndHelperNames)
        {
            // Split data is told apart by name: entries named like a valid stiffener of this panel
            // are stiffener split data, and everything else is kept as it is.
            var stiffenerNames = new HashSet<string>(panel.GetAllValidStiffeners().Select(s => s.Name));
            var splitDataList = new List<MultiSplitDataList>();
            // Non-stiffener entries keep their original grouping. A group that held only stiffener
            // entries becomes empty and is dropped.
            foreach (var multiSplitDataList in panel.EppTopology.SplitDataList)
            {
                var modifiedSplitDataList = new MultiSplitDataList();
                modifiedSplitDataList.AddRange(multiSplitDataList.Where(multiSplitData => !stiffenerNames.Contains(multiSplitData.Name)));
                if (modifiedSplitDataList.Count > 0)
                {
                    splitDataList.Add(modifiedSplitDataList);
                }
            }
            // Stays an empty list when the panel has no stiffener split data, so callers always
            // get a non-null name list.
            stiffenerAndHelperNames = new List<string>();

            var stiffenerSplitData = new MultiSplitDataList();
            // All stiffener entries from every group are merged into one list, and all of them are
            // adjusted together against the same boundary webs.
            foreach (var multiSplitDataList in panel.EppTopology.SplitDataList)
            {
                stiffenerSplitData.AddRange(multiSplitDataList.Where(multiSplitData => stiffenerNames.Contains(multiSplitData.Name)));
            }
            if (stiffenerSplitData.Count > 0)
            {
                MultiSplitDataList additionSplitData;
                ModifyStiffenerSplitData(panel, otherStiffener, projection, stiffenerSplitData, out additionSplitData);

                // Helper lines come first, then the adjusted stiffener curves, all in one group.
                // The returned names list therefore holds the helper names (helper1, helper2, ...)
                // followed by the stiffener names.
                additionSplitData.AddRange(stiffenerSplitData);
                splitDataList.Add(additionSplitData);
                stiffenerAndHelperNames = additionSplitData.Select(a => a.Name).ToList();
            }

            return splitDataList;
        }
        /// <summary>
        /// Modify stiffeners split data in order to match nauticus model.
        /// </summary>
        /// <param name="panel">Panel being famed.</param>
        /// <param name="stiffeners">Other stiffeners to use as boundary.</param>
        /// <param name="projection">Panel projection.</param>
        /// <param name="stiffenerSplitData">Split data for stiffeners.</param>
        /// <param name="additionalSplitPoints">Any additional split points that might need to created.</param>
        private static void ModifyStiffenerSplitData(Panel panel, IEnumerable<Stiffener2DIntersect> stiffeners, Projection2D projection,
            MultiSplitDataList stiffenerSplitData, out MultiSplitDataList additionalSplitPoints)
        {
            // Numbers the helper split lines helper1, helper2 and so on. The counter starts at
            // zero on every call, so helper names are unique only within one panel.
            int idCounter = 0;
            additionalSplitPoints = new MultiSplitDataList();
            // The projection normal (the bulkhead plane's normal) is used as the web direction
            // argument when boundary snap planes are built below.
            Vector3DS panelNormal = projection.Normal;
            // get stiffener web points
            List<Tuple<Point3D, Point3D>> stiffenerWebs = new List<Tuple<Point3D, Point3D>>();
            // Each projected stiffener from another panel becomes a 3D web segment from its root
            // on the plate (Item1) to its web tip (Item2). It is kept only when both ends fall
            // inside this panel's bounding box.
            foreach (var stiffener2D in stiffeners)
            {
                if (stiffener2D != null)
                {
                    Point3D startWeb, endWeb;
                    GetStiffenerWebPoints3d(stiffener2D, projection, out startWeb, out endWeb);
                    if (IntersectsStiffenerPanel(panel, startWeb, endWeb))
                        stiffenerWebs.Add(new Tuple<Point3D, Point3D>(startWeb, endWeb));
                }
            }
            foreach (var multiSplitData in stiffenerSplitData)
            {
                // Only split data defined by a 3D curve is adjusted. Other split data passes
                // through unchanged.
                if (multiSplitData.IsDefinedBy3DCurve())
                {
                    //copy to prevent unnecessary change inside cross section
                    multiSplitData.Curve = multiSplitData.Curve.CreateCopy();
                    // The first end uses its outgoing direction and the last end its incoming
                    // direction, so each end is judged along the curve's tangent there.
                    bool modified = false;
                    // modifying first point
                    Point3D firstPoint = multiSplitData.Curve.CurvePoints.First().Point3D;
                    Vector3DS firstPointDirection = multiSplitData.Curve.CurvePoints.First().DirectionOut;
                    Tuple<Point3D, Point3D> additionalSplitOnFirst;
                    // The conditions short-circuit, so when an end lies on another stiffener's web
                    // the boundary snap is not tried. In that case the web check receives the
                    // point by value and reassigns only its own copy, so the stored end stays
                    // where it was and the helper line it returns does the connecting.
                    if (ModifyPointStiffenersIntersectingPanel(firstPoint, panelNormal, firstPointDirection, panel, stiffenerWebs, out additionalSplitOnFirst) ||
                        ModifyPointForPanelBoundary(ref firstPoint, panelNormal, firstPointDirection, panel, toleranceToBoundarySquared))
                    {
                        multiSplitData.Curve.CurvePoints.First().Point3D = firstPoint;
                        modified = true;
                    }
                    // modifying last point
                    Point3D lastPoint = multiSplitData.Curve.CurvePoints.Last().Point3D;
                    Vector3DS lastPointDirection = multiSplitData.Curve.CurvePoints.Last().DirectionIn;
                    Tuple<Point3D, Point3D> additionalSplitOnLast;
                    if (ModifyPointStiffenersIntersectingPanel(lastPoint, panelNormal, lastPointDirection, panel, stiffenerWebs, out additionalSplitOnLast) ||
                        ModifyPointForPanelBoundary(ref lastPoint, panelNormal, lastPointDirection, panel, toleranceToBoundarySquared))
                    {
                        // The same two checks are applied to the last curve point, each with its
                        // own helper output.
                        multiSplitData.Curve.CurvePoints.Last().Point3D = lastPoint;
                        modified = true;
                    }
                    // update point and direction
                    if (modified)
                    {
                        // Curve segments are rebuilt only when an end point was rewritten, so the
                        // segment data matches the moved points.
                        multiSplitData.Curve.CreateCurveSegments();
                    }

                    // create extra split data
                    if (additionalSplitOnFirst != null)
                    {
                        // The pre-increment makes the first helper helper1. A null from
                        // CreateAdditionalSplitData adds nothing, but the number is still used up.
                        var mspdWithIntersection = CreateAdditionalSplitData(additionalSplitOnFirst, ++idCounter);
                        if (mspdWithIntersection != null)
                            additionalSplitPoints.Add(mspdWithIntersection);
                    }
                    if (additionalSplitOnLast != null)
                    {
                        var mspdWithIntersection = CreateAdditionalSplitData(additionalSplitOnLast, ++idCounter);
                        if (mspdWithIntersection != null)
                            additionalSplitPoints.Add(mspdWithIntersection);
                    }
                }
            }
        }
        private static MultiSplitData CreateAdditionalSplitData(Tuple<Point3D, Point3D> additionalSplitPoints, int addId)
        {
            // A helper is a straight two-point path between the pair's points, named "helper"
            // followed by the id, turned into split data by the shared utility.
            var additionalStiffenerSplit = new CurvePath(new List<Point3D> { additionalSplitPoints.Item1, additionalSplitPoints.Item2 });
            return Utilities.GetSplitDataFromPathDefinedByGeometryObject("helper" + addId.ToString(), additionalStiffenerSplit);
        }

        /// <summary>
        /// Modify this point if it is close to stiffener web intersections and to panel boundaries.
        /// </summary>
        /// <param name="point">This point to modify.</param>
        /// <param name="webdir">Stiffener web direction.</param>
        /// <param name="curvedir">Stiffener curve direction.</param>
        /// <param name="panel">Panel.</param>
        /// <param name="stiffenerWebs">Stiffener webs of stiffeners that do not belong to the panel.</param>
        /// <param name="additionalSplitPoints">Additional points if there is a need to create extra stiffener with these info (not null).</param>
        /// <returns></returns>
        private static bool ModifyPointStiffenersIntersectingPanel(Point3D point, Vector3D webdir, Vector3D curvedir, Panel panel,
            List<Tuple<Point3D, Point3D>> stiffenerWebs, out Tuple<Point3D, Point3D> additionalSplitPoints)
        {
            // Stays null unless a web matches. The method returns at the first matching web, so
            // the order of the webs decides which one wins when several are close.
            additionalSplitPoints = null;
            foreach (var web in stiffenerWebs)
            {
                // The near zone is 0.64 times the squared web length, meaning a distance of 0.8
                // web lengths from the web tip. For example, a 0.5 web gives 0.25 squared length
                // and a 0.16 squared limit, so points within 0.4 of the tip are examined further.
                double webLenSquared = web.Item1.DistanceToSquared(web.Item2);
                double webNearSquared = webLenSquared * 0.64;
                double dist2NearEndSquared = point.DistanceToSquared(web.Item2);
                bool onOtherStiffenerWeb;
                // Points within 0.1 of the web tip count as on the web with no further test.
                if (dist2NearEndSquared < toleranceToBoundarySquared)
                {
                    onOtherStiffenerWeb = true;
                }
                else if (dist2NearEndSquared < webNearSquared)
                {
                    // In the middle band the point must lie along the web's dominant axis, Y or Z.
                    // For a 0.5 web along +Y this means at least 0.495 from the root in Y, within
                    // 0.005 of it in Z, and less than 0.1 past the tip measured along the web.
                    const double maxDistOverlApart = 0.99;
                    var dir = web.Item2 - web.Item1;
                    double webLen = Math.Sqrt(webLenSquared);
                    // distance to the near end 
                    double distOverlap = webLen > 0 ? Vector3D.DotProduct(point - web.Item2, dir) / webLen : 0;
                    var maxDistOverl = Math.Sqrt(toleranceToBoundarySquared);
                    // distance to the nearest point on the web surface
                    double dy = Math.Abs(point.Y - web.Item1.Y), dz = Math.Abs(point.Z - web.Item1.Z);
                    bool xDominatingY = Math.Abs(dir.Y) >= Math.Abs(dir.Z);
                    double distOverl = xDominatingY ? dy : dz;
                    double distApart = xDominatingY ? dz : dy;
                    double minDistOverl = webLen * maxDistOverlApart;
                    double maxDistApart = webLen * 0.01;

                    onOtherStiffenerWeb = distOverlap < maxDistOverl && distOverl >= minDistOverl && distApart <= maxDistApart;
                }
                else
                {
                    onOtherStiffenerWeb = false;
                }

                if (onOtherStiffenerWeb)
                {
                    // splitting point is lying on web surface of other stiffener so modify coordinates
                    // so that web to boundary is orthogonal
                    bool createdAdditionalSplit = false;
                    // The point is treated as near the boundary when it lies within 0.05 of the
                    // web root in Y or in Z. Only then is a snap onto the panel boundary
                    // attempted.
                    if (Math.Abs(point.Y - web.Item1.Y) < 0.05 ||
                        Math.Abs(point.Z - web.Item1.Z) < 0.05) // if it is near the boundary
                    {
                        // A separate copy of the point, so the helper line can join the snapped
                        // boundary point back to where the curve end actually is.
                        Point3D originalPoint = new Point3D(point.X, point.Y, point.Z);
                        // The squared tolerance here is 1.5 times the squared web length. For a
                        // 0.5 web that is 0.375, allowing a snap of about 0.61.
                        if (ModifyPointForPanelBoundary(ref point, webdir, curvedir, panel, webLenSquared * 1.5)) // we are allowing tolerance of up to 1.5
                        {
                            //Add additional split point
                            additionalSplitPoints = new Tuple<Point3D, Point3D>(point, originalPoint);
                            createdAdditionalSplit = true;
                        }
                    }
                    if (!createdAdditionalSplit)
                    {
                        // With no boundary snap, the helper runs from the other stiffener's web
                        // root to the curve end, tying the end to that stiffener.
                        additionalSplitPoints = new Tuple<Point3D, Point3D>(web.Item1, point);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Modify this point if is lying close to panel boundary
        /// </summary>
        /// <param name="point">This point.</param>
        /// <param name="webdir">Web direction.</param>
        /// <param name="curvedir">Stiffener curve direction.</param>
        /// <param name="panel">Panel.</param>
        /// <param name="toleranceSquared">tolerance</param>
        /// <returns></returns>
        private static bool ModifyPointForPanelBoundary(ref Point3D point, Vector3D webdir, Vector3D curvedir, Panel panel, double toleranceSquared)
        {
            // The cross product of the curve and web directions is the normal of a plane through
            // the point that contains both directions. Boundary curves crossing that plane give
            // candidate snap positions in line with the stiffener.
            Vector3D dir = Vector3D.CrossProduct(curvedir, webdir).Normalized();
            PlaneObject plane = new PlaneObject();
            plane.PlaneType = EnumPlaneType.IntersectionPoint;
            plane.Normal = dir;
            plane.P1 = new PointObject(point);
            // The search starts at 1.01 times the tolerance, so any hit recorded lowers the limit.
            // If nothing is found, the value stays above the tolerance and the final check fails.
            // A hit between the tolerance and 1.01 times it is recorded but still rejected below.
            double minTolSquared = toleranceSquared * 1.01;
            Point3D nearest = point;
            // Every curve referenced by the panel's reference surfaces is intersected, and the
            // nearest hit across all of them wins.
            foreach (var curve in panel.RefSurfaces.SelectMany(r => r.Surface.CurveReferences).Select(cr => cr.Curve))
            {
                foreach (var curvePoint in curve.Intersect(plane))
                {
                    double distPoints = point.DistanceToSquared(curvePoint.Point3D);
                    if (distPoints < minTolSquared)
                    {
                        nearest = curvePoint.Point3D;
                        minTolSquared = distPoints;
                    }
                }
            }
            // With the class default of 0.01 squared, a hit at squared distance 0.0095 moves the
            // point onto the boundary and returns true, while a hit at 0.0101 leaves the point
            // unchanged.
            if (minTolSquared < toleranceSquared) // close to panel boundary
            {
                point = nearest;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Get start and end point of ssi 2D on 3D space.
        /// </summary>
        /// <param name="stiffener2D">Stiffener ssi 2D.</param>
        /// <param name="projection">Projection for 2D model.</param>
        /// <param name="startWeb">Start web point 3D.</param>
        /// <param name="endWeb">End web point 3D.</param>
        private static void GetStiffenerWebPoints3d(Stiffener2DIntersect stiffener2D, Projection2D projection, out Point3D startWeb, out Point3D endWeb)
        {
            // The 2D position is lifted onto the projection plane at local z 0, then taken to
            // world coordinates.
            startWeb = projection.LocalToWorld.Transform(new Point3D(stiffener2D.Position.X, stiffener2D.Position.Y, 0));
            // Web height comes from the first profile property entry only, taken in metres, so it
            // matches the projection's units.
            double webHeight = stiffener2D.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            // The tip is the root moved by the web height along the 2D web direction, in the same
            // plane, so both ends lie in the bulkhead plane.
            endWeb = projection.LocalToWorld.Transform(new Point3D(stiffener2D.Position.X + webHeight * stiffener2D.WebDirection.X,
                stiffener2D.Position.Y + webHeight * stiffener2D.WebDirection.Y, 0));
        }
        /// <summary>
        /// Check if this stiffener intersects panel.
        /// </summary>
        /// <param name="panel">Panel to check.</param>
        /// <param name="startWeb">Stiffener start point.</param>
        /// <param name="endWeb">Stiffener end point.</param>
        /// <returns></returns>
        private static bool IntersectsStiffenerPanel(Panel panel, Point3D startWeb, Point3D endWeb)
        {
            var panelBBox = panel.BoundingBox;
            // This is a bounding box test with snap tolerance only. A web inside the panel's box
            // but off its actual surface still passes.
            if (!panelBBox.Includes(startWeb, Tolerance.Snap)) return false;
            if (!panelBBox.Includes(endWeb, Tolerance.Snap)) return false;
            return true;
        }

        private static void CreatePanelIntersection2d(Panel panel, Projection2D projection)
        {
            // Existing 2D Epps are cleared on every intersection of the panel, not only on the one
            // for this projection, so only the current projection receives the new Epps.
            foreach (var intersection2D in panel.PanelIntersectionList)
            {
                intersection2D.Epps.Clear();
            }
            // Looks up the intersection whose projection equals this one. If there is none, it
            // creates and registers one named after the panel and the projection's P1.
            var intersectionPanel = panel.PanelIntersectionList.Find(
                i => i.Projection2D.Equals(projection)
            );

            if (intersectionPanel == null)
            {
                intersectionPanel = new PanelIntersection()
                {
                    Name = (panel.Name + "_intersect_" + projection.P1),
                    Panel = panel,
                    Projection2D = projection
                };
                panel.PanelIntersectionList.Add(intersectionPanel);
            }

            ProjectPanelEpps(panel, intersectionPanel);
        }

        private static void ProjectPanelEpps(Panel panel, PanelIntersection intersectionPanel)
        {
            foreach (var epp in panel.Epps)
            {
                // Each 3D Epp gets one 2D counterpart, built with the flag set to false.
                var epp2d = new Epp2D(epp, false);
                intersectionPanel.Epps.Add(epp2d);
                foreach (var eppPlateIntersection in epp.Plates.SelectMany(a => a.EppPlateIntersections))
                {
                    // A plate's intersection list holds entries for every Epp on that plate. Only
                    // those belonging to the current Epp are copied, so neighbouring Epps are not
                    // attached here.
                    if (eppPlateIntersection.Epp == epp)
                    {
                        var eppPlate2d = new EppPlateIntersection2D(eppPlateIntersection);
                        epp2d.EppPlateIntersections.Add(eppPlate2d);
                    }
                }
            }
        }

        /// <summary>
        ///     Create capacity model based on panel epps.
        ///     Calls different methods for doing checks in the 2d projection of
        ///     this transverse bulkhead.
        /// </summary>
        /// <param name="panel">Panel to be checked.</param>
        /// <param name="structurePart">Structure part.</param>
        /// <param name="projection">The projection.</param>
        /// <param name="compartments2d">The compartments in the projection.</param>
        private static void CreateCapacityModelsForPanel(this Panel panel, TransverseBulkheadPart structurePart,
            Projection2D projection, IList<ICompartment2D> compartments2d)
        {
            // Registers the panel with the bulkhead's capacity models and returns the panel-level
            // container that plates and stiffeners are added to.
            var trvBhdPcPanel = structurePart.AddPanelToCapacityModels(panel);            
            // The Epp-to-compartment map is built serially before the parallel loop, so the
            // parallel work only reads it.
            var eppCompartmentMap = panel.MapEppsToCompartments(compartments2d, projection);
            // A list of nulls with one slot per Epp. Each parallel iteration writes only its own
            // index, so results stay in Epp order without locking.
            var trvBhdEpps = panel.Epps.Select(_ => (TrvBhdEpp)null).ToList();
            Parallel.For(0, panel.Epps.Count, new SurfaceGeometryParallelOptions(), (i) =>
            {
                trvBhdEpps[i] = CreateEppCapacityModel(panel.Epps[i], projection, eppCompartmentMap);
            });

            var plateEppMap = new Dictionary<Plate, List<TrvBhdEpp>>();
            for (int i = 0; i < panel.Epps.Count; i++)
            {
                // Null marks an Epp that was too small or had too few boundary points, and it gets
                // no model.
                if (trvBhdEpps[i] == null) continue;
                // An Epp spanning several plates adds its model to each plate's list. Each plate
                // therefore receives all of its Epp models in Epp order.
                foreach (var plate in panel.Epps[i].Plates)
                {
                    if (!plateEppMap.ContainsKey(plate))
                        plateEppMap[plate] = new List<TrvBhdEpp>();
                    plateEppMap[plate].Add(trvBhdEpps[i]);
                }
            }
            foreach (var platePair in plateEppMap)
            {
                trvBhdPcPanel.AddPlateToCapacityModels(platePair.Key, platePair.Value);
            }
            // Stiffeners are handled after the plates; each span's attached plate is looked up
            // among trvBhdPcPanel.PcPlates.
            CreateStiffenerCapacityModels(panel, trvBhdPcPanel, compartments2d, projection);
        }
        private static Dictionary<Epp, List<Compartment>> MapEppsToCompartments(this Panel panel,
            IList<ICompartment2D> compartments2d, Projection2D projection)
        {
            var eppCompartmentMap = new Dictionary<Epp, List<Compartment>>();
            foreach (var epp in panel.Epps)
            {
                // Each Epp is located by a point just inside one of its face edges. Epps with no
                // compartment there are left out of the map, and CreateEppCapacityModel then gives
                // them an empty compartment list.
                var compartments = epp.GetCompartments(compartments2d, projection);
                if (compartments != null && compartments.Count > 0)
                {
                    eppCompartmentMap[epp] = compartments;
                }
            }

            return eppCompartmentMap;
        }

        /// <summary>
        ///     Creates the stiffener capacity models.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="trvBhdPcPanel">The pc panel.</param>
        /// <param name="projection">The projection.</param>
        private static void CreateStiffenerCapacityModels(Panel panel, TrvBhdPcPanel trvBhdPcPanel, IList<ICompartment2D> compartments2d, Projection2D projection)
        {
            // Invalid stiffeners are skipped. The capacity stiffener is created lazily, the first
            // time a span plate intersection or a connection is met.
            foreach (var stiffener in panel.GetAllValidStiffeners())
            {
                TrvBhdPcStiffener pcStiffener = null;
                foreach (var span in stiffener.StiffenerSpanPlateIntersections)
                {
                    if (pcStiffener == null)
                    {
                        pcStiffener = new TrvBhdPcStiffener { Stiffener = stiffener, StiffenerSpans = new List<IPcStiffenerSpan>(), PcStiffenerConnections = new List<IPcStiffenerConnection>(), ScriptId = trvBhdPcPanel.CreateStiffenerScriptId(stiffener), PcPanel = trvBhdPcPanel };
                    }
                    CreateStiffenerSpanCapacityModel(span, pcStiffener, trvBhdPcPanel, compartments2d, projection);
                }

                foreach (var connection in stiffener.StiffenerConnectionConcepts)
                {
                    if (pcStiffener == null)
                    {
                        pcStiffener = new TrvBhdPcStiffener { Stiffener = stiffener, StiffenerSpans = new List<IPcStiffenerSpan>(), PcStiffenerConnections = new List<IPcStiffenerConnection>(), ScriptId = trvBhdPcPanel.CreateStiffenerScriptId(stiffener), PcPanel = trvBhdPcPanel };
                    }
                    // The connection's own name becomes its id in the capacity model.
                    CreateStiffenerConnectionCapacityModel(connection, pcStiffener, connection.Name);
                }
                // A stiffener is added to the panel only when at least one span model was made. A
                // stiffener with only connections, or whose spans were all rejected, is dropped
                // along with its connection models.
                if (pcStiffener?.StiffenerSpans != null && pcStiffener.StiffenerSpans.Count > 0)
                {
                    trvBhdPcPanel.PcStiffeners.Add(pcStiffener);
                }
            }
        }


        private static TrvBhdPcPlate GetAttachedPlate(Point3D point, TrvBhdPcPanel trvBhdPcPanel,
            Projection2D projection)
        {
            // The point is projected once. For each capacity plate, a face's 3D bounding box acts
            // as a quick filter before the exact 2D point-in-polygon test on the face boundary in
            // the projection plane.
            var point2D = Convert(projection, point);
            foreach (var pcPlate in trvBhdPcPanel.PcPlates.Where(a => a is TrvBhdPcPlate).Cast<TrvBhdPcPlate>())
            {
                foreach (var face in pcPlate.Plate.Faces.SelectMany(a => a.Faces))
                {
                    if (face.GetBoundingBox().Includes(point, Tolerance.Snap))
                    {
                        var points = new List<IPoint2D>();
                        foreach (var p in face.GetPointListFromBoundary())
                        {
                            points.Add(Convert(projection, p));
                        }
                        if (Polygon2D.IsPointInPolygon(points, point2D))
                        {
                            // The first plate whose face contains the point wins. Null is returned
                            // when none does.
                            return pcPlate;
                        }
                    }
                }
            }

            return null;
        }

        private static void CreateStiffenerSpanCapacityModel(StiffenerSpanPlateIntersection stiffenerSpanPlateIntersection,
            TrvBhdPcStiffener trvBhdPcStiffener, TrvBhdPcPanel trvBhdPcPanel, IList<ICompartment2D> compartments2d, Projection2D projection)
        {
            // The attached plate is found at the midpoint of this piece of the span, not of the
            // whole span.
            var attachedPlate = GetAttachedPlate(stiffenerSpanPlateIntersection.MidPoint,
                trvBhdPcPanel, projection);
            // Pieces with no plate beneath them, and spans with loose ends, produce no span model.
            if (attachedPlate == null)
            {
                return;
            }

            if (stiffenerSpanPlateIntersection.StiffenerSpan.HasLooseEnds)
                return;

            // The midpoint of the whole stiffener span, not of this piece, is used for the
            // compartment lookup and the load calculation point.
            var midPoint = GetMidPoint(stiffenerSpanPlateIntersection.StiffenerSpan);
            Compartment currentCompartment;
            Compartment adjacentCompartment;
            GetCompartmentsStiffenerSpan(stiffenerSpanPlateIntersection.StiffenerSpan, midPoint,
                compartments2d, projection, out currentCompartment, out adjacentCompartment);

            double spacing, span, shearSpan, bendingSpan;
            // Spacing, span and the effective bending and shear spans are taken from the whole
            // stiffener span, so every piece of one span gets the same values.
            TrvBhdOrGlobalModelLongStiffenerSpanCalculator.
                GetValues(stiffenerSpanPlateIntersection.StiffenerSpan, out spacing, out span, out bendingSpan, out shearSpan);
            
            trvBhdPcStiffener.StiffenerSpans.Add(CreateTrvBhdPcStiffenerSpan(stiffenerSpanPlateIntersection, trvBhdPcStiffener, trvBhdPcStiffener.PcPanel,trvBhdPcStiffener.ScriptId,
                                trvBhdPcStiffener.Stiffener, spacing, span, shearSpan, bendingSpan, attachedPlate, currentCompartment,
                                    adjacentCompartment, midPoint, stiffenerSpanPlateIntersection.StartPoint, stiffenerSpanPlateIntersection.EndPoint, stiffenerSpanPlateIntersection.StiffenerSpan.StartPoint,
                                        stiffenerSpanPlateIntersection.StiffenerSpan.EndPoint));
        }

        private static void CreateStiffenerConnectionCapacityModel(StiffenerConnectionConcept stiffenerConnectionConcept,
            TrvBhdPcStiffener trvBhdPcStiffener, string connectionId)
        {
            trvBhdPcStiffener.PcStiffenerConnections.Add(
                CreateTrvBhdPcStiffenerConnection(stiffenerConnectionConcept, trvBhdPcStiffener, connectionId));
        }

        private static Point3D GetMidPoint(StiffenerSpan span)
        {
            // A null span gives a default-constructed point instead of an exception.
            if (span == null) return new Point3D();
            return Point3D.Interpolate(span.StartPoint, span.EndPoint, 0.5);
        }

        private static void GetCompartmentsStiffenerSpan(StiffenerSpan span, Point3D point,
            IList<ICompartment2D> compartments2d, Projection2D projection,
            out Compartment currentCompartment, out Compartment adjacentCompartment)
        {
            // Candidates are the compartments whose 2D cells contain the span midpoint in the
            // bulkhead plane. A copy of the point moved 1 cm off the bulkhead then decides which
            // candidate is the current compartment and which is the adjacent one.
            var compartments = GetCompartments(point, compartments2d, projection);            
            var pointForCompartmentCalculations = GetPointForCompartmentCalculation(span, point);
            currentCompartment = null;
            adjacentCompartment = null;
            foreach (var compartment in compartments)
            {
                // The first candidate containing the moved point is current, and the first not
                // containing it is adjacent. If the point lies in only one compartment, the
                // adjacent one stays null.
                if (currentCompartment != null && adjacentCompartment != null)
                    break;
                var pointIsInsideCompartment = compartment.PointInsideCompartment(pointForCompartmentCalculations);
                if (pointIsInsideCompartment && currentCompartment == null)
                {
                    currentCompartment = compartment;
                }
                else if (!pointIsInsideCompartment && adjacentCompartment == null)
                {
                    adjacentCompartment = compartment;
                }
            }
        }

        private static bool PointInsideCompartment(this Compartment compartment, Point3D point)
        {
            foreach (var cell in compartment.Cells)
            {
                // The test uses cell bounding boxes with snap tolerance, so a point inside a
                // cell's box counts even if it is outside the cell.
                if (cell.GetBoundingBox().Includes(point, Tolerance.Snap))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Point used to decide which compartment is this part of.
        /// </summary>
        /// <param name="span">Span.</param>
        /// <param name="point">Point.</param>
        /// <returns></returns>
        private static Point3D GetPointForCompartmentCalculation(StiffenerSpan span, Point3D point)
        {
            // With an undefined web direction the point is returned unmoved, and the compartment
            // test then runs on the bulkhead plane itself.
            var webDir = span.WebDirection;
            if (!Vector3D.IsUndefined(webDir))
            {
                // just move point 1 cm inside compartment
                double len = 0.01;
                // Stiffeners on the secondary panel side flip the offset. For example, with a web
                // direction of +X a primary-side span tests the point 0.01 along +X and a
                // secondary-side span tests it 0.01 along -X.
                double lenOffset = span.ParentStiffener.PanelSideValue == PanelSides.Secondary ? -1 : 1;
                return point + webDir * len * lenOffset;
            }
            return point;
        }

        private static IPcStiffenerSpan CreateTrvBhdPcStiffenerSpan(StiffenerSpanPlateIntersection stiffenerSpanPlateIntersection,
            TrvBhdPcStiffener trvBhdPcStiffener,IPcPanel trvBhdPcPanel,  string scriptId, Stiffener stiffener,
            double spacing, double span, double shearSpan, double bendingSpan, IPcPlate attachedPlate,
            Compartment currentCompartment, Compartment adjacentCompartment, Point3D midPoint, Point3D startPoint, Point3D endPoint,
            Point3D startPointOfTotalSpan, Point3D endPointOfTotalSpan)
        {
            // The same new id is stored on the span plate intersection and on the span model, so
            // each can be matched to the other later.
            string spanId = TrvBhdPcObject.CreateStiffenerSpanId();

            // Important step. Create a reference between the 2D intersect span and 
            // the 3D intersect span. 
            stiffenerSpanPlateIntersection.CapacityModelSpanId = spanId;
            var trvBhdStifSpan = new TrvBhdPcStiffenerSpan
            {
                AttachedPlating = attachedPlate,
                StiffenerSpanPlateIntersection = stiffenerSpanPlateIntersection,
                Stiffener = stiffener,
                ScriptId = scriptId,
                SpanId = spanId,
                PcPanel = trvBhdPcPanel,
                PcStiffener = trvBhdPcStiffener,

                pcStartPoint = new PcPoint
                {
                    X = TrvBhdPcObject.ConvertMToMM(startPoint.X),
                    Y = TrvBhdPcObject.ConvertMToMM(startPoint.Y),
                    Z = TrvBhdPcObject.ConvertMToMM(startPoint.Z)
                },
                pcEndPoint = new PcPoint
                {
                    X = TrvBhdPcObject.ConvertMToMM(endPoint.X),
                    Y = TrvBhdPcObject.ConvertMToMM(endPoint.Y),
                    Z = TrvBhdPcObject.ConvertMToMM(endPoint.Z)
                },
                pcPointAtMiddleLength = new PcPoint
                {
                    X = TrvBhdPcObject.ConvertMToMM(midPoint.X),
                    Y = TrvBhdPcObject.ConvertMToMM(midPoint.Y),
                    Z = TrvBhdPcObject.ConvertMToMM(midPoint.Z)
                },
                Spacing = spacing,
                Span = span,
                EffectiveShearSpan = shearSpan,
                EffectiveBendingSpan = bendingSpan,
                CurrentCompartment = currentCompartment,
                AdjacentCompartment = adjacentCompartment
            };

            // LCP
            var lcp = new PcLoadCalculationPoint
            {
                pcPosition =new PcPoint
                {
                    X = TrvBhdPcObject.ConvertMToMM(midPoint.X),
                    Y = TrvBhdPcObject.ConvertMToMM(midPoint.Y),
                    Z = TrvBhdPcObject.ConvertMToMM(midPoint.Z)
                }
            };

            trvBhdStifSpan.PcLCP = lcp;
            // Called after PcLCP is set. It gets the ends of the whole stiffener span rather than
            // this piece's ends, and PrecomputeSlope runs only after the list has been made.
            trvBhdStifSpan.MakeLCPList(startPointOfTotalSpan, endPointOfTotalSpan);
            trvBhdStifSpan.PrecomputeSlope();

            return trvBhdStifSpan;
        }

        private static IPcStiffenerConnection CreateTrvBhdPcStiffenerConnection(StiffenerConnectionConcept stiffenerConnectionConcept,
            TrvBhdPcStiffener trvBhdPcStiffener, string connectionId)
        {
            return new TrvBhdPcStiffenerConnection(trvBhdPcStiffener, stiffenerConnectionConcept, connectionId);
        }

        private static List<Point2D> GetBoundaryPolygon2d(this Epp epp, Projection2D projection)
        {
            List<Point3D> boundaryPolygonPoints3d = epp.GetBoundaryPolygonPoints();
            // Two or fewer points cannot enclose an area, and null makes CreateEppCapacityModel
            // skip this Epp.
            if (boundaryPolygonPoints3d.Count <= 2) return null;

            // Local x and y of the projection are kept and local z is dropped.
            List<Point2D> boundaryPolygon2d = boundaryPolygonPoints3d.Select(p => Convert(projection, p)).ToList();

            // make sure polygon is arranged in a clockwise direction
            if (!Polygon2D.ArePointsInClockwiseDirection(boundaryPolygon2d))
            {
                boundaryPolygon2d.Reverse();
            }

            // Points lying on edges are removed with a tolerance of 0.002, so the later rectangle
            // fit works on real corners only.
            Polygon2D.RemovePointsOnEdges(boundaryPolygon2d, 0.002);

            return boundaryPolygon2d;
        }

        private static Point3D GetPointInside(this Epp epp)
        {
            // Walks faces, then their reference faces, then the edges. It returns a point 0.01
            // from the midpoint of the first edge whose face direction is neither null, zero nor
            // undefined.
            double len = 0.01;
            Point3D point3d = new Point3D();
            Vector3DS vectorout = default(Vector3DS);
            foreach (var face in epp.Faces)
                foreach (var refFace in face.Faces)
                    foreach (var edge in refFace.Edges)
                    {
                        point3d = edge.GetMidPoint();
                        refFace.GetFaceDirectionOnEdge(point3d, edge, out vectorout, 0.0);
                        if (!vectorout.Equals((Vector3DS)Vector3D.Null) && !vectorout.Equals((Vector3DS)Vector3D.Zero) &&
                            !vectorout.Equals((Vector3DS)Vector3D.Undefined))
                            return new Point3D(point3d.X + vectorout.X * len, point3d.Y + vectorout.Y * len, point3d.Z + vectorout.Z * len);
                    }

            // If no edge gives a usable direction, a default-constructed point is returned. The
            // caller checks it with Point3D.IsUndefined.
            return new Point3D();
        }

        private static List<Compartment> GetCompartments(Point3D point, IList<ICompartment2D> compartments2d,
            Projection2D projection)
        {
            var list = new List<Compartment>();
            Point2D pt2d = Convert(projection, point);
            foreach (var compartment2D in compartments2d
                .Where(a => a is Compartment2D).Cast<Compartment2D>())
            {
                // Only compartments with a CsisReference are considered. Duplicates are judged by
                // the 3D compartment, so the same compartment cut at both sampling offsets is
                // listed once.
                if (compartment2D.Compartment3D.CsisReference != null && !list.Contains(compartment2D.Compartment3D))
                {
                    // The first cell polygon containing the point is enough, and the loop stops
                    // there.
                    foreach (var cell2D in compartment2D.Cells)
                    {
                        if (Polygon2D.IsPointInPolygon(cell2D.CreatePolygonPoints(), pt2d))
                        {
                            list.Add(compartment2D.Compartment3D);
                            break;
                        }
                    }
                }
            }

            return list;
        }

        private static List<Compartment> GetCompartments(this Epp epp, IList<ICompartment2D> compartments2d, Projection2D projection)
        {
            var point = epp.GetPointInside();
            if (!Point3D.IsUndefined(point))
            {
                return GetCompartments(point, compartments2d, projection);
            }
            return new List<Compartment>();
        }

        private static Point2D Convert(Projection2D projection, Point3D p3d)
        {
            // Local z, the offset from the projection plane, is dropped.
            var proj2d = projection.WorldToLocal.Transform(p3d);
            return new Point2D(proj2d.X, proj2d.Y);
        }

        /// <summary>
        ///     Creates the epp capacity model.
        /// </summary>
        /// <param name="epp">The epp.</param>
        /// <param name="projection">The projection.</param>
        /// <param name="eppCompartmentMap">Epps to compartment map.</param>
        /// <returns></returns>
        private static TrvBhdEpp CreateEppCapacityModel(this Epp epp, Projection2D projection, Dictionary<Epp, List<Compartment>> eppCompartmentMap)
        {
            // Epps with fewer than three boundary points, or with an area below SnapSquared, get
            // no model and return null.
            var boundaryPolygonPoints2d = epp.GetBoundaryPolygon2d(projection);
            var area = epp.GetArea();

            if (boundaryPolygonPoints2d == null || area < Tolerance.SnapSquared)
            {
                return null;
            }
            List<Point2D> equivalentRectanglePoints;
            // The rectangle fitted to the polygon and the Epp's true area is stored both on the
            // Epp and on the new model.
            Polygon2D.CreateEquivalentRectangle(boundaryPolygonPoints2d, area, out equivalentRectanglePoints);
            epp.EquivalentRectangle = equivalentRectanglePoints;

            if (eppCompartmentMap.ContainsKey(epp))
            {
                // Compartment names are written only for mapped Epps. An unmapped Epp keeps
                // whatever CompartmentName it already had.
                epp.CompartmentName = eppCompartmentMap[epp].Select(a => a.Name).ToList();
            }

            var trvBhdEpp = new TrvBhdEpp
            {
                EquivalentRectangle = equivalentRectanglePoints,
                AttachedCompartments = eppCompartmentMap.ContainsKey(epp) ? eppCompartmentMap[epp] : new List<Compartment>(),
                Epp = epp
            };

            return trvBhdEpp;
        }

        public static void CalculateEppCapacityModelValuesPoseidon(List<Point2D> polygonPoints, double area,
            out List<Point2D> rectanglePoints)
        {
            // first create bounding rectangle of epp
            Polygon2D.GetBoundingRectangle(polygonPoints, out rectanglePoints);

            // now check if there are special geometric cases
            if (!HasEppTriangularShapePoseidon(polygonPoints, ref rectanglePoints, area)
                && !AreTwoEdgesParallelPoseidon(polygonPoints, ref rectanglePoints, area))
            {
                // no special cases found, so create a rectangle
                Polygon2D.CreateEquivalentRectangleFromBoundingRectangle(polygonPoints, area, ref rectanglePoints);
            }
        }

        /// <summary>
        ///     Determine if epp has triangular shape, and if so, aligns the rectangle nicely onto two sides.
        /// </summary>
        /// <param name="polygonPoints">The polygon points.</param>
        /// <param name="rectanglePoints">The rectangle points.</param>
        /// <param name="area">The area.</param>
        /// <returns></returns>
        private static bool HasEppTriangularShapePoseidon(List<Point2D> polygonPoints,
            ref List<Point2D> rectanglePoints, double area)
        {
            // check if polygon has triangular shape
            // count number of times vertices are at acute angles
            int numAcuteAngles = 0;
            // Stays -1 unless exactly one qualifying vertex coincides, within snap, with a corner
            // of the bounding rectangle.
            int idxVertexAtOppositeRectangleCorner = -1;
            for (int idx = 0; idx < polygonPoints.Count; idx++)
            {
                // Indices wrap around, so the first and last vertices are neighbours.
                int idxNext = idx == polygonPoints.Count - 1 ? 0 : idx + 1;
                int idxPrev = idx == 0 ? polygonPoints.Count - 1 : idx - 1;
                Vector2D dirNext = polygonPoints[idxNext] - polygonPoints[idx];
                Vector2D dirPrev = polygonPoints[idx] - polygonPoints[idxPrev];
                // A vertex counts when the incoming and outgoing edge directions have a dot
                // product not below minus snap, so right angles are included. More than one such
                // vertex cancels the triangle case.
                if (Vector2D.DotProduct(dirNext, dirPrev) >= -Tolerance.Snap)
                {
                    numAcuteAngles++;
                    if (numAcuteAngles > 1)
                    {
                        idxVertexAtOppositeRectangleCorner = -1;
                        break;
                    }

                    // Compares the vertex with the four bounding-rectangle corners, so
                    // rectanglePoints must hold at least four points.
                    for (int i = 0; i < 4; i++)
                    {
                        if (polygonPoints[idx].DistanceTo(rectanglePoints[i]) <= Tolerance.Snap)
                        {
                            idxVertexAtOppositeRectangleCorner = i;
                            break;
                        }
                    }
                    // vertex must be at an angle and share a corner with the bounding rectangle
                    // also, only one such vertex is allowed
                }
            }
            // do adjustments to make sure epp is aligned nicely with bounding rectangle
            if (idxVertexAtOppositeRectangleCorner >= 0)
            {
                // create a list of points
                Vector2D dirAlongRectWidth = rectanglePoints[1] - rectanglePoints[0];
                // Corner 0 is the origin, corner 1 lies along the width, corner 3 along the height
                // and corner 2 is opposite, following the two directions defined here.
                Vector2D dirAlongRectHeight = rectanglePoints[3] - rectanglePoints[0];
                double widthRect = dirAlongRectWidth.Length;
                double heightRect = dirAlongRectHeight.Length;
                dirAlongRectWidth.Normalize();
                dirAlongRectHeight.Normalize();
                // Height times width equals the area. For example, a 4 by 2 bounding rectangle
                // around a triangle of area 4 gives height sqrt(4*4/2), about 2.83, and width
                // 2*2.83/4, about 1.41, whose product is 4.
                double height = Math.Sqrt(area * widthRect / heightRect);
                double width = heightRect * height / widthRect;
                // The directions are negated so the rectangle grows from the matched corner into
                // the bounding rectangle: corners 1 and 2 flip the width direction, and corners 2
                // and 3 flip the height direction.
                if (idxVertexAtOppositeRectangleCorner == 1 || idxVertexAtOppositeRectangleCorner == 2)
                    dirAlongRectWidth.Negate();
                if (idxVertexAtOppositeRectangleCorner == 2 || idxVertexAtOppositeRectangleCorner == 3)
                    dirAlongRectHeight.Negate();
                rectanglePoints = Polygon2D.CreateRectangle(rectanglePoints[idxVertexAtOppositeRectangleCorner], height,
                    dirAlongRectWidth, width, dirAlongRectHeight);
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Determine if epp has two edges that are parallel.
        /// </summary>
        /// <param name="polygonPoints">The polygon points.</param>
        /// <param name="rectanglePoints">The rectangle points.</param>
        /// <param name="area">The area.</param>
        /// <returns></returns>
        private static bool AreTwoEdgesParallelPoseidon(List<Point2D> polygonPoints,
            ref List<Point2D> rectanglePoints, double area)
        {
            // check if there are two long parallel sides and two short ones
            if (polygonPoints.Count != 4)
            {
                // Only four-sided polygons can qualify, and anything else falls through to the
                // other fits.
                return false;
            }

            // A large starting value, so the first qualifying edge is always taken.
            double minDistOppVertex = 1e8;
            int idxBestEdge = -1;
            // Two base edges from vertex 0 are tried: 0 to 1, opposite vertex 3, and 0 to 3,
            // opposite vertex 1. Vertex 2 is always the third vertex. An edge qualifies when both
            // other vertices lie at the same nonzero distance from its line.
            for (int i = 0; i <= 1; i++)
            {
                int idxEdgeStart = 0;
                int idxEdgeEnd = i == 0 ? 1 : 3;
                int idxOppVertex = i == 0 ? 3 : 1;
                int idxThirdVertex = 2;

                double dist1 = 0, opp1 = 0;
                Polygon2D.DistancePointStraightLine2d(polygonPoints[idxEdgeStart], polygonPoints[idxEdgeEnd], polygonPoints[idxOppVertex], out dist1, out opp1);
                double dist2 = 0, opp2 = 0;
                Polygon2D.DistancePointStraightLine2d(polygonPoints[idxEdgeStart], polygonPoints[idxEdgeEnd], polygonPoints[idxThirdVertex], out dist2, out opp2);
                if (Math.Abs(dist1 - dist2) <= Tolerance.Snap && Math.Abs(dist2) > Tolerance.Snap)
                {
                    // check overlap of two opposite edges
                    double fullLength = (polygonPoints[idxEdgeEnd] - polygonPoints[idxEdgeStart]).Length;
                    // The projections of the two other vertices along the base edge must not lie
                    // wholly before its start or wholly beyond its end. Among qualifying edges,
                    // the one with the smaller strip width wins.
                    if (!(Math.Max(opp1, opp2) < -Tolerance.Snap) &&
                        !(Math.Min(opp1, opp2) > fullLength + Tolerance.Snap) &&
                        Math.Abs(dist2) < minDistOppVertex)
                    {
                        minDistOppVertex = Math.Abs(dist2);
                        idxBestEdge = i;
                    }
                }
            }
            if (idxBestEdge >= 0)
            {
                // The qualifying test is repeated for the chosen edge to get its distances and
                // projections again.
                int idxEdgeStart = 0;
                int idxEdgeEnd = idxBestEdge == 0 ? 1 : 3;
                int idxOppVertex = idxBestEdge == 0 ? 3 : 1;
                int idxThirdVertex = 2;
                double dist1 = 0, opp1 = 0;
                Polygon2D.DistancePointStraightLine2d(polygonPoints[idxEdgeStart], polygonPoints[idxEdgeEnd], polygonPoints[idxOppVertex], out dist1, out opp1);
                double dist2 = 0, opp2 = 0;
                Polygon2D.DistancePointStraightLine2d(polygonPoints[idxEdgeStart], polygonPoints[idxEdgeEnd], polygonPoints[idxThirdVertex], out dist2, out opp2);
                if (Math.Abs(dist1 - dist2) <= Tolerance.Snap && Math.Abs(dist2) > Tolerance.Snap)
                {
                    double fullLength = (polygonPoints[idxEdgeEnd] - polygonPoints[idxEdgeStart]).Length;
                    if (!(Math.Max(opp1, opp2) < -Tolerance.Snap) &&
                        !(Math.Min(opp1, opp2) > fullLength + Tolerance.Snap))
                    {
                        // The covered extent runs from the smallest to the largest of 0, the edge
                        // length and the two projections.
                        double overlapMin = Math.Min(0, Math.Min(opp1, opp2));
                        double overlapMax = Math.Max(opp1, Math.Max(opp2, fullLength));
                        Vector2D edgeDir = polygonPoints[idxEdgeEnd] - polygonPoints[idxEdgeStart];
                        edgeDir.Normalize();
                        // The side direction is the part of the vector from vertex 0 to vertex 2
                        // that is perpendicular to the base edge, so it points across the strip.
                        Vector2D sideDir = polygonPoints[idxThirdVertex] - polygonPoints[idxEdgeStart] - opp2 * edgeDir;
                        sideDir.Normalize();
                        double overlapLength = overlapMax - overlapMin;
                        double absDist1 = Math.Abs(dist2);
                        Point2D midPoint = new Point2D(
                            polygonPoints[idxEdgeStart].X + (overlapMin + overlapLength / 2.0) * edgeDir.X,
                            polygonPoints[idxEdgeStart].Y + (overlapMin + overlapLength / 2.0) * edgeDir.Y);
                        // The rectangle keeps the strip width as one side and area divided by
                        // strip width as the other. For example, edge length 2, strip 0.5 and area
                        // 1 give an extent of 2, which is not below 0.5, so the edge-direction
                        // side is 2 and the cross side is 0.5.
                        Vector2D dirAlongWidth = overlapLength < absDist1 ? sideDir : edgeDir;
                        Vector2D dirAlongHeight = overlapLength < absDist1 ? edgeDir : sideDir;
                        double height = overlapLength < absDist1 ? absDist1 : (area / absDist1);
                        double width = overlapLength < absDist1 ? (area / absDist1) : absDist1;
                        // The midpoint is moved back along the edge by half the rectangle's extent
                        // in that direction. In the example, the midpoint at 1 moves back by 1, so
                        // the rectangle starts at the edge start.
                        if (overlapLength < absDist1)
                        {
                            midPoint.X -= width * edgeDir.X / 2;
                            midPoint.Y -= width * edgeDir.Y / 2;
                        }
                        else
                        {
                            midPoint.X -= height * edgeDir.X / 2;
                            midPoint.Y -= height * edgeDir.Y / 2;
                        }
                        rectanglePoints = Polygon2D.CreateRectangle(midPoint, height, dirAlongWidth, width,
                            dirAlongHeight);
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Gets the pos codes for this epp.
        /// </summary>
        /// <param name="epp">This epp.</param>
        /// <param name="panel">Panel the epp is created for.</param>
        /// <param name="posCode">Pos code.</param>
        /// <param name="girderCode">Girder code.</param>
        public static void GetPosCodes(this Epp epp, Panel panel, out MEnumLevel1 posCode, out MEnumLevel2 girderCode)
        {
            // A null Epp or panel yields the default codes instead of an exception.
            if (epp == null || panel == null)
            {
                posCode = default(MEnumLevel1);
                girderCode = default(MEnumLevel2);
                return;
            }
            var ttb = panel.StructuralPart as TransverseBulkheadPart;
            // Transom bulkheads always get TransomFloor with the default girder code, without any
            // geometric lookup.
            if (ttb != null && ttb.BulkheadType == TransverseBulkheadTypes.Transom)
            {
                posCode = MEnumLevel1.TransomFloor;
                girderCode = default(MEnumLevel2);
            }
            else
            {
                EnumSurfaceFunctionType surfaceFunctionType = default(EnumSurfaceFunctionType);
                EnumSurfaceFunctionTypeLevel2 enumSurfaceFunctionTypeLevel2 = default(EnumSurfaceFunctionTypeLevel2);
                GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetPositionCode(epp, panel, out surfaceFunctionType, out enumSurfaceFunctionTypeLevel2);
                // The casts carry the numeric value across, so each position enum pair must share
                // its underlying values.
                posCode = (MEnumLevel1)surfaceFunctionType;
                girderCode = (MEnumLevel2)enumSurfaceFunctionTypeLevel2;
            }
        }

        /// <summary>
        /// Gets the pos codes for this stifener span.
        /// </summary>
        /// <param name="span">this span.</param>
        /// <param name="posCode">Pos code.</param>
        /// <param name="girderCode">Redefined beam code.</param>
        public static void GetPosCodes(this StiffenerSpan span, out MEnumLevel1 posCode, out MEnumLevel2 girderCode)
        {
            if (span == null)
            {
                posCode = default(MEnumLevel1);
                girderCode = default(MEnumLevel2);
                return;
            }

            // The transom test uses the part of the span's parent stiffener. It assumes the span
            // has a parent stiffener, because only a null span is guarded.
            var ttb = span.ParentStiffener.ParentPart as TransverseBulkheadPart;
            if (ttb != null && ttb.BulkheadType == TransverseBulkheadTypes.Transom)
            {
                posCode = MEnumLevel1.TransomFloor;
                girderCode = default(MEnumLevel2);
            }
            else
            {
                EnumSurfaceFunctionType surfaceFunctionType = default(EnumSurfaceFunctionType);
                EnumSurfaceFunctionTypeLevel2 enumSurfaceFunctionTypeLevel2 = default(EnumSurfaceFunctionTypeLevel2);
                GALDALOR.Commons.StructuralModel.Helpers.Utilities.GetPositionCode(span, out surfaceFunctionType, out enumSurfaceFunctionTypeLevel2);

                posCode = (MEnumLevel1)surfaceFunctionType;
                girderCode = (MEnumLevel2)enumSurfaceFunctionTypeLevel2;
            }
        }

        /// <summary>
        ///     Creates the stiffener span plate intersections.
        /// </summary>
        /// <param name="trvBhdPart">The TTB.</param>
        private static void CreateStiffenerSpanPlateIntersectionsForTransverseBulkhead(this TransverseBulkheadPart trvBhdPart)
        {
            // Each panel rebuilds only its own stiffeners' span plate intersections.
            Parallel.ForEach(trvBhdPart.TransverseBulkheadPanels, new SurfaceGeometryParallelOptions(), panel =>
            {
                CreateStiffenerSpanPlateIntersectionsForPanel(panel);
            });
        }
        /// <summary>
        ///     Find the intersection points of all stiffeners in the model and adds
        ///     them to the stiffeners.
        /// </summary>
        private static void CreateStiffenerSpanPlateIntersectionsForPanel(this Panel panel)
        {
            var panelIntersection2D = panel.GetPanelIntersectionForStiffeners();
            // Returns before anything is cleared, so a panel without an intersection or without
            // plate stiffeners keeps its earlier span plate intersections.
            if (panelIntersection2D == null || panelIntersection2D.TrvPlatesStiffeners.Count <= 0)
                return;
            // Every stiffener of the panel, valid or not, loses its old span plate intersections
            // before the rebuild.
            foreach (var stiffener in panel.GetAllStiffeners())
            {
                stiffener.StiffenerSpanPlateIntersections.Clear();
            }
            // Only TrvPlateStiffener2DIntersect entries are processed. Each clears its own 2D list
            // and is rebuilt from its own stiffener.
            foreach (var stiffenerIntersect in panelIntersection2D.TrvPlatesStiffeners.Where(a => a is TrvPlateStiffener2DIntersect).Cast<TrvPlateStiffener2DIntersect>())
            {
                stiffenerIntersect.TrvPlateStiffenerSpanPlateIntersections.Clear();
                CreateStiffenerSpanPlateIntersection(stiffenerIntersect.Stiffener, stiffenerIntersect);
            }
        }
        /// <summary>
        /// For each stiffener create stiffener span plate intersections.
        /// </summary>
        /// <param name="stiffener">Stiffener</param>
        private static void CreateStiffenerSpanPlateIntersection(Stiffener stiffener, TrvPlateStiffener2DIntersect stiffenerIntersect)
        {
            // Split the stiffeners using plate intersections.
            // The output of this code is Stiffener Span Plate Intersections saved in the
            // IStiffener.
            foreach (var span in stiffener.Spans)
            {
                var spanStartPoint = span.GetStartPointOnStiffener();
                var spanEndPoint = span.GetEndPointOnStiffener();

                // Returns the span's start and end, plus interior plate boundary crossings,
                // ordered along the span. For example, crossings at 1.2 and 2.5 on a 4 long span
                // give the points 0, 1.2, 2.5 and 4, and so three pieces. An empty list gives no
                // pieces.
                var intersectionPoints = IntersectStiffenerWithPlateBoundaries(stiffener.Panel, spanStartPoint, spanEndPoint, span.WebDirection);

                // for each split wall create a stiffener span plate intersection
                for (int i = 1; i < intersectionPoints.Count; i++)
                {
                    // Each piece and its 2D mirror are created inside an InitializationScope
                    // opened with both flags set.
                    using (new InitializationScope(true, true))
                    {
                        var stiffenerSpanPlateIntersection = new StiffenerSpanPlateIntersection
                                                                 {
                                                                     StiffenerSpan = span,
                                                                     StartPoint = intersectionPoints[i - 1],
                                                                     EndPoint = intersectionPoints[i]
                                                                 };
                        stiffener.StiffenerSpanPlateIntersections.Add(stiffenerSpanPlateIntersection);
                        // The 2D mirror is added to the same intersect, so the 3D and 2D lists
                        // grow in step.
                        stiffenerIntersect.TrvPlateStiffenerSpanPlateIntersections.Add(
                            new TrvPlateStiffenerSpanPlateIntersection2D(stiffenerSpanPlateIntersection));
                    }
                }
            }
        }
        /// <summary>
        /// Intersecets this stiffener with boundaries of panel.
        /// </summary>
        /// <param name="panel">This panel.</param>
        /// <param name="startPoint">Start point of be stiffener.</param>
        /// <param name="endPoint">End Point.</param>
        /// <param name="webDirection">Web direction.</param>
        /// <returns></returns>
        private static List<Point3D> IntersectStiffenerWithPlateBoundaries(Panel panel, Point3D startPoint, Point3D endPoint, Vector3D webDirection)
        {
            // Without a web direction no plane can be built, and the span gets no pieces at all.
            if (Vector3D.IsUndefined(webDirection))
                return new List<Point3D>();
            // The plane contains the stiffener line and its web direction, so boundary curves
            // crossing the stiffener's web plane give the split points.
            var dir = Vector3D.CrossProduct(endPoint - startPoint, webDirection);

            PlaneObject plane = new PlaneObject();
            plane.PlaneType = EnumPlaneType.IntersectionPoint;
            plane.Normal = dir;
            plane.P1 = new PointObject(startPoint);

            // Keys are squared distances from the start. The sorted dictionary therefore returns
            // the points in order along the span, with the start at key 0 and the end at the full
            // squared length.
            var intersectionPoints = new SortedDictionary<double, Point3D>();
            intersectionPoints.Add(0, startPoint);
            double fullLenSquared = startPoint.DistanceToSquared(endPoint);
            intersectionPoints.Add(fullLenSquared, endPoint);
            IEnumerable<Curve> platesBoundaries = GetPlateBoundaryCurves(panel);

            var stiffenerBoundingBox = new BoundingBox(new[] { startPoint, endPoint });

            foreach (var curve in platesBoundaries)
            {
                // Curves whose bounding box neither overlaps nor touches the stiffener's box,
                // within 1, are skipped before the costly intersection.
                if (!curve.BoundingBox.IsOverlappingOrTouching(stiffenerBoundingBox, 1)) continue; // if bounding boxes not overlapping, no intersection may exist
                // Only the single intersection point returned for the start point is used, so a
                // curve crossing the plane more than once contributes one point.
                var curvePoint = curve.Intersect(plane, startPoint);
                if (curvePoint == null)
                    continue;

                double distToCrvPointSquared = startPoint.DistanceToSquared(curvePoint.Point3D);
                double distToCrvPointSquaredEnd = endPoint.DistanceToSquared(curvePoint.Point3D);
                // A point is kept only when it lies strictly between the two ends, more than snap
                // from each, and its key differs by at least SnapSquared from every existing key.
                // This keeps repeated crossings of shared edges from creating zero-length pieces.
                if ((distToCrvPointSquared > Tolerance.SnapSquared) && // avoid overlapping point
                    (distToCrvPointSquared < (fullLenSquared - Tolerance.SnapSquared)) &&// avoid overlapping with other end
                    (distToCrvPointSquaredEnd > Tolerance.SnapSquared) &&// avoid extending intersection points 
                    (distToCrvPointSquaredEnd < (fullLenSquared - Tolerance.SnapSquared)) &&// avoid extending intersection points
                    !intersectionPoints.Any(a => Math.Abs(a.Key - distToCrvPointSquared) < Tolerance.SnapSquared))
                {
                    intersectionPoints.Add(distToCrvPointSquared, curvePoint.Point3D);
                }

            }
            return intersectionPoints.Values.ToList();
        }

        private static IEnumerable<Curve> GetPlateBoundaryCurves(Panel panel)
        {
            // only get all boundaries of plates in this panel not in other groups

            HashSet<Curve> curveSet = new HashSet<Curve>();
            // Only valid plates of this panel's plate groups are used, and null plates are
            // skipped.
            foreach (var plate in panel.PlateGroups.SelectMany(group => group.GetValidPlates()).Where(p => p != null))
            {
                foreach (var refFace in plate.Faces)
                {
                    
                    foreach (var coEdge in refFace.Boundary.CoEdges)
                    {
                        // check if
                        // - another face shares this edge
                        // - that face belongs to the same plate (if not, that boundary can be skipped)
                        // The reason: inside a ssi, a plate is defined by multiple faces, but these are not actually on the plate.
                        if (coEdge.Edge.Faces.All(otherFace => otherFace == refFace || !plate.Faces.Contains(otherFace) ))
                        {
                            // An edge is kept unless another face of the same plate shares it. The
                            // HashSet keeps a curve that several kept edges share only once.
                            curveSet.Add(coEdge.Edge.Curve);
                        }
                    }
                }
            }

            return curveSet;
        }
    }
}
