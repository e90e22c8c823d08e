/*
 * Draws one rule as a GoDiagram multi-text node, titled with the rule name and carrying a tooltip
 * that lists the rule's consequents and their arguments. The rule is kept both in _rule, which
 * decides the fill colour, and in UserObject, which the tooltip and IGraphNode.Rule read. Ports
 * assigned after construction are placed on the node's left and right edges. The host calls
 * UpdateBrush to show or clear selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using Northwoods.Go;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public class RuleGraphNode : GoMultiTextNode, IGraphNode
    {
        /// <summary>
        /// Layout coordinates for IGraphNode, kept apart from the node's drawn position, which
        /// IGraphNode.Center and Right forward to.
        /// </summary>
        private int xPosition;
        private int yPosition;

        private string id = string.Empty;
        private List<Rule> children;
        private List<Rule> parents;
        private NamedPort childPort;
        private NamedPort parentPort;
        private NamedPredicate namedPredicate;

        private Rule _rule;
        private Brush _privateRuleColour;

        public RuleGraphNode(Rule rule, float x, float y, Brush privateRuleColour)
            : base()
        {

            // Both fields must be set before the UpdateBrush call below, which reads the rule's
            // consequent and the private colour.
            _rule = rule;
            _privateRuleColour = privateRuleColour;

            this.UserObject = rule;
            this.Shadowed = true;
            // Fixed width of 200; with the Height of 30 set below, this gives the node's drawn
            // size.
            this.ItemWidth = 200;
            this.UpdateBrush(false);

            GoText titleItem = this.AddString(rule.RuleName);

            titleItem.Editable = false;

            this.Center = new PointF(x, y);
            this.Height = 30;

            // Built once here, while both port fields are still null, so the tooltip's port lines
            // add nothing; assigning ports later does not rebuild it.
            DrawToolTip();
        }

        int IGraphNode.X
        {
            get
            {
                return xPosition;
            }
            set
            {
                xPosition = value;
            }
        }

        int IGraphNode.Y
        {
            get
            {
                return yPosition;
            }
            set
            {
                yPosition = value;
            }
        }

        string IGraphNode.ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        Rule IGraphNode.Rule
        {
            get
            {
                // Backed by UserObject rather than _rule, so setting it leaves UpdateBrush using
                // the rule given to the constructor.
                return this.UserObject as Rule;
            }
            set
            {
                this.UserObject = value;
            }
        }

        List<Rule> IGraphNode.Children
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
            }
        }

        List<Rule> IGraphNode.Parents
        {
            get
            {
                return parents;
            }
            set
            {
                parents = value;
            }
        }

        public NamedPort ChildPort
        {
            get
            {
                return childPort;
            }

            set
            {
                childPort = value;
                // Dereferences value, so assigning null throws. The port is centred on the right
                // edge from the current Bounds: a node at X 0, Y 0, 200 by 30 puts it at (200,
                // 15).
                childPort.Visible = true;
                childPort.Style = GoPortStyle.Diamond;
                childPort.Center = new PointF(this.Bounds.X + this.Bounds.Width, this.Bounds.Y + this.Bounds.Height / 2);
                childPort.PortName = "Right";
            }
        }
        public NamedPort ParentPort
        {
            get
            {
                return parentPort;
            }

            set
            {
                parentPort = value;
                parentPort.Visible = true;
                parentPort.Style = GoPortStyle.Diamond;
                // Mirrors ChildPort on the left edge; the same 200 by 30 node at the origin puts
                // this port at (0, 15).
                parentPort.Center = new PointF(this.Bounds.X, this.Bounds.Y + this.Bounds.Height / 2);
                parentPort.PortName = "Left";
            }
        }

        private void DrawToolTip()
        {
            Rule rule = this.UserObject as Rule;
            StringBuilder sb = new StringBuilder();

            sb.Append("Rule Name: " + rule.RuleName + "\n\n");
            // One block per consequent: name and normalized description, inputs only when there
            // are any, and the output header always, even when there are no outputs.
            foreach (NamedConsequent cons in rule.Consequents)
            {
                sb.Append("Consequent Name: " + cons.Name + "\n");
                sb.Append("Description: " + cons.GetNormalizedConsequent(rule.RuleExpressionSyntax) + "\n");
                if (cons.InArgs.Count > 0)
                {
                    sb.Append("Input Arguments: \n");
                    foreach (Vardec param in cons.InArgs)
                    {
                        sb.Append("Input variable name:" + param.VarName + "\n");
                        sb.Append("Input datatype:" + param.VarTypeName + "\n\n");
                    }
                    sb.Append("\n");
                }

                sb.Append("Output Arguments: \n");
                if (cons.OutArgs.Count > 0)
                {
                    foreach (Vardec param in cons.OutArgs)
                    {
                        // Output name and type are appended with no line break between or after
                        // them.
                        sb.Append("Output variable name:" + param.VarName);
                        sb.Append("Output datatype:" + param.VarTypeName);
                    }
                }
            }

            sb.Append("Debug info: Ports \n");
            sb.Append(this.ChildPort != null ? "Child port:" + this.ChildPort.PortName + " \n" : "");
            sb.Append(this.ParentPort != null ? "Parent port:" + this.ParentPort.PortName + " \n" : "");
            this.ToolTipText = sb.ToString();
        }

        public void UpdateBrush(bool selected)
        {
            // Selection wins; otherwise public consequents get Linen, and others get the supplied
            // private colour, or Gray when none was given.
            if (selected)
            {
                this.Brush = Brushes.LightBlue;
            }
            else
            {
                if (this._rule.Consequent.IsPublic)
                {
                    this.Brush = Brushes.Linen;
                }
                else
                {
                    this.Brush = (this._privateRuleColour != null ? this._privateRuleColour : Brushes.Gray);
                }
            }
        }
        public NamedPredicate NamedPredicate
        {
            get
            {
                return namedPredicate;
            }
            set
            {
                // Only stored here; nothing in this class reads it.
                namedPredicate = value;
            }
        }

        #region IGraphNode Members


        PointF IGraphNode.Center
        {
            get
            {
                return this.Center;
            }
            set
            {
                // Forwards to the GoDiagram node's own Center, unlike the X and Y fields, which
                // are plain storage.
                this.Center = value;
            }
        }

        float IGraphNode.Right
        {
            get
            {
                return (this.Right);
            }
            set
            {
                this.Right = value;
            }
        }

        #endregion
    }
}
