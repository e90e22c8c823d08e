/*
 * Result codes a depot reports, carried by ListStorageItemResult with folder listings.
 */
namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public enum DepotErrorCode
    {
        NoError,
        DirectoryNotFound,
        NoNewVer
    }
}
