using System;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Delegate for Table Modified.
    /// </summary>
    /// <param name="table"></param>
    /// <param name="eventInfo"></param>
    public delegate void TableModified(Table table,TableEventArgs eventInfo);

    /// <summary>
    /// Types of events on Tables.
    /// </summary>
    public enum TableEventTypes
    {
        /// <summary>
        /// When a table is created
        /// </summary>
        TableCreated, 

        /// <summary>
        /// When a table is loaded
        /// </summary>
        TableLoaded, 

        /// <summary>
        /// When a table is removed
        /// </summary>
        TableRemoved,
 
        /// <summary>
        /// When a table is modified
        /// </summary>
        TableModified, 

        /// <summary>
        /// When a table is Saved.
        /// </summary>
        TableSaved,

        /// <summary>
        /// When a row is created
        /// </summary>
        RowCreated,  

        /// <summary>
        /// When a column is created
        /// </summary>
        ColumnCreated, 

        /// <summary>
        /// When a row is deleted
        /// </summary>
        RowDeleted,   

        /// <summary>
        /// When a column is deleted
        /// </summary>
        ColumnDeleted, 

        /// <summary>
        /// When a rule base is generated.
        /// </summary>
        RulebaseGenerated,

        /// <summary>
        /// When a table validation fails.
        /// </summary>
        TableValidationError
    };

    /// <summary>
    /// Update action to be taken on rule projects.
    /// </summary>
    public enum ProjectUpdateAction
    { /// <summary>
      /// The project was loaded.
      /// </summary>
        Loaded,
      /// <summary>
      /// The project was modified.
      /// </summary>
        Modified,
      /// <summary>
      /// The project was deleted.
      /// </summary>
        Deleted
    }
} 
