/*
 * Declares multi-user state: a settable owner and latest flag, a local history copy, locked and
 * unlocked icons, the storage master item, and the load time.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Storage.Model;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IMultiUserItem
    {
        string Owner { get; set; }
        bool IsLatest { get; set; }
        List<HistoryEntry> HistoryLocalCopy { get; }
        string LockedIcon { get; }
        string UnlockedIcon { get; }
        IWorkspaceItem StorageMaster { get; }
        DateTime TimeLoaded { get; }
    }
}
