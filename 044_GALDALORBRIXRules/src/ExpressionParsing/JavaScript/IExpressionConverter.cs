/*
 * Declares two script-facing contracts. A converter turns one expression into another and converts
 * predicates and actions. A set of script functions covers namespace imports, loading scripts and
 * assemblies, evaluating text, and reading or setting a working directory.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public interface IExpressionConverter
    {
        IExpression ConvertExpression(IExpression source);
        void ConvertPredicate(IPredicate source);
        void ConvertAction(Action source);
    }

    public interface IScriptFunctions
    {
        void Using(string ns);
        object Include(string scriptPath);
        Assembly LoadAssembly(string asmPath);
        IExpression LoadScript(string scriptFilePath);
        IExpression Expression(string expressionString);
        object eval(string script);
        void SetWorkingDirectory(string directoryPath);
        string WorkingDirectory();
        object require(string scriptPath);
    }
}
