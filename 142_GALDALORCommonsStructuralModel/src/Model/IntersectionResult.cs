/*
 * Outcome of an intersection; Error is first, so the default value is Error.
 */
namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum IntersectionResult
    {
        Error,
        ErrorButLast,
        Success
    }
}
