/*
 * Emits CLR types with Reflection.Emit into a module owned by the generator. DefineClass turns a
 * rule interface class into a public class with a private field and a property for each rule
 * property. DefinEnum turns a rule enum into an Int32 enum. Before defining anything, DefineClass
 * checks that every property type binds through the context's using namespaces. If one does not,
 * it records that property and returns null, so the class can be retried later.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration.CLR
{
    internal class InterfaceClassBuilderCLR : InterfaceTypeBuilder
    {
        private RuleInterface _ruleInterface;
        private ModuleBuilder _moduleBuilder;
        private InterfaceCodeGenContextCLR _context;
        private TypeBuilder _typeBuilder;
        /// <summary>
        /// Maps property names to their backing fields. Each DefineClass call fills it anew, and
        /// the constructor emission reads it.
        /// </summary>
        private Dictionary<string, FieldBuilder> _fieldsToInitialize;
        /// <summary>
        /// Shared with the class being defined, so callers can see which property stopped the
        /// build.
        /// </summary>
        private List<Vardec> _unresolvedProperties;
        
        internal InterfaceClassBuilderCLR(InterfaceCodeGenContextCLR context, RuleInterface ruleInterface, ModuleBuilder moduleBuilder)
        {
            _ruleInterface = ruleInterface;
            _moduleBuilder = moduleBuilder;
            _context = context;
        }


        internal Type DefineClass(RuleInterfaceClass interfaceClass)
        {
            // A fresh list on every call, so entries from an earlier attempt on this or another
            // class are dropped.
            interfaceClass.UnresolvedProperties = _unresolvedProperties = new List<Vardec>();
            
           // If any class property can't be bound to a type, we're incomplete
           foreach (Vardec prop in interfaceClass.Properties.Values)
            {
                // Returns at the first property that cannot bind, before DefineType is called, so
                // nothing is added to the module. Only that first property ends up in the list.
                if (!CanBindClassProperty(prop))
                    return null;
            }

            string ns = interfaceClass.Namespace;
            // Namespace "Rules.Data" with type name "Order" gives "Rules.Data.Order"; a null or
            // empty namespace keeps just "Order".
            string typeName = (String.IsNullOrEmpty(ns) ? interfaceClass.TypeName : ns + "." + interfaceClass.TypeName);
            _fieldsToInitialize = new Dictionary<string, FieldBuilder>();

            // SequentialLayout lays fields out in memory in the order they are defined.
            _typeBuilder = _moduleBuilder.DefineType(typeName, TypeAttributes.Public | TypeAttributes.SequentialLayout);
            foreach (Vardec prop in interfaceClass.Properties.Values)
            {
                GenerateInterfaceClassProperty(prop);
            }

            // If any props remain unresolved, the assembly won't support this class yet, so defer this until
            // we're ready to rebuild.
            if(_unresolvedProperties.Count > 0)
                return null;

            // Create a default constructor on the class that will allow dynamic property setting
            // via Expandos/localized data dictionary implementations
            ConstructorBuilder dynCons = _typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.HasThis, new Type[]{});
            ILGenerator genCons = dynCons.GetILGenerator();

            foreach (KeyValuePair<string, FieldBuilder> kvp in _fieldsToInitialize)
            {
                string sFieldName = kvp.Key;
                FieldBuilder fbFieldToInit = kvp.Value;
                Type fieldType = fbFieldToInit.FieldType;

                // Fields are keyed by property name, so this finds the rule property that declared
                // the field.
                RuleInterfaceClass.Property defProp = interfaceClass.Properties[sFieldName];
                // Only arrays with declared dimensions are allocated. Other fields keep their
                // default value (null, zero or false) until set.
                if (defProp.IsArray && defProp.DefinedArray)
                {
                    Type arrayElementType = fieldType.GetElementType();

                    // Pushes this first, so that the Stfld below finds the target object beneath
                    // the new array on the stack.
                    genCons.Emit(OpCodes.Ldarg_0);
                    int rank = defProp.ArrayRank;
                    if (rank == 1)
                    {
                        // Newarr creates the zero-based vector type the field was declared with; a
                        // dimension of 5 gives new T[5].
                        genCons.Emit(OpCodes.Ldc_I4, defProp.ArrayDimensions[0]);
                        genCons.Emit(OpCodes.Newarr, arrayElementType);
                    }
                    else if (rank > 1)
                    {
                        // IL has no instruction for multidimensional arrays, so the array type's
                        // constructor taking one int per dimension is called. For rank 2 with
                        // dimensions 3 and 4, the code pushes 3 and 4 and calls T[,](int, int).
                        Type rankedArrayType = arrayElementType.MakeArrayType(rank);
                        Type[] lengthTypes = new Type[rank];
                        for (int i = 0; i < rank; i++)
                        {
                            lengthTypes[i] = typeof (int);
                            genCons.Emit(OpCodes.Ldc_I4, defProp.ArrayDimensions[i]);
                        }

                        ConstructorInfo cInfo = rankedArrayType.GetConstructor(lengthTypes);
                        if (cInfo != null)
                        {
                            genCons.Emit(OpCodes.Newobj, cInfo);
                        }
                        else
                        {
                            string msg =
                                string.Format(
                                    "Unable to get array constructor for constructing a {0}-dimensional array of type {1}",
                                    rank, arrayElementType.Name);

                            // Logged before throwing so the failure is recorded even if a caller
                            // catches the exception.
                            LogUtility.Error(msg, null);
                            throw new ApplicationException(msg);
                        }
                    }

                    genCons.Emit(OpCodes.Stfld, fbFieldToInit);
                }
            }
            // A single Ret ends the constructor after every array field is stored.
            genCons.Emit(OpCodes.Ret);

            // CreateType finishes the type; no more members can be added through _typeBuilder
            // afterwards.
            Type returnType = _typeBuilder.CreateType();
            Scope.CacheDynamicType(returnType);

            return returnType;
        }
            
        internal Type DefinEnum(RuleInterfaceEnum interfaceEnum)
        {
            string ns = interfaceEnum.Namespace;
            string typeName = (String.IsNullOrEmpty(ns) ? interfaceEnum.TypeName : ns + "." + interfaceEnum.TypeName);
            // Every enum gets Int32 as its underlying type. Each EnumValues entry becomes a
            // literal with its key as the name.
            EnumBuilder  enumBuilder = _moduleBuilder.DefineEnum(typeName,TypeAttributes.Public, typeof(Int32));
            foreach (string propName in interfaceEnum.EnumValues.Keys)
            {
                enumBuilder.DefineLiteral(propName, interfaceEnum.EnumValues[propName]);
            }
            Type returnType = enumBuilder.CreateType();
            Scope.CacheDynamicType(returnType);

            return returnType;
        }
        
        /// <summary>
        /// Only tests whether binding succeeds. The array type built here is used just for the null
        /// check.
        /// </summary>
        private bool CanBindClassProperty(Vardec prop)
        {
            Type propType;
            if(prop.IsArray)
            {
                CodeGenTypeCLR genType = GetCodeGenType(prop.ElementTypeName);
                if (genType != null)
                    propType = genType.Type.MakeArrayType(prop.ArrayRank);
                else
                {
                    _unresolvedProperties.Add(prop);
                    return false;
                }
            }
            else
            {
                CodeGenTypeCLR genType = GetCodeGenType(prop.VarTypeName);
                if (genType == null)
                {
                    _unresolvedProperties.Add(prop);
                    return false;
                }
                propType = genType.Type;
            }

            return (propType != null);
        }

        private void GenerateInterfaceClassProperty(Vardec prop)
        {
            Type propType;
            
            if(prop.IsArray)
            {
                CodeGenTypeCLR genType = GetCodeGenType(prop.ElementTypeName);
                if (genType != null)
                    propType = (prop.ArrayRank == 1) ? genType.Type.MakeArrayType() : genType.Type.MakeArrayType(prop.ArrayRank);
                else
                    return;
            }
            else
            {
                CodeGenTypeCLR genType = GetCodeGenType(prop.VarTypeName);
                // A type that fails to bind is skipped here and gets no field or property.
                if (genType == null)
                    return;
                propType = genType.Type;
            }
            string fieldName = "_" + prop.VarName;
            FieldBuilder fieldBuilder = _typeBuilder.DefineField(fieldName, propType, FieldAttributes.Private);
            // Dictionary.Add throws if two properties share a VarName.
            _fieldsToInitialize.Add(prop.VarName, fieldBuilder);

            // Setup the property
            PropertyBuilder prBuilder = _typeBuilder.DefineProperty(prop.VarName, PropertyAttributes.HasDefault, propType, null);

            MethodAttributes getSetAttr = MethodAttributes.Public;
            // SpecialName and HideBySig mark these methods as property accessors, in the form
            // compilers emit them.
            MethodAttributes customSetGetAttr = getSetAttr | MethodAttributes.SpecialName | MethodAttributes.HideBySig;
            
            // Create the get method
            string getMethodName = "get_" + prop.VarName;
            MethodBuilder getMethodBuilder = _typeBuilder.DefineMethod(
                getMethodName, customSetGetAttr, propType, Type.EmptyTypes);
            ILGenerator getMethodIL = getMethodBuilder.GetILGenerator();
            getMethodIL.Emit(OpCodes.Ldarg_0);
            getMethodIL.Emit(OpCodes.Ldfld, fieldBuilder);
            getMethodIL.Emit(OpCodes.Ret);
            prBuilder.SetGetMethod(getMethodBuilder);

            // Create the set method
            if (!prop.IsReadOnly)
            {
                string setMethodName = "set_" + prop.VarName;
                MethodBuilder setMethodBuilder = _typeBuilder.DefineMethod(
                    setMethodName, customSetGetAttr, null, new Type[] { propType });
                ILGenerator setMethodIL = setMethodBuilder.GetILGenerator();
                setMethodIL.Emit(OpCodes.Ldarg_0);
                setMethodIL.Emit(OpCodes.Ldarg_1);
                setMethodIL.Emit(OpCodes.Stfld, fieldBuilder);
                setMethodIL.Emit(OpCodes.Ret);
                prBuilder.SetSetMethod(setMethodBuilder);
            }
            
        }
        private CodeGenTypeCLR GetCodeGenType(string typeName)
        {
            Scope scope = null;
            // A Scope is built only when the context has using namespaces; otherwise TryBindType
            // receives null.
            if (_context.UsingNamespaces.Count > 0)
            {
                scope = new Scope();
                scope.UsingNamespaces.AddRange(_context.UsingNamespaces);
            }

            Type t = CodeGenTypeCLR.TryBindType(scope, typeName);
            if (t != null)
                return new CodeGenTypeCLR(t);
            return null;
        }
    }
}
