using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using System.Collections;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    /// <summary>
    /// Compiles a "for all" predicate: true only if the child predicate is true for every element
    /// of the collection.
    /// </summary>
    internal class ForAllPredicateCompiler : PredicateCompiler
    {
        protected internal ForAllPredicateCompiler(ForAllPredicate p) : base(p) { }

        protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
        {
            var childPredicate = _p.ChildPredicates[0] as Predicate;
            if (childPredicate == null)
                throw new ApplicationException("Uninitialized forall predicate: The predicate does not have a child");

            var forAllPredicate = _p as ForAllPredicate;

            var pc = PredicateCompiler.NewCompiler(childPredicate);

            var varName = forAllPredicate.VarName;
            var il_typed_var = scope.TypedVariableList.GetLocal(varName);
            if (il_typed_var == null)
                throw new ApplicationException("Forall predicate: Iteration variable " + varName);

            var varType = scope.TypedVariableList.TypeOfVariable(varName) as Type;
                        
            var ilGenerator = emitter.ILGenerator;

            // We need the following
                                    
            Type icollType = typeof(System.Collections.ICollection);
            Type ienumType = typeof(System.Collections.IEnumerable);
            Type ienumratorType = typeof(System.Collections.IEnumerator);
            Type idisposableType = typeof(System.IDisposable);
            Type applicationExceptionType = typeof(System.ApplicationException);
            
            var il_coll = ilGenerator.DeclareLocal(icollType);
            var il_ienum = ilGenerator.DeclareLocal(ienumratorType);
            var il_idisposable = ilGenerator.DeclareLocal(idisposableType);
            var il_apperrorvar = ilGenerator.DeclareLocal(applicationExceptionType);
            
            // Loop labels
            Label loop = ilGenerator.DefineLabel();
            Label next1 = ilGenerator.DefineLabel();
            Label loopexit = ilGenerator.DefineLabel();
            Label exit = ilGenerator.DefineLabel();

            // 0. Load the entire collection (expression) into a local variable
            forAllPredicate.InCollectionExpression.Compile( scope, emitter);  // puts the *whole* collection on the stack

            // A non-ICollection or null collection becomes null and causes the
            // ApplicationException below.
            ilGenerator.Emit(OpCodes.Isinst, icollType);  // to test for ICollection (including arrays)
            ilGenerator.Emit(OpCodes.Stloc, il_coll);

            // If il_coll is null, we can't iterate over it
            ilGenerator.Emit(OpCodes.Ldloc, il_coll);
            ilGenerator.Emit(OpCodes.Brtrue, loopexit);
            emitter.Pop(1);

            var cle = applicationExceptionType.GetConstructor(new Type[] {typeof(System.String)});
            ilGenerator.Emit(OpCodes.Ldstr, "Unable to cast the collection in the forall predicate to an ICollection");
            ilGenerator.Emit(OpCodes.Newobj, cle);
            ilGenerator.Emit(OpCodes.Stloc, il_apperrorvar);
            ilGenerator.Emit(OpCodes.Ldloc, il_apperrorvar);
            ilGenerator.Emit(OpCodes.Throw);
            
            ilGenerator.MarkLabel(loopexit);

            // 1. Get an iterator object for this IEnumerable supporting the ICollection interface

            MethodInfo miGetEnumerator = ienumType.GetMethod("GetEnumerator");
            MethodInfo miMoveNext = ienumratorType.GetMethod("MoveNext");
            MethodInfo miCurrentProp = ienumratorType.GetProperty("Current").GetGetMethod();
            
            ilGenerator.Emit(OpCodes.Ldloc, il_coll);
            ilGenerator.EmitCall(OpCodes.Callvirt, miGetEnumerator, null);  // this method does not preturn bool, so no ret value pop
            ilGenerator.Emit(OpCodes.Stloc, il_ienum);
            // For an empty collection the loop body never runs and the result in local 0 stays
            // true.
            ilGenerator.Emit(OpCodes.Ldc_I4_1);
            ilGenerator.Emit(OpCodes.Stloc_0);
            ilGenerator.Emit(OpCodes.Br, next1);

            // 2. Loop body: invoke the consequent with the varName iteration variable

            // Position: 1st instruction after "br nextLabel"
            ilGenerator.MarkLabel(loop); // Label beginning of loop body
            ilGenerator.Emit(OpCodes.Ldloc, il_ienum);
            ilGenerator.EmitCall(OpCodes.Callvirt, miCurrentProp, null);
            if (varType.IsValueType)
            {
                ilGenerator.Emit(OpCodes.Unbox, varType);
                ilGenerator.Emit(OpCodes.Ldobj, varType);
            }
            else
                ilGenerator.Emit(OpCodes.Castclass, varType);
            ilGenerator.Emit(OpCodes.Stloc, il_typed_var);  // stack is (now) empty                    
            
            // 3. put value for the child predicate on the stack
            pc.Compile(cgContext, scope, emitter);                
            // Unlike exists, the child result overwrites local 0 rather than being combined with
            // it.
            ilGenerator.Emit(OpCodes.Stloc_0);  // local 0 is known to be the return value.
            ilGenerator.Emit(OpCodes.Ldloc_0);
            // The first false child result exits with false in local 0; otherwise the last
            // element's result remains.
            ilGenerator.Emit(OpCodes.Brfalse, exit);
            emitter.Pop(1);

            // This label is between 2 and 3 since it a jump in to where we enumerate            
            ilGenerator.MarkLabel(next1);  // Label start ienumerator

            // 5. if ( ienum.MoveNext() ) goto loop
            ilGenerator.Emit(OpCodes.Ldloc, il_ienum);
            ilGenerator.EmitCall(OpCodes.Callvirt, miMoveNext, null);  // this method does preturn bool, so no ret value pop
            ilGenerator.Emit(OpCodes.Brtrue, loop);
            
            // 6. Exit: return the value of ret_val - presumably the return status of the function
            ilGenerator.MarkLabel(exit);
            ilGenerator.Emit(OpCodes.Ldloc_0);
            // One boolean is left on the stack as the predicate's value.
            emitter.Push(1);
        }

        /// <summary>
        /// Builds source for the loop from the "forallpredicate" template; the message on a missing
        /// child still names the exists predicate.
        /// </summary>
        protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
        {
            base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);

            var sourceCodeGenContext = cgContext as SourceCodeGenContext;

            var childPredicate = _p.ChildPredicates[0] as Predicate;
            if (childPredicate == null)
                throw new ApplicationException("Uninitialized exists predicate: The predicate does not have a child");

            var forAllPredicate = _p as ForAllPredicate;
            var collectionExpressionCodeBuilder = forAllPredicate.InCollectionExpression as ICodeExpression;
            if (collectionExpressionCodeBuilder == null)
            {
                string error = string.Format("No code builder available for expression {0}", forAllPredicate.InCollectionExpression.Expression);
                LogUtility.Error(error, _p, LogEventTypes.OtherEvent);
                throw new ApplicationException(error);
            }

            var pc = PredicateCompiler.NewCompiler(childPredicate);

            var varName = forAllPredicate.VarName;
            var varTypeName = scope.VariableDeclarations[varName].VarTypeName;

            XmlElement doc_1 = sourceCodeGenContext.TemplateHandler.InstantiateTemplateElement("forallpredicate");
            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "varname", varName);
            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "vartype", sourceCodeGenContext.GetTypeId(varTypeName));

            var sb_inner1 = new StringBuilder();
            var sb_inner2 = new StringBuilder();
            // The child's expression goes to sb_inner2 and its precalc to sb_inner1, matching the
            // parameter order codeBuilder then precalcBuilder.
            pc.BuildCode(cgContext, scope, emitter, sb_inner2, sb_inner1);  // Fill both codeBuilder and precalcBuilder
            sb_inner2.Append(";");

            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "precalc", sb_inner1.ToString());
            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "childpredicate", sb_inner2.ToString());

            var cb = new StringBuilder();
            collectionExpressionCodeBuilder.BuildCode(scope, emitter, cb);
            string collection_str = cb.ToString();

            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "collection", collection_str);
            
            string generated_doc = sourceCodeGenContext.TemplateHandler.GeneratedDocAsString(doc_1);

            precalcBuilder.Append(generated_doc);
            // The expression value is the result variable named after the iteration variable,
            // which the template is expected to declare.
            codeBuilder.Append(" result_" + varName);
        }
    }
}
