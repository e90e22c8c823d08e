using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// The workflow commands on one activity of the execution window: start, complete, suspend,
	/// resume and terminate. On popup each is enabled only where the activity's execution state
	/// allows it and the user may change the activity.
	/// </summary>
	public class ExecutionContextMenu : ContextMenu
	{
		private DSWorkflow.CActivity _activity;
		private IBehaviourClient _clientBehaviour;
		private ExecutionDesktopController _executionDesktopController;
		private readonly MenuItem menuStart;
		private readonly MenuItem menuComplete;
		private readonly MenuItem menuSuspend;
		private readonly MenuItem menuResume;
		private readonly MenuItem menuTerminate;

		public ExecutionContextMenu()
		{
			menuStart = MenuItems.Add("&Start", delegate { Run(ExecutionStateEnum.NotStarted); });
			menuComplete = MenuItems.Add("&Complete", delegate { Run(ExecutionStateEnum.Completed); });
			menuSuspend = MenuItems.Add("S&uspend", delegate { Run(ExecutionStateEnum.Suspended); });
			menuResume = MenuItems.Add("&Resume", delegate { Run(ExecutionStateEnum.Started); });
			menuTerminate = MenuItems.Add("&Terminate", delegate { Run(ExecutionStateEnum.Terminated); });
		}

		/// <summary>
		/// The activity the commands work on.
		/// </summary>
		public DSWorkflow.CActivity Activity
		{
			get { return _activity; }
			set { _activity = value; }
		}

		public IBehaviourClient ClientBehaviour
		{
			get { return _clientBehaviour; }
			set { _clientBehaviour = value; }
		}

		public ExecutionDesktopController ExecutionDesktopController
		{
			get { return _executionDesktopController; }
			set { _executionDesktopController = value; }
		}

		/// <summary>
		/// Brings the items up to date for the activity; the copies merged into another menu
		/// are updated by menu_Onpopup.
		/// </summary>
		public void OnPopup()
		{
			UpdateItems(MenuItems);
		}

		public void menu_Onpopup(object sender, EventArgs e)
		{
			if (_activity == null && _executionDesktopController != null)
				_activity = _executionDesktopController.CurrentActivity;
			UpdateItems(MenuItems);
			Menu menu = sender as Menu;
			if (menu != null)
				UpdateItems(menu.MenuItems);
		}

		protected override void OnPopup(EventArgs e)
		{
			OnPopup();
			base.OnPopup(e);
		}

		/// <summary>
		/// The command a menu text stands for is enabled when the state allows it.
		/// </summary>
		private void UpdateItems(Menu.MenuItemCollection items)
		{
			foreach (MenuItem item in items)
			{
				if (item.Text == menuStart.Text) item.Enabled = Allows(ExecutionStateEnum.NotStarted);
				else if (item.Text == menuComplete.Text) item.Enabled = Allows(ExecutionStateEnum.Completed);
				else if (item.Text == menuSuspend.Text) item.Enabled = Allows(ExecutionStateEnum.Suspended);
				else if (item.Text == menuResume.Text) item.Enabled = Allows(ExecutionStateEnum.Started);
				else if (item.Text == menuTerminate.Text) item.Enabled = Allows(ExecutionStateEnum.Terminated);
			}
		}

		/// <summary>
		/// Whether the activity may go to the command's state: start from not started, resume from
		/// suspended, complete and suspend from started, terminate from started or suspended.
		/// </summary>
		public bool Allows(ExecutionStateEnum command)
		{
			if (_activity == null || _executionDesktopController == null || !_executionDesktopController.CanUserChange(_activity))
				return false;
			ExecutionStateEnum state = (ExecutionStateEnum)_activity.mExecutionState;
			switch (command)
			{
				case ExecutionStateEnum.NotStarted: return (state & ExecutionStateEnum.NotStarted) != 0;
				case ExecutionStateEnum.Started: return (state & ExecutionStateEnum.Suspended) != 0;
				case ExecutionStateEnum.Completed:
				case ExecutionStateEnum.Suspended: return (state & ExecutionStateEnum.Started) != 0 && (state & ExecutionStateEnum.Suspended) == 0;
				case ExecutionStateEnum.Terminated: return (state & (ExecutionStateEnum.Started | ExecutionStateEnum.Suspended)) != 0;
				default: return false;
			}
		}

		private void Run(ExecutionStateEnum command)
		{
			if (!Allows(command))
				return;
			DSWorkflow changes;
			Guid id = _activity.C_OID;
			switch (command)
			{
				case ExecutionStateEnum.NotStarted: _executionDesktopController.Start(id, out changes); break;
				case ExecutionStateEnum.Completed: _executionDesktopController.Complete(id, out changes); break;
				case ExecutionStateEnum.Suspended: _executionDesktopController.Suspend(id, out changes); break;
				case ExecutionStateEnum.Started: _executionDesktopController.Resume(id, out changes); break;
				case ExecutionStateEnum.Terminated: _executionDesktopController.Terminate(id, out changes); break;
			}
		}
	}
}
