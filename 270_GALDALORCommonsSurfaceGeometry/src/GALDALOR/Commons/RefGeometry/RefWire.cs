/*
 * Holds a loop or chain of RefCoEdges and measures it in two ways. AddCoEdge and InsertCoEdge also
 * set each coedge's Wire back-reference, which a plain add to CoEdges does not do. GetArcLength
 * sums the arc lengths of the coedges' surface edges. GetDistance walks the coedges in list order,
 * starting where one first meets a start plane and summing curve lengths until one meets an end
 * plane.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
    [System.SerializableAttribute()]
    public class RefWire
    {    
        /// <summary>
        /// "Face Loop - Wire is a loop for a refGMSurface,\r\n"+
        /// "Belongs to BRef Object - Wire is a link between RefVertices,\r\n"+
        /// "Other data will be rejected - Either refWire1 or refWire2 is assigned to a refVertex"
        /// </summary>
        public bool IsFaceLoop
        {
            get; set;           
        }

        private List<RefCoEdge> _coEdges = new List<RefCoEdge>();
        public List<RefCoEdge> CoEdges
        {
            get => _coEdges;
            set => _coEdges = value;
        }

        public RefFace Face { get; set; }

        public void AddCoEdge(RefCoEdge coEdge)
        {
            CoEdges.Add(coEdge);
            coEdge.Wire = this;
        }

        public void InsertCoEdge(int index, RefCoEdge coEdge)
        {
            CoEdges.Insert(index, coEdge);
            coEdge.Wire = this;
        }
        public double GetArcLength()
        {
            double result = 0;
            // Coedges without a surface edge add nothing, so a wire that is empty or has no
            // surface edges yields 0.
            foreach (var ce in CoEdges.Select(ce => ce.SurfaceEdge))
            {
                if (ce != null)
                {
                    result += ce.GetArcLength();
                }
            }

            return result;
        }
        /// <summary>
        /// A length is returned only when a coedge touching startLimit is followed, on the same or
        /// a later coedge, by one touching endLimit; otherwise the result is 0.
        /// </summary>
        public double GetDistance(Plane startLimit, Plane endLimit)
        {
            var isLimited = false;
            double result = 0;
            double u = 0;
            int segIndex = 0, paramIndex = 0, endSegIndex;
            foreach (var coEdge in CoEdges)
            {
                var c = coEdge.Edge.Curve;
                var touchingStart = (PlaneObject.IsTouchingOrCrossingPlane(startLimit, coEdge.GetStartPoint().Point3D,
                        coEdge.GetEndPoint().Point3D, false));
               
                // Coedges before the first one touching the start plane are skipped. This branch
                // runs once, because isLimited is set inside it.
                if (!isLimited & touchingStart)
                {
                    var xPlaneStart = new PlaneObject()
                    {
                        PlaneType = EnumPlaneType.PointNormal,
                        P1 = new PointObject(startLimit.Position),
                        Normal = startLimit.Normal
                    };                                        
                    // Intersect the coedge with the start plane and map the hit to a parameter u
                    // and vertex index on the curve, which is where measuring begins.
                    var cpStart = coEdge.Intersect(xPlaneStart);
                    c.ICurvePointOnCurve(cpStart, out u, out segIndex, out paramIndex, Tolerance.Snap);                    
                    isLimited = true;

                    // If the same coedge also reaches the end plane, both limits may lie on this
                    // one edge.
                    if (PlaneObject.IsTouchingOrCrossingPlane(endLimit, coEdge.GetStartPoint().Point3D,
                        coEdge.GetEndPoint().Point3D, false))
                    {
                        var xPlaneEnd = new PlaneObject()
                        {
                            PlaneType = EnumPlaneType.PointNormal,
                            P1 = new PointObject(endLimit.Position),
                            Normal = endLimit.Normal
                        };
                        var cpEnd = coEdge.Intersect(xPlaneEnd);
                        c.ICurvePointOnCurve(cpEnd, out var v, out var segIndexEnd, out var paramIndexEnd, Tolerance.Snap);                        

                        // The span is returned only when the end hit comes after the start hit in
                        // curve parameter. For example, u = 0.2 and v = 0.7 give the length from
                        // 0.2 to 0.7. Otherwise measuring continues onto later coedges.
                        if (v > u)
                        {
                            // Start and End are at the same edge
                            result = c.GetLengthBetweenVertices(paramIndex, u, paramIndexEnd, v);
                            return result;
                        }

                    }

                    // Add the part of this first coedge that runs from the start hit to the
                    // coedge's end point.
                    coEdge.Edge.Curve.ICurvePointOnCurve(coEdge.GetEndPoint(), out var v1, out endSegIndex, out var endParamIndex, Tolerance.Snap);                    
                    result += c.GetLengthBetweenVertices(paramIndex, u, endParamIndex, v1);

                    continue;
                }

                if (isLimited)
                {
                    // The coedge reaching the end plane adds the stretch from its own start point
                    // to the end-plane hit, and the total is returned.
                    if (PlaneObject.IsTouchingOrCrossingPlane(endLimit, coEdge.GetStartPoint().Point3D,
                        coEdge.GetEndPoint().Point3D, false))
                    {
                        c.ICurvePointOnCurve(coEdge.GetStartPoint(), out u, out segIndex, out paramIndex,
                            Tolerance.Snap);

                        var xPlaneEnd = new PlaneObject()
                        {
                            PlaneType = EnumPlaneType.PointNormal,
                            P1 = new PointObject(endLimit.Position),
                            Normal = endLimit.Normal
                        };                                                                                                           
                        var cpEnd = coEdge.Intersect(xPlaneEnd);
                        c.ICurvePointOnCurve(cpEnd, out var v, out endSegIndex, out var endParamIndex , Tolerance.Snap);
                                                
                        result += c.GetLengthBetweenVertices(paramIndex, u, endParamIndex, v);
                        return result;
                    }

                    // A coedge lying wholly between the planes adds its full start-to-end length.
                    c.ICurvePointOnCurve(coEdge.GetStartPoint(), out u, out segIndex, out paramIndex, Tolerance.Snap);
                    c.ICurvePointOnCurve(coEdge.GetEndPoint(), out var u1, out endSegIndex, out var endParamInde1, Tolerance.Snap);                          
                    result += c.GetLengthBetweenVertices(paramIndex, u, endParamInde1, u1);
                }
            }
            // Reached when no coedge touches the start plane, or none after it touches the end
            // plane; any partial sum is dropped.
            return 0;
        }
    }
}
