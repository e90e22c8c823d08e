/*
 * A parse-tree node that records which assignment kind a matched operator token stands for, in a
 * settable property, with no evaluation of its own.
 */
using com.calitha.goldparser;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public class AssignmentOperator : Element
    {
        public AssignmentOperator(Token token, AssignmentType type)
            :
            base(token)
        {
            this._assignmentType = type;
        }

        public AssignmentType AssignmentType
        {
            get { return _assignmentType; }
            set { _assignmentType = value; }
        }

        private AssignmentType _assignmentType;
    }
}
