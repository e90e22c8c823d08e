using System.Collections;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// The process diagram window of the execution window: the process of the hosting workflow
	/// desktop drawn as its activity hierarchy with the execution states, redrawn on each entry.
	/// (The graphical flow diagram needs the Lassalle AddFlow control, which cannot be had.)
	/// </summary>
	public class DiagramTool : SimpleToolBase
	{
		private readonly TreeView treeView;
		private readonly Hashtable _imageMap = new Hashtable();

		public DiagramTool()
		{
			treeView = new TreeView { Dock = DockStyle.Fill, ImageList = new ImageList(), HideSelection = false };
			Controls.Add(treeView);
			Size = new System.Drawing.Size(400, 300);
		}

		public override void EnterTool()
		{
			base.EnterTool();
			IWorkflowClient client = DesktopController as IWorkflowClient;
			DSWorkflow ds = client == null ? null : client.GetWorkflowProcess();
			DSWorkflow.CActivity root = ds == null ? null : ActivityDSF.FindRoot(ds);
			if (root == null)
				return;
			DataSetRenderer renderer = new DataSetRenderer(DesktopController.ConnectionType, DesktopController.UserInfo);
			renderer.RenderTree(treeView, _imageMap, ds, root.C_OID, true, new Hashtable());
			treeView.ExpandAll();
		}
	}
}
