using System;

using System.Collections.Generic;

using System.Linq;

using System.Xml.Serialization;


using GALDALOR.Commons.Plugin.Interfaces;

using GALDALOR.Commons.Plugin.Service.Model;

using GALDALOR.Commons.SurfaceConcepts;

using GALDALOR.Commons.SurfaceConcepts.Interfaces;

using GALDALOR.Commons.SurfaceGeometry;



namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Enables to define a panel opening as a <see cref="CurveConcept"/> which is used to define openings over surface panel surfaces.
    /// </summary>
    public sealed class CurvePath : PathDefinition
    {
        private CurveConcept _curve;



        /// <summary>
        /// Gets or sets the curve defining the opening.
        /// </summary>
        public CurveConcept Curve
        {
            get
            {
                // Reading Curve never yields null: a non-relational curve is created on first
                // access, so IsCurveDefined must read the field, not the property.
                return _curve ?? (_curve = new CurveConceptNonRelational());
            }

            set
            {
                SetValue(ref _curve, value, () => Curve);
            }
        }


        private bool IsCurveDefined()
        {
            return _curve != null;
        }

        [XmlIgnore]
        public override OBBEBEX.One.Geometry.Point3D StartPoint
        {
            get
            {
                // A curve with fewer than two points has no usable start, so a default point is
                // returned rather than indexing an empty or single-point list.
                return !IsCurveDefined() || Curve.Curve.CurvePoints.Count < 2 ? new OBBEBEX.One.Geometry.Point3D() : Curve.Curve.CurvePoints[0].Point3D;
            }
        }



        [XmlIgnore]
        public override OBBEBEX.One.Geometry.Point3D EndPoint
        {
            get
            {
                // Same two-point rule as StartPoint, so start and end both fall back to the
                // default point together.
                return !IsCurveDefined() || Curve.Curve.CurvePoints.Count < 2 ? new OBBEBEX.One.Geometry.Point3D() : Curve.Curve.CurvePoints[Curve.Curve.CurvePoints.Count - 1].Point3D;
            }
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="CurvePath"/> class.
        /// </summary>
        public CurvePath()
        {
            InitializeCurve();
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="CurvePath"/> class with the given parent and name.
        /// </summary>
        /// <param name="parent">The parent object of this object</param>
        /// <param name="name">The name of this object</param>
        public CurvePath(CompositeConcept parent, string name)
            : base(parent, name)
        {
            InitializeCurve();
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="CurvePath"/> class with the given list of points.
        /// </summary>
        /// <param name="points">The points defining the path.</param>
        public CurvePath(List<OBBEBEX.One.Geometry.Point3D> points)
        {
            InitializeCurve();
            foreach (OBBEBEX.One.Geometry.Point3D point in points)
            {
                // Points are added in list order; with sorting turned off in InitializeCurve, this
                // order becomes the path order.
                CreateNonRelationalCurvePoint(new CurvePoint(point));
            }
            // Geometry is built once after all points are added, which also pins the first and
            // last vertices.
            BuildGeometry(null);
        }



        private void InitializeCurve()
        {
            // Both planes are set to AllPlane so the path is neither projected nor bound to a
            // single plane.
            Curve.ProjectionPlane = EnumProjection.P3D;
            Curve.CurvePlane = EnumProjection.P3D;
            // The sort flag is set with data flow suspended, so the change does not trigger
            // dependent updates during initialization.
            using (new SuspendDataFlowServiceScope())
            {
                Curve.DoSortCurvePoints = new BoolParameter(false);
            }
            Curve.SplineType = EnumSplineType.Cubic;
        }



        /// <summary>
        /// Resets the template to its default state.
        /// </summary>
        public override void Clear()
        {
            Curve.Clear();
        }



        /// <summary>
        /// Sets the path to use the specified path.
        /// </summary>
        /// <param name="otherPath">The path to use.</param>
        /// <param name="transformationInfo">The transformation matrix used to transform the otherPath before it is used.</param>
        /// <param name="mapping">The source mapping.</param>
        public override void SetPath(PathDefinition otherPath, TransformationInfo transformationInfo, ICopyMappings mapping)
        {
            // Only another CurvePath can be copied; any other path type leaves this path
            // unchanged.
            var other = otherPath as CurvePath;

            if (other == null)
            {
                return;
            }

            // Existing points are cleared first so copied points replace rather than extend the
            // current curve.
            Clear();

            Curve.CopyFrom(other.Curve, transformationInfo, null);
            if (Curve.Curve.Segments.Count == 0)
            {
                BuildGeometry();
            }
        }



        /// <summary>
        /// Create a new curve point (which is not added as a relational concept).
        /// </summary>
        public void CreateNonRelationalCurvePoint(CurvePoint curvePoint)
        {
            Curve.CreateCurvePointConcept(curvePoint);
        }



        /// <summary>
        /// Get list of non-relational curve concepts.
        /// </summary>
        public List<CurvePointNonRelational> GetCurvePoints()
        {
            var curve = _curve as CurveConceptNonRelational;
            return curve != null ? curve.CurvePoints.ToList() : new List<CurvePointNonRelational>();
        }



        /// <summary>
        /// Check if the path definition is the same as another path definiton.
        /// </summary>
        /// <param name="otherPath">The other path definition.</param>
        /// <returns>True if the path definition is equal.</returns>
        public override bool Equals(PathDefinition otherPath)
        {
            List<OBBEBEX.One.Geometry.Point3D> otherCurvePoints = null;
            var othercurvePath = otherPath as CurvePath;
            if (othercurvePath != null)
            {
                otherCurvePoints = othercurvePath.Curve.Curve.CurvePoints.Select(cp => cp.Point3D).ToList();
            }

            if (otherCurvePoints == null)
            {
                // For a non-CurvePath, comparison falls back to the other path's 3D points; if it
                // has none, the paths are unequal.
                bool canBeCurvePoints3DList = otherPath.IsDefinedBy3DPoints(out otherCurvePoints);

                if (!canBeCurvePoints3DList)
                {
                    return false;
                }
            }

            // Both sides are compared as ordered point lists, so a CurvePath and another path type
            // can compare equal when their points match.
            return CurvePointsEqual(Curve.Curve.CurvePoints.Select(cp => cp.Point3D).ToList(), otherCurvePoints);
        }



        internal override bool IsDefinedByGeometryObject(out BoundingBox boundingBox)
        {
            // Always reports a box, even for a curve with no points.
            boundingBox = Curve.Curve.BoundingBox;
            return true;
        }



        internal override void BuildGeometry(IObjectSnappingContext snapContext = null)
        {
            Curve.BuildGeometry();

            // Ends are marked only when there are at least two points, so point reduction during
            // trimming cannot drop the path's start or end vertex.
            if (Curve.Curve.CurvePoints.Count > 1)
            {
                Curve.Curve.CurvePoints[0].AlwaysKeepVertex = true;
                Curve.Curve.CurvePoints[Curve.Curve.CurvePoints.Count - 1].AlwaysKeepVertex = true;
            }
        }



        internal override ResultItem Validate(Panel panel, out List<Concept> conceptReferencesToAdd)
        {
            conceptReferencesToAdd = new List<Concept>();

            // Curve is never null through the property, so in practice only the validity of the
            // underlying curve decides the result.
            if (Curve == null || !Curve.Curve.IsValid())
            {
                return new ResultItem() { Message = "Cannot add stiffener. No curve points defined.", Status = ResultStatus.Error };
            }

            return new ResultItem { Status = ResultStatus.Completed };
        }



        private void CreateNewTrimmedCurveConcept(CurvePoint trimStart, CurvePoint trimEnd)
        {
            // Trimming works on a copy, so if Trim or reduction throws, the current curve is left
            // intact.
            var newCurve = Curve.Curve.CreateCopy();
            newCurve.Trim(trimStart, trimEnd, false);

            // Trimming can leave near-collinear points; reducing them keeps the point count low
            // before the new concept is built.
            newCurve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);

            // A fresh concept replaces the old one through the setter, so change notification
            // fires for Curve as a whole.
            Curve = new CurveConceptNonRelational();
            // Points are loaded under an initialization scope, so setting them is treated as setup
            // rather than a series of edits.
            using (new InitializationScope())
            {
                Curve.SetFromCurve(newCurve);
            }
        }



        /// <summary>
        /// Trims the path at the beginning (first point) with the given split definition.
        /// </summary>
        /// <param name="splitDefinition">The split definition that defines the trim curve to split with.</param>
        /// <param name="trimPoint">Do not use. Used only for recursive calls to the method: the trim point to use for the trim operation. Is only defined if the trim point is NOT on one of the split curves between two of its points. In that case the specified trim point is added to this curve and the opening is trimmed at trimPoint.Position.</param>
        public override bool TrimStart(ScantlingsSplitAtDefinition splitDefinition, CurvePoint trimPoint = null)
        {
            // A trim point passed by a recursive call skips the lookup; otherwise a failed lookup
            // leaves the path untouched and returns false.
            if ((trimPoint == null) && (!IsTrimPointValid(splitDefinition, out trimPoint)))
            {
                return false;
            }

            // The kept part runs from the trim point to the current last point.
            CreateNewTrimmedCurveConcept(trimPoint, Curve.Curve.CurvePoints.Last());
            return true;
        }



        /// <summary>
        /// Trims the path at the end (last point) with the given split definition.
        /// </summary>
        /// <param name="splitDefinition">The split definition that defines the trim curve to split with.</param>
        /// <param name="trimPoint">Do not use. Used only for recursive calls to the method: the trim point to use for the trim operation. Is only defined if the trim point is NOT on one of the split curves between two of its points. In that case the specified trim point is added to this curve and the opening is trimmed at trimPoint.Position.</param>
        public override bool TrimEnd(ScantlingsSplitAtDefinition splitDefinition, CurvePoint trimPoint = null)
        {
            if ((trimPoint == null) && (!IsTrimPointValid(splitDefinition, out trimPoint)))
            {
                return false;
            }

            // The kept part runs from the current first point to the trim point.
            CreateNewTrimmedCurveConcept(Curve.Curve.CurvePoints[0], trimPoint);
            return true;
        }



        /// <summary>
        /// Gets the curve used by this path.
        /// </summary>
        /// <returns>The curve used by this path.</returns>
        public override Curve GetCurve()
        {
            return Curve.Curve;
        }



        /// <summary>
        /// Gets a value indicating if the start or end point of the wire does not coincide with an end point of the curve defining this path.
        /// </summary>
        /// <returns>True if the start or end point of the wire is not coincident with the first or last point of the curve.</returns>
        public override bool HasLooseEnds()
        {
            // Each wire end must lie within tolerance of one of the two curve ends, in either
            // direction. Squared distance is compared against Snap1D directly.
            var startPoint = GetActualStartPointOfWire();
            // Indexes the first point without a count check, so an empty curve throws here.
            if (Curve.Curve.CurvePoints[0].DistanceToSquared(startPoint) > Tolerance.Snap1D && Curve.Curve.CurvePoints.Last().DistanceToSquared(startPoint) > Tolerance.Snap1D)
            {
                return true;
            }
            var endPoint = GetActualEndPointOfWire();
            if (Curve.Curve.CurvePoints[0].DistanceToSquared(endPoint) > Tolerance.Snap1D && Curve.Curve.CurvePoints.Last().DistanceToSquared(endPoint) > Tolerance.Snap1D)
            {
                return true;
            }
            return false;
        }

        public override IBoundingBox GetBoundingBox()
        {
            // Returns the live box of the underlying curve, the same one IsDefinedByGeometryObject
            // reports.
            return Curve.Curve.BoundingBox;
        }
    }
}
