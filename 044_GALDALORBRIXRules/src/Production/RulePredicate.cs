/*
 * Wraps a lambda predicate over TData as a rule premise, compiling it once in the constructor and
 * reusing that delegate for every evaluation. The untyped Evaluate returns false for null or
 * non-TData input, and Expression reports the text of the lambda body.
 */
using System;
using System.Linq.Expressions;

namespace GALDALOR.Brix.Rules.Production
{

    public class RulePredicate<TData> : IRulePremise
    {
        public RulePredicate(Expression<Predicate<TData>> predicateExpression)
        {
            this._expression = predicateExpression;
            this._predicate = predicateExpression.Compile();
        }

        public bool Evaluate(TData data)
        {
			return this._predicate != null && this._predicate.Invoke(data);
        }
        public string Expression { get { return _expression.Body.ToString(); } }
		
		public bool Evaluate(object o)
		{
			return o is TData && this.Evaluate((TData)o);
		}

		private Predicate<TData> _predicate;
		private Expression<Predicate<TData>> _expression;
    }

}
