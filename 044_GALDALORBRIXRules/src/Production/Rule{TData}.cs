using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GALDALOR.Brix.Rules.Production
{
    /// <summary>
    ///     Represents a rule used by an inference engine.
    ///     <para />
    ///     <para />
    ///     A rule contains as premise and a set of actions. When the premise
    ///     is truthy, the actions associated with it are executed.
    /// </summary>
    /// <typeparam name="TData">
    ///     Represents the type of data object for which this rule is applies.
    /// </typeparam>
    public class Rule<TData> : Rule
    {
        readonly List<RuleAction<TData>> _ruleActions;
        IRulePremise _premise;

        /// <summary>
        ///     Constructs a new (empty) Rule.
        /// </summary>
        /// <example>The following code provides an example usage of this constructor:
        /// <code language="c#">
        /// Rule&lt;Goat&gt; empty = new Rule&lt;Goat&gt;();
        /// </code></example>
        public Rule ( )
        {
            // Every constructor chains to this one, so the action list is never null, but the
            // premise stays null until one is given.
            _ruleActions = new List<RuleAction<TData>>();
        }

        /// <summary>
        ///     Constructs a new rule using the specified premise expression.
        ///     <para />
        ///     <para />
        ///     A premise expression is an expression that has the following form:
        ///     <c>( gt => gt.Height == 3 )</c>. 
        ///     <para />
        ///     <para />
        ///     Where Height is some property of the Goat type (data) that is evaluated
        ///     at runtime. 
        ///     Premise expressions may also use string, date, or numeric literals.
        /// </summary>
        /// <example>The following code provides an example usage of this constructor:
        /// <code language="c#">
        /// Rule&lt;Goat&gt; partlySpecified = new Rule&lt;Goat&gt; ( gt => gt.Height == 3 );
        /// </code></example>
        public Rule(Expression<Predicate<TData>> condition)
            : this()
        {                        
            _premise = new RulePredicate<TData>(condition);            
        }        

        /// <summary>
        ///        Constructs a rule with the given premise and a single
        ///        execute action.
        /// </summary>
        /// <example>The following code provides an example usage of this constructor:
        /// <code language="c#">
        ///  Rule&lt;Goat&gt; baaaad = new Rule&lt;Goat&gt; ( 
        /// gt => gt.Height == 3, 
        /// gt => gt.Scream() );
        /// </code></example>
        public Rule(Expression<Predicate<TData>> condition, Expression<Action<TData>> actionExpression)
            : this(condition)        
        {
            _ruleActions.Add(new ExecuteAction<TData>(actionExpression));               
        }

        /// <summary>
        /// Constructs a rule with the given premise, and the specified
        /// rule action (usually an ExecuteAction where the lambda expression
        /// is provided as a string expression). This type of rule is usually
        /// generated internally by the class library.
        /// </summary>
        /// <param name="condition">An expression that evaluates to a boolean value.</param>
        /// <param name="action">A delegate representing the action to be performed.</param>
        /// <param name="actionExpression">
        ///     A string mirror of the expression that produced the delegate.
        /// </param>
        public Rule(Expression<Predicate<TData>> condition, Action<TData> action, string actionExpression)
            : this(condition)
        {
            _ruleActions.Add(new ExecuteAction<TData>(action, actionExpression));
        }

        public Rule(Expression<Predicate<TData>> condition, IEnumerable<Expression<Action<TData>>> actionExpressions)
            : this(condition)
        {
            foreach (var actionExpression in actionExpressions)
            {
                _ruleActions.Add(new ExecuteAction<TData>(actionExpression));
            }
        }

        public Expression<Predicate<TData>> If
        {
            set
            {
                _premise = new RulePredicate<TData>(value);                
            }
        }

        public IEnumerable<RuleAction<TData>> Then
        {
            set
            {
                // Setting Then appends to the existing actions rather than replacing them.
                _ruleActions.AddRange(value);
            }
        }

        /// <summary>
        /// The type parameter T plays no part in the body.
        /// </summary>
        public Rule<TData> AddAction<T>(RuleAction<TData> action)
        {
            _ruleActions.Add(action);
            return this;
        } // end of AddAction method

        public override bool Execute(object o)
        {
            // An object of another type returns false, the same as a premise that does not hold,
            // so no exception is raised.
            return (o is TData) && Execute((TData)o);
        } // end of Execute method

        public override IDeclaration RulePremise
        {
            get
            {
                return _premise;
            }
            set
            {                
                // A declaration that is not an IRulePremise is stored as null, and the rule then
                // never fires.
                _premise = value as IRulePremise;
            }
        } // end of RulePremise property


        public override IEnumerable<IDeclaration> Actions
        {
            get
            {
                foreach (var a in _ruleActions)
                {
                    yield return a;                    
                }
            }            
        } // end of Actions property

        public bool Execute(TData data)
        {
            // A rule with no premise never fires, even when it has actions.
            if (RulePremise is IRulePremise && ((IRulePremise)RulePremise).Evaluate(data))
            {
                foreach (var action in Actions)
                {
                    var ruleAction = action as IRuleAction;

                    // Actions run in the order they were added; an action that does not implement
                    // IRuleAction is skipped without notice.
                    if (ruleAction != null)
                    {
                        ruleAction.Execute(data);
                    }
                }

                // True means the premise held, even if no action ran.
                return true;
            } // end of if 

            return false;
        } // end of Execute method        

        public static AssignmentAction<TData, T> Set<T>(Expression<Func<TData, T>> propertyExpression)
        {
            return new AssignmentAction<TData, T>(propertyExpression);
        }

        public static ExecuteAction<TData> Execute(Expression<Action<TData>> actionExpression)
        {
            return new ExecuteAction<TData>(actionExpression);
        }

        public static ExecuteAction<TData> Execute(Action<TData> action, string expression)
        {
            return new ExecuteAction<TData>(action, expression);
        }
    } // end of Rule class
}
