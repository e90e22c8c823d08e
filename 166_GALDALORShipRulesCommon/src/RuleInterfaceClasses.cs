using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// This class is used to enable the rulebase enum classes directly when calling functions from, in particular, the Task Scripter.
    /// 
    /// To use make an instance of AllRulebases, for instance called "rules". Then to use a rulebase enum class MyClass, after  defining rules, do this:
    /// rules.RuleInterfaceClassesList.MyClassType
    /// 
    /// The specific type MyClassType can be found by typing "RuleInterfaceClassesList" after "rules." 
    /// </summary>
    public class RuleInterfaceClasses : DynamicObject
    {
        /// <summary>
        /// Both NewHull() and Hull() create the class Hull.
        /// </summary>
        private static readonly string NewPrefix = "New";

        public IEnumerable<string> ClassTypes { get { return _classTypes; } }

        private readonly IRuleService _ruleService;
        private readonly List<string> _classTypes;

        // Cache de nom de classe → type trouvés dans la liste
        private readonly Dictionary<string, string> _typeNameCache
            = new Dictionary<string, string>(StringComparer.InvariantCulture);

        // Cache des listes de types par nom de namespace / fragment
        private readonly Dictionary<string, List<string>> _namespaceCache
            = new Dictionary<string, List<string>>(StringComparer.InvariantCulture);

        // Cache des types .NET déjà chargés (nom complet → Type)
        private readonly Dictionary<string, Type> _typeCache
            = new Dictionary<string, Type>();

        public RuleInterfaceClasses(IRuleService ruleService, List<string> classTypes)
        {
            _ruleService = ruleService;
            _classTypes = classTypes;

            BuildCaches();
        }

        /// <summary>
        /// Maps each simple name to the first full name that has it; later classes with the same
        /// simple name cannot be reached this way. Entries without a dot are skipped. For example,
        /// "A.B.Hull" is stored under "Hull".
        /// </summary>
        private void BuildCaches()
        {
            // Cache de correspondance NomDeClasse → NomCompletDeLaClasse (premier trouvé)
            foreach (var fullName in _classTypes)
            {
                var lastDot = fullName.LastIndexOf('.');
                if (lastDot < 0)
                    continue;

                var simpleName = fullName.Substring(lastDot + 1);

                if (!_typeNameCache.ContainsKey(simpleName))
                {
                    _typeNameCache[simpleName] = fullName;
                }
            }
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = null;
            var errText = "Error could not find rule interface class : " + binder.Name;

            try
            {
                // The prefix check is ordinal, so a class named Newton must be called as
                // NewNewton(); Newton() would look up "ton".
                var simpleClassName = binder.Name.StartsWith(NewPrefix, StringComparison.Ordinal)
                    ? binder.Name.Substring(NewPrefix.Length)
                    : binder.Name;

                if (_typeNameCache.TryGetValue(simpleClassName, out var fullClassName))
                {
                    // Réutiliser un Type déjà chargé si possible
                    if (!_typeCache.TryGetValue(fullClassName, out var type))
                    {
                        // Only types that are found get cached, so a missing type is looked up
                        // again on the next call.
                        type = _ruleService.RuleInterfacesAssembly.GetType(fullClassName);

                        if (type != null)
                        {
                            _typeCache[fullClassName] = type;
                        }
                    }

                    if (type != null)
                    {
                        // A public parameterless constructor is needed. The call's arguments are
                        // not passed on.
                        result = Activator.CreateInstance(type);

                        if (result != null)
                        {
                            return true; // objet trouvé
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a throwing constructor, surfaces as ArgumentException
                // with the original exception as inner.
                Console.WriteLine(errText);
                throw new ArgumentException(errText, ex);
            }

            Console.WriteLine(errText);
            return false;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            var errText = "Error could not find rule interface class with namespace : " + binder.Name;

            try
            {
                // Cache des listes filtrées par namespace
                if (!_namespaceCache.TryGetValue(binder.Name, out var matchedClasses))
                {
                    // Matches an ordinal, case-sensitive substring anywhere in the full name. Each
                    // read narrows the list, so rules.A.B.NewC() filters twice before creating.
                    matchedClasses = _classTypes
                        .Where(variable => variable.Contains(binder.Name))
                        .ToList();

                    // Empty results are cached too, so a repeated miss skips the scan.
                    _namespaceCache[binder.Name] = matchedClasses;
                }

                if (matchedClasses.Count > 0)
                {
                    // A new instance on every read, which rebuilds its own name cache.
                    result = new RuleInterfaceClasses(_ruleService, matchedClasses);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(errText);
                throw new ArgumentException(errText, ex);
            }

            Console.WriteLine(errText);
            return false;
        }
    }
}
