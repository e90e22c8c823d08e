/*
 * Builds an opening outline on a panel from a closed-loop template shape, placed by an insert
 * point, a reference-point type, U and V offsets and a rotation. GetCurve takes the template
 * curve, creates a dummy UV path on the owning panel and fills its nodes, either copying the
 * template nodes or sampling rounded segments into points. It then moves every node to the
 * computed centre and rotates it about the offset insert point before building the geometry. When
 * the panel must be projected onto an ancestor panel, it first finds a planar face under the
 * insert point and rebases the dummy path onto a local plane there. SetPath copies another such
 * path through a transformation, and a reflection about the centre line swaps left and right
 * reference corners and mirrors the rotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

#pragma warning disable 659

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class ClosedLoopTemplateAndReferencePointPath : PathDefinition
    {
        /// <summary>
        /// Template whose curve, height and width define the outline; while it is null, GetCurve
        /// returns null and Validate reports an error.
        /// </summary>
        private ClosedLoopTemplateDefinition _shape;
        /// <summary>
        /// Names which point of the shape's height-by-width box the insert point marks;
        /// GetCentrePoint reads it and CopyReferencePointType mirrors it.
        /// </summary>
        private OpeningReferencePointTypes _referencePointType;
        /// <summary>
        /// Backing relational properties, created only on first read through the matching property
        /// getter and not in the constructors.
        /// </summary>
        private RelationalProperty<LengthParameter> _offsetU;
        private RelationalProperty<LengthParameter> _offsetV;
        /// <summary>
        /// Rotation about the offset insert point; GetCurve negates it unless the panel normal is
        /// mostly along X.
        /// </summary>
        private double _rotationAngleInDegrees;
        private RelationalProperty<LengthParameter> _insertPointU;
        private RelationalProperty<LengthParameter> _insertPointV;

        private const bool _flipFirstAxisInYZPlane = true;

        /// <summary>
        /// Leaves parent and name unset; the other constructor passes both to PathDefinition.
        /// </summary>
        public ClosedLoopTemplateAndReferencePointPath()
        {
        }

        public ClosedLoopTemplateAndReferencePointPath(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        [XmlElement]
        public ClosedLoopTemplateDefinition Shape
        {
            get => _shape;
            set
            {
                // Stores through SetValue with a lambda naming the property, as the other
                // plain-valued properties here do.
                SetValue(ref _shape, value,
                    () => Shape);
            }
        }

        [Default(OpeningReferencePointTypes.Center)]
        public OpeningReferencePointTypes ReferencePointType
        {
            get => _referencePointType;
            set
            {
                SetValue(ref _referencePointType, value,
                    () => ReferencePointType);
            }
        }
        
        /// <summary>
        /// The getter creates the relational property on first read, registered as "InsertPointU"
        /// with WorkspaceObject.CreateParameter as factory. The setter does not adopt the given
        /// parameter object; inside a SuspendDataFlowServiceScope it copies only its Expression
        /// into the existing one. A null value throws at value.Expression.
        /// </summary>
        public LengthParameter InsertPointU
        {
            get
            {
                if (_insertPointU == null)
                {
                    _insertPointU = new RelationalProperty<LengthParameter>(this, "InsertPointU",
                        WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return _insertPointU.Value;
            }
            set
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // we want to keep the original relational property and just set the inner expression
                    InsertPointU.Expression = value.Expression;
                }
            }
        }
        /// <summary>
        /// Same lazy creation and expression-only setter as InsertPointU, under the name
        /// "InsertPointV".
        /// </summary>
        public LengthParameter InsertPointV
        {
            get
            {
                if (_insertPointV == null)
                {
                    _insertPointV = new RelationalProperty<LengthParameter>(this, "InsertPointV",
                        WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return _insertPointV.Value;
            }
            set
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // we want to keep the original relational property and just set the inner expression
                    InsertPointV.Expression = value.Expression;
                }
            }
        }

        /// <summary>
        /// The attributes mark a meter length with both path constraints disabled; storage works as
        /// for InsertPointU under the name "OffsetU". The value is added after the reference-point
        /// shift in GetCentrePoint and to the rotation pivot in GetCurve.
        /// </summary>
        [OffsetPathLengthAttr(AttributeLengthIs.Meters)]
        [PathConstraint(Constraint.Disabled, Constraint.Disabled)]
        public LengthParameter OffsetU
        {
            get
            {
                if (_offsetU == null)
                {
                    _offsetU = new RelationalProperty<LengthParameter>(this, "OffsetU",
                        WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return _offsetU.Value;
            }
            set
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // we want to keep the original relational property and just set the inner expression
                    OffsetU.Expression = value.Expression;
                }
            }
        }
        
        /// <summary>
        /// Counterpart of OffsetU along V, added to the Y of both the centre point and the rotation
        /// pivot.
        /// </summary>
        [OffsetPathLengthAttr(AttributeLengthIs.Meters)]
        [PathConstraint(Constraint.Disabled, Constraint.Disabled)]
        public LengthParameter OffsetV
        {
            get
            {
                if (_offsetV == null)
                {
                    _offsetV = new RelationalProperty<LengthParameter>(this, "OffsetV",
                        WorkspaceObject.CreateParameter<LengthParameter>);
                }

                return _offsetV.Value;
            }
            set
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // we want to keep the original relational property and just set the inner expression
                    OffsetV.Expression = value.Expression;
                }
            }
        }

        /// <summary>
        /// Degrees, default 0; SetPath may replace it with its negation or with 180 minus the
        /// source value when mirroring.
        /// </summary>
        [Default(0)]
        [PathConstraint(Constraint.Disabled, Constraint.Disabled)]
        public double RotationInDegrees
        {
            get => _rotationAngleInDegrees;
            set
            {
                SetValue(ref _rotationAngleInDegrees, value,
                    () => RotationInDegrees);
            }
        }

        /// <summary>
        /// The outline is closed, so both ends report a new default Point3D rather than a point on
        /// the curve.
        /// </summary>
        public override Point3D StartPoint
        {
            get { return new Point3D(); }
        }

        public override Point3D EndPoint
        {
            get { return new Point3D(); }
        }

        /// <summary>
        /// Reads InsertPointU and InsertPointV through their properties, which create the
        /// relational properties on first use.
        /// </summary>
        public Point2D InsertPoint
        {
            get { return new Point2D(InsertPointU.ValueInMeter, InsertPointV.ValueInMeter); }
        }

        
        public override Curve GetCurve()
        {
            // A missing template or one with no curve gives no outline at all.
            var shape = _shape?.GetCurve();
            if (shape == null)
                return null;

            // All node edits below happen on a throwaway dummy path inside an InitializationScope,
            // so nothing is added to the panel itself.
            using (new InitializationScope(true, false))
            {
                var path = GeneralUVPath.CreateDummyPath(Panel);

                // Besides computing the centre, this reads OffsetU and OffsetV, which creates
                // _offsetU and _offsetV; the rotation below reads those fields directly, so this
                // call must stay before it.
                var centrePoint = GetCentrePoint(shape, path);
                var insertPoint = InsertPoint;

                // In a full 3D location plane, rounded template segments are sampled into point
                // nodes because radius nodes cannot be kept as they are.
                if (shape.Curve.Segments.Any(s => s.HasRounding()) &&
                    path.GeneralPanel.LocationPlane == EnumProjection.XYZ)
                {
                    ConvertRadiusPathToSpline(shape, path);
                }
                else if (path.GeneralPanel.NeedsToBeProjectedOntoAncestorPanel())
                {
                    // On a panel that is projected onto an ancestor panel, the template is also
                    // sampled into nodes, then the path is rebased onto a local plane found under
                    // the centre point.
                    ConvertRadiusPathToSpline(shape, path);

                    var pointOnPanel = centrePoint;
                    // Returns both the planar face and the 3D point hit; a miss on either stops
                    // the whole curve with null.
                    var plane = FindPlaneAtPoint(pointOnPanel, out var pointInWorldSpace);
                    if (plane == null || pointInWorldSpace == null)
                        return null;

                    // The old projection is captured before LocationPlane is switched to XYZ,
                    // because its U axis and normal are still needed to orient the new plane.
                    var originalProjection = path.GeneralPanel.GetProjection();
                    path.GeneralPanel.LocationPlane = EnumProjection.XYZ;

                    var uAxis = originalProjection.GetUAxisVector();

                    var projection = new Projection2D();

                    // Picks the sign of the face normal that agrees with the old projection
                    // normal, so the local plane keeps the panel's facing.
                    Vector3D planeNormal = GetPlaneNormal(plane, originalProjection);
                    // The found world point serves as both plane point and origin, so local
                    // coordinates are measured from where the centre meets the face.
                    projection.SetProjection(pointInWorldSpace.Value, planeNormal, pointInWorldSpace.Value, uAxis);

                    var pm = new Projection2DConcept();
                    pm.Point = pointInWorldSpace.Value;
                    pm.Normal = planeNormal;
                    pm.GlobalOrigin = pointInWorldSpace.Value;
                    pm.ApproximateUDirection = uAxis;

                    // The concept built from the same values becomes the dummy panel's location
                    // plane, so later node coordinates are read in this local frame.
                    path.GeneralPanel.GeneralLocationPlane = pm;

                    // The insert point is re-projected into the new frame, and the centre is
                    // recomputed from it with the old projection so that the flip rule still
                    // follows the original panel orientation.
                    var projectedPoint = GetPointOnPanel(InsertPoint);
                    var projectedInserPoint = projection.WorldToLocal.Transform(projectedPoint);
                    insertPoint = new Point2D(projectedInserPoint.X, projectedInserPoint.Y);
                    centrePoint = GetCentrePoint(shape, originalProjection, insertPoint);
                }
                else
                {
                    // Plain case: the template's nodes and segments are copied as they are,
                    // keeping their expressions.
                    CopyNodesAndSegmentFromTo(shape, path.GeneralPanel);
                }

                // to set the position of the top right corner around the point
                var shapeTransformation = new V20TranslateTransform(centrePoint.X, centrePoint.Y);

                // The sign is kept only when ShouldFlip holds (panel normal mostly along X); every
                // other orientation turns the opposite way.
                var angle = ShouldFlip(path.GeneralPanel) ? _rotationAngleInDegrees : -_rotationAngleInDegrees;
                // Pivot is the insert point plus offsets. Example: Center reference, insert (1,
                // 2), offsets (0.5, 0) gives centre (1.5, 2) and the same pivot, so the shape
                // turns about its own centre.
                var finalTransformation = new V20RotateTransform(insertPoint.X + _offsetU.Value.ValueInMeter,
                    insertPoint.Y + _offsetV.Value.ValueInMeter, angle);

                // Each node is translated by the centre, then rotated; with rotation 0, a node at
                // (0.1, 0.2) and centre (1.5, 2) ends at (1.6, 2.2).
                foreach (UVNode node in path.GeneralPanel.UVNodes)
                {
                    var p1 = shapeTransformation.Transform(new Point(node.UPos.ValueInMeter, node.VPos.ValueInMeter));
                    var p2 = finalTransformation.Transform(p1);

                    node.UPos.ValueInMeter = p2.X;
                    node.VPos.ValueInMeter = p2.Y;
                }

                // Geometry is built only after every node has moved; the returned curve comes from
                // the dummy path.
                path.BuildGeometry(null);

                return path.GetCurve();
            }
        }

        /// <summary>
        /// Example: face normal (0, 0, -1) against projection normal (0, 0, 1) has an angle of 180
        /// degrees, while its negation (0, 0, 1) has 0, so the negation is returned.
        /// </summary>
        private static Vector3D GetPlaneNormal(PlaneObject plane, Projection2D originalProjection)
        {
            var n = plane.GetNormal();
            var sn = originalProjection.Normal;
            var ins = -n;
            if (Vector3D.AngleBetween(ins, (Vector3D)sn) < Vector3D.AngleBetween(n, (Vector3D)sn))
            {
                return ins;
            }

            return n;
        }

        /// <summary>
        /// Intersects the panel's first reference surface with two planes built from the panel's U
        /// and V axes at the point's X and Y. It returns a plane from the first hit whose face is
        /// planar, with that hit's 3D point in pointOnPanel. With no reference surface, no
        /// intersections or no planar face, both the result and pointOnPanel are null.
        /// </summary>
        private PlaneObject FindPlaneAtPoint(Point2D centrePoint, out Point3D? pointOnPanel)
        {
            var path = GeneralUVPath.CreateDummyPath(Panel);
            // Set before any early return so the out value is always assigned.
            pointOnPanel = null;
            var surfaces = new List<Surface>();
            var surface = Panel.RefSurfaces.FirstOrDefault()?.Surface;
            if (surface == null)
                return null;

            surfaces.Add(surface);
            var uAxis = path.GeneralPanel.UAxis();
            var vAxis = path.GeneralPanel.VAxis();
            var faceIntersections =
                IntersectHelper.IntersectSurfacesWithTwoPlanes_WithFaceInfo(surfaces as IEnumerable<Surface>,
                    new PlaneObject(uAxis, centrePoint.X), new PlaneObject(vAxis, centrePoint.Y));

            if (faceIntersections == null || !faceIntersections.Any())
                return null;

            var firstTuple = faceIntersections.FirstOrDefault(f => f.Item2?.IsPlane ?? false);

            // When no planar hit exists, firstTuple is null and both outputs become null.
            pointOnPanel = firstTuple?.Item1.Point3D;
            return firstTuple?.Item2?.CreatePlane(false);
        }

        /// <summary>
        /// A miss yields a default Point3D, which callers cannot tell apart from a real hit at that
        /// point.
        /// </summary>
        public Point3D GetPointOnPanel(Point2D p2D)
        {
            FindPlaneAtPoint(p2D, out var point);
            return point ?? new Point3D();
        }
        
        private Point2D GetCentrePoint(GALDALOR.Commons.SurfaceConcepts.GeneralPanel uvCurve, GeneralUVPath cutoutPath)
        {
            // Uses the dummy path's current projection and this path's own InsertPoint.
            return GetCentrePoint(uvCurve, cutoutPath.GeneralPanel.GetProjection(), InsertPoint);
        }
        
        /// <summary>
        /// Shifts the insert point by half the width and half the height, as the reference type
        /// says, then adds OffsetU and OffsetV. The sizes come from Shape, not from the curve
        /// passed in. Example without flip: width 0.4, height 0.2, BottomLeft, insert (1, 1) gives
        /// xOffset -0.2 and yOffset 0.1, so X is 1.2 and Y is 1.1 before the offsets.
        /// </summary>
        private Point2D GetCentrePoint(GALDALOR.Commons.SurfaceConcepts.GeneralPanel uvTemplateCurve, Projection2D projectionOf2DView, Point2D insertPoint)
        {
            Point2D pointAtTheTopRight = new Point2D();

            var height = Shape.GetHeight();
            var width = Shape.GetWidth();

            // The horizontal half-width changes sign when the view normal is mostly along X, so
            // left and right swap for those panels.
            var xOffsetFromInsertPoint = ShouldFlip(projectionOf2DView) ? width / 2 : -width / 2;
            var yOffsetFromInsertPoint = height / 2;

            switch (_referencePointType)
            {
                case OpeningReferencePointTypes.Center:
                    pointAtTheTopRight = insertPoint;
                    break;

                case OpeningReferencePointTypes.BottomLeft:
                    pointAtTheTopRight.X = insertPoint.X - xOffsetFromInsertPoint;
                    pointAtTheTopRight.Y = insertPoint.Y + yOffsetFromInsertPoint;
                    break;
                case OpeningReferencePointTypes.BottomRight:
                    pointAtTheTopRight.X = insertPoint.X + xOffsetFromInsertPoint;
                    pointAtTheTopRight.Y = insertPoint.Y + yOffsetFromInsertPoint;
                    break;
                case OpeningReferencePointTypes.BottomCenter:
                    pointAtTheTopRight.X = insertPoint.X;
                    pointAtTheTopRight.Y = insertPoint.Y + yOffsetFromInsertPoint;
                    break;
                case OpeningReferencePointTypes.TopLeft:
                    pointAtTheTopRight.X = insertPoint.X - xOffsetFromInsertPoint;
                    pointAtTheTopRight.Y = insertPoint.Y - yOffsetFromInsertPoint;
                    break;
                case OpeningReferencePointTypes.TopRight:
                    pointAtTheTopRight.X = insertPoint.X + xOffsetFromInsertPoint;
                    pointAtTheTopRight.Y = insertPoint.Y - yOffsetFromInsertPoint;
                    break;
                case OpeningReferencePointTypes.TopCenter:
                    pointAtTheTopRight.X = insertPoint.X;
                    pointAtTheTopRight.Y = insertPoint.Y - yOffsetFromInsertPoint;
                    break;
            }

           
            //Apply the Center Offset which is essentially offset from pointAtTheTopRight
            pointAtTheTopRight = new Point2D(pointAtTheTopRight.X + OffsetU.ValueInMeter,
                pointAtTheTopRight.Y + OffsetV.ValueInMeter);

            return pointAtTheTopRight;
        }

        /// <summary>
        /// Rebuilds the template as nodes on uvPath. Every segment contributes its start node and
        /// its interior points, and only the last segment adds the closing end node. Rounded
        /// segments become 10-step point lists, and others give their curve points without their
        /// ends.
        /// </summary>
        private static void ConvertRadiusPathToSpline(GALDALOR.Commons.SurfaceConcepts.GeneralPanel uvCurve, GeneralUVPath uvPath)
        {
            for (int i = 0; i < uvCurve.Curve.Segments.Count; i++)
            {
                CurveSegment curveSeg = uvCurve.Curve.Segments[i];

                CreateNode(uvPath.GeneralPanel, curveSeg.StartPoint.X, curveSeg.StartPoint.Y, out UVSegment startSeg);

                // The start node of a later segment takes the straightness of the template segment
                // before it; the first start node keeps its default.
                if (i > 0)
                {
                    var prevUvSeg = uvCurve.Curve.Segments[i - 1];
                    startSeg.IsStraight.Value = prevUvSeg.IsSegmentStraight(false);
                }

                List<Point3D> pointList;
                if (curveSeg.HasRounding())
                {
                    pointList = curveSeg.GetPointList3D(10, false);
                    //Discard startpoint and endpoint as they will be duplicated
                    pointList.RemoveAt(0);
                    // The sample list includes the start (already added as a node) and may end on
                    // the end point, which the next segment's start or the closing node adds. The
                    // end sample is dropped when its squared distance is under Tolerance.Snap.
                    if (pointList.Last()
                            .DistanceToSquared(curveSeg.EndPoint.Point3D) <
                        Tolerance.Snap) //might already be the end point
                        pointList.RemoveAt(pointList.Count - 1);
                }
                else
                {
                    pointList = curveSeg.GetCurvePointsOnSegmentExcludingEndPoints()
                        .Select(p => ((PointObject)p).Point3D).ToList();
                }

                foreach (Point3D v in pointList)
                {
                    CreateNode(uvPath.GeneralPanel, v.X, v.Y, out UVSegment nextSeg);
                    // Each sampled node's segment takes the straightness of the template segment
                    // it was sampled from.
                    nextSeg.IsStraight.Value = curveSeg.IsSegmentStraight(false);
                }

                // only last segment
                if (i == uvCurve.Curve.Segments.Count - 1)
                {
                    CreateNode(uvPath.GeneralPanel, curveSeg.EndPoint.X, curveSeg.EndPoint.Y, out UVSegment endSeg);
                    endSeg.IsStraight.Value = curveSeg.IsSegmentStraight(false);
                }
            }
        }

        /// <summary>
        /// Appends a node through NewNode and sets its U and V in meters; seg is the segment handed
        /// back with the new node.
        /// </summary>
        private static void CreateNode(GALDALOR.Commons.SurfaceConcepts.GeneralPanel gp, double u, double v, out UVSegment seg)
        {
            var node = gp.NewNode(false, out seg);
            node.UPos.ValueInMeter = u;
            node.VPos.ValueInMeter = v;
        }

        /// <summary>
        /// Copies expressions rather than evaluated values, so parametric links in the template
        /// stay live. From the second node on, the segment returned with each new node copies the
        /// preceding template segment. The first node's returned segment is left as created.
        /// </summary>
        private static void CopyNodesAndSegmentFromTo(GALDALOR.Commons.SurfaceConcepts.GeneralPanel from,
            GALDALOR.Commons.SurfaceConcepts.GeneralPanel to)
        {
            for (int i = 0; i < from.UVNodes.Count; i++)
            {
                UVNode currentNode = from.UVNodes[i];
                var newNode = to.NewNode(false, out var nextLine);
                newNode.IsKnuckle.Value = currentNode.IsKnuckle.Value;
                newNode.UPos.Expression = currentNode.UPos.Expression;
                newNode.VPos.Expression = currentNode.VPos.Expression;
                if (nextLine != null && i > 0)
                {
                    nextLine.CopyFrom(from.UVSegments[i - 1], null);
                }
            }
        }

        /// <summary>
        /// Uses the panel's current projection; the overload holds the rule.
        /// </summary>
        private static bool ShouldFlip(GALDALOR.Commons.SurfaceConcepts.GeneralPanel gp)
        {
            return ShouldFlip(gp.GetProjection());
        }

        private static bool ShouldFlip(Projection2D projection)
        {
            // True when the normal's largest component is X. For example, normal (0.9, 0.1, 0.4)
            // flips and (0.1, 0.2, 0.9) does not.
            return Vector3DHelper.GetBiggestComponent(projection.Normal.ToVector3D()) == EnumCoordinate.X;
        }

        /// <summary>
        /// This path is not trimmed at a split; it is left as it is and false is returned.
        /// </summary>
        public override bool TrimStart(ScantlingsSplitAtDefinition splitDefinition, CurvePoint trimPoint = null)
        {
            return false;
        }

        /// <summary>
        /// Same as TrimStart: no trimming, and false is returned.
        /// </summary>
        public override bool TrimEnd(ScantlingsSplitAtDefinition splitDefinition, CurvePoint trimPoint = null)
        {
            return false;
        }

        /// <summary>
        /// Equal when the other path is also a template opening with the same shape kind, size,
        /// reference point, offsets and rotation.
        /// </summary>
        public override bool Equals(PathDefinition otherPath)
        {
            // InsertPointU and InsertPointV are not compared. Two null shapes compare equal on the
            // shape terms, because each null-conditional yields null on both sides.
            return otherPath is ClosedLoopTemplateAndReferencePointPath other
                   && other.Shape?.GetType() == Shape?.GetType()
                   && other.Shape?.GetHeight() == Shape?.GetHeight()
                   && other.Shape?.GetWidth() == Shape?.GetWidth()
                   && other.ReferencePointType == ReferencePointType
                   && other.OffsetU.ValueInMeter == OffsetU.ValueInMeter
                   && other.OffsetV.ValueInMeter == OffsetV.ValueInMeter
                   && other.RotationInDegrees == RotationInDegrees;
        }

        public override void Clear()
        {
            // Only the template is cleared; the insert point, offsets, rotation and reference type
            // keep their values.
            _shape?.Clear();
        }

        public override void SetPath(PathDefinition otherPath, TransformationInfo transformationInfo, ICopyMappings mapping)
        {
            // Anything other than this path type is ignored, and null fails the type test too.
            if (
                !(otherPath is ClosedLoopTemplateAndReferencePointPath
                    otherTemplatePath)) // check the null - to avoid crash when copy & paste
                return;

            // A dummy path on this panel supplies the target projection and location plane.
            var path = GeneralUVPath.CreateDummyPath(Panel);

            // Full 3D panels map the source centre through world space; other panels copy the
            // parameters per coordinate axis further below.
            if (path.GeneralPanel.LocationPlane == EnumProjection.XYZ)
            {
                // A dummy path on the source panel supplies the projection that turns the source
                // centre into world coordinates.
                var otherPath2 = GeneralUVPath.CreateDummyPath(otherPath.Panel);

                CopyShapeFrom(otherTemplatePath);
                var otherShape = otherTemplatePath._shape?.GetCurve();

                // Without a source curve there is no centre to map, so the parameters are copied
                // as they are.
                if (otherShape == null)
                {
                    InsertPointU.CopyFrom(otherTemplatePath.InsertPointU, mapping);
                    InsertPointV.CopyFrom(otherTemplatePath.InsertPointV, mapping);
                    OffsetU.ValueInMeter = otherTemplatePath.OffsetU.ValueInMeter;
                    OffsetV.ValueInMeter = otherTemplatePath.OffsetV.ValueInMeter;
                    RotationInDegrees = otherTemplatePath.RotationInDegrees;
                    return;
                }

                // Source reference and offsets, measured with this panel's projection, give the
                // source centre in local coordinates.
                var otherInsertPoint = otherTemplatePath.GetCentrePoint(otherShape, path);

                PlaneObject otherPlane = otherTemplatePath.FindPlaneAtPoint(otherInsertPoint, out var pointOnPlane);

                // The loop keeps overwriting otherPlane, so the last planar face over all surface
                // concepts on the source panel wins.
                if (otherPlane == null)
                {
                    //we haven't found a plane based on the template/height/width - so try and find a point on the panel to use instead

                    foreach (var sc in otherPath.Panel.GetSurfaceConceptsOnPanel())
                    {
                        foreach (var face in sc.Surface.Faces)
                        {
                            if (face.IsPlane)
                                otherPlane = face.CreatePlane(false);
                        }
                    }
                }

                var bestCoordinatePlane = GetBestCoordinatePlaneLocation();

                // The projection is captured before LocationPlane changes, and the local centre at
                // depth 0 is then lifted to world space.
                var otherProjection = otherPath2.GeneralPanel.GetProjection();
                otherPath2.GeneralPanel.LocationPlane = EnumProjection.XYZ;
                var worldSpace = otherProjection.LocalToWorld.Transform(new Point3D(otherInsertPoint.X, otherInsertPoint.Y, 0));

                if (otherPlane != null)
                {
                    var projection = path.GeneralPanel.GetProjection();
                    path.GeneralPanel.LocationPlane = EnumProjection.XYZ;

                    // The world centre is brought into this panel's local frame and set as the
                    // insert point; the Undefined case below overwrites it with a plain copy.
                    var projectedInserPoint = projection.WorldToLocal.Transform(worldSpace);
                    InsertPointU.ValueInMeter = projectedInserPoint.X;
                    InsertPointV.ValueInMeter = projectedInserPoint.Y;

                    // Y-plane panels keep the reference corner; the other coordinate planes mirror
                    // it when the transformation reflects about the centre line.
                    switch (bestCoordinatePlane)
                    {
                        case EnumCoordinate.Undefined:
                            InsertPointU.CopyFrom(otherTemplatePath.InsertPointU, mapping);
                            InsertPointV.CopyFrom(otherTemplatePath.InsertPointV, mapping);
                            OffsetU.ValueInMeter = otherTemplatePath.OffsetU.ValueInMeter;
                            OffsetV.ValueInMeter = otherTemplatePath.OffsetV.ValueInMeter;
                            RotationInDegrees = otherTemplatePath.RotationInDegrees;
                            return;
                        case EnumCoordinate.Y:
                            ReferencePointType = otherTemplatePath.ReferencePointType;
                            break;
                        default:
                            CopyReferencePointType(otherTemplatePath, transformationInfo);
                            break;
                    }

                    EnumCoordinate coord1, coord2;
                    // Maps U and V to the two axes lying in the chosen plane, so offsets follow
                    // the transformation along those axes.
                    GetCoordinates(bestCoordinatePlane, out coord1, out coord2);
                    OffsetU.CopyFromRelative(otherTemplatePath.OffsetU, coord1, transformationInfo, mapping);
                    OffsetV.CopyFromRelative(otherTemplatePath.OffsetV, coord2, transformationInfo, mapping);
                    // Reflection example with a source rotation of 30: an X-plane panel gets -30
                    // and a Z-plane panel gets 150, while a Y-plane panel keeps 30.
                    if (transformationInfo.IsReflectionAboutCentreLine() &&
                        (bestCoordinatePlane != EnumCoordinate.Y))
                    {
                        if (bestCoordinatePlane == EnumCoordinate.X)
                        {
                            RotationInDegrees = -otherTemplatePath.RotationInDegrees;

                        }
                        else if (bestCoordinatePlane == EnumCoordinate.Z)
                        {
                            RotationInDegrees = 180 - otherTemplatePath.RotationInDegrees;
                        }
                    }
                    else
                    {
                        RotationInDegrees = otherTemplatePath.RotationInDegrees;
                    }
                }
                else
                {
                    // No plane was found at all, so every parameter is copied unchanged.
                    InsertPointU.CopyFrom(otherTemplatePath.InsertPointU, mapping);
                    InsertPointV.CopyFrom(otherTemplatePath.InsertPointV, mapping);
                    OffsetU.ValueInMeter = otherTemplatePath.OffsetU.ValueInMeter;
                    OffsetV.ValueInMeter = otherTemplatePath.OffsetV.ValueInMeter;
                    RotationInDegrees = otherTemplatePath.RotationInDegrees;
                }
            }
            else
            {
                // Same coordinate-plane logic as above, but the insert point is also copied per
                // axis rather than through world space.
                var plane = GetBestCoordinatePlaneLocation();
                if (plane == EnumCoordinate.Undefined)
                {
                    InsertPointU.CopyFrom(otherTemplatePath.InsertPointU, mapping);
                    InsertPointV.CopyFrom(otherTemplatePath.InsertPointV, mapping);
                    OffsetU.ValueInMeter = otherTemplatePath.OffsetU.ValueInMeter;
                    OffsetV.ValueInMeter = otherTemplatePath.OffsetV.ValueInMeter;
                    RotationInDegrees = otherTemplatePath.RotationInDegrees;
                }
                else
                {
                    if (plane == EnumCoordinate.Y)
                        ReferencePointType = otherTemplatePath.ReferencePointType;
                    else
                        CopyReferencePointType(otherTemplatePath, transformationInfo);

                    EnumCoordinate coordOne, coordTwo;
                    GetCoordinates(plane, out coordOne, out coordTwo);
                    InsertPointU.CopyFrom(otherTemplatePath.InsertPointU, coordOne, transformationInfo, mapping);
                    InsertPointV.CopyFrom(otherTemplatePath.InsertPointV, coordTwo, transformationInfo, mapping);
                    OffsetU.CopyFromRelative(otherTemplatePath.OffsetU, coordOne, transformationInfo, mapping);
                    OffsetV.CopyFromRelative(otherTemplatePath.OffsetV, coordTwo, transformationInfo, mapping);

                    if (transformationInfo.IsReflectionAboutCentreLine() && (plane != EnumCoordinate.Y))
                    {
                        if (plane == EnumCoordinate.X)
                        {
                            RotationInDegrees = -otherTemplatePath.RotationInDegrees;

                        }
                        else if (plane == EnumCoordinate.Z)
                        {
                            RotationInDegrees = 180 - otherTemplatePath.RotationInDegrees;
                        }
                    }
                    else
                    {
                        RotationInDegrees = otherTemplatePath.RotationInDegrees;
                    }
                }

                // The shape is copied last on this branch, after the placement parameters.
                CopyShapeFrom(otherTemplatePath);
            }
        }

        /// <summary>
        /// Returns Undefined when the panel has no default projection, and the exact axis when the
        /// projection is a coordinate plane. Otherwise it returns the axis of the normal's largest
        /// component.
        /// </summary>
        private EnumCoordinate GetBestCoordinatePlaneLocation()
        {
            if (!Panel.TryGetDefaultProjection(out var projection))
                return EnumCoordinate.Undefined;
            EnumCoordinate coordinate = default;
            double distance = default;
            if (projection.IsCoordinatePlane(out coordinate, out distance))
            {
                return coordinate;
            }

            return Vector3DHelper.GetBiggestComponent(projection.Normal.ToVector3D());
        }

        /// <summary>
        /// Returns the two axes lying in the given plane, in X, Y, Z order. Undefined throws, and
        /// callers reach here only after ruling Undefined out.
        /// </summary>
        private static void GetCoordinates(EnumCoordinate plane, out EnumCoordinate coord1, out EnumCoordinate coord2)
        {
            switch (plane)
            {
                case EnumCoordinate.X:
                    coord1 = EnumCoordinate.Y;
                    coord2 = EnumCoordinate.Z;
                    break;
                case EnumCoordinate.Y:
                    coord1 = EnumCoordinate.X;
                    coord2 = EnumCoordinate.Z;
                    break;
                case EnumCoordinate.Z:
                    coord1 = EnumCoordinate.X;
                    coord2 = EnumCoordinate.Y;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("plane", plane, null);
            }
        }

        private void CopyShapeFrom(ClosedLoopTemplateAndReferencePointPath otherTemplatePath)
        {
            if (otherTemplatePath == null)
                return; // check the null - to avoid crash when copy & paste

            // The target is always a new HeightWidthRadiusTemplateDefinition whatever the source
            // shape type is, filled by CopyFrom.
            Shape = new HeightWidthRadiusTemplateDefinition();
            Shape.CopyFrom(otherTemplatePath.Shape);
        }

        private void CopyReferencePointType(ClosedLoopTemplateAndReferencePointPath otherPath,
                                            TransformationInfo transInfo)
        {
            // Mirroring swaps left and right corners and keeps the Center, BottomCenter and
            // TopCenter points; any other enum value throws.
            if (transInfo.IsReflectionAboutCentreLine())
            {
                switch (otherPath.ReferencePointType)
                {
                    case OpeningReferencePointTypes.Center:
                        ReferencePointType = OpeningReferencePointTypes.Center;
                        break;
                    case OpeningReferencePointTypes.BottomLeft:
                        ReferencePointType = OpeningReferencePointTypes.BottomRight;
                        break;
                    case OpeningReferencePointTypes.BottomRight:
                        ReferencePointType = OpeningReferencePointTypes.BottomLeft;
                        break;
                    case OpeningReferencePointTypes.BottomCenter:
                        ReferencePointType = OpeningReferencePointTypes.BottomCenter;
                        break;
                    case OpeningReferencePointTypes.TopLeft:
                        ReferencePointType = OpeningReferencePointTypes.TopRight;
                        break;
                    case OpeningReferencePointTypes.TopCenter:
                        ReferencePointType = OpeningReferencePointTypes.TopCenter;
                        break;
                    case OpeningReferencePointTypes.TopRight:
                        ReferencePointType = OpeningReferencePointTypes.TopLeft;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                ReferencePointType = otherPath.ReferencePointType;
            }
        }

        internal override ResultItem Validate(Panel panel, out List<Concept> conceptReferencesToAdd)
        {
            conceptReferencesToAdd = new List<Concept>();
            // No concept references are added; the result is the shape's own validation, or an
            // error when there is no shape.
            return _shape?.Validate() ?? new ResultItem() { Status = ResultStatus.Error };
        }

        public void SetShape(OpeningTemplate template)
        {
            // Missing template values count as 0. Each value is divided by 1000, so a height of
            // 600 becomes 0.6; the radius is stored as a plain double rather than a
            // LengthParameter.
            var height = template.mHeight ?? 0;
            var width = template.mWidth ?? 0;
            var radius = template.mRadius ?? 0;

            Shape = new HeightWidthRadiusTemplateDefinition
            {
                Type = template.mOpeningType,
                Height = new LengthParameter(height / 1000.0d),
                Width = new LengthParameter(width / 1000.0d),
                Radius = radius / 1000.0d
            };
        }
    }
}
#pragma warning restore 659
