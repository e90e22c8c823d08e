/*
 * Wraps a .NET Type for the code generator and resolves type names through Scope's binding
 * methods. A name can be bound directly, or from a variable declaration's type name together with
 * its parameter attributes.
 */
using System;
using System.Reflection;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.CodeGen
{
	public class CodeGenTypeCLR : CodeGenType
  {
    /// <summary>
    /// When the wrapper is built from a Type, TypeName keeps the value set by the base
    /// parameterless constructor.
    /// </summary>
    public CodeGenTypeCLR(Type t)
    {
      _type = t;
    }

    public CodeGenTypeCLR(Scope scope, string typeName) : base(typeName)
    {
      _type = BindType(scope, typeName);

      // Binding by name fails at once: a name that Scope cannot resolve throws here rather than
      // leaving Type null.
      if (_type == null)
      {
        throw new TypeLoadException("Unable to locate .NET type " + typeName);
      }
    }

    Type _type;
    public Type Type
    {
      get { return _type; }
    }

    public static Type BindType(Scope scope, Vardec var)
    {
      string typeName = var.VarTypeName;
      ParameterAttributes paramAttributes = var.Attributes;

      Type varType = Scope.BindType(scope, typeName, paramAttributes);
      return varType;
    }

    public static Type BindType(Scope scope, string varTypeName)
    {
      Type varType = Scope.BindType(scope, varTypeName, ParameterAttributes.None);
      return varType;
    }

    public static Type TryBindType(Scope scope, string varTypeName)
    {
      Type varType = Scope.TryBindType(scope, varTypeName, ParameterAttributes.None);
      return varType;
    }
  }
}
