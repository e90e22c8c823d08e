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
    /// Compiles an "exists" predicate: true once the child predicate is true for any element of the
    /// collection.
    /// </summary>
    internal class ExistsPredicateCompiler : PredicateCompiler
    {
        protected internal ExistsPredicateCompiler(ExistsPredicate p) : base(p) { }

        protected internal override void Compile(CodeGenContext cgContext, IScope scope, IEmitter emitter)
        {
            var childPredicate = _p.ChildPredicates[0] as Predicate;
            if (childPredicate == null)
                throw new ApplicationException("Uninitialized exists predicate: The predicate does not have a child");

            var existsPredicate = _p as ExistsPredicate;

            var pc = PredicateCompiler.NewCompiler(childPredicate);

            var varName = existsPredicate.VarName;
            var il_typed_var = scope.TypedVariableList.GetLocal(varName);
            // The iteration variable must already be declared as a local in scope.
            if (il_typed_var == null)
                throw new ApplicationException("Exists predicate: Iteration variable " + varName);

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
            existsPredicate.InCollectionExpression.Compile(scope, emitter);  // puts the *whole* collection on the stack

            // Isinst yields null for anything that is not an ICollection, including a null
            // collection, and the branch below then throws.
            ilGenerator.Emit(OpCodes.Isinst, icollType);  // to test for ICollection (including arrays)
            ilGenerator.Emit(OpCodes.Stloc, il_coll);

            // If il_coll is null, we can't iterate over it
            ilGenerator.Emit(OpCodes.Ldloc, il_coll);
            ilGenerator.Emit(OpCodes.Brtrue, loopexit);
            // The stack count is reduced here because Brtrue consumed the loaded collection.
            emitter.Pop(1);

            var cle = applicationExceptionType.GetConstructor(new Type[] {typeof(System.String)});
            ilGenerator.Emit(OpCodes.Ldstr, "Unable to cast the collection in the exists predicate to an ICollection");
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
            ilGenerator.Emit(OpCodes.Ldc_I4_0);
            ilGenerator.Emit(OpCodes.Stloc_0);
            // Jumping straight to MoveNext means an empty collection runs the body zero times and
            // returns false.
            ilGenerator.Emit(OpCodes.Br, next1);

            // 2. Loop body: invoke the consequent with the varName iteration variable

            // Position: 1st instruction after "br nextLabel"
            ilGenerator.MarkLabel(loop); // Label beginning of loop body
            ilGenerator.Emit(OpCodes.Ldloc, il_ienum);
            ilGenerator.EmitCall(OpCodes.Callvirt, miCurrentProp, null);
            // Value-type elements arrive boxed from Current and are unboxed; reference elements
            // are cast, and a wrong element type fails at run time.
            if (varType.IsValueType)
            {
                ilGenerator.Emit(OpCodes.Unbox, varType);
                ilGenerator.Emit(OpCodes.Ldobj, varType);
            }
            else
                ilGenerator.Emit(OpCodes.Castclass, varType);
            ilGenerator.Emit(OpCodes.Stloc, il_typed_var);  // stack is (now) empty

            // 3. put value for the child predicate on the stack
            // 4. or it with whatever value we have in ret_val
            pc.Compile(cgContext, scope, emitter);
            // Local 0 is taken to be the method's boolean result; it is cleared before the loop,
            // so OR-ing into it reflects only this collection's elements.
            ilGenerator.Emit(OpCodes.Ldloc_0);  // local 0 is known to be the return value.
            ilGenerator.Emit(OpCodes.Or);
            ilGenerator.Emit(OpCodes.Stloc_0);
            ilGenerator.Emit(OpCodes.Ldloc_0);
            // The first true child result leaves the loop, without calling MoveNext again.
            ilGenerator.Emit(OpCodes.Brtrue, exit);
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
            // Exactly one value, the result in local 0, is left on the stack for the caller.
            emitter.Push(1);
        }

        /// <summary>
        /// Emits the loop through the "existspredicate" template into precalcBuilder, and leaves
        /// only the result variable name in the expression text.
        /// </summary>
        protected internal override void BuildCode(CodeGenContext cgContext, IScope scope, IEmitter emitter, StringBuilder codeBuilder, StringBuilder precalcBuilder)
        {
            base.BuildCode(cgContext, scope, emitter, codeBuilder, precalcBuilder);

            var sourceCodeGenContext = cgContext as SourceCodeGenContext;

            var childPredicate = _p.ChildPredicates[0] as Predicate;
            if (childPredicate == null)
                throw new ApplicationException("Uninitialized exists predicate: The predicate does not have a child");

            var existsPredicate = _p as ExistsPredicate;
            var collectionExpressionCodeBuilder = existsPredicate.InCollectionExpression as ICodeExpression;
            if (collectionExpressionCodeBuilder == null)
            {
                string error = string.Format("No code builder available for expression {0}", existsPredicate.InCollectionExpression.Expression);
                LogUtility.Error(error, _p, LogEventTypes.OtherEvent);
                throw new ApplicationException(error);
            }

            var pc = PredicateCompiler.NewCompiler(childPredicate);

            var varName = existsPredicate.VarName;
            var varTypeName = scope.VariableDeclarations[varName].VarTypeName;

            XmlElement doc_1 = sourceCodeGenContext.TemplateHandler.InstantiateTemplateElement("existspredicate");
            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "varname", varName);
            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "vartype", sourceCodeGenContext.GetTypeId(varTypeName));

            var sb_inner1 = new StringBuilder();
            var sb_inner2 = new StringBuilder();
            // The child's own precalc goes into the template's precalc slot so it runs inside the
            // generated loop body.
            pc.BuildCode(cgContext, scope, emitter, sb_inner2, sb_inner1);  // Fill both codeBuilder and precalcBuilder
            sb_inner2.Append(";");

            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "precalc", sb_inner1.ToString());
            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "childpredicate", sb_inner2.ToString());

            var cb = new StringBuilder();
            collectionExpressionCodeBuilder.BuildCode(scope, emitter,cb);
            string collection_str = cb.ToString();

            sourceCodeGenContext.TemplateHandler.ElementSubstitution(doc_1, "collection", collection_str);
            
            string generated_doc = sourceCodeGenContext.TemplateHandler.GeneratedDocAsString(doc_1);

            precalcBuilder.Append(generated_doc);
            // The template is expected to declare result_ plus the variable name; two nested
            // predicates over the same variable name would share that name.
            codeBuilder.Append(" result_" + varName);
        }
    }
}
