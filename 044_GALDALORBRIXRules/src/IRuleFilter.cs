/*
 * A yes-or-no test on a Rule, used by RulebaseSearchCollector.
 */
namespace GALDALOR.BRIX.Rules
{
    public interface IRuleFilter
    {
        bool Match(Rule rule);
    }
}
