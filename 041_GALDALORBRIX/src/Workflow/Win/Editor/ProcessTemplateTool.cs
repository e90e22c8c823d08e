using System.Linq;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.Editor
{
	/// <summary>
	/// The process template editor hosted by ProcessTemplateForm: the template's activities as a tree (each
	/// with its resource tools) on the left, and the details of the selected resource tool on the right.
	/// </summary>
	internal class ProcessTemplateTool : CtrlToolBase
	{
		private readonly TreeView treeView = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
		private readonly ResourceToolDetails resourceToolDetails = new ResourceToolDetails { Dock = DockStyle.Fill, Visible = false };
		private readonly BindingSource resourceTools = new BindingSource();

		public ProcessTemplateTool()
		{
			Size = new System.Drawing.Size(700, 380);
			Controls.Add(resourceToolDetails);
			Controls.Add(treeView);
			treeView.AfterSelect += (s, e) => ShowDetails(e.Node.Tag as DSWorkflow.CResourceTool);
		}

		private DSWorkflow WorkflowDataSet
		{
			get { return ((ProcessTemplateController)Controller).WorkflowDataSet; }
		}

		public override bool Initialise()
		{
			if (!base.Initialise())
				return false;
			resourceTools.DataSource = WorkflowDataSet;
			resourceTools.DataMember = WorkflowDataSet.CResourceToolTable.TableName;
			resourceToolDetails.BindingSource = resourceTools;
			UpdateTree();
			return true;
		}

		/// <summary>Fills the tree from the root activity down, children in their process order.</summary>
		public void UpdateTree()
		{
			treeView.Nodes.Clear();
			DSWorkflow.CActivity root = ActivityDSF.FindRoot(WorkflowDataSet);
			if (root != null)
				treeView.Nodes.Add(CreateNode(root));
			treeView.ExpandAll();
		}

		private static TreeNode CreateNode(DSWorkflow.CActivity activity)
		{
			TreeNode node = new TreeNode(activity.mName) { Tag = activity };
			foreach (DSWorkflow.CResourceTool tool in activity.rCResourceToolSet().OrderBy(t => t.mOrder))
				node.Nodes.Add(new TreeNode(tool.mName) { Tag = tool });
			foreach (DSWorkflow.CActivity child in activity.rRChildSet().Select(r => r.rCChild).OrderBy(a => a.mOrder))
				node.Nodes.Add(CreateNode(child));
			return node;
		}

		private void ShowDetails(DSWorkflow.CResourceTool tool)
		{
			resourceToolDetails.Visible = tool != null;
			if (tool != null)
				resourceTools.Position = resourceTools.Find("C_OID", tool.C_OID);
		}

		/// <summary>Gives the focus to the tree.</summary>
		public void SetFoucus()
		{
			treeView.Focus();
		}
	}
}
