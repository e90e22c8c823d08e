/*
 * Generates rulebase classes as types in a dynamic .NET assembly. The generator owns one
 * CodeGenContextCLR built from the parent type and interface types. On its first call,
 * NewClassBuilder defines the assembly and module; on every call it defines a public type named by
 * the context's ClassName and hands the context and type to a ClassBuilderCLR. A generator built
 * from a previous one reuses that generator's assembly and module, so several rulebase classes end
 * up in one assembly that SaveAssemblyToFile can write out.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.CodeGen
{
  /// <summary>
  /// Implements the CLR code generator.
  /// </summary>
  internal class CodeGeneratorCLR : CodeGenerator
  {
    
    private AssemblyBuilder _asmBuilder;
		private ModuleBuilder _module;

    private CodeGenContextCLR _codeGenContext;
    private Type _parentType;
		private Type[] _interfaceTypes;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="parentType">The .NET parent type of the rule base to be created</param>
    /// <param name="interfaceTypes">A list of .NET interface types implemented by the rule base to be created</param>
    public CodeGeneratorCLR(Type parentType, Type[] interfaceTypes) : this(null, parentType, interfaceTypes) 
		{
		}

    /// <summary>
    /// With no previous generator the builders stay null until NewClassBuilder creates them.
    /// Because the module may be shared, each generated class needs a name not yet defined in it,
    /// or ModuleBuilder.DefineType throws.
    /// </summary>
    public CodeGeneratorCLR(CodeGeneratorCLR previousGenerator, Type parentType, Type[] interfaceTypes)
    {
      if(previousGenerator != null)
      {
        // Share the assembly builders to avoid problems with multiple generations
        _asmBuilder = previousGenerator._asmBuilder;
        _module = previousGenerator._module;
      }
			
      _parentType = parentType;
			_interfaceTypes = interfaceTypes;
      _codeGenContext = new CodeGenContextCLR(parentType, interfaceTypes);
    }

    public override CodeGenContext CodeGenContext
    {
      get { return _codeGenContext;  }
      // The cast yields null for a context that is not a CodeGenContextCLR, and NewClassBuilder
      // then has no context to read.
      set { _codeGenContext = value as CodeGenContextCLR; }
    }

    // CLR
    protected override CodeGenContext NewContext()
    {
      return new CodeGenContextCLR(_parentType, _interfaceTypes) ;
    }

    protected override RulebaseClassBuilder NewClassBuilder()
    {
      CodeGenContextCLR codeGenContext = _codeGenContext;

			// AssemblyName and AssemblyDirectory are read only while the first class is built, so
			// later changes do not rename an existing assembly. For AssemblyName "Rules" the
			// module is "RulesModule" and the file is "Rules.dll".
			if (_asmBuilder == null)
			{
				AssemblyBuilderAccess aba = AssemblyBuilderAccess.RunAndSave;
				AppDomain myDomain = AppDomain.CurrentDomain;
				AssemblyName asmName = new AssemblyName();
				asmName.Name = codeGenContext.AssemblyName;

				// Without a directory, the save location falls back to the default of
				// DefineDynamicAssembly.
				if (String.IsNullOrEmpty(codeGenContext.AssemblyDirectory))
        {
					_asmBuilder = myDomain.DefineDynamicAssembly(asmName, aba);
				}
				else
				{
					_asmBuilder = myDomain.DefineDynamicAssembly(asmName, aba, codeGenContext.AssemblyDirectory);
				}

        string moduleName = codeGenContext.AssemblyName + "Module";
				string fileName = codeGenContext.AssemblyName + ".dll";

				if (aba == AssemblyBuilderAccess.Run)
				{
					_module = _asmBuilder.DefineDynamicModule(moduleName, true);
				}
				else
				{
					// The module gets a file name so that it is written out when the assembly is
					// saved, and the final true requests symbol information.
					_module = _asmBuilder.DefineDynamicModule(moduleName, fileName, true);
				}
			}

      string className = codeGenContext.ClassName;
      TypeBuilder typeBuilder = null;

			Type parentType = codeGenContext.ParentType;
			Type[] interfaceTypes = codeGenContext.InterfaceTypes;

			// Picks the DefineType overload. Neither a parent nor interfaces gives a plain public
			// class, and a parent without interfaces gives a class derived from it. Otherwise both
			// are passed, and a null parent there leaves the default base class.
			if (parentType == null && (interfaceTypes == null || interfaceTypes.GetLength(0) == 0))
      {
        typeBuilder = _module.DefineType(className, TypeAttributes.Public);
      }
      else if (interfaceTypes == null || interfaceTypes.GetLength(0) == 0)
      {
        typeBuilder = _module.DefineType(className, TypeAttributes.Public, parentType);
      }
      else
      {
        typeBuilder = _module.DefineType(className, TypeAttributes.Public, parentType, interfaceTypes);
      }

      return new ClassBuilderCLR(codeGenContext, typeBuilder);
    }

    /// <summary>
    /// Needs an assembly builder, which exists only after NewClassBuilder has run on this generator
    /// or on the generator it was built from.
    /// </summary>
    internal void SaveAssemblyToFile(string assemblyPath)
    {
      _asmBuilder.Save(assemblyPath);
    }
  }
}
