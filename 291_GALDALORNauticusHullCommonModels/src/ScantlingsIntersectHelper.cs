/*
 * Builds a 2D cross-section of a hull model at a cutting plane from both geometry parts and
 * structural parts. Each panel of each structural object yields a PanelIntersection, which is
 * filled in a fixed order: plate faces, longitudinal and vertical stiffeners, cut-outs, and one
 * representative transverse stiffener per stiffener group with its spacing and web angle.
 * Bounding-box tests against the plane skip panels whose plate or stiffener geometry cannot reach
 * it. A small BoundingCircle type tests overlap of boxes projected onto the Y-Z plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using log4net;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Commons.StructuralModelConcept;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public class ScantlingsIntersectHelper : GALDALOR.Commons.StructuralModel.Helpers.ScantlingsIntersectHelper
    {
        #region Public methods

        /// <summary>
        /// The position in metres is turned into an X-plane projection, then processed like the
        /// overload that takes a ready projection.
        /// </summary>
        public static Intersection2D IntersectX(IEnumerable<IGeometryPart> geometryParts, IEnumerable<IStructuralPart> structuralParts, double xPositionInMeters)
        {
            var proj2D = GetXProjectionAt(xPositionInMeters);
            return Intersect(geometryParts, structuralParts, proj2D);
        }

        public static Intersection2D IntersectX(IEnumerable<IGeometryPart> geometryParts, IEnumerable<IStructuralPart> structuralParts, Projection2D proj2D)
        {
            return Intersect(geometryParts, structuralParts, proj2D);
        }

        #endregion

        #region Private methodes

        private static Intersection2D Intersect(IEnumerable<IGeometryPart> geometryParts, IEnumerable<IStructuralPart> structuralParts, Projection2D proj2D)
        {
            var intersection = new Intersection2D();

            // Null collections are skipped. Only GeometryPartConceptModel and StructuralPartModel
            // instances are processed; parts of other types are silently ignored.
            if (geometryParts != null)
                foreach (var part in geometryParts.OfType<GeometryPartConceptModel>())
                {
                    IntersectCellTopology(part, intersection, proj2D);
                }

            if (structuralParts != null)
                foreach (var part in structuralParts.OfType<StructuralPartModel>())
                {
                    IntersectStructuralPart(part, intersection, proj2D);
                }

            return intersection;
        }

        private static void IntersectCellTopology(IGeometryPartConcept part, IIntersection2D intersect2D, Projection2D projection)
        {
            // Cell topology is always cut with the flag set to false and high resolution.
            IntersectCellTopology(part.GetGeometryPart(), intersect2D, projection, false, Resolution.High);
        }

        private static void IntersectStructuralPart(StructuralPartModel structuralPart, IIntersection2D intersect2D, Projection2D projection)
        {
            foreach (var structuralObject in structuralPart.StructuralObjects)
            {
                foreach (var panel in structuralObject.Panels)
                {
                    // Every panel adds an entry, even one that misses the plane; such an entry
                    // carries only the panel metadata and no faces or stiffeners.
                    intersect2D.Panels.Add(GetPanelIntersection(structuralPart, projection, panel));
                }
            }
        }
        private static PanelIntersection GetPanelIntersection(IStructuralPart structuralPart, Projection2D projection, GALDALOR.Commons.StructuralModel.Model.Panel panel)
        {
            // The id starts from the panel name, is replaced by the first reference surface name,
            // and is prefixed by each further surface. For surfaces S1, S2 and S3 this gives
            // "S3_S2_S1_intersect_" followed by the plane point.
            var id = string.Format("{0}_intersect_{1}", panel.Name, projection.P1);
            if (panel.RefSurfaces.Count > 0)
                id = string.Format("{0}_intersect_{1}", panel.RefSurfaces.First().SurfaceName, projection.P1);

            if (panel.RefSurfaces.Count > 1)
            {
                Console.WriteLine("NB. panel {0} has several RefSurfaces.", panel.Name);
                for (int i = 1; i < panel.RefSurfaces.Count; i++)
                {
                    id = panel.RefSurfaces[i].SurfaceName + "_" + id;
                }
            }
            var intersectionPanel = new PanelIntersection()
            {
                StructuralPart = structuralPart,
                SurfacesNames = panel.RefSurfaces.Select(a => a.SurfaceName).ToList(),
                Panel = panel,
                PanelReference = ((GALDALOR.Commons.ModelCore.IReferencable<Guid>)panel).GetReference(),
                Projection2D = projection,
                BendingEfficiency = panel.BendingEfficiency,
                ShearEfficiency = panel.ShearEfficiency,
                Name = panel.Name,
            };

            IntersectPanelClassic(projection, panel, intersectionPanel);

            return intersectionPanel;
        }
        private static void IntersectPanelClassic(Projection2D projection, GALDALOR.Commons.StructuralModel.Model.Panel panel, PanelIntersection intersectionPanel)
        {
            // A panel with no plate strakes, or whose plate bounding box does not cross the plane,
            // returns here. That also skips its stiffeners, cut-outs and transverse stiffeners.
            if (panel.GetAllPlateStrakes().Count <= 0) return;

            var boundingBox = panel.PlateTopology.GeometryPart.BoundingBox;

            if (!IsCrossingPlane(projection.Plane, boundingBox.MinPoint, boundingBox.MaxPoint))
                return;

            Curve intersectionCurve;
            var plane = projection.GetPlaneObject();
            // The plate topology returns the cut faces and the intersection curve. The curve's
            // segments must be created before the faces are matched to it.
            var faces = panel.IntersectPlateTopology(plane, out intersectionCurve);
            intersectionCurve.CreateCurveSegments();

            // Plate faces are added first, then the steps that attach stiffeners, cut-outs and
            // transverse stiffeners to the same panel intersection.
            IntersectPlateFaces(projection, panel, intersectionPanel, faces, intersectionCurve);

            IntersectStiffenersClassic(projection, panel, intersectionPanel);

            IntersectCutOutClassic(projection, panel, intersectionPanel);

            IntersectNearTrvStiff(projection, panel, intersectionPanel);
        }

        private static void IntersectStiffenersClassic(Projection2D projection, GALDALOR.Commons.StructuralModel.Model.Panel panel, PanelIntersection panelIntersection)
        {
            var boundingBox = panel.StiffenerTopology.GeometryPart.BoundingBox;

            // This test also accepts boxes that only touch the plane, so stiffeners lying in it
            // are still checked even though the plate test is strict crossing.
            if (!projection.IsTouchingOrCrossingPlane(boundingBox.MinPoint, boundingBox.MaxPoint))
                    return;

            var plane = projection.GetPlaneObject();

            foreach (var stiffener in panel.LongitudinalStiffeners)
            {
                // Longitudinal and vertical stiffeners go through the same intersection routine
                // and null results are dropped. Only longitudinal ones get the web-angle-plate
                // values copied.
                var stiffenerIntersection = LongitudinalStiffenerIntersection(projection, stiffener, plane, panelIntersection);
                if (stiffenerIntersection != null)
                {
                    stiffenerIntersection.WebAnglePlateInDegrees = stiffener.WebAnglePlateInDegrees;
                    stiffenerIntersection.HasWebAnglePlate = stiffener.HasWebAnglePlate;
                    panelIntersection.Stiffeners.Add(stiffenerIntersection);
                }
            }

            foreach (var stiffener in panel.VerticalStiffeners)
            {
                var stiffenerIntersection = LongitudinalStiffenerIntersection(projection, stiffener, plane, panelIntersection);
                if (stiffenerIntersection != null)
                    panelIntersection.Stiffeners.Add(stiffenerIntersection);
            }
        }
        private static void IntersectNearTrvStiff(Projection2D projection, GALDALOR.Commons.StructuralModel.Model.Panel panel,
            PanelIntersection intersectionPanel)
        {
            if (panel.TransverseStiffeners.Count == 0)
                return;

            // Function to group the transverse stiffener due to unable to calculate spacing between transverse stiffener when created from offset/grids.
            var stiffenerGrouping = new Dictionary<StiffenerGroup, List<Stiffener>>();
            foreach (var stiffener in panel.TransverseStiffeners)
            {
                AddStiffenerToGroup(stiffener, stiffenerGrouping);
            }

            foreach (var keyValuePair in stiffenerGrouping)
            {
                double spacing = 0.0;
                Stiffener stiffener = null;
                var grpouredTrvStiffener = keyValuePair.Value;
                if (grpouredTrvStiffener.Count > 0)
                {
                    // Spacing is chosen in priority order: first span of the global model
                    // reference, then for a single stiffener its path start distance or its own
                    // spacing, otherwise a search over the group.
                    if (grpouredTrvStiffener[0].GlobalModelReference.HasValue)
                    {
                        stiffener = grpouredTrvStiffener[0];
                        spacing = stiffener.GlobalModelReference.Value.Spans[0].Spacing;
                    }
                    else if (grpouredTrvStiffener.Count == 1)
                    {
                        stiffener = grpouredTrvStiffener[0];
                        if (stiffener.Path is PathPositions pathPositions)
                        {
                            spacing = pathPositions.StartPosition.DistanceValue.ValueInMeter;
                        }
                        else
                        {
                            spacing = stiffener.Spacing.ValueInMeter;
                        }
                    }
                    else
                    {
                        // Calculate spacing.
                        var pos = grpouredTrvStiffener[0].Path.StartPoint.X;

                        Stiffener stiff1 = null;
                        Stiffener stiff2 = null;

                        for (int i = 0; i < grpouredTrvStiffener.Count - 1; i++)
                        {
                            if (stiff1 != null && stiff2 != null)
                                break;

                            if (grpouredTrvStiffener[i].Path.StartPoint.X <= pos)
                            {
                                if (grpouredTrvStiffener[i + 1].Path.StartPoint.X >= pos)
                                {
                                    stiff1 = grpouredTrvStiffener[i];
                                    stiff2 = grpouredTrvStiffener[i + 1];
                                }
                            }
                        }

                        if (stiff1 != null && stiff2 != null)
                        {
                            stiffener = stiff1;
                            if (stiff1.Path is PathPositions)
                            {
                                spacing = stiff2.Path.StartPoint.X - stiff1.Path.StartPoint.X;
                            }
                            else
                            {
                                spacing = stiffener.Spacing.ValueInMeter;
                            }
                        }

                        // When no pair matched, or the difference came out zero or negative,
                        // spacing is below the tolerance and the single-stiffener rule is applied
                        // to the first stiffener instead.
                        if (spacing < Tolerance.Intersect)
                        {// If the spacing has not been set above.
                            if (grpouredTrvStiffener.Count > 0)
                            {
                                stiffener = grpouredTrvStiffener[0];
                                if (stiffener.Path is PathPositions pathPositions)
                                {
                                    spacing = pathPositions.StartPosition.DistanceValue.ValueInMeter;
                                }
                                else
                                {
                                    spacing = stiffener.Spacing.ValueInMeter;
                                }
                            }
                        }
                    }

                if (stiffener != null)
                {
                    // The stiffener is reported only if the plane yields an intersection. Spacing
                    // is kept in metres rounded to three decimals, e.g. 0.79996 becomes 0.8.
                    var stiffenerIntersection = TransverseStiffenerIntersection(projection, stiffener, null, false);
                    if (stiffenerIntersection != null)
                    {
                        intersectionPanel.TrvStiffeners.Add(stiffenerIntersection);
                        stiffenerIntersection.Spacing = Math.Round(spacing, 3);

                        // For offset panel.
                        if (stiffener.Panel.IsOuterShell)
                        {
                            var cs = (CrossSectionPart)stiffener.Panel.StructuralPart;
                            // The midpoint between XStart and XEnd.
                            var xPosInM = (cs.XStart.ValueInMeter + cs.XEnd.ValueInMeter) / 2;
                            var spaCa =
                                new Nauticus.Hull.CommonModels.Utils.TransStiffenerSpacingCalculator()
                                { Spacing = (stiffenerIntersection.Spacing * 1000), xPosInM = xPosInM };
                            spaCa.CalculateSpacings(stiffener);

                            // Explicit lower or upper spacings on the stiffener take precedence
                            // over the calculated ones, one side at a time.
                            stiffenerIntersection.SpacingLower = stiffener.TransverseStiffenerProperties.HasLowerSpacing
                                ? stiffener.TransverseStiffenerProperties.LowerSpacing.ValueInMillimeter
                                : spaCa.SpacingLower;
                            stiffenerIntersection.SpacingUpper = stiffener.TransverseStiffenerProperties.HasUpperSpacing
                                ? stiffener.TransverseStiffenerProperties.UpperSpacing.ValueInMillimeter
                                : spaCa.SpacingUpper;

                            var actualWebAngle = GALDALOR.Commons.StructuralModel.Helpers.WebAngleCalculator
                                .GetAngleTransverseStiffeners(stiffener, spaCa.NormalLower,
                                    spaCa.NormalUpper, stiffener.WebOrientationValue);

                            // A web angle plate overrides the angle derived from the calculator's
                            // lower and upper normals.
                            stiffenerIntersection.WebAngleInDegrees = stiffener.HasWebAnglePlate
                                ? stiffener.WebAnglePlateInDegrees
                                : actualWebAngle;
                        }
                        // For inner panel.
                        else
                        {
                            // Inner panels use the same spacing on both sides in millimetres, e.g.
                            // 0.8 m gives 800, and a default web angle of 90 degrees.
                            stiffenerIntersection.SpacingLower = stiffenerIntersection.Spacing * 1000;
                            stiffenerIntersection.SpacingUpper = stiffenerIntersection.Spacing * 1000;
                            stiffenerIntersection.WebAngleInDegrees = stiffener.HasWebAnglePlate ? stiffener.WebAnglePlateInDegrees : 90;
                        }
                    }
                }
            }
            }
        }
        /// <summary>
        /// Stiffeners whose path wire has no co-edges are left out of every group. The others are
        /// appended to the list for their ParentGroup, which is created on first use.
        /// </summary>
        private static void AddStiffenerToGroup(Stiffener stiffener, Dictionary<StiffenerGroup, List<Stiffener>> groupedStiffeners)
        {
            if (stiffener.Path.Wire.CoEdges.Count <= 0)
                return;

            List<Stiffener> existStiffName;
            var stiffType = stiffener.ParentGroup;
            if (!groupedStiffeners.TryGetValue(stiffType, out existStiffName))
            {
                existStiffName = new List<Stiffener>();
                existStiffName.Add(stiffener);
                groupedStiffeners.Add(stiffType, existStiffName);
            }
            else
            {
                existStiffName.Add(stiffener);
            }
        }

        private static void IntersectCutOutClassic(
            Projection2D projection,
            GALDALOR.Commons.StructuralModel.Model.Panel panel,
            PanelIntersection intersectionPanel)
        {
            // Cut-outs are added only when the panel has some and the panel intersection has none
            // yet, so repeated calls do not duplicate them. The cut level is the plane point's X.
            if (panel.CutOuts.Count > 0 && intersectionPanel.CutOuts.Count == 0)
            {
                var projectionLevel = projection.P1.X;

                foreach (var c in CutoutsToShowInCrossSection(panel.CutOuts.ToList(), projectionLevel))
                {
                    double breadth = double.NaN;
                    var middlePoint = c.MiddlePoint;

                    // Only SimplifiedCutout supplies a breadth. Other types are logged and then
                    // skipped because breadth stays NaN, as are cut-outs with an undefined middle
                    // point.
                    if (c is SimplifiedCutout cutoutClassic)
                    {
                        breadth = cutoutClassic.Breadth.ValueInMeter;
                    }
                    else
                    {
                        Console.WriteLine("Unknown CutOut type: " + c);
                    }

                    if (!Point3D.IsUndefined(middlePoint) && !double.IsNaN(breadth))
                    {
                        // The start node holds the middle point's Y and Z and is not editable. The
                        // end node stores the breadth in both coordinates and is freely editable.
                        var cutOutIntersection = new CutOut2DIntersect()
                        {
                            StartNode = new Point2D { X = middlePoint.Y, Y = middlePoint.Z, EditableMode = GALDALOR.Commons.Plugin.Model.EditModeEnum.EditOff },
                            EndNode = new Point2D { X = breadth, Y = breadth, EditableMode = GALDALOR.Commons.Plugin.Model.EditModeEnum.Free }
                        };

                        intersectionPanel.CutOuts.Add(cutOutIntersection);
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Circle in the Y-Z plane used to compare projected bounding boxes.
    /// </summary>
    class BoundingCircle
    {
        public Point Center { get; set; }
        public double Radius { get; set; }
        /// <summary>
        /// The box diagonal is projected onto Y-Z and X is ignored. For a diagonal from (0,0,0) to
        /// (x,6,8) the radius is 5 and the centre is (3,4).
        /// </summary>
        public static BoundingCircle FromDiagonalInXPlane(Point3D p1, Point3D p2)
        {
            return new BoundingCircle()
            {
                Radius = Math.Sqrt(Math.Pow(p2.Y - p1.Y, 2) + Math.Pow(p2.Z - p1.Z, 2)) / 2,
                Center = new Point(p1.Y + (p2.Y - p1.Y) / 2, p1.Z + (p2.Z - p1.Z) / 2),
            };
        }

        /// <summary>
        /// Overlap means the centre distance divided by the radius sum is below the factor; with
        /// the default 1.0 the circles must strictly intersect. Radii 5 and 5 at distance 8 give
        /// 0.8, so they overlap, while a zero radius sum returns false.
        /// </summary>
        public bool IsOverlap(BoundingCircle cir2, double overlapFactor = 1.0)
        {
            var dist = this.Center.DistanceTo(cir2.Center);
            var sum_radi = this.Radius + cir2.Radius;
            if (Math.Abs(sum_radi) > 0)
            {
                if (dist / sum_radi < overlapFactor)
                    return true;
                else return false;
            }
            else
                return false;
        }

    }

}
