/*
 * Collects the state that one code-generation run shares between its builders: the generated class
 * name and description, a list of using namespaces without duplicates, rule methods keyed by
 * mangled name, lists of back methods keyed by mangled name, and variable declarations keyed by
 * variable name. Builders register methods and variables as they produce them and later look them
 * up by name. Subclasses decide how a type name becomes a CodeGenType. Validate only checks that
 * the class name is a legal type name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.CodeGen
{
  public abstract class CodeGenContext
  {

    private string _className = "";
    private string _rulebaseDescription = "";
    /// <summary>
    /// Kept in insertion order. AddUsingNamespace skips names already present, so adding "System"
    /// twice leaves one entry.
    /// </summary>
    private List<string> _usingNamespaces;
		private Dictionary<string, RuleMethodBuilder> _methods;
		/// <summary>
		/// One mangled name can map to several builders, and AddBackMethodList appends to the list
		/// already stored under that name.
		/// </summary>
		private Dictionary<string, List<RuleMethodBuilder>> _backMethods;

    /// <summary>
    /// Keyed by Vardec.VarName. The first declaration registered under a name is kept and later
    /// ones are ignored.
    /// </summary>
    private Dictionary<string, Vardec> _usedVariables;

    #region Constructors

    protected CodeGenContext()
    {
			_methods = new Dictionary<string, RuleMethodBuilder>();
			_backMethods = new Dictionary<string, List<RuleMethodBuilder>>();
      _usingNamespaces = new List<string>();
      _usedVariables = new Dictionary<string, Vardec>();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the name of the generated class
    /// </summary>
    public string ClassName
    {
      get { return _className; }
      set { _className = value; }
    }

    public string RulebaseDescription
    {
      get { return _rulebaseDescription; }
      set { _rulebaseDescription = value; }
    }

    /// <summary>
    /// Returns the live list, so a caller that adds to it directly bypasses the duplicate check in
    /// AddUsingNamespace.
    /// </summary>
    public IList<string> UsingNamespaces
    {
      get { return _usingNamespaces; }
    }

    #endregion

    #region Public methods

    public void AddUsingNamespace(string usingNamespace)
    {
      if (!_usingNamespaces.Contains(usingNamespace))
      {
        _usingNamespaces.Add(usingNamespace);
      }
    }

    public void AddUsingNamespaces(IList<string> usingNamespaces)
    {
      foreach (string ns in usingNamespaces)
      {
        AddUsingNamespace(ns);
      }
    }

    public virtual bool Validate()
    {
      bool valid = true;

      // An illegal name is logged and reported through the return value rather than thrown, so
      // callers must check the result.
      if (!RulebaseValidator.IsValidTypeName(_className))
      {
        valid = false;
        LogUtility.Error(string.Format("ERROR: {0} is an illegal type name", _className), null, LogEventTypes.OtherEvent);
      }
      return valid;
    }

		#endregion

		#region Internal and private methods

		#region Methods, backmethods and variable management

		internal Dictionary<string, RuleMethodBuilder> Methods
		{
			get { return _methods; }
		}

		internal Dictionary<string, List<RuleMethodBuilder>> BackMethods
		{
			get { return _backMethods; }
		}

    /// <summary>
    /// Mangled names must be unique: a second method under the same name throws an
    /// ApplicationException and the first one stays registered. CodeGenContextCLR overrides this
    /// method without the explicit check.
    /// </summary>
    internal virtual void AddMethod(string mangledName, RuleMethodBuilder method)
    {
      if (!_methods.ContainsKey(mangledName))
      {
        _methods.Add(mangledName, method);
      }
      else
      {
        throw new ApplicationException(string.Format("Duplicate mangled name {0} in code gen. context", mangledName));
      }
    }

    internal void AddVariable(Vardec var)
    {
      // A duplicate name is ignored without error, unlike AddMethod, which throws.
      if (!_usedVariables.ContainsKey(var.VarName))
      {
        _usedVariables.Add(var.VarName, var);
      }
    } 

    internal bool VariableIsUsed(string varName)
    {
      return _usedVariables.ContainsKey(varName);
    }

    /// <summary>
    /// Returns null for an unknown name, so callers can test for absence without calling
    /// VariableIsUsed first.
    /// </summary>
    internal Vardec FindVariableInContext(string varName)
    {
      if (_usedVariables.ContainsKey(varName))
      {
        return _usedVariables[varName];
      }
      return null;
    }

    /// <summary>
    /// Adds a list of backmethod methods implementing a definition with a given name to this context
    /// </summary>
    /// <param name="mangledName">Mangled name of the backmethod, e.g. Foo__b_bb</param>
    /// <param name="backMethods">List of methods implementing the backmethod</param>
    internal virtual void AddBackMethodList(string mangledName, List<RuleMethodBuilder> backMethods)
    {
      // On first use the list passed in is stored itself, not copied, so later calls with the same
      // name add to that caller's list object.
      if (_backMethods.ContainsKey(mangledName))
      {
        _backMethods[mangledName].AddRange(backMethods);
      }
      else
      {
        _backMethods.Add(mangledName, backMethods);
      }
    }
    #endregion Methods, backmethods and variable management 

    #endregion Internal and private methods

    /// <summary>
    /// Each subclass maps a type name to its own kind of CodeGenType. CodeGenContextCLR binds the
    /// name to a .NET type.
    /// </summary>
    internal abstract CodeGenType GetCodeGenType(string typeName);

  } // class CodeGenContext
}// namespace GALDALOR.BRIX.Rules.CodeGen
