/*
 * Lists the kinds of context a workflow tool or rule runs in. Each member has an explicit number,
 * so its value stays fixed even if members are reordered.
 */
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public enum ContextTypeEnum
    {
        ActivityToolContext = 0,
        ResourceToolContext = 1,
        PreConditionContext = 2,
        PostConditionContext = 3,
        BehaviourContext = 4,
        ClientBehaviourContext = 5,
        OfflineContext = 6,
        OtherContext = 7

    }
}
