/*
 * Generates CLR types for rule interfaces into a single dynamic assembly that lives as long as the
 * generator. The constructor defines the assembly and its module from the given name and the
 * manager's assembly directory. The base BuildInterfaceTypes then drives GenerateEnum and
 * GenerateInterfaceClass, which hand the work to InterfaceClassBuilderCLR and record each produced
 * type by full name. Classes whose properties cannot bind yet are counted as incomplete and
 * retried on a later build. SaveAssemblyToFile writes the assembly to disk.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration.CLR
{
    public class InterfaceCodeGeneratorCLR : InterfaceClassCodeGenerator
    {
        private AssemblyBuilder _asmBuilder;
        private ModuleBuilder _module;
        private InterfaceCodeGenContextCLR _codeGenContext;
        /// <summary>
        /// Every type this generator produced, keyed by FullTypeName across all interfaces built
        /// with it. Dictionary.Add throws if the same full name is produced twice.
        /// </summary>
        private Dictionary<string, Type> _types;
        private string _assemblyDirectory;

        internal InterfaceCodeGeneratorCLR(string assemblyName, RuleInterfaceManager interfaceManager): base(interfaceManager)
        {
            // When null or empty, _Initialize calls the DefineDynamicAssembly overload without a
            // directory.
            _assemblyDirectory = interfaceManager.RuleInterfaceAssemblyDirectory;

            _codeGenContext = new InterfaceCodeGenContextCLR(interfaceManager);
            _codeGenContext.AssemblyName = assemblyName;

            _types = new Dictionary<string,Type>();

            _Initialize();
        }
        
        private void _Initialize()
        {
            // RunAndSave lets the emitted types be used at once and also saved to a file by
            // SaveAssemblyToFile.
            const AssemblyBuilderAccess access = AssemblyBuilderAccess.RunAndSave;
            
            AppDomain domain = AppDomain.CurrentDomain;
            
            AssemblyName asmName = new AssemblyName();
            asmName.Name = _codeGenContext.AssemblyName;

            // If no assembly directory is set, use the default location
            if (string.IsNullOrEmpty(_assemblyDirectory))
            {
                _asmBuilder = domain.DefineDynamicAssembly(asmName, access);
            }
            else // assembly directory is set
            {
                _asmBuilder = domain.DefineDynamicAssembly(asmName, access, _assemblyDirectory);
            }

            string moduleName = _codeGenContext.AssemblyName + "Module";
            string dllName = _codeGenContext.AssemblyName + ".dll";
            // access is the constant RunAndSave, so the default branch always runs and binds the
            // module to the file AssemblyName.dll.
            switch (access)
            {
                case AssemblyBuilderAccess.Run:
                    //Define a dynamic module in "AssemblyName" assembly. True: emits symbols.
                    _module = _asmBuilder.DefineDynamicModule(moduleName, true);
                    break;
                default:
                    _module = _asmBuilder.DefineDynamicModule(moduleName, dllName, true);
                    break;
                
            }
        }
        
        public void SaveAssemblyToFile()
        {
            // Saves under the same dll name that _Initialize gave the module, since both are built
            // from AssemblyName.
            _asmBuilder.Save(_codeGenContext.AssemblyName + ".dll");
        }

        public Type GetDataInterfaceType(string typeName)
        {
            Type dataType = null;
            // Returns null for a name not produced yet, such as a class still counted as
            // incomplete.
            if (_types.ContainsKey(typeName))
            {
                dataType = _types[typeName];
            }
            return dataType;
        }
        
        public override CodeGenContext CodeGenContext
        {
            get { return _codeGenContext; }
            // The as cast yields null for any other context type, and InitializeCodeGenContext
            // then rejects it on the next build.
            set { _codeGenContext = value as InterfaceCodeGenContextCLR; }
        }

        protected override InterfaceTypeBuilder NewClassBuilder(RuleInterface ruleInterface)
        {
            InterfaceClassBuilderCLR classBuilder = new InterfaceClassBuilderCLR(CodeGenContext as InterfaceCodeGenContextCLR, ruleInterface, _module);
            return classBuilder;
        }

        protected override InterfaceTypeBuilder NewInterfaceBuilder(RuleInterface ruleInterface)
        {
            // Interfaces are not needed by the CLR-based implementation
            return null;
        }
        
        protected override InterfaceTypeBuilder NewEnumBuilder(RuleInterface ruleInterface)
        {
            // Enums use the same builder class and the same module as classes.
            InterfaceClassBuilderCLR enumClassBuilder = new InterfaceClassBuilderCLR(CodeGenContext as InterfaceCodeGenContextCLR, ruleInterface, _module);
            return enumClassBuilder;
        }
        
        protected override void InitializeInterface(
            CodeGenContext cgContext,
            RuleInterface ruleInterface)
        {
        }

        protected override void CompleteInterface(CodeGenContext cgContext, RuleInterface ruleInterface)
        {
            // Caches every type built so far by this generator, not only those of this interface.
            foreach (Type type in _types.Values)
            {
                Scope.CacheDynamicType(type);
            }
        }
        
        protected override void CompleteClass(
            CodeGenContext cgContext, 
            RuleInterfaceClass ruleInterfaceClass, 
            XmlElement interfaceClassElement, 
            InterfaceTypeBuilder classBuilder)
        {
        }
        
        protected override void CompleteProperty(SourceCodeGenContext cgContext, RuleInterfaceClass ruleInterfaceClass, Vardec prop, XmlElement propClassElement)
        {
            throw new NotSupportedException();
        }

        protected override void CompleteInterfaceProperty(SourceCodeGenContext cgContext, Vardec prop, XmlElement propInterfaceElement)
        {
            throw new NotSupportedException();
        }

        protected override void GenerateInterfaceClass(CodeGenContext cgContext, RuleInterface ruleInterface, RuleInterfaceClass ruleInterfaceClass, InterfaceTypeBuilder classBuilder)
        {
            InterfaceClassBuilderCLR builder = classBuilder as InterfaceClassBuilderCLR;
            Type genType = builder.DefineClass(ruleInterfaceClass);
            if (genType != null)
            {
                // Recording the class in CompletedTypes makes later builds skip it.
                _types.Add(ruleInterfaceClass.FullTypeName, genType);
                CompletedTypes.Add(ruleInterfaceClass);
            }
            else
                ++ruleInterface.NumberOfIncompleteClasses;
        }
        
        protected override void GenerateInterface(CodeGenContext cgContext, RuleInterface ruleInterface, RuleInterfaceClass ruleInterfaceClass, InterfaceTypeBuilder interfaceBuilder)
        {
        }

        protected override void GenerateEnum(CodeGenContext cgContext, RuleInterface ruleInterface, RuleInterfaceEnum ruleInterfaceEnum, InterfaceTypeBuilder enumBuilder)
        {
            InterfaceClassBuilderCLR builder = enumBuilder as InterfaceClassBuilderCLR;
            Type genType = builder.DefinEnum(ruleInterfaceEnum);
            if (genType != null)
            {
                _types.Add(ruleInterfaceEnum.FullTypeName, genType);
                CompletedTypes.Add(ruleInterfaceEnum);
            }
        }
        protected override void InitializeCodeGenContext(CodeGenContext cgContext, RuleInterface ruleInterface)
        {
            // Also rejects a null context, since null is never an instance of any type.
            if (!(cgContext is InterfaceCodeGenContextCLR))
            {
                string sErrorDescp = "Invalid interface code generation context set";
                LogUtility.Error(sErrorDescp, ruleInterface, LogEventTypes.E_RulesObjModelError);
                throw new ApplicationException(sErrorDescp);
            }
        }
        
    }
}
