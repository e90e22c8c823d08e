/*
 * Runs stored script text as a task. The script is parsed on the first execution, using the listed
 * namespaces, and the parsed expression is kept for later runs. Each run creates a new execution
 * context, binds the supplied data under ContextVariableName, and evaluates the expression in that
 * context.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

namespace GALDALOR.Brix.Scripting.ExecutionModel
{
	public class ScriptTask : ExecutableTaskBase
	{
		private string _script;
		private JavaScriptExpression _expression;

		public ScriptTask ()
		{
			UsingNamespaces = new List<string> ();
		}

		public ScriptTask (string script, IEnumerable<string> usingNamespaces)
		{
			// Copies the given sequence into a new list; a null sequence makes the List
			// constructor throw.
			UsingNamespaces = new List<string> (usingNamespaces);
			Script = script;

		}

		public string ContextVariableName { get; set; }

		public List<string> UsingNamespaces { get; set; }

		/// <summary>
		/// Gets or sets an implementation specific script
		/// </summary>
		public string Script {
			get { return _script; }
			set
			{
				_script = value;
			}
		}

		private void InitializeExpression ()
		{
			JavaScriptExpression expression = new JavaScriptExpression (UsingNamespaces);
			expression.Parse (_script);
			_expression = expression;
		}

		/// <summary>
		/// Executes the task within a scope.
		/// </summary>
		/// <param name="scope">The scope context to execute under.</param>
		/// <param name="data">The context data</param>
		protected override void ExecuteTask (IScope scope, object data)
		{
			// A null or empty script stops execution here, before any parse is attempted.
			if (string.IsNullOrEmpty (_script)) {
				string message = string.Format ("Script not initialized");
				throw new InvalidOperationException (message);
			}

			if (_expression == null) {
				InitializeExpression ();
			}

			JavaScriptExecutionContext ctx = new JavaScriptExecutionContext ();

			// When data is null, no variable is bound before evaluation.
			if (data != null) {
				ctx.BindVariable(ContextVariableName, data);
			}
			
			_expression.Evaluate (ctx);
		}
	}
}
