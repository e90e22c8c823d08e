/*
 * Collects spheres and, for a cutting plane, sums the volume and centre of volume of each sphere's
 * part on the plane's negative local Z side into one VolumeIntegrationResult. AddSphere appends to
 * two parallel lists that are indexed together and clears the cached bounds, which GetBounds
 * rebuilds on its next call. Integrate classifies each sphere by the local height of its centre:
 * wholly above adds nothing, wholly below adds the full sphere, and a cut sphere adds either a
 * spherical cap or the sphere minus a cap.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    public class SphereIntegrator : IVolumeIntegrator
    {
        /// <summary>
        /// Parallel to sphpereRadii: index i in both lists describes one sphere.
        /// </summary>
        private readonly List<Point3D> sphereCenters = new List<Point3D>();
        private readonly List<double> sphpereRadii = new List<double>();
        /// <summary>
        /// Cached box over all spheres; null means it must be rebuilt, and each AddSphere sets it
        /// back to null.
        /// </summary>
        private Rect3D? bounds;

        public void AddSphere( Point3D sphereCenter, double sphereRadius )
        {
            // Non-positive radii are rejected, so every stored sphere has a real volume for the
            // cap formulas below.
            if( sphereRadius <= 0 ) {
                throw new ArgumentException( "Sphere radius is zero or negative." );
            }

            sphereCenters.Add( sphereCenter );
            sphpereRadii.Add( sphereRadius );

            bounds = null;
        }

        #region IVolumeIntegrator Members

        /// <inheritdoc />
        public Rect3D GetBounds()
        {
            if( !bounds.HasValue ) {
                // Each sphere adds the two opposite corners of its axis-aligned cube, centre ± (r,
                // r, r); with no spheres the box stays Rect3D.Empty.
                Rect3D rect = Rect3D.Empty;
                for( int i = 0; i < sphereCenters.Count; i++ ) {
                    double radius = sphpereRadii[i];
                    Rect3D.Union( ref rect, sphereCenters[i] + new Vector3D( radius, radius, radius ) );
                    Rect3D.Union( ref rect, sphereCenters[i] - new Vector3D( radius, radius, radius ) );
                }

                bounds = rect;
            }

            return bounds.Value;
        }

        public VolumeIntegrationResult Integrate( OrientedPlane plane, VolumeIntegrationOptions options )
        {
            if( options == null ) {
                options = new VolumeIntegrationOptions();
            }

            var ret = new VolumeIntegrationResult( options.CenterOfIntegration );
            // Mass is not supported here, and asking for it throws before any sphere is processed.
            if( options.CalculateMass ) {
                throw new NotImplementedException();
            }

            if( plane == null ) {
                // Without a plane, one through the bounds' P2 point with a +Z normal is used.
                plane = new OrientedPlane( GetBounds().P2, Vector3D.UnitZ );
            }
            for( int i = 0; i < sphereCenters.Count; i++ ) {
                double radius = sphpereRadii[i];
                Point3D center = sphereCenters[i];
                Point3D localCenter = plane.InputToGlobal.Transform( center );
                // Local Z is the centre's signed height over the plane: at or above +radius the
                // sphere lies wholly on the positive side and adds nothing.
                if( localCenter.Z >= radius ) {
                    continue;
                }
                if( localCenter.Z <= -radius ) {
                    var tmpResult = new VolumeIntegrationResult( options.CenterOfIntegration );
                    tmpResult.Volume = ( 4.0 / 3 ) * Math.PI * Math.Pow( radius, 3 );
                    tmpResult.CenterOfVolume = center;
                    ret.Add( tmpResult );
                    continue;
                }

                // h is the height of the cap on the far side of the plane from the centre, from 0
                // up to radius. Example: r = 1 and local Z = 0.5 give h = 0.5, a cap volume of
                // π·0.25·2.5/3 ≈ 0.654, a centroid offset of 0.75·1.5²/2.5 = 0.675 from the
                // centre, and a cross-section radius of √0.75 ≈ 0.866.
                double heightOverPlane = radius - Math.Abs( localCenter.Z );
                double volume = ( 1.0 / 3 ) * Math.PI * Math.Pow( heightOverPlane, 2 ) * ( 3 * radius - heightOverPlane );
                double centerOffsetOnNormal = .75 * ( ( Math.Pow( 2 * radius - heightOverPlane, 2 ) ) / ( 3 * radius - heightOverPlane ) );
                Point3D localAreaCenter = new Point3D( localCenter.X, localCenter.Y, 0 );
                double crossSectionRadius = Math.Sqrt( Math.Pow( radius, 2 ) - Math.Pow( radius - heightOverPlane, 2 ) );
                double area = Math.PI * Math.Pow( crossSectionRadius, 2 );
                var tmp = new VolumeIntegrationResult( options.CenterOfIntegration );
                if( options.CalculateSecondMoment ) {
                    // Disk moment πa⁴/4 plus the parallel-axis term from the cut circle's local
                    // X/Y position.
                    tmp.SecondMomentOfAreaX = Math.PI * Math.Pow( crossSectionRadius, 4 ) / 4 + ( area * Math.Pow( localAreaCenter.Y, 2 ) );
                    tmp.SecondMomentOfAreaY = Math.PI * Math.Pow( crossSectionRadius, 4 ) / 4 + ( area * Math.Pow( localAreaCenter.X, 2 ) );
                    tmp.SecondMomentOfAreaXY = -area * localAreaCenter.X * localAreaCenter.Y;
                }
                Vector3D normal = plane.Normal;
                // Centre above the plane: only the cap below counts, with its centroid moved
                // against the normal.
                if( localCenter.Z > 0 ) {
                    tmp.Volume = volume;
                    tmp.CenterOfVolume = center - ( centerOffsetOnNormal * normal );
                } else {
                    // Centre on or below the plane: the counted part is the whole sphere minus the
                    // cap above, and its centre comes from subtracting the cap's volume-weighted
                    // centre from the sphere's. At Z = 0 both parts are hemispheres.
                    Point3D planeCpt = center + ( centerOffsetOnNormal * normal );
                    double sphereVolume = ( 4.0 / 3 ) * Math.PI * Math.Pow( radius, 3 );
                    Vector3D resSum = ( sphereVolume * center ) - ( volume * planeCpt );
                    double resVol = sphereVolume - volume;

                    tmp.Volume = resVol;
                    tmp.CenterOfVolume = new Point3D( resSum.X / tmp.Volume, resSum.Y / tmp.Volume, resSum.Z / tmp.Volume );
                }
                ret.Add( tmp );
            }

            return ret;
        }

        #endregion
    } // class SphereIntegrator
} // namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
