/*
 * One recorded change of an item: its time as text and parsed, a description, a kind and a
 * signature.
 */
using System;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IHistoryEntry
    {
        string Signature { get; set; }
        string DateTimeString { get; set; }
        DateTime DateTime { get; }
        string Description { get; set; }

        EnumHistoryType HistoryType { get; set; }
    }
}
