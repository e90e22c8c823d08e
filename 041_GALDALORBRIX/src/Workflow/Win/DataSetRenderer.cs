/*
 * Builds Windows Forms menus and a tree view from the activities in a DSWorkflow dataset. It walks
 * each activity's children through ActivityDSF.GetSortedChilds and skips any activity that
 * ExecutionDesktopController.RenderActivity rejects for the given render state. Each menu item
 * stores the id of its activity or resource tool in ItemId and gets its click handler from the
 * internal delegate fields. Each tree node stores its activity's Guid in Tag. RenderTree relies on
 * these tags to restore expansion and selection after a rebuild, and UpdateTree relies on them to
 * restyle the nodes that already exist.
 */
using System;

using System.Windows.Forms;
using System.Collections;
using System.Drawing;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// Renders workflow activities into menus and tree views.
	/// </summary>
	public class DataSetRenderer
	{
        // **********************************************
        // For saving and restoring tree scroll state
        // **********************************************

        #region Tree Scroll State WIN32 Signatures
        const int SB_HORZ = 0;
        /// <summary>
        /// SB_VERT picks the vertical scroll bar for GetScrollPos and SetScrollPos.
        /// </summary>
        const int SB_VERT = 1;
        const int SB_CTL = 2;
        const int SB_BOTH = 3;

        /// <summary>
        /// Win32 calls that read and write a scroll bar position by window handle; they keep the
        /// tree's vertical position while nodes are re-expanded.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetScrollPos(IntPtr hWnd, int nBar);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);
        #endregion

        /// <summary>
        /// Set once by the constructor. The connection type picks the graying rule in
        /// SetTreeNodeState, and the user name goes both to CanStart and to exception logging.
        /// </summary>
        private BFConnectionType _connectionType = BFConnectionType.typeNone;
        private IUserInfo        _userInfo = null;

        public DataSetRenderer(BFConnectionType connectionType, IUserInfo userInfo)
        {
            _connectionType = connectionType;
            _userInfo = userInfo;
        }


        private BFConnectionType ConnectionType
        {
            get { return _connectionType; }
        }

        private IUserInfo UserInfo
        {
            get { return _userInfo; }
        }

        /// <summary>
        /// Replaces the menu contents with task items below topProcess. When the process depth is
        /// above 1, the top activity's direct children get no item of their own; each one that has
        /// children adds its descendants as a group, with groups split by "-". For example,
        /// children A (a1, a2) and B (b1) give a1, a2, -, b1. A child with no children adds
        /// nothing. At depth 1 or less, all descendants are listed flat.
        /// </summary>
        public void RenderTaskMenu(MenuItem menu, DSWorkflow ds, Guid topProcess, Hashtable renderState)
        {
            menu.MenuItems.Clear();

            DSWorkflow.CActivity topActivity = ds.CActivityTable.FindByC_OID(topProcess);

            SortedList sortedChilds = ActivityDSF.GetSortedChilds(topActivity);

            // Find process depth and insert activity node if necessary
            int procDepth = ActivityDSF.GetProcessDepth(topActivity);
            if (procDepth > 1)
            {
                foreach (DictionaryEntry de in sortedChilds)
                {
                    DSWorkflow.CActivity activity = de.Value as DSWorkflow.CActivity;
                    if (activity == null)
                    {
                        MessageBox.Show("An child activity to " + topActivity.mName + " was null!!");
                        continue;
                    }

                    // Only render if initialized, on-going or completed.
                    if (!ExecutionDesktopController.RenderActivity(activity.C_OID, renderState))
                        continue;

                    SortedList chidsOnChilds = ActivityDSF.GetSortedChilds(activity);
                    if (chidsOnChilds.Count > 0)
                    {
                        // The separator is added only when items already exist, so the menu never
                        // starts with one.
                        if (menu.MenuItems.Count > 0) menu.MenuItems.Add("-");
                        RenderChildTaskMenu(menu, chidsOnChilds, renderState);
                    }
                }
            }
            else
                RenderChildTaskMenu(menu, sortedChilds, renderState);
        }

        /// <summary>
        /// Flattens a subtree into one menu level in depth-first order, so each activity is
        /// followed directly by its own descendants. Because the recursion comes after the
        /// RenderActivity check, a rejected activity hides its whole subtree as well.
        /// </summary>
        private void RenderChildTaskMenu(System.Windows.Forms.MenuItem menu, SortedList sortedChilds, Hashtable renderState)
        {
            foreach (DictionaryEntry de in sortedChilds)
            {
                DSWorkflow.CActivity activity = de.Value as DSWorkflow.CActivity;
                if (activity == null)
                {
                    MessageBox.Show("An child activity was null!!");
                    continue;
                }

                // Only render if initialized, on-going or completed.
                if (!ExecutionDesktopController.RenderActivity(activity.C_OID, renderState))
                    continue;

                // The item is made without an icon. ItemId carries the activity's C_OID, which is
                // the item's only link back to its activity.
                IconMenuItem mi = new IconMenuItem(activity.mName, string.Empty, false);
                mi.Text = activity.mName;
                mi.ItemId = activity.C_OID;
                menu.MenuItems.Add(mi);
                // The handler is attached only if the delegate is set at render time; setting it
                // later does not affect items that already exist.
                if (_taskMenuDelegate != null) mi.Click += _taskMenuDelegate;

                SortedList chidsOnChilds = ActivityDSF.GetSortedChilds(activity);
                if (chidsOnChilds.Count > 0)
                {
                    RenderChildTaskMenu(menu, chidsOnChilds, renderState);
                }
            }
        }

        /// <summary>
        /// Returns without touching anything when the menu or the activity is null. With no
        /// resource tools, the menu is emptied and disabled. Otherwise it is enabled and gets one
        /// item per tool, in the order the tools are returned.
        /// </summary>
        public void RenderResourceMenu(MenuItem menu, DSWorkflow.CActivity activity)
		{
            DSWorkflow.CResourceTool[] resourceTools = null;
            try
            {
                if (menu == null || activity == null) return;

                menu.MenuItems.Clear();

                resourceTools = ResourceToolDSF.GetResourceTools(activity);
                if (resourceTools == null || resourceTools.Length == 0)
                {
                    menu.Enabled = false;
                    return;
                }
                menu.Enabled = true;

                foreach (DSWorkflow.CResourceTool cResource in resourceTools) 
                {
                    // The icon flag is true when mIcon differs from string.Empty.
                    IconMenuItem mi = new IconMenuItem(cResource.mName, cResource.mIcon, cResource.mIcon != string.Empty);
                    mi.ItemId = cResource.C_OID;
                    menu.MenuItems.Add(mi);
                    if (_resourceMenuDelegate != null) mi.Click += _resourceMenuDelegate;
                }
            }
            catch (Exception exception)
            {
                // Log error and show menu item showing what happend.
                string message;
                // On any exception the method logs the menu name, item count, activity alias and
                // tool count, with "(null)" for missing values. It then appends a placeholder item
                // with a fresh Guid, so the failure shows in the menu. Items added before the
                // failure stay in place.
                message = string.Format("Exception when building resource menu, menu = {0}, menu.Count = {1}, " +
                    "activity = {2}, resourceTools = {3}.", 
                    menu != null ? menu.Name : "(null)", menu != null ? menu.MenuItems.Count.ToString() : "(null)",
                    activity != null ? activity.mAlias : "(null)", resourceTools != null ? resourceTools.Length.ToString() : "(null)");
                BxLog.LogException("DataSetRenderer.RenderResourceMenu", message, exception, _userInfo.UserName, _connectionType, null, true);

                IconMenuItem mi = new IconMenuItem("An unknown error occured", string.Empty, false);
                mi.ItemId = Guid.NewGuid();
                menu.MenuItems.Add(mi);
            }
		}

		public void RenderToolShortcutsMenu(MenuItem menu, NavigationItem[] shortcuts)
		{
			// Hands the build to ToolBoxCommon along with the click, enabled and visible handlers
			// current at the time of the call.
			ToolBoxCommon.CreateContextMenuFromNavigationItems(menu, shortcuts, _actionMenuDelegate, _actionMenuEnabledDelegate, _actionMenuVisibleDelegate);
		}

        /// <summary>
        /// Renders the tree
        /// </summary>
        /// <param name="tv">Tree to render on</param>
        /// <param name="imageMap">To get the correct icons</param>
        /// <param name="ds">The dataset to take the activities from</param>
        /// <param name="topProcess">The toplevel activity of the treeview</param>
        /// <param name="showState">Show the state of the activity or not</param>
        public void RenderTree(TreeView tv, Hashtable imageMap, DSWorkflow ds, Guid topProcess, bool showState, Hashtable renderState)
        {
            // Before the nodes are cleared, the method captures the selected node's Guid and, only
            // when imageMap is non-null, the expanded ids. Without imageMap the expanded list
            // stays null, and the rebuilt tree is fully expanded.
            Guid[] expandedNodes = null;
            Guid selectedNode = Guid.Empty;

            // The Tag is cast straight to Guid, which holds for nodes built by CreateNode.
            if (tv.SelectedNode != null) selectedNode = (Guid)tv.SelectedNode.Tag;

            if (imageMap != null)
            {
                // Save list of expanded nodes before we clear them
                expandedNodes = RecordExpandedTreeNodes(tv);
            }

            // BeginUpdate defers repainting until EndUpdate, after the rebuild, expansion and
            // selection are done.
            tv.BeginUpdate();
            tv.Nodes.Clear();

            DSWorkflow.CActivity topActivity = ds.CActivityTable.FindByC_OID(topProcess);

                RenderTreeActivity(topActivity, null, tv, imageMap, showState, renderState);

            if(expandedNodes == null)
                tv.ExpandAll();  // if nodes are rebuilt from scratch, expand all nodes
            else
            {
                // Restore previous expansion and silenty expand children
                if (tv.Nodes.Count > 0) 
                {
                    // Re-expands every previously expanded id, then always expands the root.
                    ExpandRecordedTreeNodes(tv, expandedNodes);

                    tv.Nodes[0].Expand();               
                }
            }

            // remember and restore selection
            if (selectedNode != Guid.Empty && tv.Nodes.Count > 0)
            {
                // Looks up the old selection by Guid from the first root. If that activity was not
                // rendered this time, FindNode returns null and nothing is selected.
                TreeNode sn = FindNode(tv, tv.Nodes[0], selectedNode);
                if (sn != null)
                {
                    tv.SelectedNode = sn;
                    tv.SelectedNode.Expand();
                }
            }

            tv.EndUpdate();
        }

        /// <summary>
        /// Expands the first root and its descendants down to noOfLevels levels. With 2, the root
        /// and each of its children are expanded and the grandchildren are left as they are. The
        /// tree must hold at least one node.
        /// </summary>
        public void ExpandTreeNodes(TreeView tv, int noOfLevels)
        {
            TreeNode node = tv.Nodes[0];

            ExpandLevels(node, noOfLevels);
        }

        /// <summary>
        /// Restyles the node of every activity in the table and never adds or removes nodes. Each
        /// lookup searches the whole tree. SetTreeNodeState also rewrites Text, so state prefixes
        /// appear even on a tree rendered with showState false.
        /// </summary>
        public void UpdateTree(TreeView tv, Hashtable imageMap,
            DSWorkflow ds, Guid topProcess)
        {
            foreach (DSWorkflow.CActivity cActivity in ds.CActivityTable)
            {
                // Find node for current activity
                TreeNode node = FindNode(tv, null, cActivity.C_OID);

                // Must be null in the beginning before we have rendered tree once
                if (node != null)
                    SetTreeNodeState(node, cActivity);
            }
        }

        /// <summary>
        /// Counts down one level per call. A negative start never reaches 0: -1 becomes -2 and so
        /// on, so the whole subtree is expanded until the recursion runs out of children.
        /// </summary>
        private void ExpandLevels(TreeNode node, int remainingLevels)
        {
            if (remainingLevels == 0)
                return;

            node.Expand();

            foreach (TreeNode child in node.Nodes)
            {
                ExpandLevels(child, remainingLevels-1);
            }
        }

        #region Window32 Tree scroll state keeping code

        /// <summary>
        /// Collects the Guids of expanded nodes across all roots.
        /// </summary>
        private Guid[] RecordExpandedTreeNodes(TreeView tv)
        {
            ArrayList expandedNodes = new ArrayList();

            foreach (TreeNode node in tv.Nodes)
                RecordExpandedTreeNodes(node, ref expandedNodes);

            return (Guid[])expandedNodes.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Descends only through expanded nodes, so an expanded node below a collapsed parent is
        /// not recorded. Guid.Empty and duplicate ids are skipped.
        /// </summary>
        private void RecordExpandedTreeNodes(TreeNode node, ref ArrayList expandedNodes)
        {
            if (node.IsExpanded)
            {
                Guid tag =  (Guid)node.Tag;
                if (tag != Guid.Empty && !expandedNodes.Contains(tag))
                    expandedNodes.Add(tag);

                foreach (TreeNode child in node.Nodes)
                    RecordExpandedTreeNodes(child, ref expandedNodes);
            }
        }

        /// <summary>
        /// Reads the vertical scroll position first and writes it back after expanding, because
        /// each Expand can move the view. Every node whose tag matches a recorded id is expanded,
        /// not just the first one found.
        /// </summary>
        private void ExpandRecordedTreeNodes(TreeView tv, Guid[] recordedExpandedNodes)
        {
            int state = GetScrollPos(tv.Handle, SB_VERT);

            foreach (Guid id in recordedExpandedNodes)
            {
                TreeNode[] nodes = FindNodes(tv, id);
                foreach (TreeNode node in nodes)
                {
                    if (!node.IsExpanded) node.Expand();
                }
            }

            SetScrollPos(tv.Handle, SB_VERT, state, true);
        }



        #endregion

        /// <summary>
        /// Colors the node first and then sets its text. Offline, a node turns gray when its
        /// activity is not checked out. Online, it turns gray when the activity is not Started and
        /// CanStart refuses it for the current user.
        /// </summary>
        private void SetTreeNodeState(TreeNode node, DSWorkflow.CActivity activity)
        {
            node.ForeColor = Color.Black;
            if (ConnectionType == BFConnectionType.Offline)
            {
                if (! ActivityDSF.IsCheckedOut(activity))
                    node.ForeColor = Color.Gray;                
            }
            else
            // BF connection
            {
                string reason;
                ExecutionErrorTypeEnum errorType;
                // Because of short-circuit evaluation, CanStart is never called for a Started
                // activity, and such a node stays black.
                if (activity.mExecutionState != (int)ExecutionStateEnum.Started &&
                    !ExecuteDSF.CanStart(activity, UserInfo.UserName, null, false, false, out reason, out errorType))
                {
                    node.ForeColor = Color.Gray;
                }
            }

            // Text is rebuilt from mName on every call, so repeated updates do not stack prefixes.
            // A Completed activity "Review" becomes "[v] Review"; states not listed keep the plain
            // name.
            node.Text = activity.mName;
            switch ((ExecutionStateEnum)activity.mExecutionState)
            {
                case ExecutionStateEnum.Started:
                    node.Text = "[o] " + node.Text;
                    break;
                case ExecutionStateEnum.Completed:
                    node.Text = "[v] " + node.Text;
                    break;
                case ExecutionStateEnum.Terminated:
                    node.Text = "[ø] " + node.Text;
                    break;
                case ExecutionStateEnum.NotStarted:
                    node.Text = "[x] " + node.Text;
                    break;
            }
        }

        /// <summary>
        /// Builds the tree in pre-order. A node goes under parentNode, or becomes a root when
        /// parentNode is null. A rejected activity is left out together with its whole subtree.
        /// </summary>
        private void RenderTreeActivity(DSWorkflow.CActivity activity, TreeNode parentNode, TreeView tv, Hashtable imageMap, bool showState, Hashtable renderState)
        {
            if (activity == null)
            {
                MessageBox.Show("An activity was null!!");
                return;
            }
            if (!ExecutionDesktopController.RenderActivity(activity.C_OID,renderState)) return;

            // Create tree node
            TreeNode sub = CreateNode(activity, tv.ImageList, imageMap, showState);
            if (parentNode != null)
                parentNode.Nodes.Add(sub);
            else
            {
                tv.Nodes.Add(sub);
            }

            // Set the current treenode so that all recursive calls can add to the current.
            parentNode = sub;

            // Render childs
            SortedList sortedChilds = ActivityDSF.GetSortedChilds(activity);
            foreach (DictionaryEntry de in sortedChilds)
            {
                DSWorkflow.CActivity child = de.Value as DSWorkflow.CActivity;
                if (child == null)
                {
                    MessageBox.Show("An child activity to " + activity.mName + " was null!!");
                    continue;
                }

                RenderTreeActivity(child, parentNode, tv, imageMap, showState, renderState);
            }
        }

		/// <summary>
		/// Uses image index 0 when there is no imageMap. SelectedImageIndex is copied after the
		/// image is chosen, so the icon stays the same when the node is selected.
		/// </summary>
		public TreeNode CreateNode(DSWorkflow.CActivity activity, ImageList imgList, Hashtable imageMap, bool showState)
		{
            TreeNode node = new TreeNode();
            node.Tag = activity.C_OID;
            node.Text = activity.mName;      
            
            int imgIndex = 0;
            if (imageMap != null)
                imgIndex = ResourceUtility.GetImage(activity.mIcon, imgList, imageMap);
            node.ImageIndex = imgIndex;

            if (showState)
                SetTreeNodeState(node, activity);

            node.SelectedImageIndex = node.ImageIndex;

			return node;
		}

        /// <summary>
        /// Depth-first search that returns the first match. When parent is null, only the first
        /// root is searched and any other roots are ignored. A null tree, or one with no nodes,
        /// returns null.
        /// </summary>
        public static TreeNode FindNode(TreeView tv, TreeNode parent, Guid tag)
        {
            if (tv == null)
                return null;

            if (parent == null)
            {
                if (tv.Nodes.Count == 0)
                    return null;

                parent = tv.Nodes[0];
            }

            if (TagContainsGuid(parent, tag))
                return parent;

            foreach (TreeNode n  in parent.Nodes)
            {
                if (TagContainsGuid(n, tag))
                    return n;

                TreeNode fn = FindNode(tv, n, tag);

                if (fn != null)
                    return fn;
            }
            return null;
        }

        /// <summary>
        /// Returns every match under the first root, in pre-order. Guid.Empty, a null tree or an
        /// empty tree give an empty array, so nodes tagged Guid.Empty are never returned here.
        /// </summary>
        TreeNode[] FindNodes(TreeView tv, Guid tag)
        {
            if (tv == null || tag == Guid.Empty)
                return new TreeNode[0];

            ArrayList nodesFound = new ArrayList();

            if (tv.Nodes.Count == 0)
                return new TreeNode[0];

            TreeNode root = tv.Nodes[0];

            if (TagContainsGuid(root, tag))
                nodesFound.Add(root);

            foreach (TreeNode node in root.Nodes)
            {
                FindNodesRecursive(node, tag, ref nodesFound);
            }

            return (TreeNode[])nodesFound.ToArray(typeof(TreeNode));
        }

        void FindNodesRecursive(TreeNode n, Guid tag, ref ArrayList nodesFound)
        {
            if (TagContainsGuid(n, tag))
                nodesFound.Add(n);

            foreach (TreeNode node in n.Nodes)
            {
                FindNodesRecursive(node, tag, ref nodesFound);
            }
        }


        /// <summary>
        /// A tag that is null or not a Guid simply does not match, so the unboxing cast is never
        /// attempted on it.
        /// </summary>
        static bool TagContainsGuid(TreeNode node, Guid tag)
        {
            if (node.Tag is Guid && (Guid)node.Tag == tag)
                return true;
            else return false;
        }

        /// <summary>
        /// These handlers are assigned from outside the class and read each time a menu is
        /// rendered; a null handler leaves the items without that event.
        /// </summary>
        internal EventHandler _resourceMenuDelegate = null;

        internal EventHandler _actionMenuDelegate = null;

        internal EventHandler _taskMenuDelegate = null;

		internal System.EventHandler _actionMenuVisibleDelegate = null;

		internal System.EventHandler _actionMenuEnabledDelegate = null;
	}
}
