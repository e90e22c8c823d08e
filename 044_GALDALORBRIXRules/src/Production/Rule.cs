/*
 * Abstract base for a production rule: it holds the owning ruleset, name, description and active
 * flag. The premise, the action list and Execute are left to subclasses, and new rules start
 * active.
 */
using System.Collections.Generic;

namespace GALDALOR.Brix.Rules.Production
{
    public abstract class Rule : IRule
    {
        public Ruleset Ruleset { get; internal set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public abstract IDeclaration RulePremise { get; set; }

        public abstract IEnumerable<IDeclaration> Actions { get; }

        public bool IsActive { get; set; }

        public abstract bool Execute(object o);

        protected Rule()
        {
            IsActive = true;
        }
    }
}
