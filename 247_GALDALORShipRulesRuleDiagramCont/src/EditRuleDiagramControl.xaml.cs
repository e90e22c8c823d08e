/*
 * Shows one rule as a GoXam diagram and lets the user open a script editor panel from a node.
 * UpdateDiagram builds a new GraphLinksModel on every call. Rules from FindAllDependentRules go in
 * a row above the centre rule, each linked to it. Rules from GetRuleDependencies go in a row
 * below, each linked from it. Double-clicking a node re-centres the diagram on that node's rule.
 * The edit button toggles the "ruleDetails" panel. Closing it runs the editor's close handler,
 * which may call ScriptWindowClosed and redraw the rule captured in _updateRule. RuleNode adapts a
 * Rule to node data, and the converters turn its strings into brushes.
 */
using GALDALOR.BRIX.Rules;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PartBinding = Northwoods.GoXam.PartManager.PartBinding;
using System.Windows.Media.Effects;
using System.Globalization;
using GALDALOR.ShipRules.RuleDiagram.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditRuleDiagramControl.xaml
    /// </summary>
    public partial class EditRuleDiagramControl : UserControl
    {
        /// <summary>
        /// RuleBaseManager must be set before UpdateDiagram is given a non-null rule, and
        /// ParentRuleControl before ScriptWindowClosed runs without Shift held, because both are
        /// dereferenced there.
        /// </summary>
        public Rulebase Rulebase { get; set; }
        public RulebaseManager RuleBaseManager { get; set; }
        public EditRuleControl ParentRuleControl { get; set; }
        
        /// <summary>
        /// The rule the diagram is centred on, recorded by every UpdateDiagram call.
        /// </summary>
        private Rule _diagramRule;
        /// <summary>
        /// Copied from _diagramRule when the edit button is pressed, then consumed and cleared by
        /// ScriptWindowClosed after a save.
        /// </summary>
        private Rule _updateRule;

        DataTemplateDictionary _dtd;

        public EditRuleDiagramControl()
        {
            this.InitializeComponent();

            // allow templates to be discovered by a unique key
            _dtd = Diagram.FindResource<DataTemplateDictionary>(this, "LinkTemplateDictionary");
            // "Child" matches the Category that UpdateDiagram gives every link, so links are drawn
            // with that template.
            _dtd.Add("Child", Diagram.FindResource<DataTemplate>(this, "Child"));
            _dtd.Add("Marriage", Diagram.FindResource<DataTemplate>(this, "Marriage"));
            _dtd.Add("NodeTemplate", Diagram.FindResource<DataTemplate>(this, "NodeTemplate"));
            
        }

        /// <summary>
        /// Toggles the script panel for the rule of the node whose button was clicked: a first
        /// press shows and initialises it, and a second press hides it and runs the editor's close
        /// handler.
        /// </summary>
        private void btnEditRule_Click(object sender, RoutedEventArgs e)
        {
            // Captured before the toggle, so a save made while closing redraws the rule that was
            // shown when the button was pressed.
            _updateRule = _diagramRule;

            // Walks up from the clicked element to the diagram node that holds it; a click that is
            // not inside a node does nothing.
            Node btn = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
            if (btn == null) return;

            RuleNode ruleNode = btn.Data as RuleNode;

            // find the panel holding the rule script editor
            Node node = this.myDiagram.PartsModel.FindNodeByKey("ruleDetails");
            if (node == null) return;

            // Holding Shift leaves the panel where it last was instead of moving it under the
            // button.
            if (Keyboard.Modifiers != ModifierKeys.Shift)
            {
                // position a panel below the button that was pressed
                node.Location = Spot.BottomLeft.PointInRect(btn.Bounds);
            }

            string message;

            if (node.Visible == true)
            {
                node.Visible = false;
                EditRuleScript script = (EditRuleScript)node.VisualElement;
                if (script != null)
                {
                    script.btnClose_Click(sender, e);
                }
                return;
            }
            else
            {
                node.Visible = true;
                node.Editable = true;

                if (node.VisualElement != null)
                    node.VisualElement.DataContext = ruleNode;

                // Must be set before InitEditor, which writes the status text through this
                // reference.
                ruleScript.ParentDiagramControl = this;

                ruleScript.InitEditor(ruleNode, out message);

                if (!string.IsNullOrWhiteSpace(message))
                    textStatus.Text = message;

                // Each limit is lifted, the panel is measured, and then it is clamped to this
                // control's size; a panel measuring 900 high in a control 600 high gets MaxHeight
                // 600.
                node.MaxHeight = Double.PositiveInfinity;
                node.UpdateLayout();
                if (node.ActualHeight > this.ActualHeight)
                    node.MaxHeight = this.ActualHeight;
                node.MaxWidth = Double.PositiveInfinity;
                node.UpdateLayout();
                if (node.ActualWidth > this.ActualWidth)
                    node.MaxWidth = this.ActualWidth;
            }
        }

        /// <summary>
        /// Called by the editor after it stores an edited script. With Shift held, neither the list
        /// nor the diagram is refreshed. Clearing _updateRule means a later call does not redraw
        /// the same rule again.
        /// </summary>
        public void ScriptWindowClosed(Rule ruleItem)
        {
            if (Keyboard.Modifiers != ModifierKeys.Shift)
            {
                this.ParentRuleControl.UpdateListView();
                if (_updateRule != null)
                {
                    UpdateDiagram(_updateRule);
                    _updateRule = null;
                }
            }
        }

        /// <summary>
        /// Replaces the diagram's whole model; a null rule leaves it empty.
        /// </summary>
        public void UpdateDiagram(Rule ruleItem)
        {
            _diagramRule = ruleItem;

            GraphLinksModel<RuleNode, string, string, UniversalLinkData> model = new GraphLinksModel<RuleNode, string, string, UniversalLinkData>();
            model.Modifiable = true;

            // These paths bind the model to properties of RuleNode and UniversalLinkData, so node
            // keys are rule names read from Rule.RuleName.
            model.NodeKeyPath = "Name";
            model.LinkFromPath = "From";
            model.LinkToPath = "To";
            model.LinkCategoryPath = "Category";

            List<RuleNode> nodes = new List<RuleNode>();
            List<UniversalLinkData> links = new List<UniversalLinkData>();

            if (ruleItem != null)
            {
                List<FunctionalObject> parentRules = RuleBaseManager.FindAllDependentRules(ruleItem);
                List<FunctionalObject> childRules = RuleBaseManager.GetRuleDependencies(ruleItem);

                // Each row steps 40 to the right per node. Two parents give x at 100 and 140 on y
                // 90; the centre node goes one row below, under the last parent.
                double x = 100;
                double y = 40;
                
                // p starts at x 100, so with no parents the centre node lands at (100, 140).
                Point p = new Point(x, y);

                y += 50.0;
                RuleNode nodeData = null;

                foreach (FunctionalObject parentRule in parentRules)
                {
                    nodeData = new RuleNode(this.Rulebase, parentRule as Rule);
                    nodeData.Key = parentRule.Name;
                    nodes.Add(nodeData);

                    // p keeps the last parent's position, which sets the centre node's x.
                    p = new Point(x, y);
                    nodeData.Location = p;
                    x += 40.0;
                }

                RuleNode childNode = new RuleNode(this.Rulebase, ruleItem);
                childNode.Key = ruleItem.Name;
                // The centre node sits in its own row 50 below the parents, under the last
                // parent's x, or x 100 when there are no parents.
                y += 50.0;
                childNode.Location = new Point(p.X, y);
                nodes.Add(childNode);

                // add links from parents to child
                for (int i = 0; i < parentRules.Count; i++)
                {
                    nodeData = nodes[i];
                    // Parent-to-centre link: From is the parent and To is the centre rule.
                    links.Add(new UniversalLinkData { To = childNode.Name, From = nodeData.Name, Category = "Child" });
                }

                // The child row sits 50 below the centre node at y 190, and x keeps counting on
                // from where the parent row stopped.
                y += 50.0;
                nodeData = null;

                // add child rules
                foreach (FunctionalObject childRule in childRules)
                {
                    nodeData = new RuleNode(this.Rulebase, childRule as Rule);
                    nodeData.Key =  childRule.Name;

                    p = new Point(x, y);
                    nodeData.Location = p;

                    nodes.Add(nodeData);

                    // Centre-to-child link: From is the centre rule and To is the dependency.
                    links.Add(new UniversalLinkData { To = nodeData.Name, From = childNode.Name, Category = "Child" });

                    x += 40.0;
                }
            }

            model.NodesSource = nodes;
            model.LinksSource = links;

            this.myDiagram.Model = model;

            this.myDiagram.InitialScale = 0.85;
        }

        /// <summary>
        /// A redraw happens only when the element's DataContext is a GoXam PartBinding whose Data
        /// is a RuleNode with a non-null Rule; then the diagram is rebuilt around that rule.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            FrameworkElement elem = e.Source as FrameworkElement;
            if (elem == null) return;
            if (elem.DataContext == null) return;

            PartBinding pb = elem.DataContext as PartBinding;

            if (pb != null)
            {
                RuleNode node = pb.Data as RuleNode;

                if (node != null)
                {
                    Rule ruleItem = node.Rule;

                    if (ruleItem != null)
                    {
                        UpdateDiagram(ruleItem);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Node data for one rule. Every property except Color reads straight from the wrapped Rule,
    /// and Color is held here with change notification.
    /// </summary>
    public class RuleNode : GraphModelNodeData<string>
    {
        public Rule Rule { get; set; }

        public Rulebase Rulebase { get; set; }

        /// <summary>
        /// Leaves Rule and Rulebase null.
        /// </summary>
        public RuleNode()
        {
        }

        public RuleNode(Rulebase rulebase, Rule rule)
        {
            this.Rulebase = rulebase;
            this.Rule = rule;
        }

        /// <summary>
        /// This is the model's key path, so the setter renames the underlying rule itself.
        /// </summary>
        public string Name 
        {
            get { return this.Rule.RuleName; }
            set { this.Rule.RuleName = value; }
        }

        public string Consequent 
        {
            get 
            {
                return Rule.Consequent.Name; 
            }
        }

        public string RulebaseName
        {
            get
            {
                // Returns an empty string when the rule has no rulebase, while Revision returns
                // null in the same case.
                if (this.Rule.Rulebase != null)
                {
                    return this.Rule.Rulebase.Name;
                }

                return "";
            }
        }

        public string Source 
        {
            get
            {
                return this.Rule.Source;
            }
        }

        public string Revision 
        {
            get
            {
                if (this.Rule.Rulebase != null) { return this.Rule.Rulebase.GetRevision(this.Rule.RevisionId).Description; } else return null;
            }
        }


        /// <summary>
        /// Yields "OldRevision", "Public" or "Private", the three strings that PublicBrushConverter
        /// distinguishes.
        /// </summary>
        public string Public { get { return GetPrivatePublicString(); } }

        public string Tooltip { get { return this.Rule.Description; } }

        public bool IsPublic
        {
            get
            {
                return this.Rule.Consequent.IsPublic;
            }
        }

       string _Color = "White";
        
        public string Color {
              get  { return _Color; }
              set  
              {
                  // Change notification fires only on a real change and carries both the old and
                  // new values.
                  if (_Color != value) {
                      string oldVal = _Color;
                      _Color = value; 
                      RaisePropertyChanged("Color", oldVal, value);
                  }
              }
        }


        /// <summary>
        /// Uses the node's own Rulebase rather than the rule's. An older revision wins over
        /// visibility: a rule at revision 3 when the current revision is 5 gives "OldRevision"
        /// whatever IsPublic says.
        /// </summary>
        private string GetPrivatePublicString()
        {
            IRevision<Rulebase> currentRev = this.Rulebase.CurrentRevision;

            if (this.Rule.RevisionId < currentRev.Id)
                return "OldRevision";

            if (this.Rule.Consequent.IsPublic == true)
                return "Public";
            else
                return "Private";

        }
    }

    /// <summary>
    /// "Public" maps to TrueBrush, "Private" to FalseBrush, and anything else, including
    /// "OldRevision", to NullBrush.
    /// </summary>
    public class PublicBrushConverter : BooleanBrushConverter
    {
        public Brush NullBrush { get; set; }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string privatePublic = (string)value;

            if (privatePublic == "Public")
            {
                return this.TrueBrush;
            }
            else if (privatePublic == "Private")
            {
                return this.FalseBrush;
            }

            return NullBrush;
        }
    }

    /// <summary>
    /// The comparison is on text, so a boolean true formats as "True" and gets TrueBrush; any other
    /// text gets NullBrush.
    /// </summary>
    public class ListBrushConverter : BooleanBrushConverter
    {
        public Brush NullBrush { get; set; }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sValue = value.ToString();

            if (sValue == "True")
            {
                return this.TrueBrush;
            }
            else if (sValue == "False")
            {
                return this.FalseBrush;
            }

            return NullBrush;
        }
    }
}
