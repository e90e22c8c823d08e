/*
 * Declares how to begin compiling a named assembly and how to compile rulebase classes into Types.
 */
namespace GALDALOR.BRIX.Rules.Runtime {
    using System;

    public interface IRulebaseCompiler {
        void BeginCompile(string assemblyName);
        Type CompileClass(string rulebaseName, string className, Type parentType, Type[] interfaceTypes);
    }
}
