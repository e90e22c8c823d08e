namespace GALDALOR.Commons.Plugin.Interfaces
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Describe a box that surrounds a given model.
    /// </summary>
    public interface IBoundingBox
    {
        #region Public properties

        /// <summary>Gets the minimum point.</summary>
        Point3D MinPoint { get; }

        /// <summary>Gets the maximum point.</summary>
        Point3D MaxPoint { get; }

        #endregion

        #region Public methods

        /// <summary>Reset this instance.</summary>
        void Reset();

        /// <summary>Updates this instance with the new bounding box.</summary>
        /// <param name="boundingBox">The bounding box.</param>
        void Update(IBoundingBox boundingBox);

        /// <summary>Boundings the box is overlapping the specified bounding box.</summary>
        /// <param name="boundingBox">The bounding box.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns><c>true</c> if the input overlaps this BB; otherwise <c>false</c>
        /// .</returns>
        bool IsOverlappingOrTouching(IBoundingBox boundingBox, double tolerance);

        /// <summary>Determines whether this instance fully contains the specifed input point.</summary>
        /// <param name="point">The value to contain in this instance.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns><c>true</c> if the input is contained in this BB; otherwise <c>false</c>
        /// .</returns>
        bool Includes(Point3D point, double tolerance);

        /// <summary>Includes a BoundingBox instance, but does not accept a null tolerance. If tolerance = 0 the method returns false.</summary>
        /// <param name="bb">The value to contain in this instance.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns><c>true</c> if the input bounding box is contained inside this bounding box; otherwise <c>false</c>
        /// .</returns>
        bool IncludesGentle(IBoundingBox bb, double tolerance);

        /// <summary>
        /// Gets the centre of the bounding box.
        /// </summary>
        /// <returns>Point3D</returns>
        Point3D GetCentre();

        #endregion
    }
}
