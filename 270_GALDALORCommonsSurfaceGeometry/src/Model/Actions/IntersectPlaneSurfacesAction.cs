/*
 * Builds the curve where a plane cuts a surface between a start plane and an end plane, and
 * exposes it as ResultCurve. Execute reads the current planes from three PlaneBuilder objects and
 * stores the result of the static Intersect in Curve. PerformAction calls Execute on every
 * data-flow notice, since CanExecute always returns true. The constructor registers the object
 * with the data-flow service when one exists and starts with an empty surface list and the name
 * "action".
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Actions
{
    public class IntersectPlaneSurfacesAction : IAction, IDataFlowSource, IDataFlowTarget, IPlaneSurfaceActionSource
    {
        private IDataFlowEntry _dataFlowEntry;

        public GeometryPart Part { get; set; }
        public string CurveName { get; set; }
        public string Name { get; set; }
        public Curve Curve { get; set; }

        public List<Surface> SurfacesToCheck { get; set; }
        public PlaneBuilder PlaneBuilderIntersect { get; set; }
        public PlaneBuilder PlaneBuilderStartLimit { get; set; }
        public PlaneBuilder PlaneBuilderEndLimit { get; set; }

        /// <summary>
        /// Returns the same object as Curve, so it is null until Execute has run or when no
        /// surfaces were given.
        /// </summary>
        public Curve ResultCurve { get { return Curve; } }

        public IntersectPlaneSurfacesAction()
        {
            if (DataFlowService.Service != null)
                DataFlowService.Service.Register("Geometry", "Action", this);
            SurfacesToCheck = new List<Surface>();
            Name = "action";
        }

        public static Curve Intersect(
            GeometryPart part,
            string curveName,
            List<Surface> surfacesToCheck,
            PlaneObject intersectionPlane,
            PlaneObject startLimit,
            PlaneObject endLimit
            )
        {
            // An empty surface list returns null instead of throwing, so Curve and ResultCurve
            // become null.
            if (surfacesToCheck.Count == 0)
                return null;
            
            // The result curve gets fixed settings each time: a new GeometryPart, XYZ projection
            // and curve plane, and a cubic spline.
            var intersectionCurve = new Curve();
            intersectionCurve.Name = "name";
            intersectionCurve.GeometryPart = new GeometryPart();
            intersectionCurve.ProjectionPlane = EnumProjection.XYZ;
            intersectionCurve.CurvePlane = EnumProjection.XYZ;
            intersectionCurve.SplineType = EnumSplineType.Cubic;
            
            // Only the first surface in the list is intersected, and the value 16 is passed on to
            // IntersectPlane as is.
            surfacesToCheck[0].IntersectPlane(intersectionCurve,
                                              intersectionPlane,
                                              startLimit,
                                              endLimit,
                                              16);

            // If a surface is given but yields no points, the method throws instead of returning
            // an empty curve.
            if (intersectionCurve.CurvePoints.Count == 0)
                throw new System.Exception("Intersection curve not found");
            return intersectionCurve;
        }

        #region IACtions Members

        public bool CanExecute()
        {
            return true;
        }

        public void Execute()
        {
            // Requires Part's builders PlaneBuilderIntersect, PlaneBuilderStartLimit and
            // PlaneBuilderEndLimit to be set, and reads each Plane again on every run.
            Curve = Intersect(Part,
                              CurveName,
            SurfacesToCheck,
            PlaneBuilderIntersect.Plane,
                                     PlaneBuilderStartLimit.Plane,
                                     PlaneBuilderEndLimit.Plane);
        }

        public void UpdateRelations()
        {
        }

        #endregion

        #region IDataFlowSource Members

        [XmlIgnore]
        public IDataFlowEntry DataFlowEntry
        {
            get { return _dataFlowEntry; }
            set { _dataFlowEntry = value; }
        }

        public void NotifyChanged()
        {
            // Requires DataFlowEntry to be assigned before a change is reported.
            DataFlowEntry.NotifyChanged(this);
        }

        #endregion

        #region IDataFlowTarget Members

        public void AddReference(IDataFlowSource source)
        {
            if (DataFlowEntry != null)
                DataFlowEntry.AddReference(source);
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            if (CanExecute())
                Execute();
        }

        #endregion
    }
}
