/*
 * Runs the JavaScript expression engine end to end. Each script is parsed, then evaluated in a new
 * execution context, and the test checks the value of the script's last expression statement.
 * Numbers with unit suffixes go through a quantity provider that reduces every length to a bare
 * factor in metres. Types from the System namespace can be created and called from scripts. One
 * node of the parse tree can be evaluated on its own, and a parse error reports the line it
 * occurred on.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Brix.Scripting;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Scripting;
using Xunit;

namespace GALDALOR.BRIX.Rules.Tests
{
    public class ScriptTests
    {
        /// <summary>Units as plain factors to metres, enough for scripts that add lengths.</summary>
        private class MetreUnits : IScriptableQuantityProvider
        {
            private static readonly Dictionary<string, double> Factors = new Dictionary<string, double> { { "m", 1.0 }, { "cm", 0.01 }, { "mm", 0.001 } };
            public object FindUnit(string unit) { return Factors.TryGetValue(unit, out double f) ? (object)f : null; }
            public object Scale(object q, double f) { return (double)q * f; }
            public object Multiply(object q1, object q2) { return (double)q1 * (double)q2; }
            public object Divide(object q1, object q2) { return (double)q1 / (double)q2; }
            public object Pow(object q, int n) { return Math.Pow((double)q, n); }
        }

        /// <summary>
        /// Parse must come before Evaluate. Each call builds a new expression and a new context, so
        /// no variable survives from one script to the next.
        /// </summary>
        private static object Run(string script)
        {
            var expression = new JavaScriptExpression(new[] { "System" }) { QuantityProvider = new MetreUnits() };
            expression.Parse(script);
            return expression.Evaluate(new JavaScriptExecutionContext());
        }

        [Fact]
        public void ArithmeticFollowsPrecedence()
        {
            Assert.Equal(7, Convert.ToInt32(Run("var a = 1; var b = a + 2 * 3; b;")));
        }

        [Fact]
        public void QuantitiesWithUnitsAdd()
        {
            // 5 m + 20 cm becomes 5 × 1.0 + 20 × 0.01 = 5.2. Comparing to 9 digits absorbs the
            // binary rounding of 0.01.
            Assert.Equal(5.2, Convert.ToDouble(Run("var length = 5 m + 20 cm; length;")), 9);
        }

        [Fact]
        public void FunctionAndLoop()
        {
            var script = "function square(x) { return x * x; }\n" +
                         "var sum = 0; var i = 0;\n" +
                         "for (i = 1; i <= 3; i++) { sum = sum + square(i); }\n" +
                         "sum;";
            // The loop calls square with i = 1, 2 and 3, so sum = 1 + 4 + 9 = 14.
            Assert.Equal(14, Convert.ToInt32(Run(script)));
        }

        [Fact]
        public void ClrObjectsAreCreatedAndCalled()
        {
            // The StringBuilder is created with "abc" and then appended with "de", so Length is 5.
            Assert.Equal(5, Convert.ToInt32(Run("var sb = new System.Text.StringBuilder(\"abc\"); sb.Append(\"de\"); sb.Length;")));
            Assert.Equal(3.0, Convert.ToDouble(Run("Math.Max(2.0, 3.0);")));
        }

        [Fact]
        public void CodeBlockRuleRunsItsCode()
        {
            var expression = new JavaScriptExpression(new[] { "System" });
            expression.Parse("Math.Max(2.0, 3.0);");
            // Depth-first walk of the parse tree that stops at the first node of the wanted rule.
            // Terminal tokens fail the cast and are skipped. The loop expects such a node to
            // exist, because Pop on an empty stack throws.
            var pending = new Stack<com.calitha.goldparser.Token>(new[] { expression.ExpressionTree.Token });
            com.calitha.goldparser.NonterminalToken codeBlock = null;
            while (codeBlock == null)
            {
                var token = pending.Pop() as com.calitha.goldparser.NonterminalToken;
                if (token == null) continue;
                if (token.Rule.Id == 48) codeBlock = token; // LeftHandSideExpression ::= <CallExpression>
                foreach (var child in token.Tokens) pending.Push(child);
            }
            // The call node evaluated alone gives the same 3.0 as the whole script.
            Assert.Equal(3.0, Convert.ToDouble(new ObjectBlockExpression(codeBlock).Evaluate(new JavaScriptExecutionContext(), null)));
        }

        [Fact]
        public void SyntaxErrorReportsItsLine()
        {
            var expression = new JavaScriptExpression();
            var ex = Assert.Throws<ScriptException>(() => expression.Parse("var a = 1;\nvar b = * 2;"));
            Assert.Equal(2, ex.Line);
            Assert.False(expression.TryParse("var = ;"));
        }
    }
}
