/*
 * Shows the file rows held by a FileController's DBFilesDS data set as a tree of folders and files
 * inside a CtrlToolBase control, with each file's icon and tooltip taken from the controller's
 * file status. When the controller raises DataSetUpdatated, UpdateTree marshals to the UI thread
 * and rebuilds the whole tree. The rebuild keeps the selected node and the expanded folders by
 * recording their paths first and finding them again afterwards. Context menu, drag-and-drop and
 * selection handlers turn the selected node into file rows or a path filter and pass them to the
 * controller. Every tree path is compared after FullPath has removed the "All Vessels" root label.
 */
namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Collections;
    using System.Windows.Forms;
    using System.IO;
    using System.Collections.Generic;

    using GALDALOR.BRIX.Win.PLA;
    using GALDALOR.BRIX.Win;
	
	/// <summary>
	/// User control whose tree mirrors the controller's data set and whose menu actions are carried
	/// out by that controller.
	/// </summary>
	public class TreeViewDBTool : CtrlToolBase
	{
		private System.ComponentModel.IContainer components;
		private TreeView treeView1;
		private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncToHeadRevisionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncToRevisionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openForEditToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem removeFromClientToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exploreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem revertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem revisionHistoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem administratorToolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forceSyncToLatestVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listFileTypeToolStripMenuItem;

        /// <summary>
        /// The controller that supplies the data set and file statuses and runs every file
        /// operation; most methods dereference it without a null check.
        /// </summary>
        private FileController _ctrl;
        /// <summary>
        /// Rebuilt from the Files table on each tree update; AddSubNodes reads its folder and file
        /// lookups, keyed by paths without the "All Vessels" label.
        /// </summary>
        private DBDirectoryInfo _dbDirInfo;
		
		#region public events
        /// <summary>
        /// Raised by Refresh when it has subscribers, in place of querying the database directly.
        /// </summary>
        public event EventHandler RefreshData;

        /// <summary>
        /// Root label used when the controller has no VesselID; FullPath and AddSubNodes strip it,
        /// so paths under it match the database paths.
        /// </summary>
        private string _emptyRoot = "All Vessels";
		#endregion
		#region constructors
		public TreeViewDBTool()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Removes the designer's sample nodes so the control starts empty until the first
            // update.
            treeView1.Nodes.Clear();
		}
		/// <summary>
		/// Creates and subscribes a controller for the given local root, then runs the base
		/// EnterTool rather than the override, so the tree is filled later by EnterTool or by a
		/// DataSetUpdatated event.
		/// </summary>
		public TreeViewDBTool(string localRoot) : this()
		{
            _ctrl = new FileController();
            _ctrl.DataSetUpdatated += new FileController.DataUpdatedEventHandler(_ctrl_DataSetUpdatated);
            _ctrl.LocalRoot = localRoot;
            _ctrl.BeforeEnter();
            base.EnterTool();
		}
		#endregion
		#region properties

		#region Controller
		/// <summary>
		/// The controller
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override GALDALOR.BRIX.Win.PLA.IController Controller
        {
            get
            {
                // Creates and subscribes a controller on first read, so the tool always has one
                // once this getter has been used.
                if (_ctrl == null)
                {
                    _ctrl = new FileController();
                    _ctrl.DataSetUpdatated += new FileController.DataUpdatedEventHandler(_ctrl_DataSetUpdatated);
                }

                return (GALDALOR.BRIX.Win.PLA.IController)_ctrl;
            }
            set
            {
                if (_ctrl != null)
                {
                    // Unsubscribing before replacing stops the old controller from rebuilding this
                    // tree; removing with a new delegate works because delegates compare by target
                    // and method.
                    _ctrl.DataSetUpdatated -= new FileController.DataUpdatedEventHandler(_ctrl_DataSetUpdatated);
                }
                _ctrl = (FileController)value;
                // Any value that is not a FileController fails the cast here, so the property only
                // accepts that controller type.
                _ctrl.DataSetUpdatated += new FileController.DataUpdatedEventHandler(_ctrl_DataSetUpdatated);
            }
        }
        private void _ctrl_DataSetUpdatated(object o, EventArgs e)
        {
            // The event can be raised off the UI thread; UpdateTree deals with that.
            UpdateTree();
        }
		#endregion
		#region EnterTool
        public override void EnterTool()
        {
            // The tree is rebuilt from the current data before the base class finishes entering
            // the tool.
            UpdateTree();
            base.EnterTool();
        }
		#endregion
		#region BeforeLeave
        public override bool BeforeLeave()
		{
			return base.BeforeLeave();	
		}
		#endregion

		#region LocalRoot
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LocalRoot
		{
			get
			{
                // Forwards to the controller, so a controller must exist first, through the
                // localRoot constructor or the Controller getter.
                return _ctrl.LocalRoot;
			}
			set
			{
				_ctrl.LocalRoot = value;
			}
		}
		#endregion

		/// <summary>
		/// Get and set for background colour of the underlaying tree control
		/// </summary>
		public System.Drawing.Color BackColorTree
		{
			get
			{
				return this.treeView1.BackColor;
			}
			set
			{
				this.treeView1.BackColor = value;
			}
		}
		#endregion
		#region methods
        public void SetNoAccess(string msg)
        {
            // Replaces the entire tree with one node showing the message and the no-access icon.
            this.treeView1.Nodes.Clear();
            TreeNode treeNode = new TreeNode();
            treeNode.Text = msg;
            treeNode.ImageKey = treeNode.SelectedImageKey = "DBNoAccess";
            this.treeView1.Nodes.Add(treeNode);
        }
		#region UpdateTree
		private void UpdateTree()
		{
            // Controls may only be changed on the thread that created them, so calls from other
            // threads go through Invoke, which blocks until the rebuild finishes.
            if (this.InvokeRequired)
            {
                SetCallback d = new SetCallback(UpdateTreeSafely);
                this.Invoke(d, new object[] { null });
            }
            else
            {
                UpdateTreeSafely(null);
            }
 		}

        private void UpdateTreeSafely(params object[] objects)
        {
            // BeginUpdate and EndUpdate bracket the whole rebuild so the tree repaints once and
            // not after every node is added.
            treeView1.BeginUpdate();

            // Selection and expansion are saved as stripped path strings before the nodes are
            // cleared, because the new nodes are different objects.
            string           selectedNode = "";
            if (treeView1.SelectedNode != null)
            {
                selectedNode = FullPath(treeView1.SelectedNode);
            }

            string[]         expanded = CollectExpandedNodes(treeView1.Nodes);
            TreeNode         n;

            treeView1.Nodes.Clear();
            if (_ctrl == null)
            {
                n = new TreeNode("Ctrl not defined");
                n.ImageKey=n.SelectedImageKey="DBNoAccess";
                treeView1.Nodes.Add(n);
            }
            else if (_ctrl.NoAccessMessage.Length > 0)
            {
                SetNoAccess(_ctrl.NoAccessMessage);
            }
            else
            {
                DBFilesDS        dt = (DBFilesDS)_ctrl.DataSet;
                _dbDirInfo = new DBDirectoryInfo(dt.Files);

                TreeNode parent;
                parent = new TreeNode();
                // The root shows the VesselID when one is set; those paths then start with the
                // VesselID text, because FullPath only strips the "All Vessels" label.
                if (_ctrl.VesselID == "")
                {
                    parent.Text = _emptyRoot;
                }
                else
                {
                    parent.Text = _ctrl.VesselID;
                }
                parent.ImageKey = parent.SelectedImageKey = "DB";
                treeView1.Nodes.Add(parent);

                this.AddSubNodes(parent);
                // If the old tree had expanded nodes, those are expanded again. A first load with
                // more than 100 descendants opens only the root; smaller trees open fully. For
                // example, 40 folders and 70 files give 110 and stay collapsed.
                if (expanded.Length > 0)
                {
                    parent.Expand();
                    foreach (string path in expanded)
                    {
                        // Paths that no longer exist return null and are skipped, so folders
                        // removed from the data quietly lose their expanded state.
                        TreeNode node = FindNode(treeView1.Nodes, path);
                        if (node != null)
                        {
                            node.Expand();
                        }
                    }
                }
                else if (parent.GetNodeCount(true) > 100)
                {
                    parent.Expand();
                }
                else
                {
                    parent.ExpandAll();
                }
                // The old selection is restored only if a node with the same stripped path still
                // exists.
                if (selectedNode != "")
                {
                    TreeNode node = FindNode(treeView1.Nodes, selectedNode);
                    if (node != null)
                    {
                        treeView1.SelectedNode = node;
                    }
                }
            }
            treeView1.EndUpdate();
        }
		#endregion
        /// <summary>
        /// Walks the tree depth first and returns the stripped path of every expanded node,
        /// including collapsed descendants that are still marked expanded; an empty or null
        /// collection gives an empty array.
        /// </summary>
        private string[] CollectExpandedNodes(TreeNodeCollection nodes)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return new string[0];
            }
            ArrayList arr = new ArrayList();

            foreach (TreeNode n in nodes)
            {
                if (n.IsExpanded)
                {
                    arr.Add(FullPath(n));
                }
                if (n.Nodes.Count > 0)
                {
                    arr.AddRange(CollectExpandedNodes(n.Nodes));
                }
            }

            if (arr.Count > 0)
            {
                return (string[])arr.ToArray(typeof(string));
            }
            return new string[0];
        }

        /// <summary>
        /// Depth-first search that returns the first node whose stripped path equals fullPath, or
        /// null. FullPath is computed for each node visited, so the cost grows with the size of the
        /// tree.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, string fullPath)
        {
            foreach (TreeNode n in nodes)
            {
                if (FullPath(n) == fullPath) return n;

                TreeNode r = FindNode(n.Nodes, fullPath);
                if (r != null)
                    return r;
            }
            return null;
        }
        #region AddSubNodes
        /// <summary>
        /// Fills a node recursively from _dbDirInfo. The node's display path, with "All Vessels"
        /// and one separator removed, is the lookup key. For example, with the default backslash
        /// separator, "All Vessels\Hull" becomes "Hull", and the root alone becomes "".
        /// </summary>
        internal void AddSubNodes(TreeNode parent)
        {
            string dummy = parent.FullPath;
            if (dummy.StartsWith(_emptyRoot))
            {
                if (dummy == _emptyRoot)
                {
                    dummy = "";
                }
                else
                {
                    dummy = dummy.Substring(_emptyRoot.Length + treeView1.PathSeparator.Length);
                }
            }
            // First display directories
            if (_dbDirInfo._DirsAtPath.ContainsKey(dummy))
            {
                 // Sorts the list held in _dbDirInfo in place, so folders appear alphabetically
                 // and that shared list stays sorted afterwards.
                 List<string> dirs= _dbDirInfo._DirsAtPath[dummy];
                 dirs.Sort();
                foreach (string dir in dirs)
                {
                    TreeNode n = new TreeNode(dir);
                    n.ImageKey = "Folder";
                    n.SelectedImageKey = "FolderOpen";
                    parent.Nodes.Add(n);
                    // Each folder is filled before its next sibling, so the recursion goes as deep
                    // as the folder nesting in the data.
                    AddSubNodes(n);
                }
            }
            // Then all files
            if (_dbDirInfo._FilesAtPath.ContainsKey(dummy))
            {
                // Files come after the folders at the same level, in the order that SortedFileList
                // gives.
                List<DBFilesDS.FilesRow> files = _dbDirInfo.SortedFileList(dummy);
                foreach (DBFilesDS.FilesRow f in files)
                {
                    TreeNode n = new TreeNode(f.FileName);
                    parent.Nodes.Add(n);
                    string fullPath = n.FullPath;
                    if (fullPath.StartsWith(_emptyRoot))
                    {
                        fullPath = fullPath.Substring(_emptyRoot.Length + treeView1.PathSeparator.Length);
                    }
                    // The row kept in Tag marks this node as a file; the selection, drag and menu
                    // code tell files from folders by whether Tag is null.
                    n.Tag = f;
                    string StatusText;
                    FileStatus status = _ctrl.GetFileStatus((DBFilesDS.FilesRow)n.Tag, out StatusText);

                    // The icon is set before the tooltip, so the controller's status text replaces
                    // any tooltip that SetFileNodeIcon chose.
                    SetFileNodeIcon(n, status);
                    n.ToolTipText = StatusText;
                    // Files with LocalOnly or Missing status are removed again and do not appear
                    // in the tree.
                    if (status == FileStatus.LocalOnly || status == FileStatus.Missing)
                    {
                        parent.Nodes.Remove(n);
                    }
                }
            }
        }
        #endregion
        #region SetFileNodeIcon
        /// <summary>
        /// Sets both the normal and the selected image to the image list key of the same name as
        /// the status. Unknown and any unlisted value use "Unknown", and a null node is ignored.
        /// </summary>
        private static void SetFileNodeIcon(TreeNode node, FileStatus status)
        {
            if (node == null)
            {
                return;
            }
            try
            {
                switch (status)
                {
                    case FileStatus.EditLatest:
                        node.ImageKey = node.SelectedImageKey = "EditLatest";
                        break;
                    case FileStatus.EditOld:
                        node.ImageKey = node.SelectedImageKey = "EditOld";
                        break;
                    case FileStatus.EditUnknown:
                        node.ImageKey = node.SelectedImageKey = "EditUnknown";
                        break;
                    case FileStatus.HaveLatest:
                        node.ImageKey = node.SelectedImageKey = "HaveLatest";
                        node.ToolTipText = status.ToString();
                        break;
                    case FileStatus.HaveOld:
                        node.ImageKey = node.SelectedImageKey = "HaveOld";
                        break;
                    case FileStatus.HaveUnknown:
                        node.ImageKey = node.SelectedImageKey = "HaveUnknown";
                        break;
                    case FileStatus.EditLatest_E:
                        node.ImageKey = node.SelectedImageKey = "EditLatest_E";
                        break;
                    case FileStatus.EditOld_E:
                        node.ImageKey = node.SelectedImageKey = "EditOld_E";
                        break;
                    case FileStatus.EditUnknown_E:
                        node.ImageKey = node.SelectedImageKey = "EditUnknown_E";
                        break;
                    case FileStatus.EditNew:
                        node.ImageKey = node.SelectedImageKey = "EditNew";
                        break;
                    case FileStatus.HaveLatest_E:
                        node.ImageKey = node.SelectedImageKey = "HaveLatest_E";
                        break;
                    case FileStatus.HaveOld_E:
                        node.ImageKey = node.SelectedImageKey = "HaveOld_E";
                        break;
                    case FileStatus.HaveUnknown_E:
                        node.ImageKey = node.SelectedImageKey = "HaveUnknown_E";
                        break;
                    case FileStatus.NoHave:
                        node.ImageKey = node.SelectedImageKey = "NoHave";
                        break;
                    case FileStatus.NoHave_E:
                        node.ImageKey = node.SelectedImageKey = "NoHave_E";
                        break;
                    case FileStatus.Unknown:
                    default:
                        node.ImageKey = node.SelectedImageKey = "Unknown";
                        break;
                }
            }
            catch (Exception e)
            {
                // On any failure the node falls back to the Unknown icon and shows the exception
                // message as its tooltip.
                node.ImageKey = node.SelectedImageKey = "Unknown";
                node.ToolTipText = e.Message;
            }
        }
		#endregion

		#endregion
		#region private methods
        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            // Only drags over the tree itself are checked; for any other sender Effect is left as
            // it is.
            if (sender.GetType() == treeView1.GetType())
            {
                if (e.Data.GetDataPresent(DataFormats.Text))
                {
                    try
                    {
                        // Plain text is accepted only when it names an existing file; a malformed
                        // path throws, and the catch then refuses the drop.
                        if (System.IO.File.Exists((string)e.Data.GetData(DataFormats.Text)))
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    catch
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // Explorer file drops are accepted without checking each path; AddFiles
                    // receives them as they are.
                    e.Effect = DragDropEffects.Copy;
                }
                else if (e.Data.GetDataPresent(DataFormats.Bitmap))
                {
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            // Shows the wait cursor while the controller adds the dropped files.
            this.Cursor = Cursors.WaitCursor;
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                string fileList = (string)e.Data.GetData(DataFormats.Text);
                // A text drop is treated as one file path and wrapped in a one-element array to
                // match the file-drop case.
                _ctrl.AddFiles(new string[] { fileList }, false);
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                _ctrl.AddFiles(fileList, false);
            }
            else if (e.Data.GetDataPresent(DataFormats.Bitmap))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            this.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Dragging a file node carries its FilesRow; dragging a folder carries the local path
        /// string from the controller. A node whose stripped path is empty, such as the "All
        /// Vessels" root, starts no drag.
        /// </summary>
        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node != null)
            {
                string fullPath = FullPath(node);
                if (fullPath != "")
                {
                    FileInfo filePath = _ctrl.GetLocalFile(fullPath);
                    string fileName = filePath.FullName;

                    if (node.Tag != null)
                    {
                        this.DoDragDrop(node.Tag, DragDropEffects.Copy);
                    }
                    else
                    {
                        this.DoDragDrop(fileName, DragDropEffects.Copy);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the wait cursor while the controller re-reads every file; the tree is redrawn only
        /// through the controller's update event.
        /// </summary>
        private void QueryDB()
        {
            this.Cursor = Cursors.WaitCursor;
            _ctrl.QueryAllFiles();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Collects the file rows under a node. A file node stands for itself; a folder gathers all
        /// descendant files recursively; null or an empty folder gives an empty array. For a tagged
        /// node it returns the row of the selected node, so callers pass treeView1.SelectedNode.
        /// </summary>
        private DBFilesDS.FilesRow[] GetAllFiles(TreeNode node)
        {
            if (node == null)
                return new DBFilesDS.FilesRow[0];

            if (node.Tag != null)
                return new DBFilesDS.FilesRow[] { (DBFilesDS.FilesRow)treeView1.SelectedNode.Tag };

            ArrayList arr = new ArrayList();
            foreach (TreeNode n in node.Nodes)
            {
                if (n.Tag != null)
                    arr.Add((DBFilesDS.FilesRow)n.Tag);
                else
                    arr.AddRange(GetAllFiles(n));
            }
            if (arr.Count > 0)
                return (DBFilesDS.FilesRow[])arr.ToArray(typeof(DBFilesDS.FilesRow));

            return new DBFilesDS.FilesRow[0];
        }

        private DBFilesDS.FilesRow GetCurrentFile()
        {
            if (treeView1.SelectedNode != null)
                return (DBFilesDS.FilesRow)treeView1.SelectedNode.Tag;
            return null;
        }

        /// <summary>
        /// Syncs the selected file or every file under the selected folder. The user must confirm
        /// when there are 10 or more: for example, 12 files ask "Sure you want to sync 12 files?",
        /// while 9 files sync at once.
        /// </summary>
        private void SyncToHeadRevision(bool forceOverwrite)
        {
            try
            {
                DBFilesDS.FilesRow[] arr = GetAllFiles(treeView1.SelectedNode);
                if (arr.Length > 0)
                {
                    if (arr.Length >= 10)
                    {
                        if (MessageBox.Show(this, "Sure you want to sync " + arr.Length + " files?", "Sync",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                    // forceOverwrite is false from the Latest version item and true from the Force
                    // sync item.
                    _ctrl.SyncToHeadRevision(arr, forceOverwrite);
                }
            }
            catch (Exception exc)
            {
                ShowException(exc, "Sync to Head Revision");
            }

        }
        /// <summary>
        /// Same selection and 10-file confirmation as SyncToHeadRevision, but calls the
        /// controller's SyncToRevision.
        /// </summary>
        private void SyncToRevision()
        {
            try
            {
                DBFilesDS.FilesRow[] arr = GetAllFiles(treeView1.SelectedNode);
                if (arr.Length > 0)
                {
                    if (arr.Length >= 10 )
                    {
                        if (MessageBox.Show(this, "Sure you want to sync " + arr.Length + " files?", "Sync",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                    _ctrl.SyncToRevision(arr);
                }
            }
            catch (Exception exc)
            {
                ShowException(exc, "Sync to Head Revision");
            }

        }

        private void RemoveFromClient()
        {
            try
            {

                // The rows are gathered before the controller call and their icons updated after
                // it, so the tree shows the new status without a full rebuild.
                DBFilesDS.FilesRow[] arr = GetAllFiles(treeView1.SelectedNode);
                _ctrl.RemoveFromClient(arr);
                TreeNode n;
                string statusText;
                foreach (DBFilesDS.FilesRow dr in arr)
                {
                    // The node is looked up by the row's Path; if it is not found, SetFileNodeIcon
                    // ignores the null node and the status text is dropped.
                    n = this.FindNode(treeView1.Nodes, dr.Path);
                    SetFileNodeIcon(n, _ctrl.GetFileStatus(dr, out statusText));
                    if (n != null)
                        n.ToolTipText = statusText;
                }
            }
            catch (Exception exc)
            {
                ShowException(exc, "Remove From Client");
            }
        }

        /// <summary>
        /// Asks the controller to open every file under the selected node for editing; errors are
        /// shown in a dialog.
        /// </summary>
        private void OpenForEdit()
        {
            try
            {
                DBFilesDS.FilesRow[] arr = GetAllFiles(treeView1.SelectedNode);
                _ctrl.OpenForEdit(arr);
            }
            catch (Exception exc)
            {
                ShowException(exc, "Open For Edit");
            }
        }

        /// <summary>
        /// Returns the node's path without the "All Vessels" label and its separator: "All Vessels"
        /// alone gives "", and a path under a VesselID root is returned unchanged. This is the path
        /// form used by the searches, the drag code and the AfterSelect event.
        /// </summary>
        private string FullPath(TreeNode node)
        {
            string dummy = node.FullPath;
            if (dummy.StartsWith(_emptyRoot))
            {
                if (dummy == _emptyRoot)
                {
                    dummy = "";
                }
                else
                {
                    dummy = dummy.Substring(_emptyRoot.Length +
                        treeView1.PathSeparator.Length);
                }
            }
            return dummy;
        }

        private void Explore()
        {
            try
            {
                string fullPath = FullPath(treeView1.SelectedNode);
                // The controller maps the stripped tree path to a local file; for a folder node
                // this is a path that does not exist as a file.
                FileInfo fi = _ctrl.GetLocalFile(fullPath);
                DirectoryInfo dir;
                if (fi.Exists)
                {
                    dir = fi.Directory;
                }
                else
                {
                    // When no file exists at the path, the full name itself is treated as a
                    // directory, which is the case for folder nodes.
                    dir = new DirectoryInfo(fi.FullName);
                }
                // Walks up until an existing directory or the drive root is reached, so Explorer
                // opens the nearest folder that exists locally.
                while (!dir.Exists && dir.FullName != dir.Root.FullName)
                {
                    dir = dir.Parent;
                }

                if (dir.Exists)
                {
                    System.Diagnostics.Process myprocess = new System.Diagnostics.Process();
                    myprocess.StartInfo.FileName = "Explorer.exe";
                    // The path is quoted so that directories whose names contain spaces reach
                    // Explorer as a single argument.
                    myprocess.StartInfo.Arguments = "\"" + dir.FullName + "\"";
                    myprocess.Start();
                }
                else
                {
                    ShowMessage("Directory '" + dir.FullName + "' does not exist.", "Open Explorer");
                }

            }
            catch (Exception exc)
            {
                ShowException(exc, "tull");
            }


        }

        /// <summary>
        /// Shows exc.ToString(), so the dialog includes the exception type and stack trace as well
        /// as the message.
        /// </summary>
        private void ShowException(Exception exc, string heading)
        {
            MessageBox.Show(this, exc.ToString(), heading
                , MessageBoxButtons.OK, MessageBoxIcon.Error
                );
        }

        private void ShowMessage(string msg, string heading)
        {
            MessageBox.Show(this, msg, heading
                , MessageBoxButtons.OK, MessageBoxIcon.Information
                );
        }


		#endregion	
		#region event handler

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ctrl+Shift redraws the tree from the data already loaded. Otherwise a RefreshData
            // subscriber takes over the refresh, and only without one does the tool query the
            // database itself.
            if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
            {
                UpdateTree();
            }
            else if (RefreshData != null)
            {
                RefreshData(this, new EventArgs());
            }
            else
            {
                QueryDB();
            }
        }


        private void syncToHeadRevisionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SyncToHeadRevision(false);
        }

        private void forceSyncToLatestVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SyncToHeadRevision(true);
        }

        private void syncToRevisionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SyncToRevision();
        }

        private void syncToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void openForEditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenForEdit();
        }

        private void removeFromClientToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveFromClient();
        }

        private void exploreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Explore();
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void revertToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void revisionHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode n = treeView1.SelectedNode;
            if (n != null)
            {
                // Only acts when the selected node is not the tree's TopNode or its Name, set to
                // the stripped path in treeView1_AfterSelect, equals VesselID.
                if (n != treeView1.TopNode || n.Name == _ctrl.VesselID)
                {
                    // A file node asks for the history of its row; a folder asks for every path
                    // beginning with its stripped path, with single quotes doubled for the filter.
                    // For example, Deck's becomes Path LIKE 'Deck''s%'.
                    if (n.Tag != null)
                        _ctrl.ShowHistory((DBFilesDS.FilesRow)n.Tag);
                    else
                        _ctrl.ShowHistory("Path LIKE '" + this.FullPath(n).Replace("'", "''") + "%'");
                }
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode n = treeView1.SelectedNode;
            if (n != null)
            {
                // Uses the same node test as Revision History, then deletes every database file
                // whose Path starts with the node's path after it has passed through
                // ReplaceWildcardsDSSelect.
                if (n != treeView1.TopNode || n.Name == _ctrl.VesselID)
                {
                    string path = NauticusFileHandlerCF.ReplaceWildcardsDSSelect(this.FullPath(n));
                    _ctrl.DeleteFiles("Path LIKE '" + path + "%'");
                }
            }
        }

        /// <summary>
        /// Lists the current file type and all file types in the database in one dialog; if the
        /// facade throws, the dialog shows the error text.
        /// </summary>
        private void listFileTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string[] types = _ctrl.FileHandlerComponent.FileHandlerFacade.GetFileTypes();
                string currentType = _ctrl.FileHandlerComponent.FileHandlerFacade.FileType;
                sb.AppendLine("Current file type:");
                sb.AppendLine("\t" + currentType);
                sb.AppendLine("File types present in database:");
                foreach (string x in types)
                {
                    sb.AppendLine("\t" + x);
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine("Fail to get file types");
                sb.AppendLine(ex.Message);
            }
            MessageBox.Show(this, sb.ToString(), "DB FileTypes", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                if (treeView1.SelectedNode.Tag != null)
                {
                }
            }

            if (treeView1.SelectedNode != null)
            {
                if (treeView1.SelectedNode.Tag != null)
                {
                }
            }
            // The Administrator Tools submenu, with Delete and List FileType, is visible only when
            // the controller reports an administrator.
            administratorToolsToolStripMenuItem.Visible = _ctrl.IsAdministrator;

        }

        private void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
            // Right-click selects the node under the pointer before showing the menu, so the menu
            // actions work on the clicked node and not the old selection.
            if (e.Button == MouseButtons.Right)
            {
                // MouseEventArgs coordinates are already relative to treeView1, so this point is
                // used directly for the hit test and the menu position.
                Point point = new Point(e.X, e.Y);
                treeView1.PointToClient(point);
                TreeNode node = treeView1.GetNodeAt(point);
                if (node != null)
                {
                    treeView1.SelectedNode = node;
                    contextMenuStrip1.Show(treeView1, point);
                }
            }
        }

		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// components owns the image list and context menu created in InitializeComponent, so
			// disposing it releases them together with the control.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		
		#region InitializeComponent
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeViewDBTool));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node1", 14, 9);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Node2", 5, 6);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Node0", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.syncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncToHeadRevisionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncToRevisionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forceSyncToLatestVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openForEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removeFromClientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.revertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exploreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.revisionHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.administratorToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.listFileTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageListIcons.Images.SetKeyName(0, "DB");
            this.imageListIcons.Images.SetKeyName(1, "DBNoAccess");
            this.imageListIcons.Images.SetKeyName(2, "EditLatest");
            this.imageListIcons.Images.SetKeyName(3, "EditLatest_E");
            this.imageListIcons.Images.SetKeyName(4, "EditOld");
            this.imageListIcons.Images.SetKeyName(5, "EditOld_E");
            this.imageListIcons.Images.SetKeyName(6, "EditUnknown");
            this.imageListIcons.Images.SetKeyName(7, "Folder");
            this.imageListIcons.Images.SetKeyName(8, "FolderOpen");
            this.imageListIcons.Images.SetKeyName(9, "HaveLatest");
            this.imageListIcons.Images.SetKeyName(10, "HaveLatest_E");
            this.imageListIcons.Images.SetKeyName(11, "HaveOld");
            this.imageListIcons.Images.SetKeyName(12, "HaveOld_E");
            this.imageListIcons.Images.SetKeyName(13, "HaveUnknown");
            this.imageListIcons.Images.SetKeyName(14, "NoHave");
            this.imageListIcons.Images.SetKeyName(15, "Unknown");
            this.imageListIcons.Images.SetKeyName(16, "EditUnknown_E");
            this.imageListIcons.Images.SetKeyName(17, "HaveUnknown_E");
            this.imageListIcons.Images.SetKeyName(18, "NoHave_E");
            this.imageListIcons.Images.SetKeyName(19, "EditNew");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.syncToolStripMenuItem,
            this.openForEditToolStripMenuItem,
            this.toolStripSeparator2,
            this.removeFromClientToolStripMenuItem,
            this.revertToolStripMenuItem,
            this.toolStripSeparator1,
            this.exploreToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.revisionHistoryToolStripMenuItem,
            this.propertiesToolStripMenuItem,
            this.administratorToolsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(169, 236);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // syncToolStripMenuItem
            // 
            this.syncToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.syncToHeadRevisionToolStripMenuItem,
            this.syncToRevisionToolStripMenuItem,
            this.forceSyncToLatestVersionToolStripMenuItem});
            this.syncToolStripMenuItem.Name = "syncToolStripMenuItem";
            this.syncToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.syncToolStripMenuItem.Text = "&Download ...";
            this.syncToolStripMenuItem.Click += new System.EventHandler(this.syncToolStripMenuItem_Click);
            // 
            // syncToHeadRevisionToolStripMenuItem
            // 
            this.syncToHeadRevisionToolStripMenuItem.Name = "syncToHeadRevisionToolStripMenuItem";
            this.syncToHeadRevisionToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.syncToHeadRevisionToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.syncToHeadRevisionToolStripMenuItem.Text = "&Latest version";
            this.syncToHeadRevisionToolStripMenuItem.Click += new System.EventHandler(this.syncToHeadRevisionToolStripMenuItem_Click);
            // 
            // syncToRevisionToolStripMenuItem
            // 
            this.syncToRevisionToolStripMenuItem.Name = "syncToRevisionToolStripMenuItem";
            this.syncToRevisionToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.syncToRevisionToolStripMenuItem.Text = "&Version";
            this.syncToRevisionToolStripMenuItem.Click += new System.EventHandler(this.syncToRevisionToolStripMenuItem_Click);
            // 
            // forceSyncToLatestVersionToolStripMenuItem
            // 
            this.forceSyncToLatestVersionToolStripMenuItem.Name = "forceSyncToLatestVersionToolStripMenuItem";
            this.forceSyncToLatestVersionToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.forceSyncToLatestVersionToolStripMenuItem.Text = "&Force sync to latest version";
            this.forceSyncToLatestVersionToolStripMenuItem.Click += new System.EventHandler(this.forceSyncToLatestVersionToolStripMenuItem_Click);
            // 
            // openForEditToolStripMenuItem
            // 
            this.openForEditToolStripMenuItem.Name = "openForEditToolStripMenuItem";
            this.openForEditToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.openForEditToolStripMenuItem.Text = "Open for &Edit";
            this.openForEditToolStripMenuItem.Click += new System.EventHandler(this.openForEditToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(165, 6);
            // 
            // removeFromClientToolStripMenuItem
            // 
            this.removeFromClientToolStripMenuItem.Name = "removeFromClientToolStripMenuItem";
            this.removeFromClientToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.removeFromClientToolStripMenuItem.Text = "Re&move from Client";
            this.removeFromClientToolStripMenuItem.Click += new System.EventHandler(this.removeFromClientToolStripMenuItem_Click);
            // 
            // revertToolStripMenuItem
            // 
            this.revertToolStripMenuItem.Name = "revertToolStripMenuItem";
            this.revertToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.revertToolStripMenuItem.Text = "&Revert";
            this.revertToolStripMenuItem.Visible = false;
            this.revertToolStripMenuItem.Click += new System.EventHandler(this.revertToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(165, 6);
            // 
            // exploreToolStripMenuItem
            // 
            this.exploreToolStripMenuItem.Name = "exploreToolStripMenuItem";
            this.exploreToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.exploreToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.exploreToolStripMenuItem.Text = "E&xplore";
            this.exploreToolStripMenuItem.Click += new System.EventHandler(this.exploreToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // revisionHistoryToolStripMenuItem
            // 
            this.revisionHistoryToolStripMenuItem.Name = "revisionHistoryToolStripMenuItem";
            this.revisionHistoryToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.revisionHistoryToolStripMenuItem.Text = "Revision &History";
            this.revisionHistoryToolStripMenuItem.Click += new System.EventHandler(this.revisionHistoryToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.propertiesToolStripMenuItem.Text = "P&roperties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // administratorToolsToolStripMenuItem
            // 
            this.administratorToolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.listFileTypeToolStripMenuItem});
            this.administratorToolsToolStripMenuItem.Name = "administratorToolsToolStripMenuItem";
            this.administratorToolsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.administratorToolsToolStripMenuItem.Text = "Administrator Tools";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(231)))), ((int)(((byte)(250)))));
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageListIcons;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            treeNode1.ImageIndex = 14;
            treeNode1.Name = "Node1";
            treeNode1.SelectedImageIndex = 9;
            treeNode1.Text = "Node1";
            treeNode2.ImageIndex = 5;
            treeNode2.Name = "Node2";
            treeNode2.SelectedImageIndex = 6;
            treeNode2.Text = "Node2";
            treeNode3.Name = "Node0";
            treeNode3.Text = "Node0";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3});
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(627, 540);
            this.treeView1.TabIndex = 0;
            this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            // 
            // listFileTypeToolStripMenuItem
            // 
            this.listFileTypeToolStripMenuItem.Name = "listFileTypeToolStripMenuItem";
            this.listFileTypeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.listFileTypeToolStripMenuItem.Text = "List FileType";
            this.listFileTypeToolStripMenuItem.Click += new System.EventHandler(this.listFileTypeToolStripMenuItem_Click);
            // 
            // TreeViewDBTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView1);
            this.Name = "TreeViewDBTool";
            this.Size = new System.Drawing.Size(627, 540);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#endregion

        /// <summary>
        /// The tool's own selection event, raised with the tree's event arguments after the node's
        /// Name has been set to its stripped path.
        /// </summary>
        public delegate void AfterSelectEventHandler(Object o, TreeViewEventArgs e);
        public event AfterSelectEventHandler AfterSelect;
        /// <summary>
        /// Raises AfterSelect to any subscribers; nothing happens if there are none.
        /// </summary>
        protected virtual void OnAfterSelect(TreeViewEventArgs e)
        {
            if (AfterSelect != null)
                AfterSelect(this, e);
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Overwrites the node's Name with its stripped path, so AfterSelect subscribers and
            // the Revision History and Delete handlers can read the path from the node.
            e.Node.Name = FullPath(e.Node);
            OnAfterSelect(e);
        }

        /// <summary>
        /// Delegate type that lets UpdateTree pass UpdateTreeSafely to Control.Invoke with an
        /// object array argument.
        /// </summary>
        private delegate void SetCallback(params object[] objects);
	}
}
