/*
 * Carries every input an ElementModel builder might read, as one value-type bag, so each
 * assignment copies it. Cone builds read the diameters and angles, mesh builds read the points,
 * normals, indices and transform, and arrow and measure builds read the start and end positions.
 * In CreateConeModel, Diameter1 belongs to EndPosition and Diameter2 to StartPosition. Fields that
 * are not set keep their default values.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.NMCP.Common.Graphics.Materials;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public struct GeometryParameter
    {
        /// <summary>
        /// Cone
        /// </summary>
        public double Length { get; set; }
        public double OuterDiameter1 { get; set; }
        public double InnerDiameter1 { get; set; }
        public double OuterDiameter2 { get; set; }
        public double InnerDiameter2 { get; set; }
        public double StartAngle { get; set; }
        /// <summary>
        /// Degrees, like StartAngle. A default instance has ArcAngle 0, which ConeModel2 treats as
        /// a partial sweep rather than a full circle.
        /// </summary>
        public double ArcAngle { get; set; }
        
        public Guid Tag { get; set; }
        public BaseMaterials Materials { get; set; }
        public int[] Index { get; set; }
        /// <summary>
        /// Mesh
        /// </summary>
        public IList<Point3D> Points { get; set; }
        public IList<Vector3D> Normals { get; set; }
        public Matrix3D Transform { get; set; }
        public Point3D StartPosition { get; set; }
        public Point3D EndPosition { get; set; }
        public bool HideEdge { get; set; }

        public OBBEBEX.One.Graphics.Color EdgeColor { get; set; }
        public Rect3D Rectangle { get; set; }
        public bool IsRotationEnabled { get; set; }
        public bool IsEyeLiftSet { get; set; }
    }
}
