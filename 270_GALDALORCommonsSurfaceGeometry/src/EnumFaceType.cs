namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Defines the surface face type.
    /// 3 edges and four curves describes plate mapping edges going from bilge to deck etc.
    /// </summary>
    public enum EnumFaceType
    {
        Undefined = 0,
        /// <summary>
        /// The numeric values are explicit and do not run in sequence from Undefined.
        /// </summary>
        TwoEdgesAndOneCurveSegment = 3,
        ThreeEdgesAndOneCurveSegment = 4,
        OneEdgeAndTwoOrMoreCurveSegments = 5
    }
}
