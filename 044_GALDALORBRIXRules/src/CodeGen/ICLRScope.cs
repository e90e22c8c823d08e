/*
 * Declares the scope contracts used when rules are compiled to CLR code. The internal scope keeps
 * name-keyed tables of fields, methods, method argument types and method builders, holds local
 * variables that are bound through an emitter, and records which members of which types a rule
 * reads, writes or calls. A second interface carries named C# method builders and a generator
 * version.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    public enum RuleDependencyType
    {
        PropertyGet = 0,
        PropertySet = 1,
        MethodInvoke = 2
    }

    internal interface ICLRScope
    {
        void SetFieldInfo(string fieldName, FieldInfo fieldInfo);
        FieldInfo GetFieldInfo(string fieldName);
        Dictionary<string, FieldInfo> FieldInfoTable { get; set; }

        MethodInfo GetMethodInfo(string mangledName);
        /// <summary>
        /// Finds methods by name and argument count, and also returns their parameter type lists
        /// through the out argument.
        /// </summary>
        MethodBuilderCLR[] GetMethods(string methodName, int nArguments, out Type[][] parameterTypes);
        Type[] GetMethodArguments(string mangledName);
        Dictionary<string, MethodInfo> MethodInfoTable { get; set; }
        Dictionary<string, Type[]> MethodArgumentsTable { get; set; }
        Dictionary<string, MethodBuilderCLR> MethodBuilderTable { get; set; }

        VarTable LocalVarTable { get; }
        Type ParentType { get; set; }
        Type[] InterfaceTypes { get; set; }

        void AddVar(string varName, Type type);
        void BindVariables(IEmitter emitter);
        void BindVariable(string varName, IEmitter emitter);

        void RegisterMemberAccess(Type targetType, MemberInfo member, RuleDependencyType accessType);
        List<RuleDependencyRecord> MemberAccessRecords { get; }
    }

    internal interface ICSharpScope
    {
        Dictionary<string, RuleMethodBuilder> CSharpMethods { get; set; }
        int GeneratorVersion { get; set; }
    }
}
