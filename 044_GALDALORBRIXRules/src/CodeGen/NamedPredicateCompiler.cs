/*
 * Compiles a rule's named predicate into a call to the method built for a matching consequent,
 * either as IL or as source text. Compile looks the target up by mangled name in the CLR context's
 * method table. For JavaScript predicates it falls back to names that split the arguments into in
 * and out parts, and marks an argument as out when the found method says so. It then emits the
 * this reference, each argument as a value or an address, and a direct call. BuildCode writes the
 * same call as text, using the unmangled name and the direction already stored on each argument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    internal class NamedPredicateCompiler : PredicateCompiler
    {
        protected internal NamedPredicateCompiler(NamedPredicate p) : base(p) { }

        protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
        {
            // The method table used below comes from the CLR context, so cgContext must be a
            // CodeGenContextCLR here.
            var cgContextCLR = cgContext as CodeGenContextCLR;
            Dictionary<string, RuleMethodBuilder> methods = cgContextCLR.Methods;

            var namedPredicate = _p as NamedPredicate;
            string mangledNameOfPredicate = namedPredicate.MangledName;

            MethodBuilderCLR methodBuilder = null;
            // A key whose value is not a MethodBuilderCLR leaves methodBuilder null, just as a
            // missing key does.
            if (methods.ContainsKey(mangledNameOfPredicate))
                methodBuilder = methods[mangledNameOfPredicate] as MethodBuilderCLR;

            // The fallback search runs only when the exact mangled name gave nothing and the
            // predicate is a JavaScript one.
            if (methodBuilder == null && namedPredicate.PredicateExpressionType == ExpressionType.JavaScript) // Check whether there is one where out parameters are given as in parameters
            {
                for (int k = 1; k <= namedPredicate.Arguments.Count; k++)
                {
                    // With three arguments, k runs from 1 to 3 and the names tried are mangled
                    // with (2, 1), (1, 2) and (0, 3).
                    var numInSignature = namedPredicate.Arguments.Count - k;
                    mangledNameOfPredicate = NamedConsequent.MangleName(namedPredicate.Name, numInSignature, k);
                    // The search throws only on the last split; earlier misses just move on to the
                    // next k.
                    if (methods.ContainsKey(mangledNameOfPredicate))
                        methodBuilder = methods[mangledNameOfPredicate] as MethodBuilderCLR;
                    else if (k == namedPredicate.Arguments.Count)
                    {
                        // When no split's name is present, the search ends with this
                        // exception after the last split has been tried.
                        throw new KeyNotFoundException("Key '" + mangledNameOfPredicate + "' was not present in dictionary.");
                    }

                    if (methodBuilder != null)  // Found
                    {
                        // We still do not know which of these args are out parameters. Determine that here based on what we found.
                        for (int i = 0; i < namedPredicate.Arguments.Count; i++)
                        {
                            // ParameterDeclarations is read in argument order, so index i of the
                            // method matches argument i of the predicate.
                            var methodParam = methodBuilder.ParameterDeclarations[i];
                            // The test is equality with Out, so a parameter carrying other
                            // attribute flags as well is not treated as out.
                            if (methodParam.Attributes == ParameterAttributes.Out)
                            {
                                // Only variable arguments are switched to Out; any other argument
                                // keeps the direction it already had.
                                if (namedPredicate.Arguments[i].Expression.IsVariable)
                                    namedPredicate.Arguments[i].ArgumentDirection = ParameterAttributes.Out;
                            }
                        }
                        // Stopping here means the first split found, the one with the most leading
                        // in-arguments, is the one used.
                        break;
                    }
                }
            }

            // This also catches a non-JavaScript miss, and a key whose value was not a
            // MethodBuilderCLR.
            if (methodBuilder == null)
                throw new ApplicationException("Named predicate " + mangledNameOfPredicate + " does not correspond to any of the known consequents. The predicate is either not defined by one of the existing rules, or the arguments of the named predicate does not match the arguments of any of the known consequents.");

            ILGenerator il = emitter.ILGenerator;

            // 1. push the this pointer on the stack
            il.Emit(OpCodes.Ldarg_0);
            // Ldarg_0 loads the instance the generated method runs on, which becomes the receiver
            // of the consequent call. Push records it in the emitter's stack count.
            emitter.Push(1);

            // 2. go thru arguments and push them as appropriate instructions
            int argNo = 0;

            // Types holds the consequent's parameter types in argument order, so argNo indexes
            // both Types and ParameterDeclarations.
            var t = methodBuilder.Parameters as TypelistCLR;
            foreach (Argument arg in namedPredicate.Arguments)
            {
                var argType = t.Types[argNo];
                if (arg.ArgumentDirection == ParameterAttributes.In)
                {
                    Type exprType = arg.Expression.ComputeType(scope);
                    // The slot type must accept the expression type. For example, an object slot
                    // takes a string expression, but a string slot rejects an object expression.
                    if (argType.IsAssignableFrom(exprType))   // Compatible types, e.g. if the slot is an object, any expression type is OK
                        arg.Expression.Compile(scope, emitter);
                    else
                        throw new RuleException(string.Format("Type mismatch when invoking a named predicate. The named predicate " + 
                            mangledNameOfPredicate + " matches a consequent " + namedPredicate.Name +
                            ", but it invokes the consequent with a value " + arg.ExpressionString +
                                    " that does not match the type of the matching consequent's " + methodBuilder.ParameterDeclarations[argNo].VarName + " parameter"));
                }
                else if (arg.Expression.IsVariable)  // Output pass by reference parameter which must be a variable
                {
                    var il_var = arg.Expression.Variables;
                    // Only the first variable name of the expression is used as the target of the
                    // out argument.
                    string var_name = il_var[0];

                    if (scope.HasParameter(var_name))
                    {
                        // IL argument 0 is this, so scope parameter i is loaded as argument i + 1.
                        int index = scope.IndexOfParameter(var_name) + 1;

                        var paramDecl = scope.GetParameter(var_name);

                        Type declType = paramDecl.ParamType;
                        // A parameter declared Out is forwarded with Ldarg as it is, and its
                        // declared type is compared directly. Any other parameter has its address
                        // taken with Ldarga, so it is compared in by-ref form.
                        if(paramDecl.ParamAttributes == ParameterAttributes.Out)
                        {
                            if (declType.IsAssignableFrom(argType))
                            {
                                il.Emit(OpCodes.Ldarg, (short)index);
                            }
                            else
                                throw new RuleException(string.Format("Type mismatch when invoking a named predicate. The named predicate " +
                                    mangledNameOfPredicate + " matches a consequent " + namedPredicate.Name +
                                    ", but it invokes the consequent with a value " + arg.ExpressionString +
                                    " that does not match the type of the matching consequent's " + 
                                    methodBuilder.ParameterDeclarations[argNo].VarName + " parameter"));
                        }
                        else
                        {
                            Type refType = declType.MakeByRefType();
                            if (refType.IsAssignableFrom(argType))
                            {
                                il.Emit(OpCodes.Ldarga, (short)index);
                            }
                            else
                                throw new RuleException(string.Format("Type mismatch when invoking a named predicate. The named predicate " +
                                mangledNameOfPredicate + " matches a consequent " + namedPredicate.Name +
                                ", but it invokes the consequent with a value " + arg.ExpressionString +
                                " that does not match the type of the matching consequent's " + 
                                    methodBuilder.ParameterDeclarations[argNo].VarName + " parameter"));
                        }
                    }
                    else if (scope.HasVariable(var_name))
                    {
                        var il_typed_var = scope.TypedVariableList.GetLocal(var_name);
                        // The local's type is compared in by-ref form because Ldloca below passes
                        // the local's address, not its value.
                        Type varType = ((Type)scope.TypedVariableList.TypeOfVariable(var_name)).MakeByRefType();  // MakeByRefType is used since this is an out parameter!
                        
                        if (varType.IsAssignableFrom(argType))
                            il.Emit(OpCodes.Ldloca, il_typed_var);
                        else
                            throw new RuleException(string.Format("Type mismatch in invoking a named predicate. The named predicate " + 
                                mangledNameOfPredicate + " matches a consequent " + namedPredicate.Name + ", but it invokes the consequent with a value " +
                                arg.ExpressionString +
                                        " that does not match the type of the matching consequent's " +
                                        methodBuilder.ParameterDeclarations[argNo].VarName + " parameter"));
                    }
                    else if (scope.HasField(var_name))
                    {
                        var ilScope = scope as ICLRScope;
                        var fieldInfo = ilScope.GetFieldInfo(var_name);
                        // Ldflda needs the owning object on the stack, so this must be loaded
                        // before the field's address is taken.
                        emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Get rule engine container reference (this)

                        // Field types come from TypedFieldsList rather than TypedVariableList;
                        // they are compared in by-ref form, as for locals.
                        Type varType = ((Type)scope.TypedFieldsList[var_name]).MakeByRefType();  // MakeByRefType is used since this is an out parameter!

                        if (varType.IsAssignableFrom(argType))
                            il.Emit(OpCodes.Ldflda, fieldInfo);
                        else
                            throw new RuleException(string.Format("Named predicate " + mangledNameOfPredicate + " matches a consequent " + namedPredicate.Name +
                                ", but it invokes the consequent with a value " + arg.ExpressionString +
                                        " that does not match the type of the matching consequent's " +
                                        methodBuilder.ParameterDeclarations[argNo].VarName + " parameter"));
                    }
                    else
                        throw new ApplicationException("Named predicate " + mangledNameOfPredicate +
                            " has a return argument " + arg.ExpressionString + " that is not properly declared");
                }
                else
                    throw new ApplicationException("Named predicate " + mangledNameOfPredicate +
                        " has an invalid return argument " + arg.ExpressionString);
                // argNo advances only after an argument is emitted; any mismatch throws and ends
                // compilation.
                argNo++;
            }

            // 3. Call the method
            il.EmitCall(OpCodes.Call, methodBuilder.MethodBuilder, null);
        }

        /// <summary>
        /// Writes the call as text into codeBuilder. For example, an in argument a and an out
        /// variable x give Name(a, followed by the qualifier and x, then " )". precalcBuilder is
        /// passed only to the base class.
        /// </summary>
        protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
        {
            base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);

            var namedPredicate = _p as NamedPredicate;
            string mangledNameOfPredicate = namedPredicate.MangledName;
            string unmangledNameOfPredicate = namedPredicate.Name;  // we'll do an invoke not through C# reflection on the compiled assembly but by following the standard convention.
            // No lookup in a method table is done here; the text relies on the plain name alone.
            codeBuilder.Append(unmangledNameOfPredicate + "(");

            int i = 1, n = namedPredicate.Arguments.Count;
            foreach (Argument arg in namedPredicate.Arguments)
            {
                // The direction stored on each argument is used as it stands; the JavaScript
                // out-detection exists only in Compile.
                if (arg.ArgumentDirection == ParameterAttributes.In)
                {
                    // An In argument whose expression is not an ICodeExpression writes nothing,
                    // though its separator is still added.
                    if (arg.Expression is ICodeExpression)
                        ((ICodeExpression)arg.Expression).BuildCode(scope, emitter, codeBuilder);
                }
                else if (arg.Expression.IsVariable)  // Output pass by reference parameter which must be a variable
                {
                    var il_var = arg.Expression.Variables;
                    string var_name = il_var[0];
                    // The qualifier text comes from the code generator, so the same call can be
                    // written in that generator's out-argument syntax.
                    codeBuilder.Append(" " + emitter.CodeGenerator.OutArgumentQualifier + " " + var_name);
                }
                else
                    throw new ApplicationException("Named predicate " + mangledNameOfPredicate +
                        " has an invalid return argument " + arg.ExpressionString);
                // With n = 3, separators follow arguments 1 and 2 only, so none trails the last
                // argument.
                if (i < n)
                    codeBuilder.Append(", ");
                i++;
            }

            codeBuilder.Append(" )");
        }
    }
}
