/*
 * Shows one named predicate as a shadowed ellipse text node, 200 wide and 30 high, labelled with
 * the predicate name and tooltipped with the rule's consequents. GraphColumn.AddPredicate creates
 * it at x 0 and at the column's running height. GraphLayout.DrawPorts later assigns its ParentPort
 * and ChildPort, and GraphLayout.DrawConnection links one node's ChildPort to another node's
 * ParentPort. Most IGraphNode members only store values, while Rule and Center pass through to the
 * GoDiagram node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Northwoods.Go;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALDALOR.BRIX.Rules.Win.GraphViewer;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public class ConsequentGraphNode : GoTextNode, IGraphNode
    {
        /// <summary>
        /// id, xPosition and yPosition are only read and written through IGraphNode; nothing here
        /// ties them to where the node is drawn.
        /// </summary>
        string id = string.Empty;
        int xPosition = 0;
        int yPosition = 0;

        /// <summary>
        /// Both lists stay null until they are assigned through IGraphNode.Children or
        /// IGraphNode.Parents.
        /// </summary>
        List<Rule> children;
        List<Rule> parents;
        NamedPort childPort;
        NamedPort parentPort;
        NamedPredicate namedPredicate = null;
        /// <summary>
        /// Kept apart from UserObject, and UpdateBrush reads this field, so assigning
        /// IGraphNode.Rule later changes what that property returns but not how the brush is
        /// chosen.
        /// </summary>
        Rule _rule;
        /// <summary>
        /// May be null, in which case UpdateBrush falls back to gray for non-public consequents.
        /// </summary>
        private Brush _privateRuleColour;

        public ConsequentGraphNode(Rule rule, NamedPredicate predicate, float x, float y, Brush privateRuleColour)
        {
            _rule = rule;
            _privateRuleColour = privateRuleColour;
            this.UserObject = rule;
            namedPredicate = predicate;

            this.Shadowed = true;
            this.Width = 200;
            Background = new GoEllipse();
            this.TopLeftMargin = new SizeF(10, 10);
            this.BottomRightMargin = new SizeF(10, 10);

            // The brush is chosen from _rule, so the rule passed in must be non-null and have a
            // Consequent; namedPredicate must be non-null for the Text line.
            UpdateBrush(false);
            this.Text = namedPredicate.Name;

            this.Center = new PointF(x, y);
            this.Height = 30;

            // The tooltip is built once here, before any port is assigned, so its port section
            // names no port at this point.
            DrawToolTip();
        }

        public NamedPredicate NamedPredicate
        {
            get { return namedPredicate; }
            set { namedPredicate = value; }
        }

        int IGraphNode.X
        {
            get { return xPosition; }
            set { xPosition = value; }
        }
        int IGraphNode.Y
        {
            get { return yPosition; }
            set { yPosition = value; }
        }
        string IGraphNode.ID
        {
            get { return id; }
            set { id = value; }
        }
        Rule IGraphNode.Rule
        {
            get { return this.UserObject as Rule; }
            set { this.UserObject = value; }
        }
        List<Rule> IGraphNode.Children
        {
            get { return children; }
            set { children = value; }
        }
        List<Rule> IGraphNode.Parents
        {
            get { return parents; }
            set { parents = value; }
        }

        public NamedPort ChildPort
        {
            get { return childPort; }
            set
            {
                // The value must not be null. The port is centred on the midpoint of the right
                // edge of the current Bounds: with Bounds at (100, 50) sized 200 by 30 it lands at
                // (300, 65).
                childPort = value;
                childPort.Visible = true;
                childPort.Style = GoPortStyle.Diamond;
                childPort.Center = new PointF(this.Bounds.X + this.Bounds.Width, this.Bounds.Y + this.Bounds.Height / 2);
                childPort.PortName = "Right";
            }
        }

        public NamedPort ParentPort
        {
            get { return parentPort; }
            set
            {
                // Mirrors ChildPort but uses the left edge midpoint, which is (100, 65) for the
                // same bounds.
                parentPort = value;
                parentPort.Visible = true;
                parentPort.Style = GoPortStyle.Diamond;
                parentPort.Center = new PointF(this.Bounds.X, this.Bounds.Y + this.Bounds.Height / 2);
                parentPort.PortName = "Left";
            }
        }

        private void DrawToolTip()
        {
            // Reads the rule from UserObject, so it must be a Rule. For each consequent the
            // tooltip lists its name, its text normalized with the rule's syntax, and its input
            // arguments when there are any; the Output Arguments heading is written even when
            // there are none.
            Rule rule = this.UserObject as Rule;
            StringBuilder consequentDescription = new StringBuilder();
            consequentDescription.Append("Consequent Name: " + namedPredicate.Name + "\n\n");
            foreach (NamedConsequent consequent in rule.Consequents)
            {
                consequentDescription.Append("Consequent Name: " + consequent.Name + "\n");
                consequentDescription.Append("Description: " + consequent.GetNormalizedConsequent(rule.RuleExpressionSyntax) + "\n");
                if (consequent.InArgs.Count > 0)
                {
                    consequentDescription.Append("Input Arguments: \n");
                    foreach (Vardec var in consequent.InArgs)
                    {
                        consequentDescription.Append("Input variable name:" + var.VarName + "\n");
                        consequentDescription.Append("Input datatype:" + var.VarTypeName + "\n\n");
                    }
                    consequentDescription.Append("\n");
                }
                consequentDescription.Append("Output Arguments: \n");
                if (consequent.OutArgs.Count > 0)
                {
                    foreach (Vardec var in consequent.OutArgs)
                    {
                        consequentDescription.Append("Output variable name:" + var.VarName + "\n");
                        consequentDescription.Append("Output datatype:" + var.VarTypeName + "\n\n");
                    }
                }
            }
            consequentDescription.Append("Debug info: Ports \n");
            if (ChildPort != null)
            {
                consequentDescription.Append("Child port:" + ChildPort.PortName + " \n");
            }
            if (ParentPort != null)
            {
                consequentDescription.Append("Parent port:" + ParentPort.PortName + " \n");
            }
            this.ToolTipText = consequentDescription.ToString();
        }

        public void UpdateBrush(bool selected)
        {
            // Selection takes precedence: LightBlue when selected, Linen for a public consequent,
            // otherwise the private colour given at construction, or Gray when that was null.
            if (selected)
            {
                this.Brush = Brushes.LightBlue;
            }
            else if (_rule.Consequent.IsPublic)
            {
                this.Brush = Brushes.Linen;
            }
            else
            {
                this.Brush = _privateRuleColour ?? Brushes.Gray;
            }
        }

        /// <summary>
        /// Center and Right pass straight through to the GoDiagram node's geometry, unlike X and Y,
        /// which are separate stored fields.
        /// </summary>
        PointF IGraphNode.Center
        {
            get
            {
                return this.Center;
            }
            set
            {
                this.Center = value;
            }
        }
        float IGraphNode.Right
        {
            get
            {
                return this.Right;
            }
            set
            {
                this.Right = value;
            }
        }

        
    }
}
