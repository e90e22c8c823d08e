// Debug Control for Rules.
// Undertakes action based upon traversal of the Rule List.

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Tool;

using GALDALOR.ShipRules;
using GALDALOR.Common;
using GALDALOR.BRIX;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.Common;
using System.Runtime.InteropServices;
using GALDALOR.ShipRules.RuleDiagram.Model;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for DebugRulesControl.xaml
    /// </summary>
    public partial class DebugRulesControl : System.Windows.Controls.UserControl
    {
        
        #region------------------------------------------Data Members-------------------

        /// <summary>
        /// Shows rule dependencies as a tree in a GoXam diagram and drives rule debugging from it.
        /// InitDiagram picks the rules whose consequent text contains a requested consequent and
        /// builds each one with its direct children into observable node and link collections,
        /// which become the model's sources. ExpandChildren later appends further levels to those
        /// same collections. Picking an event in listView fills the data tree and script editor and
        /// selects the matching node. Double-clicking a data-tree variable walks the earlier events
        /// and outlines their nodes in orange. ParentTaskViewControl and TaskItemRuleLink must be
        /// set before the click, key and list handlers run.
        /// </summary>
        TaskViewControl _parentTaskViewControl;
        RulebaseManager _rulebaseManager;
        TaskItem _taskItemRuleLink;

        /// <summary>
        /// Depth cut-off for the first build in GenerateChildNodesReqursive. With 1, the root's
        /// children are added at level 0, and each recursive call at level 1 returns at once, so
        /// the first tree is each root plus its direct children only.
        /// </summary>
        private int _maxRuleChildLevels = 1;

        #endregion ------------------------------------------------------------------------ 
        
        #region-------------------------------------Constructor------------------------- 

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugRulesControl"/> class.
        /// </summary>
        public DebugRulesControl()
        {
            InitializeComponent();

            // Nodes are RuleDebugNodeData with string node and port keys and LinkData links. Every
            // other method casts the model back to exactly this generic type with "as", so
            // changing a type argument would make those casts return null.
            myDiagram.Model = new GraphLinksModel<RuleDebugNodeData, string, string, LinkData>();
            myDiagram.Model.Modifiable = true;
        }

        #endregion---------------------------------------------------------------------------

        /// <summary>
        /// Initializes the diagram.
        /// </summary>
        /// <param name="rulebaseManager">The rulebase manager.</param>
        /// <param name="consequents">The consequents.</param>
        public void InitDiagram(RulebaseManager rulebaseManager, List<string> consequents)
        {
            _rulebaseManager = rulebaseManager;

            List<Rule> rulesToGenerate = new List<Rule>();

            // With an empty consequent list no search runs, and the diagram below still receives
            // empty collections, which clears any earlier tree.
            if (consequents.Count > 0)
            {
                //Search the Rule base manager for rules that hold the consequents,.
                //Generate the Tree from the rules found...
                List<Rule> rulesFound = new List<Rule>();
                string foundInRulebaseName;
                RuleSearchUtil.SearchRulebaseManager(rulesFound, rulebaseManager, consequents, out foundInRulebaseName);

                // Matching is substring containment, checked once per consequent. A rule whose
                // display text contains two requested consequents is added twice and later gets
                // two root trees. For example, consequents "A" and "AB" both match the display
                // text "AB".
                foreach (string consequent in consequents)
                {
                    foreach (Rule rule in rulesFound)
                    {
                        if (rule.ConsequentDisplayString.Contains(consequent))
                        {
                            rulesToGenerate.Add(rule);
                        }
                    }
                }
            }


            //Generate Diagram Nodes From data.
            ObservableCollection<LinkData> myLinks = new ObservableCollection<LinkData>();
            ObservableCollection<RuleDebugNodeData> myNodes = new ObservableCollection<RuleDebugNodeData>();



            // When nothing matched, generation is skipped, but the empty collections are still
            // assigned below.
            if (rulesToGenerate.Count > 0)
            {
                GenerateNodesAndLinks(rulebaseManager, myNodes, myLinks, rulesToGenerate);
            }

            // build the declarative-style model

            GraphLinksModel<RuleDebugNodeData, string, string, LinkData> goModel = this.myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>;
            
            // Assigning new sources replaces the whole earlier diagram. ExpandChildren,
            // ResetNodeAttributes and UpdateDiagramDataPath later read these same collection
            // instances back through the model.
            goModel.LinksSource = myLinks;
            goModel.NodesSource = myNodes;

            // Each call to InitDiagram adds another pair of command bindings and another KeyUp
            // subscription.
            InitDiagramCommands();
        }


        /// <summary>
        /// Each requested rule becomes a root node, created with a null parent and marked
        /// IsRootNode. Its dependency tree is then built beneath it, starting at level 0.
        /// </summary>
        private void GenerateNodesAndLinks(RulebaseManager rulebaseManager, ObservableCollection<RuleDebugNodeData> nodes, ObservableCollection<LinkData> links, List<Rule> rulesToGenerate)
        {
            foreach (Rule rule in rulesToGenerate)
            {
                //Find All Child Rules
                List<Rule> childRules = this.GetChildRules(rulebaseManager, rule);

                //Add Root Node
                RuleDebugNodeData node = new RuleDebugNodeData(null, rule);
                node.IsRootNode = true;
                nodes.Add(node);

                //Generate Child Nodes
                GenerateChildNodesReqursive(rulebaseManager, nodes, links, node, childRules, 0);

            }
        }

        /// <summary>
        /// Adds one node and one parent-to-child link for each child rule, then recurses with level
        /// + 1. It stops when there are no children or when level reaches _maxRuleChildLevels. A
        /// parent is marked IsExpanded only when its children are actually added here.
        /// </summary>
        private void GenerateChildNodesReqursive(RulebaseManager rulebaseManager, ObservableCollection<RuleDebugNodeData> nodes, ObservableCollection<LinkData> links, RuleDebugNodeData parentNode, List<Rule> childRules, int level)
        {
            if (childRules.Count <= 0)
                return;

            if (level >= this._maxRuleChildLevels)
            {
                return;
            }

           
            // Marked only after both early returns. A node cut off by the depth limit therefore
            // keeps IsExpanded false, and that is the state Handle_StepInto looks for.
            parentNode.IsExpanded = true;

            foreach (Rule childRule in childRules)
            {
                //Find All Child Rules
                List<Rule> nextLevelChildRules = this.GetChildRules(rulebaseManager, childRule);

                //Add Node
                RuleDebugNodeData node = new RuleDebugNodeData(parentNode, childRule);
                // A child with no dependencies of its own is marked expanded straight away,
                // because there is nothing left to expand under it.
                if (nextLevelChildRules.Count <= 0)
                {
                    node.IsExpanded = true;
                }
                // The link refers to the nodes through their Key values. It is added to the
                // collection before the child node itself.
                links.Add(new LinkData { From = parentNode.Key, To = node.Key });
                nodes.Add(node);

                //Generate Child Nodes
                GenerateChildNodesReqursive(rulebaseManager, nodes, links, node, nextLevelChildRules, level + 1);
            }
        }



        /// <summary>
        /// Generates the child nodes.
        /// </summary>
        /// <param name="rulebaseManager">The rulebase manager.</param>
        /// <param name="nodes">The nodes.</param>
        /// <param name="links">The links.</param>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="childRules">The child rules.</param>
        public void GenerateChildNodes(RulebaseManager rulebaseManager, ObservableCollection<RuleDebugNodeData> nodes, ObservableCollection<LinkData> links, RuleDebugNodeData parentNode, List<Rule> childRules)
        {
            
            // Single-level form of GenerateChildNodesReqursive, used by ExpandChildren. It adds
            // the direct children of parentNode and does not recurse. It does not check for nodes
            // already present, so running it twice for the same parent adds the children twice.
            if (childRules.Count <= 0)
                return;

            parentNode.IsExpanded = true;

            foreach (Rule childRule in childRules)
            {
                
                //Find All Child Rules
                List<Rule> nextLevelChildRules = this.GetChildRules(rulebaseManager, childRule);
                
                //Add Node
                RuleDebugNodeData node = new RuleDebugNodeData(parentNode, childRule);
                if (nextLevelChildRules.Count <= 0)
                {
                    node.IsExpanded = true;
                }
                links.Add(new LinkData { From = parentNode.Key, To = node.Key });                
                nodes.Add(node);

               

            }

        }

        /// <summary>
        /// Gets the child rules, for the parent rule provided.
        /// </summary>
        /// <param name="rulebaseManager">The rulebase manager.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        private List<Rule> GetChildRules(RulebaseManager rulebaseManager, Rule parent)
        {
            // Collects the parent's dependencies from the rulebase manager and keeps only the ones
            // that are Rule instances, in the order returned. Other FunctionalObject kinds are
            // dropped, and no dependencies gives an empty list.
            List<Rule> childRules = new List<Rule>();

            //Find all child rules
            List<FunctionalObject> dependencies = rulebaseManager.GetRuleDependencies(parent);

            foreach (FunctionalObject dependency in dependencies)
            {
                Rule childRule = dependency as Rule;
                if (childRule != null)
                {
                    childRules.Add(childRule);
                }
            }

            return childRules;
        }
        




        #region------------------------------Event Handlers-------------------------------



        /// <summary>
        /// Handles the MouseLeftButtonUp event of the Ellipse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Ellipse_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // The ellipse Tag holds the breakpoint state: a "NoDebug" or "Debug" prefix plus a
            // "Start" or "Complete" suffix. Each click flips the prefix. For example,
            // "NoDebugStart" gets the debug style and a "Begin" breakpoint and becomes
            // "DebugStart". The next click removes that breakpoint and sets the Tag back to
            // "NoDebugStart".
            try
            {
                Ellipse ellipse = sender as Ellipse;
                string ellipseTag = ellipse.Tag as string;
                // Ellipses whose Tag is missing or not a string are ignored.
                if (ellipseTag == null)
                    return;

                // The helper is built without an event list because it is only used here to find
                // the rule path of the clicked node.
                DebugRulesDiagramHelper diagramHelper = new DebugRulesDiagramHelper(myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>, null);

                if (ellipseTag.StartsWith("NoDebug"))
                {
                    ellipse.Style = TryFindResource("DebugEllipseStyle") as Style;
                    ellipse.ToolTip = "Click to turn off Debug stop.";

                    // The stroke binding is cleared and rebuilt against the node's Tag with the
                    // debug brush converter. SetPortsVisible sets that Tag to true or false on
                    // hover, so the stroke still follows the mouse in the new style.
                    BindingOperations.ClearBinding(ellipse, Ellipse.StrokeProperty);

                    Binding binding = new Binding("Node.Tag");
                    binding.Converter = TryFindResource("theDebugBrushConverter") as Northwoods.GoXam.BooleanBrushConverter;
                    BindingOperations.SetBinding(ellipse, Ellipse.StrokeProperty, binding);

                    // In a GoXam template the DataContext is a PartBinding, and its Data holds the
                    // node's RuleDebugNodeData.
                    RuleDebugNodeData ruleNodeData = (ellipse.DataContext as Northwoods.GoXam.PartManager.PartBinding).Data as RuleDebugNodeData;
                    if ((ruleNodeData != null) && (ruleNodeData.Rule != null))
                    {
                        //Find the full Rule path... and pass it in
                        List<RuleEventReference> rulepath = diagramHelper.GetRuleNodePath(ruleNodeData);


                        if (ellipseTag.EndsWith("Start"))
                        {
                            // "Start" ellipses map to the "Begin" execution point and "Complete"
                            // ellipses to "End". The server is told only when the local add
                            // returns true and the task has a TaskRef.
                            if (_taskItemRuleLink.AddRuleBreakPoint(ruleNodeData.Rule.RuleName, ruleNodeData.Rule.Rulebase.Name, _taskItemRuleLink.Name, "Begin", rulepath))
                            {
                                if (_taskItemRuleLink.TaskRef != null)
                                {
                                    //Send to the server
                                    this.ParentTaskViewControl.CurrentSession.RuleServiceClient.AddRuleBreakPoint(ruleNodeData.Rule.Rulebase.Name, ruleNodeData.Rule.RuleName, "Begin", "", _taskItemRuleLink.TaskRef.TaskOid, _taskItemRuleLink.TaskRef, rulepath);                                   
                                }                                
                            }

                           


                            // The Tag changes to the debug state even when AddRuleBreakPoint
                            // returned false.
                            ellipse.Tag = "DebugStart";
                        }
                        else if (ellipseTag.EndsWith("Complete"))
                        {
                            if (_taskItemRuleLink.AddRuleBreakPoint(ruleNodeData.Rule.RuleName, ruleNodeData.Rule.Rulebase.Name, _taskItemRuleLink.Name, "End", rulepath))
                            {
                                if (_taskItemRuleLink.TaskRef != null)
                                {
                                    //Send to the server
                                    this.ParentTaskViewControl.CurrentSession.RuleServiceClient.AddRuleBreakPoint(ruleNodeData.Rule.Rulebase.Name, ruleNodeData.Rule.RuleName, "End", "", _taskItemRuleLink.TaskRef.TaskOid, _taskItemRuleLink.TaskRef, rulepath);
                                }                                
                            }

                            // Only the Complete branch sets HasBreakpointAfter.
                            ruleNodeData.HasBreakpointAfter = true;

                            ellipse.Tag = "DebugComplete";
                        }
                    }
                }
                else if (ellipseTag.StartsWith("Debug"))
                {
                    ellipse.Style = TryFindResource("EllipseStyle") as Style;
                    ellipse.ToolTip = "Click to turn on Debug stop.";

                    BindingOperations.ClearBinding(ellipse, Ellipse.StrokeProperty);

                    Binding binding = new Binding("Node.Tag");
                    // The restored binding uses the plain boolean brush converter, matching the
                    // non-debug EllipseStyle set above.
                    binding.Converter = TryFindResource("theBooleanBrushConverter") as Northwoods.GoXam.BooleanBrushConverter;
                    BindingOperations.SetBinding(ellipse, Ellipse.StrokeProperty, binding);

                    RuleDebugNodeData ruleNodeData = (ellipse.DataContext as Northwoods.GoXam.PartManager.PartBinding).Data as RuleDebugNodeData;
                    if ((ruleNodeData != null) && (ruleNodeData.Rule != null))
                    {
                        if (ellipseTag.EndsWith("Start"))
                        {
                            // Removal updates only the task item. Unlike adding, no
                            // RuleServiceClient call is made in this handler.
                            _taskItemRuleLink.RemoveRuleBreakPoint(ruleNodeData.Rule.RuleName, ruleNodeData.Rule.Rulebase.Name, "Begin");


                            ellipse.Tag = "NoDebugStart";
                        }
                        else if (ellipseTag.EndsWith("Complete"))
                        {
                            _taskItemRuleLink.RemoveRuleBreakPoint(ruleNodeData.Rule.RuleName, ruleNodeData.Rule.Rulebase.Name, "End");


                            ellipse.Tag = "NoDebugComplete";
                        }
                    }
                }

            }
            catch (MelvenixException melvenixEx)
            {

                // Errors are written to the console and added to the session's message list. This
                // depends on ParentTaskViewControl being set; otherwise the catch block itself
                // throws.
                Console.WriteLine("Ellipse_MouseLeftButtonUp:" + melvenixEx.Message);
                this.ParentTaskViewControl.CurrentSession.MessageList.Add(new GALDALOR.Common.Message(melvenixEx.Message, "", MessageType.Error, melvenixEx));
            }
            catch (Exception ex)
            {
               
                Console.WriteLine("Ellipse_MouseLeftButtonUp:" + ex.Message);
                this.ParentTaskViewControl.CurrentSession.MessageList.Add(new GALDALOR.Common.Message(ex.Message, "", MessageType.Error, ex));
            }
        }

        

        /// <summary>
        /// Handles the MouseEnter event of the Node control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void Node_MouseEnter(object sender, MouseEventArgs e)
        {
            SetPortsVisible(sender as UIElement, true);
        }

        
        /// <summary>
        /// Handles the MouseLeave event of the Node control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void Node_MouseLeave(object sender, MouseEventArgs e)
        {
            SetPortsVisible(sender as UIElement, false);
        }

        /// <summary>
        /// Sets the ports visible.
        /// </summary>
        /// <param name="uielement">The uielement.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        private void SetPortsVisible(UIElement uielement, bool visible)
        {
            //From Sample behaviour code.
            Palette p = Part.FindAncestor<Palette>(uielement);
            // Hover state is tracked only for nodes outside a Palette. The sender must be a
            // SpotPanel inside a Node, and the Node's Tag then holds the bool that the ellipse
            // stroke bindings read.
            if (p == null)
            {
                var spot = uielement as SpotPanel;
                if (spot == null) return;
                var node = Part.FindAncestor<Node>(spot);
                if (node == null) return;
                node.Tag = visible;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnExpand control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnExpand_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element is traced up to its enclosing Node. Clicks outside a node, or on
            // nodes without RuleDebugNodeData, do nothing.
            Part parent = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
            if (parent == null) 
                return;

            RuleDebugNodeData nodeData = parent.Data as RuleDebugNodeData;
            if (nodeData == null) 
                return;

            // Expansion is queued at Render priority instead of running inside the click. A click
            // raised by Handle_StepInto is queued the same way, ahead of the SystemIdle resume
            // request.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ExpandChildrenDelegate(this.ExpandChildren), nodeData);
        }

        public delegate void ExpandChildrenDelegate(RuleDebugNodeData ruleNode);

        public void ExpandChildren(RuleDebugNodeData ruleNode)
        {
            if (ruleNode == null)
                return;

            // Relies on InitDiagram having assigned ObservableCollections as the model sources,
            // since the new nodes are appended to those same instances.
            GraphLinksModel<RuleDebugNodeData, string, string, LinkData> goModel = this.myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>;

            //Add Child Nodes...
            ObservableCollection<RuleDebugNodeData> nodes = goModel.NodesSource as ObservableCollection<RuleDebugNodeData>;
            ObservableCollection<LinkData> links = goModel.LinksSource as ObservableCollection<LinkData>;

            List<Rule> childRules = this.GetChildRules(_rulebaseManager, ruleNode.Rule);
            // A rule with no child rules returns before any transaction starts, and the node's
            // IsExpanded flag is left as it was.
            if (childRules.Count <= 0)
                return;

            //Generate Child Nodes
            string id = "Transaction" + System.Guid.NewGuid().ToString();
            try
            {
                myDiagram.StartTransaction(id);

                //Generate Child Nodes
                this.GenerateChildNodes(_rulebaseManager, nodes, links, ruleNode, childRules);

                //Add nodes back to diagram...
                goModel.NodesSource = nodes;
                goModel.LinksSource = links;

                myDiagram.CommitTransaction(id);

                Console.WriteLine("NodesExpanded:" + ruleNode.Rule);

                // If the event list already holds a List of execution events, coloring is
                // re-applied so the new nodes pick up begin and end attributes too.
                List<RuleEventReference> ruleExecutionEvents = this.listView.ItemsSource as List<RuleEventReference>;
                if (ruleExecutionEvents != null && ruleExecutionEvents.Count > 0)
                {
                    //Update Attributes...
                    this.UpdateNodeAttributes(ruleExecutionEvents);
                }

            }
            catch (Exception ex)
            {
                // On failure the transaction is rolled back and the error only goes to the
                // console. The layout steps below run in both cases.
                myDiagram.RollbackTransaction();
                Console.WriteLine("Exception ExpandChildren : " + ex.Message);
            }

            // Measures with unbounded size, invalidates the diagram's arrange and visual, and
            // forces a layout pass before notifying ParentLayoutInvalidated, so the added nodes
            // get placed.
            myDiagram.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            
            myDiagram.LayoutManager.InvalidateArrange();
            myDiagram.LayoutManager.InvalidateVisual();
            myDiagram.UpdateLayout();            
            ParentLayoutInvalidated(this);

            // Invoking an empty delegate synchronously at Input priority makes the call wait until
            // pending dispatcher work of higher priority, such as render and layout, has been
            // processed.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Input, new ThreadStart(delegate
            {
            


            }));
          
        }

      


        private void listView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
            
                RuleEventReference ruleEventRef = listView.SelectedItem as RuleEventReference;
                                
                if (ruleEventRef != null)
                {
                    // The data tree is rebuilt from the data snapshot stored with the chosen
                    // event.
                    this.dataTree.RegenTree(ruleEventRef.RuleDataRoot);

                 

                    txtRuleName.Text = ruleEventRef.RuleName;
                    txtStartEnd.Text = ruleEventRef.ExecutionPoint;
                    // Looks up the rule definition by rulebase and rule name. If the rulebase
                    // lookup fails, the exception is caught below and only logged.
                    Rule rule = this.RulebaseManager.GetRulebase(ruleEventRef.RuleBaseName).GetRule(ruleEventRef.RuleName);

                    // An empty script is shown when the rule is not found.
                    String script = rule != null ? rule.RuleDefinition : "";

                    ruleScript.InitEditor(script);

                 

                    //Highlight Execution Path In Diagram...

                    //Using the selected item, go backwards thru all other event references to find the execution path.
                    Stack<RuleEventReference> stackRuleEvents = new Stack<RuleEventReference>();
                    // Pushes every event from the first item up to and including the selection.
                    // For example, with SelectedIndex 2, items 0, 1 and 2 are pushed and item 2
                    // ends up on top.
                    for (int index = 0; index <= listView.SelectedIndex; index++)
                    {
                        RuleEventReference stackRuleEvent = listView.Items[index] as RuleEventReference;
                        if (stackRuleEvent != null)
                        {
                            stackRuleEvents.Push(stackRuleEvent);
                        }
                    }
                    //Get the forward order of the events (for display purposes)...
                    List<RuleEventReference> foundRefs = new List<RuleEventReference>();
                    // ElementAt on a Stack counts from the top, so index Count - 1 is the bottom
                    // item. This loop therefore rebuilds list order: 0, 1, 2.
                    for (int i = stackRuleEvents.Count - 1; i >= 0; i--)
                    {

                        RuleEventReference refEvent = stackRuleEvents.ElementAt(i);
                        foundRefs.Add(refEvent);
                    }

                    //Reselect Last Node and then highlight path...

                    _taskItemRuleLink.TaskRef = this._parentTaskViewControl.CurrentSession.UpdateTaskReference(_taskItemRuleLink.TaskRef);

                    DebugRulesDiagramHelper diagramHelper = new DebugRulesDiagramHelper(myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>, foundRefs);

                    // The helper, given the ordered events, picks the node to select. The matching
                    // visual Node then becomes the diagram selection.
                    RuleDebugNodeData selectNode = diagramHelper.GetLastNode();
                    Node uiNode = myDiagram.PartManager.FindNodeForData(selectNode, this.myDiagram.Model);

                    myDiagram.SelectedNode = uiNode;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Rule Events : " + ex.Message);
            }
        }


        #endregion-----------------------------------------------------------------------------

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void circle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Leaving Handled false lets the mouse-up keep routing to other handlers.
            e.Handled = false;

            try
            {
                Ellipse ellipse = sender as Ellipse;
                DebugRulesDiagramHelper diagramHelper = new DebugRulesDiagramHelper(myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>, null);

                RuleDebugNodeData ruleNodeData = (ellipse.DataContext as Northwoods.GoXam.PartManager.PartBinding).Data as RuleDebugNodeData;

                if ((ruleNodeData != null) && (ruleNodeData.Rule != null))
                {
                    // Clicking a node's circle prefers its End event and alternates on repeat
                    // clicks. The first click selects End. The second finds End already selected
                    // and picks Begin. The third picks End again. Nodes with only one event keep
                    // selecting that event.
                    if (ruleNodeData.RuleEventEnd != null && listView.SelectedItem != ruleNodeData.RuleEventEnd)
                    {
                        listView.SelectedItem = ruleNodeData.RuleEventEnd;
                    }
                    else if (ruleNodeData.RuleEventBegin != null && listView.SelectedItem != ruleNodeData.RuleEventBegin)
                    {
                        listView.SelectedItem = ruleNodeData.RuleEventBegin;
                    }

                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("Exception MouseLeftButtonUp : " + ex.Message);
            }
        }


        private void dataTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            try
            {
                // All node colors and begin/end values are cleared before the new variable trace
                // is built.
                ResetNodeAttributes();

                DebugRulesDiagramHelper diagramHelper = new DebugRulesDiagramHelper((myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>), null);
                List<RuleEventReference> foundRefs = new List<RuleEventReference>();
                ContextTreeViewControl contextTree = sender as ContextTreeViewControl;
                RuleEventReference selectedEventRef = listView.SelectedItem as RuleEventReference;
                if (contextTree != null && selectedEventRef != null)
                {
                    DataObjectReference selTreeNode = (contextTree.treeView1.SelectedItem as DataObjectReference);
                    DataObjectReference selDataNode = (listView.SelectedItem as RuleEventReference).RuleDataRoot;

                       
                    

                    if (selTreeNode != null && selDataNode != null)
                    {
                        // UpdateParents is called on the selected event's data before the walk
                        // below looks variables up by FindVariable.
                        selDataNode.UpdateParents();

                        //Go found the first event with this variable, for the rule node selected ....
                        for (int list_index = listView.SelectedIndex; list_index >= 0; list_index--)
                        {
                            RuleEventReference ruleEventRef = listView.Items[list_index] as RuleEventReference;

                            DataObjectReference foundVar = ruleEventRef.RuleDataRoot.FindVariable(selTreeNode);
                            if (foundVar != null)
                            {
                               
                                foundRefs.Add(ruleEventRef);
                            }

                            //DATA DISPLAY
                            RuleDebugNodeData ruleNode = diagramHelper.GetNode(ruleEventRef);
                            if (ruleNode != null)
                            {
                                // The value goes into the Begin or End slot depending on which of
                                // the node's events this is, with "<null>" where the variable is
                                // absent. Because the walk runs backwards, the earliest matching
                                // event is written last and its value stays.
                                if (ruleNode.RuleEventBegin == ruleEventRef)
                                {
                                    if (foundVar != null)
                                    {
                                        ruleNode.ValueBegin = foundVar.Value;
                                    }
                                    else
                                    {
                                        ruleNode.ValueBegin = "<null>";
                                    }
                                }
                                else if (ruleNode.RuleEventEnd == ruleEventRef)
                                {
                                    if (foundVar != null)
                                    {
                                        ruleNode.ValueEnd = foundVar.Value;
                                    }
                                    else
                                    {
                                        ruleNode.ValueEnd = "<null>";
                                    }
                                }
                            }
                        }

                    }

                    // Outlines the nodes whose events saw the variable, then clears the diagram
                    // selection so the outlines stay in view.
                    UpdateDiagramDataPath(foundRefs);

                    myDiagram.SelectedNode = null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception ListView: " + ex.Message);
            }

        }



        /// <summary>
        /// Updates the node attributes.
        /// </summary>
        /// <param name="ruleExecutionEvents">The rule execution events.</param>
        public void UpdateNodeAttributes(List<RuleEventReference> ruleExecutionEvents)
        {
           
            //Reset
            ResetNodeAttributes();

            //Get Nodes   
            GraphLinksModel<RuleDebugNodeData, string, string, LinkData> goModel = this.myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>;

            // The reset above runs first, so a null or empty event list leaves every node and link
            // in its default look.
            if (ruleExecutionEvents == null || ruleExecutionEvents.Count <= 0)
                return;

            DebugRulesDiagramHelper diagramHelper = new DebugRulesDiagramHelper(goModel, ruleExecutionEvents);

            //Start at the beginning
            //Go down the tree...
            RuleDebugNodeData nextNode;
            RuleEventReference nextEvent;
            // The helper finds the root node and its first event, then steps through node and
            // event pairs with GetNext. The walk ends when GetNext fails or returns a null event.
            if (!diagramHelper.GetRootNode(out nextNode, out nextEvent))
                return;

            RuleDebugNodeData node = nextNode;
            RuleEventReference eventRef = nextEvent;
            while (eventRef != null)
            {
                //Set Node Info
                diagramHelper.SetNodeAttributes(node, eventRef);

                if (!diagramHelper.GetNext(out node, out eventRef))
                    return;
            }
            
        }

       

        /// <summary>
        /// reset node attributes
        /// </summary>
        public void ResetNodeAttributes()
        {
            //Get Nodes   
            GraphLinksModel<RuleDebugNodeData, string, string, LinkData> goModel = this.myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>;

            // Colors are stored as strings from Colors.ToString, such as "#FFFFFFFF" for white.
            // Values are cleared to empty strings, which the Length checks in
            // UpdateDiagramDataPath depend on.
            foreach (RuleDebugNodeData node in goModel.NodesSource)
            {
                node.Color = System.Windows.Media.Colors.White.ToString();
                node.ColorBorder = System.Windows.Media.Colors.Black.ToString();
                node.StrokeThickness = 1;
                node.ValueBegin = "";
                node.ValueEnd = "";
            }

            foreach (LinkData linkData in goModel.LinksSource)
            {
                linkData.Color = System.Windows.Media.Colors.Black.ToString();
                linkData.StrokeThickness = 1;
            }
        }

        public void UpdateDiagramDataPath(List<RuleEventReference> foundRefs)
        {
            GraphLinksModel<RuleDebugNodeData, string, string, LinkData> goModel = this.myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>;

            // The helper is used here only to look up nodes by their link keys, so no event list
            // is passed.
            DebugRulesDiagramHelper diagramHelper = new DebugRulesDiagramHelper(goModel, null);

            //HIDE ALL...
            foreach (RuleDebugNodeData node in goModel.NodesSource)
            {
                node.ColorBorder = System.Windows.Media.Colors.Black.ToString();
                node.StrokeThickness = 1;
            }

            // Nodes are highlighted by walking links. A node is outlined only if it is an endpoint
            // of some link and its Begin or End event is in foundRefs. A root with no children has
            // no links and is never outlined.
            foreach (LinkData linkData in goModel.LinksSource)
            {
                //Get from and To Node


                RuleDebugNodeData fromNode = diagramHelper.GetNode(linkData.From);
                RuleDebugNodeData toNode = diagramHelper.GetNode(linkData.To);


                bool foundFrom = foundRefs.Contains(fromNode.RuleEventBegin);
                if (!foundFrom)
                {
                    foundFrom = foundRefs.Contains(fromNode.RuleEventEnd);
                }

                bool foundTo = foundRefs.Contains(toNode.RuleEventBegin);
                if (!foundTo)
                {
                    foundTo = foundRefs.Contains(toNode.RuleEventEnd);
                }


                if (foundFrom)
                {
                    fromNode.ColorBorder = System.Windows.Media.Colors.Orange.ToString();  //Keep this thick
                    fromNode.StrokeThickness = 2;
                    // A thickness of 5 marks a node whose variable value changed across the rule.
                    // For example, ValueBegin "3" and ValueEnd "4" give 5. "<null>" and "4" also
                    // give 5, while equal or missing values stay at 2.
                    if(fromNode.ValueBegin.Length > 0 && fromNode.ValueEnd.Length > 0 && fromNode.ValueBegin != fromNode.ValueEnd)
                    {
                        fromNode.StrokeThickness = 5;
                    }
                }
                if (foundTo)
                {
                    toNode.ColorBorder = System.Windows.Media.Colors.Orange.ToString();  //Keep this thick
                    toNode.StrokeThickness = 2;

                    if(toNode.ValueBegin.Length > 0 && toNode.ValueEnd.Length > 0 && toNode.ValueBegin != toNode.ValueEnd)
                    {
                        toNode.StrokeThickness = 5;
                    }
                }


                // A link turns orange only when both of its endpoint nodes were found.
                if (foundFrom && foundTo)
                {
                    linkData.Color = System.Windows.Media.Colors.Orange.ToString();
                    linkData.StrokeThickness = 2;
                }
            }

        }

        /// <summary>
        /// Gets or sets the parent task view control.
        /// </summary>
        /// <value>The parent task view control.</value>
        public TaskViewControl ParentTaskViewControl
        {
            // The click, key and list handlers read the session, the debug break state and the
            // step handler through this property.
            set { this._parentTaskViewControl = value; }
            get { return _parentTaskViewControl; }
        }


        public RulebaseManager RulebaseManager
        {

            get { return _rulebaseManager; }
            set { _rulebaseManager = value; }
        }


        public TaskItem TaskItemRuleLink
        {
            set
            {
                _taskItemRuleLink = value;
                // Setting the task also makes it the DataContext of txtCondition, so the condition
                // text binds to the current task.
                txtCondition.DataContext = _taskItemRuleLink;
            }
            get
            {
                return _taskItemRuleLink;
            }
        }

        /// <summary>
        /// Shared empty delegate used only as a dispatcher target.
        /// </summary>
        static System.Action EmptyDelegate = delegate() { };
        public static void Refresh(UIElement uiElement)
        {
            // The synchronous Invoke at Render priority returns only after pending work at that
            // priority or higher has been processed, which lets the element redraw.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }


        public void InitDiagramCommands()
        {
            // Binds StepInto and StopDebugging to this control's handlers and hooks diagram key
            // presses.
            this.CommandBindings.Add(new CommandBinding(TaskCommands.StepInto, StepInto_Executed, StepInto_CanExecute));
            this.CommandBindings.Add(new CommandBinding(TaskCommands.StopDebugging, StopDebugging_Executed, StopDebugging_CanExecute));
            myDiagram.KeyUp += myDiagram_KeyUp;
        }

        void myDiagram_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {

                // F5 is passed to the parent task view, and F11 runs a step-into. Other keys are
                // ignored. Errors go to the session message list.
                if (e.Key == Key.F5)
                {
                    this.ParentTaskViewControl.Handle_F5();
                }
                else if (e.Key == Key.F11)
                {
                    Handle_F11();
                }
            }
            catch (MelvenixException melvenixEx)
            {
                this.ParentTaskViewControl.CurrentSession.MessageList.Add(new GALDALOR.Common.Message(melvenixEx.Message, "", MessageType.Error, melvenixEx));
            }
            catch (Exception ex)
            {
                this.ParentTaskViewControl.CurrentSession.MessageList.Add(new GALDALOR.Common.Message(ex.Message, "", MessageType.Error, ex));
            }

        }

        public void Handle_F11()
        {
            this.Handle_StepInto();
        }

        private void StepInto_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Handle_StepInto();
        }
        private delegate void ResumeExecutionDelegate(bool stopOnNext);


        private void Handle_StepInto()
        {
            // Finds the diagram node for the current debug break. If that node's children have not
            // been loaded yet, its expand button is clicked first.
            RuleDebugNodeData ruleNode = ParentTaskViewControl.GetNodeFromRule(ParentTaskViewControl.DebugBreak.RuleBreak, ParentTaskViewControl.DebugBreak.TaskReference, myDiagram.Model as GraphLinksModel<RuleDebugNodeData, string, string, LinkData>);
            if (ruleNode != null && ruleNode.IsExpanded == false)
            {
                //Get Node in graph
                Node uiNode = myDiagram.PartManager.FindNodeForData(ruleNode, this.myDiagram.Model);

                //Get Button Within..?
                Button button = null;
                // Searches the direct children of the node's first visual child for a Button. If
                // there are several, the last one found is used.
                DependencyObject depObj = VisualTreeHelper.GetChild(uiNode, 0);
                int count = VisualTreeHelper.GetChildrenCount(depObj);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject depObjChild = VisualTreeHelper.GetChild(depObj, i);
                    if (depObjChild.GetType() == typeof(System.Windows.Controls.Button))
                    {
                        button = depObjChild as Button;
                    }
                }

                _ = Application.Current.MainWindow.WindowState;


                if (button != null)
                {
                    //Expand the node's children...

                    button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }
            }


            // The resume request is queued at SystemIdle, which is below the Render priority used
            // by btnExpand_Click. Any expansion triggered above therefore runs before execution
            // resumes with stopOnNext true.
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new ResumeExecutionDelegate(this.ResumeExecution), true);

        }

        private void ResumeExecution(bool stopOnNext)
        {
            ParentTaskViewControl.CurrentSession.RuleServiceClient.DebugResumeExecution(stopOnNext);
        }

        private void StepInto_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Stepping is disabled while no break is active, so no resume request is sent in
            // that state.
            if (this._parentTaskViewControl.DebugBreak.State == EnumDebugBreakState.None)
            {
                e.CanExecute = false;
                
            }
            else
            {
                e.CanExecute = true;
            }
        }
      
     
        //Stop
        private void StopDebugging_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Stopping hands off to a session reset.
            this._parentTaskViewControl.CurrentSession.ResetSession(false, -1);
        }

        private void StopDebugging_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Stop stays enabled whatever the debug break state, unlike StepInto.
            e.CanExecute = true;
           
        }
    }
}
