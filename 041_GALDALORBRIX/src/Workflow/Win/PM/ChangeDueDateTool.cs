using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// Sets a new due date, with a comment, on the activities of its activity set; the change is
	/// made when the host form closes with OK, and a failure keeps the form open.
	/// </summary>
	public class ChangeDueDateTool : CtrlToolBase
	{
		private PMActivityListController _ctrl;
		private DateTimePicker dateTimePickerDueDate;
		private TextBox textBoxComment;
		private ActivityListTool.ActivitySetEnum _activitySet = ActivityListTool.ActivitySetEnum.SelectedActivities;
		private Guid _specifiedActivityId = Guid.Empty;

		public ChangeDueDateTool()
		{
			Label labelDate = new Label { Text = "New due date:", Location = new System.Drawing.Point(8, 11), AutoSize = true };
			dateTimePickerDueDate = new DateTimePicker { Location = new System.Drawing.Point(110, 8), Width = 200, Format = DateTimePickerFormat.Short };
			Label labelComment = new Label { Text = "Comment:", Location = new System.Drawing.Point(8, 41), AutoSize = true };
			textBoxComment = new TextBox { Location = new System.Drawing.Point(110, 38), Size = new System.Drawing.Size(300, 60), Multiline = true };
			Controls.AddRange(new Control[] { labelDate, dateTimePickerDueDate, labelComment, textBoxComment });
			Size = new System.Drawing.Size(420, 110);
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

		public Guid SpecifiedActivityId
		{
			get { return _specifiedActivityId; }
			set { _specifiedActivityId = value; }
		}

		public DateTime DueDate
		{
			get { return dateTimePickerDueDate.Value.Date; }
			set { dateTimePickerDueDate.Value = value; }
		}

		public string Comment
		{
			get { return textBoxComment.Text; }
			set { textBoxComment.Text = value; }
		}

		/// <summary>
		/// Closing with OK changes the due date; the form stays open when the change fails.
		/// </summary>
		public override bool BeforeLeave()
		{
			if (ParentForm != null && ParentForm.DialogResult == DialogResult.OK && !ChangeDueDate())
			{
				ParentForm.DialogResult = DialogResult.None;
				return false;
			}
			return base.BeforeLeave();
		}

		public bool ChangeDueDate()
		{
			DSWorkflow.CActivity[] activities = ResolveActivities(_ctrl, _activitySet, _specifiedActivityId);
			if (activities.Length == 0)
				return false;
			return _ctrl.ChangeDueDate(activities, DueDate, Comment);
		}

		/// <summary>
		/// The activities an activity set stands for in the controller's data set.
		/// </summary>
		internal static DSWorkflow.CActivity[] ResolveActivities(PMActivityListController ctrl, ActivityListTool.ActivitySetEnum activitySet, Guid specifiedActivityId)
		{
			switch (activitySet)
			{
				case ActivityListTool.ActivitySetEnum.SelectedActivities:
					return ctrl.SelectedActivities ?? new DSWorkflow.CActivity[0];
				case ActivityListTool.ActivitySetEnum.SpecifiedActivity:
					DSWorkflow.CActivity activity = ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(specifiedActivityId);
					return activity == null ? new DSWorkflow.CActivity[0] : new DSWorkflow.CActivity[] { activity };
				default:
					List<DSWorkflow.CActivity> all = new List<DSWorkflow.CActivity>();
					foreach (DSWorkflow.CActivity row in ctrl.WorkflowDataSet.CActivityTable.Rows)
						all.Add(row);
					return all.ToArray();
			}
		}
	}
}
