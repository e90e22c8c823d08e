using System;
using System.Linq.Expressions;
using System.Reflection;

namespace GALDALOR.Brix.Rules.Production
{      
    /// <summary>
    /// Represents an action to be taken on a specific instance of
    /// an object.
    /// </summary>
    public class ExecuteAction<TData> : RuleAction<TData>
    {
        Action<TData> _action;
        string _expression;
        Expression<System.Action<TData>> _actionExpression;

        /// <summary>
        ///   Constructs an ExecuteAction that will perform an arbitrary
        ///   operation upon a target object.
        /// </summary>
        /// <param name="actionExpression">The lambda expression that represents the operation to be taken.</param>
        /// <example>The following code provides an example usage of this constructor
        /// <code language="c#">
        ///   ExecuteAction&lt;Goat&gt; maaa = new ExecuteAction&lt;Goat&gt;( goat => goat.Scream() );
        /// </code></example>
        public ExecuteAction(Expression<System.Action<TData>> actionExpression)
        {
            _actionExpression   = actionExpression;
            // The body text is kept separately from the compiled delegate, so Expression reports
            // the lambda body without the parameter list.
            _expression                 = actionExpression.Body.ToString();
            // Compiling once here means each Execute call only invokes the delegate; a lambda that
            // cannot compile throws from the constructor.
            _action                             = actionExpression.Compile();
        }        

        /// <summary>
        ///     Constructs an ExecuteAction that will perform an arbitrary
        ///     action upon a target object. The exact nature of the action
        ///     is expressed as a delegate in the 'action' parameter. This is
        ///     usually used internally for the purpose of dynamic rule
        ///     compilation.
        /// </summary>
        public ExecuteAction(Action<TData> action, string expression)
        {
            // The string is taken as given and nothing checks that it matches what the delegate
            // does.
            _expression = expression;
            _action = action;
        }

        /// <summary>
        ///     Invokes the action upon the target object.
        /// </summary>
        /// <param name="data">
        /// Instance of the target object which the action will be applied to.
        /// </param>
        public override void Execute(TData data)
        {
            // The delegate runs directly, so any exception it throws reaches the caller unwrapped.
            _action(data);  
        }

        /// <summary>
        ///     Gets a string representation of the action.
        /// </summary>
        public override string Expression
        {
            get { return _expression; }
        } // end of Expression property
    }

    /// <summary>
    /// Represents an assignment action to be performed on a target
    /// object upon execution of a rule.
    /// </summary>
    public class AssignmentAction<TData> : RuleAction<TData>
    {
        string _expression;        
        MethodInfo _setter;
        Expression<Func<TData, object>> _valueExpression;
        Func<TData, object> _valueFunc;

        internal AssignmentAction(string memberName, Expression<Func<TData, object>> valueExpression)
        {
            _valueExpression = valueExpression;
            var type = typeof(TData);            

            // When TData has no public property by this name, both the setter and the expression
            // text stay null, and Execute does nothing.
            var propertyInfo = type.GetProperty(memberName);

            if (propertyInfo != null)
            {
                _setter = propertyInfo.GetSetMethod();
                // Unlike ExecuteAction, the text here holds the whole lambda rather than only its
                // body.
                _expression = memberName + " = " + valueExpression.ToString();
            }            
        }

        public override void Execute(TData data)
        {
            // The value expression is compiled on the first Execute and cached for every later
            // call.
            if (_valueFunc == null)
            {
                _valueFunc = _valueExpression.Compile();
            }

            if (_valueFunc != null && _setter != null)
            {
                var valueResult = _valueFunc(data);
                // The setter is called through reflection with the boxed result, so a value of the
                // wrong runtime type fails only when the action runs.
                _setter.Invoke(data, new object[] { valueResult });            
            }
        }

        public override string Expression
        {
            get { return _expression; }
        } // end of Expression property
    }

    /// <summary>
    /// Represents an value assignment action to be performed on a specific instance
    /// of an object upon execution of a rule.
    /// </summary>
    public class AssignmentAction<TData, T> : RuleAction<TData>
    {
        PropertyInfo _targetProperty;
        MethodInfo _setter;    
        Expression<Func<TData, T>> _valueExpression;
        Func<TData, T> _valueFunc;

        /// <summary>
        ///     Constructs an AssignmentAction
        /// </summary>
        /// <param name="assignmentExpression">
        ///   An expression that evaluates to the target property that is to be set.
        /// </param>
        /// <param name="valueExpression">
        ///     An expression that evaluates to the value that is to be assigned to
        ///     the property by this action.
        /// </param>
        /// <example>The following code provides an example usage of this constructor
        /// <code language="c#">
        /// AssignmentAction&lt;Goat, int&gt; pipsq = new AssignmentAction&lt;Goat, int&gt; ( gt => gt.Cuteness, gt => 4 );
        /// </code></example>
        public AssignmentAction(Expression<Func<TData, T>> assignmentExpression, Expression<Func<TData, T>> valueExpression)
        {
            _valueExpression = valueExpression;                
            // Only a body that reads a member directly counts as a target; a call, a cast or a
            // constant is rejected here.
            var target = assignmentExpression.Body as MemberExpression;

            if ( target == null )
            {
                throw new ArgumentException(string.Format("Invalid assignment expression {0}", assignmentExpression));
            }

            // A member expression that resolves to a field passes the first check but yields null
            // here.
            _targetProperty = target.Member as PropertyInfo;

            if ( _targetProperty == null )
            {
                throw new ArgumentException(string.Format("Invalid assignment expression {0}. The body of the expression must resolve to a property of type {1}", 
                    assignmentExpression,
                    typeof(TData).FullName));
            }

            // This check runs at construction so a read-only target is reported early rather than
            // during rule execution.
            if (!_targetProperty.CanWrite)
            {
                throw new ArgumentException(string.Format("Invalid assignment expression {0}. Property is read only", assignmentExpression));                        
            }

            // GetSetMethod returns only a public setter, so a non-public setter leaves this null
            // and Execute then does nothing.
            _setter = _targetProperty.GetSetMethod();            
        }

        /// <summary>
        ///     Constructs an AssignmentAction
        /// </summary>
        /// <param name="assignmentExpression">
        ///         An expression that evaluates to the target property that is to be set.
        /// </param>
        /// <example>The following code provides an example usage of this constructor
        /// <code language="c#">
        /// AssignmentAction&lt;Goat, int&gt; pipsq = new AssignmentAction&lt;Goat, int&gt; ( gt => gt.Cuteness ).Value ( gt => gt.Lifes++ );
        /// </code></example>
        public AssignmentAction(Expression<Func<TData, T>> assignmentExpression)
            : this(assignmentExpression, null)
        {
        }

        /// <summary>
        ///     Sets the value expression which determines the value to be assigned
        ///     to the target in this action.
        ///     <para/>
        ///     <para/>
        ///     This allows the user to utilize the following syntax to define
        ///     an assignment action:
        /// </summary>
        /// <param name="valueExpression">
        ///         An expression that evaluates to the value to be assigned to the 
        ///         target of this action.
        /// </param>
        /// <example>The following code provides an example usage of this usage:
        /// <code language="c#">
        /// AssignmentAction&lt;Goat, int&gt; pipsq = new AssignmentAction&lt;Goat, int&gt; ( gt => gt.Cuteness ).Value ( gt => gt.Lifes++ );
        /// </code></example>
        public AssignmentAction<TData, T> Value ( Expression<Func<TData, T>> valueExpression )
        {
            // The cached delegate is not reset here, so calling Value after the first Execute has
            // no effect on what gets assigned.
            _valueExpression = valueExpression;
            return this;
        }

        public override void Execute(TData data)
        {
            // The compiled value delegate is created on the first execution and reused after that.
            if (_valueFunc == null)
            {
                _valueFunc = _valueExpression.Compile();
            }

            if (_valueFunc != null && _setter != null)
            {
                var valueResult = _valueFunc(data);
                _setter.Invoke(data, new object[] { valueResult });
            }
        }

        public override string Expression
        {
            get
            {
                // The target property name comes from the constructor; the right-hand side is
                // taken from the current value expression.
                return _targetProperty.Name + " = " + _valueExpression.Body.ToString();
            }
        } // end of Expression property
    }
}
