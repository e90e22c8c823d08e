/*
 * Finds where a curve crosses a plane and records the resulting point, working as an action and as
 * a data-flow source and target. Execute reads the current plane from PlaneBuilder and looks up
 * any vertex tied to the previous Point. It then recomputes Point through the static Intersect.
 * Last, it either links the new point to that vertex with a new VertexReference or asks the curve
 * to update its vertex reference. PerformAction runs Execute on each call, since CanExecute always
 * returns true. X, Y and Z read the last computed point, so Execute must have produced one first.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Commons.SurfaceGeometry.Model.Actions
{
    public class IntersectPlaneCurveAction : IAction, IDataFlowSource, IDataFlowTarget,
                                             ICurvePointSource
    {
        public string Name;
        private IDataFlowEntry _dataFlowEntry;

        public GeometryPart Part { get; set; }
        public CurvePoint Point { get; set; }
        public Curve CurveToIntersect { get; set; }
        public Curve LocationCurve { get; set; }
        public PlaneBuilder PlaneBuilder { get; set; }
        public PlaneObject IntersectionPlane { get; set; }
        public PlaneObject StartLimit { get; set; }
        public PlaneObject EndLimit { get; set; }

        public IntersectPlaneCurveAction(string name)
        {
            Name = name;
            // Registers under the given name in the "Geometry" group only when a data-flow service
            // exists.
            if (DataFlowService.Service != null)
                DataFlowService.Service.Register("Geometry", name, this);
        }

        public static CurvePoint Intersect(GeometryPart part, Curve curve, Curve locationCurve,
                                           PlaneObject intersectionPlane)
        {
            // Passes every segment of the curve, the Eqal mode, the plane, the location curve and
            // true to the curve's own intersection routine, and returns its point unchanged.
            CurvePoint newCp = curve.IntersectGeneralPlane(curve.Segments,
                                                           EnumIntersectAsign.Eqal,
                                                           intersectionPlane,
                                                           locationCurve,
                                                           true);

            return newCp;
        }

        #region IActions

        public bool CanExecute()
        {
            return true;
        }

        public void Execute()
        {
            // Reads the plane again on every run, so coordinate changes made by
            // PlaneBuilder.PerformAction are picked up.
            IntersectionPlane = PlaneBuilder.Plane;
            Vertex vertex = null;
            // The vertex lookup must come before Point is overwritten, because it searches by the
            // old point.
            if (Point != null)
                vertex = Part.FindVertex(Point);
            Point = Intersect(Part,
                              CurveToIntersect,
                              LocationCurve,
                              IntersectionPlane);
            // A missing intersection throws after Point has already been set to null.
            if (Point == null)
                throw new System.Exception("Intersection not found");

            if (vertex != null)
            {
                var vertexReference = new VertexReference();
                vertexReference.Point = Point;
                vertexReference.Curve = CurveToIntersect;
                vertexReference.Vertex = vertex;
                // The same reference is added to both the vertex and the curve, so each side can
                // reach the other.
                vertexReference.Vertex.VertexReferences.Add(vertexReference);
                CurveToIntersect.VertexReferences.Add(vertexReference);
            }
            else
                CurveToIntersect.UpdateVertexReference(Point);
        }

        public void UpdateRelations()
        {
        }

        #endregion

        #region ICurvePointSource Members

        public double X { get { return Point.X; } }

        public double Y { get { return Point.Y; } }

        public double Z { get { return Point.Z; } }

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
            // Requires DataFlowEntry to be assigned; AddReference, by contrast, skips when it is
            // null.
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
