/*
 * Defines a point held as three plain Length values with no definition or data-flow sources. Each
 * coordinate setter stores the value and mirrors it in metres into the CurvePoint. BuildGeometry
 * rebuilds the CurvePoint from the stored lengths and keeps its intersection curves. Deletion of
 * referenced concepts never removes the point, and it reports no sources or relations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using static GALDALOR.Commons.SurfaceGeometry.TransformationInfoExtensions;
using Length = QuantityTypes.Length;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// old version of point concept, used in sections and surface window in CoreF
    /// </summary>
    [XmlInclude(typeof(CurvePointConceptSimple))]
    public class PointConceptSimple : PointConceptBase
    {
        /// <summary>
        /// These hold the coordinates with their units; Point holds the same values in metres.
        /// </summary>
        private Length _x, _y, _z;

        public PointConceptSimple()
        {

        }

        public PointConceptSimple(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        // X, Y, Z properties
        public Length X
        {
            get
            {
                return _x;
            }
            set
            {
                // The stored Length goes through SetValue and the geometry gets the metre value;
                // for example, a value of 2.5 * Length.Metre sets Point.X to 2.5.
                SetValue(ref _x, value, () => X);
                // Sync to point geometry
                Point.X = value.ConvertTo(Length.Metre);
            }
        }

        public Length Y
        {
            get
            {
                return _y;
            }
            set
            {
                SetValue(ref _y, value, () => Y);
                // Sync to point geometry
                Point.Y = value.ConvertTo(Length.Metre);
            }
        }

        public Length Z
        {
            get
            {
                return _z;
            }
            set
            {
                SetValue(ref _z, value, () => Z);
                // Sync to point geometry
                Point.Z = value.ConvertTo(Length.Metre);
            }
        }

        /// <summary>
        /// Converts the metre inputs to Length values and assigns them through the setters, which
        /// also update the geometry; SetPoint(1, 2, 3) yields X equal to 1 m and Point.X equal to
        /// 1.
        /// </summary>
        public void SetPoint(double xInMeter, double yInMeter, double zInMeter)
        {
            using (new SuspendDataFlowServiceScope())
            {
                X = xInMeter * Length.Metre;
                Y = yInMeter * Length.Metre;
                Z = zInMeter * Length.Metre;
            }
        }

        /// <summary>
        /// Unlike PointConcept, this has no failure path: the new CurvePoint is always built from
        /// X, Y and Z in metres, and the previous intersection curves are reattached.
        /// </summary>
        public override void BuildGeometry()
        {
            var intersectionCurves = Point.IntersectionCurves.ToList();

            // clear the associated curves
            Point.IntersectionCurves.Clear();

            // update the point
            _point = new CurvePoint(new Point3D(X.ConvertTo(Length.Metre), Y.ConvertTo(Length.Metre), Z.ConvertTo(Length.Metre)));

            // The replaced CurvePoint has its in and out directions reset before SetProperties
            // runs.
            Point.ResetDirectionInOut();

            // set other point properties
            SetProperties();

            // add back the intersection curves
            // The CurvePoint object is replaced, thus we must add
            // intersection curves back.
            _point.AddRangeIntersectionCurves(intersectionCurves);
        }

        /// <summary>
        /// Copies the lengths unchanged when transInfo is null, and otherwise transforms each one
        /// along its own axis.
        /// </summary>
        public void CopyFrom(PointConceptSimple originalPoint, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (transInfo == null)
            {
                this.X = originalPoint.X;
                this.Y = originalPoint.Y;
                this.Z = originalPoint.Z;
            }
            else
            {
                this.X = transInfo.TransformLength(originalPoint.X, EnumCoordinate.X);
                this.Y = transInfo.TransformLength(originalPoint.Y, EnumCoordinate.Y);
                this.Z = transInfo.TransformLength(originalPoint.Z, EnumCoordinate.Z);
            }

            // The geometry position is passed through TransformPoint in both branches, then
            // subclasses copy their own state.
            this.Point.Point3D = transInfo.TransformPoint(originalPoint.Point.Point3D);
            CopyDerivedPropertiesFrom(originalPoint, transInfo, mapping);
        }

        protected virtual void CopyDerivedPropertiesFrom(PointConceptSimple originalPoint, TransformationInfo transInfo, ICopyMappings copyMap)
        {

        }


        /// <summary>
        /// This point registers no data-flow relations.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            ;
        }

        /// <summary>
        /// Neither this point nor its targets are changed when a referenced concept is deleted,
        /// whatever keepShape is.
        /// </summary>
        public override void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets)
        {
            updateTargets = false;
            deleteThis = false;
        }
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            BuildGeometry();
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override IEnumerable<ISortableObject> GetSources()
        {
            // This concept has no dependency concepts
            return new List<ISortableObject>();
        }

        // distance to another point (for sorting)
        public double DistanceToSquared(PointConceptSimple point)
        {
            // Overload for PointConceptSimple arguments; a null argument gives double.MaxValue so
            // it sorts last.
            if (point == null)
            {
                return double.MaxValue;
            }

            return Point.DistanceToSquared(point.Point);
        }

    }
}
