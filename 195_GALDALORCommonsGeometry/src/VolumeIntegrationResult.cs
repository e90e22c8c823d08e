/*
 * Holds the results of a mesh volume integration on top of the inherited volume data: cut-section
 * area and its center, a 3×3 moment-of-inertia matrix, a 2×2 second-moment-of-area matrix, mass,
 * bounds, and optional per-triangle records. The named moment properties read and write the two
 * matrices directly. Their off-diagonal setters write both mirrored cells, so each matrix stays
 * symmetric. Add and Subtract first call the base combination. Only when the other result is also
 * this type do they then merge the center of area by area weights, before Area changes, and
 * combine the matrices entry by entry.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    public class VolumeIntegrationResult : VolumeResult
    {
        /// <summary>
        /// Starts with zero-filled matrices, empty bounds and empty lists, while Area, Mass and
        /// CenterOfArea keep their default values, so Add treats a fresh instance as having no area
        /// yet.
        /// </summary>
        public VolumeIntegrationResult(Point3D centerOfIntegration)
        {
            this.CenterOfIntegration = centerOfIntegration;
            this.MomentOfInertia = new double[3, 3];
            this.SecondMomentOfArea = new double[2, 2];
            this.BoundsOfIntegratedVolume = Rect3D.Empty;
            this.BoundsOfPlaneIntersection = Rectangle.Empty;
            this.TriangleResults = new List<TriangleResult>();
            this.TriangleTags = new List<object>();
        }

        /// <summary>
        /// Set only here; neither Add nor Subtract touches it, so a merged result keeps the
        /// receiving object's center of integration.
        /// </summary>
        public Point3D CenterOfIntegration { get; private set; }
        public Rect3D BoundsOfIntegratedVolume { get; set; }
        public Rectangle BoundsOfPlaneIntersection { get; set; }

        public double Area { get; set; }
        public Point3D CenterOfArea { get; set; }
        /// <summary>
        /// Reads and writes cell [0,0] of MomentOfInertia itself, so assigning a new array to
        /// MomentOfInertia changes what all six inertia properties see, and a null array makes them
        /// throw.
        /// </summary>
        public double Ix
        {
            get
            {
                return this.MomentOfInertia[0, 0];
            }
            set
            {
                this.MomentOfInertia[0, 0] = value;
            }
        }
        /// <summary>
        /// The setter writes [0,1] and [1,0] together so the inertia matrix stays symmetric; the
        /// getter reads only [0,1].
        /// </summary>
        public double Ixy
        {
            get
            {
                return this.MomentOfInertia[0, 1];
            }
            set
            {
                this.MomentOfInertia[0, 1] = this.MomentOfInertia[1, 0] = value;
            }
        }
        public double Ixz
        {
            get
            {
                return this.MomentOfInertia[0, 2];
            }
            set
            {
                this.MomentOfInertia[0, 2] = this.MomentOfInertia[2, 0] = value;
            }
        }
        public double Iy 
        { 
            get
            {
                return this.MomentOfInertia[1, 1];
            }
            set
            {
                this.MomentOfInertia[1, 1] = value;
            }
        }
        public double Iyz
        {
            get
            {
                return this.MomentOfInertia[1, 2];
            }
            set
            {
                this.MomentOfInertia[1, 2] = this.MomentOfInertia[2, 1] = value;
            }
        }
        public double Iz
        {
            get
            {
                return this.MomentOfInertia[2, 2];
            }
            set
            {
                this.MomentOfInertia[2, 2] = value;
            }
        }
        public double Mass { get; set; }
        public double[,] MomentOfInertia { get; set; }
        public double[,] SecondMomentOfArea { get; set; }
        /// <summary>
        /// Like the inertia properties, these index SecondMomentOfArea directly; the XY setter
        /// mirrors into [1,0].
        /// </summary>
        public double SecondMomentOfAreaX
        {
            get { return this.SecondMomentOfArea[0, 0]; }
            set { this.SecondMomentOfArea[0, 0] = value; }
        }
        public double SecondMomentOfAreaXY
        {
            get { return this.SecondMomentOfArea[0, 1]; }
            set { this.SecondMomentOfArea[0, 1] = this.SecondMomentOfArea[1, 0] = value; }
        }
        public double SecondMomentOfAreaY
        {
            get { return this.SecondMomentOfArea[1, 1]; }
            set { this.SecondMomentOfArea[1, 1] = value; }
        }

        public List<TriangleResult> TriangleResults { get; private set; }
        public List<Object> TriangleTags { get; private set; }

        /// <summary>
        /// Compares the inherited Volume with exactly zero, so any tiny nonzero value counts as
        /// non-empty, and NaN also counts as non-empty because it never equals zero.
        /// </summary>
        public bool IsEmpty()
        {
            return Volume.Equals(0);
        }

        public override void Add(VolumeResult other)
        {
            // The base merge runs before the type check, so a plain VolumeResult still gets its
            // inherited values combined.
            base.Add(other);

            // When the other result is not a VolumeIntegrationResult, area, moments, bounds and
            // triangle lists stay untouched.
            VolumeIntegrationResult vIop = other as VolumeIntegrationResult;
            if (vIop == null)
                return;

            if (this.SecondMomentOfArea == null)
                this.SecondMomentOfArea = new double[2, 2];

            // Center-of-area merge by cases. If other has no area, our center is kept, unless we
            // have none either; then other's center is taken when defined. If only we have no
            // area, other's center is copied. If both have area, the two centers are combined with
            // the current areas as weights.
            if (vIop.Area.Equals(0))
            {
                if (this.Area.Equals(0))
                {
                    // If neither of them have areas calculated, then just update enter of area to the one we have
                    if (!Point3D.IsUndefined(vIop.CenterOfArea))
                        this.CenterOfArea = vIop.CenterOfArea;
                }
            }
            else
            {
                if (this.Area.Equals(0))
                    this.CenterOfArea = vIop.CenterOfArea; // If we currently have no area, then just use the other center as is
                else
                    this.CenterOfArea = VolumeIntegrationResult.LinearInterpolate(this.CenterOfArea, vIop.CenterOfArea, this.Area, vIop.Area);
            }

            // Sums every cell, including both mirrored off-diagonal cells, so symmetry carries
            // over from the inputs.
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    this.SecondMomentOfArea[i, j] += vIop.SecondMomentOfArea[i, j];

            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    this.MomentOfInertia[i, j] += vIop.MomentOfInertia[i, j];

            this.Area += vIop.Area;
            this.Mass += vIop.Mass;

            if (this.MomentOfInertia == null)
                this.MomentOfInertia = new double[3, 3];

            // Bounds grow to cover both results; Empty bounds on either side leave the other
            // side's bounds as the union.
            this.BoundsOfIntegratedVolume = Rect3D.Union(this.BoundsOfIntegratedVolume, vIop.BoundsOfIntegratedVolume);
            this.BoundsOfPlaneIntersection = Rectangle.Union(this.BoundsOfPlaneIntersection, vIop.BoundsOfPlaneIntersection);
            // Per-triangle records and tags are appended in order as two independent lists.
            this.TriangleResults.AddRange(vIop.TriangleResults);
            this.TriangleTags.AddRange(vIop.TriangleTags);
        }

        /// <summary>
        /// Mirrors Add, except that it changes only area, mass, center of area and the two
        /// matrices; bounds and triangle lists stay as they were.
        /// </summary>
        public override void Subtract(VolumeResult other)
        {
            base.Subtract(other);

            VolumeIntegrationResult vIop = other as VolumeIntegrationResult;

            if (vIop == null)
                return;

            if (this.SecondMomentOfArea == null)
                this.SecondMomentOfArea = new double[2, 2];

            if (vIop.Area.Equals(0))
            {
                if (this.Area.Equals(0))
                {
                    // If neither of them have areas calculated, then just update enter of area to the one we have
                    if (!Point3D.IsUndefined(vIop.CenterOfArea))
                        this.CenterOfArea = vIop.CenterOfArea;
                }
            }
            else
            {
                if (this.Area.Equals(0))
                    this.CenterOfArea = vIop.CenterOfArea; // If we currently have no area, then just use the other center as is
                else
                    this.CenterOfArea = VolumeIntegrationResult.LinearInterpolate(this.CenterOfArea, vIop.CenterOfArea, this.Area, -vIop.Area);
            }
            

            this.Area -= vIop.Area;
            this.Mass -= vIop.Mass;
            
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    this.SecondMomentOfArea[i, j] -= vIop.SecondMomentOfArea[i, j];

            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    this.MomentOfInertia[i, j] -= vIop.MomentOfInertia[i, j];
        }

        /// <summary>
        /// Immutable record of one integrated tetrahedron: its three triangle corners, its center,
        /// a caller-supplied tag and its signed volume.
        /// </summary>
        public struct TriangleResult
        {
            public TriangleResult(Point3D p1, Point3D p2, Point3D p3, Point3D center, object tag, double volume)
            {
                this.center = center;
                this.tag = tag;
                this.volume = volume;
                this.points = new Point3D[] { p1, p2, p3 };
            }

            /// <summary>
            /// Creates a TriangleResult of a triangle without points (point and center of triangle is the same point)
            /// </summary>
            public TriangleResult(Point3D center, object tag, double volume)
            {
                this.center = center;
                this.tag = tag;
                this.volume = volume;
                // All three corners are the center, so P1, P2 and P3 each return the center point.
                this.points = new Point3D[] { center, center, center };
            }

            public Point3D Center { get { return this.center; } }
            public Point3D P1 { get { return this.points[0]; } }
            public Point3D P2 { get { return this.points[1]; } }
            public Point3D P3 { get { return this.points[2]; } }
            /// <summary>
            /// Returns the internal array itself, so writes into it change what P1, P2 and P3
            /// return.
            /// </summary>
            public Point3D[] Points { get { return this.points; } }
            public Object Tag { get { return this.tag; } }
            public double Volume { get { return this.volume; } }

            private readonly Point3D center;
            private readonly object tag;
            private readonly double volume;
            private readonly Point3D[] points;
        }
    }
}
