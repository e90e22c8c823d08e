using System;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    /// <summary>
    /// Matched is positive and both failure states are negative, so callers can test for a match
    /// with a sign check as well as by name.
    /// </summary>
    internal enum DiffStatus
    {
        /// <summary>
        /// Marks an item that was matched with an item in the other list.
        /// </summary>
        Matched = 1,
        /// <summary>
        /// Marks an item for which no match was found in the other list.
        /// </summary>
        NoMatch = -1,
        /// <summary>
        /// Marks an item whose match has not been worked out yet.
        /// </summary>
        Unknown = -2
    };
    /// <summary>
    /// Enum DiffEngineLevel 
    /// </summary>
    public enum DiffEngineLevel
    {
        /// <summary>The FastImperfect setting uses a fast algorithm that sometimes fails to find the smallest 
        /// difference between two items (but usually does find the smallest difference).
        /// This is the fastest of the three settings.</summary>
        FastImperfect = 0,

        /// <summary>
        /// Do not use this setting.  It is a remnant of the legacy DiffEngine algorithm and is no longer used
        /// Medium had a medium speed algorithm that sometimes fails to find the smallest 
        /// difference between two items, but is more likely to find the smallest difference..
        /// This provides a balance between the FastImperfect and SlowPerfect settings.</summary>
        Medium = 1,

        /// <summary>The SlowPerfect setting uses an algorithm that always finds the smallest difference 
        /// between two items, but may take a long time (potentially several seconds) to calculate it.
        /// This is the slowest of the three settings.
        /// </summary>
        SlowPerfect = 2
    };

    /// <summary>
    /// Interface that must extend the IComparable interface that interops with a class 
    /// that must also extend the IDiffList interface 
    /// </summary>
    public interface IDiffList
    {
        /// <summary>Returns the number of Items in the Columns  Collection.</summary>
        /// <returns>The number of Items in the Columns  Collection.</returns>
        int Count();

        /// <summary>Gets the item with the given index from the Column .</summary>
        /// <remarks>This allows DiffEngine to call CompareTo on two elements at 
        /// the values returned from valueA and valueB.</remarks>
        /// <param name="index">The one-based index of the item in the list.</param>
        /// <returns>The item that is stored at the given index.</returns>
        System.IComparable GetByIndex(int index);
    }

    /// <summary>
    /// Specifies the status of a DiffResultSpan object
    /// </summary>
    public enum DiffResultSpanStatus
    {
        /// <summary>No change.</summary>
        NoChange = 0,
        /// <summary>A&lt;&gt;B.  A is shown from sourceIndex to sourceIndex+Length.  B is shown from destIndex to destIndex+Length.  The SourceIndex/Length and DestIndex/Length ranges are always the same.  This can be considered the same as a delete and an insert combined.</summary>
        Replace = 1,	// A <> B.  A is shown from sourceIndex to sourceIndex+Length.  B is shown from destIndex to destIndex+Length.
        /// <summary>X in A is not found in B</summary>
        DeleteSource = 2,	// X in A is not found in B
        /// <summary>Y in B is not found in A</summary>
        AddDestination = 3	// Y in B is not found in A
    };
}
