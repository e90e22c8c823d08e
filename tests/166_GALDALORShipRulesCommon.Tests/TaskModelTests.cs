/*
 * Tests that rule-service task trees built through the client run in process: scripts share one
 * variable scope, conditionals and loops take detached child tasks, and a failing script stops the
 * job. Each test builds tasks under the client's root, calls RunRuleService, then reads the
 * message list and script variables back from the same client. The last two tests use the helper's
 * path lookup and recursive copy directly on the built tasks, without running them.
 */
using System;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALOR.ShipRules.Common.Tests
{
    public class TaskModelTests
    {
        [Fact]
        public void ScriptsConditionalAndLoopRunInProcess()
        {
            var client = new RuleServiceClient();
            var root = client.RootTask;
            // The init script declares x, n and y here, because later scripts only assign to them
            // and an assignment to an undeclared name fails the job, as the second test shows.
            client.CreateExecuteScript(root, "init", "var x = 2; var n = 0; var y = 0;", null, false, null, false);
            // A null parent leaves the task detached, so it runs only when the conditional it is
            // handed to picks it.
            var then = client.CreateExecuteScript(null, "then", "y = x * 10;", null, false, null, false);
            var els = client.CreateExecuteScript(null, "else", "y = -1;", null, false, null, false);
            // With x = 2 the condition x > 1 holds, so only the then branch runs and y becomes 2 *
            // 10 = 20, while the else value -1 never appears.
            client.CreateConditional(root, "if", "x > 1", then, els, null, null);
            var body = client.CreateExecuteScript(null, "body", "n = n + 1;", null, false, null, false);
            // The body raises n from 0 while n < 3 holds, so it runs three times and leaves n = 3.
            client.CreateWhileCondition(root, "loop", body, "n < 3", null, null);

            client.RunRuleService(true, true, null);

            // Only error messages are checked, so other message types from the run do not fail the
            // test.
            Assert.Empty(client.GetMessages().FindAll(m => m.Type == GALDALOR.Common.MessageType.Error));
            // Script numbers may come back as a type other than double, so they are converted
            // before comparing.
            Assert.Equal(20.0, Convert.ToDouble(client.GetVariableValue("y")));
            Assert.Equal(3.0, Convert.ToDouble(client.GetVariableValue("n")));
        }

        [Fact]
        public void FailingScriptFailsTheJobIntoTheErrorList()
        {
            var client = new RuleServiceClient();
            // The name was never declared with var, so running this script fails.
            client.CreateExecuteScript(client.RootTask, "bad", "undeclared = 1;", null, false, null, false);
            client.CreateExecuteScript(client.RootTask, "after", "var after = 1;", null, false, null, false);

            client.RunRuleService(true, true, null);

            // The whole failure is one message whose description, not its text, names the script's
            // problem.
            var error = Assert.Single(client.GetMessages());
            Assert.Equal("Job has failed.", error.Text);
            Assert.Contains("undeclared", error.Description);
            // The job stops at the failing task, so the later task never runs and its variable
            // stays undefined.
            Assert.Null(client.GetVariableValue("after"));
        }

        [Fact]
        public void ForEachRunsItsBodyForEveryItem()
        {
            var client = new RuleServiceClient();
            var root = client.RootTask;
            client.CreateExecuteScript(root, "init", "var sum = 0;", null, false, null, false);
            // The index list goes from 0 by steps of 3 and stops at or before 10, giving items 0,
            // 3, 6 and 9.
            client.CreateIndexList(root, "indexes", "items", "0", "10", "3");
            // No source variable is named, so factor takes its default "2" as a double.
            client.CreateCheckInput(root, "check", null, "factor", "double", false, "2");
            var body = client.CreateExecuteScript(null, "add", "sum = sum + item * factor;", null, false, null, false);
            // Each item is bound as an int named item, so the body sums (0 + 3 + 6 + 9) * 2 = 36.
            client.CreateForEach(root, "each", true, body, "item", "int", "items", null, null);

            client.RunRuleService(true, true, null);

            Assert.Empty(client.GetMessages());
            Assert.Equal(36.0, Convert.ToDouble(client.GetVariableValue("sum")));
        }

        [Fact]
        public void AssignArgumentFallsBackToTheOptionalValue()
        {
            var client = new RuleServiceClient();
            // The variable named source does not exist, so target gets the optional value "5",
            // converted to double.
            client.CreateAssignArgument(client.RootTask, "assign", null, "target", "double", "source", "5");

            client.RunRuleService(true, true, null);

            Assert.Empty(client.GetMessages());
            Assert.Equal(5.0, Convert.ToDouble(client.GetVariableValue("target")));
        }

        [Fact]
        public void ConditionalWithoutElseIsCopied()
        {
            var client = new RuleServiceClient();
            var then = client.CreateExecuteScript(null, "then", "var y = 1;", null, false, null, false);
            // Building a conditional with a null else branch must be allowed, and copying it must
            // not fail on that null.
            var cond = client.CreateConditional(client.RootTask, "if", "1 > 0", then, null, null, null);

            var copy = Assert.IsType<Weldetec.TaskExecution.Conditional>(TaskModelHelper.CopyTaskRecursive(client.RuleService, null, cond.Task));
            Assert.Equal("then", copy.Then.Name);
            // The copy keeps the missing else branch as null instead of creating an empty task.
            Assert.Null(copy.Else);
        }

        [Fact]
        public void FindTaskFollowsThePathAndCopyKeepsTheTree()
        {
            var client = new RuleServiceClient();
            var main = client.CreateRun(client.RootTask, "Main", true, null, null);
            var calc = client.CreateExecuteScript(main, "Calc", "var z = 1;", null, false, null, false);
            var root = client.RootTask.Task;

            // The path is resolved from the root by names split on dots, so "Main.Calc" reaches
            // the script inside the run task.
            Assert.Same(calc.Task, TaskModelHelper.FindTask(root, "Main.Calc"));
            // A path naming a child that does not exist gives null instead of throwing.
            Assert.Null(TaskModelHelper.FindTask(root, "Main.Other"));

            // Copying with a null parent returns a detached tree whose children are new objects
            // with the same names.
            var copy = (Weldetec.TaskExecution.ICompositeTask)TaskModelHelper.CopyTaskRecursive(client.RuleService, null, main.Task);
            var copied = Assert.IsType<GALDALOR.BRIX.Rules.Tasks.ExecuteScript>(Assert.Single(copy.Tasks));
            Assert.Equal("Calc", copied.Name);
            // The copied child is a different object from the original task.
            Assert.NotSame(calc.Task, copied);
        }
    }
}
