/*
 * Declares the compile-time scope contract used when expressions are compiled. It covers the
 * parameters, fields, typed variables and imported namespaces visible to emitted code, along with
 * links to the type system host, the quantity provider, an enclosing scope and the type being
 * built. ParameterDeclaration bundles a parameter's name, type name, resolved Type and Reflection
 * attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.XPath;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.Brix.Scripting;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    #region Scope
    public enum TypeBindingScheme
    {
        None = 0,
        CLR = 1
    }

	/// <summary>
	/// Do not change the order of these members as they are used
	/// to identify fields in a new instance of ParameterDeclaration
	/// </summary>
    public struct ParameterDeclaration
    {
        public string ParamName;
        public string ParamTypeName;
        public Type ParamType;
        public ParameterAttributes ParamAttributes;
    }

    public interface IScope
    {
        bool UseDispatcher { get; set; }
        TypeBindingScheme TypeBinding { get; } 
        /// <summary>
        /// A VarTable, which maps names to types and pairs Type-valued names with IL locals once
        /// they are bound.
        /// </summary>
        VarTable TypedVariableList { get; set; }
        List<ParameterDeclaration> Parameters { get; }
        Dictionary<string, IVariable> VariableDeclarations { get; set; }
        List<string> UsingNamespaces { get; }

        ParameterDeclaration GetParameter(string paramName);
        int IndexOfParameter(string paramName);
        bool HasParameter(string paramName);

        bool HasField(string fieldName);
        bool HasVariable(string variableName);
        SortedList TypedFieldsList { get; set; }

        void AddVar(string varName, string typeName);
        void SetVardec(IVariable var);
        void RemoveVar(string varName);

        void AddParameter(string varName, string typeName, ParameterAttributes attribs);

        void AddField(string varName, string typeName);
        void RemoveField(string varName);

        ITypeSystemHost TypeSystemHost { get; }
        IScriptableQuantityProvider QuantityProvider { get; }
        IScope OuterScope { get; }
        IList<Type> GlobalTypes { get; }
        IList<Type> KnownTypes { get; }
        /// <summary>
        /// Returns a Reflection.Emit TypeBuilder, a type still being defined while code is emitted.
        /// </summary>
        TypeBuilder This { get; }

        void AddNamespaces(IEnumerable<string> namespaces);
    }
	#endregion
}
