/*
 * Base for every part of a rule table, holding the owning table and the expression syntax copied
 * from it when the item is built. Touch marks the item dirty, raises a cell-modified event through
 * the table and marks the table itself, but only while the table's state is Open, so changes made
 * during loading leave nothing dirty. Untouch clears the flag.
 */
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    public abstract class TableItem
    {

        #region Constructors

        /// <summary>
        /// The table must not be null, because its syntax is read here.
        /// </summary>
        protected TableItem(Table parentTable)
        {
            _parentTable = parentTable;
            ExpressionSyntax = parentTable.ExpressionSyntax;
        }

        #endregion

        #region Properties

        public ExpressionType ExpressionSyntax
        {
            get; protected set;
        }

        /// <summary>
        /// Reassigning the table does not update ExpressionSyntax, which keeps the value copied
        /// from the first table.
        /// </summary>
        public Table ParentTable
        {
            get { return _parentTable; }
            set { _parentTable = value;}
        }

        public bool IsDirty
        {
            get {return _isDirty;}
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// Raises the event and touches the table on every change, not just the first one, so
        /// listeners see each edit.
        /// </summary>
        protected internal void Touch()
        {
            if (_parentTable != null && _parentTable.TableState == RulebaseState.Open)
            {
                if (!_isDirty)
                {
                    _isDirty = true;
                }

                Fire_CellModifiedEvent(CellEventTypes.CellModified);
                _parentTable.Touch();
            }
        }

        protected internal void Untouch()
        {
            _isDirty = false;
        }

        protected void Fire_CellModifiedEvent(CellEventTypes eventType)
        {
            if (_parentTable != null)
            {
                _parentTable.Fire_CellModifiedEvent(this, new CellEventArgs(this, eventType));
            }
        }

        #endregion
        
        #region Protected Members

        private Table _parentTable;
        private bool _isDirty;
        #endregion
    }
}
