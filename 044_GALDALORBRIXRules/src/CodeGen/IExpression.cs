/*
 * Declares the expression contracts. An IExpression is parsed from source, reports its variables,
 * syntax and computed type, and can either be evaluated against an IContext or compiled into an
 * emitter within a scope. ICodeExpression adds building source text into a StringBuilder.
 * IExpressionEvents lets callers register delegates for new instances, array and variable
 * assignments, property changes, method calls and statement execution.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    public interface ICodeExpression : IExpression
    {
        void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder);
    }

    public interface IExpression
    {
        IList<string> Variables { get; }
        void Parse(string source);
        /// <summary>
        /// This overload is marked obsolete, so any call to it draws a compiler warning that points
        /// to Parse(string).
        /// </summary>
        [Obsolete(@"Use the Parse(string) method instead")]
        void Parse(string source, ExpressionType expressionType);
        void RenameVariable(string varName, string newVarName);
        string Expression { get; }
        object Evaluate(IContext context);
        Type ComputeType(IScope scope);
        void Compile(IScope scope, IEmitter emitter);
        bool IsVariable { get; }
        ExpressionType ExpressionType { get; }
        bool UseDispatcher { get; set; }
    }

    public interface IExpressionEvents
    {
        void NotifyOnNewInstanceOfType(NewInstanceCreated callback);

        void NotifyBeforeArrayElementAssigned(BeforeArrayElementAssigned callback);
        void NotifyOnArrayElementAssigned(OnArrayElementAssigned callback);

        void NotifyBeforeVariableAssigned(BeforeVariableAssigned callback);
        void NotifyOnVariableAssigned(VariableAssigned callback);

        void NotifyBeforePropertyChanged(BeforeInstancePropertyChanged callback);
        void NotifyOnPropertyChanged(InstancePropertyChanged callback);

        void NotifyBeforeStaticPropertyChanged(BeforeStaticPropertyChanged callback);
        void NotifyOnStaticPropertyChanged(StaticPropertyChanged callback);
            
        void NotifyBeforeMethodExecuted(BeforeInstanceMethodExecute callback);
        void NotifyOnMethodExecuted(InstanceMethodExecuted callback);

        void NotifyBeforeStaticMethodExecuted(BeforeStaticMethodExecute callback);
        void NotifyOnStaticMethodExecuted(StaticMethodExecuted callback);

        /// <summary>
        /// The two statement callbacks are the only ones whose delegates return bool.
        /// </summary>
        void NotifyBeforeStatementExecute(BeforeStatementExecute callback);
        void NotifyOnStatementExecuted(OnStatementExecuted callback);
    }
}
