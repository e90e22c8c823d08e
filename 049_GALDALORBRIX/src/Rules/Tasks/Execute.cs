using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.Tasks
{
    /// <summary>
    /// This task is obsolete. The only reason it exists is to ease moving to the new common GALDALOR execution model.
    /// The tasks that are now being developed should be able to replace the ones needing this one.
    /// </summary>
    [Obsolete("Execute is now obsoleted. Should be replaced with the task ExecuteScript")]
    public class Execute : AtomicTaskActivity, ITask, IIdentity, IExecutionCondition, IContextExpression, IBlockExecution
    {
        #region members
        /// <summary>
        /// The wrapped RunActivity takes dependencies, progress notification and parent/root links;
        /// it is created by every constructor.
        /// </summary>
        private Task _innerTask;
        private Element _expressionElement;

        private IExpression _expression;
        #endregion

        #region constructors
        public Execute()
        {
            _innerTask = new RunActivity(this);
        }

        /// <summary>
        /// An ArgumentListElement is unwrapped and only its first non-null child is kept; an empty
        /// list leaves no expression, so Evaluate later throws.
        /// </summary>
        public Execute(Element expression)
        {
            _innerTask = new RunActivity(this);

            if (expression is ArgumentListElement)
            {
                var argList = expression as ArgumentListElement;
                // In this case, just strip off ArgumentListElement and take the next element
                var children = new List<Element>();
                argList.FindChildElements(children, (e) => { return e != null; }, false);

                if (children.Count > 0)
                {
                    _expressionElement = children[0];
                }

                return;
            }
            else
            {
                _expressionElement = expression;
                return;
            }
        }

        /// <summary>
        /// This constructor creates the inner task like the other constructors, so DependsOn,
        /// NotifyProgress, RootTask and ParentTask forward to it.
        /// </summary>
        public Execute(IExpression expression)
        {
            _innerTask = new RunActivity(this);
            
            _expression = expression;
        }
        #endregion

        #region methods

        /// <summary>
        /// Gets or sets Inner Task
        /// </summary>
        public ITask Do { get; set; }


        /// <summary>
        /// Executes the activity - this method is what is overridden by derived task activities'
        /// </summary>
        /// <param name="spawningTask">The task that is executing the activity</param>
        /// <param name="context">The context in which to execute the activity</param>
        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            //What it should do when added execute
            if (_expressionElement != null || _expression != null)
            {
                //The script context is what is generally used to execute scripts, but this task would already have been
                //given a script context based on it's outer context, so no need to pass the given context to another
                //script context
                IContext scriptContext = null;

                // A context that is already a script context is used directly, so assignments made
                // by the script stay visible to the workflow. Otherwise variables are copied into
                // a fresh JavaScript context and script writes are not copied back.
                if (context is IContext)
                {
                    scriptContext = context as IContext;
                }
                else
                {
                    scriptContext = new JavaScriptExecutionContext();

                    foreach (var variable in context.Variables)
                    {
                        scriptContext.BindVariable(variable.Name, variable.Value);
                    }
                }

                if (_expressionElement != null)
                    _expressionElement.Evaluate(scriptContext, null);
                else if (_expression != null)
                    _expression.Evaluate(scriptContext);
            }
        }

        /// <summary>
        /// Get the context in which this task should be executed. A task might keep track of derived contexts, so search
        /// for a possibly existing derived context first. If one is not found, simply pass the task execution context along.
        /// </summary>
        /// <param name="contextKey"></param>
        /// <param name="currentContext"></param>
        /// <returns></returns>
        protected IExecutionContext GetTaskExecutionContext(object contextKey, IExecutionContext currentContext)
        {
            // Derived contexts are keyed by the task object itself, so the same task always finds
            // the context made for it; without one the current context is used unchanged.
            IExecutionContext taskContext = null;

            if (currentContext is ITaskContextDerivation)
            {
                var derivation = currentContext as ITaskContextDerivation;
                if (derivation.DerivedTaskContexts.ContainsKey(contextKey))
                {
                    taskContext = derivation.DerivedTaskContexts[contextKey];
                }
            }

            if (taskContext == null)
                taskContext = currentContext;

            return taskContext;
        }

        public void DependsOn(ITask task)
        {
            _innerTask.DependsOn(task);
        }

        public void NotifyProgress(TaskExecutionProgressNotification callback, IExecutionContext context)
        {
            _innerTask.NotifyProgress(callback, context);
        }

        /// <summary>
        /// Execute exposes no task variables of its own, so script names resolve through
        /// properties, fields or the context scope instead.
        /// </summary>
        public bool HasTaskVariable(string varName)
        {
            return false;
        }

        public object GetTaskVariable(string varName)
        {
            return null;
        }

        public void SetTaskVariable(string varName, object value)
        {
        }

        public string GetTaskInformation()
        {
            if (String.IsNullOrEmpty(Name))
            {
                return GetType().FullName;
            }

            return String.Format("{0} (of type {1})", Name, GetType().FullName);
        }
        #endregion
        #region Implementation of ITask

        public ITask RootTask
        {
            get { return _innerTask.RootTask; }
        }

        public ITask ParentTask
        {
            get { return _innerTask.ParentTask; }
            set { _innerTask.ParentTask = value; }
        }

        public ITaskActivity Activity
        {
            get { return this; }
            // The activity is always this task itself and cannot be replaced.
            set { throw new ArgumentException("Execute tasks can not be assigned activities"); }
        }

        /// <summary>
        /// If/While expression can either be a Condition or a Task
        /// Conditions must always return boolean. (true or false)
        /// </summary>
        /// <param name="outerContext"></param>
        /// <returns></returns>
        public bool IsTrue(IExecutionContext outerContext)
        {
            // Evaluate already throws on a missing expression or a null result, so only a
            // conversion failure is handled here.
            object value = Evaluate(outerContext);

            bool res = false;

            try
            {
                // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and the strings
                // "True"/"False"; anything else throws and is reported as an ArgumentException
                // naming the expression.
                res = Convert.ToBoolean(value);
            }
            catch (Exception ex)
            {
                string message;

                if (_expressionElement != null)
                {
                    message = string.Format("Unable to convert condition '{0}' to a boolean. See script at line # {1}",
                                            _expressionElement.Expression, _expressionElement.LineNo);
                }
                else
                {
                    message = string.Format("Unable to convert condition '{0}' to a boolean.", _expression.Expression);
                }

                Log.Error(message);
                throw new ArgumentException(message, ex);
            }

            return res;
        }

        #endregion

        #region Implementation of ITask

        void ITask.Execute(IExecutionContext context)
        {
            // The inner task runs first; the Do task, if any, runs afterwards in the same context.
            _innerTask.Execute(context);

            if (Do == null)
            {
                // When no Do task was assigned, a context variable named "Do" is used if it holds
                // a task, and it stays assigned for later runs.
                Do = context["Do"] as ITask;
            }

            if (Do != null)
            {
                Do.Execute(context);
            }
        }

        #endregion

        #region Implementation of IExecutionCondition

        public object Evaluate(IExecutionContext outerContext)
        {
            object value = null;
            IExecutionContext taskContext = GetTaskExecutionContext(this, outerContext);
            IContext scriptContext;

            if (_expressionElement != null || _expression != null)
            {
                scriptContext = null;

                if (taskContext is IContext)
                {
                    scriptContext = taskContext as IContext;
                }
                else
                {
                    scriptContext = new JavaScriptExecutionContext();

                    foreach (var variable in taskContext.Variables)
                    {
                        scriptContext.BindVariable(variable.Name, variable.Value);
                    }
                }

                if (_expressionElement != null)
                    value = _expressionElement.Evaluate(scriptContext, null);
                else if (_expression != null)
                    value = _expression.Evaluate(scriptContext);
            }
            else
            {
                string message = "Uninitialized condition could not be evaluated. No expression set";
                Log.Error(message);
                throw new ApplicationException(message);
            }

            // A null result is rejected because callers treat the value as a condition; for
            // example an undefined script variable stops here instead of silently counting as
            // false.
            if (value == null)
            {
                string expressionText;

                if (_expressionElement != null)
                {
                    expressionText = _expressionElement.Expression;
                }
                else
                {
                    expressionText = _expression.Expression;
                }

                var message = string.Format("Condition must evaluate to a boolean. Expression returned null: {0}", expressionText);
                Log.Error(message);
                throw new ApplicationException(message);
            }

            return value;
        }
        #endregion
        #region Overrides of TaskActivity
        protected override void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            base.SaveContent(writer, persistenceContext);

            // With no expression an empty string is written, so the saved element has no content.
            string scriptText = "";

            // The IExpression is preferred over the element when both are set, matching what
            // LoadContent restores.
            if (_expression != null)
            {
                scriptText = _expression.Expression;
            }
            else if (_expressionElement != null)
            {
                scriptText = _expressionElement.Expression;
            }

            writer.WriteString(scriptText);
        }

        protected override void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
            base.LoadContent(itemNode, persistenceContext);

            // The whole text of the node is parsed as one script; the result always becomes an
            // IExpression, even if the task was saved from an Element.
            var script = itemNode.Value;

            var expression = new JavaScriptExpression();
            expression.Parse(script);

            _expression = expression;
        }
        #endregion

        #region Implement IBlockExecution


        /// <summary>
        /// The block is stored as the expression and the task itself is returned, so the block is
        /// run later by this task rather than evaluated now.
        /// </summary>
        public object EvaluateBlock(Element block, IContext context)
        {
            _expressionElement = block;
            return this;
        }
        #endregion
    }
}
