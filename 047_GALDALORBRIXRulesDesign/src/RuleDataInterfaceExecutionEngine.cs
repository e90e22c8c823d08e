using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration.CLR;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;  
using System.Xml.Serialization;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration;
using System.Xml.Schema;

#pragma warning disable 1591
namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Rule Data Interface Engine
    /// Wrties HttMacro Datastructures
    /// </summary>
    public class RuleDataInterfaceExecutionEngine
    {

        #region Private Members

        RuleInterfaceManager _ruleDataInterfaceManager;
        InterfaceCodeGeneratorCLR _codeGenerator = null;
        private Runtime.RuleEngine _ruleEngine;
        BuildState _interfaceBuildState;
        BuildState _rulesBuildState;
        readonly List<string> _usingNamespaces = new List<string>();

        #endregion

        #region ConstructorS

        public RuleDataInterfaceExecutionEngine()
        {
            _interfaceBuildState = BuildState.Initial;
            _rulesBuildState = BuildState.Initial;

            _ruleDataInterfaceManager = new RuleInterfaceManager();
            _ruleEngine = new Runtime.RuleEngine();
        }


        public RuleDataInterfaceExecutionEngine(RuleInterfaceManager interfaceManager, Runtime.RuleEngine ruleEngine)
        {
            _interfaceBuildState = BuildState.Initial;
            _rulesBuildState = BuildState.Initial;

            if (interfaceManager != null)
            {
                _ruleDataInterfaceManager = interfaceManager; 
            }
            else
            {
                _ruleDataInterfaceManager = new RuleInterfaceManager();
            }

            if (ruleEngine != null)
            {
                _ruleEngine = ruleEngine;
            }
            else
            {
                _ruleEngine = new Runtime.RuleEngine();
            }
            
        }


        #endregion

        #region Public


        public Runtime.RuleEngine RuleEngine
        {
            get { return _ruleEngine; }
        }

        public RuleInterfaceManager DataInterfaceManager
        {
            get { return _ruleDataInterfaceManager;}
        }

        public  string RulebaseAssemblyDirectory {get;set;}


        /// <summary>
        /// Adding using namespace to generate 
        /// </summary>
        /// <param name="ns"></param>
        public void AddUsingNamespace(string ns)
        {
            if (!_usingNamespaces.Contains(ns))
            {
                _usingNamespaces.Add(ns);
            }
        }


        /// <summary>
        /// Skips all work unless forced, no generator exists yet, or some interface reports a pending rebuild.
        /// </summary>
        public void BuildDataInterfaces(string assemblyName, bool forceRebuild)
        {
            // If no interface needs a rebuild and the generator exists - do nothing
            if (!forceRebuild)
            {
                if (!_InterfaceRebuildIsNeeded() && _codeGenerator != null) return;
            }


            // The directory is handed to the interface manager before the generator is created
            // here.
            _ruleDataInterfaceManager.RuleInterfaceAssemblyDirectory = RulebaseAssemblyDirectory;

            _codeGenerator = new InterfaceCodeGeneratorCLR(assemblyName, _ruleDataInterfaceManager);

            foreach (var ns in _usingNamespaces)
            {
                _codeGenerator.CodeGenContext.AddUsingNamespace(ns);
            }

            // Initialize the scope (Type resolution caches)
            Scope.InitializeTypeLookupCaches(_codeGenerator.CodeGenContext.UsingNamespaces);

            // Processing interface types untill all are resolved or 
            // no types are resolved during one processing cycle
            int unresolvedTypes = 0;
            // Starts from the total type count as the upper bound, so the first pass counts as
            // progress whenever fewer classes are incomplete.
            int oldUnresolvedTypes = _ruleDataInterfaceManager.Interfaces.Sum(i => i.Types.Values.Count);
            bool loopingSameTypeCount = false;
            // Types may reference types built later, so passes repeat while each one lowers the
            // number of incomplete classes; the loop ends at zero or when a pass resolves nothing
            // more.
            while (true)
            {
                unresolvedTypes = 0;
                foreach (RuleInterface ruleInterface in _ruleDataInterfaceManager.Interfaces)
                {
                    _codeGenerator.BuildInterfaceTypes(ruleInterface);
                    unresolvedTypes += ruleInterface.NumberOfIncompleteClasses;
                }
                if (unresolvedTypes == 0 || unresolvedTypes >= oldUnresolvedTypes) loopingSameTypeCount = true;
                oldUnresolvedTypes = unresolvedTypes;

                if (loopingSameTypeCount) break;
            }
            
            // Report error if unresolved types
            if (unresolvedTypes > 0)
            {
                // Each unresolved property is logged; only the last message becomes the exception
                // text.
                string msg=_ReportUnresolvedTypes();
                throw new TypeLoadException(msg);
            }

            // Reached only with all types resolved, so failing builds leave the interfaces marked
            // for rebuild.
            _CompleteInterfaceBuild();
        }

        string _ReportUnresolvedTypes()
        {
            // Report
            object firstType = null;
            string message = "";
            foreach (RuleInterface ruleInterface in _ruleDataInterfaceManager.Interfaces)
            {
                foreach (RuleInterfaceType interfaceType in ruleInterface.Types.Values)
                {
                    if (interfaceType is RuleInterfaceClass)
                    {
                        var cls = interfaceType as RuleInterfaceClass;
                        if(firstType == null) firstType = cls;
                        foreach (Vardec prop in cls.UnresolvedProperties)
                        {
                            message = string.Format("Unresolved type {0} of property {1}.{2}", prop.VarTypeName, cls.FullTypeName, prop.VarName);
                            LogUtility.Error(message, cls, LogEventTypes.InterfaceTypeEvent);
                        }
                    }
                }
            }
            return message;
        }

        public void BuildRules(string assemblyName, string typeName, bool forceRebuild)
        {
            if (!forceRebuild)
            {
                // Rules are recompiled when interfaces still need building, were rebuilt in this
                // session, or any rulebase changed.
                if (!_RulebaseRebuildIsNeeded()) return;
            }

            _ruleEngine.RulebaseAssemblyDirectory = RulebaseAssemblyDirectory;

            _ruleEngine.Compile(assemblyName, typeName);

            _CompleteRulesBuild();
        }



        private void _CompleteRulesBuild()
        {
            foreach (Rulebase rulebase in _ruleEngine.RulebaseManager.Rulebases.Values)
            {
                if (rulebase.NeedsRebuild)
                {
                    rulebase.BuildCompleted();
                    // Build is recorded only when something was actually rebuilt; NoBuild replaces
                    // Initial when nothing was.
                    _rulesBuildState = BuildState.Build;
                }
            }

            if (_rulesBuildState == BuildState.Initial)
            {
                _rulesBuildState = BuildState.NoBuild;
            }
        }


        private bool _RulebaseRebuildIsNeeded()
        {
            var rebuild = _InterfaceRebuildIsNeeded() || (_interfaceBuildState == BuildState.Build);
            if (!rebuild)
            {
                // Interfaces are OK. Rulebase must be compiled if any rulebase has changed
                foreach (Rulebase rulebase in _ruleEngine.RulebaseManager.Rulebases.Values)
                {
                    if (rulebase.NeedsRebuild)
                    {
                        rebuild = true;
                        break;
                    }
                }
            }

            return rebuild;
        }


        private void _CompleteInterfaceBuild()
        {
            // Interfaces are rebuilt
            foreach (RuleInterface ruleInterface in _ruleDataInterfaceManager.Interfaces)
            {
                if (ruleInterface.NeedsRebuild)
                {
                    ruleInterface.BuildCompleted();
                    // Once set, Build stays for this engine, so every later BuildRules call
                    // recompiles the rules.
                    _interfaceBuildState = BuildState.Build;
                }
            }

            if (_interfaceBuildState == BuildState.Initial)
            {
                _interfaceBuildState = BuildState.NoBuild;
            }
        }


        private bool _InterfaceRebuildIsNeeded()
        {
            bool rebuild = false;
            foreach (RuleInterface ruleInterface in _ruleDataInterfaceManager.Interfaces)
            {
                if (ruleInterface.NeedsRebuild)
                {
                    rebuild = true;
                    break;
                }
            }
            return rebuild;
        }

        public void SaveDataInterfaceAssemblyToFile()
        {
            // Valid only after BuildDataInterfaces has created the generator; before that the
            // field is null.
            _codeGenerator.SaveAssemblyToFile();
        }


        public Type GetDataInterfaceType(string className)
        {
            // Same precondition as saving: BuildDataInterfaces must have run.
            Type type = _codeGenerator.GetDataInterfaceType(className);
            return type;
        }
        #endregion

    }
}
#pragma warning restore 1591
