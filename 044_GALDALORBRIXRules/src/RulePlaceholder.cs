using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Brix.Rules.Production;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    ///     This class is used to represent rules during the intermediate step
    ///     of dynamic rule compilation. GALDALOR.BRIX.Rules will scan Ruleset
    ///     types that declares rule methods (of the form (bool Method(T data) )
    ///     and will internally generate RulePlaceholders for each rule method.
    /// </summary>
    /// <remarks>
    ///     Subsequent to this, The Rule class is responsible for further 
    ///     resolution of the rule into bona fide rule objects.
    /// </remarks>
    public class RulePlaceholder : IRule
    {
        private List<string> actionExpressions;

        internal Type ArgumentType { get; set;  }

        public RulePlaceholder()
        {
            this.actionExpressions = new List<string>();
            // New placeholders start active so they run on the first pass of chained execution.
            this.IsActive = true;
        }

        public Delegate RuleDelegate { get; set; }

        public string PremiseExpression { get; set; }

        public string Name {  get; set;  }

        public bool IsActive { get; set; }             

        protected class Declaration : IDeclaration
        {
            public string Expression { get; set;  }
        } // end of Declaration class

        public bool Execute(object o)
        {
            if (RuleDelegate == null)
            {
                return false;
            }

            // This uses the type set by the creating code; a placeholder created without
            // ArgumentType throws here.
            if (!ArgumentType.IsInstanceOfType(o))
            {
                return false;
            }

            bool result;

            try
            {
                var rulefn = RuleDelegate;

                // DynamicInvoke wraps exceptions from the rule method in
                // TargetInvocationException, so ex.Message below describes that wrapper.
                var r = rulefn.DynamicInvoke(o);

                if (r is bool)
                {
                    result = (bool)r;
                }
                else
                {
                    // A non-boolean result, null included, counts as fired.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                var message= string.Format(
                        "Exception when executing rule {0}. Details: {1}",
                        Name,
                        ex.Message);
                    
                    throw new RuleException(message, ex);

                
            }
                       
            return result;

        }
        public IDeclaration RulePremise
        {
            get
            {
                // A new declaration is made on every read, so two reads never return the same
                // object.
                return new Declaration() { Expression = PremiseExpression };
            }
            
        }

        public IEnumerable<IDeclaration> Actions
        {
            get 
            {
                foreach(var act in actionExpressions)
                {
                    yield return new Declaration() { Expression = act};
                }
            }
        }

        /// <summary>
        /// Add a rule action to be associated with this instance.
        ///  Rule actions are resolved 1:1 with rule action methods
        ///  contained in the target Ruleset.
        /// </summary>
        public void AddActionExpression ( string actionExpression )
        {           
            this.actionExpressions.Add(actionExpression);                
        }
    }

    /// <summary>
    /// This variant of RulePlaceholder adds explicit generic typing.
    /// </summary>
    /// <typeparam name="TData">The data type used by this rule.</typeparam>
    public class RulePlaceholder<TData> : RulePlaceholder,IRule<TData>
    {

        /// <summary>
        /// Constructs a new strongly-typed instance.
        /// </summary>
        /// <param name="ruleset">An instance of the Ruleset declared by the Brix configuration file.</param>
        /// <param name="ruleMethod">The rule method declared within the given Ruleset.</param>
        /// <param name="premiseDeclaration">The premise expression for the rule method.</param>
        /// <param name="actionDeclarations">An enumeration of rule actions (represented by string expressions)</param>
        public RulePlaceholder(
            object ruleset,
            Predicate<TData> ruleMethod,
            string premiseDeclaration, 
            IEnumerable<string> actionDeclarations)
            : base()
        {
            this.RuleMethod = ruleMethod;

            // The delegate is bound to the given ruleset instance, so it targets that instance
            // even when ruleMethod was bound to another one.
            this.RuleDelegate = Delegate.CreateDelegate(typeof(Predicate<TData>), ruleset, ruleMethod.Method);

            this.ArgumentType = typeof(TData);

            this.PremiseExpression = premiseDeclaration;

            foreach (var action in actionDeclarations)
            {
                AddActionExpression(action);
            }            
        }

        public Predicate<TData> RuleMethod { get; private set; }              

        public string Description { get; set;  }

        /// <summary>
        /// Executes the rule instance, evaluating the rule 
        /// premise. If the premise is satisfied, all eligible
        /// actions will be executed, then the method exits,
        /// returning <c>true</c>.
        /// </summary>
        /// <param name="data">The data that the rule should pass to be evaluated.</param>
        /// <returns>
        /// The result of the rule method, or <c>false</c> when no rule method is set.
        /// </returns>
        public bool Execute(TData data)
        {            
            if (RuleMethod == null)
            {
                return false;
            }

            try
            {
                // This typed path calls RuleMethod itself, with the target it was created with,
                // not the rebound RuleDelegate.
                var result = RuleMethod.Invoke(data);

                return result;
            }
            catch (Exception ex)
            {
                var message = string.Format(
                    "Exception when executing rule {0}. Details: {1}",
                    Name,
                    ex.Message);

                throw new RuleException(message, ex);
            }           
        }
    }
}
