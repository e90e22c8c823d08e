using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.Toolbox;

using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// Summary description for WorkflowResourcesToolBar.
	/// </summary>
	public class WorkflowResourcesToolBar : ResourcesToolBar
	{
		private System.ComponentModel.IContainer components = null;
		private DSWorkflow.CActivity _activity = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public WorkflowResourcesToolBar()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Occurs before a resource navigation item is selected.
		/// </summary>
		[Category("Workflow tool bar")]
		[Description("Occurs before a resource navigation item is selected.")]
		[Browsable(true)]
		public event System.ComponentModel.CancelEventHandler BeforeSelect;

		/// <summary>
		/// Occurs when a resource navigation item is right-clicked.
		/// </summary>
		[Category("Workflow tool bar")]
		[Description("Occurs when a resource navigation item is right-clicked.")]
		[Browsable(true)]
		public event System.Windows.Forms.MouseEventHandler RightClicked;

		/// <summary>
		/// Same selection rule as the resources bar, but the items come from ResourceItems. A
		/// sticky item clears all others before listeners run, and a cancel reselects the one that
		/// was selected before.
		/// </summary>
		private void resourceNavigationItem_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NavigationItem temp = (NavigationItem) sender;
			NavigationItem[] items = base.ResourceItems;
			NavigationItem lastSelectedItem = null;
			

			if (temp.StickySelection)
			{
				foreach (NavigationItem item in items)
				{
					if (item.Selected)
						lastSelectedItem = item;
					if (item != temp)
						item.Selected = false;
				}
			}

			if (BeforeSelect != null)
				BeforeSelect(sender, e);
			
			// Only the remembered item is restored on cancel; the items cleared above stay
			// cleared.
			if (e.Cancel)
				if (lastSelectedItem != null)
					lastSelectedItem.Selected = true;
		}

		private void resourceNavigationItem_RightClicked(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (RightClicked != null)
				RightClicked(sender, e);
		}

		/// <summary>
		/// Gets/sets the Workflow item to show resources for in the tool bar.
		/// </summary>
		[Category("Workflow tool bar")]
		[Description("Gets/sets the Workflow item to show resources for in the tool bar.")]
		[Browsable(true)]
		public DSWorkflow.CActivity Activity
		{
			set
			{
				_activity = value;
			}
			get
			{
				return _activity;
			}
		}

		/// <summary>
		/// Implementation of the virtual protected overridable function to create the resources.
		/// </summary>
		protected override NavigationItem[] CreateResources()
		{
			// resource tools only appear in the Resources bar
			return null;
		}
	}
}
