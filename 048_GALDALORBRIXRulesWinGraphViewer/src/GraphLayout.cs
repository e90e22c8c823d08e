/*
 * Builds the rule graph as a doubly linked chain of GraphColumn objects that grows left and right
 * from a central column, then positions, spaces and links the nodes in a GoDocument.
 * ProcessSelectedRules is the entry point: it places each selected rule centrally, recursively
 * fills parent columns to the left and child columns to the right, then spaces nodes vertically,
 * chains column positions from the head, assigns ports and draws links. rulesOnGraph and
 * consequentsOnGraph map rule and predicate names to placed nodes and stop a name being placed
 * twice. GraphStyle decides whether columns hold only rules or alternate rules and predicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Northwoods.Go;
using System.Drawing;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public class GraphLayout
    {
        /// <summary>
        /// The starting column of the chain. It holds the selected rules and keeps the default
        /// NodeTypeInColumn, RuleGraphNode.
        /// </summary>
        GraphColumn centralColumn = null;

        /// <summary>
        /// headColumn is replaced by each column made through AddParentColumn, and tailColumn by
        /// each one made through AddChildColumn. New columns are only attached to a column with no
        /// neighbour on that side, so these stay the ends of the chain.
        /// </summary>
        private GraphColumn headColumn = null;
        private GraphColumn tailColumn = null;

        List<GraphColumn> graphColumns = null;

        /// <summary>
        /// Starts at 100 for the central column and grows by 100 for each added column, so two
        /// parent columns and one child column give 400. It is not derived from drawn widths.
        /// </summary>
        int totalWidth = 0;

        /// <summary>
        /// The tallest column Height seen during ProcessSelectedRules, used as the target height
        /// when spacing nodes.
        /// </summary>
        float maxColumnSize = 0;
        Dictionary<string, IGraphNode> rulesOnGraph;
        /// <summary>
        /// Maps a predicate name to its predicate node; DrawConnections looks up link targets here.
        /// </summary>
        Dictionary<string, IGraphNode> consequentsOnGraph;
        GraphStyle currentGraphStyle;
        private Brush _privateRuleColour;

        public GraphLayout(Brush privateRuleColour)
        {
            _privateRuleColour = privateRuleColour;
            centralColumn = new GraphColumn();
            centralColumn.PrivateRuleColour = _privateRuleColour;
            headColumn = centralColumn;
            tailColumn = centralColumn;
            totalWidth = 100;
            graphColumns = new List<GraphColumn>();
            graphColumns.Add(centralColumn);
            rulesOnGraph = new Dictionary<string, IGraphNode>();
            consequentsOnGraph = new Dictionary<string, IGraphNode>();
        }

        public int GraphWidth
        {
            get { return totalWidth; }
        }

        /// <summary>
        /// The list of rules that are actually graphed.
        /// </summary>
        public Dictionary<string, IGraphNode> RulesOnGraph
        {
            get { return rulesOnGraph; }
        }

        /// <summary>
        /// Processes the selected rules, layouts the colunmns and rules and draws the rules in the graph document.
        /// </summary>
        /// <param name="rules">The selected rules</param>
        /// <param name="graphStyle">The graph style</param>
        /// <param name="graphDocument">The graph document that the graph should be drawn on.</param>
        public void ProcessSelectedRules(List<Rule> rules, GraphStyle graphStyle, GoDocument graphDocument)
        {
            this.currentGraphStyle = graphStyle;
            // Only rulesOnGraph is recreated here, and every placement checks it first, so each
            // rule name is placed at most once per call.
            rulesOnGraph = new Dictionary<string, IGraphNode>();

            graphDocument.Add(centralColumn);
            float width = graphDocument.Size.Width;
            // The cast applies before the division, so a width of 801.6 becomes 801 and then 400
            // by integer division.
            centralColumn.HorizontalPosition = (int)width / 2;

            maxColumnSize = 0;
            foreach (Rule rule in rules)
            {
                RuleFinder finder = new RuleFinder();
                List<Rule> rulesFound = new List<Rule>();
                finder.GetPredicateRulesFromConsequent(rule.Consequent, rule.Rulebase);
                // A selected rule that is already placed, for example as a parent or child of an
                // earlier selected rule, is not added again to the central column.
                if (!rulesOnGraph.ContainsKey(rule.RuleName))
                {
                    IGraphNode graphNode = centralColumn.AddRule(rule);
                    rulesOnGraph.Add(rule.RuleName, graphNode);
                }

                // Both directions are laid out again for every selected rule, starting from the
                // central column. Later rules reuse the columns made earlier and extend the chain
                // only where new nodes appear.
                LayoutParentColumns(centralColumn, graphDocument, rule.Rulebase);
                LayoutChildColumns(centralColumn, graphDocument, rule.Rulebase);
                // Walks from the current head, so columns added for this rule are included.
                // maxColumnSize is reset before the loop and ends as the maximum over all columns.
                GetMaximumColumnSize(headColumn);
            }
            if (maxColumnSize > 0)
            {
                // Every column is spaced to the tallest column's height; this step is skipped when
                // that height is zero.
                DistributeRulesInColumns(headColumn, maxColumnSize);
            }

            // Positions are chained rightwards from the head, so when parent columns exist the
            // central column is repositioned too and its midpoint placement is overridden.
            LayoutColumns(headColumn, false); //Arrange right
            // Ports are centred on node Bounds at the moment they are assigned, so DrawPorts must
            // follow both positioning steps, and DrawConnections needs those ports to attach
            // links.
            DrawPorts(headColumn);
            DrawConnections(headColumn, graphDocument, graphStyle);
        }

        /// <summary>
        /// Recursive walk along RightColumn links from the given column, keeping the largest
        /// GoGroup Height in maxColumnSize.
        /// </summary>
        private void GetMaximumColumnSize(GraphColumn column)
        {
            if (column.Height > maxColumnSize)
            {
                maxColumnSize = column.Height;
            }
            if (column.RightColumn != null)
            {
                GetMaximumColumnSize(column.RightColumn);
            }
        }

        /// <summary>
        /// Distributes rules within the column to make the graph look aesthetically pleasing.
        /// </summary>
        /// <param name="graphColumn"></param>
        /// <param name="maxSize"></param>
        private void DistributeRulesInColumns(GraphColumn graphColumn, float maxSize)
        {
            // GraphColumn spreads nodes with equal gaps. For a target of 200 and three nodes it
            // takes 200 minus 3 times 20, which is 140, splits that into 4 gaps of 35, and sets
            // tops at 35, 100 and 165 using a step of 30 per node.
            graphColumn.DistributeRulesInColumn(maxSize);
            if (graphColumn.RightColumn != null)
            {
                DistributeRulesInColumns(graphColumn.RightColumn, maxSize);
            }
        }

        /// <summary>
        /// Draws the connection and link ports for each rule in the column. Continues into the next column.
        /// </summary>
        /// <param name="graphColumn">The column to start from</param>
        private void DrawPorts(GraphColumn graphColumn)
        {
            // A column with a left neighbour gives every node a new ParentPort, and one with a
            // right neighbour gives a ChildPort. Every node must be an IGraphNode, because the
            // explicit cast throws otherwise.
            if (graphColumn.LeftColumn != null)
            {
                foreach (GoObject node in graphColumn)
                {
                    IGraphNode gn = (IGraphNode)node;
                    if (gn != null)
                    {
                        gn.ParentPort = new NamedPort();
                    }
                }

            }
            if (graphColumn.RightColumn != null)
            {
                foreach (GoObject node in graphColumn)
                {
                    IGraphNode gn = (IGraphNode)node;
                    if (gn != null)
                    {
                        gn.ChildPort = new NamedPort();
                    }
                }

                // Recursion follows RightColumn, so starting from the head covers every column.
                DrawPorts(graphColumn.RightColumn);
            }
        }

        /// <summary>
        /// Draws the connection between rules.
        /// </summary>
        /// <param name="graphColumn"></param>
        /// <param name="graphDocument"></param>
        /// <param name="graphStyle"></param>
        private void DrawConnections(GraphColumn graphColumn, GoDocument graphDocument, GraphStyle graphStyle)
        {
            // Only columns with a right neighbour emit links; targets are found through the name
            // maps, not by position.
            if (graphColumn.RightColumn != null)
            {

                RuleFinder ruleFinder = new RuleFinder();
                foreach (IGraphNode node in graphColumn)
                {
                    List<Rule> rulesWithPredicate = new List<Rule>();
                    switch (graphStyle)
                    {
                        case GraphStyle.RuleRule:
                            // In RuleRule style the node is linked to each rule that
                            // GetConsequentsOfPredicate returns for its premise, but only when
                            // that rule is on the graph.
                            ruleFinder.GetConsequentsOfPredicate(node.Rule.Premise, node.Rule.Rulebase, rulesWithPredicate);
                            foreach (Rule rule in rulesWithPredicate)
                            {
                                if (rulesOnGraph.ContainsKey(rule.RuleName))
                                {
                                    DrawConnection(node, rulesOnGraph[rule.RuleName], graphDocument);
                                }
                            }
                            break;

                        case GraphStyle.RuleConsequent:

                            switch (graphColumn.NodeTypeInColumn)
                            {
                                case GraphColumn.GraphNodeType.RuleGraphNode:
                                    List<NamedPredicate> predicateList = new List<NamedPredicate>();
                                    // In a rule column the target predicate node is looked up by
                                    // name in consequentsOnGraph, so every premise predicate must
                                    // have been placed during layout or the dictionary indexer
                                    // throws.
                                    ruleFinder.GetAllNamedPredicatesOfRule(node.Rule.Premise, predicateList);
                                    rulesWithPredicate = new List<Rule>();
                                    foreach (NamedPredicate predicate in predicateList)
                                    {
                                        ruleFinder.GetConsequentsOfPredicate(predicate, node.Rule.Rulebase, rulesWithPredicate);
                                        foreach (Rule rule in rulesWithPredicate)
                                        {
                                            DrawConnection(node, consequentsOnGraph[predicate.Name], graphDocument);
                                        }
                                    }
                                    break;
                                case GraphColumn.GraphNodeType.ConsequentGraphNode:
                                    rulesWithPredicate = new List<Rule>();
                                    // In a predicate column the node is linked to each rule
                                    // returned for its NamedPredicate; rules that are not on the
                                    // graph are written to the console instead.
                                    ruleFinder.GetConsequentsOfPredicate(node.NamedPredicate, node.Rule.Rulebase, rulesWithPredicate);
                                    foreach (Rule rule in rulesWithPredicate)
                                    {
                                        if (rulesOnGraph.ContainsKey(rule.RuleName))
                                        {
                                            DrawConnection(node, rulesOnGraph[rule.RuleName], graphDocument);
                                        }
                                        else
                                        {
                                            System.Console.WriteLine(rule.RuleName);
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            // This recursion sits outside the block above, so the walk continues to the tail.
            if (graphColumn.RightColumn != null)
            {
                DrawConnections(graphColumn.RightColumn, graphDocument, graphStyle);
            }
        }

        /// <summary>
        /// Recursively move the columns around to make the graph aesthetically pleasing.
        /// </summary>
        /// <param name="column">The column to move</param>
        /// <param name="IsParentLayout">True if layout left, false for layout right</param>
        public void LayoutColumns(GraphColumn column, bool IsParentLayout)
        {
            // With IsParentLayout false, each right neighbour goes at this column's left plus its
            // width plus an 80 gap: a column at 100 that is 220 wide puts the next one at 400.
            // With true, the left neighbour goes at this column's left minus this column's width
            // minus 80.
            float horizontalPosition = 0;
            if (IsParentLayout)
            {
                if (column.LeftColumn != null)
                {
                    horizontalPosition = column.HorizontalPosition;
                    horizontalPosition -= column.Width;
                    horizontalPosition -= 80;
                    column.LeftColumn.HorizontalPosition = horizontalPosition;
                    LayoutColumns(column.LeftColumn, IsParentLayout);
                }
            }
            else
            {
                if (column.RightColumn != null)
                {
                    horizontalPosition = column.HorizontalPosition;
                    horizontalPosition += column.Width;
                    horizontalPosition += 80;
                    column.RightColumn.HorizontalPosition = horizontalPosition;
                    LayoutColumns(column.RightColumn, IsParentLayout);
                }
            }
        }

        /// <summary>
        /// Draws the consequent column of rules
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="parentColumn"></param>
        public void DrawParentColumnConsequents(List<Rule> rules, GraphColumn parentColumn)
        {
            // Places the premise predicates of each rule in the parent column. A name already in
            // consequentsOnGraph is skipped, so a predicate node keeps the rule it was first
            // created with.
            List<NamedPredicate> predicates = null;
            foreach (Rule rule in rules)
            {
                predicates = new List<NamedPredicate>();
                RuleFinder ruleFinder = new RuleFinder();
                ruleFinder.GetAllNamedPredicatesOfRule(rule.Premise, predicates);
                foreach (NamedPredicate predicate in predicates)
                {
                    if (!consequentsOnGraph.ContainsKey(predicate.Name))
                    {
                        consequentsOnGraph.Add(predicate.Name, parentColumn.AddPredicate(predicate, rule, currentGraphStyle));
                    }
                }
            }
        }

        /// <summary>
        /// Draws the rules column of rules   
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="column"></param>
        /// <param name="graphStyle"></param>
        public void DrawParentColumnRules(List<Rule> rules, GraphColumn column, GraphStyle graphStyle)
        {
            // Each rule is added once across the whole graph; a rule already in any column stays
            // where it is.
            foreach (Rule rule in rules)
            {
                if (!rulesOnGraph.ContainsKey(rule.RuleName))
                {
                    rulesOnGraph.Add(rule.RuleName, column.AddRule(rule));
                }
            }
        }

        /// <summary>
        /// Adds a parent graph column to the head column.
        /// </summary>
        /// <returns></returns>
        public GraphColumn AddParentColumn()
        {
            // Only creates and counts the column; GetParentColumn links it into the chain.
            GraphColumn newColumn = new GraphColumn();
            newColumn.PrivateRuleColour = _privateRuleColour;

            totalWidth = totalWidth + 100;
            headColumn = newColumn;
            return newColumn;
        }

        /// <summary>
        /// Adds a child column to the tail column
        /// </summary>
        /// <returns></returns>
        public GraphColumn AddChildColumn()
        {
            GraphColumn newColumn = new GraphColumn();
            newColumn.PrivateRuleColour = _privateRuleColour;

            totalWidth = totalWidth + 100;
            tailColumn = newColumn;
            return newColumn;
        }

        /// <summary>
        /// Lays out the parent columns - the columns to the left of the graph. It lays them out by finding rules or consequents depending on the
        /// graph style and then creating new columns and then calls itself recursively until all rules / consequents are placed.
        /// </summary>
        /// <param name="graphColumn">The starting column</param>
        /// <param name="graphDocument">The graph document the graph will be drawn in.</param>
        /// <param name="rulebase">The rulebase that the rule / consequent was found in</param>
        public void LayoutParentColumns(GraphColumn graphColumn, GoDocument graphDocument, Rulebase rulebase)
        {
            RuleFinder ruleFinder = new RuleFinder();
            List<Rule> rules = new List<Rule>();
            // The parent column is fetched or created before anything is placed, so an empty
            // column is attached even when nothing goes into it. That empty column is never added
            // to the document.
            GraphColumn parentColumn = GetParentColumn(graphColumn);

            switch (currentGraphStyle)
            {
                case GraphStyle.RuleRule:
                    foreach (GoObject node in graphColumn)
                    {
                        if (node is IGraphNode)
                        {
                            IGraphNode graphNode = node as IGraphNode;
                            // In RuleRule style, every rule returned for each node's consequent
                            // goes into the parent column.
                            rules = ruleFinder.GetPredicateRulesFromConsequent(graphNode.Rule.Consequent, rulebase);
                            DrawParentColumnRules(rules, parentColumn, currentGraphStyle);
                        }
                    }
                    break;
                case GraphStyle.RuleConsequent:
                    // In RuleConsequent style the columns alternate type; GetParentColumn sets the
                    // parent's type from this column's type when it creates it.
                    switch (parentColumn.NodeTypeInColumn)
                    {
                        case GraphColumn.GraphNodeType.ConsequentGraphNode:
                            foreach (GoObject node in graphColumn)
                            {
                                if (node is IGraphNode)
                                {
                                    IGraphNode graphNode = node as IGraphNode;
                                    // From a rule column to a predicate column: the premise
                                    // predicates of the rules found for each node's consequent
                                    // become predicate nodes.
                                    rules = ruleFinder.GetPredicateRulesFromConsequent(graphNode.Rule.Consequent, rulebase);
                                    DrawParentColumnConsequents(rules, parentColumn);
                                }
                            }
                            break;
                        case GraphColumn.GraphNodeType.RuleGraphNode:
                            // From a predicate column to a rule column: the rule each predicate
                            // node was created with is placed in the parent column, unless that
                            // rule is already on the graph.
                            rules = new List<Rule>();
                            foreach (GoObject node in graphColumn)
                            {
                                if (node is IGraphNode)
                                {
                                    IGraphNode graphNode = node as IGraphNode;
                                    rules.Add(graphNode.Rule);
                                }
                            }
                            DrawParentColumnRules(rules, parentColumn, currentGraphStyle);
                            break;
                    }
                    break;
            }
            // Recursion continues only while the parent column holds nodes; the walk stops at the
            // first column that is empty after this pass.
            if (parentColumn.Count > 0)
            {
                graphDocument.Add(parentColumn);
                LayoutParentColumns(parentColumn, graphDocument, rulebase);
            }

        }

        /// <summary>
        /// Gets the parent column for the graph. Creates the column if needed.
        /// </summary>
        /// <param name="graphColumn"></param>
        /// <returns></returns>
        public GraphColumn GetParentColumn(GraphColumn graphColumn)
        {
            GraphColumn parentColumn = null;
            if (graphColumn.LeftColumn != null)
            {
                parentColumn = graphColumn.LeftColumn;
            }
            else
            {
                parentColumn = AddParentColumn();
                graphColumn.LeftColumn = parentColumn;
                parentColumn.RightColumn = graphColumn;

                // In RuleRule style, new columns keep the default RuleGraphNode type. In
                // RuleConsequent style the type flips from this column's type, so from the central
                // rule column the chain reads predicate, rule, predicate outwards.
                if (currentGraphStyle == GraphStyle.RuleConsequent)
                {
                    if (graphColumn.NodeTypeInColumn == GraphColumn.GraphNodeType.RuleGraphNode)
                    {
                        graphColumn.LeftColumn.NodeTypeInColumn = GraphColumn.GraphNodeType.ConsequentGraphNode;
                    }
                    else
                    {
                        graphColumn.LeftColumn.NodeTypeInColumn = GraphColumn.GraphNodeType.RuleGraphNode;
                    }
                }
            }
            return graphColumn.LeftColumn;
        }

        /// <summary>
        /// Lays out the child columns - the columns to the right of the graph.
        /// It lays them out by finding rules or consequents depending on the 
        /// graph style and then creating new columns and then calls itself recursively until all rules / consequents are placed.
        /// </summary>
        /// <param name="graphColumn">The starting column</param>
        /// <param name="graphDocument">The graph document the graph will be drawn in.</param>
        /// <param name="rulebase">The rulebase that the rule / consequent is associated with.</param>
        public void LayoutChildColumns(GraphColumn graphColumn, GoDocument graphDocument, Rulebase rulebase)
        {
            RuleFinder ruleFinder = new RuleFinder();
            List<Rule> rules = new List<Rule>();
            // Mirrors LayoutParentColumns on the right side; the child column is created and
            // linked first, even if it stays empty.
            GraphColumn childColumn = GetChildColumn(graphColumn, currentGraphStyle);

            switch (currentGraphStyle)
            {
                case GraphStyle.RuleRule:
                    foreach (GoObject node in graphColumn)
                    {
                        if (node is IGraphNode)
                        {
                            IGraphNode graphNode = node as IGraphNode;
                            // In RuleRule style, the rules that GetRulesFromConsequent returns for
                            // each node's rule are placed to the right.
                            rules = ruleFinder.GetRulesFromConsequent(graphNode.Rule, rulebase);
                            DrawChildColumnRules(rules, childColumn);
                        }
                    }
                    break;
                case GraphStyle.RuleConsequent:
                    switch (childColumn.NodeTypeInColumn)
                    {
                        case GraphColumn.GraphNodeType.ConsequentGraphNode:
                            List<NamedPredicate> predicates = new List<NamedPredicate>();
                            foreach (GoObject node in graphColumn)
                            {
                                if (node is IGraphNode)
                                {
                                    IGraphNode graphNode = node as IGraphNode;
                                    // The same predicates list is passed for every node. Each name
                                    // not yet in consequentsOnGraph becomes a node carrying the
                                    // rule of the node being processed.
                                    ruleFinder.GetAllNamedPredicatesOfRule(graphNode.Rule.Premise, predicates);
                                    DrawChildColumnRules(predicates, graphNode.Rule, childColumn);
                                }
                            }
                            break;
                        case GraphColumn.GraphNodeType.RuleGraphNode:
                            foreach (GoObject node in graphColumn)
                            {
                                if (node is IGraphNode)
                                {
                                    // The node is read as a ConsequentGraphNode to reach its
                                    // NamedPredicate. The rules list is shared across nodes, and
                                    // DrawChildColumnRules skips rule names that are already
                                    // placed.
                                    IGraphNode graphNode = node as ConsequentGraphNode;
                                    ruleFinder.GetConsequentsOfPredicate(graphNode.NamedPredicate, graphNode.Rule.Rulebase, rules);
                                    DrawChildColumnRules(rules, childColumn);
                                }
                            }
                            break;
                    }
                    break;
            }
            // Same stopping rule as on the parent side: recursion continues only while the new
            // column received nodes.
            if (childColumn.Count > 0)
            {
                graphDocument.Add(childColumn);
                LayoutChildColumns(childColumn, graphDocument, rulebase);
            }
        }

        /// <summary>
        /// Draws the child rules on the column.
        /// </summary>
        /// <param name="childRules"></param>
        /// <param name="childColumn"></param>
        public void DrawChildColumnRules(List<Rule> childRules, GraphColumn childColumn)
        {
            foreach (Rule rule in childRules)
            {
                // Uses the same per-graph check on RuleName as DrawParentColumnRules.
                if (!rulesOnGraph.ContainsKey(rule.RuleName))
                {
                    rulesOnGraph.Add(rule.RuleName, childColumn.AddRule(rule));
                }
            }
        }

        /// <summary>
        /// Draws the child consequents on the column. There may be a number of consequents associated with a rull because the rule premise can have a number
        /// of consequents.
        /// </summary>
        /// <param name="predicates"></param>
        /// <param name="rule"></param>
        /// <param name="childColumn"></param>
        public void DrawChildColumnRules(List<NamedPredicate> predicates, Rule rule, GraphColumn childColumn)
        {
            // Names already in consequentsOnGraph are skipped; AddPredicate also returns the
            // existing node for a name repeated within the column.
            foreach (NamedPredicate predicate in predicates)
            {
                if (!consequentsOnGraph.ContainsKey(predicate.Name))
                {
                    consequentsOnGraph.Add(predicate.Name, childColumn.AddPredicate(predicate, rule, currentGraphStyle));
                }
            }
        }

        /// <summary>
        /// Gets the child column for the graph. Creates the column if needed.
        /// </summary>
        /// <param name="graphColumn"></param>
        /// <param name="graphStyle"></param>
        /// <returns></returns>
        public GraphColumn GetChildColumn(GraphColumn graphColumn, GraphStyle graphStyle)
        {
            GraphColumn childColumn = null;
            if (graphColumn.RightColumn != null)
            {
                childColumn = graphColumn.RightColumn;
            }
            else
            {
                // Creates, counts and links the column; only the new column's node type depends on
                // graphStyle.
                childColumn = AddChildColumn();
                graphColumn.RightColumn = childColumn;
                childColumn.LeftColumn = graphColumn;

                if (graphStyle == GraphStyle.RuleConsequent)
                {
                    if (graphColumn.NodeTypeInColumn == GraphColumn.GraphNodeType.RuleGraphNode)
                    {
                        graphColumn.RightColumn.NodeTypeInColumn = GraphColumn.GraphNodeType.ConsequentGraphNode;
                    }
                    else
                    {
                        graphColumn.RightColumn.NodeTypeInColumn = GraphColumn.GraphNodeType.RuleGraphNode;
                    }
                }
            }
            return graphColumn.RightColumn;
        }

        /// <summary>
        /// Draws the connection between the from the rule and to the rule.
        /// </summary>
        /// <param name="fromNode">The from node / rule</param>
        /// <param name="toNode">The to node / rule</param>
        /// <param name="graphDocument">The graph document that the graph is drawn in</param>
        private void DrawConnection(IGraphNode fromNode, IGraphNode toNode, GoDocument graphDocument)
        {
            // Both styles draw a curved arrow without a shadow; only RuleConsequent adds
            // jump-overs where links cross.
            GoLink goLink = new GoLink();
            if (currentGraphStyle == GraphStyle.RuleRule)
            {
                goLink.Orthogonal = false;
                goLink.ToArrow = true;
                goLink.Shadowed = false;
                goLink.Curviness = 1.0f;
            }
            else
            {
                goLink.Orthogonal = false;
                goLink.Style = GoStrokeStyle.LineWithJumpOvers;
                goLink.ToArrow = true;
                goLink.Shadowed = false;
                goLink.Curviness = 1.0f;
            }
            // The link gets ports only when the source has a ChildPort and the target a
            // ParentPort; otherwise it is still added to LinksLayer, with no ends attached.
            if (fromNode != null && fromNode.ChildPort != null &&
                toNode != null && toNode.ParentPort != null)
            {
                goLink.FromPort = fromNode.ChildPort;
                goLink.ToPort = toNode.ParentPort;
            }
            graphDocument.LinksLayer.Add(goLink);
        }
    }
}
