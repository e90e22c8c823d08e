/*
 * Base for analytic surfaces that are turned into rational NURBS through Rhino and handed out as
 * plain arrays. Each subclass's TransformToNurbs builds the Rhino surface, assigns NurbsSurface
 * and then calls SetControlPointsAndWeights. That call copies the control points, weights and both
 * knot vectors into the fields the getters return. Until this sequence has run, the getters return
 * null, and USize, VSize and the degree getters need NurbsSurface to be set.
 */
using OBBEBEX.One.Geometry;
using Rhino.Geometry;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model.OcxSurfaces
{
    /// <summary>
    /// source : https://ocx.standard.no/#/documents/EIGqjQZe_USCf8L6v0NSa?version=WIPm7KPbh30jErXqDXyqb1 => Clause 8.6
    /// </summary>
    public abstract class NurbsConvertible
    {
        public Rhino.Geometry.NurbsSurface NurbsSurface { get; protected set; }

        public int USize => NurbsSurface.Points.CountU;

        public int VSize => NurbsSurface.Points.CountV;

        private OBBEBEX.One.Geometry.Point3D[][] ControlPoints { get; set; }

        private double[][] Weights { get; set; }

        private double[] UKnots { get; set; }

        private double[] VKnots { get; set; }

        public OBBEBEX.One.Geometry.Point3D[][] GetControlPoints()
        {
            return ControlPoints;
        }

        public double[][] GetWeights()
        {
            return Weights;
        }

        public double[] GetUKnots()
        {
            return UKnots;
        }

        public double[] GetVKnots()
        {
            return VKnots;
        }

        /// <summary>
        /// Rhino stores order, which is degree plus one; for example, order 3 gives degree 2.
        /// </summary>
        public int GetDegreeU()
        {
            return NurbsSurface.OrderU - 1;
        }

        public int GetDegreeV()
        {
            return NurbsSurface.OrderV - 1;
        }

        public abstract void TransformToNurbs();

        /// <summary>
        /// Reads the flat control point list with a running index, so entry [u][v] comes from
        /// position u * VSize + v; with VSize 3, entry [1][2] is element 5.
        /// </summary>
        protected void SetControlPointsAndWeights()
        {
            ControlPoints = new OBBEBEX.One.Geometry.Point3D[USize][];
            Weights = new double[USize][];
            int controlPointsIndex = 0;
            for (int uCount = 0; uCount < USize; uCount++)
            {
                ControlPoints[uCount] = new OBBEBEX.One.Geometry.Point3D[VSize];
                Weights[uCount] = new double[VSize];
                for (int vCount = 0; vCount < VSize; vCount++)
                {
                    ControlPoint surfaceControlPoint = GetControlPointAt(controlPointsIndex);
                    ControlPoints[uCount][vCount] =
                        GetPoint(surfaceControlPoint
                            .Location);
                    Weights[uCount][vCount] = surfaceControlPoint.Weight; // Weights of each control point
                    controlPointsIndex++;
                }
            }

            // ToArray copies the knots into new arrays, so later changes to NurbsSurface do not
            // alter them.
            UKnots = NurbsSurface.KnotsU.ToArray();

            VKnots = NurbsSurface.KnotsV.ToArray();
        }

        private static OBBEBEX.One.Geometry.Point3D GetPoint(Point3d rhinoPoint)
        {
            return new OBBEBEX.One.Geometry.Point3D(rhinoPoint.X, rhinoPoint.Y, rhinoPoint.Z);
        }

        private ControlPoint GetControlPointAt(int index)
        {
            return NurbsSurface.Points.ElementAt(index);
        }
    }
}
