/*
 * Tests the rule language through interpreted evaluation by ExpressionParser against a Context,
 * rule headers, functions compiled by RuleEngine, a transacted JavaScript context, saving and
 * renaming rule objects without a named consequent, and JavaScript expressions. Evaluate parses
 * and then evaluates a single expression. RunCompiled builds a rulebase holding one function,
 * compiles it and calls it by name. RulePlate gives the expressions a field, a decimal field and a
 * property to reach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Scripting;
using Xunit;

namespace GALDALOR.BRIX.Rules.Tests
{
    public class RulePlate
    {
        public double Width = 2;
        /// <summary>
        /// Decimal, so assigning the int 4 at 541 must convert it to 4m.
        /// </summary>
        public decimal Amount;
        public double Thickness { get; set; } = 3;
    }

    public class RuleExpressionAndFunctionTests
    {
        /// <summary>
        /// A fresh parser for each call; Parse has to come before Evaluate.
        /// </summary>
        private static object Evaluate(string text, Context context)
        {
            var parser = new ExpressionParser();
            parser.Parse(text);
            return parser.Evaluate(context);
        }

        [Fact]
        public void RuleExpressionsEvaluateOperatorsCallsAndConstructions()
        {
            var context = new Context();
            context.BindVariable("a", 1.25m);
            context.BindVariable("b", 2.25m);
            context.BindVariable("n", 5L);
            context.BindVariable("s", "abc");
            context.BindVariable("x", 2.7);
            var map = new Dictionary<string, string> { { "k", "v" } };
            context.BindVariable("d", map);

            // Decimal operands stay decimal: 1.25 + 2.25 gives 3.5m.
            Assert.Equal(3.5m, Evaluate("a + b", context));
            Assert.Equal(true, Evaluate("a != b", context));
            // like takes a regular expression: "^ab" matches "abc".
            Assert.Equal(true, Evaluate("s like \"^ab\"", context));
            Assert.Equal(-5L, Evaluate("-n", context));
            Assert.Equal("ABC", Evaluate("s.ToUpper()", context));
            // int() rounds rather than truncating: 2.7 gives 3.
            Assert.Equal(3, Evaluate("int(x)", context));
            Assert.Equal(DateTime.Today, Evaluate("currentdate()", context));
            Assert.Equal("", Evaluate("new System.Text.StringBuilder(null)", context).ToString());
            // := assigns through the indexer of the bound dictionary, so the test's map itself
            // sees the null.
            Evaluate("d[\"k\"] := null", context);
            Assert.Null(map["k"]);

            var nullLiteral = new ExpressionParser();
            nullLiteral.Parse("null");
            // A bare null literal types as object.
            Assert.Equal(typeof(object), nullLiteral.ComputeType(null));
        }

        [Fact]
        public void RuleHeaderGivesNameAndPriority()
        {
            // The header parses with or without a leading public, and the priority string "5"
            // becomes the int 5.
            foreach (var text in new[] { "public [Name=\"R1\", priority=\"5\"]: IsBig(double v) => v > 10;",
                                         "[Name=\"R1\", priority=\"5\"]: IsBig(double v) => v > 10;" })
            {
                var parser = new ExpressionParser();
                parser.Parse(text);
                var header = parser.FindElements(e => e is RuleHeaderElement, true).Cast<RuleHeaderElement>().Single();
                Assert.Equal("R1", header.RuleName);
                Assert.Equal(5, header.Priority);
            }
        }

        /// <summary>
        /// Counts calls so each rulebase built by RunCompiled gets a distinct name.
        /// </summary>
        private static int _rulebases;

        private static object RunCompiled(string type, string definition, string action, string value, params object[] args)
        {
            var engine = new RuleEngine();
            var name = "Expressions" + (++_rulebases);
            var rulebase = engine.RulebaseManager.CreateRulebase(name);
            // The function name is the text before the first '('; "Sq(int v)" gives Sq, stored as
            // SqFunction and called as Sq.
            var functionName = definition.Substring(0, definition.IndexOf('('));
            var function = Rulebase.CreateFunction(functionName + "Function", NamedConsequent.CreateFunctionDef(type, definition), "", true);
            if (action != null) function.AddTrueAction(new Action(action, ExpressionType.RuleExpression));
            function.ValueExpressionString = value;
            rulebase.AddFunction(function);
            engine.Compile(name + "Rules", name);
            return engine.EvaluateFunction(functionName, args);
        }

        [Fact]
        public void CompiledFunctionsRun()
        {
            const string plate = "GALDALOR.BRIX.Rules.Tests.RulePlate";
            // ^ is a power here: 3 ^ 2 + 1 gives 10.
            Assert.Equal(10, RunCompiled("int", "Sq(int v)", null, "v ^ 2 + 1", 3));
            Assert.Equal(3, RunCompiled("int", "Rounded(double v)", null, "int(v)", 2.7));
            Assert.Equal(DateTime.Today.Year, RunCompiled("int", "Year()", null, "currentdate().Year"));
            Assert.Equal(2.0, RunCompiled("double", "Width(" + plate + " p)", null, "p.Width", new RulePlate()));
            Assert.Equal(7, RunCompiled("object", "First(System.Collections.IList l)", null, "l[0]", new ArrayList { 7 }));
            Assert.Equal("z", RunCompiled("object", "Store(System.Collections.IList l)", "l[0] := \"z\"", "l[0]", new ArrayList { 7 }));
            // The bool array is wrapped in object[] so that params passes it as one argument
            // instead of spreading it out.
            Assert.Equal(true, RunCompiled("bool", "Flag(bool[] f)", "f[0] := true", "f[0]", new object[] { new bool[1] }));
            var target = new RulePlate();
            RunCompiled("double", "Pay(" + plate + " p, int v)", "p.Amount := v", "p.Width", target, 4);
            Assert.Equal(4m, target.Amount);
        }

        [Fact]
        public void CompiledIfWithAndWithoutElseRuns()
        {
            const string pick = "Pick(System.Collections.ArrayList l, int v)";
            var list = new ArrayList();
            // if without else yields its value when true and null when false; at 552, v = 3 takes
            // the else branch, so "b" is added.
            Assert.Same(list, RunCompiled("object", pick, null, "if (v > 5) l", list, 7));
            Assert.Null(RunCompiled("object", pick, null, "if (v > 5) l", list, 3));
            RunCompiled("int", pick, "if (v > 5) l.Add(\"a\"); else l.Add(\"b\")", "l.Count", list, 3);
            Assert.Equal("b", list[0]);
        }

        /// <summary>
        /// A minimal IContext over a dictionary: GetValue gives null for unknown names, and
        /// SetValueIfDefined changes only names already bound.
        /// </summary>
        private class PlainContext : IContext
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            public object GetValue(string name) { object v; _values.TryGetValue(name, out v); return v; }
            public bool TryGetValue(string name, out object value) { return _values.TryGetValue(name, out value); }
            public bool HasVariable(string name) { return _values.ContainsKey(name); }
            public IEnumerable<string> VariableNames { get { return _values.Keys; } }
            public void BindVariable(string name, object value) { _values[name] = value; }
            public bool SetValueIfDefined(string name, object value) { if (!HasVariable(name)) return false; _values[name] = value; return true; }
            public void UnbindVariable(string name) { _values.Remove(name); }
            public IList<string> UsingNamespaces { get; set; }
            public IContext New() { return new PlainContext(); }
        }

        [Fact]
        public void TransactionWithoutCallbacksCommits()
        {
            var inner = new PlainContext();
            var transacted = new TransactedJavaScriptExecutionContext(inner);
            transacted.BeginTransaction();
            transacted.BindVariable("a", 1);
            transacted.EndTransaction();
            // Without callbacks, EndTransaction passes the bound variable through to the inner
            // context.
            Assert.Equal(1, inner.GetValue("a"));
        }

        [Fact]
        public void ObjectsWithoutConsequentLoadAndRename()
        {
            var rulebase = new RuleEngine().RulebaseManager.CreateRulebase("NoConsequent");
            var function = Rulebase.CreateFunction("Bare", NamedConsequent.CreateFunctionDef("double", "Bare(double w)"), "", true);
            function.ValueExpressionString = "w";
            // With the named consequent removed, the type has to be set directly; saving and
            // loading the file must keep "double".
            function.RemoveNamedConsequent(function.Consequent.MangledName);
            function.Type = "double";
            rulebase.AddFunction(function);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                Assert.True(rulebase.Save(path, out string msg), msg);
                Assert.Equal("double", new RuleEngine().LoadRulebaseFromFile(path).GetFunction("Bare").Type);
            }
            finally
            {
                File.Delete(path);
            }

            var rule = Rulebase.CreateRule("Renamed", NamedConsequent.CreateConsequent("IsX(double a)", ExpressionType.RuleExpression), "", true);
            rule.RemoveNamedConsequent(rule.Consequent.MangledName);
            rule.AddVariable(new Vardec("q", "double"));
            // The rename must leave the variable findable under its new name, q2.
            rule.UpdateVariableDeclaration("q", "q2", null, null, null, null);
            Assert.True(rule.HasVariable("q2"));
        }

        [Fact]
        public void ScriptReadsMembersOfThisAndKeepsBareReturn()
        {
            var context = new JavaScriptExecutionContext();
            // Binding this lets the script read Thickness without qualifying it: 3 + 1 gives 4.
            context.BindVariable("this", new RulePlate());
            var script = new JavaScriptExpression(new[] { "System" });
            script.Parse("Thickness + 1;");
            Assert.Equal(4.0, Convert.ToDouble(script.Evaluate(context)));

            var function = new JavaScriptExpression();
            function.Parse("function f(x) { if (x > 1) return; x = 2; }");
            // A bare return with no value must survive in the literal text of the expression tree.
            Assert.Contains("return", function.ExpressionTree.ComputeLiteralValue(null));
        }
    }
}
