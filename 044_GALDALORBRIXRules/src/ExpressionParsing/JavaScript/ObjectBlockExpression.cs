using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;

using System.Collections;
using System.Reflection;
using System.Linq;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Evaluates a creation expression followed by a block, and runs the block with the created
    /// object as its context.
    /// </summary>
    public class ObjectBlockExpression : Element
    {
        public ObjectBlockExpression(com.calitha.goldparser.Token token)
            : base(token)
        {
        }

        public override object Evaluate(IContext context, object input)
        {
            object res = null;
            com.calitha.goldparser.NonterminalToken tk = this.Token as com.calitha.goldparser.NonterminalToken;
            Element elementCreationEmement = null;
            Element blockElement = null;
            bool isGenerator = false;
            switch (tk.Rule.Id)
            {
                // Rule 47 is the '[]' form, whose block result is added to the created collection;
                // rules 49 and 200 build an object only.
                case 47:
                    //Array generator
                    isGenerator = true;
                    elementCreationEmement = tk.Tokens[0].UserObject as Element;
                    blockElement = tk.Tokens[1].UserObject as Element;
                    break;
                case 49:
                    //Object generator
                    elementCreationEmement = tk.Tokens[0].UserObject as Element;
                    blockElement = tk.Tokens[1].UserObject as Element;
                    break;
                case 200:
                    //Object generator
                    elementCreationEmement = tk.Tokens[2].UserObject as Element;
                    blockElement = tk.Tokens[4].UserObject as Element;
                    break;
                case 48:
                    //Codeblock
                    // No object is created: the code runs in the caller's context.
                    return base.Evaluate(context, input);
            }
            object obj = elementCreationEmement.Evaluate(context, input);
            if (obj != null)
            {
                if (obj is Type) //If the create instance expression is a plain type, create a new instance.
                {
                    Type tp = obj as Type;
                    // A plain Type needs a public parameterless constructor; without one cni is
                    // null and Invoke throws.
                    ConstructorInfo cni = tp.GetConstructor(new Type[0]);
                    obj = cni.Invoke(new object[0]);
                }
                else if (obj is ScriptType) //If the instance/type is a ScriptType, calls its CreateInstance().
                {
                    obj = ((ScriptType)obj).CreateInstance(context, this);
                }
                IContext blockContext = null;
                // A derivable context may supply its own block context; if it returns none, it is
                // asked for a new one, and ObjectContext is the last fallback.
                if (context is IContextDerivation)
                {
                    IContextDerivation ctxDer = context as IContextDerivation;
                    blockContext = ctxDer.GetDerivedContext(obj);
                    if (blockContext == null)
                    {
                        blockContext = ((IContextDerivation)context).New(obj);
                    }
                }
                if (blockContext == null)
                {
                    blockContext = new ObjectContext(obj, context);
                }
                // BeforeEvaluateBlock runs after the block context exists but before the block, so
                // the object can prepare that context.
                if (obj is IBlockObject) //If object want to handle the event beforeEvaluateBlock
                {
                    ((IBlockObject)obj).BeforeEvaluateBlock(blockContext, this);
                }
                object evaluationResult = null;
                // An object that implements IBlockExecution runs the block itself instead of the
                // default evaluation.
                if (obj is IBlockExecution)
                {
                    evaluationResult = ((IBlockExecution)obj).EvaluateBlock(blockElement, blockContext);
                }
                else
                {
                    evaluationResult = blockElement.Evaluate(blockContext, null);
                }
                if (isGenerator) //The create instance expression is defined with '[]', which means the evaluation 
                    //result is an array or list or generator that will be added to the object.
                {
                    // IList is tested first because List.Add accepts any element type; other
                    // enumerables need a matching Add found by reflection.
                    if (obj is IEnumerable || obj is IList) //Nothing is added if the object cannot be added to, for example, a scalar.
                    {
                        //Cast the result into an enumerable object 
                        IEnumerable<object> arresult = evaluationResult as IEnumerable<object>;
                        if (arresult == null) //if no enumerator (for example no yield statement in a method body) we create one.
                        {
                            // A non-enumerable result, including null, is wrapped as a single item
                            // so it is still added.
                            arresult = new List<object> { evaluationResult };
                        }

                        if (obj is IList) //Specialized handling for IList type
                        {
                            IList lst = obj as IList;
                            foreach (object elt in arresult)
                            {
                                lst.Add(elt);
                            }
                        }
                        else //Generic IEnumerable
                        {
                            //The add method is found by checking the first evaluation result
                            //If the first item is null, Add() is not called
                            Type collType = obj.GetType();

                            object firstItem = arresult.FirstOrDefault();
                            if (firstItem != null)
                            {
                                Type firsttemType = firstItem.GetType();

                                //We only support unary Add() call so far
                                MethodInfo addMethod = collType.GetMethod("Add",
                                            new Type[] { firsttemType });
                                if (addMethod != null && addMethod.IsPublic && !addMethod.IsStatic)
                                {
                                    foreach (object eltl in arresult)
                                    {
                                        addMethod.Invoke(obj, new object[] { eltl });
                                    }
                                }

                            }
                        }
                    }
                }
                // AfterEvaluateBlock runs after any generator items are added and receives the raw
                // block result.
                if (obj is IBlockObject) //if the object wants to handle the event afterEvaluateBlock
                {
                    ((IBlockObject)obj).AfterEvaluateBlock(blockContext, this, evaluationResult);
                }
                res = obj;
            }
            else
            {
                string msg = String.Format("Expression {0} returned null", elementCreationEmement.Expression);
                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                // A null creation result is reported instead of running the block with no object.
                throw new NullReferenceException(msg);
            }
            return res;
        }
    }
}
