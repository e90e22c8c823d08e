using System;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Helper methods to make using the IVolumeIntegrator interface easier.
    /// </summary>
    public static class VolumeIntegratorExtensions
    {
        /// <summary>
        /// Integrates the volume of the 3D object.
        /// </summary>
        /// <remarks>
        /// Note that in order for this algorithm to work, 
        /// the mesh must be closed and consistently oriented so that all 
        /// triangles either have normals that points inwards or all have normals that point outwards.
        /// </remarks>
        /// <param name="volumeIntegrator">Object that can provide triangles for the object to be integrated</param>
        /// <param name="options">Options to control the integration such as the origin of the resulting VolumeIntegrationResult object.</param>
        /// <returns>A VolumeIntegrationResult object that contains all the variables specified with the options parameter.</returns>
        public static VolumeIntegrationResult Integrate(this IVolumeIntegrator volumeIntegrator, VolumeIntegrationOptions options)
        {
            return volumeIntegrator.Integrate(null, options);
        }

        /// <summary>
        /// Integrates the part of a mesh on one side of plane when the mesh is already bounded by
        /// partIntegratorPlane.
        /// </summary>
        public static VolumeIntegrationResult Integrate(this IVolumeIntegrator partIntegrator, OrientedPlane plane, Plane partIntegratorPlane, VolumeIntegrationOptions options)
        {
            // Calculate the volume and related properties of an object that has been cut in two by a plane.
            // This method allows to do so by processing all the triangles on either side of the plane inseparately
            // so that the result can be cached for each part separately.

            var angleBetweenNormals = Vector3D.AngleBetween(plane.Normal, partIntegratorPlane.Normal); // In degrees, values are in range 0 - 180
            
            // Opposite normals: the kept region lies between the two planes only if
            // partIntegratorPlane is behind plane.
            if (Math.Abs(angleBetweenNormals - 180) < 1e-8)
            {
                // Normals and planes are of opposite direction.
                
                // Normal 1: (0, 1, 0)
                // Position 1: (0, ref, 0)
                // Normal 2: (0, -1, 0)
                // Position 2: (0, 0, 0)

                // Which relation means result: normal1 * (position2 - position1) < 0 ===> (0, 1, 0) * ((0, 0, 0) - (0, ref, 0)) < 0 ===> (0, 1, 0) * (0, 0 - ref, 0) < 0
                // Simplified: DotProduct(Normal1, Position2 - Position1) < 0
                var plane1 = plane.Plane;
                var planeSide = plane1.GetPointSide(partIntegratorPlane.Position);

                if (planeSide < 0)
                {
                    // Result is the region cut by partIntegratorPlane minus the region beyond
                    // plane, integrated with a flipped normal.
                    var orientedPlane1 = new OrientedPlane(plane.Position, -plane.Normal);
                    var newVolumeOptions1 = options.Clone();
                    newVolumeOptions1.CenterOfIntegration = orientedPlane1.Position;
                    var volumeResult1 = partIntegrator.Integrate(orientedPlane1, newVolumeOptions1);

                    var orientedPlane2 = new OrientedPlane(partIntegratorPlane.Position, partIntegratorPlane.Normal);
                    var newVolumeOptions = options.Clone();
                    // The centre is moved onto partIntegratorPlane so the tetrahedra apex lies in
                    // that plane.
                    newVolumeOptions.CenterOfIntegration = orientedPlane2.Position;
                    var volumeResult2 = partIntegrator.Integrate(orientedPlane2, newVolumeOptions);

                    volumeResult2.Subtract(volumeResult1);
                    return volumeResult2;
                }
                // Planes face apart with no overlap, so an empty result with zero values is
                // returned.
                return new VolumeIntegrationResult(options.CenterOfIntegration);
            }
            else if (angleBetweenNormals < 1e-8)
            {
                // Normals and planes are of the same direction.

                // Normal 1: (0, 1, 0)
                // Position 1: (0, ref, 0)
                // Normal 2: (0, 1, 0)
                // Position 2: (0, 0, 0)

                var planeSide = plane.Plane.GetPointSide(partIntegratorPlane.Position);
                // Same direction: if partIntegratorPlane lies behind plane, it is the tighter cut
                // and is used instead.
                if (planeSide < 0)
                {
                    var orientedPlane1 = new OrientedPlane(partIntegratorPlane.Position, partIntegratorPlane.Normal);
                    var newOptions = options.Clone();
                    newOptions.CenterOfIntegration = orientedPlane1.Position;
                    var result = partIntegrator.Integrate(orientedPlane1, newOptions);
                    return result;
                }
            }
            else
            {
                // Solving the non-special cases. Will always give something that is not correct, but better than to assume the same moments.

                // Since the little part of partIntegrator is intersecting our plane normally, all we need to do is to set the new plane position to the intersection point.
                var newOptions = options.Clone();
                // Moves the centre onto the line where both planes cross, so the apex lies in both
                // planes.
                newOptions.CenterOfIntegration = partIntegratorPlane.GetPlaneIntersectionPoint(plane.Plane);
                return partIntegrator.Integrate(plane, newOptions);
            }

            // Same-direction case where plane is the tighter cut: integrate with it unchanged.
            return partIntegrator.Integrate(plane, options);
        }
    }
}
