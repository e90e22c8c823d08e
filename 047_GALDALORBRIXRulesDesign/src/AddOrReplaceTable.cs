using System;
using System.Xml;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Revision that adds or replaces a Table object.
    /// </summary>
    public class AddOrReplaceTable: RevisionObject<Table>
    {

        #region Construction and Destruction

        /// <summary>
        /// Creates an instance of the AddOrReplaceTable class
        /// </summary>
        /// <param name="table">the Table  object</param>
        internal AddOrReplaceTable(Table table)
        {
            // The table is kept as given, so later changes to it show up when the revision is
            // applied or written.
            RuleTable = table;           
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Table item.
        /// </summary>
        public Table RuleTable { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Method to apply the revision to Table.
        /// </summary>
        /// <param name="table">Table Object.</param>        
        public override void Apply(Table table)
        {
            // The table passed in receives this revision's contents; RuleTable itself is only
            // read, so applying the same revision again copies the same contents.
            table.CopyFrom(RuleTable);
        }

        /// <summary>
        /// Writes the revision to XML.
        /// </summary>
        /// <param name="writer"></param>
        internal override void WriteXML(XmlWriter writer)
        {
            // The revision is written as the table's own XML.
            RuleTable.SaveTableObjectsToXml(writer);
        }

        #endregion

    }
}
