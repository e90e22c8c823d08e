/*
 * Holds the inputs of a 2D projection: a point, a normal, a global origin and an optional
 * approximate U direction. It rebuilds Projection whenever any of them is set. Each setter stores
 * its value through SetValue and then calls Create, so Projection follows the latest inputs.
 * Projection is left out of XML serialization and stays null until some setter has run.
 */
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public class Projection2DConcept : WorkspaceObject
    {
        private Point3D _point;
        private Point3D _globalOrigin;
        private Vector3D? _approximateUDirection;
        private Vector3D _normal;

        public Point3D Point
        {
            get { return _point; }
            set { SetValue(ref _point, value, () => Point); Create(); }
        }

        public Vector3D Normal
        {
            get { return _normal; }
            set { SetValue(ref _normal, value, () => Normal); Create(); }
        }

        public Point3D GlobalOrigin
        {
            get { return _globalOrigin; }
            set { SetValue(ref _globalOrigin, value, () => GlobalOrigin); Create(); }
        }

        public Vector3D? ApproximateUDirection
        {
            get { return _approximateUDirection; }
            set { SetValue(ref _approximateUDirection, value, () => ApproximateUDirection); Create(); }
        }

        [XmlIgnore]
        public Projection2D Projection
        {
            get; 
            private set;
        }

        /// <summary>
        /// Runs on every set, even when SetValue finds the value unchanged, and replaces Projection
        /// with a new instance rather than changing the old one.
        /// </summary>
        private void Create()
        {
            Projection = new Projection2D();
            Projection.SetProjection(_point, _normal, _globalOrigin, _approximateUDirection);
        }
    }
}
