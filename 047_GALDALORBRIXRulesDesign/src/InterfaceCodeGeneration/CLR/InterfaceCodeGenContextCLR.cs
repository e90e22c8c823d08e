/*
 * Code generation context for the CLR back end. It carries the interface manager and the dynamic
 * assembly name, and binds type names through its using namespaces.
 */
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration.CLR
{
    public class InterfaceCodeGenContextCLR : CodeGenContext
    {
        private RuleInterfaceManager _interfaceManager;
        private string _assemblyName;

        public InterfaceCodeGenContextCLR(RuleInterfaceManager interfaceManager)
        {
            _interfaceManager = interfaceManager;
        }

        public RuleInterfaceManager InterfaceManager
        {
            get { return _interfaceManager; }
        }

        public string AssemblyName
        {
            get { return _assemblyName; }
            set { _assemblyName = value; }
        }
        
        internal override CodeGenType GetCodeGenType(string typeName)
        {
            // Clone the usings to a new Scope for binding
            Scope scope = null;
            // Without any usings, null is passed as the scope.
            if (UsingNamespaces.Count > 0)
            {
                scope = new Scope();
                scope.UsingNamespaces.AddRange(UsingNamespaces);
            }
            return new CodeGenTypeCLR(scope, typeName);
        }
    }
}
