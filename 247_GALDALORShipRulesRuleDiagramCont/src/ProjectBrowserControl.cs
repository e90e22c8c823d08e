/*
 * Shows the current rule project as a tree and turns double-clicks and menu commands on its nodes
 * into registry changes and editor actions. BindData rebuilds the whole tree from the registry's
 * current project, while registry events about rules and interface types patch single nodes. Each
 * node keeps its meaning in Header (shown name), Tag (node kind) and ToolTip (file path), and the
 * handlers read these back. Actions either call DiagramMainControl to open tabs or raise
 * UserAction for the host. On first load the control opens a project from the command line or the
 * recently used list, and may then open, extend or export a named task.
 */
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.ShipRules.RuleDiagram.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for ProjectBrowserControl.xaml
    /// </summary>
    public partial class ProjectBrowserControl : UserControl
    {
        /// <summary>
        /// Returns the registry singleton on every read, so code here that writes
        /// Registry.Something reaches the same shared instance the constructor subscribed to; no
        /// copy is kept on this control.
        /// </summary>
        public Registry Registry
        {
            get
            {
                return Registry.GetInstance();
            }
        }

        /// <summary>
        /// Node remembered by CopyItem; PasteVisible and PasteItem read its Tag to decide what may
        /// be pasted. It stays null until the first copy. After BindData replaces the tree, it
        /// still points at the old node and that node's Tag.
        /// </summary>
        private TreeViewItem _copyNode = null;

        #region Constants

        /// <summary>
        /// Kind markers compared against node Header or Tag. BindData writes folder names into
        /// folder Headers and the plural names (Tasks, Rulebases, Tables, Interfaces) into the Tag
        /// of each file node, so handlers can tell a task diagram from a table by Tag alone. Most
        /// checks use case-sensitive ==, while PasteVisible and SaveItem compare headers
        /// case-insensitively.
        /// </summary>
        private const string RulebaseTagName = "Rulebase";
        private const string RulebasesTagName = "Rulebases";
        private const string TasksTagName = "Tasks";
        /// <summary>
        /// Tags of test-script session nodes. BindData gives every session TaskModelTagName, and
        /// MenuFile_RunTests_Click later swaps in the True or False variant to record the last
        /// result. Double-click, removal and GetDefaultExtension accept all three, so a test run
        /// does not change what a node does.
        /// </summary>
        private const string TaskModelTagName = "TaskModel";
        private const string TaskModelTagNameTrue = "TaskModelTrue";
        private const string TaskModelTagNameFalse = "TaskModelFalse";
        private const string InterfaceTagName = "Interface";
        private const string InterfacesTagName = "Interfaces";
        private const string ClassesTagName = "Classes";
        private const string EnumsTagName = "Enums";
        private const string ErrorTableTagName = "ErrorTable";
        private const string TablesTagName = "Tables";

        /// <summary>
        /// Tag of a placeholder child. RefreshTreeNode treats a Rulebase or Interface node whose
        /// only child carries this tag as not yet loaded and fills it on demand.
        /// </summary>
        private const string DummyTagName = "Loading...";

        #region Operations

        /// <summary>
        /// Operation names that PerformOperation matches exactly to pick a method;
        /// BuildContextMenus lists the same fourteen.
        /// </summary>
        private const string OperationSave = "Save";
        private const string OperationOpen = "Open";
        private const string OperationAddRule = "Add Rule...";
        private const string OperationCopy = "Copy";
        private const string OperationPaste = "Paste";
        private const string OperationEditRulebase = "Edit Rulebase...";
        private const string OperationOpenDiagram = "Open Diagram";
        private const string OperationNewClass = "New Class...";
        private const string OperationNewEnum = "New Enum...";
        private const string OperationRemove = "Remove";
        private const string OperationAddNew = "Add New...";
        private const string OperationAddExisting = "Add Existing...";
        private const string OperationDelete = "Delete";
        private const string OperationShowInExplorer = "Show in Explorer...";

        #endregion

        #region Image Index

        private const int ImageIndexProject = 0;
        private const int ImageIndexRulebases = 1;
        private const int ImageIndexRulebase = 2;
        private const int ImageIndexRule = 3;
        private const int ImageIndexTables = 4;
        private const int ImageIndexTable = 5;
        private const int ImageIndexInterfaces = 6;
        private const int ImageIndexInterface = 7;
        private const int ImageIndexClasses = 0;
        private const int ImageIndexClass = 8;
        private const int ImageIndexEnums = 0;
        private const int ImageIndexEnum = 9;

        #endregion


        private const string FilenamePropertyName = "FileName";
        #endregion

        #region Methods

        #region EventHandling

        /// <summary>
        /// The string names the action. This control raises "Rule", "InterfaceClass",
        /// "InterfaceEnum" and "Table" with the model object as sender, and "EditRulebase" or
        /// "RulebaseDiagram" with a Rulebase as sender; subscribers decide what to open.
        /// </summary>
        public delegate void UserActionEventHandler(object sender, string type);
        public event UserActionEventHandler UserAction;


        /// <summary>
        /// Raising with no subscriber does nothing, so the double-click and menu paths can fire
        /// actions even when no host listens.
        /// </summary>
        public void OnUserAction(object sender, string type)
        {
            if (UserAction != null)
            {
                UserAction(sender, type);
            }
        }
        #endregion

        #endregion

        #region Properties

        private string[] _mruProjects = null;
        private string _currentMRUProject = null;
        /// <summary>
        /// Reads the recently used project list once, on first access, and caches its first entry;
        /// later reads return that cached path even if the list has changed. The list must hold at
        /// least one entry, since index 0 is read without a length check.
        /// </summary>
        private string CurrentMRUProject
        {
            get
            {
                if (_currentMRUProject == null)
                {
                    _mruProjects = Registry.GetInstance().GetMRUProjects();
                    _currentMRUProject = _mruProjects[0];
                }
                return _currentMRUProject;
            }
        }

        /// <summary>
        /// Set by the host. BindData and OnTreeNodeDoubleClick dereference it, so it must be
        /// assigned before the tree is loaded or a node is double-clicked.
        /// </summary>
        public DiagramMainControl DiagramMainControl { get; set; }

        #endregion

        #region Constructor
        private string _PathSeparator = "/";

        /// <summary>
        /// Wires the control to the registry singleton, so that project switches rebuild the tree
        /// and rule or interface changes patch it. Project loading does not happen here; it waits
        /// for treeView1_Loaded.
        /// </summary>
        public ProjectBrowserControl()
        {
            InitializeComponent();

            Registry reg = Registry.GetInstance();
            reg.RuleProjectManager.CurrentProjectUpdated += new RuleProjectManager.CurrentProjectUpdatedHandler(RuleProjectManager_CurrentProjectUpdated);
            reg.RulesLoaded += new Registry.RulesLoadedEventHandler(_registry_RulesLoaded);
            reg.RulebaseManager.RuleModifiedEvent += new RuleModified(RulebaseManager_RuleModifiedEvent);
            reg.RuleInterfaceManager.InterfaceTypeModifiedEvent += new ItemModified<RuleInterfaceType>(RuleInterfaceManager_InterfaceTypeModifiedEvent);
            this.treeView1.Loaded += this.treeView1_Loaded;
            this.treeView1.MouseDoubleClick += this.treeView1_NodeMouseDoubleClick;

            BuildContextMenus();
        }

        /// <summary>
        /// Only ItemModified is handled; adding or removing an interface type leaves the tree
        /// unchanged. The search starts at the root node at Items[0], so the tree must already be
        /// bound. A match is a node whose Header compares == to the modified type, and its Tag is
        /// set to the new type name.
        /// </summary>
        private void RuleInterfaceManager_InterfaceTypeModifiedEvent(RuleInterfaceType item, ItemEventArgs<RuleInterfaceType> eventInfo)
        {
            if (eventInfo.EventType == ItemEventTypes.ItemModified)
            {
                //Find existing node for the interface type, and change name
                TreeViewItem treeNode = FindTreeNode((TreeViewItem)this.treeView1.Items[0], item);
                if (treeNode != null)
                {
                    treeNode.Tag = item.TypeName;
                }
            }
        }

        /// <summary>
        /// Keeps rule nodes in step with the rulebase manager without a full rebuild. Modified
        /// rewrites the matching node's Tag to the new name. Added finds the owning rulebase node
        /// and appends a child with the rule name as Header, its tooltip text and the rule as Tag.
        /// Deleted removes the matching node from its parent. When no node matches, nothing
        /// changes. Every branch reads Items[0], so the tree must be bound first.
        /// </summary>
        private void RulebaseManager_RuleModifiedEvent(RuleObject ruleObj, RuleEventArgs eventInfo)
        {
            Rule rule = ruleObj as Rule;
            if (eventInfo.EventType == RuleEventTypes.RuleModified)
            {
                //Find existing node for rule, and change name
                TreeViewItem treeNode = FindTreeNode((TreeViewItem)this.treeView1.Items[0], rule);
                if (treeNode != null)
                {
                    treeNode.Tag = rule.RuleName;
                }
            }
            else if (eventInfo.EventType == RuleEventTypes.RuleAdded)
            {
                //Find parent rulebase node
                TreeViewItem treeNode = FindTreeNode((TreeViewItem)this.treeView1.Items[0], eventInfo.Rule.Rulebase);
                if (treeNode != null)
                {
                    TreeViewItem newNode = nodeItemsAdd(treeNode, eventInfo.Rule.Name);
                    if (newNode != null)
                    {
                        newNode.ToolTip = GetTreeNodeToolTipText(eventInfo.Rule);
                        newNode.Tag = eventInfo.Rule;
                        return;
                    }
                }
            }
            else if (eventInfo.EventType == RuleEventTypes.RuleDeleted)
            {
                TreeViewItem treeNode = FindTreeNode((TreeViewItem)this.treeView1.Items[0], rule);
                if (treeNode != null)
                {
                    TreeViewItem parentNode = (TreeViewItem)treeNode.Parent;
                    parentNode.Items.Remove(treeNode);
                }
            }
        }

        /// <summary>
        /// Appends a new child with the given Header at the end of node.Items and returns it, so
        /// the caller can set ToolTip, Tag and ContextMenu. Display order therefore follows the
        /// order of calls.
        /// </summary>
        private TreeViewItem nodeItemsAdd(TreeViewItem node, string name)
        {
            TreeViewItem tn = new TreeViewItem();
            tn.Header = name;
            node.Items.Add(tn);
            return tn;
        }

        /// <summary>
        /// Depth-first, pre-order search of node's descendants by Header text: each child is tested
        /// before its own subtree, and the first hit wins. The node passed in is never tested
        /// itself. AddRulebaseNode(string) uses this to find the Rulebases folder.
        /// </summary>
        private TreeViewItem nodeItemsFindFirst(TreeViewItem node, string name)
        {
            foreach (TreeViewItem viewItem in node.Items)
            {
                if ((string)viewItem.Header == name)
                    return viewItem;
                TreeViewItem result = nodeItemsFindFirst(viewItem, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Same depth-first search as the overload below, but by Tag and starting at the root's
        /// children, so the root is never a candidate. Folders are tagged "Folder", so
        /// FindNodeByTag(TasksTagName) skips the Tasks folder and returns the first task diagram
        /// node.
        /// </summary>
        private TreeViewItem FindNodeByTag(string name)
        {
            foreach (TreeViewItem viewItem in ((TreeViewItem)this.treeView1.Items[0]).Items)
            {
                if ((string)viewItem.Tag == name)
                {
                    return viewItem;
                }
                TreeViewItem result = FindNodeByTag(viewItem, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        private TreeViewItem FindNodeByTag(TreeViewItem node, string name)
        {
            foreach (TreeViewItem viewItem in node.Items)
            {
                if ((string)viewItem.Tag == name)
                {
                    return viewItem;
                }
                TreeViewItem result = FindNodeByTag(viewItem, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Depth-first search by ToolTip substring rather than equality, returning the first hit.
        /// Because Contains is used, fileName "a.jsx" also matches a node whose tooltip is
        /// "tests\data.jsx".
        /// </summary>
        private TreeViewItem FindNodeByToolTip(TreeViewItem node, string fileName)
        {
            foreach (TreeViewItem viewItem in node.Items)
            {
                if (((string)viewItem.ToolTip).Contains(fileName))
                {
                    return viewItem;
                }
                TreeViewItem result = FindNodeByToolTip(viewItem, fileName);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Copy applies only to nodes whose Header is a rule, interface class or interface enum
        /// object; string-headed folder and file nodes return false.
        /// </summary>
        private bool CopyVisible(TreeViewItem node)
        {
            if (node.Header is Rule || node.Header is RuleInterfaceClass || node.Header is RuleInterfaceEnum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports whether Paste belongs on a node and, through pasteEnabled, whether the copied
        /// node fits it. Headers are compared case-insensitively: a Rulebase node accepts a copied
        /// Rule, Classes accepts a class and Enums accepts an enum. Any other node, including one
        /// with a non-string Header, returns false with pasteEnabled false.
        /// </summary>
        private bool PasteVisible(TreeViewItem node, out bool pasteEnabled)
        {
            pasteEnabled = false;
            if (node.Header is string)
            {
                if (string.Compare((string)node.Header, RulebaseTagName, true) == 0)
                {
                    pasteEnabled = (_copyNode != null && _copyNode.Tag is Rule);
                    return true;
                }
                if (string.Compare((string)node.Header, ClassesTagName, true) == 0)
                {
                    pasteEnabled = (_copyNode != null && _copyNode.Tag is RuleInterfaceClass);
                    return true;
                }
                if (string.Compare((string)node.Header, EnumsTagName, true) == 0)
                {
                    pasteEnabled = (_copyNode != null && _copyNode.Tag is RuleInterfaceEnum);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Acts on the tree's selected item rather than the event source, relying on the first
        /// click of the double-click having selected the node.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = (TreeViewItem)this.treeView1.SelectedItem;
            OnTreeNodeDoubleClick(treeViewItem);
        }

        /// <summary>
        /// Opens whatever a node stands for, trying the branches in order so the first match wins.
        /// String-headed nodes dispatch on Tag to DiagramMainControl tab methods, passing the
        /// display name and file path from Header and ToolTip; nodes whose Header is a model object
        /// raise UserAction instead. Folder nodes, tagged "Folder", match no branch and do nothing.
        /// The cursor shows Wait until the finally restores the one saved first, and any exception
        /// is reported in a message box rather than rethrown. DiagramMainControl is read before the
        /// null check, so it must be set even for a null node.
        /// </summary>
        private void OnTreeNodeDoubleClick(TreeViewItem node)
        {
            Cursor cursorTemp = this.DiagramMainControl.Cursor;
            if (node == null) return;

            try
            {
                this.DiagramMainControl.Cursor = Cursors.Wait;
                // A Rulebase-headed node is looked up in the registry cache by its header. A
                // cached rulebase is handled at once through _registry_RulesLoaded. Otherwise the
                // registry is asked to load it and is given the action type, so the RulesLoaded
                // event it raises carries TreeViewDoubleClick back to that same handler.
                if (node.Header is string && (string)node.Header == RulebaseTagName)
                {
                    Rulebase rulebase = Registry.GetRulebaseFromCache(node.Header.ToString());
                    if (rulebase != null)
                    {
                        _registry_RulesLoaded(new RulesLoadedEventArgs(RulesLoadedActionType.TreeViewDoubleClick, rulebase, null));
                    }
                    else
                    {
                        Registry.GetRulebaseFromFilenameStart((string)node.Header, RulesLoadedActionType.TreeViewDoubleClick);
                    }
                }
                else if (node.Header is string && (string)node.Tag == TasksTagName)
                {
                    // Task diagram nodes carry TasksTagName, so double-clicking one opens nothing.
                    return;
                }
                else if (node.Header is string && ((string)node.Tag == TaskModelTagName || (string)node.Tag == TaskModelTagNameTrue || (string)node.Tag == TaskModelTagNameFalse))
                {
                    // BindData renames sessions whose script file is missing to "Unavailable", so
                    // such nodes do not open a tab.
                    if (string.Compare(node.Header.ToString(), "Unavailable") == 0) return;
                    TreeViewItem treeViewItemParent = (TreeViewItem)node.Parent;
                    // The parent is the task diagram node: its Header is the diagram name and its
                    // ToolTip the diagram file path, while this node's ToolTip is the session's
                    // script path.
                    DiagramMainControl.AddTaskTab((string)treeViewItemParent.Header, (string)treeViewItemParent.ToolTip, (string)node.ToolTip);
                }
                else if (node.Header is string && (string)node.Tag == InterfacesTagName)
                {
                    DiagramMainControl.AddInterfaceTab((string)node.Header, (string)node.ToolTip);
                }
                else if (node.Header is string && (string)node.Tag == TablesTagName)
                {
                    DiagramMainControl.AddTableTabNew((string)node.Header, (string)node.ToolTip);
                }
                else if (node.Header is string && (string)node.Tag == RulebasesTagName)
                {
                    // The rule tab name is the header with spaces and hyphens replaced, so a
                    // rulebase shown as "my rules-base" opens a tab named "my_rules_base".
                    DiagramMainControl.AddRuleTab(NameFromFileName((string)node.Header), (string)node.ToolTip);
                }
                else if (node.Header is Rule)
                {
                    Rule rule = node.Header as Rule;
                    OnUserAction(rule, "Rule");
                }
                else if (node.Header is RuleInterfaceClass)
                {
                    OnUserAction(node.Header, "InterfaceClass");
                }
                else if (node.Header is RuleInterfaceEnum)
                {
                    OnUserAction(node.Header, "InterfaceEnum");
                }
                else if (node.Header is Table)
                {
                    OnUserAction(node.Header, "Table");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error opening diagram: " + ex.Message, "Error", MessageBoxButton.OK);
            }
            finally
            {
                this.DiagramMainControl.Cursor = cursorTemp;
            }
        }

        /// <summary>
        /// Event handler for the current project being updated.
        /// Rebinds the tree view to the current project.
        /// </summary>
        /// <param name="e">Event args</param>
        private void RuleProjectManager_CurrentProjectUpdated(ProjectUpdatedEventArgs e)
        {
            BindData();
        }

        /// <summary>
        /// Finishes every rulebase request, whether the rulebase came from the cache or arrived
        /// later through the registry's RulesLoaded event. TreeViewExpand clears the expanded
        /// node's children, which drops the loading placeholder, then adds one child per rule in
        /// name order. The other action types only raise UserAction, and TreeViewDoubleClick and
        /// EditRulebase both map to "EditRulebase".
        /// </summary>
        private void _registry_RulesLoaded(RulesLoadedEventArgs args)
        {
            if (args.ActionType == RulesLoadedActionType.TreeViewExpand)
            {
                //Add rule nodes to expanded rulebase node
                TreeViewItem rulebaseNode = args.ExpandedTreeNode;
                rulebaseNode.Items.Clear();
                if (args.Rulebase != null)
                {
                    // SortedList orders the rules by name with the default string comparer, so
                    // rules named "b", "A" and "c" appear as A, b, c. Two rules with the same name
                    // make Add throw, which leaves the node emptied by the Clear above.
                    SortedList<string, Rule> sortedRules = new SortedList<string, Rule>();
                    foreach (Rule rule in args.Rulebase.Rules)
                    {
                        sortedRules.Add(rule.RuleName, rule);
                    }
                    foreach (Rule rule in sortedRules.Values)
                    {
                        TreeViewItem ruleNode = nodeItemsAdd(rulebaseNode, rule.RuleName);
                        ruleNode.ToolTip = GetTreeNodeToolTipText(rule);
                        ruleNode.Tag = rule;
                    }
                }
            }
            else if (args.ActionType == RulesLoadedActionType.TreeViewDoubleClick)
            {
                OnUserAction(args.Rulebase, "EditRulebase");
            }
            else if (args.ActionType == RulesLoadedActionType.OpenDiagram)
            {
                OnUserAction(args.Rulebase, "RulebaseDiagram");
            }
            else if (args.ActionType == RulesLoadedActionType.EditRulebase)
            {
                OnUserAction(args.Rulebase, "EditRulebase");
            }
        }

        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void radButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Finds a node by Name or Header anywhere in the tree, opens it as a double-click would,
        /// and returns it, or null when nothing matches. treeView1_Loaded uses it for the task
        /// named on the command line and for a newly added test.
        /// </summary>
        private TreeViewItem OpenNamedTask(string taskName)
        {
            TreeViewItem namedTaskNode = FindTreeNodeByName(taskName, treeView1.Items);
            if (namedTaskNode != null)
            {
                // Expands collapsed ancestors from the nearest one upward and stops at the first
                // one already expanded, treating everything above it as open. After BindData the
                // root and the Tasks folder are expanded, so for a script node only its diagram
                // node gets expanded.
                for (TreeViewItem parentNode = namedTaskNode.Parent as TreeViewItem; parentNode != null && !parentNode.IsExpanded; parentNode = parentNode.Parent as TreeViewItem)
                {
                    parentNode.IsExpanded = true;
                }

                OnTreeNodeDoubleClick(namedTaskNode);
            }
            return namedTaskNode;
        }

        /// <summary>
        /// Depth-first, pre-order search of the whole collection, testing Name before Header text.
        /// Name is set only on the Tasks and Rulebases folders and on nodes added through menus or
        /// AddExistingTaskTest, so most nodes are found by their Header, the file base name.
        /// </summary>
        private static TreeViewItem FindTreeNodeByName(string name, ItemCollection items)
        {
            foreach (TreeViewItem node in items)
            {
                if (node.Name == name || node.Header.ToString() == name)
                {
                    return node;
                }
                TreeViewItem n = FindTreeNodeByName(name, node.Items);
                if (n != null)
                {
                    return n;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the node whose Header is the given rule, comparing with ==. The starting node is
        /// tested before its children, and the first match in depth-first order is returned.
        /// </summary>
        private TreeViewItem FindTreeNode(TreeViewItem node, Rule treeNodeRule)
        {
            if (node.Header is Rule && (Rule)node.Header == treeNodeRule)
            {
                return node;
            }
            else
            {
                foreach (TreeViewItem childNode in node.Items)
                {
                    TreeViewItem tempNode = FindTreeNode(childNode, treeNodeRule);
                    if (tempNode != null)
                    {
                        return tempNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks depth-first like the other overloads, testing a string Header against
        /// RulebaseTagName and against the rulebase file path made relative to the current project
        /// directory.
        /// </summary>
        private TreeViewItem FindTreeNode(TreeViewItem node, Rulebase treeNodeRulebase)
        {
            if (node.Header is string &&
                (string)node.Header == RulebaseTagName &&
                (string)node.Header == RuleProjectManager.RelativePath(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, treeNodeRulebase.Filename))
            {
                return node;
            }
            else
            {
                foreach (TreeViewItem childNode in node.Items)
                {
                    TreeViewItem tempNode = FindTreeNode(childNode, treeNodeRulebase);
                    if (tempNode != null)
                    {
                        return tempNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Interface-type counterpart of the rule search: returns the first node, depth-first,
        /// whose Header compares == to the given type.
        /// </summary>
        private TreeViewItem FindTreeNode(TreeViewItem node, RuleInterfaceType treeNodeInterfaceType)
        {
            if (node.Header is RuleInterfaceType && (RuleInterfaceType)node.Header == treeNodeInterfaceType)
            {
                return node;
            }
            else
            {
                foreach (TreeViewItem childNode in node.Items)
                {
                    TreeViewItem tempNode = FindTreeNode(childNode, treeNodeInterfaceType);
                    if (tempNode != null)
                    {
                        return tempNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get a string containing the tooltip for a tree node that has the specified tag object.
        /// </summary>
        /// <param name="treeNodeTag">The tag object of the tree node.</param>
        /// <returns>The string containing the tooltip.</returns>
        private string GetTreeNodeToolTipText(Object treeNodeTag)
        {
            // Checks the object's type in order and builds the text from its name; for example, a
            // Rule named Total yields "Rule 'Total'". For strings only the five folder names yield
            // text, with Enums shown as "Enumerators". Any other string, including TasksTagName as
            // BindData passes it, and any other object yield an empty string.
            string toolTipText = string.Empty;

            if (treeNodeTag is RuleInterfaceClass)
            {
                toolTipText = "Class '" + ((RuleInterfaceClass)treeNodeTag).TypeName + "'";
            }
            else if (treeNodeTag is RuleInterfaceEnum)
            {
                toolTipText = "Enum '" + ((RuleInterfaceEnum)treeNodeTag).TypeName + "'";
            }
            else if (treeNodeTag is RuleProject)
            {
                toolTipText = "Project '" + ((RuleProject)treeNodeTag).Name + "'";
            }
            else if (treeNodeTag is Rule)
            {
                toolTipText = "Rule '" + ((Rule)treeNodeTag).RuleName + "'";
            }
            else if (treeNodeTag is String)
            {
                if (treeNodeTag.ToString() == ClassesTagName)
                {
                    toolTipText = ClassesTagName;
                }
                else if (treeNodeTag.ToString() == EnumsTagName)
                {
                    toolTipText = "Enumerators";
                }
                else if (treeNodeTag.ToString() == RulebasesTagName)
                {
                    toolTipText = RulebasesTagName;
                }
                else if (treeNodeTag.ToString() == TablesTagName)
                {
                    toolTipText = TablesTagName;
                }
                else if (treeNodeTag.ToString() == InterfacesTagName)
                {
                    toolTipText = InterfacesTagName;
                }
            }

            return toolTipText;
        }

        private void UpdateTaskbar()
        {
        }

        /// <summary>
        /// Fills a lazily loaded node when it is expanded. It acts only on a node whose Header
        /// equals RulebaseTagName or InterfaceTagName and whose only child is the placeholder
        /// tagged DummyTagName; any other node is left alone, so a node already filled is never
        /// reloaded. A rulebase is filled now from the cache, or later when the registry reports
        /// the load for this node; an interface is read and expanded right here.
        /// </summary>
        private void RefreshTreeNode(TreeViewItem node)
        {
            if (node.Header is string && (string)node.Header == RulebaseTagName &&
                node.Items.Count == 1 &&
                ((TreeViewItem)node.Items[0]).Tag is string &&
                (string)((TreeViewItem)node.Items[0]).Tag == DummyTagName)
            {
                //Test whether or not a rulebase has been loaded.
                Rulebase rulebase = Registry.GetRulebaseFromCache((string)node.Header);

                if (rulebase != null)
                {
                    _registry_RulesLoaded(new RulesLoadedEventArgs(RulesLoadedActionType.TreeViewExpand, rulebase, node));
                }
                else
                {
                    Registry.GetRulebaseFromFilenameStart((string)node.Header, RulesLoadedActionType.TreeViewExpand, node);
                }
                return;
            }
            else if (node.Header is string && (string)node.Header == InterfaceTagName &&
                    node.Items.Count == 1 && ((TreeViewItem)node.Items[0]).Tag is string &&
                    (string)((TreeViewItem)node.Items[0]).Tag == DummyTagName)
            {
                // The placeholder is cleared before the lookup, so when the interface is missing
                // the node stays empty after the warning and later expansions do not retry.
                node.Items.Clear();
                RuleInterface ruleInterface = Registry.GetInterfaceFromFilename((string)node.Header);

                if (ruleInterface == null)
                {
                    MessageBox.Show("The interface was not found: " + node.Header.ToString(), "Interface Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                //Add class and enum main nodes to the tree node.
                TreeViewItem classesNode = nodeItemsAdd(node, ClassesTagName);
                classesNode.ToolTip = GetTreeNodeToolTipText(ClassesTagName);
                classesNode.Tag = ClassesTagName;

                TreeViewItem enumsNode = nodeItemsAdd(node, EnumsTagName);
                enumsNode.ToolTip = GetTreeNodeToolTipText(EnumsTagName);
                enumsNode.Tag = EnumsTagName;

                // Each type goes under Enums or Classes according to its runtime type, in the
                // order Types.Values yields them; a type that is neither is skipped. The type
                // object becomes the Tag, which PasteVisible and PasteItem check when copying.
                foreach (RuleInterfaceType type in ruleInterface.Types.Values)
                {
                    if (type is RuleInterfaceEnum)
                    {
                        RuleInterfaceEnum ruleInterfaceEnum = type as RuleInterfaceEnum;
                        TreeViewItem interfaceNode = nodeItemsAdd(enumsNode, type.TypeName);
                        interfaceNode.ToolTip = GetTreeNodeToolTipText(ruleInterfaceEnum);
                        interfaceNode.Tag = type;
                    }
                    else if (type is RuleInterfaceClass)
                    {
                        RuleInterfaceClass ruleInterfaceClass = type as RuleInterfaceClass;
                        TreeViewItem interfaceNode = nodeItemsAdd(classesNode, type.TypeName);
                        interfaceNode.ToolTip = GetTreeNodeToolTipText(ruleInterfaceClass);
                        interfaceNode.Tag = type;
                    }
                }
            }
        }

        private void AddRule()
        {
        }

        private void DeleteRule()
        {
        }

        /// <summary>
        /// Registers rulebase files chosen by the user with the current project. Files are
        /// validated one by one in selection order. The first invalid file shows a warning and ends
        /// the method, so the files before it are already added, but BindData is skipped and the
        /// tree does not show them yet. The tree is rebuilt only when every file passes.
        /// </summary>
        public void AddRulebase()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectPath;
            dlg.CheckFileExists = true;
            dlg.Filter = "Rulebase files (*.rulebase, *.xml)|*.rulebase;*.xml";
            dlg.Multiselect = true;
            if (dlg.ShowDialog() == true)
            {
                //Register the files.
                foreach (string file in dlg.FileNames)
                {
                    string errorMessage;
                    if (!RulebaseManager.ValidateXML(file, out errorMessage))
                    {
                        MessageBox.Show("Cannot add rulebase " + file + " since the XML is invalid: " + errorMessage,
                            "XML Validation Failed",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return;
                    }
                    Registry.RuleProjectManager.CurrentProject.AddFile("rulebase", file);
                }
                BindData();
            }
        }


        public void NewRulebase()
        {
        }

        /// <summary>
        /// Same flow as AddRulebase for table files, registered under the "ruletable" kind. After a
        /// full success the tree is rebuilt and the registry's table-changed notification is
        /// raised; an early return on invalid XML skips both.
        /// </summary>
        public void AddTable()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectPath;
            dlg.CheckFileExists = true;
            dlg.Filter = "Rule table files (*.table, *.xml)|*.table;*.xml";
            dlg.Multiselect = true;
            if (dlg.ShowDialog() == true)
            {
                string errorMessage = string.Empty;
                //Register the files.
                foreach (string file in dlg.FileNames)
                {
                    if (!Table.ValidateXML(file, out errorMessage))
                    {
                        MessageBox.Show("Cannot add table " + file + " since the XML is invalid: " + errorMessage,
                            "XML Validation Failed",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return;
                    }
                    Registry.RuleProjectManager.CurrentProject.AddFile("ruletable", file);
                }
                BindData();
                this.Registry.OnRuleTableChanged();
            }
        }

        public void NewTable()
        {

        }

        /// <summary>
        /// Same flow for interface files, registered under the "interface" kind; invalid XML stops
        /// the loop before BindData.
        /// </summary>
        public void AddInterface()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectPath;
            dlg.CheckFileExists = true;
            dlg.Filter = "Rule interface files (*.ruleinterface, *.xml)|*.ruleinterface;*.xml";
            dlg.Multiselect = true;
            if (dlg.ShowDialog() == true)
            {
                string errorMessage = string.Empty;
                //Register the files.
                foreach (string file in dlg.FileNames)
                {
                    if (!RuleInterfaceManager.ValidateXML(file, out errorMessage))
                    {
                        MessageBox.Show("Cannot add interface " + file + " since the XML is invalid: " + errorMessage,
                            "XML Validation Failed",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return;
                    }
                    Registry.RuleProjectManager.CurrentProject.AddFile("interface", file);
                }
                BindData();
            }
        }

        private string GetFullItemPath(TreeViewItem selectedItem)
        {
            TreeViewItem item = selectedItem;
            string fullName = (string)item.Header;
            while (item != null)
            {
                fullName.Insert(0, ((string)item.Header + _PathSeparator));
                item = (TreeViewItem)item.Parent;
            }

            return fullName;
        }

        /// <summary>
        /// Rebuilds the whole tree from the registry's current project, which must not be null, and
        /// passes that project on to DiagramMainControl. Under the root come the Tasks, Rulebases,
        /// Tables and Interfaces folders, in that order. Folder nodes get Tag "Folder". File nodes
        /// get a kind Tag, the base file name as Header and the project path as ToolTip, which
        /// double-click, export, removal and test runs read back. Clearing first discards every
        /// previous node along with its expansion and selection.
        /// </summary>
        public void BindData()
        {
            RuleProject rpModel = Registry.RuleProjectManager.CurrentProject;
            this.DiagramMainControl.CurrentProject = rpModel;

            treeView1.Items.Clear();

            TreeViewItem rootNode = new TreeViewItem();
            rootNode.Header = rpModel.Name;
            // Every folder is tagged "Folder", a tag no double-click branch handles.
            // Double-clicking a folder therefore does nothing, and FindNodeByTag(TasksTagName)
            // passes over the Tasks folder to reach a diagram node.
            rootNode.Tag = "Folder";
            treeView1.Items.Add(rootNode);
            rootNode.ToolTip = GetTreeNodeToolTipText(rpModel);
            rootNode.IsExpanded = true;

            // Task
            TreeViewItem tasknode = this.nodeItemsAdd(rootNode, TasksTagName);
            tasknode.ToolTip = GetTreeNodeToolTipText(TasksTagName);
            tasknode.Tag = "Folder";
            // Name makes the folder findable by FindTreeNodeByName and the find box. WPF accepts
            // only identifier-like names, which is why file-based names elsewhere go through
            // NameFromFileName first.
            tasknode.Name = TasksTagName;
            tasknode.IsExpanded = true;
            tasknode.ContextMenu = AddMenuItemsFolder(CreateContextMenu(), TasksTagName);

            
            // Task model paths keep the project's order, unlike the rulebases, tables and
            // interfaces below, which are sorted.
            string[] taskModels = rpModel.GetTaskModelPaths();
            

            //Load the exported task library; task tests that were exported are displayed in bold.
            List<ExportedTask> exportList = ExportedTaskLibrary.LoadFromFile_ExportAllTaskModels64().Where(a => a.ProjectName == Path.GetFileNameWithoutExtension(rpModel.ProjectPath)).ToList();

            //Task Model.
            foreach (string taskModelPath in taskModels)
            {
                // A diagram whose model fails to load still gets a node, prefixed "<Error> ", with
                // its menus but no session children.
                TaskDiagramModel taskModel = Registry.GetTaskModelFromFilename(taskModelPath);
                string fileBaseName = GetNameFromFileName(taskModelPath);
                if (taskModel == null)
                {
                    fileBaseName = "<Error> " + fileBaseName;
                }
                //Add project node TaskDiagram
                TreeViewItem nodeTaskDiagram = this.nodeItemsAdd(tasknode, fileBaseName);
                // TasksTagName on a diagram node is what RunTests, the command-line NewTest option
                // and double-click recognise. The ToolTip is the model path as the project lists
                // it.
                nodeTaskDiagram.Tag = TasksTagName;
                nodeTaskDiagram.ToolTip = taskModelPath;

                // The diagram menu's Add New and Add Existing items carry TaskModelTagName, so
                // MenuFolder_New_Click creates a test session in this diagram rather than a new
                // diagram.
                ContextMenu tmMnu = CreateContextMenu();
                AddMenuItemsFolder(tmMnu, TaskModelTagName);
                AddMenuItemsFile(tmMnu);
                AddMenuItemsRunTests(tmMnu);

                nodeTaskDiagram.ContextMenu = tmMnu;

                if (taskModel != null)
                {
                    foreach (TaskSession session in taskModel.TaskSessions)
                    {
                        // The session node shows the script's base name, so "tests\calc.check.jsx"
                        // becomes "calc". Its ToolTip keeps the project-relative script path for
                        // opening, export and removal.
                        string fileNameSection = GetNameFromFileName(session.ScriptFile);
                        TreeViewItem nodeProjectSub = this.nodeItemsAdd(nodeTaskDiagram, fileNameSection);
                        nodeProjectSub.Tag = TaskModelTagName;
                        nodeProjectSub.ToolTip = session.ScriptFile;

                        ContextMenu tmssMenu = CreateContextMenu();
                        AddMenuItemsExport(tmssMenu);
                        AddMenuItemsFile(tmssMenu);
                        AddMenuItemsExplore(tmssMenu);

                        nodeProjectSub.ContextMenu = tmssMenu;

                        //Is this task marked as an export - if so display bold
                        if (exportList.Any(p=>session.ScriptFile.EndsWith(p.TaskTest+".jsx")))
                        {
                            // A session counts as exported when its script path ends with an
                            // exported task's TaskTest plus ".jsx". The diagram node turns bold
                            // with its first exported session. A later non-exported sibling sets
                            // only itself back to normal, so the diagram stays bold.
                            nodeProjectSub.FontWeight = FontWeights.Bold;

                            //Also display the parent node bold.
                            (nodeProjectSub.Parent as TreeViewItem).FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            nodeProjectSub.FontWeight = FontWeights.Normal;
                        }

                        if (!File.Exists(Path.Combine(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, session.ScriptFile)))
                        {
                            // The script path is resolved against the project directory. A missing
                            // file replaces Header and ToolTip and disables every item of this
                            // node's menu, so the script path is no longer stored on the node.
                            nodeProjectSub.Header = "Unavailable";
                            nodeProjectSub.ToolTip = "Test script file is not available.";

                            foreach (var item in nodeProjectSub.ContextMenu.Items)
                            {
                                (item as MenuItem).IsEnabled = false;
                            }
                        }
                    }
                }

            }

            // Rulebase
            TreeViewItem rulebasesNode = nodeItemsAdd(rootNode, RulebasesTagName);
            rulebasesNode.ToolTip = GetTreeNodeToolTipText(RulebasesTagName); ;
            rulebasesNode.Tag = "Folder";
            rulebasesNode.Name = RulebasesTagName;
            rulebasesNode.IsExpanded = true;
            rulebasesNode.ContextMenu = AddMenuItemsFolder(CreateContextMenu(), RulebasesTagName);

            // Rulebase paths are sorted with the invariant-culture comparer before their nodes are
            // added, so the display order does not depend on the user's locale.
            string[] rulebaseNames = rpModel.GetRulebasePaths();
            Array.Sort(rulebaseNames, StringComparer.InvariantCulture);
            foreach (string rulebaseName in rulebaseNames)
            {
                AddRulebaseNode(rulebasesNode, rulebaseName);
            }

            //Tables.
            string[] tableNames = rpModel.GetTablePaths();
            Array.Sort(tableNames, StringComparer.InvariantCulture);

            TreeViewItem tablesNode = nodeItemsAdd(rootNode, TablesTagName);
            tablesNode.ToolTip = GetTreeNodeToolTipText(TablesTagName); ;
            tablesNode.Tag = "Folder";
            tablesNode.IsExpanded = true;
            tablesNode.ContextMenu = AddMenuItemsFolder(CreateContextMenu(), TablesTagName);
            foreach (string tableName in tableNames)
            {
                // Each table is loaded only to decide whether its node gets the "<Error> " prefix.
                // Either way the node keeps the path as ToolTip and offers only Remove.
                Table table = Registry.GetTableFromFilename(tableName);
                //Add table node
                string fileNameShow = GetNameFromFileName(tableName);
                if (table == null)
                {
                    fileNameShow = "<Error> " + fileNameShow;
                }
                TreeViewItem tableNode = nodeItemsAdd(tablesNode, fileNameShow);
                tableNode.Tag = TablesTagName;
                tableNode.ToolTip = tableName;
                tableNode.ContextMenu = AddMenuItemsFile(CreateContextMenu());
            }

            // Interface
            string[] interfaceNames = rpModel.GetInterfacePaths();
            Array.Sort(interfaceNames, StringComparer.InvariantCulture);

            TreeViewItem interfacesNode = nodeItemsAdd(rootNode, InterfacesTagName);
            interfacesNode.ToolTip = GetTreeNodeToolTipText(InterfacesTagName); ;
            interfacesNode.Tag = "Folder";
            interfacesNode.IsExpanded = true;
            interfacesNode.ContextMenu = AddMenuItemsFolder(CreateContextMenu(), InterfacesTagName);
            foreach (string interfaceName in interfaceNames)
            {
                //Add interface node
                TreeViewItem interfaceNode = nodeItemsAdd(interfacesNode, interfaceName);
                // The node is created with the full path as Header and then renamed to the base
                // name; ToolTip keeps the path, which AddInterfaceTab receives on double-click.
                interfaceNode.ToolTip = interfaceName;
                interfaceNode.Header = GetNameFromFileName(interfaceName);
                interfaceNode.Tag = InterfacesTagName;
                interfaceNode.ContextMenu = AddMenuItemsFile(CreateContextMenu());
            }
        }

        #region Menus

        private ContextMenu CreateContextMenu()
        {
            return new ContextMenu();
        }

        /// <summary>
        /// Adds Add New and Add Existing items whose Tag is the folder kind. Both click handlers
        /// read that tag from the sender, so one pair of handlers serves every folder. Explore is
        /// appended last, and the same menu is returned for chaining.
        /// </summary>
        private ContextMenu AddMenuItemsFolder(ContextMenu mnu, string tag)
        {
            MenuItem itemNew = new MenuItem();
            itemNew.Name = "itemNew";
            itemNew.Header = "Add _New ...";
            itemNew.Tag = tag;
            itemNew.Click += new RoutedEventHandler(MenuFolder_New_Click);
            mnu.Items.Add(itemNew);

            MenuItem itemExisting = new MenuItem();
            itemExisting.Name = "itemImport";
            itemExisting.Header = "Add _Existing ...";
            itemExisting.Tag = tag;
            itemExisting.Click += new RoutedEventHandler(MenuFolder_Open_Existing);
            mnu.Items.Add(itemExisting);

            AddMenuItemsExplore(mnu);

            return mnu;
        }

        /// <summary>
        /// The Remove item carries no tag; MenuFile_Delete_Click decides what to do from the
        /// selected node's Tag.
        /// </summary>
        private ContextMenu AddMenuItemsFile(ContextMenu mnu)
        {
            MenuItem itemNew = new MenuItem();
            itemNew.Name = "itemDelete";
            itemNew.Header = "_Remove ...";
            itemNew.Click += new RoutedEventHandler(MenuFile_Delete_Click);
            mnu.Items.Add(itemNew);

            return mnu;
        }

        private ContextMenu AddMenuItemsRunTests(ContextMenu mnu)
        {
            MenuItem itemNew = new MenuItem();
            itemNew.Name = "itemRunTests";
            itemNew.Header = "Run all _Tests ...";
            itemNew.Click += new RoutedEventHandler(MenuFile_RunTests_Click);
            mnu.Items.Add(itemNew);

            return mnu;
        }

        /// <summary>
        /// The enabled state is fixed from RuleService.IsPrecompileMode when the menu is built,
        /// which happens during BindData. A later change to that mode takes effect only on the next
        /// rebuild.
        /// </summary>
        private ContextMenu AddMenuItemsExport(ContextMenu mnu)
        {
            MenuItem itemNew = new MenuItem();
            itemNew.Name = "itemExport";
            itemNew.Header = "_Export ...";
            itemNew.Click += new RoutedEventHandler(MenuFile_Export_Click);
            itemNew.IsEnabled = !RuleService.IsPrecompileMode;
            mnu.Items.Add(itemNew);

            return mnu;
        }

        /// <summary>
        /// Explore always opens the project directory, whichever node the menu belongs to.
        /// </summary>
        private ContextMenu AddMenuItemsExplore(ContextMenu mnu)
        {
            MenuItem itemNew = new MenuItem();
            itemNew.Name = "itemExplore";
            itemNew.Header = "_Explore ...";
            itemNew.Click += new RoutedEventHandler(MenuFile_Explore_Click);
            mnu.Items.Add(itemNew);

            return mnu;
        }

        /// <summary>
        /// Creates a new file of the kind given by the menu item's tag, then adds a child node
        /// under the selected item. The new node takes the menu item's tag.
        /// </summary>
        private void MenuFolder_New_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The command acts on the selected node, which becomes the parent of the new node;
                // with nothing selected it returns silently.
                TreeViewItem selectedItem = (TreeViewItem)treeView1.SelectedItem;
                if (selectedItem == null) return;

                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.AddExtension = true;
                // The menu item's tag, set by AddMenuItemsFolder, picks the dialog's extension and
                // filter and also what CreateNewFileFromTag creates.
                string tag = (string)((MenuItem)sender).Tag;
                string filter;
                string ext = GetDefaultExtension(tag, out filter);
                dlg.DefaultExt = ext;
                dlg.Filter = filter;
                dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectDirectory;
                if (dlg.ShowDialog() == true)
                {
                    //Register the file
                    string fileNameAndPath = dlg.FileName;
                    string fileName = Path.GetFileNameWithoutExtension(fileNameAndPath);
                    // The file or model is created before the node is added, so when creation
                    // throws, the catch reports it and the tree gains no node.
                    CreateNewFileFromTag(selectedItem, tag, fileName, fileNameAndPath);

                    //Add the new node
                    TreeViewItem nodeTaskDiagram = this.nodeItemsAdd(selectedItem, fileName);
                    nodeTaskDiagram.ToolTip = fileNameAndPath;
                    // The new node takes the folder kind as Tag: a new diagram under Tasks gets
                    // TasksTagName and a new session under a diagram gets TaskModelTagName,
                    // matching what BindData assigns. Its ToolTip is the full path from the
                    // dialog.
                    nodeTaskDiagram.Tag = tag;
                    // NameFromFileName turns spaces and hyphens into underscores so that WPF
                    // accepts the value as a Name; for example, "load test-a" becomes
                    // "load_test_a".
                    nodeTaskDiagram.Name = NameFromFileName(fileName);

                    nodeTaskDiagram.ContextMenu = AddMenuItemsFile(CreateContextMenu());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Maps a parent node's Tag to the Tag for a new child. Under a diagram node (TasksTagName)
        /// the child is a session and gets TaskModelTagName; under anything else it gets
        /// TasksTagName.
        /// </summary>
        private string GetTagNameFromParent(string tagNameParent)
        {
            if (tagNameParent == TasksTagName) return TaskModelTagName;
            return TasksTagName;
        }

        private void MenuFolder_Open_Existing(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem selectedItem = (TreeViewItem)treeView1.SelectedItem;
                if (selectedItem == null) return;

                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.AddExtension = true;
                string tag = (string)((MenuItem)sender).Tag;
                string filter;
                string ext = GetDefaultExtension(tag, out filter);
                dlg.DefaultExt = ext;
                dlg.Filter = filter;
                // Multiselect lets several files be imported at once. Each file gets its own try
                // below, so a failing import is reported and the rest still run.
                dlg.Multiselect = true;
                dlg.InitialDirectory = Registry.RuleProjectManager.CurrentProject.ProjectDirectory;

                if (dlg.ShowDialog() == true)
                {
                    foreach (string fileNameAndPath in dlg.FileNames)
                    {
                        try
                        {
                            //Register the file
                            string filePath = Path.GetDirectoryName(fileNameAndPath);
                            string fileName = Path.GetFileNameWithoutExtension(fileNameAndPath);
                            string fileExt = Path.GetExtension(fileNameAndPath).ToLower();

                            // The extension is checked before the menu tag, so any .js or .jsx
                            // file is converted into a rulebase, whatever folder it was added
                            // from. It is loaded from the script, validated, saved as XML beside
                            // the source, registered and saved with all other changes, then shown
                            // as a rulebase node.
                            if (fileExt == ".jsx" || fileExt == ".js")
                            {
                                Rulebase rulebase = Registry.RulebaseManager.LoadRulebaseFromScriptFile(fileNameAndPath);
                                rulebase.Validate(true);
                                // The rulebase file keeps the script's folder and base name with
                                // an .xml extension, so "scripts\calc.jsx" becomes
                                // "scripts\calc.xml".
                                rulebase.Filename = filePath + "\\" + fileName + ".xml";


                                string tagMessage;
                                rulebase.Save(out tagMessage);
                                Registry.RuleProjectManager.CurrentProject.AddFile("rulebase", rulebase.Filename);
                                MessageBoxResult messageBoxResult;
                                Registry.SaveAllChanges(false, out messageBoxResult, true);

                                //Add rulebase node
                                TreeViewItem nodeImport = this.nodeItemsAdd(selectedItem, fileName);
                                nodeImport.ToolTip = fileNameAndPath;
                                nodeImport.Tag = RulebasesTagName;
                                nodeImport.Name = NameFromFileName(fileName);

                                nodeImport.ContextMenu = AddMenuItemsFile(CreateContextMenu());
                            }
                            else
                            {
                                // Other files are loaded and registered by kind; this branch adds
                                // no node itself.
                                AddExistingFileFromTag(tag, fileName, fileNameAndPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Fail to import " + Path.GetFileName(fileNameAndPath) + "\n" + ex.Message);
                            MessageBox.Show("Fail to import " + Path.GetFileName(fileNameAndPath) + "\n" + ex.Message, "Error", MessageBoxButton.OK);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Adds an existing test script to the task diagram behind parentTreeViewItem and shows it
        /// under that node. It returns false when the parent is null, and also when any step
        /// throws, after showing the error; otherwise it returns true. treeView1_Loaded uses it for
        /// the NewTest command-line option.
        /// </summary>
        private bool AddExistingTaskTest(TreeViewItem parentTreeViewItem, string jxsFileNameAndPath)
        {
            try
            {
                if (parentTreeViewItem == null) return false;

                //Register the file
                string fileName = Path.GetFileNameWithoutExtension(jxsFileNameAndPath);

                //Add to Task model
                TaskSession ts = new TaskSession();
                string relativePath = null;

                // A path inside the project is stored relative to it: the project-directory prefix
                // is cut and leading backslashes are trimmed, so "C:\proj\tests\a.jsx" with
                // directory "C:\proj" becomes "tests\a.jsx". A path that does not contain the
                // directory is stored as given.
                if (jxsFileNameAndPath.Contains(Registry.RuleProjectManager.CurrentProject.ProjectDirectory))
                {
                    relativePath = jxsFileNameAndPath.Remove(0, Registry.RuleProjectManager.CurrentProject.ProjectDirectory.Length);
                    relativePath = relativePath.TrimStart("\\".ToCharArray());
                }
                else
                {
                    relativePath = jxsFileNameAndPath;
                }

                ts.ScriptFile = relativePath;
                // The diagram model is found from the parent node's ToolTip, the model path that
                // BindData stored there, and the session is appended to its list.
                Registry.GetTaskModelFromFilename((string)parentTreeViewItem.ToolTip).TaskSessions.Add(ts);


                //Add task test node
                TreeViewItem nodeImport = this.nodeItemsAdd(parentTreeViewItem, fileName);
                nodeImport.ToolTip = jxsFileNameAndPath;
                // The parent is a diagram node tagged TasksTagName, so the new node gets
                // TaskModelTagName like the sessions BindData creates.
                nodeImport.Tag = GetTagNameFromParent((string)parentTreeViewItem.Tag); ;
                nodeImport.Name = NameFromFileName(fileName);

                nodeImport.ContextMenu = AddMenuItemsFile(CreateContextMenu());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only spaces and hyphens are replaced, so "run all-tests" gives "run_all_tests"; all
        /// other characters pass through unchanged.
        /// </summary>
        private string NameFromFileName(string fileName)
        {
            return fileName.Replace(" ", "_").Replace("-", "_");
        }

        /// <summary>
        /// Creates the file or model that a new node stands for, choosing by the folder kind tag;
        /// an unknown tag does nothing. Each branch records the result with the registry and saves
        /// pending changes through SaveAllChanges. File-based kinds also register the path in the
        /// project, under the same kind strings the Add methods use.
        /// </summary>
        private void CreateNewFileFromTag(TreeViewItem folderItem, string tag, string fileName, string filePath)
        {
            MessageBoxResult messageBoxResult;
            Registry registry = Registry.GetInstance();
            RuleProject currentProject = registry.RuleProjectManager.CurrentProject;
            // A new task diagram is created under the project-relative path and then saved; the
            // project registers its absolute path.
            if (tag == TasksTagName)//createNewDiagram
            {
                string relativePath = null;

                if (filePath.Contains(registry.RuleProjectManager.CurrentProject.ProjectDirectory))
                {
                    relativePath = filePath.Remove(0, registry.RuleProjectManager.CurrentProject.ProjectDirectory.Length);
                    relativePath = relativePath.TrimStart("\\".ToCharArray());
                }

                registry.TaskModelManager.CreateTaskModel(relativePath);
                registry.SaveAllChanges(false, out messageBoxResult, true);
                registry.RuleProjectManager.CurrentProject.AddFile("taskmodel", filePath);
            }
            else if (tag == TaskModelTagName)
            {
                // A new test session is added to the diagram whose model path is the folder node's
                // ToolTip. Sessions live inside the diagram, so nothing is added to the project's
                // file list.
                TaskSession ts = new TaskSession();
                string relativePath = null;

                if (filePath.Contains(registry.RuleProjectManager.CurrentProject.ProjectDirectory))
                {
                    relativePath = filePath.Remove(0, registry.RuleProjectManager.CurrentProject.ProjectDirectory.Length);
                    relativePath = relativePath.TrimStart("\\".ToCharArray());
                }

                ts.ScriptFile = relativePath;
                if (folderItem != null)
                {
                    registry.GetTaskModelFromFilename((string)folderItem.ToolTip).AddTaskSession(registry.RuleProjectManager.CurrentProject.ProjectDirectory, ts);
                    registry.SaveAllChanges(false, out messageBoxResult, true);
                }
            }
            else if (tag == RulebasesTagName)
            {
                // A new rulebase is named after the file and starts with one public placeholder
                // rule. The first revision is made current before the first save.
                Rulebase rulebase = registry.RulebaseManager.CreateRulebase(
                fileName, GALDALOR.BRIX.Rules.CodeGen.ExpressionType.RuleExpression);

                string tagMessage;
                Rule rule = Rulebase.CreateRule("myRuleName", "myRule", "A rule", true);
                rulebase.AddRule(rule);
                rulebase.CurrentRevision = rulebase.Revisions.First();
                rulebase.Filename = filePath;
                rulebase.Save(out tagMessage);

                registry.SaveAllChanges(false, out messageBoxResult, true);
                registry.RuleProjectManager.CurrentProject.AddFile("rulebase", filePath);
            }
            else if (tag == TablesTagName)
            {
                // Pending changes are saved right after the table is created and before its path
                // is set; the table is then written to the chosen file as XML.
                Table table = registry.RuleTableManager.CreateTable("Table" + fileName, fileName);
                registry.SaveAllChanges(false, out messageBoxResult, true);

                table.Path = filePath;
                string tagMessage;
                table.SaveAsXML(filePath, out tagMessage);

                registry.RuleProjectManager.CurrentProject.AddFile("ruletable", filePath);
            }
            else if (tag == InterfacesTagName)
            {
                // A new interface starts with one class, "MyClass", created with a new GUID string
                // and placed in the "Scripting" namespace.
                RuleInterface ruleInterface = registry.RuleInterfaceManager.CreateInterface(fileName, filePath);
                ruleInterface.CreateInterfaceClass("MyClass", Guid.NewGuid().ToString()).Namespace = "Scripting";

                registry.SaveAllChanges(false, out messageBoxResult, true);
                registry.RuleProjectManager.CurrentProject.AddFile("interface", filePath);
            }
        }

        /// <summary>
        /// Loads an existing file into the matching registry manager and registers it in the
        /// project, using the same kind tags as CreateNewFileFromTag; unknown tags do nothing.
        /// </summary>
        private void AddExistingFileFromTag(string tag, string fileName, string filePath)
        {
            Registry registry = Registry.GetInstance();
            RuleProject currentProject = registry.RuleProjectManager.CurrentProject;
            if (tag == TasksTagName)
            {
                string relativePath = null;

                if (filePath.Contains(registry.RuleProjectManager.CurrentProject.ProjectDirectory))
                {
                    relativePath = filePath.Remove(0, registry.RuleProjectManager.CurrentProject.ProjectDirectory.Length);
                    relativePath = relativePath.TrimStart("\\".ToCharArray());
                }

                // The task model is loaded by its project-relative path, which stays null for a
                // file outside the project directory, while the project registers the absolute
                // path.
                registry.GetTaskModelFromFilename(relativePath);
                registry.RuleProjectManager.CurrentProject.AddFile("taskmodel", filePath);
            }
            else if (tag == RulebasesTagName)
            {
                Rulebase rulebase = registry.RulebaseManager.LoadRulebaseFromFile(filePath);
                rulebase.Filename = filePath;
                registry.RuleProjectManager.CurrentProject.AddFile("rulebase", filePath);
            }
            else if (tag == TablesTagName)
            {
                Table table = registry.RuleTableManager.LoadTableFromFile(filePath);
                table.Path = filePath;
                registry.RuleProjectManager.CurrentProject.AddFile("ruletable", filePath);
            }
            else if (tag == InterfacesTagName)
            {
                RuleInterface ruleInterface = registry.RuleInterfaceManager.LoadInterfaceFromFile(filePath);
                registry.RuleProjectManager.CurrentProject.AddFile("interface", filePath);
            }
        }

        /// <summary>
        /// Maps a folder or session tag to the dialog's default extension and filter. Both task
        /// tags use the task model file extension, but diagrams filter for XML while sessions,
        /// including the True and False variants, filter for .jsx. Tables default to "table", and
        /// rulebases and interfaces to "xml".
        /// </summary>
        private string GetDefaultExtension(string tag, out string filter)
        {
            string ext = "xml";
            filter = "Xml files (*.xml)";

            if (tag == TasksTagName)
            {
                ext = ShipRules.RuleDiagram.Model.TaskDiagramModel.FileExtension;
                filter = "Xml files (*.xml)|*.xml";
            }
            else if (tag == TaskModelTagName || tag == TaskModelTagNameTrue || tag == TaskModelTagNameFalse)
            {
                ext = ShipRules.RuleDiagram.Model.TaskDiagramModel.FileExtension;
                filter = "Jsx files (*.jsx)|*.jsx";
            }
            else if (tag == TablesTagName)
            {
                ext = "table";
                filter = "Rule Table files (*.xml, *.table)|*.xml;*.table";
            }
            else if (tag == RulebasesTagName)
            {
                ext = "xml";
                filter = "Rulebase files (*.xml)|*.xml";
            }
            else if (tag == InterfacesTagName)
            {
                ext = "xml";
                filter = "Rule Interface files (*.xml)|*.xml";
            }

            return ext;
        }

        private void MenuFile_Export_Click(object sender, RoutedEventArgs e)
        {
            // The Export item sits on session menus, so the selected node is a session. Its Header
            // is the script name, used as the default file name, and its ToolTip is the
            // project-relative path, whose folder the dialog opens in.
            TreeViewItem treeViewItem = (TreeViewItem)treeView1.SelectedItem;
            if (treeViewItem == null) return;

            try
            {
                Registry registry = Registry.GetInstance();
                string name = (string)treeViewItem.Header;
                string fileNameAndPath = (string)treeViewItem.ToolTip;
                string startupFileName = fileNameAndPath + "_Startup";
                string fullFileName = RuleProjectManager.AbsolutePath(registry.RuleProjectManager.CurrentProject.ProjectDirectory, startupFileName);

                {
                    Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                    dlg.AddExtension = true;
                    string tag = (string)treeViewItem.Tag;
                    string filter;
                    string ext = GetDefaultExtension(tag, out filter);
                    dlg.FileName = name;
                    dlg.DefaultExt = ext;
                    dlg.Filter = filter;
                    dlg.InitialDirectory = Path.GetDirectoryName(fileNameAndPath);
                    if (dlg.ShowDialog() == true)
                    {
                        ExportCurrent(treeViewItem, dlg.FileName, !(Keyboard.Modifiers == ModifierKeys.Control), Registry.RevisionManager.CurrentRevisionId); //Hold down ctrl and export to not embed test.

                        MessageBox.Show("Exported successfully.", "Export", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Collects the message of the exception and of each inner exception, one per line,
                // so a failure deep in the export shows its cause.
                var err = new System.Text.StringBuilder();
                for (; ex != null; ex = ex.InnerException)
                {
                    err.AppendLine(ex.Message);
                }
                Console.WriteLine(err.ToString());
                MessageBox.Show("Fail to export.\n" + err.ToString(), "Export Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Any failure to open the explorer is shown in a message box instead of being thrown.
        /// </summary>
        private void MenuFile_Explore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.StartExplorer(Registry.GetInstance().RuleProjectManager.CurrentProject.ProjectDirectory);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Exports the test session on treeViewItem to fileNameAndPath. A session is started on the
        /// session's task diagram, whose model path is the parent node's ToolTip, and its scripts
        /// are written into the chosen folder under the chosen base name for revision revId. When
        /// includeTestScript is set, the session's own script is merged into the exported startup
        /// file. Rulebases are exported last.
        /// </summary>
        private void ExportCurrent(TreeViewItem treeViewItem, string fileNameAndPath, bool includeTestScript, int revId)
        {
            string parentFileName = (string)treeViewItem.ToolTip;
            // The chosen path splits into folder and base name; for example, "out\Case1.jsx" gives
            // folder "out" and base "Case1", so the startup file below is "out\Case1_Startup.jsx".
            string parentFileDir = Path.GetDirectoryName(fileNameAndPath);
            string parentFileBaseName = Path.GetFileNameWithoutExtension(fileNameAndPath);
            string fileExt = Path.GetExtension(fileNameAndPath).ToLower();

            Registry registry = Registry.GetInstance();

            string projectDirectory = registry.RuleProjectManager.CurrentProject.ProjectDirectory;

            TreeViewItem taskTreeViewItem = (TreeViewItem)treeViewItem.Parent;

            Session session = new Session();
            session.DoClearRulebases = false;

            TaskDiagramModel parentTaskModel = registry.TaskModelManager.FindModelByFileName((string)taskTreeViewItem.ToolTip);
            parentTaskModel.SelectSessionByFileName((string)treeViewItem.ToolTip);
            // The model is found by path and its session is selected by the script path; only then
            // does the session object receive the model's current session, so
            // SelectSessionByFileName must run first.
            session.TaskSession = parentTaskModel.CurrentSession;
            session.Model = parentTaskModel;
            session.Registry = registry;

            session.StartSession(true, -1);
            session.ExportScripts(parentTaskModel, projectDirectory, parentFileDir, parentFileBaseName, false, revId);
            session.EndSession();



            if (includeTestScript)
            {
                // Each test has a Startup we need to insert the Test script into this so we can debug.
                string fileNameStartup = Path.Combine(parentFileDir, parentFileBaseName + "_Startup.jsx");
                // Finds the session whose ScriptFile equals the node's ToolTip and resolves its
                // script against the project directory. When no session matches, the path stays
                // empty and MergeStartupScriptFile leaves the startup file untouched, since
                // File.Exists is false for an empty path.
                string testTaskFileName = "";
                foreach (TaskSession ts in parentTaskModel.TaskSessions)
                {
                    if (ts.ScriptFile == parentFileName)
                    {
                        testTaskFileName = Path.Combine(projectDirectory, ts.ScriptFile);
                        break;
                    }
                }

                MergeStartupScriptFile(fileNameStartup, testTaskFileName);
            }

            registry.ExportRulebases();
        }

        /// <summary>
        /// Splices a test script into an exported startup script. It copies the startup lines up to
        /// the first line starting with "Service.LoadTaskScript(RulebasePath", inserts the filtered
        /// test script, writes that held line back and copies the rest. The result goes to a .tmp
        /// file, which then replaces the startup file, keeping the old one as .bkp. When either
        /// file is missing, nothing happens.
        /// </summary>
        private static void MergeStartupScriptFile(string startupFile, string testScriptFile)
        {
            if (File.Exists(startupFile) && File.Exists(testScriptFile))
            {
                string line;
                // Copy the startup file into a temporary file, inserting the test script.
                string tempfile = startupFile + ".tmp";
                using (StreamReader sr = new StreamReader(startupFile))
                using (StreamWriter sw = new StreamWriter(tempfile, false))
                {
                    // The merged file opens with a comment holding the current time and the
                    // executing assembly's version.
                    line = "// Exported " + DateTime.Now + " by program version " + Assembly.GetExecutingAssembly().GetName().Version;
                    sw.WriteLine(line);

                    while ((line = sr.ReadLine()) != null)
                    {
                        // If no line matches, the loop ends at end of file with line null; the
                        // test script is then appended, and WriteLine(null) below writes an empty
                        // line.
                        if (line.StartsWith("Service.LoadTaskScript(RulebasePath"))
                        {
                            // Reached end of startup script - lets insert the current test script content.
                            break;
                        }
                        else
                        {
                            // Just copy this line to the combined export file.
                            sw.WriteLine(line);
                        }
                    }

                    using (StreamReader srTest = new StreamReader(testScriptFile))
                    {
                        string testLine;
                        // Lines containing "[Stop Export]" or "[Start Export]" switch copying off
                        // or on and are never written themselves. While copying is on, lines
                        // starting with "Using" (case-sensitive) or containing "[No Export]" are
                        // dropped. For example, "Using X", "t1", "// [Stop Export]", "t2", "//
                        // [Start Export]", "t3 // [No Export]", "t4" yields only t1 and t4.
                        bool exportEnabled = true;
                        while ((testLine = srTest.ReadLine()) != null)
                        {
                            if (testLine.Contains("[Stop Export]"))
                            {
                                exportEnabled = false;
                            }
                            else if (testLine.Contains("[Start Export]"))
                            {
                                exportEnabled = true;
                            }
                            else if (exportEnabled && !testLine.StartsWith("Using") && !testLine.Contains("[No Export]"))
                            {
                                sw.WriteLine(testLine);
                            }
                        }
                    }
                    sw.WriteLine(line); // Write the line at which the startup script copy stopped.

                    // Copy the remaining lines from the startup script.
                    while ((line = sr.ReadLine()) != null)
                    {
                        sw.WriteLine(line);
                    }
                }

                // File.Replace swaps the temporary file in and keeps the previous startup file as
                // .bkp; true tells it to ignore metadata merge errors.
                File.Replace(tempfile, startupFile, startupFile + ".bkp", true);
            }
        }

        /// <summary>
        /// Removes the selected file or session from the project and the tree, without
        /// confirmation. Session nodes are removed from the diagram named by the parent's ToolTip.
        /// Rulebase nodes are unloaded by their Header name before their path leaves the project.
        /// For any other node, its ToolTip path is removed from the project. The tree node is
        /// removed only when these steps succeed; on an exception the error is reported and the
        /// node stays.
        /// </summary>
        private void MenuFile_Delete_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem treeViewItem = (TreeViewItem)treeView1.SelectedItem;
            if (treeViewItem == null) return;

            try
            {
                string name = (string)treeViewItem.Header;
                string fileNameAndPath = (string)treeViewItem.ToolTip;
                TreeViewItem parentTreeViewItem = (TreeViewItem)treeViewItem.Parent;

                Registry registry = Registry.GetInstance();

                if ((string)treeViewItem.Tag == TaskModelTagName || (string)treeViewItem.Tag == TaskModelTagNameTrue || (string)treeViewItem.Tag == TaskModelTagNameFalse)
                {
                    registry.TaskModelManager.RemoveSessionByFileName((string)parentTreeViewItem.ToolTip, fileNameAndPath);
                }
                else if ((string)treeViewItem.Tag == RulebasesTagName)
                {
                    registry.RulebaseManager.UnloadRulebaseByName(name);
                    registry.RuleProjectManager.CurrentProject.RemoveFile(fileNameAndPath);
                }
                else
                {
                    registry.RuleProjectManager.CurrentProject.RemoveFile(fileNameAndPath);
                }

                parentTreeViewItem.Items.Remove(treeViewItem);

                RuleProjectManager.AbsolutePath(registry.RuleProjectManager.CurrentProject.ProjectDirectory, fileNameAndPath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Runs every test session of a task diagram and records each result in the session node's
        /// Tag. A session node, whose Tag contains "TaskModel" (including the True and False
        /// variants), is replaced by its parent diagram; nodes with other tags are ignored. The
        /// project file name is the root node's Header plus ".ruleproj", reached as the diagram's
        /// grandparent.
        /// </summary>
        private void MenuFile_RunTests_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem parentTreeViewItem = (TreeViewItem)treeView1.SelectedItem;
            if (parentTreeViewItem == null) return;

            if (((string)parentTreeViewItem.Tag).ToString() != TasksTagName)
            {
                if (((string)parentTreeViewItem.Tag).ToString().Contains(TaskModelTagName))
                {
                    parentTreeViewItem = (TreeViewItem)parentTreeViewItem.Parent;
                }
                else
                {
                    return;
                }
            }

            try
            {
                UnitTestHelper utHelper = new UnitTestHelper();
                utHelper.TestSetUp();
                string testFolder = Registry.GetInstance().RuleProjectManager.CurrentProject.ProjectDirectory;
                utHelper.SetTestFolder(testFolder);
                string projectFileName = (string)((TreeViewItem)((TreeViewItem)parentTreeViewItem.Parent).Parent).Header;
                projectFileName = projectFileName + ".ruleproj";

                this.Cursor = Cursors.Wait;

                string taskModelName = (string)parentTreeViewItem.Header;
                string taskModelFileNameAndPath = (string)parentTreeViewItem.ToolTip;
                string taskFileName = taskModelFileNameAndPath;
                TaskDiagramModel parentTaskModel = GetCurrentTaskModelFromTreeViewFileName(taskFileName);

                foreach (TreeViewItem childTreeViewItem in parentTreeViewItem.Items)
                {
                    if (childTreeViewItem != null)
                    {
                        // Before each test, a full garbage collection runs and the thread sleeps
                        // 1000 ms. This is a click handler on the UI thread, so a diagram with
                        // five sessions blocks the window for at least five seconds plus the test
                        // time.
                        System.GC.Collect();
                        System.Threading.Thread.Sleep(1000);

                        string taskName = (string)childTreeViewItem.Header;
                        string taskFileNameAndPath = (string)childTreeViewItem.ToolTip;

                        // Each session is run by the script path from its ToolTip, against the
                        // diagram's model path.
                        utHelper.RunTaskDiagramTest(projectFileName, taskModelFileNameAndPath, taskFileNameAndPath, -1);

                        string tagStr = TaskModelTagName;

                        // The result is stored as TaskModelTagNameTrue or TaskModelTagNameFalse,
                        // through TreeItemTagChanged, on the node whose ToolTip contains the
                        // script path.
                        if (utHelper.TestResultsOK())
                        {
                            tagStr = TaskModelTagNameTrue;
                        }
                        else
                        {
                            tagStr = TaskModelTagNameFalse;
                        }
                        TreeItemTagChanged(taskFileNameAndPath, tagStr);
                    }
                }

                this.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Run task model" + ": " + ex.Message);
                this.Cursor = Cursors.Arrow;
                MessageBox.Show("Error Run task model" + ": " + ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Linear search of the loaded diagram models by exact, case-sensitive FilePath equality;
        /// returns null when none matches.
        /// </summary>
        private TaskDiagramModel GetCurrentTaskModelFromTreeViewFileName(string taskFileName)
        {
            foreach (TaskDiagramModel tdm in Registry.TaskModelManager.DiagramModels)
            {
                if (tdm.FilePath.Equals(taskFileName))
                    return tdm;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Takes the last segment after either kind of slash, then everything before its first dot,
        /// so "data/sub\rate.table.xml" yields "rate". A name starting with a dot yields an empty
        /// string.
        /// </summary>
        private string GetNameFromFileName(string fileName)
        {
            string[] folders = fileName.Split('\\', '/');
            return folders[folders.Count() - 1].Split('.')[0];
        }

        /// <summary>
        /// Add rulebase node (root, rule) or subnode (rulebase, tag = rule collection).
        /// </summary>
        /// <param name="rulebaseName">String containing the name of the rulebase, or the rule collection</param>
        private void AddRulebaseNode(TreeViewItem rulebasesNode, string rulebaseName)
        {
            //Add rulebase node
            string fileNameShow = GetNameFromFileName(rulebaseName);
            // Rulebase file nodes get the base name as Header, the project path as ToolTip and
            // RulebasesTagName as Tag. Double-click maps that Tag to a rule tab, and removal maps
            // it to unloading the rulebase by name.
            TreeViewItem rulebaseNode = nodeItemsAdd(rulebasesNode, fileNameShow);
            rulebaseNode.ToolTip = rulebaseName;
            rulebaseNode.Tag = RulebasesTagName;
            rulebaseNode.ContextMenu = AddMenuItemsFile(CreateContextMenu());
        }

        /// <summary>
        /// Finds the Rulebases folder by Header, depth-first from the root. The Tasks folder comes
        /// first, so a diagram or session headed "Rulebases" would be found before the folder.
        /// </summary>
        private void AddRulebaseNode(string rulebaseName)
        {
            TreeViewItem rootNode = (TreeViewItem)this.treeView1.Items[0];
            TreeViewItem rulebasesNode = nodeItemsFindFirst(rootNode, RulebasesTagName);

            AddRulebaseNode(rulebasesNode, rulebaseName);
        }




        /// <summary>
        /// Copy a rule
        /// </summary>
        /// <param name="originalRule">Rule to be copied</param>
        /// <returns>The new rule</returns>
        private Rule CopyRule(Rule originalRule)
        {
            // The copy is named "Copy of " plus the original name and takes the first consequent's
            // name and public flag. Author data, comment, premise, priority and source are
            // assigned, and each named consequent, action and variable of the original is passed
            // on in order.
            NamedConsequent consequent = originalRule.Consequent;
            Rule rule = Rulebase.CreateRule("Copy of " + originalRule.RuleName, consequent.Name, originalRule.Description, consequent.IsPublic);
            rule.Author = originalRule.Author;
            rule.AuthorDate = originalRule.AuthorDate;
            rule.Comment = originalRule.Comment;
            foreach (NamedConsequent cons in originalRule.Consequents)
            {
                rule.AddNamedConsequent(cons);
            }
            rule.Description = originalRule.Description;
            foreach (GALDALOR.BRIX.Rules.Action action in originalRule.FalseActions)
            {
                rule.FalseActions.Add(action);
            }
            foreach (GALDALOR.BRIX.Rules.Action action in originalRule.PreActions)
            {
                rule.PreActions.Add(action);
            }
            rule.Premise = originalRule.Premise;
            rule.Priority = originalRule.Priority;
            rule.Source = originalRule.Source;
            foreach (GALDALOR.BRIX.Rules.Action action in originalRule.TrueActions)
            {
                rule.TrueActions.Add(action);
            }
            foreach (Vardec variable in originalRule.Variables)
            {
                rule.AddVariable(variable);
            }
            return rule;
        }

        internal void NewInterface()
        {
        }

        private void BuildContextMenus()
        {
            string[] operations = new string[]{
                OperationSave,
                OperationOpen,
                OperationAddRule,
                OperationCopy,
                OperationPaste,
                OperationEditRulebase,
                OperationOpenDiagram,
                OperationNewClass,
                OperationNewEnum,
                OperationRemove,
                OperationAddNew,
                OperationAddExisting,
                OperationDelete,
                OperationShowInExplorer};
        }

        /// <summary>
        /// Runs the method for an operation name by exact match; unrecognised text does nothing.
        /// Remove maps to RemoveItem and Delete maps to DeleteRule.
        /// </summary>
        private void PerformOperation(string operationText)
        {
            if (operationText == OperationSave)
            {
                SaveItem();
            }
            else if (operationText == OperationOpen)
            {
                OpenItem();
            }
            else if (operationText == OperationAddRule)
            {
                AddRule();
            }
            else if (operationText == OperationCopy)
            {
                CopyItem();
            }
            else if (operationText == OperationPaste)
            {
                PasteItem();
            }
            else if (operationText == OperationEditRulebase)
            {
                EditRulebase();
            }
            else if (operationText == OperationOpenDiagram)
            {
                OpenDiagram();
            }
            else if (operationText == OperationNewClass)
            {
                NewClass();
            }
            else if (operationText == OperationNewEnum)
            {
                NewEnum();
            }
            else if (operationText == OperationRemove)
            {
                RemoveItem();
            }
            else if (operationText == OperationAddNew)
            {
                AddNew();
            }
            else if (operationText == OperationAddExisting)
            {
                AddExisting();
            }
            else if (operationText == OperationDelete)
            {
                DeleteRule();
            }
            else if (operationText == OperationShowInExplorer)
            {
                ShowFileInExplorer();
            }
        }

        /// <summary>
        /// Opens the folder that holds the selected item's file. A string Tag naming a rulebase or
        /// interface resolves the file through the registry by Header, and a Table Tag gives its
        /// Path. Any other node leaves filePath null, so nothing starts; otherwise the directory
        /// part of the path is passed to Process.Start.
        /// </summary>
        private void ShowFileInExplorer()
        {
            string filePath = null;
            TreeViewItem selectedItem = (TreeViewItem)this.treeView1.SelectedItem;
            if (selectedItem.Tag is string)
            {
                if (((string)selectedItem.Tag).ToString() == RulebaseTagName)
                {
                    filePath = Registry.GetRulebaseFromFilename((string)selectedItem.Header).Filename;
                }
                else if (((string)selectedItem.Tag).ToString() == InterfaceTagName)
                {
                    filePath = Registry.GetInterfaceFromFilename((string)selectedItem.Header).InterfaceFilePath;
                }
            }
            else if (selectedItem.Tag is Table)
            {
                filePath = ((Table)selectedItem.Tag).Path;
            }
            if (filePath != null)
            {
                filePath = Path.GetDirectoryName(filePath);
                Process.Start(filePath);
            }
        }

        #region Copy/Paste

        /// <summary>
        /// Only remembers the node; nothing is duplicated until PasteItem, which reads the node's
        /// Tag at that time.
        /// </summary>
        private void CopyItem()
        {
            _copyNode = (TreeViewItem)this.treeView1.SelectedItem;
        }

        /// <summary>
        /// The scan is case-insensitive, so "Total" and "total" count as the same name for
        /// PasteItem's unique naming.
        /// </summary>
        private bool RuleExists(Rulebase rulebase, string rulename)
        {
            foreach (Rule rule in rulebase.Rules)
            {
                if (string.Compare(rule.RuleName, rulename, true) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks the name up among the interface's type keys.
        /// </summary>
        private bool InterfaceTypeExists(RuleInterface ruleInterface, string typeName)
        {
            return ruleInterface.Types.ContainsKey(typeName);
        }

        /// <summary>
        /// Pastes the remembered rule, class or enum into the selected target, so an earlier
        /// CopyItem is required. A rule goes into the rulebase named by the selected node's Header.
        /// A class or enum goes into the interface named by the Header of the selected node's
        /// parent, the interface node above its Classes or Enums folder. The whole tree is rebuilt
        /// afterwards.
        /// </summary>
        private void PasteItem()
        {
            TreeViewItem treeViewItemSelectedItem = (TreeViewItem)this.treeView1.SelectedItem;
            if (_copyNode.Tag is Rule)
            {
                //Paste a rule to a rulebase
                Rulebase rulebase = Registry.GetRulebaseFromFilename((String)treeViewItemSelectedItem.Header);
                Rule rule = _copyNode.Tag as Rule;
                string ruleName = "Copy of " + rule.RuleName;
                int i = 2;
                // Tries "Copy of X" first, then "Copy (2) of X", "Copy (3) of X" and so on until a
                // name is free. With "Copy of Alpha" and "Copy (2) of Alpha" present, the paste is
                // named "Copy (3) of Alpha".
                while (RuleExists(rulebase, ruleName))
                {
                    ruleName = "Copy (" + i.ToString() + ") of " + rule.RuleName;
                    i++;
                }
                // The copy is made through the source rule's own rulebase and then added to the
                // target rulebase, so pasting into another rulebase works the same way.
                Rule newRule = rule.Rulebase.CopyRule(rule.RuleName, ruleName);
                rulebase.AddRule(newRule);
                BindData();
            }
            else if (_copyNode.Tag is RuleInterfaceClass)
            {
                //Paste class to an class/enum node
                RuleInterface ruleInterface = Registry.GetInterfaceFromFilename((String)((TreeViewItem)treeViewItemSelectedItem.Parent).Header);
                RuleInterfaceClass interfaceClass = _copyNode.Tag as RuleInterfaceClass;
                string interfaceClassName = "Copy of " + interfaceClass.TypeName;
                int i = 2;
                while (InterfaceTypeExists(ruleInterface, interfaceClassName))
                {
                    interfaceClassName = "Copy (" + i.ToString() + ") of " + interfaceClass.TypeName;
                    i++;
                }
                RuleInterface.CopyInterfaceClass(interfaceClass, interfaceClassName, ruleInterface);
                BindData();
            }
            else if (_copyNode.Tag is RuleInterfaceEnum)
            {
                //Paste enum to an class/enum node
                RuleInterface ruleInterface = Registry.GetInterfaceFromFilename((String)((TreeViewItem)treeViewItemSelectedItem.Parent).Header);
                RuleInterfaceEnum interfaceEnum = _copyNode.Tag as RuleInterfaceEnum;
                string interfaceEnumName = "Copy of " + interfaceEnum.TypeName;
                int i = 2;
                while (InterfaceTypeExists(ruleInterface, interfaceEnumName))
                {
                    interfaceEnumName = "Copy (" + i.ToString() + ") of " + interfaceEnum.TypeName;
                    i++;
                }
                RuleInterface.CopyInterfaceEnum(interfaceEnum, interfaceEnumName, ruleInterface);
                BindData();
            }
        }

        #endregion

        /// <summary>
        /// Saves the selected item. A rulebase reports a failed save in a message box. An interface
        /// is written in RuleInterfaceXML format to its own file name. A table is written as XML to
        /// its path resolved against the project directory.
        /// </summary>
        private void SaveItem()
        {
            TreeViewItem selectedItem = (TreeViewItem)this.treeView1.SelectedItem;
            if (selectedItem.Header is string)
            {
                if (string.Compare((string)selectedItem.Header, RulebaseTagName, true) == 0)
                {
                    Rulebase rulebase = Registry.GetRulebaseFromFilename((string)selectedItem.Header);
                    string message = string.Empty;
                    if (!rulebase.Save(out message))
                    {
                        MessageBox.Show("Unable to save rulebase: " + message);
                        return;
                    }
                }
                else if (string.Compare((string)selectedItem.Header, InterfaceTagName, true) == 0)
                {
                    RuleInterface ruleInterface = Registry.GetInterfaceFromFilename((string)selectedItem.Header);
                    ruleInterface.Save(InterfaceFormat.RuleInterfaceXML, ruleInterface.FileName);
                }
            }
            else if (selectedItem.Header is Table)
            {
                Table table = selectedItem.Header as Table;
                string message;
                if (!table.SaveAsXML(RuleProjectManager.AbsolutePath(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, table.Path), out message))
                {
                    MessageBox.Show("An error occured while saving table: " + message, "Save Table", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Opens the selected rulebase's diagram. A cached rulebase is handled at once; otherwise
        /// the registry loads it and reports OpenDiagram through RulesLoaded, which raises
        /// UserAction "RulebaseDiagram".
        /// </summary>
        private void OpenDiagram()
        {
            TreeViewItem selectedItem = (TreeViewItem)this.treeView1.SelectedItem;
            Rulebase rulebase = Registry.GetRulebaseFromCache((string)selectedItem.Header);
            if (rulebase != null)
            {
                _registry_RulesLoaded(new RulesLoadedEventArgs(RulesLoadedActionType.OpenDiagram, rulebase, null));
            }
            else
            {
                Registry.GetRulebaseFromFilenameStart((string)selectedItem.Header, RulesLoadedActionType.OpenDiagram);
            }
        }

        /// <summary>
        /// Same pattern as OpenDiagram, but with the EditRulebase action, which raises UserAction
        /// "EditRulebase".
        /// </summary>
        private void EditRulebase()
        {
            TreeViewItem selectedItem = (TreeViewItem)this.treeView1.SelectedItem;
            Rulebase rulebase = Registry.GetRulebaseFromCache((string)selectedItem.Header);
            if (rulebase != null)
            {
                _registry_RulesLoaded(new RulesLoadedEventArgs(RulesLoadedActionType.EditRulebase, rulebase, null));
            }
            else
            {
                Registry.GetRulebaseFromFilenameStart((string)selectedItem.Header, RulesLoadedActionType.EditRulebase);
            }
        }

        /// <summary>
        /// Raises the same UserAction types as a double-click on a node whose Header is a model
        /// object; string-headed nodes do nothing here.
        /// </summary>
        private void OpenItem()
        {
            TreeViewItem treeViewItem = (TreeViewItem)this.treeView1.SelectedItem;
            if (treeViewItem.Header is Rule)
            {
                Rule rule = treeViewItem.Header as Rule;
                OnUserAction(rule, "Rule");
            }
            else if (treeViewItem.Header is RuleInterfaceClass)
            {
                OnUserAction(treeViewItem.Header, "InterfaceClass");
            }
            else if (treeViewItem.Header is RuleInterfaceEnum)
            {
                OnUserAction(treeViewItem.Header, "InterfaceEnum");
            }
            else if (treeViewItem.Header is Table)
            {
                OnUserAction(treeViewItem.Header, "Table");
            }
        }

        private void NewClass()
        {
        }

        private void NewEnum()
        {
        }

        /// <summary>
        /// Dispatches on the selected folder's Header to the matching New method; other headers do
        /// nothing.
        /// </summary>
        private void AddNew()
        {
            TreeViewItem treeViewItem = (TreeViewItem)this.treeView1.SelectedItem;
            if (treeViewItem.Header is string)
            {
                if (((string)treeViewItem.Header).ToString() == RulebasesTagName)
                {
                    NewRulebase();
                }
                else if (((string)treeViewItem.Header).ToString() == TablesTagName)
                {
                    NewTable();
                }
                else if (((string)treeViewItem.Header).ToString() == InterfacesTagName)
                {
                    NewInterface();
                }
            }
        }

        /// <summary>
        /// Counterpart of AddNew: a Rulebases, Tables or Interfaces folder opens the matching file
        /// picker.
        /// </summary>
        private void AddExisting()
        {
            TreeViewItem treeViewItem = (TreeViewItem)this.treeView1.SelectedItem;
            if (treeViewItem.Header is string)
            {
                if (((string)treeViewItem.Header).ToString() == RulebasesTagName)
                {
                    AddRulebase();
                }
                else if (((string)treeViewItem.Header).ToString() == TablesTagName)
                {
                    AddTable();
                }
                else if (((string)treeViewItem.Header).ToString() == InterfacesTagName)
                {
                    AddInterface();
                }
            }
        }

        /// <summary>
        /// Remove a class, enum, rule, table or script from the project.
        /// </summary>
        private void RemoveItem()
        {
            Registry registry = Registry.GetInstance();
            TreeViewItem treeViewItem = (TreeViewItem)this.treeView1.SelectedItem;
            // Each branch asks Common.ConfirmDelete first and changes nothing when it returns
            // false.
            if (treeViewItem.Header is RuleInterfaceClass)
            {
                if (Common.ConfirmDelete("class '" + treeViewItem.Header.ToString() + "'"))
                {
                    // A class node sits under the Classes folder of an interface node, so the
                    // interface is found through the grandparent's Header. The type is removed by
                    // name before the node leaves the tree.
                    RuleInterface ruleInterface = registry.GetInterfaceFromFilename((string)((TreeViewItem)((TreeViewItem)treeViewItem.Parent).Parent).Header);
                    ruleInterface.RemoveInterfaceType(((RuleInterfaceClass)treeViewItem.Header).TypeName);
                    ((TreeViewItem)treeViewItem.Parent).Items.Remove(treeViewItem);
                }
            }
            else if (treeViewItem.Header is RuleInterfaceEnum)
            {
                if (Common.ConfirmDelete("enum '" + (string)treeViewItem.Header + "'"))
                {
                    RuleInterface ruleInterface = registry.GetInterfaceFromFilename((string)((TreeViewItem)((TreeViewItem)treeViewItem.Parent).Parent).Header);
                    ruleInterface.RemoveInterfaceType(((RuleInterfaceEnum)treeViewItem.Header).TypeName);
                    ((TreeViewItem)treeViewItem.Parent).Items.Remove(treeViewItem);
                }
            }
            else if (treeViewItem.Header is Table)
            {
                // A table is unloaded by its Id and removed from the project by its Header text.
                if (Common.ConfirmDelete("table '" + treeViewItem.Header.ToString() + "'"))
                {
                    registry.RuleTableManager.UnloadTableById(((Table)treeViewItem.Header).Id);
                    registry.RuleProjectManager.CurrentProject.RemoveFile((string)treeViewItem.Header);
                    ((TreeViewItem)treeViewItem.Parent).Items.Remove(treeViewItem);
                }
            }
            else if (treeViewItem.Header is string)
            {
                if (((string)treeViewItem.Header).ToString() == InterfaceTagName)
                {
                    if (Common.ConfirmDelete("interface '" + (string)treeViewItem.Header + "'"))
                    {
                        RuleInterface ruleInterface = registry.GetInterfaceFromFilename((string)treeViewItem.Header);
                        registry.RuleInterfaceManager.UnloadInterface(ruleInterface);
                        registry.RuleProjectManager.CurrentProject.RemoveFile((string)treeViewItem.Header);
                        ((TreeViewItem)treeViewItem.Parent).Items.Remove(treeViewItem);
                    }
                }
                else if (((string)treeViewItem.Header).ToString() == RulebaseTagName)
                {
                    if (Common.ConfirmDelete("rulebase '" + (string)treeViewItem.Header + "'"))
                    {
                        Rulebase rulebase = registry.GetRulebaseFromFilename((string)treeViewItem.Header);
                        registry.RulebaseManager.UnloadRulebaseById(rulebase.Id);
                        registry.RuleProjectManager.CurrentProject.RemoveFile((string)treeViewItem.Header);
                        ((TreeViewItem)treeViewItem.Parent).Items.Remove(treeViewItem);
                    }
                }
                else if (((string)treeViewItem.Header).ToString() == ErrorTableTagName)
                {
                    //Table fake table to hold the error
                    string errorTableName = ((string)treeViewItem.Header).Replace("<Error>", string.Empty).Trim();
                    // Strips the "<Error>" marker and trims the result, so "<Error> rates" gives
                    // "rates", which is the name removed from the project.
                    if (Common.ConfirmDelete("table '" + errorTableName + "'"))
                    {
                        registry.RuleProjectManager.CurrentProject.RemoveFile(errorTableName);
                        ((TreeViewItem)treeViewItem.Parent).Items.Remove(treeViewItem);
                    }
                }
            }
        }

        #endregion

        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Runs the start-up sequence once the tree is in the visual tree. Outside export mode, it
        /// first checks out and immediately checks in the "RuleCheck" feature, showing a message
        /// and throwing when that fails. When no project is open yet, it loads the command-line
        /// project or else the most recent one, then handles the Task, NewTest, Export and Rev
        /// application properties. The CurrentProject check keeps a repeated Loaded event from
        /// reloading.
        /// </summary>
        private void treeView1_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!Application.Current.Properties.Contains("Export"))
            {
                try
                {
                    RuleService.CheckOut("RuleCheck");
                }
                catch (Exception)
                {
                    MessageBox.Show(
                      "Sorry:" + '\n' + " No 'RuleCheck' license was found." + '\n' + " Program will terminate.",
                      "RuleEditor",
                      MessageBoxButton.OK,
                      MessageBoxImage.Error
                    );
                    throw new Exception("Missing license.");
                }
                RuleService.CheckIn();
            }

            Registry registry = Registry.GetInstance();
            if (registry.RuleProjectManager.CurrentProject == null)
            {
                this.Cursor = Cursors.Wait;

                //Try using the project file passed as a command line argument.
                if (!string.IsNullOrWhiteSpace(registry.CommandLineRuleProjectFile))
                {
                    // The command-line path is used only when the file exists; otherwise a warning
                    // names it and no project is loaded.
                    FileInfo fileInfo = new FileInfo(registry.CommandLineRuleProjectFile);
                    if (fileInfo.Exists)
                    {
                        LoadProject(fileInfo.FullName);

                        //If a task was requested and it exists
                        if (Application.Current.Properties.Contains("Task"))
                        {
                            // OpenNamedTask expands the path to the named node and opens it like a
                            // double-click before the options below inspect it.
                            TreeViewItem taskTreeNode = OpenNamedTask(Application.Current.Properties["Task"].ToString());
                            // NewTest is honoured only when the named node is a task diagram (Tag
                            // TasksTagName) and the file exists with the exact extension ".jsx",
                            // so a ".JSX" file is ignored.
                            if (Application.Current.Properties.Contains("NewTest") && taskTreeNode != null && taskTreeNode.Header is string && (string)taskTreeNode.Tag == TasksTagName)
                            {

                                FileInfo addFileInfo = new FileInfo(Application.Current.Properties["NewTest"] as string);
                                if (addFileInfo.Exists && addFileInfo.Extension == ".jsx")
                                {
                                    try
                                    {
                                        // The new script is added to the diagram, then found by
                                        // its base name and focused; any exception in this block
                                        // is swallowed.
                                        AddExistingTaskTest(taskTreeNode, addFileInfo.FullName);
                                        TreeViewItem newTestCaseTreeNode = OpenNamedTask(Path.GetFileNameWithoutExtension(addFileInfo.FullName));
                                        if (newTestCaseTreeNode.Focusable && !newTestCaseTreeNode.IsFocused)
                                        {
                                            newTestCaseTreeNode.Focus();
                                        }
                                    }   
                                    catch { }

                                }
                            }
                            else if (Application.Current.Properties.Contains("Export") && taskTreeNode != null 
                                     && taskTreeNode.Header is string && (string)taskTreeNode.Tag == TaskModelTagName)
                            {
                                //Export script

                                try
                                {
                                    //Check that there are no messages on the first tab of the diagram view,
                                    //that would indicate something in the project files failed to load.
                                    var failMessage = ((this.DiagramMainControl.mainTabControl.Items[0] as TabItem).Content as TaskViewControl).CurrentSession.MessageList.FirstOrDefault(p => p.Type == GALDALOR.Common.MessageType.Error);
                                    // Export runs only when the named node is a session (Tag
                                    // TaskModelTagName). An error message in the first tab's
                                    // session means a project file failed to load, so its
                                    // exception, or one built from its text, aborts the export.
                                    if (failMessage != null)
                                    {
                                        //A project file failed to load properly.
                                        if (failMessage.RelatedException != null)
                                        {
                                            throw failMessage.RelatedException;
                                        }
                                        throw new Exception(failMessage.Text + " " + failMessage.Description);
                                    }

                                    string fileAndPath = (string)Application.Current.Properties["Export"];
                                    // A relative export path is resolved against the project
                                    // file's folder, so "out\t.jsx" next to "C:\p\demo.ruleproj"
                                    // becomes "C:\p\out\t.jsx".
                                    if(!Path.IsPathRooted(fileAndPath))
                                    {
                                        fileAndPath = Path.Combine(fileInfo.DirectoryName, fileAndPath);
                                    }
                                    // The revision stays -1 unless a non-empty Rev property is
                                    // given; a non-numeric value makes int.Parse throw into the
                                    // catch below.
                                    int revId = -1;

                                    if (Application.Current.Properties.Contains("Rev"))
                                    {
                                        string sRevisionId = (string)(Application.Current.Properties["Rev"]);
                                        if (!string.IsNullOrEmpty(sRevisionId))
                                        {
                                            revId = int.Parse(sRevisionId);
                                        }
                                    }

                                    ExportCurrent(taskTreeNode, fileAndPath, true, revId);
                                    // The main window is closed only after the export succeeds.
                                    Application.Current.MainWindow.Close();
                                }
                                catch (Exception ex)
                                {
                                    var err = new System.Text.StringBuilder("Export failed:\n");
                                    for (; ex != null; ex = ex.InnerException)
                                    {
                                        err.AppendLine(ex.Message);
                                    }
                                    MessageBox.Show(err.ToString(), "Export", MessageBoxButton.OK, MessageBoxImage.Error);
                                    // The error is shown and then rethrown, so a failed export
                                    // does not continue.
                                    throw;
                                }
                            }
                            else if (taskTreeNode != null && taskTreeNode.Focusable && !taskTreeNode.IsFocused)
                            {
                                taskTreeNode.Focus();// Focus back to the project explorer.
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Project file given as command line argument not found:\n'" + Registry.CommandLineRuleProjectFile + "'.", "File not found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    //No project file given as command line argument, then we open the last project file from the user settings.
                    string[] mruProjects = registry.GetMRUProjects();
                    // Without a command-line project, the most recently used project is opened
                    // when the list has any entry; otherwise the tree stays empty.
                    if (mruProjects != null && mruProjects.Length > 0)
                    {
                        LoadProject(mruProjects[0]);
                    }
                }

                registry.UpdateAutoCompleteDictionary();

                this.Cursor = null;
            }

        }

        /// <summary>
        /// Switches the registry to the project at path. Pending changes are saved first, and a
        /// Cancel answer leaves the current project loaded. The path joins the recently used list
        /// unless it is the command-line project or an export is running. Then all rulebases,
        /// tables, interfaces and user data are loaded, and the window title shows the path.
        /// </summary>
        private void LoadProject(string path)
        {
            MessageBoxResult messageBoxResult;
            Registry.SaveAllChanges(true, out messageBoxResult, true);
            if (messageBoxResult == MessageBoxResult.Cancel)
                return;

            //It is important to do the following steps in the order given here.
            Registry.RulebaseManager.UnloadAllRulebases();
            Registry.RuleTableManager.UnloadAllTables();
            Registry.RuleInterfaceManager.UnloadAllInterfaces();

            Registry.RuleProjectManager.OpenProject(path);
            if (path != Registry.CommandLineRuleProjectFile && !Application.Current.Properties.Contains("Export"))
            {
                Registry.UpdateMRUProjects(path);
            }
            Registry.LoadAllRulebasesTablesAndInterfaces();
            Registry.LoadUserLocalData();


            Application.Current.MainWindow.Title = "Example Rule Editor: " + path;
        }

        /// <summary>
        /// Sets newTag on the session node whose ToolTip contains fileName. The search starts from
        /// the parent of the first node tagged TasksTagName, which is the Tasks folder, so at least
        /// one task diagram must exist. Only the first match is changed.
        /// </summary>
        public void TreeItemTagChanged(string fileName, string newTag)
        {
            TreeViewItem taskTreeNode = FindNodeByTag(TasksTagName);
            TreeViewItem parentItem = (TreeViewItem)taskTreeNode.Parent;
            TreeViewItem taskType = FindNodeByToolTip(parentItem, fileName);
            if (taskType != null)
            {
                taskType.Tag = newTag;
            }
            return;
        }

        /// <summary>
        /// Helper function traversing all nodes in the tree view recursively and find all items with a name and or header text containing text.
        /// </summary>
        /// <param name="txt">Text to search.</param>
        /// <param name="items">Items of a treeview into which to search.</param>
        /// <param name="list">Results list.</param>
        private static void FindTreeNodeByText(string txt, ItemCollection items, List<TreeViewItem> list)
        {
            // Queries shorter than two characters, such as "a", find nothing. The text is
            // lower-cased once and passed down already lowered. Each node matches on Name or
            // Header text and is added at most once, and results come in display order because
            // parents precede their children.
            if (txt.Length < 2) return;

            string txtLow = txt.ToLower();

            foreach (TreeViewItem item in items)
            {
                if (item.Name.ToLower().Contains(txtLow) || item.Header.ToString().ToLower().Contains(txtLow))
                {
                    list.Add(item);
                }

                if (item.Items.Count > 0)
                {
                    FindTreeNodeByText(txtLow, item.Items, list);
                }
            }
        }

        /// <summary>
        /// The find command is always enabled.
        /// </summary>
        private void Find_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Selecting the existing text lets the next typing replace the previous query.
        /// </summary>
        private void Find_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            txtFind.Focus();
            txtFind.SelectAll();
        }

        /// <summary>
        /// Search the treeview for a given text, and navigate one by one through the results.
        /// Continual calls to this function will navigate to next result.
        /// </summary>
        /// <param name="txt">Text to search for.</param>
        /// <param name="backward">(Optional) True to search previous. Default false.</param>
        internal void Search(string txt, bool backward = false)
        {
            //Get selected item, if any.
            var selected = treeView1.SelectedItem;

            //Search through all items
            var found = new List<TreeViewItem>();
            // Results are recomputed on every call; the only state carried between calls is the
            // tree's selection.
            FindTreeNodeByText(txt, treeView1.Items, found);

            //We found at least 1 result.
            if (found.Count > 0)
            {
                var current = selected as TreeViewItem;

                //Is there a previously selected item?
                if (current != null)
                {
                    //Keep same selection as before, but navigate to next result.
                    var index = found.IndexOf(current);
                    // Steps from the selected node's position among the results, without wrapping.
                    // A selection that is not a result gives index -1, so forward goes to the
                    // first result and backward goes to -2, which selects nothing. Stepping past
                    // either end also does nothing; for example, forward from the last of three
                    // results gives 3.
                    index = index + (backward ? -1 : 1);
                    if (index >= 0 && index < found.Count)
                    {
                        TreeViewItem reveal = found[index];
                        if (!reveal.IsSelected)
                        {
                            reveal.IsSelected = true;
                        }
                        reveal.BringIntoView();
                    }
                }
                else
                {
                    //Select first instance.
                    var item = backward ? found.LastOrDefault() : found.FirstOrDefault();

                    // With nothing selected, the first result is chosen, or the last one when
                    // searching backward.
                    if (item != null)
                    {
                        if (!item.IsSelected)
                        {
                            item.IsSelected = true;
                        }
                        item.BringIntoView();
                    }
                }
            }
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            Search(txtFind.Text, false);
        }

        private void ButtonPrev_Click(object sender, RoutedEventArgs e)
        {
            Search(txtFind.Text, true);
        }

        private void txtFind_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter searches forward and Ctrl+Enter searches backward.
            if (Key.Enter == e.Key)
            {
                Search(txtFind.Text, Keyboard.Modifiers == ModifierKeys.Control);
            }
        }
    }
}
