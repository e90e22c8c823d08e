/*
 * Declares a check on an activity in a context, returning a bool and a fail message.
 */
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public interface ICondition
    {
        bool Evaluate(ContextPropertyCollection context, DSWorkflow.CActivity activity, out string failMessage);
    }
}
