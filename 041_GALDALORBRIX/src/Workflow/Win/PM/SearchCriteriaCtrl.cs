using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// The general search bar: one text matched against the job fields, optionally jobs only.
	/// Search (the button, Enter in the text box) raises SearchActivities.
	/// </summary>
	public class SearchCriteriaCtrl : UserControl
	{
		private TextBox textBoxSearch;
		private CheckBox checkBoxJobsOnly;
		private Button buttonSearch;

		public event EventHandler SearchActivities;

		public SearchCriteriaCtrl()
		{
			Label label = new Label { Text = "Search for:", Location = new System.Drawing.Point(8, 11), AutoSize = true };
			textBoxSearch = new TextBox { Location = new System.Drawing.Point(90, 8), Width = 300, Name = "textBoxSearch" };
			buttonSearch = new Button { Text = "&Search", Location = new System.Drawing.Point(400, 7) };
			checkBoxJobsOnly = new CheckBox { Text = "Jobs only", Location = new System.Drawing.Point(90, 36), AutoSize = true };
			Controls.AddRange(new Control[] { label, textBoxSearch, buttonSearch, checkBoxJobsOnly });

			buttonSearch.Click += delegate { Search(); };
			textBoxSearch.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) Search(); };
		}

		public string SearchText
		{
			get { return textBoxSearch.Text; }
			set { textBoxSearch.Text = value; }
		}

		public bool JobsOnly
		{
			get { return checkBoxJobsOnly.Checked; }
			set { checkBoxJobsOnly.Checked = value; }
		}

		/// <summary>
		/// The criteria of a general search: GeneralSearch with the trimmed text, and RootsOnly
		/// when only jobs are wanted.
		/// </summary>
		public ContextPropertyCollection SearchCriteria
		{
			get
			{
				ContextPropertyCollection criteria = new ContextPropertyCollection();
				criteria.Add("GeneralSearch", new ContextProperty("GeneralSearch", SearchText.Trim(), PropertyType.String, ""));
				if (JobsOnly)
					criteria.Add("RootsOnly", new ContextProperty("RootsOnly", true, PropertyType.Boolean, ""));
				return criteria;
			}
		}

		/// <summary>
		/// The criteria in words, for the result header.
		/// </summary>
		public string SearchCriteriaAsString
		{
			get { return "'" + SearchText.Trim() + "'" + (JobsOnly ? " (jobs only)" : string.Empty); }
		}

		public void Search()
		{
			if (SearchActivities != null)
				SearchActivities(this, EventArgs.Empty);
		}
	}
}
