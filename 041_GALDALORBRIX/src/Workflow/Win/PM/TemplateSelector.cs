using System;
using System.Drawing;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	public class TemplateSelector : Selector
	{
        /// <summary>
        /// On by default, so the search dialog is offered unless turned off.
        /// </summary>
        private bool _useSearcher = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TemplateSelector()
		{
			// This call is required by the Windows.Forms Designer.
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			InputFieldsLeftPosition = 120;
			LabelID = "Cate&gory:";
			LabelID2 = "Ver&sion:";
			LabelName = "Tem&plate:";
			Name = "TemplateSelector";
			SearchOnEmptyCriteria = true;
			ShowID2 = true;
			ShowMandatoryCue = true;
			Size = new Size(408, 88);
		}
		#endregion

		public override void EnterTool()
		{
			base.EnterTool ();
			// The searcher type is set on every entry, so a change to UseSearcher made before
			// entering the tool takes effect then.
			InitialiseSearcherCLRType();
		}

		private void InitialiseSearcherCLRType()
		{
			string searcherTypeName = String.Empty;
			// The searcher type is resolved by name at runtime, so this assembly-qualified string
			// must match the searcher's namespace and assembly exactly. Otherwise, it stays empty
			// and no search dialog is offered.
			if (UseSearcher) searcherTypeName = "GALDALOR.BRIX.Workflow.Win.TemplateSearcher,GALDALOR.BRIX.Components.Win";
			SearcherCLRType = searcherTypeName;
		}


		/// <summary>
		/// If it is set to true, just the active templates will be shown in search (for a checkbox has to set DisplayActiveTemplateCheckbox to true)
		/// If it is FALSE, all versions are shown
		/// </summary>
		public bool ActiveTemplatesOnly
		{
			set
			{
				// Values set before ToolContext exists are silently dropped, so these setters must
				// run after the context is assigned.
				if (ToolContext != null)
					ToolContext.Add("ActiveTemplatesOnly", new ContextProperty("ActiveTemplatesOnly", value, PropertyType.Boolean, ""));
			}
		}

		/// <summary>
		/// Logical field in Select
		/// is looked up in Filter table also
		/// </summary>
		public bool FilterTemplates
		{
			set 
			{
				// The "Filter" argument ties this flag to the filter lookup.
				if (ToolContext != null)
					ToolContext.Add("FilterTemplates", new ContextProperty("FilterTemplates", value, PropertyType.Boolean, "Filter"));
			}
		}
		/// <summary>
		/// if it is set to FALSE, the ActiveTemplatesOnly value has no meaning...
		/// </summary>
		public bool DisplayActiveTemplateCheckbox
		{
			set { if (ToolContext != null) ToolContext.Add("DisplayCHBActiveTemplates", new ContextProperty("DisplayCHBActiveTemplates", value, PropertyType.Boolean, "")); }
		}

        public bool UseSearcher
        {
            get { return _useSearcher; }
            set { _useSearcher = value; }
        }
	}
}
