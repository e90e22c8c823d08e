/*
 * Tracks variables declared for code generation, mapping each name to either a resolved Type or a
 * type-name string, and pairs the Type-valued ones with IL locals declared on an emitter. Names go
 * in through Add, which rejects duplicates. BindVariables or BindVariable must run against the
 * emitter whose ILGenerator builds the method before GetLocal returns anything. FunctionArgument
 * is a separate holder for a named argument with its type, type name and parameter attributes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    public class VarTable
    {
        /// <summary>
        /// Only names whose value is a Type ever get an IL local; string-valued names stay unbound.
        /// </summary>
        private Dictionary<string, object> _varTypeTable;   // Dictionary<string,Type> or Dictionary<string,string>, where the second string is the type name
        /// <summary>
        /// Filled only by the bind methods; each table instance starts with its own empty one.
        /// </summary>
        private Dictionary<string, LocalBuilder> _localBuilderTable;

        public VarTable()
        {
            _Initialize(null);
        }
        /// <summary>
        /// The new table shares the source's type dictionary object rather than copying it, so
        /// adding or removing a name through either table changes both, while IL locals are not
        /// shared.
        /// </summary>
        public VarTable(VarTable sourceTable)
        {
            _Initialize(sourceTable);
        }

        public IDictionary<string, object> TypeTable
        {
            get { return _varTypeTable; }
        }

        public int Count
        {
            get { return _varTypeTable.Count; }
        }
        
        public void Add(string varName, Type varType)
        {
            _AddTypedVar(varName, varType);
        }

        public void Add(string varName, String type)
        {
            _AddTypedVar(varName, type);
        }

        /// <summary>
        /// Returns null for unknown names; otherwise the stored Type or string, so callers must
        /// check which one they got.
        /// </summary>
        public object TypeOfVariable(string varName)
        {
            object varType = null;
            if(HasVariable(varName))
                varType = _varTypeTable[varName];
            return varType;
        }

        /// <summary>
        /// Null until the name has been bound; a name whose type is only a string never gets a
        /// local.
        /// </summary>
        public LocalBuilder GetLocal(string varName)
        {
            LocalBuilder localBuilder = null;
            if (HasVariable(varName) && _localBuilderTable.ContainsKey(varName))
                localBuilder = _localBuilderTable[varName];
            return localBuilder;
        }

        public bool HasVariable(string varName)
        {
            return _varTypeTable.ContainsKey(varName);
        }

        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void Remove(string varName)
        {
            if(HasVariable(varName))
                _varTypeTable.Remove(varName);

            if (_localBuilderTable.ContainsKey(varName))
                _localBuilderTable.Remove(varName);
        }

        /// <summary>
        /// A second Add with the same name throws, even when both calls give the same type.
        /// </summary>
        private void _AddTypedVar(string varName, object type)
        {
            if (!HasVariable(varName))
                _varTypeTable.Add(varName, type);
            else
                throw new ApplicationException(string.Format("Duplicate variable defined: {0}", varName));
        }

        private void _Initialize(VarTable sourceTable)
        {
            _localBuilderTable = new Dictionary<string, LocalBuilder>();
            if (sourceTable != null)
                _varTypeTable = sourceTable._varTypeTable;
            else
                _varTypeTable = new Dictionary<string, object>();
        }

        /// <summary>
        /// Declares one local per Type-valued name not yet bound, so a later call after more Adds
        /// declares only the new ones. Each local is declared on the emitter's current ILGenerator.
        /// </summary>
        public void BindVariables(IEmitter emitter)
        {
            LocalBuilder builder;
            foreach (string key in _varTypeTable.Keys)
            {
                if (!_localBuilderTable.ContainsKey(key) && _varTypeTable[key] is System.Type)
                {
                    builder = emitter.ILGenerator.DeclareLocal((Type)_varTypeTable[key]);
                    _localBuilderTable.Add(key, builder);
                }
            }
        }

        /// <summary>
        /// The name must already be in the table, because the type dictionary is indexed directly
        /// and a missing key throws.
        /// </summary>
        public void BindVariable(string varName, IEmitter emitter)
        {
            if (!_localBuilderTable.ContainsKey(varName) && _varTypeTable[varName] is System.Type)
            {
                LocalBuilder builder = emitter.ILGenerator.DeclareLocal((Type)_varTypeTable[varName]);
                _localBuilderTable.Add(varName, builder);
            }
        }
    }

    public class FunctionArgument
    {
        /// <summary>
        /// TypeName takes the short Name, e.g. "Int32" for typeof(int).
        /// </summary>
        public FunctionArgument(string name, Type t)
        {
            Name = name;
            ArgumentType = t;
            TypeName = t.Name;
            Attributes = ParameterAttributes.None;
        }

        /// <summary>
        /// TypeName takes the FullName here, e.g. "System.Int32".
        /// </summary>
        public FunctionArgument(string name, Type t, ParameterAttributes attributes)
        {
            Name = name;
            ArgumentType = t;
            TypeName = t.FullName;
            Attributes = attributes;
        }

        /// <summary>
        /// Only the type name is known; ArgumentType stays null until it is set.
        /// </summary>
        public FunctionArgument(string name, string typeName, ParameterAttributes attributes)
        {
            Name = name;
            TypeName = typeName;
            Attributes = attributes;
        }

        public string Name { get; set; }
        public Type ArgumentType { get; set; }
        public string TypeName { get; set; }
        public ParameterAttributes Attributes { get; set; }

    }
}
