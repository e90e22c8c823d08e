/*
 * Kinds of change that a history entry records for a stored item.
 */
namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public enum EnumHistoryType
    {
        Added,
        CheckOut,
        Modified,
        Deleted,
        Original,
        CheckIn
    }
}
