namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// CellModified delegate registers against a Cell to notify when that Cell changes.
    /// </summary>
    /// <param name="cellObject"></param>
    /// <param name="eventInfo"></param>
    public delegate void CellModified(TableItem cellObject,CellEventArgs eventInfo);

    /// <summary>
    /// Identifies the different types of events on cell that can occur.
    /// </summary>
    public enum CellEventTypes
    {
        /// <summary>
        /// When a cell was added
        /// </summary>
        CellCreated, 

        /// <summary>
        /// when a cell was deleted
        /// </summary>
        CellDeleted, 

        /// <summary>
        /// When a rule was added
        /// </summary>
        RuleAdded,  


        /// <summary>
        /// When a cell propert was modified
        /// </summary>
        CellModified
    };
} 
