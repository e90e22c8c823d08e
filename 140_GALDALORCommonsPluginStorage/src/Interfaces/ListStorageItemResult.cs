/*
 * Folder listing from a depot: the items found plus an error code; List starts empty.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public class ListStorageItemResult
    {
        public IList<IStorageItem> List { get; } = new List<IStorageItem>();

        public DepotErrorCode ErrorCode { get; set; }
    }
}
