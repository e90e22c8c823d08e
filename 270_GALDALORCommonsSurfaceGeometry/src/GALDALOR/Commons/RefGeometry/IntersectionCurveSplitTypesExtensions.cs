/*
 * Lets callers test a split type: every value except DoNotSplit means the curve is split.
 */
namespace GALDALOR.Commons.RefGeometry
{
    public static class IntersectionCurveSplitTypesExtensions
    {
        public static bool DoSplit(this IntersectionCurveSplitTypes type)
        {
            return (type != IntersectionCurveSplitTypes.DoNotSplit);
        }
    }
}
