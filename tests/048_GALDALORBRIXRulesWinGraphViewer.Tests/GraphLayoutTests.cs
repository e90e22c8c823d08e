/*
 * Tests the graph viewer that draws rule dependencies on a Northwoods Go document. The shared
 * input is a three-rule chain in which each premise names the consequent of the next rule.
 * RuleFinder walks that chain in both directions. GraphLayout turns a selection of rules into
 * columns of nodes, ordered left to right and joined by links. GraphColumn stacks and spaces the
 * nodes inside one column. The node classes choose their fill brush from the selection state and
 * an optional default.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;
using Northwoods.Go;
using Xunit;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer.Tests
{
    public class GraphLayoutTests
    {
        /// <summary>OkRule's premise uses IsStrong, StrongRule's premise uses IsThick: a chain with OkRule at the top.</summary>
        internal static Rulebase CreateChain()
        {
            var rulebase = new RuleEngine().RulebaseManager.CreateRulebase("Plates");
            Add(rulebase, "ThickRule", "IsThick(double t)", "t > 10", true);
            Add(rulebase, "StrongRule", "IsStrong(double t)", "IsThick(t) AND t < 50", false);
            Add(rulebase, "OkRule", "IsOk(double t)", "IsStrong(t)", true);
            return rulebase;
        }

        private static void Add(Rulebase rulebase, string name, string consequent, string premise, bool isPublic)
        {
            var rule = Rulebase.CreateRule(name, NamedConsequent.CreateConsequent(consequent, ExpressionType.RuleExpression), name, isPublic);
            // A premise that is a single call, such as IsStrong(t), becomes a NamedPredicate. The
            // column tests below depend on this when they cast OkRule's premise.
            rule.SetPremise(Predicate.CreatePredicate(premise));
            rulebase.AddRule(rule);
        }

        private static List<GraphColumn> Columns(GoDocument doc)
        {
            // Columns can sit in any layer, so every layer is flattened first. Sorting by Left
            // then gives the columns in on-screen order.
            return doc.Layers.SelectMany(l => l).OfType<GraphColumn>().OrderBy(c => c.Left).ToList();
        }

        [Fact]
        public void RuleFinderFollowsPremisesBothWays()
        {
            var rulebase = CreateChain();
            var finder = new RuleFinder();
            // Only OkRule is a root, because no other premise uses IsOk. From StrongRule, the
            // finder reaches ThickRule, whose consequent StrongRule's premise uses. From
            // ThickRule's consequent, it reaches back to StrongRule.
            Assert.Equal(new[] { "OkRule" }, finder.GetRootRules(rulebase).Keys);
            Assert.Equal(new[] { "ThickRule" }, finder.GetRulesFromConsequent(rulebase.GetRule("StrongRule"), rulebase).Select(r => r.RuleName));
            Assert.Equal(new[] { "StrongRule" }, finder.GetPredicateRulesFromConsequent(rulebase.GetRule("ThickRule").Consequent, rulebase).Select(r => r.RuleName));
        }

        [Fact]
        public void RuleRuleLayoutPutsUsersLeftAndUsedRulesRightWithLinks()
        {
            var rulebase = CreateChain();
            var doc = new GoDocument();
            var layout = new GraphLayout(Brushes.Gray);
            // Even when only StrongRule is selected, the layout also places its user OkRule to its
            // left and the rule it uses, ThickRule, to its right. Each column holds one node.
            layout.ProcessSelectedRules(new List<Rule> { rulebase.GetRule("StrongRule") }, GraphStyle.RuleRule, doc);

            var columns = Columns(doc);
            Assert.Equal(new[] { "OkRule", "StrongRule", "ThickRule" }, columns.Select(c => ((IGraphNode)c.Single()).Rule.RuleName));
            // The inequalities are strict, so neighbouring columns neither touch nor overlap.
            Assert.True(columns[0].Right < columns[1].Left && columns[1].Right < columns[2].Left);

            var links = doc.LinksLayer.OfType<GoLink>().ToList();
            Assert.Equal(2, links.Count);
            IGraphNode ok = layout.RulesOnGraph["OkRule"], strong = layout.RulesOnGraph["StrongRule"], thick = layout.RulesOnGraph["ThickRule"];
            // Each link runs from the using rule's child port to the used rule's parent port. The
            // first link joins OkRule to StrongRule, and the second ends at ThickRule.
            Assert.Same(ok.ChildPort, links[0].FromPort);
            Assert.Same(strong.ParentPort, links[0].ToPort);
            Assert.Same(thick.ParentPort, links[1].ToPort);
            var node = (GoObject)strong;
            // A child port is centred on the node's right edge, halfway down its height.
            Assert.Equal(new PointF(node.Right, node.Top + node.Height / 2), strong.ChildPort.Center);
        }

        [Fact]
        public void RuleConsequentLayoutAlternatesRuleAndPredicateColumns()
        {
            var rulebase = CreateChain();
            var doc = new GoDocument();
            var layout = new GraphLayout(null);
            // In RuleConsequent style, each premise predicate gets its own column between the rule
            // that uses it and the rule that concludes it. Three rules therefore give five columns
            // and four links.
            layout.ProcessSelectedRules(new List<Rule> { rulebase.GetRule("OkRule") }, GraphStyle.RuleConsequent, doc);

            var nodes = Columns(doc).Select(c => c.Single()).ToList();
            Assert.Equal(new[] { "OkRule", "IsStrong", "StrongRule", "IsThick", "ThickRule" },
                nodes.Select(n => n is ConsequentGraphNode cn ? cn.NamedPredicate.Name : ((IGraphNode)n).Rule.RuleName));
            // Links that lack either end are left out of the count.
            Assert.Equal(4, doc.LinksLayer.OfType<GoLink>().Count(l => l.FromPort != null && l.ToPort != null));
        }

        [Fact]
        public void ColumnSpreadsNodesAndSkipsRepeatedPredicates()
        {
            var rulebase = CreateChain();
            var column = new GraphColumn();
            var ok = rulebase.GetRule("OkRule");
            var isStrong = (NamedPredicate)ok.Premise;
            column.AddRule(rulebase.GetRule("ThickRule"));
            column.AddRule(ok);
            // Adding the same predicate for the same rule a second time adds no node, so the
            // column keeps three entries.
            column.AddPredicate(isStrong, ok, GraphStyle.RuleConsequent);
            column.AddPredicate(isStrong, ok, GraphStyle.RuleConsequent);
            Assert.Equal(3, column.Count);

            column.DistributeRulesInColumn(200);
            // Spreading three nodes over a height of 200 puts their tops at 35, 100 and 165, so
            // the tops are 65 apart.
            Assert.Equal(new[] { 35f, 100f, 165f }, column.Select(n => n.Top));
        }

        [Fact]
        public void RepeatedPredicateReturnsThePlacedNodeAndLeavesNoGap()
        {
            var rulebase = CreateChain();
            var column = new GraphColumn();
            var ok = rulebase.GetRule("OkRule");
            var isStrong = (NamedPredicate)ok.Premise;
            var placed = column.AddPredicate(isStrong, ok, GraphStyle.RuleConsequent);
            Assert.Same(placed, column.AddPredicate(isStrong, ok, GraphStyle.RuleConsequent));
            // The repeated add leaves the column height at one node's 50, so the duplicate took no
            // space.
            Assert.Equal(50, column.ColumnHeight);
        }

        [Fact]
        public void NodeColourShowsSelectionThenVisibility()
        {
            var rulebase = CreateChain();
            // A brush passed to the constructor is used as given, and UpdateBrush(true) replaces
            // it with light blue. With a null brush, a rule node falls back to gray and a
            // consequent node to linen.
            var strong = new RuleGraphNode(rulebase.GetRule("StrongRule"), 0, 0, Brushes.Olive);
            Assert.Same(Brushes.Olive, strong.Brush);
            strong.UpdateBrush(true);
            Assert.Same(Brushes.LightBlue, strong.Brush);
            Assert.Same(Brushes.Gray, new RuleGraphNode(rulebase.GetRule("StrongRule"), 0, 0, null).Brush);
            var ok = rulebase.GetRule("OkRule");
            var consequentNode = new ConsequentGraphNode(ok, (NamedPredicate)ok.Premise, 0, 0, null);
            Assert.Same(Brushes.Linen, consequentNode.Brush);
            Assert.StartsWith("Consequent Name: IsStrong", consequentNode.ToolTipText);
        }
    }
}
