/*
 * Builds 2D cross-sections of a structural part's panels against a projection plane. One path,
 * driven by an X position, fills a fresh Intersection2D. It does this from the cell topology and
 * from each panel's plate faces, stiffeners and cut-outs. A second path works through
 * Projection2D. It updates the PanelIntersection objects stored in each panel's
 * PanelIntersectionList, either by projecting panels that lie in the plane or by intersecting
 * panels that cross it. Both paths compute moulded points only after the panel intersections for
 * the plane exist. The static ShowIntersectionErrorMessages flag is shared state: Intersect saves
 * and restores it, while IntersectPanel sets it for each panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;


using GALDALOR.Commons.Plugin.Service.Model;
using  GALDALOR.Commons.SurfaceGeometry;
using  GALDALOR.Commons.SurfaceGeometry.Interfaces;
using  OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using  GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using  GALDALOR.Commons.Plugin.Interfaces.Projection2D;

using  GALDALOR.Commons.StructuralModel.Helpers.MouldedLine;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public partial class ScantlingsIntersectHelper
    {
        /// <summary>
        /// Returns a new Intersection2D that is not stored on any panel, so callers own the result
        /// and repeated calls do not touch the panels' PanelIntersectionList.
        /// </summary>
        public static Intersection2D IntersectXGeneral(IStructuralPart structuralPart, double xPositionInMeters)
        {
            Projection2D proj2D = GetXProjectionAt(xPositionInMeters);


            return GeneralIntersect(structuralPart, proj2D);
        }

        /// <summary>
        /// The projection is of type X and anchored at (x, 0, 0). For example, 12.5 gives an anchor
        /// point of (12.5, 0, 0), and only the X coordinate carries the position.
        /// </summary>
        public static Projection2D GetXProjectionAt(double xPositionInMeters)
        {
            Projection2D proj2D = new Projection2D();
            Point3D projectionPoint = new Point3D(xPositionInMeters, 0.0, 0.0);

            proj2D.SetProjection(EnumProjection.X, projectionPoint);
            return proj2D;
        }


        /// <summary>
        /// This is a part generic intersect method
        /// It will only intersect anything belonging directly to the Structural part
        /// </summary>
        /// <param name="structuralPart"></param>
        /// <returns></returns>
        private static Intersection2D GeneralIntersect(IStructuralPart structuralPart, Projection2D proj2D)
        {
            Intersection2D intersection2D = new Intersection2D();

            // Cell topology is intersected before the panels, so its results are already in the
            // container when the panel entries are appended.
            IntersectCellTopology(structuralPart as StructuralPartModel, intersection2D, proj2D);

            IntersectStructuralPartGeneral(structuralPart as StructuralPartModel, intersection2D, proj2D);

            // The helper gets a list copy of all panel intersections gathered above, so moulded
            // points must be computed last, once every panel has been added.
            MouldedLineHelper mouldedLineHelper = new MouldedLineHelper(intersection2D.Panels.ToList<IPanelIntersection>());
            mouldedLineHelper.ComputeMouldedPoints();

            return intersection2D;
        }


        private static void IntersectCellTopology(IGeometryPartConcept part, IIntersection2D intersect2D, Projection2D projection)
        {
            // Delegates to the overload taking the raw geometry part, with fixed option values.
            IntersectCellTopology(part.GetGeometryPart(), intersect2D, projection, false, 12, false, false);
        }



        private static void IntersectStructuralPartGeneral(StructuralPartModel structuralPart, IIntersection2D intersect2D, Projection2D projection)
        {
            // Every panel of every structural object gets exactly one entry, in object-then-panel
            // order. A panel that has no plate strakes or does not cross the plane still
            // contributes an empty PanelIntersection.
            foreach (StructuralObject structuralObject in structuralPart.StructuralObjects)
            {
                foreach (Panel panel in structuralObject.Panels)
                {
                    intersect2D.Panels.Add(GetGeneralPanelIntersection(structuralPart, projection, panel));
                }
            }
        }

        /// <summary>
        /// This is a generic intersect method where we simply compute the intersections
        /// with the structural object of this structural part (and not with a panel)
        /// </summary>
        /// <param name="structuralPart"></param>
        /// <param name="projection"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static PanelIntersection GetGeneralPanelIntersection(IStructuralPart structuralPart, Projection2D projection, Panel panel)
        {


            String name = String.Format("{0}_intersect_{1}", panel.Name, projection.P1);
            if (panel.RefSurfaces.Count > 0)
            {
                name = String.Format("{0}_intersect_{1}", panel.RefSurfaces.First().SurfaceName, projection.P1);
            }


            if ((panel.RefSurfaces.Count > 1))
            {
                Console.WriteLine("NB. panel {0} has several RefSurfaces.", panel.Name);
                for (int i = 1; i < panel.RefSurfaces.Count; i++)
                {
                    name = panel.RefSurfaces[i].SurfaceName + "_" + name;
                }

            }


            // The intersection keeps a back-link to the part, the panel and the panel's reference.
            // The reference is read by casting the panel to IReferencable<Guid>. The bending and
            // shear efficiencies are copied so that 2D consumers need not read them from the
            // panel.
            PanelIntersection panelIntersection = new PanelIntersection()
            {
                StructuralPart = structuralPart,
                SurfacesNames = panel.RefSurfaces.Select(b => b.SurfaceName).ToList(),
                Panel = panel,
                PanelReference = ((GALDALOR.Commons.ModelCore.IReferencable<Guid>)panel).GetReference(),
                Projection2D = projection,
                BendingEfficiency = panel.BendingEfficiency,
                ShearEfficiency = panel.ShearEfficiency,
                Name = panel.Name
            };

            IntersectGeneralPanelClassic(projection, panel, panelIntersection);

            return panelIntersection;
        }

        /// <summary>
        /// This is the base focsline product intersect method.
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="panel"></param>
        /// <param name="intersectionPanel"></param>
        private static void IntersectGeneralPanelClassic(Projection2D projection, Panel panel, PanelIntersection intersectionPanel)
        {

            // A panel without plate strakes yields an intersection with no faces, stiffeners or
            // cut-outs.
            if (panel.GetAllPlateStrakes().Count <= 0)
                return;

            BoundingBox boundingBox = panel.PlateTopology.GeometryPart.BoundingBox;
            // The test uses only the min and max corners of the plate bounding box, and both must
            // lie strictly on opposite sides beyond Tolerance.Snap. A panel lying in, or just
            // touching, the plane is therefore skipped.
            if (!IsCrossingPlane(projection.Plane, boundingBox.MinPoint, boundingBox.MaxPoint))
            {
                // return if panel is not crossing the projection plane
                // this is an expected situation if multiple panels are tried intersected using the same projection plane
                // not the case for focs
                return;
            }

            Curve moldedCurve;
            PlaneObject planeObject = projection.GetPlaneObject();
            // The molded curve is returned through the out parameter and segmented before
            // IntersectPlateFaces receives it.
            List<Face> plateFaces = panel.IntersectPlateTopology(planeObject, out moldedCurve);
            moldedCurve.CreateCurveSegments();

            // Plate faces are added first, then stiffeners, then cut-outs.
            IntersectPlateFaces(projection, panel, intersectionPanel, plateFaces, moldedCurve, false);

            IntersectStiffenersClassic(projection, panel, intersectionPanel);

            IntersectCutOutClassic(projection, panel, intersectionPanel);
        }

        private static void IntersectStiffenersClassic(Projection2D projection, Panel panel, PanelIntersection panelIntersection)
        {
            // Additional check in case cut is huge in X axis and stiffeners are on the other side, not cutting the projection plane
            BoundingBox boundingBoxStiffeners = panel.StiffenerTopology.GeometryPart.BoundingBox;
            // This check is looser than the plate check: a stiffener box that only touches the
            // plane still passes, so stiffeners lying on the plane boundary are not dropped.
            if (!projection.IsTouchingOrCrossingPlane(boundingBoxStiffeners.MinPoint, boundingBoxStiffeners.MaxPoint))
            {
                return;
            }

            PlaneObject planeObject = projection.GetPlaneObject();

            foreach (Stiffener stiffener in panel.LongitudinalStiffeners)
            {
                // A null result means the stiffener produced no section at this plane, and it is
                // skipped. Only longitudinal stiffeners get the web angle plate values copied onto
                // the 2D result.
                Stiffener2DIntersect stiffener2d = LongitudinalStiffenerIntersection(projection, stiffener, planeObject, panelIntersection);


                if (stiffener2d != null)
                {
                    stiffener2d.WebAnglePlateInDegrees = stiffener.WebAnglePlateInDegrees;
                    stiffener2d.HasWebAnglePlate = stiffener.HasWebAnglePlate;

                    panelIntersection.Stiffeners.Add(stiffener2d);
                }
            }

            foreach (Stiffener stiffener in panel.VerticalStiffeners)
            {
                // Vertical stiffeners go through the same intersection routine as longitudinal
                // ones but are added without the web angle plate data.
                Stiffener2DIntersect stiffener2d = LongitudinalStiffenerIntersection(projection, stiffener, planeObject, panelIntersection);
                if (stiffener2d != null)
                {
                    panelIntersection.Stiffeners.Add(stiffener2d);
                }
            }
        }

        private static void IntersectCutOutClassic(Projection2D projection, Panel panel, PanelIntersection intersectionPanel)
        {
            // Cut-outs are added only when the intersection has none yet, so calling this twice on
            // the same PanelIntersection does not duplicate them.
            if (panel.CutOuts.Count > 0
                && intersectionPanel.CutOuts.Count == 0)
            {
                // The X of the projection anchor selects which cut-outs are shown in this
                // cross-section.
                double xInMeters = projection.P1.X;

                foreach (CutOut cutOut in CutoutsToShowInCrossSection(panel.CutOuts.ToList<CutOut>(), xInMeters))
                {
                    double cutWidthInMeter = double.NaN;
                    Point3D middlePointInMeter = cutOut.MiddlePoint;

                    // Only a SimplifiedCutout supplies a width. Any other type is logged and keeps
                    // NaN, which makes the check below skip it.
                    if (cutOut is SimplifiedCutout)
                    {
                        cutWidthInMeter = ((SimplifiedCutout)cutOut).Breadth.ValueInMeter;
                    }
                    else
                    {
                        Console.WriteLine("Unknown CutOut type: " + cutOut);
                    }

                    if (!Point3D.IsUndefined(middlePointInMeter) && !Double.IsNaN(cutWidthInMeter))
                    {
                        // The start node holds the middle point's Y and Z as 2D coordinates, and
                        // the end node stores the width in both fields. For a middle point (30,
                        // 2.0, 5.5) with breadth 0.6, StartNode is (2.0, 5.5) and EndNode is (0.6,
                        // 0.6).
                        ICutOut2DIntersect cutOut2DIntersect = new CutOut2DIntersect()
                        {
                            StartNode = new Point2D() { X = middlePointInMeter.Y, Y = middlePointInMeter.Z, EditableMode = EditModeEnum.Free },
                            EndNode = new Point2D() { X = cutWidthInMeter, Y = cutWidthInMeter, EditableMode = EditModeEnum.EditOff }
                        };
                        intersectionPanel.CutOuts.Add(cutOut2DIntersect);
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the plane equation Ax+By+Cz+D at both points and reports a crossing only when
        /// the signs differ beyond ±Tolerance.Snap. For the plane A=1, B=0, C=0, D=-10, points at
        /// x=8 and x=12 give -2 and 2, so the result is true. A point exactly at x=10 gives 0, so
        /// the result is false.
        /// </summary>
        public static bool IsCrossingPlane(Plane plane, Point3D p1, Point3D p2)
        {
            double p1Location = plane.A * p1.X + plane.B * p1.Y + plane.C * p1.Z + plane.D;
            double p2Location = plane.A * p2.X + plane.B * p2.Y + plane.C * p2.Z + plane.D;

            if (p1Location > Tolerance.Snap && p2Location < -Tolerance.Snap)
                return true;
            if (p1Location < -Tolerance.Snap && p2Location > Tolerance.Snap)
                return true;
            return false;
        }

        public static void Intersect(IIntersection2D parentInt2D, StructuralPartModel part, bool computeMouldedLines = true, bool showErrorMessages = true)
        {
            // The previous flag value is restored in the finally block, so an exception during
            // intersection does not leave the caller's setting changed, even though IntersectPanel
            // writes the flag for each panel.
            bool previousShowIntersectionErrorMessages = ShowIntersectionErrorMessages;
            ShowIntersectionErrorMessages = showErrorMessages;

            try
            {
                Projection2D projection = parentInt2D.Projection as Projection2D;
                // Updates the intersections stored on the panels first, so the read that follows
                // sees results for this projection.
                IntersectStructuralPart(part, projection);

                // Force ScantlingsIntersectHelper which will intersect panels and surfaces
                var panelIntersections = part.GetPanelIntersections(parentInt2D.Projection);

                // Moulded points are computed across all panel intersections returned for the
                // projection, not only the ones changed here.
                if (computeMouldedLines)
                {
                    MouldedLineHelper mouldedLineHelper = new MouldedLineHelper(panelIntersections);
                    mouldedLineHelper.ComputeMouldedPoints();
                }
            }
            finally
            {
                ShowIntersectionErrorMessages = previousShowIntersectionErrorMessages;
            }
        }

        /// <summary>
        /// The given panel is intersected once for each structural object of the part whose
        /// ProjectionList contains the projection.
        /// </summary>
        public static void IntersectSinglePanel(StructuralPartModel part, Projection2D projection, Panel panelToIntersect)
        {
            IntersectStructuralPart(part, projection, panelToIntersect);
        }

        private static void IntersectStructuralPart(StructuralPartModel part, Projection2D projection, Panel panelToIntersect = null)
        {
            foreach (StructuralObject structuralObject in part.StructuralObjects)
            {
                // Structural objects that do not list this projection are skipped entirely, so
                // their panels keep whatever intersections they had.
                if (!structuralObject.ProjectionList.Contains(projection))
                    continue;

                List<Panel> affectedPanels;

                if (panelToIntersect == null)
                {
                    affectedPanels = GetPanelsToUpdate(structuralObject, projection);
                }
                else
                {
                    affectedPanels = new List<Panel>();
                    affectedPanels.Add(panelToIntersect);
                }
                foreach (Panel panel in affectedPanels)
                {
                    IntersectPanel(projection, panel);
                }
            }
        }
        /// <summary>
        /// Returns a list copy of all the object's panels, so every panel is reintersected.
        /// </summary>
        private static List<Panel> GetPanelsToUpdate(StructuralObject structuralObject, Projection2D projection)
        {
            return structuralObject.Panels.ToList();
        }

        /// <summary>
        /// This method creates a projection for the panel.
        /// It should be considered to be used together with 
        /// IntersectPanel, which includes both panels in the projections plane and panels crossing the projection plane.
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="panel"></param>
        public static void ProjectPanelAndIntersectingPanels(Projection2D projection, Panel panel,
            out List<Panel> otherPanelsInProjection, // Panels in the projection but still not intersecting
            out List<Panel> intersectedPanels, // Panels in the projection
            DateTime? lastIntersected = null // in last run,the plate strake could have been moved outside the production plane
            )
        {
            // A missing timestamp becomes DateTime.MinValue, so every panel counts as modified and
            // is processed.
            if (lastIntersected == null)
                lastIntersected = DateTime.MinValue;

            otherPanelsInProjection = new List<Panel>();
            intersectedPanels = new List<Panel>();
            // The main panel is refreshed with intersection disabled. It is therefore only
            // projected, or its stored intersection is cleared, and it is never cut by the plane
            // here.
            if (panel.LastModified > lastIntersected)
            {
                // Refresh the current position in the projection - it will not give an updated 
                // projection if done after the others are refreshed
                IntersectPanel(projection, panel, false);
            }

            PanelProjectionTypes panelProjectionType;
            Panel underlyingPanel;

            // if the projection is a "hole" then do not exclude intersections from the start
            EnumCoordinate coordinate = default; double valueInMeters = 0;
            // When the projection is a coordinate plane and the panel lies in it, the other panels
            // are projected in-plane with no underlying panel. Otherwise the other panels are
            // intersected against this panel as the underlying panel.
            bool standsingTheProjectionPlane = projection.IsCoordinatePlane(out coordinate, out valueInMeters) && panel.IsInProjection(projection);

            panelProjectionType = standsingTheProjectionPlane ? PanelProjectionTypes.InPlane : PanelProjectionTypes.Projection;
            underlyingPanel = standsingTheProjectionPlane ? null : panel;

            // This loop goes thru all panels that will intersect the plane. 
            List<PanelIntersection> newPanelIntersections = new List<PanelIntersection>();
            foreach (var otherPanel in panel.StructuralObject.Panels)
            {
                if (otherPanel == panel)
                    continue;

                // Panels whose LastModified is earlier than lastIntersected are skipped and keep
                // their previous intersection. An equal timestamp is still processed.
                if (otherPanel.LastModified < lastIntersected)
                    continue;

                PanelIntersection panelIntersection;
                // Geometry is requested here, so the 2D curves are rebuilt for each intersected
                // panel.
                ProjectionIntersectionResult result = IntersectPanel(projection, otherPanel, out panelIntersection, true, true, panelProjectionType, underlyingPanel);

                // Panels returning NoResult end up in neither output list.
                if (result == ProjectionIntersectionResult.ProjectedSuccessfully)
                {
                    otherPanelsInProjection.Add(otherPanel);
                }
                else if (result == ProjectionIntersectionResult.IntersectedSuccessfully)
                {
                    newPanelIntersections.Add(panelIntersection);
                }
            }
            // OfType<Panel> drops any entry whose Panel is null.
            intersectedPanels.AddRange(newPanelIntersections.Select(pi => pi.Panel).OfType<Panel>());

            // add moulded lines
            MouldedLineHelper mouldedLineHelper = new MouldedLineHelper(newPanelIntersections);
            mouldedLineHelper.ComputeMouldedPoints();

            List<Panel> panelsInProjection = otherPanelsInProjection.ToList();
            panelsInProjection.Add(panel);
            // The spans context gets the projected panels with the main panel appended last.
            panel.StructuralPart.StartNewAutoGeneratingSpansContext(panelsInProjection);
        }

        /// <summary>
        /// The Projection type checks IncludeInProjection, and the InPlane type checks
        /// IsInProjection. A null panel or projection always gives false.
        /// </summary>
        private static bool CanProjectPanel(Panel panel, Projection2D projection, PanelProjectionTypes type)
        {
            if (panel != null && projection != null)
            {
                return
                    type == PanelProjectionTypes.Projection && panel.IncludeInProjection(projection) ||
                    type == PanelProjectionTypes.InPlane && panel.IsInProjection(projection);
            }
            return false;
        }

        /// <summary>
        /// Method to intersect panel with spans
        /// </summary>
        /// <param name="projection">The projection describing the intersection plane</param>
        /// <param name="panel">The panel to intersect</param>
        /// <param name="allowIntersection">If checked - only panels intersecting the intersection plane will be intersected (excluding panels in the projection)</param>
        /// <param name="projectionType">If set to true the intersect method will project panels in the plane</param>
        /// <param name="underlyingPanel">Used when intesecting for instance supporting structure - the panel to intersect with that intersects the panel to intersect</param>
        private static void IntersectPanel(Projection2D projection, Panel panel, bool allowIntersection = true, PanelProjectionTypes projectionType = PanelProjectionTypes.Projection, Panel underlyingPanel = null)
        {
            PanelIntersection ignore;

            IntersectPanel(projection, panel, out ignore, false, allowIntersection, projectionType, underlyingPanel);
        }

        /// <summary>
        /// Outcomes are tried in this order: the underlying-panel cut, then projection, then plane
        /// intersection. Any path that finds no plate faces or no applicable mode clears the stored
        /// intersection for this plane, except when the panel is excluded from the 2D view.
        /// </summary>
        private static ProjectionIntersectionResult IntersectPanel(Projection2D projection, Panel panel, out PanelIntersection panelIntersection, bool intersectGeometry
            = false, bool allowIntersection = true, PanelProjectionTypes projectionType = PanelProjectionTypes.Projection, Panel underlyingPanel = null)
        {
            bool shouldIntersectGeometry = intersectGeometry;

            // A panel with no valid plates always has its 2D curves rebuilt, even if the caller
            // did not ask for geometry.
            if (!panel.GetAllValidPlates().Any())
            {
                shouldIntersectGeometry = true;
            }

            // The shared static flag is overwritten for each panel. Error messages are shown only
            // for parts that are ICrossSectionPart.
            ShowIntersectionErrorMessages = panel.StructuralPart is ICrossSectionPart;

            panelIntersection = null;
            // Excluded panels return before any clearing, so an intersection stored earlier for
            // this plane is left unchanged.
            if (!panel.ShouldIncludeIn2DView())
            {
                return ProjectionIntersectionResult.NoResult;
            }

            if (allowIntersection && underlyingPanel != null)
            {
                // In this mode the cut is taken between the underlying panel's plates and this
                // panel, not between the panel and the plane. The method returns here without
                // trying projection.
                List<Face> plateFaces = underlyingPanel.IntersectPlateTopology(panel, out var moldedCurves);

                if (plateFaces.Count > 0)
                {
                    panelIntersection = CreateNewOrPickExistingPanelIntersection(projection, panel);

                    if (shouldIntersectGeometry)
                    {
                        Create2DCurves(projection, panelIntersection, moldedCurves);
                    }

                    IntersectPlateFaces(projection, panel, panelIntersection, plateFaces, moldedCurves, true);

                    IntersectStiffeners(projection, underlyingPanel, panel, panelIntersection);

                    IntersectCutOuts(moldedCurves, panel.CutOuts.ToList<CutOut>(), panelIntersection);
                    return ProjectionIntersectionResult.IntersectedSuccessfully;
                }
                else
                {
                    ClearExistingProjection(projection, panel);
                }
                return ProjectionIntersectionResult.NoResult;
            }

            // Projection wins over plane intersection: a panel that can be projected is never cut
            // by the plane.
            if (CanProjectPanel(panel, projection, projectionType))
            {
                ProjectPanel(projection, panel, out panelIntersection);
                return ProjectionIntersectionResult.ProjectedSuccessfully;
            }
            // The plane object comes from IncludeIntersectionInProjection and is reused for the
            // plate cut and the stiffener cut.
            if (allowIntersection && panel.IncludeIntersectionInProjection(projection, out PlaneObject planeObject))
            {
                List<Face> plateFaces = panel.IntersectPlateTopology(planeObject, out List<Curve> moldedCurves);

                if (plateFaces.Count > 0)
                {
                    panelIntersection = CreateNewOrPickExistingPanelIntersection(projection, panel);
                    if (shouldIntersectGeometry)
                    {
                        Create2DCurves(projection, panelIntersection, moldedCurves);
                    }
                    IntersectPlateFaces(projection, panel, panelIntersection, plateFaces, moldedCurves, true);

                    IntersectStiffeners(projection, planeObject, panel, panelIntersection, moldedCurves);

                    IntersectCutOuts(moldedCurves, panel.CutOuts.ToList<CutOut>(), panelIntersection);
                    return ProjectionIntersectionResult.IntersectedSuccessfully;
                }
                else
                {
                    ClearExistingProjection(projection, panel);
                }
            }
            else
            {
                ClearExistingProjection(projection, panel);
            }
            return ProjectionIntersectionResult.NoResult;
        }

        /// <summary>
        /// Reuses the panel's stored intersection for this plane after clearing it. It then fills
        /// that intersection with valid plates, the seams of GeneralPlateGroups, stiffeners with
        /// their spans, cut-outs and surface geometry.
        /// </summary>
        private static void ProjectPanel(Projection2D projection, Panel panel, out PanelIntersection panelIntersection)
        {
            panelIntersection = CreateNewOrPickExistingPanelIntersection(projection, panel);

            foreach (PlateGroup plateGroup in panel.PlateGroups)
            {
                foreach (Plate plate in plateGroup.GetValidPlates())
                {
                    if (plate != null)
                    {
                        TrvPlate2DIntersect trvPlateIntersection = new TrvPlate2DIntersect(plate);
                        panelIntersection.TrvPlates.Add(trvPlateIntersection);
                    }
                }

                if (plateGroup is GeneralPlateGroup generalPlateGroup)
                {
                    foreach (PlateSeam plateSeam in generalPlateGroup.Seams)
                    {
                        var trvPlateSeam2DIntersect = new TrvPlateSeam2DIntersect(plateSeam, projection)
                        {
                            Label = "",
                            ToolTip = "Seam: " + plateSeam.Name
                        };
                        panelIntersection.TrvPlateSeams.Add(trvPlateSeam2DIntersect);
                    }
                }
            }

            foreach (StiffenerGroup stiffenerGroup in panel.StiffenerGroups)
            {
                foreach (Stiffener stiffener in stiffenerGroup.Stiffeners)
                {
                    // Every stiffener in a group gets the same tooltip. For example, group "L1"
                    // with 3 stiffeners gives "Stiffener: L1 Count of stiffeners: 3" on each of
                    // the three.
                    string toolTip = string.Format("Stiffener: {0} Count of stiffeners: {1}", stiffenerGroup.Name, stiffenerGroup.Stiffeners.Count);

                    TrvPlateStiffener2DIntersect trvPlateIntersection = new TrvPlateStiffener2DIntersect(stiffener, projection)
                    {
                        Label = "",
                        ToolTip = toolTip
                    };
                    CreateStiffenerSpanPlateIntersection(stiffener, trvPlateIntersection);

                    panelIntersection.TrvPlatesStiffeners.Add(trvPlateIntersection);
                }
            }

            foreach (var cutOut in panel.CutOuts)
            {
                if (cutOut != null)
                {
                    CutOut2DIntersect cutOut2DIntersect = new CutOut2DIntersect()
                    {
                        CutOut = cutOut,
                        Projection = projection
                    };
                    panelIntersection.CutOuts.Add(cutOut2DIntersect);
                }
            }

            // Scantling surfaces are built only when the panel has a surface concept, and all of
            // them use the first concept. The loop below uses every concept.
            SurfaceConceptBase surfaceConcept = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();

            if (surfaceConcept != null)
            {
                foreach (RefFace refFace in panel.GetAllFacesNotAttachedToPlate())
                {
                    foreach (Face facet in refFace.Faces)
                    {
                        TrvSurfaceScantling2DIntersect trvSurfaceScantling = new TrvSurfaceScantling2DIntersect(facet, projection, surfaceConcept);
                        panelIntersection.TrvSurfacesScantlings.Add(trvSurfaceScantling);
                    }
                }
            }

            // Use surface concepts on panel from here instead of ref faces
            foreach (SurfaceConceptBase surfaceConceptOnPanel in panel.GetSurfaceConceptsOnPanel())
            {
                foreach (Face faceInConceptSurface in surfaceConceptOnPanel.Surface.Faces)
                {
                    TrvSurfaceGeometry2DIntersect trvSurfacesConcept2DIntersect = new TrvSurfaceGeometry2DIntersect(faceInConceptSurface, projection, surfaceConceptOnPanel);
                    panelIntersection.TrvSurfacesGeometry.Add(trvSurfacesConcept2DIntersect);
                }
            }

            // Free edge limits are created only after all plates, stiffeners, cut-outs and
            // surfaces have been added to the intersection.
            CreateFreeEdgeLimits(projection, panelIntersection);
        }

        private static PanelIntersection CreateNewOrPickExistingPanelIntersection(Projection2D projection, Panel panel)
        {
            // Lookup is by PlaneEquals, so each panel keeps at most one intersection per plane.
            // Clear runs on new and reused entries alike, so the caller always starts from empty
            // content.
            PanelIntersection panelIntersection = panel.PanelIntersectionList.FirstOrDefault(p => p.Projection2D.PlaneEquals(projection));
            if (panelIntersection == null)
            {
                panelIntersection = new PanelIntersection()
                {
                    Name = GetProjectionName(projection, panel),
                    Panel = panel,
                    Projection2D = projection,
                };
                panel.PanelIntersectionList.Add(panelIntersection);
            }

            panelIntersection.Clear();

            return panelIntersection;
        }

        private static void ClearExistingProjection(Projection2D projection, Panel panel)
        {
            // The entry stays in PanelIntersectionList but is emptied. A missing entry is ignored.
            PanelIntersection panelIntersection = panel.PanelIntersectionList.FirstOrDefault(p => p.Projection2D.PlaneEquals(projection));
            panelIntersection?.Clear();
        }

        private static string GetProjectionName(Projection2D projection, Panel panel)
        {
            // Names have the form "<ScriptableName>_intersect_<P1>". For example, a panel "Deck1"
            // gives "Deck1_intersect_" followed by the text of P1.
            return String.Format("{0}_intersect_{1}", panel.ScriptableName, projection.P1);
        }
    }
}
