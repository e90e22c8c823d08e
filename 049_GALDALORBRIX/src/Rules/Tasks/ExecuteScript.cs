/*
 * Runs a JavaScript snippet as a task, and can also act as a condition or as an expression
 * evaluator. The script text is parsed once into an Element tree, and every execution evaluates
 * that tree. Before evaluating, the task context is chosen and, if it is not already a script
 * context, wrapped in one. Errors are logged and rethrown as task exceptions, and the raw text is
 * what XML persistence saves and reloads.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.Tasks
{
    public class ExecuteScript : Run, IExecutionCondition, IContextExpression, IBlockExecution
    {
        #region members
        /// <summary>
        /// Set by _Initialize, ScriptElement or EvaluateBlock; only _Initialize also updates
        /// _script, so the other two leave the saved text unchanged.
        /// </summary>
        private Element _expressionElement;
        private string _script;        
        
        /// <summary>
        /// When true, ExecuteTask switches to the outer context of the chosen task context if it
        /// has one.
        /// </summary>
        private bool _scriptOuterContext;
        #endregion

        #region Constructors
        public ExecuteScript () {}

        public ExecuteScript (bool scriptOuterContext)
        {
            _scriptOuterContext = scriptOuterContext;
        }

        /// <summary>
        /// The script is parsed here, once; executing the task only evaluates the stored tree.
        /// </summary>
        public ExecuteScript(string script, IEnumerable<string> usingNamespaces, IEnumerable<Type> globalTypes, IEnumerable<object> globalObjects)
        {
            _Initialize(script, usingNamespaces, globalTypes, globalObjects);
        }

        public ExecuteScript(string script, IEnumerable<string> usingNamespaces)
            : this(script, usingNamespaces, null, null)
        {
        }

        public ExecuteScript(string script)
            : this(script, null, null, null)
        {
        }
        #endregion


        public Element ScriptElement
        {
            get
            {
                return _expressionElement;
            }
            set
            {
                _expressionElement = value;
            }
        }

        /// <summary>
        /// The getter reads from the parsed tree, so a script or element must be set first; the
        /// setter reparses with no namespaces, global types or objects.
        /// </summary>
        public string Script
        {
            get
            {
                return _expressionElement.Expression;
            }
            set
            {
                _Initialize(value, null, null, null);
            }
        }

        public bool RunScriptInParentContext
        {
            get
            {
                return _scriptOuterContext;
            }
            set
            {
                _scriptOuterContext = value;
            }
        }

        public override string GetTaskInformation()
        {
            string taskInfo = String.IsNullOrEmpty(Name) ? GetType().FullName : String.Format("{0} (of type {1})", Name, GetType().FullName);

            return String.Format("{0} - line {1}", taskInfo, _expressionElement.LineNo);
        }

        /// <summary>
        /// The context comes from GetTaskExecutionContext for this task and may then be swapped for
        /// its outer one. A context that is not an IContext gets a fresh JavaScriptExecutionContext
        /// filled with its variables by name. When no script is set, an error is logged but nothing
        /// is thrown.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext outerContext)
        {
            IExecutionContext taskContext = GetTaskExecutionContext(this, outerContext);
            
			if (_scriptOuterContext && taskContext.OuterContext != null)
			{
				taskContext = taskContext.OuterContext;
			}
			
            if (_expressionElement != null)
            {
                IContext scriptContext = null;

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

                try
                {
                    _expressionElement.Evaluate(scriptContext, null);
                }
                catch (AbortScriptException ex)
                {
                    var message = string.Format("Aborted script execution of task {0} at line {1}: {2}", Name, ex.Line, ex.Message);
                    
                    Log.Error(message, this, LogEventTypes.Application);

                    throw new AbortedTaskExecutionException(message, this);
                }
                catch (ScriptException ex)
                {
                    var message = string.Format("Error while executing script task {0} at line {1}: {2}", Name, ex.Line, ex.Message);
                    
                    Log.Error(message, this, LogEventTypes.Application);

                    throw new TaskException(this, outerContext, message, ex);
                }
                catch (Exception ex)
                {
                    var message = string.Format("Error while executing script task {0}. {1}", Name, ex.Message);

                    Log.Error(message, this, LogEventTypes.Application);

                    throw new TaskException(this, outerContext, message, ex);
                }
            }
            else
            {
                var message = "No script set for ExecuteScript task";
                      
                Log.Error(message, this, LogEventTypes.Application);
            }

            // Receives the context after the parent-context switch, not outerContext, and runs
            // even when no script was set.
            base.ExecuteTask(taskContext);
        }


        #region Implement IBlockExecution


        /// <summary>
        /// Stores the block as the script to run and returns the task itself; _script is not
        /// updated, so SaveContent still writes any earlier text.
        /// </summary>
        public object EvaluateBlock(Element block, IContext context)
        {
            _expressionElement = block;
            return this;
        }
        #endregion
        #region Implement IExecutionCondition
        /// <summary>
        /// The task context is cast straight to IContext, so a non-script context throws
        /// InvalidCastException. Null converts to false, while a value such as the string "yes"
        /// makes Convert.ToBoolean throw, which is logged and rethrown as ArgumentException.
        /// </summary>
        public bool IsTrue(IExecutionContext outerContext)
        {
            IExecutionContext taskContext = GetTaskExecutionContext(this, outerContext);

            var value = _expressionElement.Evaluate((IContext)taskContext, null);

            bool res = false;

            try
            {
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
                    message = string.Format("Unable to convert condition '{0}' to a boolean.",
                                            _expressionElement.Expression);
                }

                Log.Error(message);
                throw new ArgumentException(message, ex);
            }

            return res;
        }
        #endregion


        #region IContextExpression

        /// <summary>
        /// Skips the derived-context lookup and needs context to be an IContext.
        /// </summary>
        public object Evaluate(IExecutionContext context)
        {
            return _expressionElement.Evaluate((IContext)context, null);
        }
        #endregion

        #region Overrides of TaskActivity
        /// <summary>
        /// Writes the source text, not the tree, ahead of the base content; LoadContent reads the
        /// Script element first as well.
        /// </summary>
        protected override void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            writer.WriteElementString("Script", XmlNamespace, _script);
            
            base.SaveContent(writer, persistenceContext);
        }

        /// <summary>
        /// Registers the rt prefix on the shared namespace manager for the XPath query; when no
        /// Script element exists, the current script is kept.
        /// </summary>
        protected override void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
            var scriptNamespaces = persistenceContext.NamespaceManager;

            scriptNamespaces.AddNamespace("rt", "clr-namespace:GALDALOR.BRIX.Rules.Tasks");

            var scriptNode = itemNode.SelectSingleNode("rt:Script", scriptNamespaces);

            if (scriptNode != null)
            {
                _script = scriptNode.Value;
                _Initialize(_script, new string[0], new Type[0], new object[0]);
            }
            
            //Load will load the subactivity
            base.LoadContent(itemNode, persistenceContext);
        }
        #endregion
        #region methods
        /// <summary>
        /// Keeps the raw text for SaveContent and passes null arguments through to
        /// JavaScriptExpression unchanged.
        /// </summary>
        private void _Initialize(string script, IEnumerable<string> usingNamespaces, IEnumerable<Type> globalTypes, IEnumerable<object> globalObjects)
        {
            _script = script;

            var expression = new JavaScriptExpression(usingNamespaces, globalTypes, globalObjects);
            
            expression.Parse(script);

            _expressionElement = expression.ExpressionTree;
        }
        #endregion
    }
}
