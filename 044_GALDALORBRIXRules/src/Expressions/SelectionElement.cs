/*
 * Compiles a select expression into IL that walks a source collection, stores each item in a newly
 * declared iteration variable, evaluates a filter and adds matching items to a target collection.
 * The target is either the ICollection<T> given by an into clause or a new List<T>, and it is left
 * on the evaluation stack as the result. ComputeType reports that result as ICollection<T> for the
 * declared item type. EvaluateLiteral rebuilds the expression as text. Compile and EvaluateLiteral
 * locate their sub-elements through _GetSubElements, and Compile keeps the emitter's StackCounter
 * in step with every value its IL pushes or consumes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;

using com.calitha.goldparser;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Represents a collection selection element in an expression
    /// </summary>
    public class SelectionElement : Element
    {
        public SelectionElement(NonterminalToken token)
            :base(token)
        { }

        /// <summary>
        /// Determine the type returned from a Select filter expression
        /// </summary>
        public override System.Type ComputeType(IScope scope, Type inputType)
        {
            NonterminalToken ntToken = this.Token as NonterminalToken;
            Element tokenType = ntToken.Tokens[2].UserObject as Element;
            VarElement varElement = ntToken.Tokens[3].UserObject as VarElement;
            string varName = varElement.VarName;

            // The type-name token is turned into text and resolved through Scope.BindType; if the
            // name resolves to string, the result is ICollection<string>.
            string traceName = tokenType.ComputeLiteralValue(null);
            Type type = Scope.BindType(scope, traceName);
            Type collType = typeof(System.Collections.Generic.ICollection<>);
            Type returnType = collType.MakeGenericType(new Type[] { type });

            return returnType;

        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken ntToken = this.Token as NonterminalToken;
            Element varTypeElement;
            VarElement varElement;
            Element collectionElement;
            bool hasIntoCollection;
            Element intoCollectionElement;
            Element filterElement;
            // Records the emitter's stack depth on entry so that the clean-up loops below can pop
            // extra values back down to exactly this depth.
            int stackCounter = emitter.StackCounter;

            _GetSubElements(ntToken, out varTypeElement, out varElement, 
                out collectionElement, out hasIntoCollection,
                out intoCollectionElement, out filterElement);

            string traceName = varTypeElement.ComputeLiteralValue(null);
            string varName = varElement.VarName;
            // The iteration variable must be new to the scope; reusing an existing variable name
            // fails at compile time instead of emitting code.
            if (scope.TypedVariableList.HasVariable(varName))
            {
                throw new System.ApplicationException("select element: Duplicate declaration of iteration variable " + varName);
            }
            Type type = Scope.BindType(scope, traceName);
            if (type == null)
            {
                throw new TypeLoadException(
                    string.Format("Type {0} declared for iteration variable in select expression {1} could not be found", traceName, this.ComputeLiteralValue(null)));
            }

            ILGenerator ilGen = emitter.ILGenerator;

            ICLRScope clrScope = scope as ICLRScope;
            // Registering and binding the variable before the filter is compiled lets the filter
            // refer to it; loopVar is the local that each item is stored into.
            clrScope.AddVar(varName, type);

            clrScope.BindVariable(varName, emitter);
            System.Reflection.Emit.LocalBuilder loopVar = scope.TypedVariableList.GetLocal(varName);

            System.Type objType = typeof(System.Collections.ICollection);
            System.Type enumerType = typeof(IEnumerable);
            System.Type iterType = typeof(System.Collections.IEnumerator);
            System.Type disposableType = typeof(IDisposable);
            System.Type appExcType = typeof(ApplicationException);
            System.Type coll1TType = typeof(ICollection<>);
            System.Type collT = coll1TType.MakeGenericType(new Type[] { type });

            LocalBuilder sourceCollection = ilGen.DeclareLocal(objType);
            LocalBuilder sourceEnumerator = ilGen.DeclareLocal(iterType);
            LocalBuilder disposable = ilGen.DeclareLocal(disposableType);
            LocalBuilder exception = ilGen.DeclareLocal(appExcType);
            LocalBuilder boolLocal = ilGen.DeclareLocal(typeof(bool));   // For Ceq
            LocalBuilder targetCollBuilder = ilGen.DeclareLocal(collT);

            Label checkCollectionNotNull = ilGen.DefineLabel();
            Label top = ilGen.DefineLabel();
            Label bottom = ilGen.DefineLabel();
            Label fillTargetCollection = ilGen.DefineLabel();

            // Cast the source collection to an ICollection
            collectionElement.Compile(scope, emitter);
            // Isinst leaves null when the value does not implement ICollection, and a null source
            // also yields null, so both cases reach the throw below at run time.
            ilGen.Emit(OpCodes.Isinst, objType);  // For objects of type that implements the interface
            ilGen.Emit(OpCodes.Stloc, sourceCollection);
            // Stloc consumed the collection value, so the emitter's counter is reduced to match.
            emitter.Pop(1);
            ilGen.Emit(OpCodes.Ldloc, sourceCollection);
            ilGen.Emit(OpCodes.Ldnull);
            // Ceq pushes true when the collection is null; Brfalse then skips the throw for any
            // non-null collection.
            ilGen.Emit(OpCodes.Ceq);
            ilGen.Emit(OpCodes.Brfalse, checkCollectionNotNull);
            ConstructorInfo appExcConstructor = appExcType.GetConstructor(new Type[] { typeof(string) });
            ilGen.Emit(OpCodes.Ldstr, "Unable to cast the collection in the select statement to an ICollection");
            ilGen.Emit(OpCodes.Newobj, appExcConstructor);
            ilGen.Emit(OpCodes.Stloc, exception);
            ilGen.Emit(OpCodes.Ldloc, exception);
            ilGen.Emit(OpCodes.Throw);
            ilGen.MarkLabel(checkCollectionNotNull);

            MethodInfo methInfoCollObj = enumerType.GetMethod("GetEnumerator");
            MethodInfo methInfoMoveNext = iterType.GetMethod("MoveNext");
            MethodInfo methInfoGetCurrent = iterType.GetProperty("Current").GetGetMethod();
            // Add is looked up on the closed ICollection<T> so items can be added to either kind
            // of target; if no method is found, compilation stops here.
            MethodInfo methInfoCtHelperAdd = collT.GetMethod("Add");
            if (methInfoCtHelperAdd == null)
	        {
                throw new ApplicationException(string.Format("Unable to find the method ICollection<{0}>.Add", type.Name));
	        }

            // Setup the target for the selection. 
            if (hasIntoCollection && intoCollectionElement != null)
            {
                // Evaluates the ICollection<Into> instance
                intoCollectionElement.Compile(scope, emitter);
                // Castclass raises InvalidCastException at run time for a value of the wrong type
                // but lets null through. Brtrue then sends a non-null target to the loop, so only
                // a null target falls through to the ApplicationException below. Any extra values
                // the into expression pushed are popped first.
                if (emitter.StackCounter >= 1)
                {
                    ilGen.Emit(OpCodes.Castclass, collT);
                    ilGen.Emit(OpCodes.Stloc, targetCollBuilder);
                    emitter.Pop(1);
                    while (emitter.StackCounter > stackCounter)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Pop);
                        emitter.Pop(1);
                    }
                    ilGen.Emit(OpCodes.Ldloc, targetCollBuilder);
                    ilGen.Emit(OpCodes.Brtrue, fillTargetCollection);

                    // Exception time
                    ilGen.Emit(OpCodes.Ldstr, string.Format("Unable to cast the into expression in the select statement to an ICollection<{0}>",
                        type.Name));
                    ilGen.Emit(OpCodes.Newobj, appExcConstructor);
                    ilGen.Emit(OpCodes.Stloc, exception);
                    ilGen.Emit(OpCodes.Ldloc, exception);
                    ilGen.Emit(OpCodes.Throw);

                }
                else if (emitter.StackCounter == 0)
                {
                    // An into expression that leaves nothing on the stack cannot supply a target,
                    // so it is rejected at compile time.
                    throw new ApplicationException(string.Format("The expression {0} did not return any value. When doing a select into, the expression returning the target collection must return an ICollection<T>",
                        intoCollectionElement.ComputeLiteralValue(null)));
                }
            }
            else
            {
                // Create a List<T>
                Type listType = System.Type.GetType("System.Collections.Generic.List`1");
                // Without an into clause, the emitted code builds a new empty List<T> every time
                // the expression runs.
                Type listT = listType.MakeGenericType(new Type[] { type });
                ConstructorInfo listConst = listT.GetConstructor(Type.EmptyTypes);
                ilGen.Emit(OpCodes.Newobj, listConst);
                ilGen.Emit(OpCodes.Stloc, targetCollBuilder);
            }

            // Both branches meet here with the target collection already stored in
            // targetCollBuilder.
            ilGen.MarkLabel(fillTargetCollection);
            // var.GetEnumerator()
            ilGen.Emit(OpCodes.Ldloc, sourceCollection);
            ilGen.EmitCall(OpCodes.Callvirt, methInfoCollObj, null);
            ilGen.Emit(OpCodes.Stloc, sourceEnumerator);

            // The loop is tested at the bottom: the first jump goes straight to MoveNext, so an
            // empty collection never enters the body.
            ilGen.Emit(OpCodes.Br, bottom);

            ilGen.MarkLabel(top);
            // IEnumerator.Current
            ilGen.Emit(OpCodes.Ldloc, sourceEnumerator);
            ilGen.EmitCall(OpCodes.Callvirt, methInfoGetCurrent, null);
            // Current returns object. Value types are unboxed and copied with Ldobj, and reference
            // types are cast, so an item of another type throws at run time.
            if (type.IsValueType)
            {
                ilGen.Emit(OpCodes.Unbox, type);
                ilGen.Emit(OpCodes.Ldobj, type);
            } 
            else
            {
                ilGen.Emit(OpCodes.Castclass, type);  // For reference objects
            }
            ilGen.Emit(OpCodes.Stloc, loopVar);

            // Evaluate the filter
            filterElement.Compile(scope, emitter);

            // The filter leaves a bool. Brfalse consumes it and skips the Add for false, and the
            // counter is reduced afterwards to reflect that consumption.
            ilGen.Emit(OpCodes.Brfalse, bottom);
            emitter.Pop(1);  // Consumes the bool of the filter expression...

            ilGen.Emit(OpCodes.Ldloc, targetCollBuilder);
            ilGen.Emit(OpCodes.Ldloc, loopVar);
            // ICollection<T>.Add returns void, so the call pushes nothing. The loop that follows
            // pops whatever the filter left above the recorded depth.
            ilGen.EmitCall(OpCodes.Callvirt, methInfoCtHelperAdd, null);
            
            // reset intermediate pushes...
            while (emitter.StackCounter > stackCounter)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                emitter.Pop(1);
            }

            // Loop if more work
            ilGen.MarkLabel(bottom);
            // MoveNext returns true while items remain; Brtrue jumps back to the top of the body.
            ilGen.Emit(OpCodes.Ldloc, sourceEnumerator);
            ilGen.EmitCall(OpCodes.Callvirt, methInfoMoveNext, null);
            ilGen.Emit(OpCodes.Brtrue, top);
           
            // Push the target collection to the stack as the return
            ilGen.Emit(OpCodes.Ldloc, targetCollBuilder);
            // The target collection is the only value this element leaves on the stack, matching
            // the ICollection<T> that ComputeType reports.
            emitter.Push(1);
        }

        /// <summary>
        /// Rebuilds source-like text from the sub-elements. With a type Order, a variable o, a
        /// collection orders and no into clause, the output is selectObjects(Order o from orders
        /// &lt;filter&gt;).
        /// </summary>
        internal override void EvaluateLiteral(IContext context, ref StringBuilder input)
        {
            Element varTypeElement;
            VarElement varElement;
            Element collectionElement;
            bool hasIntoCollection;
            Element intoCollectionElement;
            Element filterElement;

            NonterminalToken ntToken = this.Token as NonterminalToken;
            _GetSubElements(ntToken, out varTypeElement, out varElement,
                 out collectionElement, out hasIntoCollection, 
                 out intoCollectionElement, out filterElement);

            input.Append("selectObjects(");
            varTypeElement.EvaluateLiteral(context, ref input);
            input.Append(" ");
            varElement.EvaluateLiteral(context, ref input);
            input.Append(" from ");
            collectionElement.EvaluateLiteral(context, ref input);
            if (hasIntoCollection)
            {
                input.Append(" into ");
                intoCollectionElement.EvaluateLiteral(context, ref input);
                
            }
            input.Append(" ");
            filterElement.EvaluateLiteral(context, ref input);

            input.Append(")");
        }

        private void _GetSubElements(NonterminalToken ntToken, out Element varTypeElement,
            out VarElement varElement, out Element collectionElement,
            out bool hasIntoCollection,
            out Element intoCollectionElement, out Element filterElement)
        {
            // The matched grammar rule decides whether an into clause is present, and that choice
            // shifts the filter's token position.
            hasIntoCollection = ntToken.Rule.Id == (int)ExpressionParserRule._select_filter_into_lpar_rpar;

            // Tokens 2, 3 and 5 hold the type name, the iteration variable and the source
            // collection in both rule forms.
            varTypeElement = ntToken.Tokens[2].UserObject as Element;
            varElement = ntToken.Tokens[3].UserObject as VarElement;
            collectionElement = ntToken.Tokens[5].UserObject as Element;
            intoCollectionElement = null;
            if (!hasIntoCollection)
            {
                // Without into, the filter is token 6. With into, the target is token 7 and the
                // filter is token 8.
                filterElement = ntToken.Tokens[6].UserObject as Element;
            }
            else
            {
                intoCollectionElement = ntToken.Tokens[7].UserObject as Element;
                filterElement = ntToken.Tokens[8].UserObject as FilterElement;
            }
        }
    }
}
