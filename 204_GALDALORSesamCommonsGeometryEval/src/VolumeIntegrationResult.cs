/*
 * Extends VolumeResult with area, centre of area, a 3×3 moment-of-inertia matrix, a 2×2 second
 * moment of area, bounds and per-triangle records, and merges these when results are added or
 * subtracted. Scalar properties such as Ix or SecondMomentOfAreaXY are views onto matrix cells,
 * and the off-diagonal setters write both mirrored cells so the matrices stay symmetric. Add and
 * Subtract first let the base class combine its own part, then combine the extra fields only when
 * the other result is also a VolumeIntegrationResult.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    public class VolumeIntegrationResult : VolumeResult
    {
        #region TriangleResult sub class

        /// <summary>
        /// Read-only record of one triangle's contribution: three vertices, a centre, a
        /// caller-supplied tag and a volume.
        /// </summary>
        public struct TriangleResult
        {
            private readonly Point3D center;
            private readonly object tag;
            private readonly double volume;
            private readonly Point3D[] points;

            public TriangleResult( Point3D p1, Point3D p2, Point3D p3, Point3D center, object tag, double volume )
            {
                this.center = center;
                this.tag = tag;
                this.volume = volume;
                points = new[] { p1, p2, p3 };
            }

            /// <summary>
            /// Point-like entry: all three vertices equal the centre, so P1 to P3 still return a
            /// value.
            /// </summary>
            public TriangleResult( Point3D center, object tag, double volume ) : this()
            {
                this.center = center;
                this.tag = tag;
                this.volume = volume;
                points = new[] { center, center, center };
            }


            public Point3D Center
            {
                get
                {
                    return center;
                }
            }

            public Point3D P1
            {
                get
                {
                    return points[0];
                }
            }

            public Point3D P2
            {
                get
                {
                    return points[1];
                }
            }

            public Point3D P3
            {
                get
                {
                    return points[2];
                }
            }

            /// <summary>
            /// Returns the stored array itself, so writing into it changes what P1 to P3 report.
            /// </summary>
            public Point3D[] Points
            {
                get
                {
                    return points;
                }
            }

            public object Tag
            {
                get
                {
                    return tag;
                }
            }

            public double Volume
            {
                get
                {
                    return volume;
                }
            }
        } // class TriangleResult

        #endregion TriangleResult sub class

        /// <summary>
        /// Allocates both matrices and both lists and starts the bounds empty, so moments can be
        /// set and results added right away.
        /// </summary>
        public VolumeIntegrationResult( Point3D centerOfIntegration )
        {
            CenterOfIntegration = centerOfIntegration;
            MomentOfInertia = new double[3, 3];
            SecondMomentOfArea = new double[2, 2];
            BoundsOfIntegratedVolume = Rect3D.Empty;
            BoundsOfPlaneIntersection = Rectangle.Empty;
            TriangleResults = new List<TriangleResult>();
            TriangleTags = new List<object>();
        }

        public Point3D CenterOfIntegration { get; private set; }

        public Rect3D BoundsOfIntegratedVolume { get; set; }

        public Rectangle BoundsOfPlaneIntersection { get; set; }

        public double Area { get; set; }

        public Point3D CenterOfArea { get; set; }

        public double Ix
        {
            get
            {
                return MomentOfInertia[0, 0];
            }
            set
            {
                MomentOfInertia[0, 0] = value;
            }
        }

        public double Ixy
        {
            get
            {
                return MomentOfInertia[0, 1];
            }
            set
            {
                // Writes [0,1] and [1,0] together to keep the matrix symmetric; the getter reads
                // the upper cell.
                MomentOfInertia[0, 1] = MomentOfInertia[1, 0] = value;
            }
        }

        public double Ixz
        {
            get
            {
                return MomentOfInertia[0, 2];
            }
            set
            {
                MomentOfInertia[0, 2] = MomentOfInertia[2, 0] = value;
            }
        }

        public double Iy
        {
            get
            {
                return MomentOfInertia[1, 1];
            }
            set
            {
                MomentOfInertia[1, 1] = value;
            } // set
        }

        public double Iyz
        {
            get
            {
                return MomentOfInertia[1, 2];
            }
            set
            {
                MomentOfInertia[1, 2] = MomentOfInertia[2, 1] = value;
            }
        }

        public double Iz
        {
            get
            {
                return MomentOfInertia[2, 2];
            }
            set
            {
                MomentOfInertia[2, 2] = value;
            }
        }

        public double Mass { get; set; }

        public double[,] MomentOfInertia { get; set; }

        public double[,] SecondMomentOfArea { get; set; }

        public double SecondMomentOfAreaX
        {
            get
            {
                return SecondMomentOfArea[0, 0];
            }
            set
            {
                SecondMomentOfArea[0, 0] = value;
            }
        }

        public double SecondMomentOfAreaXY
        {
            get
            {
                return SecondMomentOfArea[0, 1];
            }
            set
            {
                SecondMomentOfArea[0, 1] = SecondMomentOfArea[1, 0] = value;
            }
        }

        public double SecondMomentOfAreaY
        {
            get
            {
                return SecondMomentOfArea[1, 1];
            }
            set
            {
                SecondMomentOfArea[1, 1] = value;
            }
        }

        public List<TriangleResult> TriangleResults { get; private set; }

        public List<object> TriangleTags { get; private set; }

        /// <summary>
        /// True only when the base Volume is exactly zero, with no tolerance.
        /// </summary>
        public bool IsEmpty()
        {
            return Volume.Equals( 0 );
        }

        public override void Add( VolumeResult other )
        {
            base.Add( other );
            // A result of another type contributes only what base.Add combined.
            var result = other as VolumeIntegrationResult;
            if( result == null ) {
                return;
            }

            // The property has a public setter, so the array is recreated before the cell-by-cell
            // sums if it was set to null.
            if( SecondMomentOfArea == null )
                SecondMomentOfArea = new double[2, 2];

            // Centre of area: if the other result has no area, this centre is kept, except that a
            // result with no area of its own adopts the other's defined centre. If only this one
            // has no area, the other's centre is taken; otherwise LinearInterpolate combines both
            // centres with their areas. Example: a fresh result (Area 0) plus one with Area 2
            // centred at P ends with CenterOfArea P.
            if( result.Area.Equals( 0 ) ) {
                if( Area.Equals( 0 ) && !Point3D.IsUndefined( result.CenterOfArea ) ) {
                    CenterOfArea = result.CenterOfArea;
                }
            } else if( Area.Equals( 0 ) ) {
                CenterOfArea = result.CenterOfArea;
            } else {
                CenterOfArea = LinearInterpolate( CenterOfArea, result.CenterOfArea, Area, result.Area );
            }

            if( !IsEmpty() && !result.IsEmpty() ) {
                CenterOfIntegration.DistanceTo( result.CenterOfIntegration );
            }

            // Second moments of area and moments of inertia are summed cell by cell.
            for( int i = 0; i < 2; i++ )
                for( int j = 0; j < 2; j++ )
                    SecondMomentOfArea[i, j] += result.SecondMomentOfArea[i, j];

            for( int i = 0; i < 3; i++ )
                for( int j = 0; j < 3; j++ )
                    MomentOfInertia[i, j] += result.MomentOfInertia[i, j];

            Area += result.Area;
            Mass += result.Mass;

            if( MomentOfInertia == null )
                MomentOfInertia = new double[3, 3];

            // Bounds grow by union, and the other result's triangle records and tags are appended
            // in order.
            BoundsOfIntegratedVolume = Rect3D.Union( BoundsOfIntegratedVolume, result.BoundsOfIntegratedVolume );
            BoundsOfPlaneIntersection = Rectangle.Union( BoundsOfPlaneIntersection, result.BoundsOfPlaneIntersection );
            TriangleResults.AddRange( result.TriangleResults );
            TriangleTags.AddRange( result.TriangleTags );
        }

        public override void Subtract( VolumeResult other )
        {
            base.Subtract( other );
            var result = other as VolumeIntegrationResult;
            if( result == null ) {
                return;
            }

            if( SecondMomentOfArea == null )
                SecondMomentOfArea = new double[2, 2];

            if( result.Area.Equals( 0 ) ) {
                if( Area.Equals( 0 ) && !Point3D.IsUndefined( result.CenterOfArea ) ) {
                    CenterOfArea = result.CenterOfArea;
                }
            } else if( Area.Equals( 0 ) ) {
                CenterOfArea = result.CenterOfArea;
            } else {
                // Same centre rules as Add, but the other result's area is passed with a negative
                // sign so that its share is removed.
                CenterOfArea = LinearInterpolate( CenterOfArea, result.CenterOfArea, Area, -result.Area );
            }
            // Subtract changes area, mass, centres and moments only; bounds and triangle lists
            // keep their current contents.
            Area -= result.Area;
            Mass -= result.Mass;
            if( !IsEmpty() && !result.IsEmpty() ) {
                CenterOfIntegration.DistanceTo( result.CenterOfIntegration );
            }
            for( int i = 0; i < 2; i++ )
                for( int j = 0; j < 2; j++ )
                    SecondMomentOfArea[i, j] -= result.SecondMomentOfArea[i, j];

            for( int i = 0; i < 3; i++ )
                for( int j = 0; j < 3; j++ )
                    MomentOfInertia[i, j] -= result.MomentOfInertia[i, j];
        }
    } // class VolumeIntegrationResult
} // namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
