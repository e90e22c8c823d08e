/*
 * Holds the settings for emitting a rulebase as IL: the assembly name and directory, the parent
 * and interface types of the generated class, compile options, runtime services and a global
 * Scope. Registering a method also hands its MethodBuilderCLR to the global scope under the same
 * mangled name. Type names are bound to .NET types using the context's using namespaces.
 */
using System;
using System.Reflection.Emit;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;
using System.Collections.Generic;

// CLR

namespace GALDALOR.BRIX.Rules
{
	public class CodeGenContextCLR : CodeGenContext
  {
    private string _assemblyName = "";
    private Type _rulebaseClass;
		private Type _parentType;
		private Type[] _interfaceTypes;
		private IRuleRuntimeServices _rts;

    private CompileOptions _compileOptions;

    // The global scope. Kept in the code gen. context, since we only
    // generate code for one rulebase at a time as it's evaluated during parsing
    private Scope _globalScope; 

    public CodeGenContextCLR(Type parentType, Type[] interfaceTypes)
      : base()
    {
			_parentType = parentType;
			_interfaceTypes = interfaceTypes;
      _compileOptions = new CompileOptions();
      // The global scope binds names with the CLR scheme and lives as long as the context.
      _globalScope = new Scope(TypeBindingScheme.CLR);
    }

    public string AssemblyDirectory
    {
      get; set;
    }

    public string AssemblyName
    {
      get { return _assemblyName; }
      set { _assemblyName = value; }
    }

    public Type RulebaseClass
    {
      get { return _rulebaseClass; }
      set { _rulebaseClass = value; }
    }

		public Type ParentType
		{
			get { return _parentType; }
		}

		public Type[] InterfaceTypes
		{
			get { return _interfaceTypes; }
		}

    public Scope GlobalScope
    {
      get { return _globalScope; }
    }

		public IRuleRuntimeServices RuntimeServices
		{
			get { return _rts; }
			set { _rts = value; }
		}

    public CompileOptions CompileOptions
    {
      get { return _compileOptions; }
      set { _compileOptions = value; }
    }

    internal override void AddMethod(string mangledName, RuleMethodBuilder method)
    {
      // Unlike the base version, a duplicate name throws the ArgumentException of Dictionary.Add,
      // before the scope is updated.
      Methods.Add(mangledName, method);
      MethodBuilderCLR mb = method as MethodBuilderCLR;
      GlobalScope.SetMethodInfo(mangledName, mb);
    }

    internal override CodeGenType GetCodeGenType(string typeName)
    {
      // With no using namespaces a null scope is passed to CodeGenTypeCLR. Otherwise a new scope
      // carrying all of them is used, not the global scope.
      Scope scope = null;

      if (this.UsingNamespaces.Count > 0)
      {
        scope = new Scope();
        scope.UsingNamespaces.AddRange(this.UsingNamespaces);
      }

      return new CodeGenTypeCLR(scope, typeName);
    }

  } // class CodeGenContextCLR
}
