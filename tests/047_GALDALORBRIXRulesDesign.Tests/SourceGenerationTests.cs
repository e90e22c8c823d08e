/*
 * Builds small rulebases in a RuleEngine, passes them to the C# and C++ code generators, and
 * checks the text those generators write. The C# output is compiled in memory with
 * CSharpCodeProvider. The test then creates the compiled class by its namespace-qualified name and
 * calls it through reflection, so the rule logic is checked as it runs. The C++ output is only
 * searched for expected fragments, because nothing here compiles it. Every generator is set up the
 * same way: cast its CodeGenContext to the language-specific type, set the class name and the
 * writers, then call Generate with the rulebase manager.
 */
using System.CodeDom.Compiler;
using System.IO;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Runtime;
using Microsoft.CSharp;
using Xunit;

namespace GALDALOR.BRIX.Rules.Design.Tests
{
    public class SourceGenerationTests
    {
        /// <summary>Two rules concluding IsLarge: plates between 10 and 100, and from 1000.</summary>
        private static RuleEngine CreateGeometry()
        {
            var engine = new RuleEngine();
            var rulebase = engine.RulebaseManager.CreateRulebase("Geometry");
            var large = Rulebase.CreateRule("LargeRule", NamedConsequent.CreateConsequent("IsLarge(double a)", ExpressionType.RuleExpression), "Large plates", true);
            large.SetPremise(new AtomicPredicate("a > 10 && a < 100"));
            rulebase.AddRule(large);
            var huge = Rulebase.CreateRule("HugeRule", NamedConsequent.CreateConsequent("IsLarge(double a)", ExpressionType.RuleExpression), "Huge plates", true);
            huge.SetPremise(new AtomicPredicate("a >= 1000"));
            rulebase.AddRule(huge);
            return engine;
        }

        [Fact]
        public void RulebaseGeneratesCSharpThatCompilesAndRuns()
        {
            var engine = CreateGeometry();

            var generator = new CodeGeneratorCSharp("", null);
            var context = (CodeGenContextCSharp)generator.CodeGenContext;
            context.ClassName = "GeometryRules";
            context.Namespace = "Generated";
            context.GeneratorVersion = 2;
            // The StringWriter collects the whole generated file. That text is compiled below and
            // is also printed if compilation fails.
            var source = new StringWriter();
            context.CodeWriter = source;
            generator.Generate(engine.RulebaseManager);

            // GenerateInMemory gives an assembly whose types can be created at once, with no
            // output file to clean up.
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateInMemory = true }, source.ToString());
            // If compilation fails, the assertion message shows the first compiler error followed
            // by the full generated source.
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Count > 0 ? results.Errors[0].ToString() : "") + "\n" + source);
            object rules = results.CompiledAssembly.CreateInstance("Generated.GeometryRules");
            var isLarge = rules.GetType().GetMethod("IsLarge");
            // 12.0 satisfies the first premise (10 < a < 100) and 2000.0 the second (a ≥ 1000).
            // 500.0 falls between the two ranges and gives false.
            Assert.Equal(true, isLarge.Invoke(rules, new object[] { 12.0 }));
            Assert.Equal(true, isLarge.Invoke(rules, new object[] { 2000.0 }));
            Assert.Equal(false, isLarge.Invoke(rules, new object[] { 500.0 }));
        }
    
        [Fact]
        public void RulebaseGeneratesCppHeaderAndCode()
        {
            var engine = CreateGeometry();
            // The C++ generator writes to two writers. Declarations go to the header writer and
            // definitions to the code writer, and the code file includes a header named after the
            // class.
            var generator = new CodeGeneratorCpp("", null);
            var context = (CodeGenContextCpp)generator.CodeGenContext;
            context.ClassName = "GeometryRules";
            var header = new StringWriter();
            var code = new StringWriter();
            context.HeaderWriter = header;
            context.CodeWriter = code;
            generator.Generate(engine.RulebaseManager);

            Assert.Contains("class GeometryRules", header.ToString());
            Assert.Contains("bool IsLarge(double a);", header.ToString());
            Assert.Contains("#include \"GeometryRules.h\"", code.ToString());
            Assert.Contains("bool GeometryRules::IsLarge(double a)", code.ToString());
            // The premise text is copied unchanged into the method body as an assignment to
            // result.
            Assert.Contains("result = a > 10 && a < 100;", code.ToString());
        }

        [Fact]
        public void StringLiteralKeepsItsQuotesAndBackslashesInGeneratedSource()
        {
            var engine = new RuleEngine();
            var rulebase = engine.RulebaseManager.CreateRulebase("Files");
            var rule = Rulebase.CreateRule("NamedRule", NamedConsequent.CreateConsequent("IsNamed(string s)", ExpressionType.RuleExpression), "", true);
            // At run time the rule text reads s == "c:\\plates \"aft\"", a literal with an escaped
            // backslash and escaped quotes. The generated C# must keep those escapes, so that the
            // compiled method compares s against c:\plates "aft".
            rule.SetPremise(new AtomicPredicate("s == \"c:\\\\plates \\\"aft\\\"\""));
            rulebase.AddRule(rule);

            var generator = new CodeGeneratorCSharp("", null);
            var context = (CodeGenContextCSharp)generator.CodeGenContext;
            context.ClassName = "FileRules";
            context.Namespace = "Generated";
            context.GeneratorVersion = 2;
            var source = new StringWriter();
            context.CodeWriter = source;
            generator.Generate(engine.RulebaseManager);
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateInMemory = true }, source.ToString());
            Assert.False(results.Errors.HasErrors, (results.Errors.Count > 0 ? results.Errors[0].ToString() : "") + "\n" + source);
            object rules = results.CompiledAssembly.CreateInstance("Generated.FileRules");
            Assert.Equal(true, rules.GetType().GetMethod("IsNamed").Invoke(rules, new object[] { "c:\\plates \"aft\"" }));

            var cppGenerator = new CodeGeneratorCpp("", null);
            var cppContext = (CodeGenContextCpp)cppGenerator.CodeGenContext;
            cppContext.ClassName = "FileRules";
            // Only the code file is inspected here, so the header is written to a writer that is
            // never read.
            cppContext.HeaderWriter = new StringWriter();
            var code = new StringWriter();
            cppContext.CodeWriter = code;
            cppGenerator.Generate(engine.RulebaseManager);
            // The C++ code carries the same literal as a wide string, with an L prefix and the
            // backslash and quote escapes exactly as in the rule text.
            Assert.Contains("L\"c:\\\\plates \\\"aft\\\"\"", code.ToString());
        }

        [Fact]
        public void StringAndCharLiteralsWithLineBreaksAndQuotesCompileInGeneratedSource()
        {
            var engine = new RuleEngine();
            var rulebase = engine.RulebaseManager.CreateRulebase("Labels");
            var rule = Rulebase.CreateRule("LabelRule", NamedConsequent.CreateConsequent("IsLabel(string s, char c)", ExpressionType.RuleExpression), "", true);
            // At run time the rule text reads s == "aft\r\nfore" && (c == '\'' || c == '\\'). The
            // string contains a CR LF pair, and the two char literals are an escaped single quote
            // and an escaped backslash.
            rule.SetPremise(new AtomicPredicate("s == \"aft\\r\\nfore\" && (c == '\\'' || c == '\\\\')"));
            rulebase.AddRule(rule);

            var generator = new CodeGeneratorCSharp("", null);
            var context = (CodeGenContextCSharp)generator.CodeGenContext;
            context.ClassName = "LabelRules";
            context.Namespace = "Generated";
            context.GeneratorVersion = 2;
            var source = new StringWriter();
            context.CodeWriter = source;
            generator.Generate(engine.RulebaseManager);
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateInMemory = true }, source.ToString());
            Assert.False(results.Errors.HasErrors, (results.Errors.Count > 0 ? results.Errors[0].ToString() : "") + "\n" + source);
            object rules = results.CompiledAssembly.CreateInstance("Generated.LabelRules");
            var isLabel = rules.GetType().GetMethod("IsLabel");
            // Either character satisfies the inner disjunction. The third call fails on the string
            // alone, because a space is not CR LF.
            Assert.Equal(true, isLabel.Invoke(rules, new object[] { "aft\r\nfore", '\'' }));
            Assert.Equal(true, isLabel.Invoke(rules, new object[] { "aft\r\nfore", '\\' }));
            Assert.Equal(false, isLabel.Invoke(rules, new object[] { "aft fore", '\'' }));

            var cppGenerator = new CodeGeneratorCpp("", null);
            var cppContext = (CodeGenContextCpp)cppGenerator.CodeGenContext;
            cppContext.ClassName = "LabelRules";
            cppContext.HeaderWriter = new StringWriter();
            var code = new StringWriter();
            cppContext.CodeWriter = code;
            cppGenerator.Generate(engine.RulebaseManager);
            // Each literal must appear in the C++ code in its escaped form rather than as raw
            // control or quote characters.
            Assert.Contains("L\"aft\\r\\nfore\"", code.ToString());
            Assert.Contains("'\\''", code.ToString());
            Assert.Contains("'\\\\'", code.ToString());
        }
    }
}
