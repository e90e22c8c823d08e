using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// What a ReassignTool gives the new responsible: the activities themselves, or the
	/// responsibility for the processes (root activities) they belong to.
	/// </summary>
	public enum ReassignOptions
	{
		ReassignActivities,
		ReassignProcessResponsibility
	}

	/// <summary>
	/// Reassigns the activities of its activity set, or their processes, to the responsible picked
	/// in the selector, with a comment. After a reassignment the host's update button closes the
	/// form with OK.
	/// </summary>
	public class ReassignTool : CtrlToolBase
	{
		private PMActivityListController _ctrl;
		private ResponsibleSelector responsibleSelector;
		private TextBox textBoxComment;
		private ListBox listBoxActivities;
		private Button buttonReassign;
		private Button buttonCancel;
		private Button _updateButton;
		private Button _cancelButton;
		private ActivityListTool.ActivitySetEnum _activitySet = ActivityListTool.ActivitySetEnum.SelectedActivities;
		private ReassignOptions _reassignOptions = ReassignOptions.ReassignActivities;
		private bool _displaySelectedActivities;
		private bool _changed;

		public ReassignTool()
		{
			responsibleSelector = new ResponsibleSelector { Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(480, 64), LabelName = "Na&me:", LabelID = "Alia&s:" };
			Label labelComment = new Label { Text = "Comment:", Location = new System.Drawing.Point(8, 83), AutoSize = true };
			textBoxComment = new TextBox { Location = new System.Drawing.Point(110, 80), Size = new System.Drawing.Size(378, 48), Multiline = true };
			listBoxActivities = new ListBox { Location = new System.Drawing.Point(8, 136), Size = new System.Drawing.Size(480, 80), Visible = false };
			buttonReassign = new Button { Text = "&Reassign", Location = new System.Drawing.Point(332, 224) };
			buttonCancel = new Button { Text = "&Cancel", Location = new System.Drawing.Point(413, 224) };
			Controls.AddRange(new Control[] { responsibleSelector, labelComment, textBoxComment, listBoxActivities, buttonReassign, buttonCancel });
			Size = new System.Drawing.Size(496, 256);

			buttonReassign.Click += delegate { if (Reassign()) CloseForm(_updateButton); };
			buttonCancel.Click += delegate { CloseForm(_changed ? _updateButton : _cancelButton); };
		}

		public override IController Controller
		{
			get { return _ctrl; }
			set { _ctrl = value as PMActivityListController; }
		}

		public ActivityListTool.ActivitySetEnum ActivitySet
		{
			get { return _activitySet; }
			set { _activitySet = value; }
		}

		public ReassignOptions ReassignOptions
		{
			get { return _reassignOptions; }
			set { _reassignOptions = value; }
		}

		/// <summary>
		/// When set, the activities to reassign are listed under the comment.
		/// </summary>
		public bool DisplaySelectedActivities
		{
			get { return _displaySelectedActivities; }
			set { _displaySelectedActivities = value; }
		}

		/// <summary>
		/// The host's buttons: the update button closes the form with OK, the cancel button without.
		/// </summary>
		public Button CancelButton
		{
			get { return _cancelButton; }
			set { _cancelButton = value; }
		}

		public Button UpdateButton
		{
			get { return _updateButton; }
			set { _updateButton = value; }
		}

		public bool Changed
		{
			get { return _changed; }
		}

		public override void EnterTool()
		{
			base.EnterTool();
			listBoxActivities.Visible = _displaySelectedActivities;
			listBoxActivities.Items.Clear();
			foreach (DSWorkflow.CActivity activity in ActivitiesToReassign())
				listBoxActivities.Items.Add(activity.mName);
		}

		/// <summary>
		/// The activities to give the new responsible: those of the activity set, or for process
		/// responsibility the root activity of each of their processes.
		/// </summary>
		public DSWorkflow.CActivity[] ActivitiesToReassign()
		{
			DSWorkflow.CActivity[] activities = ChangeDueDateTool.ResolveActivities(_ctrl, _activitySet, Guid.Empty);
			if (_reassignOptions == ReassignOptions.ReassignActivities)
				return _ctrl.ActivitiesToBeReassigned(activities) ?? new DSWorkflow.CActivity[0];

			List<DSWorkflow.CActivity> roots = new List<DSWorkflow.CActivity>();
			foreach (Guid processOID in _ctrl.GetProcessOIDsFromActivities(activities))
			{
				DSWorkflow.CActivity root = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(processOID);
				if (root != null)
					roots.Add(root);
			}
			return roots.ToArray();
		}

		/// <summary>
		/// Reassigns to the selected responsible; false when none is selected, there is nothing to
		/// reassign or the server failed.
		/// </summary>
		public bool Reassign()
		{
			if (string.IsNullOrEmpty(responsibleSelector.SelectedID))
			{
				MessageBox.Show(this, "Select the new responsible first.", "Reassign", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return Reassign(responsibleSelector.SelectedName, responsibleSelector.SelectedID, textBoxComment.Text);
		}

		public bool Reassign(string responsibleName, string responsibleId, string comment)
		{
			DSWorkflow.CActivity[] activities = ActivitiesToReassign();
			if (activities.Length == 0)
				return false;
			// Reassign reports whether some operations failed.
			bool failed = _ctrl.Reassign(activities, responsibleName, responsibleId, comment ?? string.Empty);
			_changed = true;
			return !failed;
		}

		private static void CloseForm(Button hostButton)
		{
			if (hostButton == null)
				return;
			hostButton.Visible = true;
			hostButton.PerformClick();
		}
	}
}
