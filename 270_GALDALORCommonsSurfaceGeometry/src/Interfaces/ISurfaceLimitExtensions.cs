namespace GALDALOR.Commons.SurfaceGeometry.Interfaces
{
    /// <summary>
    /// Extensions class for ISurfaceLimit interface
    /// </summary>
    public static class ISurfaceLimitExtensions
    {
        /// <summary>
        /// Check if bounding box of provided surface limit is equal to provided surface limit
        /// </summary>
        /// <param name="limit1"></param>
        /// <param name="limit2"></param>
        /// <returns></returns>
        public static bool IsBoundingBoxEqual(this ISurfaceLimit limit1, ISurfaceLimit limit2)
        {
            // A missing limit never compares equal, not even when both are null.
            if (limit1 == null || limit2 == null)
            {
                return false;
            };

            // Two limits without bounding boxes count as equal.
            if (limit1.BoundingBox == null && limit2.BoundingBox == null)
            {
                return true;
            }

            if (limit1.BoundingBox == null && limit2.BoundingBox != null)
            {
                return false;
            }

            if (limit2.BoundingBox == null && limit1.BoundingBox != null)
            {
                return false;
            }

            if (limit1.BoundingBox != null && limit2.BoundingBox != null)
            {
                // The other box is cast to the concrete BoundingBox type, so IsEqualTo receives
                // that type rather than the interface value.
                return limit1.BoundingBox.IsEqualTo(limit2.BoundingBox);
            }

            return false;
        }
    }
}
