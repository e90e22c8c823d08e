/*
 * Ties a rule method's description to the Reflection.Emit MethodBuilder that defines it.
 */
using System.Reflection.Emit;

namespace GALDALOR.BRIX.Rules.CodeGen
{
  public class MethodBuilderCLR : RuleMethodBuilder
  {
    #region Private members
    private MethodBuilder _methodBuilder;
    #endregion

    internal MethodBuilderCLR(string methodName, MethodBuilder methodBuilder, TypelistCLR typelist,
      FunctionalObject rule, NamedConsequent cons): base(methodName, typelist, rule, cons)
    {
      _methodBuilder = methodBuilder;
    }

    internal MethodBuilder MethodBuilder
    {
      get { return _methodBuilder; }
    }

    /// <summary>
    /// Records the declaration and defines the IL parameter with its name and attributes. paramNo
    /// follows MethodBuilder numbering, where 0 is the return value and 1 is the first parameter.
    /// </summary>
    public override void DefineParameter(CodeGenContext cgContext, int paramNo, Vardec parDec)
    {
      ParameterDeclarations.Add(parDec);
      _methodBuilder.DefineParameter(paramNo, parDec.Attributes, parDec.VarName);
    }

  }
}
