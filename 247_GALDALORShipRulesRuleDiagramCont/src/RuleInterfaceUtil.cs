/*
 * Collects the fully qualified type names available to rules. It first takes the classes declared
 * in the current project's interface files, named as Namespace.TypeName. It then adds the public
 * classes exported from the session's external interfaces assembly, in FullName order. Names are
 * not deduplicated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class RuleInterfaceUtil
    {
        public static List<string> GetRuleInterfaceTypeNames(Registry registry, Session session)
        {
            List<string> _types = new List<string>();
            
            foreach (string filePath in registry.RuleProjectManager.CurrentProject.GetInterfacePaths())
            {
                var ruleInterface = registry.GetInterfaceFromFilename(filePath);
                foreach (var type in ruleInterface.Types.Values)
                {
                    if (type is GALDALOR.BRIX.Rules.Design.RuleInterfaceClass)
                    {
                        _types.Add(type.Namespace + "." + type.TypeName);
                    }
                }
            }

            string fileName = session.RuleServiceClient.ExternalInterfasesAssembly;

            // When the assembly file is missing, only the project interface types are returned.
            if(System.IO.File.Exists(fileName))
            {                
                var types = GALDALOR.ShipRules.Common.Model.AssemblyHelper.LoadFromFile(fileName).GetExportedTypes().OrderBy(o => o.FullName);

                foreach(var type in types)
                {
                    // Types whose simple name begins with List are left out, as are non-public
                    // types and non-class types.
                    if (type.IsClass && type.IsPublic && !type.Name.StartsWith("List"))
                    {
                        _types.Add(type.FullName);
                    }
                }
                
            }

            return _types;
        }
    }
}
