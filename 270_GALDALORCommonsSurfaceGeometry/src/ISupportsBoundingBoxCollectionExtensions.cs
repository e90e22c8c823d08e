using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Extension for <see cref="ISupportsBoundingBox"/>
    /// </summary>
    public static class ISupportsBoundingBoxCollectionExtensions
    {
        /// <summary>
        /// Gets the overall bounding box for a collection of objects.
        /// </summary>
        /// <param name="objects">The input collection of objects.</param>
        /// <returns>The overall bounding collection.</returns>
        public static BoundingBox GetBoundingBox(this IEnumerable<ISupportsBoundingBox> objects)
        {
            var bb = new BoundingBox();
            // Reset is needed because the parameterless constructor leaves all extrema at 0; for
            // an empty collection the box stays reset, and IsValid reports it as false.
            bb.Reset();
            foreach (var o in objects)
            {
                // Objects whose boxes read as empty are skipped by Update.
                bb.Update(o.GetBoundingBox());
            }
            return bb;
        }
    }
}
