using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// The state of a stored calculation against the copy in hand. Normal, Modified and Deleted are
    /// the names the explorer reads for Up_To_Date, Out_Of_Date and Not_Found.
    /// </summary>
    [Flags]
    public enum CalculationState
    {
        None = 0,
        Up_To_Date = 1,
        Out_Of_Date = 2,
        Not_Found = 4,
        Opened = 8,
        LockedByOpenedCopy = 16,
        LockedByNewer = 32,
    }
}
