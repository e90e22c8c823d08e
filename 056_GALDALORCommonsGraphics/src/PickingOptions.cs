using System;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents picking options
    /// </summary>
    public class PickingOptions
    {
        /// <summary>
        /// True if endpoint picking is allowed
        /// </summary>
        public bool CanPickEndPoints { get; set; }

        /// <summary>
        /// True if picking intersections (i.e. intersections between two geometries) is allowed
        /// </summary>
        public bool CanPickIntersections { get; set; }

        /// <summary>
        /// True if picking near points is allowed
        /// </summary>
        public bool CanPickNearPoints { get; set; }

        /// <summary>
        /// Function used to determine if an object can be picked or not
        /// </summary>
        public Func<object, bool> CanPickObject { get; set; }

        /// <summary>
        /// True if perpendiculars can be picked
        /// </summary>
        public bool CanPickPerpendiculars { get; set; }

        /// <summary>
        /// True if points can be picked
        /// </summary>
        public bool CanPickPoints { get; set; }

        /// <summary>
        /// True if tangents can be picked
        /// </summary>
        public bool CanPickTangents { get; set; }

        /// <summary>
        /// The picking plane
        /// </summary>
        public Plane PickingPlane { get; set; }

        /// <summary>
        /// Ray cast from the "mouse location"
        /// </summary>
        public Ray3D PickingRay { get; set; }

        /// <summary>
        /// The mouse location on the screen
        /// </summary>
        public Point Point { get; set; }

        /// <summary>
        /// Ray cast from the "worldspace"
        /// </summary>
        public Ray3D Ray { get; set; }

        /// <summary>
        /// Distance the mouse can be from an object in screen space (pixels) to be highlighted / acted upon
        /// </summary>
        public double ScreenDistanceTolerance { get; set; }

        /// <summary>
        /// Distance the mouse can be from an object in world space (i.e. 3D) / to be highlighted / acted upon
        /// </summary>
        public double WorldDistanceTolerance { get; set; }
    }
}
