/*
 * Holds one compilation scope for rule code generation: the variables, fields, parameters and
 * method signatures declared so far, with a link to an outer scope that HasVariable, GetParameter,
 * GetMethodInfo and similar lookups fall back to when a name is not found locally. Each scope has
 * a binding scheme. Under CLR, declared type names are resolved to System.Type objects through the
 * static binder; under the other scheme the names are stored as strings. The static half of the
 * class turns a type name into a Type by trying, in order, the scope's known types, process-wide
 * caches keyed by full name and by using namespace, reflection over loaded assemblies, and generic
 * type construction. Those caches are shared by all scopes and guarded by one lock. They are
 * marked stale whenever an assembly loads or the assembly filter changes, and the next lookup
 * rebuilds them.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

using GALDALOR.Brix.Scripting;
using GALDALOR.BRIX.Rules.Scripting;
#endregion

namespace GALDALOR.BRIX.Rules.CodeGen
{
    /// <summary>
    /// Implements IScope, ICLRScope and ICSharpScope on one object; the per-instance tables below
    /// are separate from the static type-binding caches further down, which every instance shares.
    /// </summary>
    public class Scope : IScope, ICLRScope, ICSharpScope
    {
        #region Private Fields

        /// <summary>
        /// Parent scope for the fallback lookups; it is set only from the initialScope argument and
        /// is null for a top-level scope.
        /// </summary>
        IScope _outerScope;
        TypeBindingScheme _typeBindingScheme;
        int _generatorVersion = 1;
        IEmitter _emitter;
        /// <summary>
        /// Local variables; the table holds Type values under the CLR scheme and type-name strings
        /// otherwise, as filled by the AddVar overloads.
        /// </summary>
        VarTable _typedVarTable;
        /// <summary>
        /// Fields keyed by name in sorted order; values are Type objects or type-name strings
        /// depending on the scheme, the same split as the variable table.
        /// </summary>
        SortedList _typedFieldsList;
        /// <summary>
        /// Parameters in declaration order; _parameterIndexTable maps each name to its position in
        /// this list.
        /// </summary>
        List<ParameterDeclaration> _parameterList;

        Dictionary<string, int> _parameterIndexTable;

        /// <summary>
        /// FieldInfo by field name; SetFieldInfo also gives each name added here an entry in
        /// _typedFieldsList.
        /// </summary>
        Dictionary<string, FieldInfo> _fieldInfoTable;

        /// <summary>
        /// The three method tables share the same mangled-name keys: builders for methods emitted
        /// in this scope, MethodInfo for any callable method, and the argument type array used to
        /// match overloads.
        /// </summary>
        Dictionary<string, MethodBuilderCLR> _methodBuilderTable;
        Dictionary<string, MethodInfo> _methodInfoTable;
        Dictionary<string, Type[]> _methodArglists;

        /// <summary>
        /// This can be the initial scope's own dictionary rather than a copy; see _Initialize.
        /// </summary>
        Dictionary<string, IVariable> _variableDeclarations;
        Type _parentType;
        Type[] _interfaceTypes;
        List<string> _usingNamespaceList;

        private bool _useDispatcher;

        private ITypeSystemHost _typeSystemHost;
        private IList<Type> _globalTypes;
        private IList<Type> _knownTypes;
        /// <summary>
        /// Member accesses recorded by RegisterMemberAccess, in call order.
        /// </summary>
        private List<RuleDependencyRecord> _memberAccessRecords;

        #endregion
        #region Construction

        /// <param name="initialScope">if not null, populates the local Variable and Parameter lists with the contents of the specified scope</param>
        public Scope(TypeBindingScheme typeBindingScheme, IScope initialScope, IList<string> usingNamespaces)
        {
            _Initialize(typeBindingScheme, initialScope, usingNamespaces);
        }

        /// <summary>
        /// Top-level CLR scope with empty tables and a fresh TypeSystemHost.
        /// </summary>
        public Scope()
        {
            _Initialize(TypeBindingScheme.CLR, null, null);
        }

        public Scope(TypeBindingScheme typeBindingScheme)
        {
            _Initialize(typeBindingScheme, null, null);
        }

        /// <summary>
        /// Resets every table. BindVariableTypes also calls it to rebuild an existing instance. The
        /// type system host comes from the initial scope, so nested scopes share one host.
        /// </summary>
        private void _Initialize(TypeBindingScheme typeBindingScheme, IScope initialScope, IList<string> usingNamespaces)
        {
            _outerScope = initialScope;
            _typeBindingScheme = typeBindingScheme;
            _typeSystemHost = initialScope != null ? initialScope.TypeSystemHost : new TypeSystemHost();

            _parameterList = new List<ParameterDeclaration>();

            _parameterIndexTable = new Dictionary<string, int>();

            _fieldInfoTable = new Dictionary<string, FieldInfo>();

            _methodBuilderTable = new Dictionary<string, MethodBuilderCLR>();
            _methodInfoTable = new Dictionary<string, MethodInfo>();
            _methodArglists = new Dictionary<string, Type[]>();

            _usingNamespaceList = new List<string>();

            // Global and known types are copied into new lists, so adding to them here leaves the
            // initial scope's lists unchanged.
            _globalTypes = initialScope != null ? new List<Type>(initialScope.GlobalTypes) : new List<Type>();
            _knownTypes = initialScope != null ? new List<Type>(initialScope.KnownTypes) : new List<Type>();

            _memberAccessRecords = new List<RuleDependencyRecord>();

            // The namespace list holds the initial scope's namespaces in their order, followed by
            // the given ones with duplicates among them removed; a name present in both lists
            // appears twice.
            if (initialScope != null && initialScope.UsingNamespaces != null && initialScope.UsingNamespaces.Count > 0)
            {
                _usingNamespaceList.AddRange(initialScope.UsingNamespaces);
            }

            if (usingNamespaces != null && usingNamespaces.Count > 0)
            {
                _usingNamespaceList.AddRange(usingNamespaces.Distinct());
            }

            if (initialScope != null)
            {
                // The dispatcher flag and the quantity provider are inherited as they are.
                _useDispatcher = initialScope.UseDispatcher;

                this.QuantityProvider = initialScope.QuantityProvider;

                // This assigns the same dictionary, so SetVardec and RemoveVar on this scope also
                // change the initial scope's declarations.
                _variableDeclarations = initialScope.VariableDeclarations;

                // strings require special handling
                // The binding scheme who is specified forces an appropriate conversion
                // when the two binding scheme's are incompatible
                if (typeBindingScheme == initialScope.TypeBinding)
                {
                    // keep the same variables and field as the scope it inherits
                    _typedFieldsList = initialScope.TypedFieldsList;
                    // The fields list is the same SortedList object as the initial scope's, so a
                    // field added in either scope shows in both. The variable table starts empty,
                    // and the outer variables are reached only through the HasVariable fallback.
                    _typedVarTable = new VarTable();
                } 
                else
                {
                    // for different binding schemes declare variables and fields structures
                    _typedVarTable = new VarTable();
                    // Fresh tables, filled below by converting the initial scope's entries to this
                    // scope's scheme.
                    _typedFieldsList = new SortedList();

                    // Converting to CLR binds each stored type name with BindType. BindType throws
                    // TypeLoadException for a name it cannot resolve, so one unknown type aborts
                    // construction.
                    if (_typeBindingScheme == TypeBindingScheme.CLR)
                    {
                        // convert to types
                        string varTypeName;
                        Type varType;

                        foreach (string name in initialScope.TypedVariableList.TypeTable.Keys)
                        {
                            varTypeName = initialScope.TypedVariableList.TypeTable[name] as string;
                            // Binding against this scope works because its known types and using
                            // namespaces were already copied above, so they take part in resolving
                            // the name.
                            varType = BindType(this, varTypeName);
                            _typedVarTable.Add(name, varType);
                        }

                        Type fieldType;

                        for (int j = 0; j < initialScope.TypedFieldsList.Count; j++)
                        {
                            string name = initialScope.TypedFieldsList.GetKey(j) as string;
                            string type = initialScope.TypedFieldsList.GetByIndex(j) as string;
                            fieldType = BindType(this, type);
                            _typedFieldsList.Add(name, fieldType);
                        }
                    }
                    else  // convert to type ids (strings)
                    {
                        // clone
                        string name;
                        string varTypeName;
                        string varType;

                        // Converting to the string scheme copies the names unchanged and attempts
                        // no binding.
                        foreach (string item in initialScope.TypedVariableList.TypeTable.Keys)
                        {
                            name = item;
                            varTypeName = initialScope.TypedVariableList.TypeTable[item] as string;
                            varType = varTypeName;
                            _typedVarTable.Add(name, varType);
                        }

                        for (int j = 0; j < initialScope.TypedFieldsList.Count; j++)
                        {
                            name = initialScope.TypedFieldsList.GetKey(j) as string;
                            string type = initialScope.TypedFieldsList.GetByIndex(j) as string;
                            _typedFieldsList.Add(name, type);
                        }
                    }
                }

                // copy over any external CLR information
                if (typeBindingScheme == TypeBindingScheme.CLR && initialScope is Scope)
                {
                    // Method and field metadata is copied only when this scope is CLR and the
                    // initial scope is a Scope, because those tables exist only on this class.
                    // Method builders and argument lists are not copied; GetMethods and
                    // GetMethodArguments reach them through the outer scope instead.
                    Scope clrInitialScope = initialScope as Scope;
                    if (clrInitialScope.MethodInfoTable.Count > 0)
                    {
                        foreach (KeyValuePair<string,MethodInfo> item in clrInitialScope.MethodInfoTable)
                        {
                            // Add cannot collide here because _methodInfoTable was created empty a
                            // few lines above.
                            _methodInfoTable.Add(item.Key, item.Value);
                        }
                    }

                    if (clrInitialScope.FieldInfoTable.Count > 0)
                    {
                        foreach (KeyValuePair<string,FieldInfo> item in clrInitialScope.FieldInfoTable)
                        {
                            // SetFieldInfo also adds the field's FieldType to _typedFieldsList
                            // unless the name is already there. The name is already there when the
                            // list is shared with the initial scope.
                            SetFieldInfo(item.Key, item.Value);    
                        }
                    }
                }
            } else  // no scope ... first time usage
            {
                // A scope without a parent starts with empty variable, field and declaration
                // tables.
                _typedVarTable = new VarTable();
                _typedFieldsList = new SortedList();

                _variableDeclarations = new Dictionary<string, IVariable>();
            }
        }
        #endregion

        #region ICSharpScope Members

        public bool UseDispatcher
        {
            get
            {
                return _useDispatcher;
            }
            set
            {
                _useDispatcher = value;
            }
        }
        #endregion

        #region Public Properties
        public TypeBindingScheme TypeBinding
        {
            get { return _typeBindingScheme; }
        }

        public IEmitter Emitter
        {
            get { return _emitter; }
            set { _emitter = value; }
        }

        /// <summary>
        /// removes a variable (non qualified name) from this scope
        /// </summary>
        /// <param name="varName"></param>
        public void RemoveVar(string varName)
        {
            // This removes only from this scope's tables, so a variable of the same name in an
            // outer scope stays visible through HasVariable. Because _variableDeclarations can be
            // shared with the initial scope, the declaration is removed there too.
            _typedVarTable.Remove(varName);
            _variableDeclarations.Remove(varName);
        }
        public VarTable TypedVariableList
        {
            get { return _typedVarTable; }
            set { _typedVarTable = value; }
        } 
        #endregion

        #region Public Methods

        /// <summary>
        /// Under CLR the name is first mapped by _GetTypeId and then bound; for example 'int[]'
        /// becomes 'System.Int32[]' and then the matching array Type. The result goes to the Type
        /// overload, which records the declaration itself.
        /// </summary>
        public void AddVar(string varName, string typeName)
        {
            if (_typeBindingScheme == TypeBindingScheme.CLR)
            {
                string typeId = _GetTypeId(typeName, ParameterAttributes.None);

                Type type = _BindType(this, typeId);
                if (type == null)
                {
                    throw new TypeLoadException("Type not found: " + typeId);
                }

                AddVar(varName, type);
                // Returning here keeps the string-scheme bookkeeping below from running on a table
                // that now holds a Type value.
                return;
            }

            // Redeclaring with the identical type name is accepted and only refreshes the
            // declaration. The comparison is exact text, so 'int' followed by 'System.Int32'
            // counts as a conflict and throws.
            if (!_typedVarTable.HasVariable(varName))
            {
                _typedVarTable.Add(varName, typeName);
            }
            else
            {
                if (!typeName.Equals(_typedVarTable.TypeOfVariable(varName)))
                {
                    throw new ApplicationException("Variable " + varName + " already defined");
                }
            }
            Vardec variable = new Vardec(varName, typeName);
            SetVardec(variable);
        }

        /// <summary>
        /// Same rules as the string overload, but the caller's Vardec object is kept as the
        /// declaration. Under CLR, the Type overload first stores a Vardec built from the bound
        /// type, and the SetVardec call at the end then replaces it with var.
        /// </summary>
        public void AddVar(Vardec var)
        {
            string varName = var.VarName;
            string typeName = var.VarTypeName;

            if (_typeBindingScheme == TypeBindingScheme.CLR)
            {
                string typeId = _GetTypeId(var.VarTypeName, ParameterAttributes.None);
                Type type = _BindType(this, typeId);
                if (type == null)
                {
                    throw new TypeLoadException("Type not found: " + typeId);
                }
                AddVar(varName, type);
            }
            else
            {
                if (!_typedVarTable.HasVariable(varName))
                {
                    _typedVarTable.Add(varName, typeName);
                }
                else
                {
                    if (!typeName.Equals(_typedVarTable.TypeOfVariable(varName)))
                    {
                        throw new ApplicationException("Variable " + varName + " already defined");
                    }
                }
            }

            SetVardec(var);
        }

        /// <summary>
        /// The duplicate check compares Type objects: redeclaring 'x' as typeof(int) a second time
        /// is accepted, but redeclaring it as typeof(long) throws.
        /// </summary>
        public void AddVar(string varName, Type type)
        {
            if (!_typedVarTable.HasVariable(varName))
            {
                _typedVarTable.Add(varName, type);
            }
            else
            {
                if (!type.Equals(_typedVarTable.TypeOfVariable(varName)))
                {
                    throw new ApplicationException("Variable " + varName + " already defined");
                }
            }
            // The declaration records type.Name, the short name such as 'Int32', not the name the
            // caller wrote.
            Vardec variable = new Vardec(varName, type.Name);
            SetVardec(variable);
        }

        /// <summary>
        /// Only this scope's own variable table is bound; variables of outer scopes are not
        /// touched.
        /// </summary>
        public void BindVariables(IEmitter emitter)
        {
            _typedVarTable.BindVariables(emitter);
        }

        public void BindVariable(string varName, IEmitter emitter)
        {
            _typedVarTable.BindVariable(varName, emitter);
        }

        public void RegisterMemberAccess(Type targetType, MemberInfo member, RuleDependencyType accessType)
        {
            // A null target or member is ignored silently.
            if (targetType == null || member == null)
            {
                return;
            }

            RuleDependencyRecord record = new RuleDependencyRecord
            {
                TargetType = targetType,
                DependencyType = accessType,
                Member = member
            };

            // There is no de-duplication, so accessing the same member twice yields two records.
            _memberAccessRecords.Add(record);
        }

        /// <summary>
        /// Switches the scope to the CLR scheme by running _Initialize again. That call replaces
        /// every table, including the namespace list extended just before it, and clears the
        /// parameters and method tables. The resulting namespaces are those of initialScope
        /// followed by usingNamespaces with duplicates removed, and variables and fields are
        /// converted from initialScope as in the constructor.
        /// </summary>
        public void BindVariableTypes(IList<string> usingNamespaces, IScope initialScope)
        {
            if (usingNamespaces.Count > 0)
            {
                _usingNamespaceList.AddRange(usingNamespaces);
            }
            _Initialize(TypeBindingScheme.CLR, initialScope, usingNamespaces);
        }

        public List<RuleDependencyRecord> MemberAccessRecords
        {
            get { return _memberAccessRecords; }
        }

        /// <summary>
        /// Inserts or replaces by name, so the last declaration for a name wins.
        /// </summary>
        public void SetVardec(IVariable var)
        {
            if (!_variableDeclarations.ContainsKey(var.VarName))
            {
                _variableDeclarations.Add(var.VarName, var);
            }
            else
            {
                _variableDeclarations[var.VarName] = var;
            }
        }


        /// <summary>
        /// Same rules as AddVar for strings, except that fields get no entry in
        /// _variableDeclarations.
        /// </summary>
        public void AddField(string varName, string typeName)
        {
            if (_typeBindingScheme == TypeBindingScheme.CLR)
            {
                string typeId = _GetTypeId(typeName, ParameterAttributes.None);
                Type type = _BindType(this, typeId);
                if (type == null)
                {
                    throw new TypeLoadException("Type not found: " + typeId);
                }
                AddField(varName, type);
                return;
            }

            if (!_typedFieldsList.ContainsKey(varName))
            {
                _typedFieldsList.Add(varName, typeName);
            }
            else
            {
                if (!typeName.Equals(_typedFieldsList[varName]))
                {
                    throw new ApplicationException("Field " + varName + " already defined");
                }
            }
        }

        /// <summary>
        /// Type-valued entry; redeclaring a field with an equal Type changes nothing, and a
        /// different Type throws.
        /// </summary>
        protected void AddField(string varName, Type type)
        {
            if (!_typedFieldsList.ContainsKey(varName))
            {
                _typedFieldsList.Add(varName, type);
            }
            else
            {
                if (!type.Equals(_typedFieldsList[varName]))
                {
                    throw new ApplicationException("Field " + varName + " already defined");
                }
            }
        }

        /// <summary>
        /// removes a field (class wide variable with non qualified typename from this scope's field list)
        /// </summary>
        /// <param name="varName"></param>
        public void RemoveField(string varName)
        {
            // Any FieldInfo registered through SetFieldInfo stays in _fieldInfoTable, so
            // GetFieldInfo still returns it after this call.
            _typedFieldsList.Remove(varName);
        }
        public ITypeSystemHost TypeSystemHost
        {
            get { return _typeSystemHost; }
        }

        public IScriptableQuantityProvider QuantityProvider { get; set; }

        public IScope OuterScope
        {
            get { return _outerScope; }
        }

        public IList<Type> GlobalTypes
        {
            get { return _globalTypes; }
        }

        public IList<Type> KnownTypes
        {
            get { return _knownTypes; }
        }

        /// <summary>
        /// TypeBuilder of the type being generated; only code in this assembly can set it.
        /// </summary>
        public TypeBuilder This
        {
            get;
            internal set;
        }

        public void AddNamespaces(IEnumerable<string> namespaces)
        {
            // Each name is checked against the live list as it grows, so a repeat within
            // namespaces is added only once, and first-appearance order is kept.
            foreach (var ns in namespaces)
            {
                if (UsingNamespaces.Contains(ns) == false)
                {
                    UsingNamespaces.Add(ns);
                }
            }
        }
        #endregion

        #region Internal Methods
        public SortedList TypedFieldsList
        {
            get { return _typedFieldsList; }
            // The setter replaces the whole list object, which _Initialize may have shared with
            // another scope.
            set { _typedFieldsList = value; }
        }

        public List<ParameterDeclaration> Parameters
        {
            get { return _parameterList; }
        }

        public Dictionary<string, IVariable> VariableDeclarations
        {
            get { return _variableDeclarations; }
            set { _variableDeclarations = value; }
        }

        /// <summary>
        /// Mapping between a RuleID and the CSharp RuleMethodBuilder object
        /// </summary>
        public Dictionary<string, RuleMethodBuilder> CSharpMethods
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 1.
        /// </summary>
        public int GeneratorVersion
        {
            get { return _generatorVersion; }
            set { _generatorVersion = value; }
        }

        /// <summary>
        /// Returns the live list, so a caller that adds to it changes this scope's namespace search
        /// directly.
        /// </summary>
        public List<String> UsingNamespaces
        {
            get { return _usingNamespaceList; }
        }

        /// <summary>
        /// The index returned is a position in this scope's own _parameterList, so outer scopes are
        /// not searched, and an outer-scope parameter raises the exception.
        /// </summary>
        public int IndexOfParameter(string paramName)
        {
            if (!_parameterIndexTable.ContainsKey(paramName))
            {
                throw new ApplicationException("Parameter " + paramName + " is not declared in the current scope");
            }
            return _parameterIndexTable[paramName];
        }

        /// <summary>
        /// Searches this scope first, then each outer scope in turn through the recursive call;
        /// HasField and HasVariable below follow the same pattern.
        /// </summary>
        public bool HasParameter(string paramName)
        {
            bool hasParam = _parameterIndexTable.ContainsKey(paramName);
            if (!hasParam)
            {
                if (_outerScope != null)
                {
                    hasParam = _outerScope.HasParameter(paramName);
                }
            }
            return hasParam;
        }
        public bool HasField(string fieldName)
        {
            bool hasField = _typedFieldsList.ContainsKey(fieldName);
            if (!hasField)
            {
                if (_outerScope != null)
                {
                    hasField = _outerScope.HasField(fieldName);
                }
            }
            return hasField;
        }
        public bool HasVariable(string variableName)
        {
            bool hasVar = _typedVarTable.HasVariable(variableName);
            if (!hasVar)
            {
                if (_outerScope != null)
                {
                    hasVar = _outerScope.HasVariable(variableName);
                }
            }
            return hasVar;
        }

        /// <summary>
        /// Returns the nearest declaration, so a parameter redeclared in an inner scope hides the
        /// outer one. It throws only when no scope in the chain has the name.
        /// </summary>
        public ParameterDeclaration GetParameter(string paramName)
        {
            ParameterDeclaration paramDec;

            if (_parameterIndexTable.ContainsKey(paramName))
            {
                paramDec = _parameterList[_parameterIndexTable[paramName]];
            }
            else
            {
                if (_outerScope != null)
                {
                    paramDec = _outerScope.GetParameter(paramName);
                }
                else
                {
                    throw new ApplicationException("Parameter " + paramName + " is not declared in the current scope");
                }
            }
            return paramDec;
        }

        /// <summary>
        /// Under CLR, TryBindType maps the name and makes a by-ref type for Out; for example 'int'
        /// with Out becomes typeof(int).MakeByRefType(). The error message recomputes the id so
        /// that it shows the '&amp;' suffix.
        /// </summary>
        public void AddParameter(string paramName, string typeName, System.Reflection.ParameterAttributes attribs)
        {
            if (_typeBindingScheme == TypeBindingScheme.CLR)
            {
                var type = TryBindType(this, typeName, attribs);

                if (type == null)
                {
                    string typeId = _GetTypeId(typeName, attribs);
                    throw new TypeLoadException("Type not found: " + typeId);
                }
                AddParameter(paramName, type, attribs);
                return;
            }

            // ParameterDeclaration is a struct, so this unassigned local needs every field set
            // before use; the type stays null under the string scheme.
            ParameterDeclaration param;

            param.ParamName = paramName;
            param.ParamType = null;
            param.ParamTypeName = typeName;
            param.ParamAttributes = attribs;

            if (!_parameterIndexTable.ContainsKey(paramName))
            {
                // The index is the list count before the add, which gives 0-based positions in
                // declaration order: parameters a and b get 0 and 1.
                int index = _parameterList.Count;
                _parameterIndexTable.Add(paramName, index);
                _parameterList.Add(param);
            }
            else
            {
                // A repeat with the same type name changes nothing; a different type name throws.
                if (!typeName.Equals(_parameterList[_parameterIndexTable[paramName]].ParamTypeName))
                {
                    throw new ApplicationException("Parameter " + paramName + " already defined");
                }
            }
        }

        /// <summary>
        /// Duplicate detection compares the bound Type, so declaring 'x' as Int32 and then as
        /// Int32&amp; (an Out parameter) is a conflict. ParamTypeName is the short name, such as
        /// 'Int32&amp;'.
        /// </summary>
        protected void AddParameter(string paramName, Type type, System.Reflection.ParameterAttributes attribs)
        {
            var param = new ParameterDeclaration
            {
                ParamName = paramName,
                ParamType = type,
                ParamTypeName = type.Name,
                ParamAttributes = attribs
            };

            if (!_parameterIndexTable.ContainsKey(paramName))
            {
                int index = _parameterList.Count;
                _parameterIndexTable.Add(paramName, index);
                _parameterList.Add(param);
            }
            else
            {
                if (!type.Equals(_parameterList[_parameterIndexTable[paramName]].ParamType))
                {
                    throw new ApplicationException("Parameter " + paramName + " already defined");
                }
            }
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException if this scope already has a FieldInfo for the
        /// name. The field type goes into _typedFieldsList only when the name is absent, so an
        /// existing string or Type entry is kept.
        /// </summary>
        public void SetFieldInfo(string fieldName, FieldInfo fieldInfo)
        {
            _fieldInfoTable.Add(fieldName, fieldInfo);
            if (!_typedFieldsList.ContainsKey(fieldName))
            {
                _typedFieldsList.Add(fieldName, fieldInfo.FieldType);
            }
        }

        /// <summary>
        /// Searches this scope, then outer scopes that implement ICLRScope. It returns null when no
        /// scope has the name, and the search stops at the first outer scope that is not an
        /// ICLRScope.
        /// </summary>
        public FieldInfo GetFieldInfo(string fieldName)
        {
            FieldInfo field = null;
            if (_fieldInfoTable.ContainsKey(fieldName))
            {
                field = _fieldInfoTable[fieldName];
            }
            else
            {
                if (_outerScope != null && _outerScope is ICLRScope)
                {
                    field = (_outerScope as ICLRScope).GetFieldInfo(fieldName);
                }
            }

            return field;
        }
        public Dictionary<string, FieldInfo> FieldInfoTable
        {
            get { return _fieldInfoTable; }
            // The setter merges the given entries through SetFieldInfo instead of replacing the
            // table, so a name already present throws.
            set
            {
                foreach (string key in value.Keys)
                {
                    SetFieldInfo(key, value[key]);
                }
            }
        }

        /// <summary>
        /// Registers a method emitted in this scope under its mangled name in all three method
        /// tables. Each table uses Add, so a repeated name throws. The argument types are read from
        /// method.Parameters, which is expected to be a TypelistCLR.
        /// </summary>
        internal void SetMethodInfo(string mangledName, MethodBuilderCLR method)
        {
            // Add to the builders table
            _methodBuilderTable.Add(mangledName, method);

            //Add to the info table
            _methodInfoTable.Add(mangledName, method.MethodBuilder);

            TypelistCLR typeList = method.Parameters as TypelistCLR;
            Type[] argTypes = typeList.Types;
            _methodArglists.Add(mangledName, argTypes);
        }

        /// <summary>
        /// The MethodInfo entry for a known name is overwritten, whereas the builder and
        /// argument-list tables use Add and throw for a name they already hold.
        /// </summary>
        internal void SetMethodInfo(string mangledName, MethodInfo method, Type[] argTypes, IEnumerable<ParameterDeclaration> parameters)
        {
            if (_methodInfoTable.ContainsKey(mangledName))
            {
                _methodInfoTable[mangledName] = method;
            }
            else
            {
                _methodInfoTable.Add(mangledName, method);
            }
            TypelistCLR typeList = new TypelistCLR(argTypes);
            // Only MethodBuilder instances get a MethodBuilderCLR entry, so only they are found by
            // GetMethods; a plain MethodInfo is reachable only through GetMethodInfo.
            if (method is MethodBuilder)
            {
                // we really don't need to do this as we already have an info entry, but we will anyway for now
                MethodBuilderCLR methodBuilders = new MethodBuilderCLR(method.Name, method as MethodBuilder, typeList, null, null);
                if (parameters != null)
                {
                    foreach (ParameterDeclaration param in parameters)
                    {
                        // Declarations are copied in the order given, each as a Vardec carrying
                        // name, type name and attributes.
                        methodBuilders.ParameterDeclarations.Add(new Vardec(param.ParamName, param.ParamTypeName, param.ParamAttributes));
                    }
                }
                _methodBuilderTable.Add(mangledName, methodBuilders);
            }
            _methodArglists.Add(mangledName, argTypes);
        }

        /// <summary>
        /// Same lookup chain as GetFieldInfo: this scope, then ICLRScope outer scopes, otherwise
        /// null.
        /// </summary>
        public MethodInfo GetMethodInfo(string mangledName)
        {
            MethodInfo method = null;
            if (_methodInfoTable.ContainsKey(mangledName))
            {
                method = _methodInfoTable[mangledName];
            }
            else
            {
                if (_outerScope != null && _outerScope is ICLRScope)
                {
                    method = (_outerScope as ICLRScope).GetMethodInfo(mangledName);
                }
            }

            return method;
        }

        /// <summary>
        /// Collects builder overloads for a name and argument count from this scope and then from
        /// the outer scopes, and returns each method's argument types in the parallel out array.
        /// </summary>
        public MethodBuilderCLR[] GetMethods(string methodName, int nArguments, out Type[][] parameterTypes)
        {
            List<MethodBuilderCLR> methodList = new List<MethodBuilderCLR>();
            List<Type[]> parameterList = new List<Type[]>();

            // collect overloaded methods
            if (nArguments > 0)
            {
                // For n arguments this tries n+1 mangled names, passing the count pair (n-i, i)
                // for i from 0 to n. With n = 2 the pairs are (2,0), (1,1) and (0,2), and every
                // match is kept in that order.
                for (int i = 0; i <= nArguments; i++)
                {
                    string name = NamedConsequent.MangleName(methodName, nArguments - i, i);
                    MethodBuilderCLR method = null;

                    if (_methodBuilderTable.ContainsKey(name))
                    {
                        method = _methodBuilderTable[name];
                    }
                    if (method != null)
                    {
                        methodList.Add(method);
                        // Argument types are fetched by the same mangled name, so
                        // parameterTypes[k] lines up with the k-th method.
                        Type[] parameters = GetMethodArguments(name);
                        parameterList.Add(parameters);
                    }
                }
            }
            else
            {
                // With no arguments, only the (0,0) name is tried.
                string name = NamedConsequent.MangleName(methodName, 0, 0);
                MethodBuilderCLR method = null;
                if (_methodBuilderTable.ContainsKey(name))
                {
                    method = _methodBuilderTable[name];
                }
                if (method != null)
                {
                    methodList.Add(method);
                    Type[] parameters = GetMethodArguments(name);
                    parameterList.Add(parameters);
                }
            }
            // Outer results are appended after the local ones, so the arrays run from the nearest
            // scope to the outermost. Both outer arrays come from one call, which keeps each
            // method aligned with its argument list.
            if (_outerScope != null && _outerScope is ICLRScope)
            {
                Type[][] foundParameters = null;

                MethodBuilderCLR[] foundMethods = (_outerScope as ICLRScope).GetMethods(methodName, nArguments, out foundParameters);
                if (foundMethods != null && foundMethods.Length > 0)
                {
                    methodList.AddRange(foundMethods);
                }
                if (foundParameters != null && foundParameters.Length > 0)
                {
                    parameterList.AddRange(foundParameters);
                }
            }
            parameterTypes = parameterList.ToArray();
            return methodList.ToArray();
        }

        /// <summary>
        /// Same chain as GetMethodInfo; returns null when no scope knows the name.
        /// </summary>
        public Type[] GetMethodArguments(string mangledName)
        {
            Type[] argTypes = null;
            if (_methodArglists.ContainsKey(mangledName))
            {
                argTypes = _methodArglists[mangledName];
            }
            else
            {
                if (_outerScope != null && _outerScope is ICLRScope)
                {
                    argTypes = (_outerScope as ICLRScope).GetMethodArguments(mangledName);
                }
            }
            return argTypes;
        }

        /// <summary>
        /// These setters replace whole tables without merging. Whoever replaces one of the three
        /// method tables must keep its keys consistent with the others for GetMethods to pair
        /// builders with argument lists.
        /// </summary>
        public Dictionary<string, MethodInfo> MethodInfoTable
        {
            get { return _methodInfoTable; }
            set { _methodInfoTable = value; }
        }

        public Dictionary<string, MethodBuilderCLR> MethodBuilderTable
        {
            get { return _methodBuilderTable; }
            set { _methodBuilderTable = value; }
        }

        public Dictionary<string, Type[]> MethodArgumentsTable
        {
            get { return _methodArglists; }
            set { _methodArglists = value; }
        }

        /// <summary>
        /// Same object as TypedVariableList.
        /// </summary>
        public VarTable LocalVarTable
        {
            get { return _typedVarTable; }
        }

        public Type ParentType
        {
            get { return _parentType; }
            set { _parentType = value; }
        }

        public Type[] InterfaceTypes
        {
            get { return _interfaceTypes; }
            set { _interfaceTypes = value; }
        }
        #endregion

        #region Private Members

        // region TYPE LOOKUP
        static Dictionary<string,ILookup<string, Type>> _usedNamespaceCaches;
        /// <summary>
        /// Starts true, so the first binding through the type cache builds the caches. Assembly
        /// loads, filter changes and InitializeTypeLookupCaches set it again.
        /// </summary>
        static bool                           _cacheNeedsRefresh = true;
        /// <summary>
        /// One lock guards the static caches and _dynamicTypes for all scopes and threads.
        /// </summary>
        static object                         _cacheLock = new object();
        /// <summary>
        /// Public top-level types of the scanned non-dynamic assemblies, keyed by full name; one
        /// full name can map to several types.
        /// </summary>
        private static ILookup<string, Type>   _typeLookup;
        /// <summary>
        /// Types registered through CacheDynamicType, each stored under both its short and its full
        /// name.
        /// </summary>
        private static Dictionary<string,Type> _dynamicTypes;

        /// <summary>
        /// Forces a rebuild of the global lookup and replaces the namespace caches with ones for
        /// the given namespaces.
        /// </summary>
        public static void InitializeTypeLookupCaches(IEnumerable<string>  usingNamespaces)
        {
            _cacheNeedsRefresh = true;
            _InitializeTypeCaches(usingNamespaces);
        }

        /// <summary>
        /// Builds or rebuilds the cache for one namespace, creating the cache dictionary first when
        /// no full initialization has run yet.
        /// </summary>
        public static void InitializeNamespaceTypeCache(string ns)
        {
            lock (_cacheLock)
            {
                if (_usedNamespaceCaches == null)
                {
                    _usedNamespaceCaches = new Dictionary<string, ILookup<string, Type>>();
                }
                _InitializeNamespaceCache(ns);
            }
        }

        /// <summary>
        /// Subscribes before any scope exists, so every assembly loaded later marks the caches
        /// stale. The handler only sets the flag; the rebuild happens on the next lookup.
        /// </summary>
        static Scope()
        {
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(_OnAssemblyLoad);

            _dynamicTypes = new Dictionary<string, Type>();
        }

        /// <summary>
        /// Registers the type under both Name and FullName, replacing any earlier type under either
        /// key. When two dynamic types share a short name, the later one is the type stored under
        /// that name.
        /// </summary>
        public static void CacheDynamicType(Type type)
        {
            lock (_cacheLock)
            {
                if (_dynamicTypes.ContainsKey(type.Name))
                {
                    _dynamicTypes[type.Name] = type;
                }
                else
                {
                    _dynamicTypes.Add(type.Name, type);
                }

                if (_dynamicTypes.ContainsKey(type.FullName))
                {
                    _dynamicTypes[type.FullName] = type;
                }
                else
                {
                    _dynamicTypes.Add(type.FullName, type);
                }
            }
        }

        /// <summary>
        /// Throwing form of TryBindType; the message shows the name as given, before alias mapping.
        /// </summary>
        public static Type BindType(IScope scope, string typeName)
        {
            return BindType(scope, typeName, ParameterAttributes.None);
        }

        public static Type BindType(IScope scope, string typeName, ParameterAttributes attribs)
        {
            Type type = TryBindType(scope, typeName, attribs);
            if (type == null)
            {
                throw new TypeLoadException("Type not found: " + typeName);
            }
            return type;
        }

        public static Type TryBindType(IScope scope, string typeName)
        {
            return TryBindType(scope, typeName, ParameterAttributes.None);
        }

        public static Type TryBindType(IScope scope, string typeName, ParameterAttributes attribs)
        {
            return TryBindType(scope, typeName, attribs, false);
        }

        /// <summary>
        /// Maps aliases and array syntax with _GetTypeId, then binds. For Out, _GetTypeId has
        /// appended '&amp;', so the element type is bound and then made by-ref, because the caches
        /// and known-type lists hold no by-ref types. fullAssemblySearch turns on the reflection
        /// scan.
        /// </summary>
        public static Type TryBindType(IScope scope, string typeName, ParameterAttributes attribs, bool fullAssemblySearch)
        {
            string typeId = _GetTypeId(typeName, attribs);

            Type boundType = null;
            if (attribs == System.Reflection.ParameterAttributes.Out && typeId.EndsWith("&"))
            {
                Type t = _BindType(scope, typeId.Substring(0, typeId.Length - 1), true, fullAssemblySearch);
                if (t != null)
                {
                    boundType = t.MakeByRefType();
                }
            }
            else
            {
                boundType = _BindType(scope, typeId, true, fullAssemblySearch);
            }

            return boundType;
        }

        /// <summary>
        /// Tries Type.GetType on the id first, then the generic parser; unlike _BindType, it does
        /// not check the visibility of the Type.GetType result.
        /// </summary>
        public static Type TryBindGenericType(IScope scope, string typeId)
        {
            Type type = Type.GetType(typeId);
            if (type != null) return type;

            return _TryBindGenericType(scope, typeId);
        }

        /// <summary>
        /// Builds the open generic name from the arity, binds it, and closes it over the given
        /// arguments. For example, 'System.Collections.Generic.Dictionary' with string and int
        /// gives 'System.Collections.Generic.Dictionary`2', then Dictionary&lt;string,int&gt;.
        /// MakeGenericType throws ArgumentException when an argument breaks a constraint.
        /// </summary>
        public static Type TryBindGenericType(IScope scope, string genericTypeId, IEnumerable<Type> typeParams)
        {
            Type type = null;

            Type[] actualGenericTypeParameters = typeParams.ToArray();

            int requested_arity = actualGenericTypeParameters.Length;

            string typeId = string.Format("{0}`{1}", genericTypeId, requested_arity);

            Type unboundGenericType = _BindType(scope, typeId);

            if (unboundGenericType != null)
            {
                type = unboundGenericType.MakeGenericType(actualGenericTypeParameters);

                if (type != null)
                {
                    if (!type.IsVisible)
                    {
                        // don't return if not visible to script
                        type = null;
                    }
                }
            }

            return type;
        }

        /// <summary>
        /// Default binding: the type cache is used and the reflection scan is off.
        /// </summary>
        private static Type _BindType(IScope scope, string typeId)
        {
            return _BindType(scope, typeId, true, false);
        }

        /// <summary>
        /// Tries, in order, the scope's known types, the static caches, the reflection scan when
        /// fullAssemblySearch is set, Type.GetType, and finally generic construction. Each earlier
        /// step returns on its first hit.
        /// </summary>
        private static Type _BindType(IScope scope, string typeId, bool useTypeCache, bool fullAssemblySearch)
        {
            Type type = null;
            if (scope != null)
            {
                type = _BindKnownType(scope, typeId);
                if (type != null)
                {
                    return type;
                }
            }

            if (useTypeCache)
            {
                type = _BindTypeFromTypeCache(scope, typeId);
                if (type != null)
                {
                    return type;
                }
            }

            if (fullAssemblySearch)
            {
                type = _BindTypeWithoutTypeSystemRebuild(scope, typeId);
            }

            // When the scan runs and finds nothing, Type.GetType and the generic parser are still
            // tried here.
            if (type == null)
            {
                // Without an assembly qualifier, Type.GetType searches only the calling assembly
                // and the core library. A non-visible result is discarded, and generic binding is
                // tried instead.
                type = Type.GetType(typeId);

                if (type != null)
                {
                    if (type.IsVisible)
                    {
                        return type;
                    }
                }

                type = _TryBindGenericType(scope, typeId);
            }

            return type;
        }

        /// <summary>
        /// Matches on the short Name only and returns the first match in list order. An id mapped
        /// from an alias, such as 'System.String', never matches here because its Type.Name is
        /// 'String'.
        /// </summary>
        private static Type _BindKnownType(IScope scope, string typeId)
        {
            Type type = null;
            if (scope.KnownTypes != null && scope.KnownTypes.Count > 0)
            {
                type = scope.KnownTypes.FirstOrDefault(t => t.Name == typeId);
            }

            return type;
        }

        /// <summary>
        /// Handles generic ids by parsing them into a base name, an arity and argument names,
        /// binding the open type, and closing it over the bound arguments. Returns null for
        /// non-generic ids and for closed types that are not visible.
        /// </summary>
        private static Type _TryBindGenericType(IScope scope, string typeId)
        {
            Type type = null;

            if (Vardec.IsGenericType(typeId))
            {
                string genericTypeId;
                int genericArity = 0;
                string[] typeParameterNames = null;

                try
                {
                    // Parser failures are rethrown with the type id, so a malformed generic name
                    // surfaces as an error rather than as a missing type.
                    Vardec.ParseGenericTypeId(typeId, out genericTypeId, out genericArity, out typeParameterNames);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(String.Format("Binding to type {0} fails. {1}", typeId, ex.Message));
                }

                if (genericArity > 0)
                {
                    // The open type is looked up by its CLR name with a backtick arity; for
                    // example, base 'List' with arity 1 gives 'List`1'.
                    string unboundGenericTypeId = string.Format("{0}`{1}", genericTypeId, genericArity);
                    Type unboundGenericType = _BindType(scope, unboundGenericTypeId);

                    if (unboundGenericType != null)
                    {
                        List<Type> actualGenericTypeParameterList = new List<Type>();

                        foreach (string parameterName in typeParameterNames)
                        {
                            // Each argument goes through alias mapping and the full binder, so
                            // nested generic arguments recurse back into this method. An argument
                            // that cannot be bound throws instead of returning null.
                            Type param = _BindType(scope, _GetTypeId(parameterName, ParameterAttributes.None));

                            if (param != null)
                            {
                                actualGenericTypeParameterList.Add(param);
                            }
                            else
                            {
                                throw new ApplicationException(String.Format("Binding to type {0} fails. Parameter type {1} not found", typeId, parameterName));
                            }
                        }

                        type = unboundGenericType.MakeGenericType(actualGenericTypeParameterList.ToArray());

                        if (type != null)
                        {
                            if (!type.IsVisible)
                            {
                                // don't return if not visible to script
                                type = null;
                            }
                        }
                    }
                }
            }

            return type;
        }

        /// <summary>
        /// Reflection-based fallback that reads the caches only through
        /// InitializeNamespaceTypeCache on a namespace hit. It tries Type.GetType, known types,
        /// generic parsing, a scan of all loaded assemblies, and then each using namespace as a
        /// prefix.
        /// </summary>
        private static Type _BindTypeWithoutTypeSystemRebuild(IScope scope, string typeId)
        {
            Type type = null;
            if (typeId != "")
            {
                type = Type.GetType(typeId);
            }

            if (type != null && !type.IsVisible)
            {
                type = null;
            }

            if (type == null && scope != null)
            {
                type = _BindKnownType(scope, typeId);
            }

            if (type == null)
            {
                type = _TryBindGenericType(scope, typeId);

                if (type == null)
                {
                    // Scans every loaded assembly from the last in GetAssemblies order backwards.
                    // The scan ignores AssemblyFilter, includes dynamic assemblies, and takes the
                    // first visible match.
                    AppDomain appDomain = AppDomain.CurrentDomain;

                    Assembly[] assemblies = appDomain.GetAssemblies();
                    for (int i = assemblies.Length - 1; i >= 0; i--)
                    {
                        Assembly a = assemblies[i];
                        Type atype = a.GetType(typeId);
                        if (atype != null)
                        {
                            if (atype.IsVisible)
                            {
                                type = atype;
                                break;
                            }
                        }
                    }
                }
            }

            // Each using namespace is prefixed to the id; for example, 'StringBuilder' with using
            // 'System.Text' tries 'System.Text.StringBuilder'. The recursive call passes a null
            // scope, so it skips known types and does not recurse into namespaces again. A hit
            // also builds that namespace's cache, so later lookups of types in the same namespace
            // are served from the cache.
            if (type == null && scope != null && scope.UsingNamespaces.Count > 0)
            {
                foreach (var ns in scope.UsingNamespaces)
                {
                    type = _BindTypeWithoutTypeSystemRebuild(null, string.Format("{0}.{1}", ns, typeId));

                    if (type != null)
                    {
                        InitializeNamespaceTypeCache(ns);
                        break;
                    }
                }
            }

            return type;
        }

        /// <summary>
        /// Maps C# keyword aliases to CLR names and keeps only the '[', ']' and ',' characters of
        /// an array suffix. For example, 'int[,]' gives 'System.Int32[,]', 'double[5]' gives
        /// 'System.Double[]', and 'string' with Out gives 'System.String&amp;'. Other names pass
        /// through unchanged.
        /// </summary>
        private static string _GetTypeId(string typeName, ParameterAttributes attribs)
        {
            string typeId = "";
            int bIndex = typeName.IndexOf('[');

            string typeNamespace;
            string arrayInfo = "";
            bool isArray = false;
            // A '[' at position 0 is not treated as an array suffix, so such a name passes through
            // whole.
            if (bIndex > 0)
            {
                typeNamespace = typeName.Substring(0, bIndex);
                arrayInfo = typeName.Substring(bIndex);
                isArray = true;
            }
            else
            {
                typeNamespace = typeName;
            }

            switch (typeNamespace)
            {
                case "string":
                    typeId = "System.String";
                    break;
                case "int":
                    typeId = "System.Int32";
                    break;
                case "long":
                    typeId = "System.Int64";
                    break;
                case "double":
                    typeId = "System.Double";
                    break;
                case "short":
                    typeId = "System.Int16";
                    break;
                case "float":
                    typeId = "System.Single";
                    break;
                case "decimal":
                    typeId = "System.Decimal";
                    break;
                case "object":
                    typeId = "System.Object";
                    break;
                case "bool":
                    typeId = "System.Boolean";
                    break;
                case "char":
                    typeId = "System.Char";
                    break;
                default:
                    typeId = typeNamespace;
                    break;
            }
            if (isArray)
            {
                for (int i = 0; i < arrayInfo.Length; i++)
                {
                    var ch = arrayInfo[i];
                    switch (ch)
                    {
                        case '[':
                        case ']':
                        case ',':
                            typeId += ch;
                            break;
                    }
                }
            }

            // Only the exact Out attribute adds '&'; Out combined with other flags does not.
            if (attribs == ParameterAttributes.Out)
            {
                typeId = typeId + "&";
            }

            return typeId;
        }

        /// <summary>
        /// Refreshes the caches if they are stale, then looks up the id as a full name in the
        /// global lookup, then as a short name in each using namespace's cache in list order, then
        /// among dynamic types whose namespace is in use.
        /// </summary>
        private static Type _BindTypeFromTypeCache(IScope scope, string typeId)
        {
            IEnumerable<string> usingNamespaces = scope != null ? scope.UsingNamespaces : new List<string>();

            Type boundType = null;
            _InitializeTypeCaches(usingNamespaces);

            boundType = _GetGlobalType(typeId);
            if (boundType != null)
            {
                // important to do this before heading into a potentially time consuming namespace search
                return boundType;
            }

            lock (_cacheLock)
            {
                if (_usedNamespaceCaches != null)
                {
                    foreach (string ns in usingNamespaces)
                    {
                        if (_usedNamespaceCaches.ContainsKey(ns))
                        {
                            ILookup<string, Type> nsCache = _usedNamespaceCaches[ns];

                            // ILookup returns an empty sequence for a missing key, so
                            // FirstOrDefault yields null instead of throwing. The first namespace
                            // in the list that has the name wins.
                            boundType = nsCache[typeId].FirstOrDefault();
                        }

                        if (boundType != null)
                        {
                            break;
                        }
                    }
                }

                if (boundType == null && _dynamicTypes.ContainsKey(typeId))
                {
                    Type t = _dynamicTypes[typeId];
                    // A dynamic type found at this point is returned only if its namespace is
                    // among the scope's using namespaces.
                    if (usingNamespaces.Contains(t.Namespace))
                    {
                        boundType = t;
                    }
                }
            }

            return boundType;
        }


        /// <summary>
        /// Returns null until the global lookup has been built. After that it returns the first
        /// type registered under the full name, or else a dynamic type registered under the id,
        /// whether short or full.
        /// </summary>
        private static Type _GetGlobalType(string typeId)
        {
            if (_typeLookup == null)
            {
                return null;
            }

            Type boundType = null;

            lock (_cacheLock)
            {
                if (_typeLookup.Contains(typeId))
                {
                    boundType = _typeLookup[typeId].FirstOrDefault();
                }
                else
                {
                    if (_dynamicTypes.ContainsKey(typeId))
                    {
                        boundType = _dynamicTypes[typeId];
                    }
                }
            }

            return boundType;
        }

        /// <summary>
        /// Double-checked locking: the flag is tested outside the lock and again inside it, so
        /// concurrent callers rebuild only once. A rebuild recreates the global lookup and discards
        /// every namespace cache, rebuilding only those for the given namespaces; the others are
        /// rebuilt on demand.
        /// </summary>
        private static void _InitializeTypeCaches(IEnumerable<string> usingNamespaces)
        {
            if (_cacheNeedsRefresh)
            {
                lock (_cacheLock)
                {
                    try
                    {
                        if (_cacheNeedsRefresh)
                        {
                            _InitializeGlobalTypeLookupCache();

                            _usedNamespaceCaches = new Dictionary<string, ILookup<string, Type>>();

                            foreach (string ns in usingNamespaces)
                            {
                                _InitializeNamespaceCache(ns);
                            }

                            _cacheNeedsRefresh = false;
                        }
                    }
                    catch (Exception)
                    {
                        // A failure during the rebuild still clears the flag, so no rebuild is
                        // tried again until an assembly load, a filter change or
                        // InitializeTypeLookupCaches sets it.
                        _cacheNeedsRefresh = false;
                    }
                }
            }
            else
            {
                // The caches are current, so only namespaces not yet cached are built.
                lock (_cacheLock)
                {
                    foreach (string ns in usingNamespaces)
                    {
                        if (!_usedNamespaceCaches.ContainsKey(ns))
                        {
                            _InitializeNamespaceCache(ns);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caller must hold _cacheLock and must have created _usedNamespaceCaches. Collects
        /// public top-level types whose namespace equals ns exactly (sub-namespaces are excluded)
        /// and keys them by short name.
        /// </summary>
        private static void _InitializeNamespaceCache(string ns)
        {
            if (string.IsNullOrEmpty(ns)) return;

            IEnumerable<Type> all_types = null;

            Assembly[] assemblies = GetAssemblies();

            for (int i = assemblies.Length - 1; i >= 0; i--)
            {
                Assembly assembly = assemblies[i];

                if (_IsDynamicAssembly(assembly))
                {
                    continue;
                }

                IEnumerable<Type> types = _GetExportedTypes(assembly);

                if (types != null && types.Count() > 0)
                {
                    var nsTypes = from t in types
                                  where !string.IsNullOrEmpty(t.Namespace) && t.Namespace.Equals(ns)
                                  select t;

                    // A LINQ query result is never null, so once any scanned assembly has public
                    // types the cache is stored, even if it is empty. Nothing is stored only when
                    // no assembly yields any types.
                    if (nsTypes != null)
                    {
                        if (all_types == null)
                        {
                            all_types = nsTypes;
                        }
                        else
                        {
                            // Union drops duplicate Type objects and keeps first-seen order, which
                            // runs from the last assembly backwards.
                            all_types = all_types.Union(nsTypes);
                        }
                    }
                }
            }

            if (all_types == null)
            {
                return;
            }

            // Keyed by Name: same-named types from different assemblies in this namespace share a
            // key, and lookups use the first one seen.
            ILookup<string, Type> nsCache = all_types.ToLookup(t => t.Name, t => t);

            if (!_usedNamespaceCaches.ContainsKey(ns))
            {
                _usedNamespaceCaches.Add(ns, nsCache);
            }
            else
            {
                _usedNamespaceCaches[ns] = nsCache;
            }
        }

        /// <summary>
        /// Builds the full-name lookup from every non-dynamic assembly that passes AssemblyFilter.
        /// With no assemblies, the lookup is built from an empty array, so it exists but matches
        /// nothing.
        /// </summary>
        private static void _InitializeGlobalTypeLookupCache()
        {
            IEnumerable<Type> all_types = null;

            Assembly[] assemblies = GetAssemblies();
            for (int i = assemblies.Length - 1; i >= 0; i--)
            {
                Assembly assembly = assemblies[i];

                if (_IsDynamicAssembly(assembly))
                {
                    continue;
                }

                IEnumerable<Type> types = _GetExportedTypes(assembly);

                if (all_types == null)
                {
                    all_types = types;
                }
                else
                {
                    all_types = all_types.Union(types);
                }
            }

            if (all_types == null)
            {
                all_types = new Type[0];
            }

            _typeLookup = all_types.ToLookup(t => t.FullName, t => t);
        }

        /// <summary>
        /// Applies AssemblyFilter to each assembly's name; with no filter, every loaded assembly is
        /// returned.
        /// </summary>
        private static Assembly[] GetAssemblies()
        {
            var all = AppDomain.CurrentDomain.GetAssemblies();
            if (_assemblyFilter == null)
            {
                return all;
            }

            return all.Where(asm => _assemblyFilter(asm.GetName())).ToArray();
        }

        /// <summary>
        /// IsPublic is true only for public top-level types, so public nested types are not in the
        /// caches. When some types fail to load, the partial array from ReflectionTypeLoadException
        /// is used with its null entries removed; any other failure yields no types for that
        /// assembly.
        /// </summary>
        private static IEnumerable<Type> _GetExportedTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes().Where(t => t != null && t.IsPublic);
            }
            catch (ReflectionTypeLoadException rtle)
            {
                try
                {
                    return rtle.Types.Where(t => t != null && t.IsPublic);
                }
                catch (Exception)
                {
                    return new Type[0];
                }
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }

        /// <summary>
        /// Only marks the caches stale; no scanning happens here on the loading thread.
        /// </summary>
        private static void _OnAssemblyLoad(object sender, AssemblyLoadEventArgs eventArgs)
        {
            _cacheNeedsRefresh = true;
        }

        /// <summary>
        /// Dynamic assemblies are skipped by the cache scans; their types enter the caches only
        /// through CacheDynamicType.
        /// </summary>
        private static bool _IsDynamicAssembly(Assembly assembly)
        {
            if (assembly.IsDynamic)
            {
                return true;
            }

            return false;
        }

        private static Func<AssemblyName, bool> _assemblyFilter;

        /// <summary>
        /// Convenience property to set a filter on assemblies to be scanned.
        /// Takes a function which will be applied to the AssemblyName attribute of all the assemblies 
        /// obtained from the AppDomain.CurrentDomain.
        /// If the function returns true, that assembly will be scanned
        /// </summary>
        public static Func<AssemblyName, bool> AssemblyFilter
        {
            get
            {
                return _assemblyFilter;
            }
            // Changing the filter marks the caches stale so the next lookup rescans with it; the
            // scan in _BindTypeWithoutTypeSystemRebuild does not use the filter.
            set
            {
                _assemblyFilter = value;
                _cacheNeedsRefresh = true;
            }
        }
        #endregion
    }
}
