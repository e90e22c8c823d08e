/*
 
 Methods of this class show up in the ScriptingExpression object as if they were native methods.
 
 Our script can just call eval(), require(), and any other functions.
 
 */

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Reflection.Emit;
using System.Reflection;
using System.Threading;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.Scripting.Core;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript {
  /// <summary>
  /// This class provides access to Javascript functions which are not part
  /// of the language but are part of the Scripting API.
  /// </summary>
  class Functions : IScriptFunctions {
    Random _random;

    CodeGen.Scope _scope;

    static String _WorkingDirectory;

    List<string> _usingNamespaces;

    /// <summary>
    /// The context is held per thread because an instance of functions may be shared by different runtime
    /// contexts of the same compiled scripting expression.
    /// </summary>
    readonly ThreadLocal<IContext> _context = new ThreadLocal<IContext>();


    static Functions () { 
    }

    internal Functions(Scope scope) { 
      _scope = scope;
      _random = new Random();
    }

    /// <summary>
    /// Gets the using namespaces of the parent script so the Eval function
    /// can use them to parse its inner parts appropriately.
    /// </summary>
    /// <value>The using namepaces.</value>
    internal List<String> UsingNamespaces { 
      get { return _usingNamespaces; } 
      set { _usingNamespaces = value; } 
    }

    /// <summary>
    /// Gets the context derivation object associated with the current context.
    /// Otherwise, a null reference will be returned.
    /// </summary>
    internal IContextDerivation ContextDerivation {
      get { return Context as IContextDerivation; }
    }

    /// <summary>
    /// Gets or sets the context under which the functions object will execute.
    /// </summary>
    /// <value>The context.</value>
    internal IContext Context {
      get { return _context.Value; }
      set { _context.Value = value; }
    }


    /// <summary>
    /// Adds a .Net namespace to the using namespaces of the scope and of this functions object.
    /// </summary>
    /// <param name="ns">The fully-qualified name of the .Net namespace to use.</param>
    public void Using(String ns) {
      // Both lists are updated so that the enclosing scope and later eval or load calls resolve
      // the same namespace.
      if (!this._scope.UsingNamespaces.Contains(ns)) {
        this._scope.UsingNamespaces.Add(ns);
      }
      if (this._usingNamespaces == null) {
        this._usingNamespaces = new List<string>();
      }
      if (!this._usingNamespaces.Contains(ns)) {
        this._usingNamespaces.Add(ns);
      }
    }

    /// <summary>
    /// Includes another script file by loading it and evaluating it in the current context.
    /// </summary>
    /// <param name="scriptPath">The file path to the script to be parsed and evaluated.</param>
    public object Include (String scriptPath) {
      object result = null;
      IExpression expression = LoadScript(scriptPath);
      if (expression != null) {
        result = expression.Evaluate(this.Context);
      } else { 
        string msg = String.Format("No script loaded from {0}", scriptPath);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        throw new ApplicationException(msg); 
      }
      return result;
    }

    /// <summary>
    /// This function attempts to load an assembly from an external file.
    /// </summary>
    /// <param name="asmPath">The assembly path.</param>
    public Assembly LoadAssembly (String asmPath) {
      Assembly asm = Assembly.LoadFrom(asmPath);
      return asm;
    }

    /// <summary>
    /// Loads a script from a file and returns it as a ScriptingExpression object.
    /// </summary>
    /// <param name="scriptFilePath">The script file path.</param>
    public IExpression LoadScript (String scriptFilePath) {
      JavaScriptExpression expression = null;
      string scriptText = "";
      // Relative paths resolve against the static working directory, which is shared by every
      // Functions instance.
      string path = String.IsNullOrEmpty(_WorkingDirectory) ? scriptFilePath : Path.Combine(_WorkingDirectory, scriptFilePath);
      // A read failure is logged and null is returned, so Include and require report it.
      try {
        TextReader reader = new StreamReader(path);
        scriptText = reader.ReadToEnd();
        reader.Close();
      } catch (Exception ex) {
        string msg = String.Format("Error when reading script file {0}: {1}", path, ex.Message);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        Console.WriteLine(msg);
        return null;
      }
      if (this._usingNamespaces != null) {
        expression = new JavaScriptExpression(this._usingNamespaces);
      } else {
        expression = new JavaScriptExpression();
      }
      expression.Parse(scriptText);
      return expression;
    }

    internal string LoadScriptAsString(string scriptFilePath) {
      string scriptText = "";
      string path = String.IsNullOrEmpty(_WorkingDirectory) ? scriptFilePath : Path.Combine(_WorkingDirectory, scriptFilePath);
      try {
        TextReader reader = new StreamReader(path);
        scriptText = reader.ReadToEnd();
        reader.Close();
      } catch (Exception ex) {
        string msg = String.Format("Error when reading script file {0}: {1}", path, ex.Message);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        Console.WriteLine(msg);
      }
      return scriptText;
    }

    internal string LoadScriptAsString(Stream stream) {
      var result = string.Empty;
      try {
        using (StreamReader reader = new StreamReader(stream)) {
          result = reader.ReadToEnd();
        }
      } catch (Exception ex) {
        var errorMessage = string.Format("Error when reading script from stream: {0}", ex.Message);
        LogUtility.Error(errorMessage, null, LogEventTypes.OtherEvent);
        Console.WriteLine(errorMessage);
      }
      return result;
    }

    /// <summary>
    /// Converts a string into a fully parsed scripting expression.
    /// </summary>
    /// <param name="expressionString">A string which will be parsed as javascript.</param>
    public IExpression Expression (String expressionString) {
      JavaScriptExpression expression;
      if (this._usingNamespaces != null) {
        expression = new JavaScriptExpression(this._usingNamespaces);
      } else {
        expression = new JavaScriptExpression();
      }
      expression.Parse(expressionString);
      return expression;
    }

    /// <summary>
    /// Executes the Javascript enclosed in the script variable.
    /// </summary>
    /// <param name="script">The script.</param>
    public object eval(String script) {
      // Errors are swallowed and logged, so a failing eval returns null to the script rather than
      // throwing.
      object result = null;
      try {
        JavaScriptExpression expression;
        if (this._usingNamespaces != null) {
          expression = new JavaScriptExpression(this._usingNamespaces);
        } else {
          expression = new JavaScriptExpression();
        }
        IContext context = this.Context;
        expression.Parse(script);
        result = expression.Evaluate(context);

      } catch (Exception ex) {
        string msg = String.Format("Error when evaluating script: {0}", ex.Message);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        Console.WriteLine(msg);
      }
      return result;
    }

    /// <summary>
    /// Allows evaluation of a IExpression object.
    /// </summary>
    /// <param name="expression">An expression.</param>
    public object eval(IExpression expression) {
      object result = null;
      try {
        IContext context = this.Context;
        result = expression.Evaluate(context);
      } catch (Exception ex) {
        string msg = String.Format("Error when evaluating script: {0}", ex.Message);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        Console.WriteLine(msg);
        Console.WriteLine("Error details: {0}", ex.StackTrace);
      }
      return result;
    }

    public void SetWorkingDirectory(String directoryPath) {
      _WorkingDirectory = directoryPath;
    }

    public String WorkingDirectory() {
      return _WorkingDirectory;
    }

    /// <summary>
    /// Binds "exports" in the caller's own context before evaluation, so the loaded script fills
    /// the returned module. It also overwrites any existing "exports" binding.
    /// </summary>
    public object require(string scriptPath) {
      var context = this.Context;
      var module = new ScriptModule(context);
      context.BindVariable("exports", module);
      var expression = this.LoadScript(scriptPath);
      if (expression != null) {
        expression.Evaluate(context);
      } else {
        string msg = string.Format("No script loaded from {0}", scriptPath);
        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
        throw new GALDALOR.BRIX.Scripting.ScriptException(msg);
      }
      return module;
    }
  }
}
