/*
 * A member-use search preset to property reads and writes of the name.
 */
namespace GALDALOR.BRIX.Rules
{
    public class PropertyUseInRulePredicate : MemberUseInRulePredicate
    {
        public PropertyUseInRulePredicate(string memberName)
            : base(memberName, MemberUsage.PropertyAccess)
        { }
    }
}
