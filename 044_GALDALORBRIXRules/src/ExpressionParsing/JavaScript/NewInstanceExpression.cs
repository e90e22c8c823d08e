/*
 * Handles a script 'new' expression in several ways. Evaluate interprets it at runtime,
 * ComputeType reports its static result type, Compile emits IL, and EvaluateLiteral and ToScript
 * write it back out as text. Each method branches on the grammar rule id of the token. The
 * constructor finds the argument list or array expression in the parse subtree and stores them in
 * fields that the other methods read. Array expressions build an array of a bound element type,
 * with one dimension per argument. Other targets go through a ScriptType at runtime, or through a
 * bound CLR constructor in compiled code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Scripting;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class NewInstanceExpression : BlockPrefixExpression
    {
        /// <summary>
        /// Captures the scope that Evaluate later uses for type binding. For the argument-list rule
        /// it keeps the first ArgumentListElement found under the third child. For the array rule
        /// it keeps the first ArrayExpression under the second child, or else the first
        /// MemberExpression there. Any other rule id leaves all three element fields null.
        /// </summary>
        public NewInstanceExpression(com.calitha.goldparser.Token token, IScope scope)
            : base(token)
        {
            _scope = scope;
            //Find the argument list if there is.
            const int NEWINSTANCE_RULE_WITH_ARGLIST = 35;
            const int NEWINSTANCE_RULE_WITH_ARRAY = 37;
            com.calitha.goldparser.NonterminalToken tk = token as com.calitha.goldparser.NonterminalToken;
            switch (tk.Rule.Id)
            {
                case NEWINSTANCE_RULE_WITH_ARGLIST:
                    {
                        Element member = tk.Tokens[2].UserObject as Element;
                        // A missing third child leaves _arglistElement null. Compile then looks up
                        // a parameterless constructor, and Evaluate passes null to CreateInstance.
                        if (member != null)
                        {
                            List<Element> elementList = new List<Element>();
                            member.FindElements(elementList,
                                e => (e is ArgumentListElement),
                                false);
                            if (elementList.Count > 0)
                            {
                                this._arglistElement = elementList[0] as ArgumentListElement;
                            }
                        }
                    }
                    break;
                case NEWINSTANCE_RULE_WITH_ARRAY:
                    {
                        Element member = tk.Tokens[1].UserObject as Element;
                        List<Element> elementList = new List<Element>();
                        member.FindElements(elementList,
                            e => (e is ArrayExpression),
                            false);
                        if (elementList.Count > 0)
                        {
                            this._arrayExpression = elementList[0] as ArrayExpression;
                        }
                        else
                        {
                            // elementList is still empty at this point, so the MemberExpression
                            // found by this second search is at index 0.
                            member.FindElements(elementList,
                            e => (e is MemberExpression),
                            false);
                            this._memberExpression = elementList[0] as MemberExpression;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Both recognised rules share one path. An array expression builds a CLR array by
        /// reflection; otherwise the target expression is evaluated to a ScriptType that creates
        /// the instance. Type names are bound against the scope captured at construction, not
        /// against one passed in here.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object res = null;
            const int NEWINSTANCE_RULE0 = 35;
            const int NEWINSTANCE_RULE2 = 37;
            com.calitha.goldparser.NonterminalToken tk = this.Token as com.calitha.goldparser.NonterminalToken;
            switch (tk.Rule.Id)
            {
                case NEWINSTANCE_RULE0:
                case NEWINSTANCE_RULE2:
                    {
                        ScriptType scriptInstanceType = null;
                        if (this._arrayExpression != null)
                        {
                            Element arrayElement = _arrayExpression.Member;
                            string arrayElementExpr = arrayElement.Expression;
                            Type typ = Scope.TryBindType(_scope, arrayElementExpr);
                            if (typ == null)
                            {
                                string msg = String.Format("Unable to bind array element type {0} in new instance expression {1}. Are you missing a namespace declaration? Line {2}, column {3}",
                                         arrayElementExpr, this.Expression, this.LineNo, this.ColumnNo);
                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                            }
                            ArgumentListElement arrayArgsElement = _arrayExpression.ArgumentList;
                            int length = arrayArgsElement.NumberOfArguments;
                            Type arrayType = null;
                            // One argument gives a vector type (T[]), and n > 1 arguments give a
                            // multi-dimensional type of rank n. For example, two arguments over
                            // int give int[,]. Zero arguments is rejected.
                            if (length == 1)
                            {
                                arrayType = typ.MakeArrayType();
                            }
                            else if (length > 1)
                            {
                                arrayType = typ.MakeArrayType(length);
                            }
                            else
                            {
                                string msg = String.Format("Parsing error: Array expression {0} must have dimension >=1. Line {1} column {2}",
                                        this.Expression, this.LineNo, this.ColumnNo);
                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                            }
                            ArgumentList args = arrayArgsElement.Evaluate(context, null) as ArgumentList;
                            // Array types expose a constructor that takes one int per dimension,
                            // so the lookup signature is 'length' ints. For int[,] that is (int,
                            // int), and Invoke receives the evaluated sizes: {3, 4} yields a
                            // 3-by-4 array.
                            Type[] intTypes = new Type[length];
                            for (int i = 0; i < length; i++)
                            {
                                intTypes[i] = typeof(int);
                            }
                            ConstructorInfo ctorInfo = arrayType.GetConstructor(intTypes);
                            if (ctorInfo != null)
                            {
                                res = ctorInfo.Invoke(args.ArgumentValues.ToArray());
                            }
                            else
                            {
                                string msg = String.Format("Unable to find constructor of array type {0} in new instance expression {1}. Line {2}, column {3}",
                                         _arrayExpression.Expression, this.Expression, this.LineNo, this.ColumnNo);
                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                            }
                        }
                        else
                        {
                            // The second child is evaluated and cast to ScriptType. Any other
                            // result leaves scriptInstanceType null, which ends in the bind error
                            // below.
                            Element targetOrVarExpr = tk.Tokens[1].UserObject as Element;

                            scriptInstanceType = null;
                            try
                            {
                                scriptInstanceType = targetOrVarExpr.Evaluate(context, null)
                                                           as ScriptType;
                            }
                            catch (ScriptException) //Type might not be bound right now.
                            {
                                if (_arglistElement != null) //If type is unknown, we might assume it is a generic type and proceed.
                                {
                                    ArgumentList genPositionalArgs = this._arglistElement.Evaluate(context, null) as ArgumentList;
                                    // The fallback applies only when every argument's runtime type
                                    // is exactly CLRType, so the arguments are read as generic
                                    // type arguments. The bound generic type is returned wrapped
                                    // in a CLRType and is not instantiated. The break leaves the
                                    // switch directly.
                                    if (genPositionalArgs.ArgumentValues.All(a => a.GetType() == typeof(CLRType)))
                                    {
                                        Type[] typeArgs = genPositionalArgs.ArgumentValues.Select(arg => ((CLRType)arg).Type).ToArray();
                                        Type genType = Scope.TryBindGenericType(this._scope, targetOrVarExpr.Expression,
                                                                 typeArgs);
                                        if (genType != null)
                                        {
                                            res = new CLRType(genType);
                                            break;
                                        }
                                    }

                                }
                                else
                                {
                                    throw;
                                }
                            }

                            // Also reached when the target evaluated to something other than a
                            // ScriptType and no ScriptException was raised.
                            if (scriptInstanceType == null)
                            {
                                //If still unknown after checking the generic type, throw an exception
                                string msg = String.Format("Unable to bind target type {0} in new instance expression {1}. Are you missing a namespace declaration? Line {2}, column {3}",
                                             targetOrVarExpr.Expression, this.Expression, this.LineNo, this.ColumnNo);
                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                            }

                            // The argument list element, possibly null, is passed as an element
                            // rather than as evaluated values.
                            res = scriptInstanceType.CreateInstance(context, _arglistElement, this);
                        }
                    }
                    break;
                // A rule id outside the two handled ones fails with ApplicationException, not
                // ScriptException, so the message carries no line or column.
                default:
                    {
                        string msg = "Unknown parsing rule. Unable to evaluate expression " + this.Expression;
                        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                        throw new ApplicationException(msg);
                    }
            }

            return res;
        }
        /// <summary>
        /// Computes the static type without creating anything. The member-expression rule asks the
        /// member for its type-system type. The new-expression rule mirrors Evaluate's array rank
        /// rules or binds the target name. Unlike Evaluate, it binds against the scope argument,
        /// and a failed name binding returns null instead of throwing.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type tp = null;
            com.calitha.goldparser.NonterminalToken tk = this.Token as com.calitha.goldparser.NonterminalToken;
            switch (tk.Rule.Id)
            {
                case (int)RuleConstants.RULE_MEMBEREXPRESSION_NEW:
                    MemberExpression member = tk.Tokens[1].UserObject as MemberExpression;
                    tp = member.MemberType(scope).TypeSystemType as Type;
                    break;
                case (int)RuleConstants.RULE_NEWEXPRESSION_NEW:
                    if (_arrayExpression != null)
                    {
                        Element arrayElement = _arrayExpression.Member;
                        string arrayElementExpr = arrayElement.Expression;
                        Type typ = Scope.TryBindType(scope, arrayElementExpr);
                        if (typ == null)
                        {
                            string msg = String.Format("Unable to bind array element type {0} in new instance expression {1}. Are you missing a namespace declaration? Line {2}, column {3}",
                                     arrayElementExpr, this.Expression, this.LineNo, this.ColumnNo);
                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                            throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                        }
                        ArgumentListElement arrayArgsElement = _arrayExpression.ArgumentList;
                        int dim = arrayArgsElement.NumberOfArguments;
                        // Same rank rule as Evaluate: 1 argument gives T[], n > 1 gives rank n,
                        // and 0 throws.
                        if (dim == 1)
                        {
                            tp = typ.MakeArrayType();
                        }
                        else if (dim > 1)
                        {
                            tp = typ.MakeArrayType(dim);
                        }
                        else
                        {
                            string msg = String.Format("Parsing error: Array expression {0} must have dimension >=1. Line {1} column {2}",
                            this.Expression, this.LineNo, this.ColumnNo);
                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                            throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                        }
                    }
                    else
                    {
                        // The target is bound by its name text only, and a null from TryBindType
                        // is returned to the caller as is.
                        Element targetOrVarExpr = tk.Tokens[1].UserObject as Element;
                        string targetName = targetOrVarExpr.Expression;
                        tp = Scope.TryBindType(scope, targetName);
                    }
                    break;
                default:
                    {
                        string msg = "Unknown parsing rule. Unable to evaluate expression " + this.Expression;
                        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                        throw new ApplicationException(msg);
                    }
            }
            return tp;
        }

        /// <summary>
        /// The instance creation expression is translated into two parts. 
        /// The first part is the constructor argument list, and 
        /// a Newobj opcode + type of the target type.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="emitter"></param>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            // expr records which child element is compiled to push the target. tp must be resolved
            // by one of the two rules before the constructor lookup below.
            com.calitha.goldparser.NonterminalToken tk = this.Token as com.calitha.goldparser.NonterminalToken;
            Type tp = null;
            MemberExpression member = null;
            Element expr = null;
            switch (tk.Rule.Id)
            {
                case (int)RuleConstants.RULE_MEMBEREXPRESSION_NEW:
                    expr = member = tk.Tokens[1].UserObject as MemberExpression;
                    tp = member.MemberType(scope).TypeSystemType as Type;
                    // The member form fails here with its own message. The plain new form falls
                    // through to the shared null check after the switch.
                    if (tp == null)
                    {
                        string msg1 = String.Format("Unable to bind target type {0} in method call expression {1}. Are you missing a namespace declaration?",
                                     member.Expression, this.Expression);
                        LogUtility.Error(msg1, null, LogEventTypes.OtherEvent);
                        throw new ApplicationException(msg1);
                    }
                    break;
                case (int)RuleConstants.RULE_NEWEXPRESSION_NEW:
                    if (_arrayExpression != null)
                    {
                        //Array delcaration translates to newarr expression
                        Element arrayElement = _arrayExpression.Member;
                        string arrayElementExpr = arrayElement.Expression;
                        Type typ = Scope.TryBindType(scope, arrayElementExpr);
                        if (typ == null)
                        {
                            string msg = String.Format("Unable to bind array element type {0} in new instance expression {1}. Are you missing a namespace declaration? Line {2}, column {3}",
                                     arrayElementExpr, this.Expression, this.LineNo, this.ColumnNo);
                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                            throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                        }
                        ArgumentListElement arrayArgsElement = _arrayExpression.ArgumentList;
                        int length = arrayArgsElement.NumberOfArguments;
                        // The size arguments are emitted first, so they sit on the stack when
                        // newarr or the array constructor runs.
                        arrayArgsElement.Compile(scope, emitter);

                        // newarr pops one length and pushes the array, a net change of zero, so no
                        // stack adjustment is recorded before returning.
                        if (length == 1)
                        {
                            emitter.ILGenerator.Emit(OpCodes.Newarr, typ);
                            return;
                        }
                        else if (length > 1)
                        {
                            Type arrayType = typ.MakeArrayType(length);
                            Type[] intTypes = new Type[length];
                            for (int i = 0; i < length; i++)
                            {
                                intTypes[i] = typeof(int);
                            }
                            ConstructorInfo ctorInfo = arrayType.GetConstructor(intTypes);
                            if (ctorInfo != null)
                            {
                                emitter.ILGenerator.Emit(OpCodes.Newobj, ctorInfo);
                                // Newobj consumes 'length' ints and pushes one array, and
                                // Pop(length - 1) records that net drop. For example, rank 3 pops
                                // 2.
                                emitter.Pop(length - 1);
                                return;
                            }
                            else
                            {
                                string msg = String.Format("Parsing error: Unable to get proper array constructor for type {0} in array expression {1} Line {2} column {3}",
                                 arrayType.Name, this.Expression, this.LineNo, this.ColumnNo);
                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                            }
                        }
                        else
                        {
                            string msg = String.Format("Parsing error: Array expression {0} must have dimension >=1. Line {1} column {2}",
                            this.Expression, this.LineNo, this.ColumnNo);
                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                            throw new ScriptException(msg, this.LineNo, this.ColumnNo);
                        }
                    }
                    else
                    {
                        // Non-array targets are resolved by name only. The element is kept in expr
                        // so that it is compiled below.
                        expr = tk.Tokens[1].UserObject as Element;
                        string targetName = expr.Expression;
                        tp = Scope.TryBindType(scope, targetName);
                    }
                    break;
                default:
                    {
                        string msg = "Unknown parsing rule. Unable to evaluate expression " + this.Expression;
                        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                        throw new ApplicationException(msg);
                    }
            }
            if (tp == null)
            {
                string msg1 = ComputeLiteralValue(null);
                throw new ApplicationException("Unable to determine the target type of the expression " + msg1);
            }
            Type[] argTypes;
            // The constructor is picked by the static types that the argument list reports. With
            // no argument list, a public parameterless constructor is sought.
            ConstructorInfo cni = _GetConstructorInfo(tp, _arglistElement, scope, out argTypes);
            if (cni == null)
            {
                string msg1 = ComputeLiteralValue(null);
                throw new ApplicationException("Unable to find the type constructor of the expression " + msg1);
            }
            expr.Compile(scope, emitter);
            //If the type expression is in fact a ScriptType then there'll be an additional
            //evaluate call to retrieve the underlying System.Type. (but the normal pop by 1 from Call opcode will happen)

            if (argTypes.Length > 0)
            {
                ParameterInfo[] parInfo = cni.GetParameters();
                int parLength = parInfo.GetLength(0);
                if (parLength > 0)
                {
                    // The chosen constructor's parameters, with the index of the last one and the
                    // argument types, are handed to the argument list before its IL is emitted.
                    _arglistElement.SetParameterInfo(parLength - 1, parInfo, argTypes);
                }
                _arglistElement.Compile(scope, emitter);
            }
            emitter.ILGenerator.Emit(OpCodes.Newobj, cni);
            int stackdiff = 0;
            int popLength = cni.GetParameters().GetLength(0);
            // Net effect of Newobj is n arguments popped and one object pushed. A parameterless
            // constructor gives +1 and Push(1), one parameter gives 0 and no call, and three
            // parameters give -2 and Pop(2).
            stackdiff = -popLength+1; //pop constructor arguments, push the result
            if (stackdiff > 0)
            {
                emitter.Push(stackdiff);
            }
            else if (stackdiff < 0)
            {
                emitter.Pop(-stackdiff);
            }
        }

        /// <summary>
        /// Appends " new ", then the literal form of the target. Only for the member-expression
        /// rule does it also append the argument list. Other rules append just the keyword.
        /// </summary>
        internal override void EvaluateLiteral(IContext context, ref StringBuilder input)
        {
            com.calitha.goldparser.NonterminalToken tk = this.Token as com.calitha.goldparser.NonterminalToken;
            input.Append(" new ");
            switch (tk.Rule.Id)
            {
                case (int)RuleConstants.RULE_MEMBEREXPRESSION_NEW:
                    {
                        Element member = tk.Tokens[1].UserObject as Element;
                        member.EvaluateLiteral(context, ref input);
                        Element argList = tk.Tokens[2].UserObject as Element;
                        argList.EvaluateLiteral(context, ref input);
                    }
                    break;
                case (int)RuleConstants.RULE_NEWEXPRESSION_NEW:
                    {
                        Element member = tk.Tokens[1].UserObject as Element;
                        member.EvaluateLiteral(context, ref input);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same shape as EvaluateLiteral, but reads the children through GetSubElement and writes
        /// to a ScriptBuilder.
        /// </summary>
        public override void ToScript(ScriptBuilder scriptBuilder)
        {
            com.calitha.goldparser.NonterminalToken tk = this.Token as com.calitha.goldparser.NonterminalToken;
            scriptBuilder.Append(" new ");
            switch (tk.Rule.Id)
            {
                case (int)RuleConstants.RULE_MEMBEREXPRESSION_NEW:
                    {
                        Element member = GetSubElement(1);
                        member.ToScript(scriptBuilder);
                        Element argList = GetSubElement(2);
                        argList.ToScript(scriptBuilder);
                    }
                    break;
                case (int)RuleConstants.RULE_NEWEXPRESSION_NEW:
                    {
                        Element member = GetSubElement(1);
                        member.ToScript(scriptBuilder);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns null when no public instance constructor accepts the argument types.
        /// argumentTypes is always assigned, as an empty array when there is no argument list.
        /// </summary>
        private ConstructorInfo _GetConstructorInfo(Type targetType, ArgumentListElement arlistElement,
                                IScope scope, out Type[] argumentTypes)
        {
            List<Type> argTypes = new List<Type>();
            if (arlistElement != null)
            {
                arlistElement.GetTypeList(scope, null, argTypes);
                argumentTypes = argTypes.ToArray();
            }
            else
            {
                argumentTypes = new Type[0];
            }
            ConstructorInfo ctorInfo = targetType.GetConstructor(argumentTypes);
            return ctorInfo;
        }
        /// <summary>
        /// Scope captured at construction. Only Evaluate binds types against it; ComputeType and
        /// Compile use the scope they are given.
        /// </summary>
        private IScope _scope;
        private ArgumentListElement _arglistElement;
        MemberExpression _memberExpression;
        ArrayExpression _arrayExpression;

    }
}
