/*
 * Engine contract from rulebase source to execution. It loads rulebases from a file, XML or text,
 * validates the loaded ones, compiles types, evaluates predicates with arguments, gets and sets
 * variables, and saves the assembly to a file.
 */
namespace GALDALOR.BRIX.Rules.Runtime {
    using System;
    using System.Xml;
    using System.Collections.Generic;

    public interface IRuleEngine {
        IRuleRuntimeServices RuntimeServices {get; set;}
        CompileOptions CompileOptions {get;}

        /// <summary>
        /// Loaders come in single and list-returning forms, so a file or a text may yield more than
        /// one rulebase.
        /// </summary>
        Rulebase LoadRulebaseFromFile(string path);
        List<Rulebase> LoadRulebasesFromFile (string path);
        Rulebase LoadRulebaseFromXml(XmlDocument ruleXml);
        List<Rulebase> LoadRulebasesFromText(string rulebaseText);
        bool ValidateAllLoadedRulebases(bool forceValidation);

        object Compile(string assemblyName, string typeName);
        /// <summary>
        /// Unlike Compile, this takes a parent type and interface types for the compiled type.
        /// </summary>
        object CompileExtension(string assemblyName, string typeName, Type parentType, Type[] interfaceTypes);

        bool EvaluatePredicate(string predicateString, object[] args);
        void SetVariable(string variableName, object value);
        object GetVariable(string variableName);
        void SaveAssemblyToFile(string assemblyPath);

        IList<string> UsingNamespaces {get;}
    }
}
