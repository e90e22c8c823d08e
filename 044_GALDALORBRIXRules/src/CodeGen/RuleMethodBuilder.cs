/*
 * Describes one method generated from a rule: its name, its parameter type list, the rule and
 * named consequent it comes from, and the parameter declarations that subclass DefineParameter
 * calls collect in order.
 */
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.CodeGen
{
  /// <summary>
  /// Base class of builders for methods generated from rules
  /// </summary>
  public abstract class RuleMethodBuilder
  {
    #region Private members
    private Typelist _parameters;
    private string _methodName;
    /// <summary>
    /// Filled only through DefineParameter calls, in the order in which parameters are defined.
    /// </summary>
    private List<Vardec> _parameterDeclarations;
    private FunctionalObject _rule;
    private NamedConsequent _consequent;
    private Rulebase _originatingRulebase;
    #endregion

    protected RuleMethodBuilder(string methodName, Typelist parameterList, FunctionalObject rule, NamedConsequent cons)
    {
      _parameters = parameterList;
      _methodName = methodName;
      _parameterDeclarations = new List<Vardec>();
      _rule = rule;
      _consequent = cons;
    }

    public List<Vardec> ParameterDeclarations
    {
      get { return _parameterDeclarations; }
    }

    public Typelist Parameters
    {
      get { return _parameters; }
    }

    public string MethodName
    {
      get { return _methodName; }
    }

    public FunctionalObject Rule
    {
      get { return _rule; }
    }

    public NamedConsequent Consequent
    {
      get { return _consequent; }
    }

    public Rulebase OriginatingRulebase
    {
      get { return _originatingRulebase; }
      // The constructor does not set this; it stays null until code inside this assembly assigns
      // it.
      internal set { _originatingRulebase = value; }
    }

    public abstract void DefineParameter(CodeGenContext cgContext, int paramNo, Vardec parDec);
  }
}
