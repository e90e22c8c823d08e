using System;
using System.Collections;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// Raised with the node under the mouse when a node of the process tree is right-clicked.
	/// </summary>
	public delegate void NavigatorTreeEventHandler(TreeView sender, NavigatorTreeViewEventArgs e);

	/// <summary>
	/// The process shown as a tree beside the execution window. The desktop controller renders
	/// the activities into tvProcess (node tags are activity OIDs); selecting a node activates the
	/// activity, and a refused activation puts the selection back on the current activity.
	/// </summary>
	public class ProcessTreeNavigator : UserControl
	{
		public TreeView tvProcess;
		public Hashtable imageMap = new Hashtable();
		private ExecutionDesktopController _executionDesktopController;
		private bool _selecting;

		public event NavigatorTreeEventHandler ItemRightClicked;

		public ProcessTreeNavigator()
		{
			tvProcess = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ImageList = new ImageList(), Name = "tvProcess" };
			Controls.Add(tvProcess);
			tvProcess.AfterSelect += new TreeViewEventHandler(tvProcess_AfterSelect);
			tvProcess.MouseUp += new MouseEventHandler(tvProcess_MouseUp);
		}

		public ExecutionDesktopController ExecutionDesktopController
		{
			get { return _executionDesktopController; }
			set { _executionDesktopController = value; }
		}

		/// <summary>
		/// Moves the selection to the controller's current activity without activating it again.
		/// </summary>
		public void AfterActivityChanged()
		{
			if (_executionDesktopController == null)
				return;
			TreeNode node = FindNode(tvProcess.Nodes, _executionDesktopController.CurrentActivityOID);
			if (node == null || node == tvProcess.SelectedNode)
				return;
			_selecting = true;
			try
			{
				tvProcess.SelectedNode = node;
			}
			finally
			{
				_selecting = false;
			}
		}

		private static TreeNode FindNode(TreeNodeCollection nodes, Guid activityOID)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag is Guid && (Guid)node.Tag == activityOID)
					return node;
				TreeNode found = FindNode(node.Nodes, activityOID);
				if (found != null)
					return found;
			}
			return null;
		}

		private void tvProcess_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_selecting || _executionDesktopController == null || !(e.Node.Tag is Guid))
				return;
			if (!_executionDesktopController.ActivateItem((Guid)e.Node.Tag))
				AfterActivityChanged();
		}

		private void tvProcess_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right || ItemRightClicked == null)
				return;
			TreeNode node = tvProcess.GetNodeAt(e.X, e.Y);
			if (node != null)
				ItemRightClicked(tvProcess, new NavigatorTreeViewEventArgs(node, e.X, e.Y));
		}
	}
}
