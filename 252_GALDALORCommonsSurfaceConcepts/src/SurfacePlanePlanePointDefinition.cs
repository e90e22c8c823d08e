/*
 * Defines a point as the place where a surface, cut by a first axis-aligned plane, meets a second
 * axis-aligned plane. Evaluate cuts each listed surface with plane 1 into a curve and intersects
 * that curve with plane 2. When several surfaces give a point, it keeps the one nearest a chosen
 * value on a chosen axis. The three length parameters and the surface list are added as references
 * on the parent PointConcept when a property or the list changes, and again when UpdateReferences
 * or UpdateDataFlowRelations runs. CreateCopy builds a transformed duplicate that maps surfaces
 * through the copy mappings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class SurfacePlanePlanePointDefinition : PointDefinition
    {
        /// <summary>
        /// Created on the first read of Surfaces, which also hooks its change event, so code should
        /// read the property rather than this field.
        /// </summary>
        private ReferentialList<SurfaceConceptBase> surfaces;

        /// <summary>
        /// Pairs with plane1Value: the axis plane and its position in meters that cut each surface
        /// into a curve.
        /// </summary>
        private EnumIntersectPlane plane1;
        private LengthParameter plane1Value;
        private LengthParameter plane2Value;
        private EnumIntersectPlane plane2;
        /// <summary>
        /// Axis and value used to choose between candidate points from several surfaces; while
        /// nearestValue is still null, Evaluate takes the first hit.
        /// </summary>
        private EnumIntersectPlane nearestAxis;
        private LengthParameter nearestValue;

        /// <summary>
        /// Any add or remove on the list reruns UpdateDataFlowRelations through the handler
        /// attached when the list is created.
        /// </summary>
        public ReferentialList<SurfaceConceptBase> Surfaces
        {
            get
            {
                if (this.surfaces == null)
                {
                    this.surfaces = new ReferentialList<SurfaceConceptBase>(this, "Surfaces");
                    this.surfaces.CollectionChanged += this.UpdateDataFlowRelations;
                }
                return this.surfaces;
            }
        }

        public EnumIntersectPlane Plane1
        {
            get { return this.plane1; }
            set { this.SetValue(ref this.plane1, value, () => this.Plane1); }
        }

        public EnumIntersectPlane Plane2
        {
            get { return this.plane2; }
            set { this.SetValue(ref this.plane2, value, () => this.Plane2); }
        }

        /// <summary>
        /// The getters of the three length parameters create an empty parameter on first read, so
        /// they never return null, while the fields stay null until then.
        /// </summary>
        public LengthParameter Plane1Value
        {
            get { return this.plane1Value ?? (this.plane1Value = new LengthParameter()); }
            set { this.SetParameter(ref this.plane1Value, value, @"Plane1Value"); }
        }

        public LengthParameter Plane2Value
        {
            get { return this.plane2Value ?? (this.plane2Value = new LengthParameter()); }
            set { this.SetParameter(ref this.plane2Value, value, @"Plane2Value"); }
        }

        public EnumIntersectPlane NearestAxis
        {
            get { return this.nearestAxis; }
            set { this.SetValue(ref this.nearestAxis, value, () => this.NearestAxis); }
        }

        public LengthParameter NearestValue
        {
            get
            {
                return this.nearestValue ?? (this.nearestValue = new LengthParameter());
            }
            set { this.SetParameter(ref this.nearestValue, value, @"NearestValue"); }
        }

        /// <summary>
        /// Returns null when no surface is listed or no surface yields a point. On a tie the
        /// earlier surface is kept because the comparison is strict, and a NearestAxis other than
        /// X, Y or Z keeps the first point found.
        /// </summary>
        public override CurvePoint Evaluate()
        {
            if (!Surfaces.Any())
            {
                return null;
            }

            CurvePoint closestPoint = null;
            foreach (SurfaceConceptBase surface in this.Surfaces)
            {
                // Passes 0 as the nearest value while the field is null.
                CurvePoint intersect = GetIntersectionCurveWithPlane1(surface.Surface).Intersect(plane2, plane2Value.ValueInMeter, nearestAxis, nearestValue?.ValueInMeter ?? 0);
                // The null test is on the field, so the first-hit shortcut applies only while
                // NearestValue has never been read or set; the getter creates it otherwise.
                if (intersect != null && nearestValue == null)
                {
                    return intersect;
                }

                // Example: with NearestAxis Y and NearestValue 2 m, points at Y = 1.5 and Y = 3
                // give distances 0.5 and 1, so the first point is kept.
                if (intersect != null && IsPointCloserToNearestAxis(intersect, closestPoint))
                {
                    closestPoint = intersect;
                }
            }

            return closestPoint;
        }

        /// <summary>
        /// Gives the stored expression for a coordinate fixed by one of the planes. If both planes
        /// map to the same coordinate, plane 2's expression overrides plane 1's, and any other
        /// coordinate gives false.
        /// </summary>
        protected override bool TryGetDefinitionSpecificCoordinateExpression(EnumCoordinate coordinate, out string expression)
        {
            expression = null;

            if (Plane1.ToEnumCoordinate() == coordinate)
            {
                expression = Plane1Value.Expression;
            }

            if (Plane2.ToEnumCoordinate() == coordinate)
            {
                expression = Plane2Value.Expression;
            }

            return expression != null;
        }

        /// <summary>
        /// Builds an empty intersection curve and hands it to the helper with the plane 1 cut, the
        /// nearest-axis settings and only this one surface, then segments the curve before
        /// returning it.
        /// </summary>
        private Curve GetIntersectionCurveWithPlane1(Surface surface)
        {
            Curve planeCurve = Curve.CreateIntersectionCurve();
            var plane1Object = new PlaneObject(plane1, plane1Value.ValueInMeter);

            IntersectHelper.IntersectPlaneSurfaces(
                planeCurve,
                plane1Object,
                nearestAxis,
                nearestValue?.ValueInMeter,
                default(EnumIntersectPlane),
                0,
                new List<Surface> { surface },
                EnumSortCriterion.Undefined,
                null,
                null,
                0);

            planeCurve.CreateCurveSegments();
            return planeCurve;
        }

        /// <summary>
        /// A candidate counts as closer when its distance along NearestAxis to NearestValue is
        /// strictly smaller; with no current best, any non-null candidate is accepted.
        /// </summary>
        private bool IsPointCloserToNearestAxis(CurvePoint newPoint, CurvePoint currentClosestPoint)
        {
            if (newPoint == null)
            {
                return false;
            }

            if (currentClosestPoint == null)
            {
                return true;
            }

            switch (nearestAxis)
            {
                case EnumIntersectPlane.X:
                    return Math.Abs(newPoint.X - NearestValue.ValueInMeter) < Math.Abs(currentClosestPoint.X - NearestValue.ValueInMeter);
                case EnumIntersectPlane.Y:
                    return Math.Abs(newPoint.Y - NearestValue.ValueInMeter) < Math.Abs(currentClosestPoint.Y - NearestValue.ValueInMeter);
                case EnumIntersectPlane.Z:
                    return Math.Abs(newPoint.Z - NearestValue.ValueInMeter) < Math.Abs(currentClosestPoint.Z - NearestValue.ValueInMeter);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only a replaced length parameter is added here, and these name strings must match the
        /// ones passed to SetParameter. Nothing happens while the definition is not under a
        /// PointConcept.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            PointConcept point = this.GetParent() as PointConcept;

            if (point == null)
            {
                return;
            }

            if (e.PropertyName == "Plane1Value")
            {
                point.AddReference(Plane1Value);
            }

            if (e.PropertyName == "Plane2Value")
            {
                point.AddReference(Plane2Value);
            }

            if (e.PropertyName == "NearestValue")
            {
                point.AddReference(NearestValue);
            }
        }

        /// <summary>
        /// Each expression is set to a different value and then back, so the final assignment is a
        /// change even though the text ends up the same.
        /// </summary>
        public override void UpdateReferences()
        {
            string exprTmp = Plane1Value.Expression;
            Plane1Value.Expression = "0m";
            Plane1Value.Expression = exprTmp;

            exprTmp = Plane2Value.Expression;
            Plane2Value.Expression = "0m";
            Plane2Value.Expression = exprTmp;

            exprTmp = NearestValue.Expression;
            NearestValue.Expression = "0m";
            NearestValue.Expression = exprTmp;

            // Uses the property, so the list is created if Surfaces was never read before.
            this.Surfaces.ResolveAll();
            // Runs after the surfaces are resolved, so every surface reference that now has a
            // value is added to the parent point.
            UpdateDataFlowRelations();
        }

        /// <summary>
        /// Collection-change handler attached in Surfaces; it ignores the sender and the event
        /// arguments.
        /// </summary>
        public void UpdateDataFlowRelations(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDataFlowRelations();
        }

        /// <summary>
        /// Adds the three parameters and each surface reference that has a value to the parent
        /// point's references, and does nothing outside a PointConcept.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            PointConcept point = this.GetParent() as PointConcept;
            if (point == null)
            {
                return;
            }

            point.AddReference(Plane1Value);
            point.AddReference(Plane2Value);
            point.AddReference(NearestValue);

            foreach (Reference<SurfaceConceptBase> surfaceReference in this.Surfaces.Where(s => s.HasValue))
            {
                point.AddReference(surfaceReference.Value);
            }
        }

        /// <summary>
        /// All three parameters register under "Geometry", and the getters create any that were
        /// missing.
        /// </summary>
        protected override void RegisterChildrenInDataFlow()
        {
            this.Plane1Value?.RegisterInDataFlow("Geometry");
            this.Plane2Value?.RegisterInDataFlow("Geometry");
            this.NearestValue?.RegisterInDataFlow("Geometry");
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            WorkspaceObject.DeleteFromDataFlow(Plane1Value);
            WorkspaceObject.DeleteFromDataFlow(Plane2Value);
            WorkspaceObject.DeleteFromDataFlow(NearestValue);
        }
        /// <summary>
        /// A surface is replaced by its mapped copy when mapping supplies one; otherwise the same
        /// surface is shared. Each length parameter is copied, and then its expression is replaced
        /// by the one transInfo derives for that parameter's axis.
        /// </summary>
        public override PointDefinition CreateCopy(PointConcept pointConcept, TransformationInfo transInfo, ICopyMappings mapping)
        {
            SurfacePlanePlanePointDefinition definition = new SurfacePlanePlanePointDefinition();
            pointConcept.Definition = definition;

            foreach (Reference<SurfaceConceptBase> surface in this.Surfaces)
            {
                SurfaceConceptBase newSurface = mapping?.GetCopy(surface.Value) ?? surface.Value;

                definition.Surfaces.Add(newSurface);
            }

            definition.NearestAxis = this.NearestAxis;
            // Tests the field, so a nearest value that was never created stays absent in the copy,
            // which then keeps the first-hit behaviour of Evaluate.
            if (nearestValue != null)
            {
                definition.NearestValue = new LengthParameter();
                definition.NearestValue.CopyFrom(this.NearestValue, mapping);
                definition.NearestValue.Expression = transInfo.TransformLengthParameterExpression(this.NearestValue, this.NearestAxis.ToEnumCoordinate());
            }

            definition.Plane1 = this.Plane1;
            definition.Plane2 = this.Plane2;

            definition.Plane1Value = new LengthParameter();
            definition.Plane1Value.CopyFrom(this.Plane1Value, mapping);
            definition.Plane1Value.Expression = transInfo.TransformLengthParameterExpression(this.Plane1Value, this.Plane1.ToEnumCoordinate());

            definition.Plane2Value = new LengthParameter();
            definition.Plane2Value.CopyFrom(this.Plane2Value, mapping);
            definition.Plane2Value.Expression = transInfo.TransformLengthParameterExpression(this.Plane2Value, this.Plane2.ToEnumCoordinate());

            return definition;
        }

        /// <summary>
        /// Only surface references that have a value count as sources; the length parameters are
        /// not listed.
        /// </summary>
        internal override IEnumerable<ISortableObject> GetSources()
        {
            var sources = new List<ISortableObject>();
            foreach (var surface in Surfaces)
            {
                if (surface.HasValue)
                {
                    sources.Add(surface.Value);
                }
            }
            return sources;
        }
    }
}
