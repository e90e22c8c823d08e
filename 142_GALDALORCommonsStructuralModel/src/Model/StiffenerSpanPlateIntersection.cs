/*
 * Describes a stretch of a stiffener span from StartPoint to EndPoint, whose Guid is created in
 * the constructor and returned as its reference. All of its geometry properties are left out of
 * XML serialization. GetStartReference and GetEndReference map the stretch's ends back to the
 * span's Start or End object when they lie within snap tolerance of the matching span point, and
 * return null otherwise. IsInOppositeDirection swaps which span end each method compares against.
 */
using System;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class StiffenerSpanPlateIntersection : ScantlingsObjectBase, IReferencable<Guid>
    {
        private readonly Guid _guid;

        public StiffenerSpanPlateIntersection()
        {
            _guid = Guid.NewGuid();
        }

        public Guid GetReference() => _guid;

        [XmlIgnore] public StiffenerSpan StiffenerSpan { get; set; }

        [XmlIgnore] public Point3D StartPoint { get; set; }

        [XmlIgnore] public Point3D EndPoint { get; set; }

        /// <summary>
        /// An interpolation factor of 0.5 gives the point halfway between StartPoint and EndPoint.
        /// </summary>
        [XmlIgnore] public Point3D MidPoint => Point3D.Interpolate(StartPoint, EndPoint, .5);

        [XmlIgnore] public string CapacityModelSpanId { get; set; }

        [XmlIgnore] public bool IsInOppositeDirection { get; set; }

        public WorkspaceObject GetStartReference()
        {
            if (IsInOppositeDirection)
            {
                // When reversed, the stretch's start is compared with the span's end, and the
                // squared distance is compared with a squared tolerance so no square root is
                // needed.
                return StartPoint.DistanceToSquared(StiffenerSpan.EndPoint) < Tolerance.SnapSquared
                    ? StiffenerSpan.End
                    : null;
            }

            return StartPoint.DistanceToSquared(StiffenerSpan.StartPoint) < Tolerance.SnapSquared
                ? StiffenerSpan.Start
                : null;
        }

        public WorkspaceObject GetEndReference()
        {
            if (IsInOppositeDirection)
            {
                return EndPoint.DistanceToSquared(StiffenerSpan.StartPoint) < Tolerance.SnapSquared
                    ? StiffenerSpan.Start
                    : null;
            }

            return EndPoint.DistanceToSquared(StiffenerSpan.EndPoint) < Tolerance.SnapSquared
                ? StiffenerSpan.End
                : null;
        }
    }
}
