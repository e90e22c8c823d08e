/*
 * Runs a named script function against a caller-supplied context. Each argument is bound as a
 * variable under its declared name, and the body is evaluated either as a parsed IExpression or as
 * a syntax Element. The body's result is returned. Afterwards, any argument variable the body
 * changed is copied back into the caller's array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript {
  /// <summary>
  /// An implementation of a function that can be evaluated with any given arguments and context.
  /// </summary>

  class ScriptFunction : IFunctionExpression {
    /// <summary>
    /// The constructors copy the given arguments into this list, and FunctionArguments hands out
    /// only the read-only wrapper over it.
    /// </summary>
    List<FunctionArgument> _arguments;

    ReadOnlyCollection<FunctionArgument> _readonlyArguments;

    IExpression _body;

    Element _bodyElement;

    public ScriptFunction (string name, IEnumerable<FunctionArgument> arguments, IExpression body) {
      this.Name = name;
      this._arguments = new List<FunctionArgument>(arguments);
      this._readonlyArguments = new ReadOnlyCollection<FunctionArgument>(this._arguments);
      this._body = body;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScriptFunction"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="arguments">The arguments.</param>
    /// <param name="body">The body.</param>
    internal ScriptFunction(string name, IEnumerable<FunctionArgument> arguments, Element body) {
      this.Name = name;
      this._arguments = new List<FunctionArgument>(arguments);
      this._readonlyArguments = new ReadOnlyCollection<FunctionArgument>(this._arguments);
      this._bodyElement = body;
    }

    public string Name { get; internal set; }

    #region IFunctionExpression Members


    public IList<FunctionArgument> FunctionArguments {
      get { return this._readonlyArguments; }
    }

    public object Evaluate (object[] arguments, IContext context) {
      if (arguments.Length != this._arguments.Count) {
        string bodyPortion = (_bodyElement != null) ? "See script at line # " + (_bodyElement.ElementLocation.LineNr + 1) : "";
        string msg = string.Format("Script function {0} called with wrong number of arguments. {1}", Name, bodyPortion);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        throw new ArgumentException(msg);
      }
      object result = null;
      int i = 0;
      // bind all the function's arguments.
      foreach (FunctionArgument arg in this._arguments) {
        // Arguments are bound into the given context itself, not into a fresh one, so the bindings
        // stay visible in that context after the call.
        context.BindVariable(arg.Name, arguments[i]);
        i++;
      }

      // A parsed IExpression body takes precedence. With neither body set, the call is logged and
      // returns null.
      if (this._body != null) {
        result = this._body.Evaluate(context);
      } else {
        if (this._bodyElement != null) {
          result = this._bodyElement.Evaluate(context, null);
        } else {
          string msg = string.Format("Unable to evaluate function {0}. No function body is set. Function returns null by default", Name);
          LogUtility.Error(msg, this, LogEventTypes.OtherEvent);
        }
      }

      // Copy-back: for a call with arguments {1} where the body assigns 2 to that argument's
      // variable, arguments[0] becomes 2 afterwards. object.Equals also handles null values.
      i = 0;
      foreach (FunctionArgument arg in this._arguments) {
        if (!object.Equals(context.GetValue(arg.Name), arguments[i])) {
          arguments[i] = context.GetValue(arg.Name);
        }
        i++;
      }
      return result;
    }

    #endregion

  }
}
