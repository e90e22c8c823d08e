using System;
using System.Data;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// Base of the read-only views placed inside an overview tool: without a controller of their
	/// own they use the controller of the tool hosting them, and UpdateView shows its activity
	/// as name/value rows.
	/// </summary>
	public class ActivityViewToolBase : CtrlToolBase
	{
		private IController _ctrl;
		protected readonly ListView listView;

		public ActivityViewToolBase(params string[] columns)
		{
			listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
			foreach (string column in columns)
				listView.Columns.Add(column, 160);
			Controls.Add(listView);
		}

		public override IController Controller
		{
			get
			{
				if (_ctrl != null)
					return _ctrl;
				for (Control parent = Parent; parent != null; parent = parent.Parent)
				{
					ICtrlTool host = parent as ICtrlTool;
					if (host != null && host.Controller != null)
						return host.Controller;
				}
				return null;
			}
			set { _ctrl = value; }
		}

		/// <summary>
		/// The activity shown: the controller's current activity.
		/// </summary>
		protected virtual DSWorkflow.CActivity ViewedActivity
		{
			get
			{
				PMProcessController ctrl = Controller as PMProcessController;
				return ctrl == null ? null : ctrl.CurrentActivity;
			}
		}

		/// <summary>
		/// Fills the list from the viewed activity; empty when there is none.
		/// </summary>
		public virtual void UpdateView()
		{
			listView.BeginUpdate();
			listView.Items.Clear();
			DSWorkflow.CActivity activity = ViewedActivity;
			if (activity != null)
				Fill(activity);
			listView.EndUpdate();
		}

		protected virtual void Fill(DSWorkflow.CActivity activity)
		{
		}

		protected void AddRow(params string[] values)
		{
			listView.Items.Add(new ListViewItem(values));
		}

		/// <summary>
		/// A column's value as text, empty for a null value.
		/// </summary>
		protected static string Text(DataRow row, string column)
		{
			if (row == null || row.IsNull(column))
				return string.Empty;
			object value = row[column];
			return value is DateTime ? ((DateTime)value).ToShortDateString() : Convert.ToString(value);
		}

		protected static string State(DataRow row)
		{
			return row.IsNull("mExecutionState") ? string.Empty : ((ExecutionStateEnum)(int)row["mExecutionState"]).ToString();
		}
	}

	/// <summary>
	/// The main fields of the activity.
	/// </summary>
	public class ActivityDetailsTool : ActivityViewToolBase
	{
		public ActivityDetailsTool() : base("Field", "Value") { }

		protected override void Fill(DSWorkflow.CActivity activity)
		{
			AddRow("Name", Text(activity, "mName"));
			AddRow("Description", Text(activity, "mLongName"));
			AddRow("Status", Text(activity, "mStatus"));
			AddRow("Execution state", State(activity));
			AddRow("Responsible", Text(activity, "mResponsibleName"));
			AddRow("Responsible unit", Text(activity, "mResponsibleUnitName"));
			AddRow("Due date", Text(activity, "mDueDate"));
			AddRow("Last completed", Text(activity, "mLastCompletedTime"));
			AddRow("Comment", Text(activity, "mComment"));
		}
	}

	/// <summary>
	/// One line over the activity: name, responsible, due date and state.
	/// </summary>
	public class GeneralActivityInfoTool : ActivityViewToolBase
	{
		public GeneralActivityInfoTool() : base("Activity", "Responsible", "Due date", "State") { }

		protected override void Fill(DSWorkflow.CActivity activity)
		{
			AddRow(Text(activity, "mName"), Text(activity, "mResponsibleName"), Text(activity, "mDueDate"), State(activity));
		}
	}

	/// <summary>
	/// The activities that must finish before the activity (predecessors) and those waiting on it
	/// (successors).
	/// </summary>
	public class ActivityDependencyTool : ActivityViewToolBase
	{
		public ActivityDependencyTool() : base("Dependency", "Activity", "State") { }

		protected override void Fill(DSWorkflow.CActivity activity)
		{
			foreach (DSWorkflow.AFlow flow in activity.rAFlow_SuccessorSet())
				AddRow("Predecessor", Text(flow.rCPredecessor, "mName"), flow.rCPredecessor == null ? string.Empty : State(flow.rCPredecessor));
			foreach (DSWorkflow.AFlow flow in activity.rAFlow_PredecessorSet())
				AddRow("Successor", Text(flow.rCSuccessor, "mName"), flow.rCSuccessor == null ? string.Empty : State(flow.rCSuccessor));
		}
	}

	/// <summary>
	/// The data items of the activity with their usage and value.
	/// </summary>
	public class DataItemTool : ActivityViewToolBase
	{
		public DataItemTool() : base("Name", "Usage", "Value", "Description") { }

		protected override void Fill(DSWorkflow.CActivity activity)
		{
			foreach (DSWorkflow.CDataItem item in activity.rCDataItemSet())
			{
				string usage = item.IsNull("mUsageType") ? string.Empty : ((UsageTypeEnum)item.mUsageType).ToString();
				AddRow(Text(item, "mName"), usage, Text(item, "mDisplayValue"), Text(item, "mDescription"));
			}
		}
	}

	/// <summary>
	/// One line over the job: its name and id, responsible, target and status, read from the
	/// root activity's project info each time the tool is entered.
	/// </summary>
	public class GeneralInfoTool : ActivityViewToolBase
	{
		public GeneralInfoTool() : base("Job", "ID", "Responsible", "Target", "Status") { }

		protected override DSWorkflow.CActivity ViewedActivity
		{
			get
			{
				PMProcessController ctrl = Controller as PMProcessController;
				return ctrl == null ? null : ctrl.RootActivity;
			}
		}

		public override void EnterTool()
		{
			base.EnterTool();
			UpdateView();
		}

		protected override void Fill(DSWorkflow.CActivity activity)
		{
			DSWorkflow.CProjectInfo info = activity.rCProjectInfo;
			AddRow(Text(info, "mName"), Text(info, "mId"), Text(info, "mResponsibleName"), Text(info, "mTargetName"), Text(info, "mStatus"));
		}
	}
}
