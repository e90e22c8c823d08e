/*
 * Produces autocompletion symbols for a partially typed JavaScript-style script expression.
 * GetCompletionAlternatives looks at the last character of the text and reparses the whole text
 * with one shared JavaScriptExpression. It then gathers symbols from several sources: members of
 * objects obtained by evaluating the parsed text against the context, context variables, keywords,
 * global command types and objects, and types grouped by namespace in lookup tables. The lookup
 * tables are built in the constructors; the table of all loaded types is static, shared by every
 * instance, and rebuilt by a later constructor after an assembly loads. Between calls the helper
 * keeps the object captured after a '{', so members of that block's subject can be offered until a
 * '}' arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Scripting;
using GALDALOR.Brix.Scripting.Autocompletion;

namespace GALDALOR.Brix.Scripting
{
    /// <summary>
    /// Implements IAutoComplete. Each instance owns one parser, one context and its own caches,
    /// while the table of all loaded types is static and shared by every instance.
    /// </summary>
    public class AutocompletionHelper : IAutoComplete
    {
        /// <summary>
        /// Uses the parser's default setup and builds no used-namespace caches, so
        /// _usedNamespaceCaches stays null and the namespace-cache searches in member and symbol
        /// completion are skipped.
        /// </summary>
        public AutocompletionHelper(IContext context)
        {
            RestrictCompletions = false;
            AllowFullTypeNameResolution = false;
            IncludeNamespaces = true;

            _context = _AssignContext( context);
            _expression = new JavaScriptExpression();

            // Each initializer reads what the parser set up above (used namespaces, global command
            // types and objects, known types), so the parser has to exist before any of them runs.
            _InitializeGlobalTypeLookupCache();
            _InitializeGlobalCommandsCache();
            _InitializeKeywordCache();
            _InitializeKnownTypesCache();

            // Every instance subscribes to this event. Any later assembly load only marks the
            // shared type table stale; it is rebuilt by the next constructor call, not by this
            // instance.
            AppDomain.CurrentDomain.AssemblyLoad += _OnAssemblyLoad;
        }
        /// <summary>
        /// Same as the first constructor, but passes the namespaces to the parser and builds one
        /// type cache per namespace the parser reports as in use.
        /// </summary>
        public AutocompletionHelper(IContext context, IEnumerable<string> namespaces) 
        {
            RestrictCompletions = false;
            AllowFullTypeNameResolution = false;
            IncludeNamespaces = true;

            _context = _AssignContext(context);
            _expression = new JavaScriptExpression(namespaces);

            _InitializeGlobalTypeLookupCache();
            _InitializeGlobalCommandsCache();
            _InitializeUsedNamespaceCaches();
            _InitializeKeywordCache();
            _InitializeKnownTypesCache();

            AppDomain.CurrentDomain.AssemblyLoad += _OnAssemblyLoad;
        }
        /// <summary>
        /// Also passes global types and objects to the parser; whatever the parser exposes from
        /// them is read back by the command-cache initializer.
        /// </summary>
        public AutocompletionHelper(IContext context, IEnumerable<string> namespaces, IEnumerable<Type> globalTypes, 
                                    IEnumerable<object> globalObjects)
        {
            RestrictCompletions = false;
            AllowFullTypeNameResolution = false;
            IncludeNamespaces = true;

            _context = _AssignContext(context);
            _expression = new JavaScriptExpression(namespaces, globalTypes, globalObjects);

            _InitializeGlobalTypeLookupCache();
            _InitializeGlobalCommandsCache();
            _InitializeUsedNamespaceCaches();
            _InitializeKeywordCache();
            _InitializeKnownTypesCache();

            AppDomain.CurrentDomain.AssemblyLoad += _OnAssemblyLoad;
        }
        /// <summary>
        /// The only constructor that sets IncludeNamespaces to false, so completion after a '.'
        /// adds no namespace symbols from the type tables. The known types passed here drive the
        /// 'new' shortcut in GetCompletionAlternatives.
        /// </summary>
        public AutocompletionHelper(IContext context, IEnumerable<Type> knownTypes) 
        {
            RestrictCompletions = false;
            AllowFullTypeNameResolution = false;
            IncludeNamespaces = false;

            _context = _AssignContext(context);
            _expression = new JavaScriptExpression(knownTypes);

            _InitializeGlobalTypeLookupCache();
            _InitializeGlobalCommandsCache();
            _InitializeUsedNamespaceCaches();
            _InitializeKeywordCache();
            _InitializeKnownTypesCache();

            AppDomain.CurrentDomain.AssemblyLoad += _OnAssemblyLoad;
        }
        /// <summary>
        /// Combines all inputs: used namespaces, global types and objects, and known types;
        /// namespace symbols stay enabled.
        /// </summary>
        public AutocompletionHelper(IContext context, IEnumerable<string> namespaces, IEnumerable<Type> globalTypes,
                                    IEnumerable<object> globalObjects, IEnumerable<Type> knownTypes)
        {
            RestrictCompletions = false;
            AllowFullTypeNameResolution = false;
            IncludeNamespaces = true;

            _context = _AssignContext(context);
            _expression = new JavaScriptExpression(namespaces, globalTypes, globalObjects, knownTypes);

            _InitializeGlobalTypeLookupCache();
            _InitializeGlobalCommandsCache();
            _InitializeUsedNamespaceCaches();
            _InitializeKeywordCache();
            _InitializeKnownTypesCache();

            AppDomain.CurrentDomain.AssemblyLoad += _OnAssemblyLoad;
        }

        /// <summary>
        /// The derived context is created once here and reused for every later completion call made
        /// through this helper. A context that does not support derivation is used as-is, so
        /// evaluation during completion runs directly against it.
        /// </summary>
        private IContext _AssignContext(IContext context)
        {
            if (context is IContextDerivation)
            {
                // If we got our context from Debug-mode completions, we don't want to persist
                // any changes made while resolving types.... Derive from the given context.
                return ((IContextDerivation) context).New(new object());
            }
            return context;
        }
        /// <summary>
        /// Dispatches on the final character of the text: '.' lists members of whatever precedes
        /// it, '(' and ',' describe the call being typed with its overloads, '{' captures the block
        /// subject, '}' releases it, ')' yields nothing, and anything else completes the partial
        /// word or type. The text must be non-empty, because its last character is read without a
        /// length check. Each result's ExpressionCompletionContext tells the caller which of these
        /// situations produced it.
        /// </summary>
        public IEnumerable<ISymbol> GetCompletionAlternatives(string expression)
        {
            var completions = new List<ISymbol>();

            // trailing context evaluation completions
            var c = expression[expression.Length-1];
            switch (c) 
            {
                // member completions
                case '.':
                    // For text such as "order." the parser reduces the text before the dot;
                    // members of its evaluated value are collected, followed by types and
                    // namespaces under a namespace with that name.
                    _GetAllMembers(expression, completions);
                    // The cast holds because every symbol gathered on these paths is created by
                    // this class as a Symbol.
                    completions.ForEach(s => ((Symbol) s).ExpressionCompletionContext = CompletionContext.BeginMember);
                    break;

                // new operator invocation arg completions
                case '(':
                    // Reparsing makes LatestReduction the expression before the parenthesis, for
                    // example a type name after 'new', and matching symbols are gathered for it.
                    _expression.TryParse(expression);
                    _GetSymbolCompletions(completions, _context);
                    completions.ForEach(s => ((Symbol) s).ExpressionCompletionContext = CompletionContext.BeginInvoke);

                    // When a type matched, the first symbol is turned into a constructor symbol
                    // and gets one binding per member the parser resolves for the latest call,
                    // leaving out special-name methods and, in restricted mode, members marked
                    // never browsable.
                    if (completions.Count(s => s.Type == SymbolType.Type) > 0)
                    {
                        var s = completions.First() as Symbol;
                        s.Type = SymbolType.Constructor;
                        Type type = null;
                        MemberInfo[] mis = null;
                        int nextarg;

                        // GetLatestMemberInfo reports the type and the member set of the most
                        // recent call found in the parsed text.
                        _expression.GetLatestMemberInfo(_context, out type, out mis, out nextarg);

                        if (mis != null && mis.Length > 0)
                        {
                            foreach (var mi in mis)
                                if (!_SkipMember(mi))
                                    s.AddBinding(mi, s.Type);
                        }
                    }

                    break;

                // method invocation arg completions
                case ',':
                    // Reparsing makes the parser's latest call the one whose argument list is
                    // still open; one symbol then carries all of that call's overloads.
                    _expression.TryParse(expression);

                    Type type2 = null;
                    MemberInfo[] mis2 = null;
                    int nextarg2;

                    _expression.GetLatestMemberInfo(_context, out type2, out mis2, out nextarg2);

                    if (mis2 != null && mis2.Length > 0)
                    {
                        completions.ForEach(s => ((Symbol)s).ExpressionCompletionContext = CompletionContext.BeginNewArg);

                        // Kind and name come from the first overload: a ConstructorInfo gives the
                        // declaring type's name (for "new Foo(1," the Id is Foo), anything else
                        // the method name. NextArg carries the index of the argument being typed,
                        // as reported by the parser.
                        var symbolType = mis2[0] is ConstructorInfo ? SymbolType.Constructor : SymbolType.Method;
                        var id = mis2[0] is ConstructorInfo ? mis2[0].DeclaringType.Name : mis2[0].Name;
                        var symbol = new Symbol { Id = id, ExpressionCompletionContext = CompletionContext.BeginNewArg, Type = symbolType, NextArg = nextarg2 };
                        foreach (var mi in mis2)
                            if (!_SkipMember(mi))
                                symbol.AddBinding(mi, symbol.Type);

                        completions.Add(symbol);
                    }
                    break;

                // If the text before the brace reduces to a block-prefix expression, its value
                // becomes _this, and identifiers typed inside the block then also complete against
                // that object's members.
                case '{':
                    _expression.TryParse(expression);
                    var element = _expression.LatestReduction;
                    if (element == null)
                        break;

                    if (element is IBlockPrefixExpression)
                    {
                        // our block element can be captured by the context
                        _this = element.Evaluate(_context, null);
                        if (_this != null)
                            _AddMembersForObject(_this, completions);
                    }
                    break;

                // One '}' clears the captured object; there is no nesting count, so it is cleared
                // even when blocks were nested.
                case '}':
                    _this = null;
                    break;

                // Nothing is completed directly after a closing parenthesis.
                case ')':
                    break;

                // Arithmetic op
                case '*':    
                case '+':    
                case '-':
                // Binary op
                case '|':
                default:
                    // user is ready to type a piece of the expression
                    // parseable expression, or incomplete expression
                    
                    var fullexp = expression.Trim();
                    // With known types configured, a standalone 'new' lists every known type
                    // without filtering: "x = new", "x=new" and any text starting with "new " all
                    // qualify, so "new Fo" also returns the whole list. The symbols are the cached
                    // list entries, returned on every such call.
                    if (_knownTypesList.Count > 0)
                    {
                        if (EndsWithNew(fullexp) || fullexp.EndsWith("=new") || fullexp.StartsWith("new "))
                        {
                            foreach (var type in _knownTypesList)
                                completions.Add(type);

                            return completions;
                        }
                    }

                    // A trailing non-identifier character leaves no word to complete: the text is
                    // parsed, evaluated against the context when it parses, with any exception
                    // ignored, and an empty list is returned. Any change that evaluation makes to
                    // the context stays in it for later calls.
                    if (!char.IsLetterOrDigit(c) && c != '_')
                    {
                        if(_expression.TryParse(expression))
                        {
                            try
                            {
                                _expression.Evaluate(_context);
                            }
                            catch(Exception)
                            {}
                        }
                        return completions;
                    }

                    // Identifier character: the partial word is completed from the captured block
                    // object, context variables, keywords, globals, and the type tables.
                    _expression.TryParse(expression);                
                    _GetSymbolCompletions(completions, _context);
                    completions.ForEach(s => ((Symbol)s).ExpressionCompletionContext = CompletionContext.IncompleteMember);
            
                    break;
            }

            return completions;
        }

        /// <summary>
        /// Read by _FindMembersInTable on each call: when true, namespaces under the text before a
        /// '.' are offered as well.
        /// </summary>
        public bool IncludeNamespaces { get; set; }
        /// <summary>
        /// When true, the identifier path also searches the static table of all loaded types, not
        /// only the used-namespace and known-type tables.
        /// </summary>
        public bool AllowFullTypeNameResolution { get; set; }
        /// <summary>
        /// When true, types are filtered by their attributes in _SkipType, and members marked
        /// EditorBrowsable Never are dropped in _SkipMember; when false, only special-name methods
        /// are dropped.
        /// </summary>
        public bool RestrictCompletions { get; set; }

        /// <summary>
        /// True when the text ends in a standalone word new: the text "new" itself, or text like "x
        /// = new" whose fourth-to-last character is in delimiterChars. "renew" is rejected because
        /// the character before "new" is 'e'.
        /// </summary>
        private static bool EndsWithNew(string expression)
        {
            if (expression.EndsWith("new"))
            {
                if (expression.Length == 3)
                    return true;

                // if the expression ends w/ 'new', we indicate we're instantiating
                // a new object. Check to ensure the letters 'new' are on their own
                if (delimiterChars.Contains(expression[expression.Length-4]))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// The latest reduction is the expression before the dot. Its last member expression, or
        /// the whole reduction when there is none, supplies the text matched against the type
        /// tables, e.g. "System" for "System.". Members of the evaluated value come first, then
        /// types and namespaces from the used-namespace caches, the global table and the known-type
        /// table. Nothing is added when parsing yields no reduction.
        /// </summary>
        private void _GetAllMembers(string expression, List<ISymbol> completions)
        {
            _expression.TryParse(expression);

            var latestReduction = _expression.LatestReduction;
            if(latestReduction != null)
            {
                string incompleteExpression;
                var list = new List<Element>();
                // FindElements collects the MemberExpression nodes; the last one collected is
                // taken as the segment right before the dot.
                latestReduction.FindElements(list, m => m is MemberExpression, true, true);

                MemberExpression lastMemberExpression = null;
                if(list.Count > 0)
                {
                    // We're dealing w/ a complex object path
                    lastMemberExpression = list.Last() as MemberExpression;
                    incompleteExpression = lastMemberExpression.Expression;
                }
                else
                {
                    incompleteExpression = latestReduction.Expression;
                }

                // A method call before the dot, as in "GetItems().", is evaluated as a whole so
                // that members of its result are listed.
                if (latestReduction is MethodCallExpression)
                {
                    _FindAllMembersByEvaluatingMethodCallInContext(_context, (MethodCallExpression)latestReduction, incompleteExpression, completions);
                }
                else
                {
                    _FindAllMembersByEvaluationInContext(_context, lastMemberExpression, incompleteExpression, completions);
                }

                if (_usedNamespaceCaches != null)
                {
                    foreach (var namespaceCache in _usedNamespaceCaches.Values)
                    {
                        _FindMembersInTable(namespaceCache, incompleteExpression, completions);
                    }
                }
                // Unlike the identifier path, the '.' path searches the global type table whether
                // or not AllowFullTypeNameResolution is set.
                _FindMembersInTable(_typeLookup, incompleteExpression, completions);

                if(_knownTypesList.Count > 0)
                    _FindMembersInTable(_knownTypeLookup, incompleteExpression, completions);
            }
        }
        /// <summary>
        /// A primary member, a bare name such as "order", is resolved only as a context variable,
        /// and a missing or null value adds nothing. Any longer path is evaluated, and an exception
        /// simply leaves the list unchanged. Nothing happens when no member expression was found.
        /// </summary>
        private void _FindAllMembersByEvaluationInContext(IContext context, MemberExpression lastMemberExpression, string incompleteExpression, List<ISymbol> completions)
        {
            if (lastMemberExpression != null)
            {
                if (lastMemberExpression.IsPrimary)
                {
                    // Check context and eval to context value - if it's a type, add members...
                    if (context.HasVariable(incompleteExpression))
                    {
                        // Case of Variable
                        var value = context.GetValue(incompleteExpression);
                        if (value != null)
                        {
                            _AddMembersForObject(value, completions);
                        }
                    }
                }
                else
                {
                    // Enumerate all expression members and get completion alternatives
                    var targetLookupExpression = lastMemberExpression as Element;
                    if (targetLookupExpression != null)
                    {
                        object targetValue = null;
                        // This may bail out for a number of reasons, but it's safe
                        try
                        {
                            targetValue = targetLookupExpression.Evaluate(context, null);
                        }
                        catch (Exception)
                        {
                        }

                        if (targetValue != null)
                            _AddMembersForObject(targetValue, completions);
                    }
                }
            }
        }
        /// <summary>
        /// Evaluating the call runs it against the context, so typing '.' after a call executes
        /// that call; exceptions are swallowed and a null result adds nothing.
        /// </summary>
        private void _FindAllMembersByEvaluatingMethodCallInContext(IContext context, MethodCallExpression methodCallExpression, string incompleteExpression, List<ISymbol> completions)
        {
            if (methodCallExpression != null)
            {
                object targetValue = null;
                // This may bail out for a number of reasons, but it's safe
                try
                {
                    targetValue = methodCallExpression.Evaluate(context, null);
                }
                catch (Exception)
                {
                }

                if (targetValue != null)
                    _AddMembersForObject(targetValue, completions);
            }
        }
        /// <summary>
        /// A DeferredMemberInvocation names a member still to be resolved on a target; only the
        /// public properties and fields with that name on the target's runtime type are listed. Any
        /// other value gets all public instance members of its runtime type, each passed through
        /// _AddMember.
        /// </summary>
        private void _AddMembersForObject(object targetValue, List<ISymbol> completions)
        {
            if (targetValue is MemberExpression.DeferredMemberInvocation)
            {
                var pendingMemberInvocation = targetValue as MemberExpression.DeferredMemberInvocation;

                // We know the object type, but that member is still ambiguous. Find members or overloads
                // with target name...
                var target = pendingMemberInvocation.Target;
                var name = pendingMemberInvocation.MemberName;

                var members = target.GetType().GetMember(name);

                foreach (var mi in members)
                {
                    if (mi is PropertyInfo || mi is FieldInfo)
                        _AddMember(mi, completions);
                }
            }
            else
            {
                const BindingFlags memberFlags = BindingFlags.Public | BindingFlags.Instance;
                var members = targetValue.GetType().GetMembers(memberFlags);

                foreach (var member in members)
                    _AddMember(member, completions);
            }
        }
        /// <summary>
        /// Methods become Method symbols, fields and properties become Property symbols, and
        /// constructors, events and nested types are dropped. Overloads are not merged, so a method
        /// with three overloads yields three symbols with the same Id.
        /// </summary>
        private void _AddMember(MemberInfo member, List<ISymbol> completions)
        {
            if (_SkipMember(member))
                return;

            SymbolType symbolType;
            switch (member.MemberType)
            {
                case MemberTypes.Method:
                    symbolType = SymbolType.Method;
                    break;

                case MemberTypes.Field:
                case MemberTypes.Property:
                    symbolType = SymbolType.Property;
                    break;

                default:
                    return;
            }

            var symbol = new Symbol { Id = member.Name, Type = symbolType };
            symbol.AddBinding(member, symbol.Type);
            completions.Add(symbol);
        }
        /// <summary>
        /// Completes after a '.' against one namespace-keyed type table. If the text equals a
        /// namespace key, ignoring case, the types in that group are offered. Otherwise the text is
        /// split at its last dot into namespace and type, e.g. "Sys.Convert" gives group "Sys" and
        /// type "Convert", and all public static members of that type are listed; without a dot the
        /// type is looked up in the empty-namespace group. Namespace symbols are appended
        /// afterwards when IncludeNamespaces is on.
        /// </summary>
        private void _FindMembersInTable(ILookup<string, Type> typeLookup, string incompleteExpression, List<ISymbol> completions)
        {
            // attempt to find some valid prefix that maps to a known namespace, and extract type completions
            var typegroups = typeLookup.Where(t => !string.IsNullOrEmpty(t.Key) && t.Key.Equals(incompleteExpression, StringComparison.InvariantCultureIgnoreCase));
            if (typegroups.Count() > 0)
            {
                var typegroup = typegroups.First();
                var prefixNs = typegroup.Key;

                // We match an entire namespace
                if(prefixNs.StartsWith(incompleteExpression, false, CultureInfo.InvariantCulture))
                {
                    foreach (var type in typegroup)
                    {
                        if (_SkipType(type))
                            continue;

                        var s = new Symbol { Id = type.Name, Type = SymbolType.Type};
                        s.AddBinding(type, s.Type);
                        completions.Add(s);
                    }
                }
            }

            else
            {
                // assume our namespace is incomplete - eg. GALDALOR.Brix[.Location] and attempt to match types based on prefix
                var lastDot = incompleteExpression.LastIndexOf('.');
                if (lastDot >= 0)
                {
                    var prefixNs = incompleteExpression.Substring(0, lastDot);
                    typegroups = typeLookup.Where(t => !string.IsNullOrEmpty(t.Key) && t.Key.Equals(prefixNs, StringComparison.InvariantCultureIgnoreCase));
                    if (typegroups.Count() > 0)
                    {
                        var typename = incompleteExpression.Substring(lastDot + 1);
                        // The selector accepts everything, so every public static member of the
                        // named type is listed, not filtered by name.
                        _AddMemberCompletions(incompleteExpression, typegroups, completions, typename, m => true);
                    }
                }

                else
                {
                    // With no dot, the whole text is taken as a type name in the group whose key
                    // is null or empty: types directly in the used namespace for a used-namespace
                    // cache, types with no namespace for the global table, and every type for the
                    // known-type table.
                    typegroups = typeLookup.Where(t => string.IsNullOrEmpty(t.Key));

                    if (typegroups.Count() > 0)
                    {
                        var typename = incompleteExpression;
                        _AddMemberCompletions(incompleteExpression, typegroups, completions, typename, m => true);
                    }
                }
            }

            // append namespace symbols
            {
                if (IncludeNamespaces)
                {
                    // Keys starting with the typed text, ignoring case, are offered under their
                    // last segment: for text "System" the key "System.Collections" yields
                    // "Collections". The exact match and one fixed rules namespace are left out.
                    var namespaces_ = typeLookup.Where(t => !string.IsNullOrEmpty(t.Key) && t.Key.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture));
                    foreach (var ns in namespaces_)
                    {
                        int dotlocation = ns.Key.LastIndexOf('.');

                        if (ns.Key.Equals("GALDALOR.BRIX.Rules.JavaScript"))
                            continue;
                        if (ns.Key.Equals(incompleteExpression, StringComparison.InvariantCultureIgnoreCase))
                            continue;

                        string name;
                        if (dotlocation >= 0)
                        {
                            name = ns.Key.Substring(dotlocation + 1);
                        }
                        else
                        {
                            name = ns.Key;
                        }
                            
                        var s = new Symbol { Id = name, Type = SymbolType.Namespace };
                        s.AddBinding(ns, s.Type);
                        completions.Add(s);
                    }
                }
            }
        }
        /// <summary>
        /// Completes the word being typed from the parser's latest reduction. The text to match is
        /// the last member expression's text, or the whole reduction's when there is none. A bare
        /// name is matched against the captured block object, context variables, keywords, and
        /// members of global objects and types; a dotted path is matched against the members of its
        /// evaluated target. The type tables are searched last. Every match is a case-insensitive
        /// prefix match.
        /// </summary>
        private void _GetSymbolCompletions(List<ISymbol> completions, IContext context)
        {
            var completion = _expression.LatestReduction;          
            if (completion == null)
                return;

            // We're going to find all the member pathways for our completion first...
            var list = new List<Element>();
            completion.FindElements(list, m => m is MemberExpression, true, true);
            MemberExpression lastMemberExpression = null;
            string incompleteExpression;

            if (list.Count > 0)
            {
                // We're dealing w/ a complex object path
                lastMemberExpression = list.Last() as MemberExpression;
                incompleteExpression = lastMemberExpression.Expression;
            }
            else
            {
                incompleteExpression = completion.Expression;
            }

            if (lastMemberExpression != null)
            {
                if (lastMemberExpression.IsPrimary)
                {
                    // Check if we inherit from a Block-level expression - if we do, we will
                    // reference the 'this' keyword and should provide available members...
                    if (_this != null)
                    {
                        var objectPropertyList = _this.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance);
                        // Inside a block, typing "Cou" offers members of the captured object whose
                        // names start with "Cou", for example Count.
                        foreach (var mi in objectPropertyList.Where(m => m.Name.StartsWith(lastMemberExpression.MemberName, true, CultureInfo.InvariantCulture)))
                        {
                            if (_SkipMember(mi))
                                continue;

                            SymbolType sitype;
                            switch (mi.MemberType)
                            {
                                case MemberTypes.Method:
                                    sitype = SymbolType.Method;
                                    break;
                                case MemberTypes.Field:
                                case MemberTypes.Property:
                                    sitype = SymbolType.Property;
                                    break;
                                default:
                                    continue;
                            }

                            var s = new Symbol { Id = mi.Name, Type = sitype };
                            s.AddBinding(mi, s.Type);
                            completions.Add(s);
                        }
                    }

                    // Append potential pre-defined (declared) variables in our runtime context
                    var list2 = context.VariableNames;
                    // Variable symbols are bound to the context itself rather than to a
                    // MemberInfo.
                    foreach(var var in list2.Where(var => var.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture)))
                    {
                        var s = new Symbol { Id = var, Type = SymbolType.Variable };
                        s.AddBinding(context, s.Type);
                        completions.Add(s);
                    }
                    
                    // Append keyword completions...
                    var keywordlist = _keywords;
                    // Keyword symbols are the cached instances, so the ExpressionCompletionContext
                    // set by the caller is written onto the same objects on every call.
                    foreach(var keyword in keywordlist.Where(s => s.Id.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture)))
                    {
                        completions.Add(keyword);
                    }

                    // Append any global context objects...
                    if (lastMemberExpression.GlobalObjects != null)
                    {
                        foreach (var o in lastMemberExpression.GlobalObjects)
                        {
                            var objectPropertyList = o.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public);
                            foreach (var mi in objectPropertyList.Where(m => m.Name.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture)))
                            {
                                if (_SkipMember(mi))
                                    continue;

                                var s = new Symbol { Id = mi.Name, Type = SymbolType.Method };
                                completions.Add(s);
                            }
                        }
                    }

                    // Append any global type methods (static utility methods)...
                    if (lastMemberExpression.GlobalTypes != null)
                    {
                        foreach (var t in lastMemberExpression.GlobalTypes)
                        {
                            var objectPropertyList = t.GetMembers(BindingFlags.Static | BindingFlags.Public);
                            foreach(var mi in objectPropertyList.Where(m => m.Name.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture)))
                            {
                                if (_SkipMember(mi))
                                    continue;

                                var s = new Symbol { Id = mi.Name, Type = SymbolType.Method };
                                completions.Add(s);
                            }
                        }
                    }
                }
                else
                {
                    // Not a primary expression - enumerate all expression members and get completion alternatives
                    var metarget = lastMemberExpression.Target;
                    if (metarget != null)
                    {
                        object targetValue = null;

                        // corner case - member invocation...
                        if (metarget is MemberExpression && ((MemberExpression) metarget).IsPrimary)
                        {
                            targetValue = context.GetValue(metarget.Expression);
                        }
                        else
                        {
                            // This may bail out for a number of reasons, but it's safe
                            try
                            {
                                targetValue = metarget.Evaluate(context, null);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        if (targetValue != null)
                        {
                            var objectPropertyList = targetValue.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public);
                            foreach (var mi in objectPropertyList.Where(m => m.Name.StartsWith(lastMemberExpression.MemberName, true, CultureInfo.InvariantCulture)))
                            {
                                if (_SkipMember(mi))
                                    continue;

                                SymbolType sitype;
                                switch (mi.MemberType)
                                {
                                    case MemberTypes.Method:
                                        sitype = SymbolType.Method;
                                        break;
                                    case MemberTypes.Field:
                                    case MemberTypes.Property:
                                        sitype = SymbolType.Property;
                                        break;
                                    default:
                                        continue;
                                }

                                var s = new Symbol { Id = mi.Name, Type = sitype };
                                s.AddBinding(mi, s.Type);
                                completions.Add(s);
                            }
                        }
                    }
                }
            }

            // The tables are searched with the full incomplete text, so a dotted text can also
            // reach static members of a type, as traced in _FindMatchingSymbolsInTable.
            if (_usedNamespaceCaches != null)
            {
                // find symbols matching any namespaces loaded via namespace expression
                foreach (var namespaceCache in _usedNamespaceCaches.Values)
                {
                    _FindMatchingSymbolsInTable(namespaceCache, incompleteExpression, completions);
                }
            }

            // check if allowing full type name resolution and find symbols that match. (IE resolution by mapping types to namespaces) 
            if (AllowFullTypeNameResolution)
                _FindMatchingSymbolsInTable(_typeLookup, incompleteExpression, completions);

            // find any matching symbols in snippet-defined knowntypes
            if (_knownTypesList.Count > 0)
            {
                _FindMatchingSymbolsInTable(_knownTypeLookup, incompleteExpression, completions);
            }
        }
        /// <summary>
        /// Completes a partial name against one namespace-keyed type table. With a dot, the part
        /// before the last dot is first tried as a namespace key, listing its types whose names
        /// start with the rest; failing that, it is read as Namespace.Type or as a bare type, and
        /// that type's static members are matched against the text after the last dot. Without a
        /// dot, types in the empty-namespace group and command symbols are matched. Matching
        /// namespaces are appended in every case.
        /// </summary>
        private void _FindMatchingSymbolsInTable(ILookup<string, Type> typeLookup, string incompleteExpression, List<ISymbol> completions)
        {
            var dotPos = incompleteExpression.LastIndexOf('.');
            // attempt to find some valid prefix that maps to a known namespace, and extract type completions
            if (dotPos >= 0)
            {
                // For "System.Collections.Li", prefix "System.Collections" and typename "Li" list
                // the types in that namespace whose names begin with "Li".
                string prefix = incompleteExpression.Substring(0, dotPos);
                var namespaces = typeLookup.Where(t => t.Key != null && t.Key.Equals(prefix, StringComparison.InvariantCultureIgnoreCase));
                if (namespaces.Count() > 0)
                {
                    var typename = incompleteExpression.Substring(dotPos + 1);
                    var typeList = namespaces.First().Where(t => t.Name.StartsWith(typename, true, CultureInfo.InvariantCulture));
                    var foundNs = namespaces.First().Key;
                    if (foundNs.StartsWith(prefix, false, CultureInfo.InvariantCulture))
                    {
                        foreach (var type in typeList)
                        {
                            if (_SkipType(type))
                                continue;

                            var s = new Symbol { Id = type.Name, Type = SymbolType.Type };
                            s.AddBinding(type, s.Type);
                            completions.Add(s);
                        }
                    }
                }
                else
                {
                    // assume our namespace is incomplete - eg. GALDALOR.Brix[.Location] and attempt to match types based on prefix
                    dotPos = prefix.LastIndexOf('.');
                    if (dotPos >= 0)
                    {
                        var prefixNs = prefix.Substring(0, dotPos);
                        namespaces = typeLookup.Where(t => t.Key != null && t.Key.Equals(prefixNs, StringComparison.InvariantCultureIgnoreCase));
                        if (namespaces.Count() > 0)
                        {
                            var typename = prefix.Substring(dotPos + 1);
                            _AddMemberCompletions(incompleteExpression, prefix, namespaces, completions, typename);
                        }
                    }
                    else
                    {
                        // With "Math.Ab" in a used-namespace cache where Math sits directly in the
                        // used namespace, prefix "Math" has no dot, so the empty-key group is
                        // searched for a type named Math and its members starting with "Ab" are
                        // listed.
                        namespaces = typeLookup.Where(t => string.IsNullOrEmpty(t.Key));

                        if (namespaces.Count() > 0)
                        {
                            var typename = prefix;
                            _AddMemberCompletions(incompleteExpression, prefix, namespaces, completions, typename);
                        }
                    }
                }
            }
            else
            {
                // complete w/ matching global types
                var typegroups = typeLookup.Where(t => t.Key != null && t.Key.Equals(string.Empty, StringComparison.InvariantCultureIgnoreCase));
                if (typegroups.Count() > 0)
                {
                    var typename = incompleteExpression;
                    var typeList = typegroups.First().Where(t => t.Name.StartsWith(typename, true, CultureInfo.InvariantCulture));
                    var foundNs = typegroups.First().Key;
                    // Because the matched key is empty, the qualified name built below is just the
                    // type name.
                    foreach (var type in typeList)
                    {
                        if (_SkipType(type))
                            continue;

                        //  build out fully qualified type name using namespace that was mapped 
                        //  to the incomplete type name...
                        var fqname = string.IsNullOrEmpty(foundNs) ? type.Name : foundNs + "." + type.Name;
                        var s = new Symbol { Id = fqname, Type = SymbolType.Type };
                        s.AddBinding(type, s.Type);
                        completions.Add(s);
                    }                 
                }

                // complete w/ matching commands
                var commandSymbolGroups = _commandSymbolLookup.Where(c => c.Key.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture));
                // Command symbols are matched by Id prefix; when several commands share a name,
                // such as overloads, only the first is offered.
                foreach (var commandGroup in commandSymbolGroups)
                {
                    completions.Add(commandGroup.First());
                }
            }

            // next, complete matching namespaces
            {
                // Keys starting with the typed text, ignoring case, are offered. With a dot, only
                // the key's part after the typed namespace is shown, and the key must start with
                // that namespace with case respected: "System.Co" offers "Collections" from
                // "System.Collections" and "Collections.Generic" from
                // "System.Collections.Generic".
                var prefixns = "";

                dotPos = incompleteExpression.LastIndexOf('.');
                if (dotPos >= 0)
                    prefixns = incompleteExpression.Substring(0, dotPos);
                var namespaces_ = typeLookup.Where(t => t.Key != null && t.Key.StartsWith(incompleteExpression, true, CultureInfo.InvariantCulture));
                foreach (var ns in namespaces_)
                {
                    // no exact matches
                    if (ns.Key.Equals(incompleteExpression))
                        continue;

                    var added = true;
                    string name;
                    if (dotPos >= 0)
                    {
                        name = ns.Key.Substring(dotPos + 1);
                        added = ns.Key.StartsWith(prefixns, false, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        name = ns.Key;
                    }

                    if (added)
                    {
                        var s = new Symbol { Id = name, Type = SymbolType.Namespace };
                        s.AddBinding(ns, s.Type);
                        completions.Add(s);
                    }
                }
            }
        }

        /// <summary>
        /// With RestrictCompletions off, no type is skipped. With it on, a type that has neither a
        /// DesignTimeVisibleAttribute set to false nor a ScriptableTypeAttribute visible to
        /// autocompletion is skipped; attributes are looked up with inheritance.
        /// </summary>
        private bool _SkipType(Type t)
        {
            if (RestrictCompletions)
            {
                var dtv = t.GetCustomAttributes(typeof(DesignTimeVisibleAttribute), true).FirstOrDefault() as DesignTimeVisibleAttribute;
                if (dtv != null && !dtv.Visible)
                    return false;

                var sta = t.GetCustomAttributes(typeof(ScriptableTypeAttribute), true).FirstOrDefault() as ScriptableTypeAttribute;
                if (sta != null && sta.IsVisibleToAutocompletion)
                    return false;

                return true;
            }

            return false;
        }
        /// <summary>
        /// Special-name methods, such as property getters and setters and operator methods, are
        /// skipped in every mode, so a property appears once as itself. Members marked
        /// EditorBrowsable Never are skipped only in restricted mode.
        /// </summary>
        private bool _SkipMember(MemberInfo m)
        {
            if (RestrictCompletions)
            {
                var eba = m.GetCustomAttributes(typeof(EditorBrowsableAttribute), true).FirstOrDefault() as EditorBrowsableAttribute;
                if (eba != null && eba.State == EditorBrowsableState.Never)
                    return true;
            }

            var method = m as MethodInfo;
            if(method != null && method.IsSpecialName)
                return true;

            return false;
        }
        /// <summary>
        /// The member prefix is the text after fullName and one more character:
        /// incompleteExpression "Sys.Convert.To" with fullName "Sys.Convert" gives "To". fullName
        /// must be a prefix of incompleteExpression followed by at least one character.
        /// </summary>
        private void _AddMemberCompletions(string incompleteExpression, string fullName, 
                                           IEnumerable<IGrouping<string, Type>> typegroups, List<ISymbol> completions, 
                                           string typename)
        {
            var memberName = incompleteExpression.Substring(fullName.Length + 1);
            _AddMemberCompletions(incompleteExpression, typegroups, completions, typename, m => m.Name.StartsWith(memberName, true, CultureInfo.InvariantCulture));                 
        }
        /// <summary>
        /// Finds the type named typename, case-sensitively, in the first group and adds its public
        /// static members that pass the selector and are not marked EditorBrowsable Never. A method
        /// whose name is already in the list, from any source, only adds a binding to that symbol,
        /// so three Max overloads give one Max symbol with three bindings. Fields and properties
        /// are added without this check, and other member kinds are only logged.
        /// </summary>
        private void _AddMemberCompletions(string incompleteExpression, IEnumerable<IGrouping<string, Type>> typegroups, 
                                           List<ISymbol> completions, string typename, Func<MemberInfo, bool> selector)
        {
            var typeList = typegroups.First().Where(t => t.Name.Equals(typename, StringComparison.InvariantCulture));
            if (typeList.Count() > 0)
            {
                var type = typeList.First();

                // handle static members (this snippet)
                const BindingFlags memberFlags = BindingFlags.Public | BindingFlags.Static;
                var members = type.GetMembers(memberFlags).Where(selector);
                foreach (var mi in members)
                {
                    var eba = mi.GetCustomAttributes(typeof(EditorBrowsableAttribute), true).FirstOrDefault() as EditorBrowsableAttribute;
                    if (eba != null && eba.State == EditorBrowsableState.Never)
                        continue;

                    var sid = mi.Name;
                    var s = new Symbol { Id = sid };
                    s.AddBinding(mi, s.Type);
                    switch (mi.MemberType)
                    {
                        case MemberTypes.Method:
                            s.Type = SymbolType.Method;

                            if (completions.Count(s2 => s2.Id == sid) == 0)
                            {
                                completions.Add(s);
                            }
                            else
                            {
                                ((Symbol)completions.First(s2 => s2.Id == sid)).AddBinding(mi, s.Type);
                            }
                            break;

                        case MemberTypes.Field:
                            s.Type = SymbolType.Field;
                            completions.Add(s);
                            break;

                        case MemberTypes.Property:
                            s.Type = SymbolType.Property;
                            completions.Add(s);
                            break;

                        default:
                            LogUtility.Error(string.Format("Unexpected member type matching the incomplete expression {0}", incompleteExpression));
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds one lookup per namespace the parser reports as in use, keyed by what remains of
        /// each type's namespace after that namespace.
        /// </summary>
        private void _InitializeUsedNamespaceCaches()
        {
            _usedNamespaceCaches = new Dictionary<string, ILookup<string, Type>>();

            foreach(var ns in _expression.UsingNamespaces)
                _InitializeNamespaceCache(ns);
        }
        /// <summary>
        /// Collects public types from every loaded assembly whose namespace starts with ns and keys
        /// them by the rest of the namespace: with ns "System", System.IO.File goes under "IO" and
        /// System.Math under the empty key. Nothing is stored when no assembly yields types, and
        /// the same ns given twice makes Dictionary.Add throw. Assemblies loaded later are not
        /// added to this cache.
        /// </summary>
        private void _InitializeNamespaceCache(string ns)
        {
            if(string.IsNullOrEmpty(ns))
                return;

            // We tolerate the mapping of many namespaces to a single prefix for now... 
            IEnumerable<Type> foundTypes = null;
            foreach(var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var exportedTypes = _GetExportedTypes(assembly);
                if (exportedTypes != null && exportedTypes.Any())
                {
                    var types = exportedTypes.Where(t => !string.IsNullOrEmpty(t.Namespace) && t.Namespace.StartsWith(ns)); 
                    foundTypes = foundTypes == null ? types : foundTypes.Union(types);
                }
            }

            if (foundTypes == null)
                return;

            var pos = ns.Length + 1;
            var lookup = foundTypes.ToLookup(t => string.IsNullOrEmpty(t.Namespace) || pos >= t.Namespace.Length ? string.Empty : t.Namespace.Substring(pos), t => t);
            _usedNamespaceCaches.Add(ns, lookup);
        }
        /// <summary>
        /// The flag is tested outside and again inside the lock, so only one constructor rebuilds
        /// the shared table after an assembly load while the others skip it. Types are keyed by
        /// their full namespace, which is null for types without one.
        /// </summary>
        private static void _InitializeGlobalTypeLookupCache()
        {
            if (_cacheNeedsRefresh)
            {
                lock(_cacheLock)
                {
                    if (_cacheNeedsRefresh)
                    {
                        IEnumerable<Type> allTypes = null;
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            var exportedTypes = _GetExportedTypes(assembly);
                            allTypes = allTypes == null ? exportedTypes : allTypes.Union(exportedTypes);
                        }

                        _typeLookup = allTypes.ToLookup(t => t.Namespace, t => t);
                        _cacheNeedsRefresh = false;
                    }
                }
            }
        }
        /// <summary>
        /// Turns the parser's global command types and objects into symbols: public static members
        /// of each type and public instance members of each object, kept when they are methods,
        /// properties or fields. Grouping by Id gives overloads one key, which lets
        /// _FindMatchingSymbolsInTable offer a single symbol per name.
        /// </summary>
        private void _InitializeGlobalCommandsCache()
        {
             _commandObjects = new List<Symbol>();

            // Map commands to symbols
            foreach (var type in _expression.GlobalCommandTypes)
            {
                var staticMembers = type.GetMembers(BindingFlags.Static | BindingFlags.Public);
                foreach (var member in staticMembers)
                {
                    SymbolType symbolType;
                    switch (member.MemberType)
                    {
                        case MemberTypes.Method:
                            symbolType = SymbolType.Method;
                            break;
                        case MemberTypes.Property:
                            symbolType = SymbolType.Property;
                            break;
                        case MemberTypes.Field:
                            symbolType = SymbolType.Field;
                            break;
                        default:
                            continue;
                    }

                    var symbol = new Symbol { Id = member.Name, Type = symbolType };
                    symbol.AddBinding(member, symbol.Type);
                    _commandObjects.Add(symbol);
                }
            }

            foreach (var commandObject in _expression.GlobalCommandObjects)
            {
                var instanceMembers = commandObject.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public);
                foreach (var member in instanceMembers)
                {
                    SymbolType symbolType;
                    switch (member.MemberType)
                    {
                        case MemberTypes.Method:
                            symbolType = SymbolType.Method;
                            break;
                        case MemberTypes.Property:
                            symbolType = SymbolType.Property;
                            break;
                        case MemberTypes.Field:
                            symbolType = SymbolType.Field;
                            break;
                        default:
                            continue;
                    }

                    var symbol = new Symbol { Id = member.Name, Type = symbolType };
                    symbol.AddBinding(member, symbol.Type);
                    _commandObjects.Add(symbol);
                }
            }

            _commandSymbolLookup = _commandObjects.ToLookup(s => s.Id);
        }
        /// <summary>
        /// Keyword Ids are matched as prefixes against the typed text; some include a trailing
        /// space, so "va" matches "var ".
        /// </summary>
        private void _InitializeKeywordCache()
        {
            var keywords = new [] {"else", "false", "for", "function ", "if", "new", "null", 
                                   "return ", "true", "use namespace ", "var ", "while", "with"};

            _keywords = new List<Symbol>();

            foreach(var keyword in keywords)
                _keywords.Add(new Symbol { Type = SymbolType.Keyword, Id = keyword });
        }
        /// <summary>
        /// Known types become Type symbols for the 'new' shortcut, and a lookup that puts every
        /// known type under the empty key, so the empty-namespace searches find them by bare name.
        /// </summary>
        private void _InitializeKnownTypesCache()
        {
            _knownTypesList = new List<Symbol>();
            foreach (var type in _expression.KnownTypes)
            {
                _knownTypesList.Add(new Symbol { Type = SymbolType.Type, Id = type.Name });
            }

            _knownTypeLookup = _expression.KnownTypes.ToLookup(t => string.Empty, t => t);
        }
        /// <summary>
        /// Returns the public types of an assembly. When some types fail to load, the ones that did
        /// load are still used, and any other failure yields an empty sequence. The result is a
        /// lazy query over the loaded array.
        /// </summary>
        private static IEnumerable<Type> _GetExportedTypes(Assembly asm)
        {
            IEnumerable<Type> types = null;
            try
            {
                types = asm.GetTypes().Where(t => t != null && t.IsPublic);
            }
            catch (ReflectionTypeLoadException loadEx)
            {
                types = loadEx.Types.Where(t => t != null && t.IsPublic);
            }
            catch (Exception)
            {
                types = new Type[0];
            }
            return types;
        }   
        /// <summary>
        /// Only raises the shared flag; the rebuild waits for the next constructor call.
        /// </summary>
        private void _OnAssemblyLoad(object sender, AssemblyLoadEventArgs eventArgs)
        {
            _cacheNeedsRefresh = true;
        }

        /// <summary>
        /// Starts true so the first constructor in the process builds the table.
        /// </summary>
        private static bool _cacheNeedsRefresh = true;
        private static object _cacheLock = new object();
        /// <summary>
        /// Characters that may precede a standalone "new" in EndsWithNew.
        /// </summary>
        private static readonly List<char> delimiterChars = new List<char> { '.', '(', ')', ';', ',', '/', ' ', '+', '=', '*', '-', '%', '&', '|' };
        /// <summary>
        /// Public types of all loaded assemblies, keyed by full namespace; shared by every
        /// instance.
        /// </summary>
        private static ILookup<string, Type> _typeLookup;

        /// <summary>
        /// Null when the first constructor was used. Keys are the used namespaces; values hold
        /// their types keyed by the remaining namespace.
        /// </summary>
        private Dictionary<string, ILookup<string, Type>> _usedNamespaceCaches;
        private List<Symbol> _commandObjects;
        /// <summary>
        /// Command symbols grouped by Id, searched by prefix in _FindMatchingSymbolsInTable.
        /// </summary>
        private ILookup<string, Symbol> _commandSymbolLookup;
        private List<Symbol> _keywords;
        /// <summary>
        /// Empty rather than null when the parser has no known types; a count above zero gates
        /// every known-type path.
        /// </summary>
        private List<Symbol> _knownTypesList;
        private ILookup<string, Type> _knownTypeLookup;
        /// <summary>
        /// May be a context derived from the one passed in; see _AssignContext.
        /// </summary>
        private readonly IContext _context;
        /// <summary>
        /// One parser reused by every call; each call reparses the whole text, and LatestReduction
        /// reflects only the most recent parse.
        /// </summary>
        private readonly JavaScriptExpression _expression;
        // Our editable 'this' object - for use w/ block expressions within nested contexts
        private object _this;
    }
}
