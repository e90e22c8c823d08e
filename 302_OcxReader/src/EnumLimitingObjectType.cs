/*
 * Enumerates three limiting object kinds: GridRef, OcxItemPtr and FreeEdgeCurve3D.
 */
namespace OcxReader
{
    public enum EnumLimitingObjectType
    {
        GridRef,
        OcxItemPtr,
        FreeEdgeCurve3D
    }
}
