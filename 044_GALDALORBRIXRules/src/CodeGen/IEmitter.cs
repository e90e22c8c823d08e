/*
 * Declares the contracts for code generation. An emitter can write MSIL through its TypeBuilder
 * and ILGenerator, or, when its CurrentEmitterType is CodeGenerator, write source text through an
 * ICodeGenerator. That generator puts literals, operators, blocks, delimiters, power operations
 * and foreach loops into a StringBuilder. The emitter also keeps a stack count.
 */
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.XPath;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    #region Interfaces
    /// <summary>
    /// Values start at 1, so a zero OperatorChoice matches no named member.
    /// </summary>
    public enum OperatorChoice
    {
        LogicalAnd = 1,
        LogicalOr = 2,
        LogicalNot = 3
    }

    public interface ICodeGenerator
    {
        string EmitLiteral(object literal);
        void BeginSimplePredicate(StringBuilder codeBuilder);
        void EmitStatementDelimiter(StringBuilder codeBuilder);
        string Operator(OperatorChoice op);
        string OutArgumentQualifier { get; }
        string GetOutArgumentDeclaration(string typeName);
        string GetGlobalMethod(string methodName, string argList, Element argListElement);
        void EmitArrayDimensionDelimiter(StringBuilder codeBuilder);
        void EmitPowerOperation(StringBuilder codeBuilder, string x, string y);
        void BeginBlock(StringBuilder codeBuilder);
        void EndBlock(StringBuilder codeBuilder);

        /// <summary>
        /// Takes the scope and emitter along with the parse elements for the collection, the
        /// statements and the filter, plus an indent string for the generated text.
        /// </summary>
        void EmitForeachBlock(IScope scope, IEmitter emitter, StringBuilder codeBuilder,
            string iterationVariableType, string iterationVariableName,
            Element collectionExpression, Element statements, Element filter, string indent);
    }

    public enum EmitterType
    {
        MSIL,
        CodeGenerator
    }
    public interface IEmitter
    {
        #region Fields
        TypeBuilder TypeBuilder { get; set; }
        ILGenerator ILGenerator { get; set; }
        ICodeGenerator CodeGenerator { get; }
        EmitterType CurrentEmitterType { get; set; }
        #endregion

        MethodAttributes MethodAttributes { get; }

        /// <summary>
        /// Push and Pop each default to one item per call and return an int, while StackCounter
        /// reads the current count.
        /// </summary>
        int StackCounter { get; }
        int Push(int nItems = 1);
        int Pop(int nItems = 1);
    }
    #endregion
}
