/*
 * Drives C++ generation. One CodeGenContextCpp is created at construction, and that same instance
 * is handed to every ClassBuilderCpp and returned by the CodeGenContext property, so builders
 * share its templates, include files and generated-file lists. NewContext instead builds a
 * separate new context from the same parent and interface types.
 */
using System;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    public class CodeGeneratorCpp : GALDALOR.BRIX.Rules.CodeGen.CodeGenerator
    {
        private string _parentType;
        private string[] _interfaceTypes;
        private CodeGenContextCpp _codeGenContext;
        public CodeGeneratorCpp(string parentType, string[] interfaceTypes)
        {
            _parentType = parentType;
            _interfaceTypes = interfaceTypes;
            _codeGenContext = new CodeGenContextCpp(parentType, interfaceTypes);
        }

        protected override RulebaseClassBuilder NewClassBuilder()
        {
            CodeGenContextCpp cgContext = _codeGenContext;
            ClassBuilderCpp classBuilder = new ClassBuilderCpp(cgContext);
            return classBuilder;
        }

        protected override CodeGenContext NewContext()
        {
            return new CodeGenContextCpp(_parentType, _interfaceTypes);
        }

        public override CodeGenContext CodeGenContext
        {
            get
            {
                return _codeGenContext;
            }
            set { throw new System.NotImplementedException(); }
        }
    }
}
