/*
 * Marks whether a multi-user item group is starting or ending.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public enum EnumMultiUserAction
    {
        GroupStarted,
        GroupEnded,
    }
}
