/*
 * A member-use search preset to method calls, in premises and actions.
 */
namespace GALDALOR.BRIX.Rules
{
    public class MethodUseInRulePredicate : MemberUseInRulePredicate
    {
        public MethodUseInRulePredicate(string memberName)
            : base(memberName, MemberUsage.MethodCall)
        { }

    }
}
