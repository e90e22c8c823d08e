/*
 * Runs the rule task types against a small Plate object. One task runs a script that sees its
 * input under a configured variable name. Another runs rulesets whose rule methods come from a
 * plain object, and a third wraps an already parsed expression. DualRuleTaskExecutionContext is
 * also tested as a script context: how it resolves variables, how it unbinds them, and which
 * namespaces it adds to the ones passed in.
 */
using System.Collections.Generic;
using GALDALOR.Brix.Rules.Production;
using GALDALOR.Brix.Scripting.ExecutionModel;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Tasks;
using Weldetec.TaskExecution;
using Xunit;

namespace GALDALOR.BRIX.Rules.Tasks.Tests
{
    public class RuleTaskTests
    {
        public class Plate
        {
            public double Thickness { get; set; }
            public bool Checked { get; set; }
        }

        [Fact]
        public void ScriptTaskSeesItsDataUnderTheContextName()
        {
            var plate = new Plate { Thickness = 12 };
            // The script reaches the object passed to Execute only through the name plate. Its
            // assignment to Checked is visible afterwards on that same instance.
            var task = new ScriptTask("plate.Checked = plate.Thickness > 10;", new[] { "System" }) { ContextVariableName = "plate" };
            task.Execute(plate);
            Assert.True(plate.Checked);
        }

        [Fact]
        public void RulesTaskRunsRulesetsOnItsData()
        {
            var ruleset = new Ruleset { SolutionGoal = o => ((Plate)o).Checked };
            ruleset.BindRuleMethodsForProduction(new ThicknessRules());
            var plate = new Plate();
            new ExecuteRulesTask(new List<IRuleset> { ruleset }).Execute(plate);
            Assert.True(plate.Checked);
            // Thicken refuses once Thickness reaches 10, so starting from 0 it can succeed at most
            // twice (0 → 5 → 10). An end value of 10 means both steps ran before Check set Checked
            // and met the goal.
            Assert.Equal(10, plate.Thickness);
        }

        public class ThicknessRules
        {
            /// <summary>
            /// Returns true only when it changed the plate, which happens while Thickness is below
            /// 10.
            /// </summary>
            public bool Thicken(Plate plate)
            {
                if (plate.Thickness >= 10) return false;
                plate.Thickness += 5;
                return true;
            }

            public bool Check(Plate plate)
            {
                plate.Checked = plate.Thickness >= 10;
                return plate.Checked;
            }
        }

        [Fact]
        public void TaskContextResolvesScopeVariablesThenMembersOfThis()
        {
            var context = new DualRuleTaskExecutionContext(new[] { "System" });
            IContext script = context;
            script.BindVariable("this", new Plate { Thickness = 7 });
            script.BindVariable("limit", 5.0);
            // The later reads show that the string "9" bound to Thickness is converted to 9.0 and
            // written to the bound this object, replacing 7. It is not kept as a separate string
            // variable.
            script.BindVariable("Thickness", "9");

            Assert.Equal(5.0, script.GetValue("limit"));
            Assert.Equal(9.0, ((Plate)script.GetValue("this")).Thickness);
            Assert.True(script.TryGetValue("Thickness", out object thickness));
            Assert.Equal(9.0, thickness);
            // An unknown name gives false both when reading and in SetValueIfDefined, which does
            // not create the name.
            Assert.False(script.TryGetValue("missing", out object _));
            Assert.False(script.SetValueIfDefined("missing", 1));
            Assert.Contains("GALDALOR.BRIX.Rules.Tasks", script.UsingNamespaces);
        }
    
        [Fact]
        public void UnbindVariableRemovesTheScopeVariable()
        {
            IContext script = new DualRuleTaskExecutionContext(new[] { "System" });
            script.BindVariable("limit", 5.0);
            script.UnbindVariable("limit");
            Assert.False(script.TryGetValue("limit", out object _));
            // After unbinding, the name is gone both from value lookup and from the list of
            // variable names.
            Assert.DoesNotContain("limit", script.VariableNames);
        }

        [Fact]
        public void ExecuteMadeFromAnExpressionRunsAsATask()
        {
            var expression = new JavaScriptExpression(new[] { "System" });
            expression.Parse("plate.Checked = true;");
            var plate = new Plate();
            var context = new DualRuleTaskExecutionContext(new[] { "System" });
            ((IContext)context).BindVariable("plate", plate);
            ((ITask)new Execute(expression)).Execute(context);
            // The parsed expression runs through the ITask interface in a context that holds
            // plate, so the script's assignment reaches that object.
            Assert.True(plate.Checked);
        }
    
        [Fact]
        public void DerivedTaskContextStartsWithTheDefaultNamespaces()
        {
            IContextDerivation context = new DualRuleTaskExecutionContext(new[] { "System" });
            // New with an index and a data object returns another context of the same type. That
            // context lists the task namespace in addition to any namespace added later.
            var derived = (DualRuleTaskExecutionContext)context.New(0, new Plate());
            derived.AddNamespace("System");
            Assert.Contains("GALDALOR.BRIX.Rules.Tasks", derived.UsingNamespaces);
        }
    }
}
