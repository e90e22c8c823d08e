/*
 * Builds a vertical two-point curve in a constant-X cross-section plane for one line of a
 * vertically corrugated longitudinal bulkhead, and can delete that bulkhead from its part.
 * Generate takes X from the first projection point and Y from GetY, then clamps Y to the bounding
 * boxes of the stool panels. It intersects the parent part along that Y to find the lowest and
 * highest Z, adds the two end points and builds segments. Finally it flags the curve as a helper
 * line unless Position matches the corrugation start. Bulkhead must be assigned before Generate
 * runs, since it is dereferenced there without a null check.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model.Intersection2D
{
    [Serializable, KnownType(typeof(VerticallyCorrugatedLongitudinalBulkhead3D))]
    public class GraphicsTrackableCorrugationCurve : GraphicsTrackableCurve
    {
        #region Properties/Fields

        /// <summary>
        /// Excluded from [Serializable] serialization, so after such a round trip the bulkhead is
        /// null and HasModelParent returns false until Bulkhead is assigned again.
        /// </summary>
        [NonSerialized]
        private VerticallyCorrugatedLongitudinalBulkhead3D _bulkhead;

        /// <summary>
        /// Bulkhead representing this corrugation
        /// </summary>
        public VerticallyCorrugatedLongitudinalBulkhead3D Bulkhead
        {
            get { return _bulkhead; }
            set { _bulkhead = value; }
        }

        /// <summary>
        /// Possible positions of the bulkhead
        /// </summary>
        public EnumCorrugationCurvePosition Position { get; set; }

        public override string DeleteTitle => "Delete bulkhead";

        public override bool CanDelete => true;

        public override void Delete()
        {
            // Nothing happens when the bulkhead is missing or detached. Otherwise the part removes
            // the bulkhead and is then notified through OnDeleted with a null argument.
            if (HasModelParent())
            {
                var part = Bulkhead.ParentPart;
                part.DeleteMultiGeneralPanel(Bulkhead);
                part.OnDeleted(null);
            }
        }

        public override bool HasModelParent()
        {
            // The null-conditional makes a missing bulkhead and a bulkhead without a parent part
            // both count as having no model parent.
            return Bulkhead?.ParentPart != null;
        }

        /// <summary>
        /// Get the Y-coordinate for this curve.
        /// The Y-coordinate is based on the Y-positon of the bulkhead and the height of the corrugation.
        /// </summary>
        /// <returns></returns>
        private double GetY()
        {
            // Without bulkhead parameters no position can be derived, so the fixed value -1000 is
            // returned instead of throwing.
            if (Bulkhead.BulkheadParameters == null)
            {
                return -1000;
            }

            var baseY = Bulkhead.BulkheadParameters.YPosition.ValueInMeter;

            // Left and Right sit half a corrugation height on either side of the bulkhead plane.
            // For example, with YPosition 5 m and height 0.8 m, Middle gives 5, Left gives 5.4 and
            // Right gives 4.6. Any other enum value throws.
            switch (Position)
            {
                case EnumCorrugationCurvePosition.Middle:
                    return baseY;

                case EnumCorrugationCurvePosition.Left:
                    return baseY + Bulkhead.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter / 2;

                case EnumCorrugationCurvePosition.Right:
                    return baseY - Bulkhead.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter / 2;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void Generate()
        {
            // With no projection points there is no X for the plane, so the curve is left without
            // points.
            if (!ProjectionPoints.Any())
            {
                return;
            }

            var xValue = ProjectionPoints.First().X;

            var yValue = GetY();

            List<GeneralPanel3DBase> limitingPanels;
            // The left line lies at the larger Y, so it may only be pulled down to the stool
            // panel's maximum Y, and only when that panel belongs to the bulkhead. For example, y
            // 5.4 with a box maximum of 5.2 becomes 5.2. The inner bottom and top stool checks run
            // one after the other, so the lower of the two limits wins.
            if (Position == EnumCorrugationCurvePosition.Left)
            {
                if (Bulkhead.UseStoolInnerBottom())
                {
                    if (Bulkhead.StoolInnerBottomPanelTop.HasValue)
                    {
                        if (Bulkhead.Panels.Contains(Bulkhead.StoolInnerBottomPanelTop.Value))
                        {
                            var boundingBox = Bulkhead.StoolInnerBottomPanelTop.Value.Surface.GetBoundingBox();
                            if (yValue > boundingBox.MaxPoint.Y)
                            {
                                yValue = boundingBox.MaxPoint.Y;
                            }
                        }
                    }
                }

                if (Bulkhead.UseStoolTop())
                {
                    if (Bulkhead.StoolTopPanelBottom.HasValue)
                    {
                        if (Bulkhead.Panels.Contains(Bulkhead.StoolTopPanelBottom.Value))
                        {
                            var boundingBox = Bulkhead.StoolTopPanelBottom.Value.Surface.GetBoundingBox();
                            if (yValue > boundingBox.MaxPoint.Y)
                            {
                                yValue = boundingBox.MaxPoint.Y;
                            }
                        }
                    }
                }
            }
            else if (Position == EnumCorrugationCurvePosition.Right)
            {
                // The right line may only be pulled up to a panel's minimum Y. For example, y 4.6
                // with a box minimum of 4.8 becomes 4.8. The mirrored stool panel is used when it
                // exists and belongs to the bulkhead; otherwise the unmirrored panel is checked
                // instead.
                if (Bulkhead.UseStoolInnerBottom() && Bulkhead.StoolInnerBottomPanelTopMirrored != null && Bulkhead.Panels.Contains(Bulkhead.StoolInnerBottomPanelTopMirrored))
                {
                    var boundingBox = Bulkhead.StoolInnerBottomPanelTopMirrored.Surface.GetBoundingBox();
                    if (yValue < boundingBox.MinPoint.Y)
                    {
                        yValue = boundingBox.MinPoint.Y;
                    }
                }
                else if (Bulkhead.UseStoolInnerBottom())
                {
                    if (Bulkhead.StoolInnerBottomPanelTop.HasValue)
                    {
                        if (Bulkhead.Panels.Contains(Bulkhead.StoolInnerBottomPanelTop.Value))
                        {
                            var boundingBox = Bulkhead.StoolInnerBottomPanelTop.Value.Surface.GetBoundingBox();
                            if (yValue < boundingBox.MinPoint.Y)
                            {
                                yValue = boundingBox.MinPoint.Y;
                            }
                        }
                    }
                }

                // Same rule for the top stool: the mirrored bottom panel first, and otherwise the
                // unmirrored one.
                if (Bulkhead.UseStoolTop() && Bulkhead.StoolTopPanelBottomMirrored != null && Bulkhead.Panels.Contains(Bulkhead.StoolTopPanelBottomMirrored))
                {
                    var boundingBox = Bulkhead.StoolTopPanelBottomMirrored.Surface.GetBoundingBox();
                    if (yValue < boundingBox.MinPoint.Y)
                    {
                        yValue = boundingBox.MinPoint.Y;
                    }
                }
                else if (Bulkhead.UseStoolTop())
                {
                    if (Bulkhead.StoolTopPanelBottom.HasValue)
                    {
                        if (Bulkhead.Panels.Contains(Bulkhead.StoolTopPanelBottom.Value))
                        {
                            var boundingBox = Bulkhead.StoolTopPanelBottom.Value.Surface.GetBoundingBox();
                            if (yValue < boundingBox.MinPoint.Y)
                            {
                                yValue = boundingBox.MinPoint.Y;
                            }
                        }
                    }
                }
            }

            // With both stools in use, StoolInnerBottomPanelTop and StoolTopPanelBottom must both
            // have values, because .Value is read here without a check. Mirrored panels are added
            // only when they are not null.
            if (Bulkhead.UseStoolInnerBottom() && Bulkhead.UseStoolTop())
            {
                limitingPanels = new List<GeneralPanel3DBase>{Bulkhead.StoolInnerBottomPanelTop.Value, Bulkhead.StoolTopPanelBottom.Value};
                
                if (Bulkhead.StoolInnerBottomPanelTopMirrored != null)
                {
                    limitingPanels.Add(Bulkhead.StoolInnerBottomPanelTopMirrored);
                }
                
                if (Bulkhead.StoolTopPanelBottomMirrored != null)
                {
                    limitingPanels.Add(Bulkhead.StoolTopPanelBottomMirrored);
                }
            }
            else
            {
                // Without both stools, the limits are the corrugation panel's opposite limits that
                // have a surface of type GeneralPanel3DBase. Limits without a surface, or with a
                // surface of another type, are dropped.
                limitingPanels =
                    Bulkhead.CorrugationPanel.Value.OppositeLimits.Where(l => l.Surface.HasValue).Select(l => l.Surface.Value)
                        .OfType<GeneralPanel3DBase>().ToList();
            }

            List<UVNode> nodes;
            List<Tuple<Point3D, UVSegment>> intersections;
            // The parent part is cut along the line Y = yValue, with results sorted by increasing
            // Z and restricted to the corrugation panel's bounding box. If the call fails, or it
            // yields fewer than two intersections, the curve gets no points, because a segment
            // needs two ends.
            if (!CrossSectionCommandBase.GetIntersectingPanels(Bulkhead.ParentPart,
                limitingPanels,
                new HashSet<GeneralPanel3DBase>(),
                false,
                new LengthParameter(yValue),
                EnumCoordinate.Y,
                EnumSortCriterion.IncreasingZ,
                out nodes,
                out intersections,
                true,
                Bulkhead.CorrugationPanel.Value.GetBoundingBox(EnumSurfaceFunctionType.SolidAndPanel)) ||
                intersections == null || (intersections.Count < 2))
            {
                return;
            }
            // Because of the increasing-Z sort, the first intersection is the lowest and the last
            // is the highest, which gives the vertical extent.
            var zValueFirst = intersections.First().Item1.Z;
            var zValueLast = intersections.Last().Item1.Z;

            // The lower end is taken from the first intersection whose parent panel is the stool
            // inner bottom top panel. If there is no such intersection, the method returns and no
            // points are added.
            if (Bulkhead.UseStoolInnerBottom() && !Bulkhead.UseStoolTop())
            {
                // If no stool top the zvalue for the first point may be under the inner bottom, so get the intersect on the stool inner bottom
                var stoolInnerBottomIntersection =
                    intersections.FirstOrDefault(intSeg => intSeg.Item2.ParentPanel3D == Bulkhead.StoolInnerBottomPanelTop.Value);

                if (stoolInnerBottomIntersection == null)
                {
                    return;
                }

                zValueFirst = stoolInnerBottomIntersection.Item1.Z;
            }

            // The upper end is taken from the first intersection whose parent panel is the stool
            // top bottom panel, not necessarily the highest one. If there is none, the method
            // returns with no points added.
            if (!Bulkhead.UseStoolInnerBottom() && Bulkhead.UseStoolTop())
            {
                // If no stool inner bottom the zvalue for the last point may be above the deck, so get the intersect on the stool top
                var stoolInnerBottomIntersection =
                    intersections.FirstOrDefault(intSeg => intSeg.Item2.ParentPanel3D == Bulkhead.StoolTopPanelBottom.Value);

                if (stoolInnerBottomIntersection == null)
                {
                    return;
                }

                zValueLast = stoolInnerBottomIntersection.Item1.Z;
            }

            // Both points share X and Y, so the curve is a vertical line from zValueFirst to
            // zValueLast. The angle codes open a segment at the lower point and close it at the
            // upper one, and segments are built only after both points exist.
            AddCurvePoint(new CurvePoint(new Point3D(xValue, yValue, zValueFirst)) { AngleOutCode = EnumAngleCode.NewSegment });
            AddCurvePoint(new CurvePoint(new Point3D(xValue, yValue, zValueLast)) { AngleInCode = EnumAngleCode.NewSegment });
            CreateProjectionSegments();
            CreateCurveSegments();

            //If the curve now lies partly outside the corrugation panel, set it as a helper line
            if (!GraphicsCurvePositionEqualsCorrugationStart())
            {
                // The flag is only ever set to true here, never reset, so a helper state set
                // earlier is kept.
                IsHelperLine = true;
            }
        }

        /// <summary>
        /// A corrugation curve is no longer helper line if it coincides with the CorrugationStart
        /// </summary>
        /// <returns></returns>
        private bool GraphicsCurvePositionEqualsCorrugationStart()
        {
            // When the bulkhead, its parameters or its corrugation is missing, the result is
            // false, so Generate marks the curve as a helper line. Otherwise the corrugation start
            // must match Position. For example, start Left gives true for a Left curve and false
            // for a Right curve.
            if (Bulkhead?.BulkheadParameters?.VerticalCorrugation == null)
            {
                return false;
            }

            switch (Bulkhead.BulkheadParameters.VerticalCorrugation.CorrugationStart.Value)
            {
                case EnumCorrugationStart.Middle:
                    return Position == EnumCorrugationCurvePosition.Middle;

                case EnumCorrugationStart.Left:
                    return Position == EnumCorrugationCurvePosition.Left;

                case EnumCorrugationStart.Right:
                    return Position == EnumCorrugationCurvePosition.Right;

                default:
                    return false;
            }
        }
    }

    #endregion Properties/Fields
}
