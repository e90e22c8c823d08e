/*
 * An item in storage: its file name, relative folder and change history.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IStorageItem
    {
        IList<IHistoryEntry> History { get; set; }

        string FileName { get; set; }

        string RelativePath { get; set; }
    }
}
