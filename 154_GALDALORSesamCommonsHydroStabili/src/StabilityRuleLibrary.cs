using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules
{
    /// <summary>
    /// Holds rules, criteria and constraints that are discovered by reflection, keyed by type (or
    /// by name for constraints).
    /// </summary>
    public class StabilityRuleLibrary
    {
        private readonly Dictionary<Type, StabilityCriterionDefinition> criteria;
        private readonly Dictionary<Type, StabilityRule> rules;
        private readonly Dictionary<string, PlanarConstraint> constraints;
        private readonly Dictionary<string, Func<StabilityRule>> ruleTable;

        public StabilityRuleLibrary()
        {
            // Every concrete rule type needs a public parameterless constructor; Activator throws
            // otherwise, and that aborts construction of the library.
            this.rules =
                Assembly.GetExecutingAssembly()
                    .GetTypes()
                    .Where(t => t != typeof(ReflectionExtensionMethods))
                    .Where(t => typeof(StabilityRule).IsAssignableFrom(t))
                    .Where(t => !t.IsAbstract)
                    .Select(t => (StabilityRule)Activator.CreateInstance(t))
                    .Where(t => t.IsAccessible)
                    .ToDictionary(r => r.GetType());

            this.criteria =
                Assembly.GetExecutingAssembly()
                            .GetTypes()
                            .Where(t => t != typeof(ReflectionExtensionMethods))
                            .Where(t => typeof(StabilityCriterionDefinition).IsAssignableFrom(t))
                            .Where(t => !t.IsAbstract && !t.IsGenericType)
                            .Select(t => (StabilityCriterionDefinition)Activator.CreateInstance(t))
                            .Where(t => t.IsAccessible)
                            .ToDictionary(d => d.GetType());

            // Duplicate constraint names throw in ToDictionary.
            this.constraints =
                Assembly.GetExecutingAssembly()
                    .GetTypes()
                    .Where(t => t != typeof(ReflectionExtensionMethods))
                    .Where(t => typeof(PlanarConstraint).IsAssignableFrom(t))
                    .Where(t => !t.IsGenericType && !t.IsAbstract)
                    .Select(t => (PlanarConstraint)Activator.CreateInstance(t))
                    .Where(t => t.IsAccessible)
                    .ToDictionary(c => c.Name);
        }

        /// <summary>
        /// Return all the stability criteria registered in this library.
        /// </summary>
        public IEnumerable<StabilityCriterionDefinition> StabilityCriteria
        {
            get { return this.criteria.Values; }
        }

        /// <summary>
        /// Return all the stability rules registered in this library.
        /// </summary>
        public IEnumerable<StabilityRule> StabilityRules
        {
            get { return this.rules.Values; }
        }

        /// <summary>
        /// Return the stability rule names registered in this library.
        /// </summary>
        public IEnumerable<string> RuleNames
        {
            get { return this.rules.Select(t => t.Key.Name); }
        }

        /// <summary>
        /// Return all the stability rule constraints registered in this library.
        /// </summary>
        public IEnumerable<PlanarConstraint> Constraints
        {
            get { return this.constraints.Values; }
        }

        /// <summary>
        /// Load the stability rule with the given id from the provided assembly into this library. Returns the loaded rule.
        /// </summary>
        public StabilityRule LoadRule(Assembly assembly, string ruleId)
        {
            // Every candidate type is instantiated before filtering by ParentId, so constructors
            // run even for rules that are not matched.
            var rule =
                assembly.GetTypes()
                        .Where(t => t != typeof(ReflectionExtensionMethods))                        
                        .Where(t => typeof(StabilityRule).IsAssignableFrom(t))
                        .Where(t => !t.IsAbstract)
                        .Select(t => (StabilityRule)Activator.CreateInstance(t))
                        .Where(r => r.RuleId == ruleId)
                        .FirstOrDefault(r => r.IsAccessible);

            // Let's not override the built-in rules.
            if (null == rule || this.rules.ContainsKey(rule.GetType()))
            {
                return null;
            }

            this.rules[rule.GetType()] = rule;

            return rule;
        }

        /// <summary>
        /// Get a stability rule from its name.
        /// </summary>
        public StabilityRule GetRule(string name)
        {
            // A linear search by type name; if two types share a name, whichever the dictionary
            // enumerates first wins.
            return this.rules.Values.FirstOrDefault(r => r.GetType().Name == name);
        }

        /// <summary>
        /// Get a stability criterion definition from its name.
        /// </summary>
        public StabilityCriterionDefinition GetStabilityCriterionDefinition(string name)
        {
            return this.criteria.Values.FirstOrDefault(r => r.GetType().Name == name);
        }

        /// <summary>
        /// Get the constraints applicable to any rules operating on one of the domains.
        /// </summary>
        public IEnumerable<PlanarConstraint> GetConstraintsForDomains(ConstraintDomain domains)
        {
            // Domain is a flag set; any shared bit is enough for a constraint to match.
            return this.constraints.Values.Where(constraint => (constraint.Domain & domains) != 0);
        }

        /// <summary>
        /// Load stability rules in an assembly into this library.
        /// </summary>
        public void LoadRules(Assembly assembly)
        {
            // The filter is lazy, so it is evaluated during the loop against the growing
            // dictionary. Duplicate types within one assembly cannot occur, so Add does not throw
            // on them.
            var validTypes =
                assembly.GetTypes()
                    .Where(t => t != typeof(ReflectionExtensionMethods))                    
                    .Where(t => typeof(StabilityRule).IsAssignableFrom(t))
                    .Where(t => !t.IsAbstract)
                    .Select(t => (StabilityRule)Activator.CreateInstance(t))
                    .Where(t => t.IsAccessible && !this.rules.ContainsKey(t.GetType()));

            foreach (var ruleDefinition in validTypes)
            {
                this.rules.Add(ruleDefinition.GetType(), ruleDefinition);
            }
        }
    }
}
