using System;
using System.Collections;
using Northwoods.Go;
using System.Drawing;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    /// <summary>
    /// The graph column is a column of rules that are on the screen.
    /// </summary>
    public class GraphColumn : GoGroup
    {
        /// <summary>
        /// Layout state for one column: a running Y for the next node, the neighbouring columns,
        /// and nodes indexed by consequent or predicate name.
        /// </summary>
        private string key;
        /// <summary>
        /// Starts at 20 and grows by 30 for each added node; this is the Y given to the next node.
        /// </summary>
        private int columnHeight = 20;
        private GraphColumn parent;
        private GraphColumn child;
        private Hashtable rulesInColumn;
        GraphNodeType nodeTypeInColumn;
        private Brush _privateRuleColour;

        /// <summary>
        /// The different node types that are in the column
        /// </summary>
        public enum GraphNodeType
        {
            RuleGraphNode,
            ConsequentGraphNode
        }

        /// <summary>
        /// The rules on the graph.
        /// </summary>
        public Hashtable RulesInColumn
        {
            get { return rulesInColumn; }
        }

        /// <summary>
        /// The key is a fresh Guid, so two columns never share a key even if they hold the same
        /// rules.
        /// </summary>
        public GraphColumn()
        {
            this.Left = 0;
            //Assign a unique key to the column
            key = Guid.NewGuid().ToString();
            rulesInColumn = new Hashtable();
        }

        /// <summary>
        /// The node type that is in this column. A rule node or a conseqent node
        /// </summary>
        public GraphNodeType NodeTypeInColumn
        {
            get { return nodeTypeInColumn; }
            set { nodeTypeInColumn = value; }
        }

        /// <summary>
        /// The column to the left of this column.
        /// </summary>
        public GraphColumn LeftColumn
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// The column to the right of this column
        /// </summary>
        public GraphColumn RightColumn
        {
            get { return child; }
            set { child = value; }
        }

        /// <summary>
        /// The key of this graph column.
        /// </summary>
        public string Key
        {
            get { return key; }
        }

        /// <summary>
        /// The horizontal position of this graph column. Used to determine where the rules need to be drawn in in the column.
        /// </summary>
        public float HorizontalPosition
        {
            get { return this.Left; }
            set { this.Left = value; }
        }

        /// <summary>
        /// The total height of all the rules in the column.
        /// </summary>
        public int ColumnHeight
        {
            get { return columnHeight; }
            set { columnHeight = value; }
        }

        /// <summary>
        /// Sets the graph rule colour.
        /// </summary>
        public Brush PrivateRuleColour
        {
            get { return _privateRuleColour; }
            set { _privateRuleColour = value; }
        }

        /// <summary>
        /// Add a consequent node to the graph column
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="rule"></param>
        /// <param name="graphStyle"></param>
        /// <returns></returns>
        public IGraphNode AddPredicate(NamedPredicate predicate, Rule rule, GraphStyle graphStyle)
        {
            IGraphNode newGraphNode = null;

            if (rulesInColumn == null)
            {
                rulesInColumn = new Hashtable();
            }
            // Predicate names are unique within a column; only the first predicate with a given
            // name is placed, and a repeated name returns the node already placed.
            if (!rulesInColumn.ContainsKey(predicate.Name))
            {
                newGraphNode = new ConsequentGraphNode(rule, predicate, 0, columnHeight, _privateRuleColour);
                columnHeight = columnHeight + 30;
                this.Add((GoObject)newGraphNode);
                rulesInColumn.Add(predicate.Name, newGraphNode);
            }
            else
            {
                newGraphNode = (IGraphNode)rulesInColumn[predicate.Name];
            }
            return newGraphNode;
        }

        /// <summary>
        /// Adds a rule to the graph column.
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public IGraphNode AddRule(Rule rule)
        {
            IGraphNode newGraphNode = null;

            // Unlike AddPredicate, a rule node is always added to the group, and only the name
            // index skips duplicate consequent names.
            newGraphNode = new RuleGraphNode(rule, 0, columnHeight, _privateRuleColour);

            columnHeight = columnHeight + 30;
            this.Add((GoObject)newGraphNode);
            if (!rulesInColumn.ContainsKey(rule.Consequent.Name))
            {
                rulesInColumn.Add(rule.Consequent.Name, newGraphNode);
            }
            return newGraphNode;
        }

        /// <summary>
        /// Distributes the rules within this graph column.
        /// </summary>
        /// <param name="targetHeight"></param>
        public void DistributeRulesInColumn(float targetHeight)
        {
            // Spreads the nodes evenly down targetHeight, with equal gaps above, between and below
            // them.
            int numberOfNodes = this.Count;
            // Each node counts as 20 high when the spare space is measured, but the loop steps 30
            // per node.
            int heightOfNodes = numberOfNodes * 20;

            float difference = targetHeight - heightOfNodes;

            int numberOfPaddings = numberOfNodes + 1;
            float distributionDistance = 0;
            // When the nodes already fill the height, the gap is zero and the nodes stack 30 apart
            // from the top.
            if (difference > 0 && numberOfPaddings > 0)
            {
                // Example: 3 nodes with targetHeight 200 give 200 - 60 = 140 spare, split over 4
                // gaps into 35, so the tops fall at 35, 100 and 165.
                distributionDistance = difference / numberOfPaddings;
            }

            float yPosition = 0;
            yPosition = distributionDistance;
            foreach (GoObject node in this)
            {
                node.Top = yPosition;
                yPosition += 30;
                yPosition += distributionDistance;
            }
        }
    }
}
