/*
 * Holds the settings for one surface intersection run, each with its own default. Normals are
 * computed, the internal face point count comes from IntersectHelper, loose edges are intersected
 * and existing curves are reused where possible. Re-intersecting entries, splitting on overlap and
 * iterating curve accuracy are off.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D
{
    public class SurfaceIntersectionOptions
    {        
        public bool ComputeSurfaceNormals { get;set;} = true;

        public int NumberOfInternalFacePoints { get;set; } = IntersectHelper.DefaultNumberOfInternalIntersectionPoints;

        public EnumSortCriterion SortBy { get; set; }

        public bool IntersectEntriesIfExisting { get; set; } = false;

        public bool IntersectLooseEdges { get; set; } = true;

        public bool ReturnExistingCurvesIfPossible { get; set; } = true;

        public bool SplitOnOverlap { get; set; } = false;

        public bool iterateCurveAccuracy { get; set; } = false;

        public SurfaceIntersectionOptions()
        {

        }

        /// <summary>
        /// Copies the eight settings one by one; a setting added to the class must also be copied
        /// here, or copies fall back to its default.
        /// </summary>
        public SurfaceIntersectionOptions(SurfaceIntersectionOptions options)
        {
            ComputeSurfaceNormals = options.ComputeSurfaceNormals;
            IntersectEntriesIfExisting = options.IntersectEntriesIfExisting;
            NumberOfInternalFacePoints = options.NumberOfInternalFacePoints;
            ReturnExistingCurvesIfPossible = options.ReturnExistingCurvesIfPossible;
            SortBy = options.SortBy;
            IntersectLooseEdges = options.IntersectLooseEdges;
            SplitOnOverlap = options.SplitOnOverlap;
            iterateCurveAccuracy = options.iterateCurveAccuracy;
        }
    }
}
