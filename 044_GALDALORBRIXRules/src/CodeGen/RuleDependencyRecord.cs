/*
 * Mutable record of one rule dependency: its kind, target type, reflected member, and the rule
 * involved.
 */
using System;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    public class RuleDependencyRecord
    {
        public RuleDependencyType DependencyType { get; set; }
        public Type TargetType { get; set; }
        /// <summary>
        /// MemberInfo may be a field, property, method or other member of the target type.
        /// </summary>
        public System.Reflection.MemberInfo Member { get; set; }
        public Brix.Rules.Production.IRule Rule { get; set; }
    }
}
