/*
 * Declares lookups of rule dependency records, either by a reflected type member or by a rule.
 */
namespace GALDALOR.Brix.Rules.Production {
    using System.Collections.Generic;
    using System.Reflection;
    using GALDALOR.Brix.Rules.Production;
    using GALDALOR.BRIX.Rules.CodeGen;

    public interface IRuleDependencyManager {
        IEnumerable<RuleDependencyRecord> GetRuleDependenciesByMemberInfo(MemberInfo member);
        IEnumerable<RuleDependencyRecord> GetRuleDependenciesByRule(IRule rule);
    }
}
