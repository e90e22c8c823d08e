using System;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win.PM {
	/// <summary>
	/// Selector for the person responsible; the search mode follows whether security users are in
	/// use.
	/// </summary>
	public class ResponsibleSelector : Selector {
		private bool _resolveSearcherCLRType = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Role combo in context key value
		/// </summary>
		public const string ResponsibleSelectorRoleKey = "ResponsibleSelectorRole";

		public ResponsibleSelector() : base() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			// 
			// ResponsibleSelector
			// 
			this.FindIDButtonText = "F&ind";
			this.FindNameButtonText = "Fi&nd";
			this.InputFieldsLeftPosition = 120;
			this.LabelID = "Responsible &ID:";
			this.LabelName = "&Responsible:";
			this.Name = "ResponsibleSelector";
			this.Size = new System.Drawing.Size(408, 64);
		}

		public override void EnterTool() {
			base.EnterTool();

			// Sets user role if in appSettings is set a rola to use
			string respsibleSelectorRoleValue = BxContext.GetStringValueFromAppSettings(ResponsibleSelectorRoleKey, string.Empty);
			// The setting must look like "key=value"; with RemoveEmptyEntries, "=x", "x=" or an
			// empty setting give fewer than two parts, and "a=b=c" gives three, so nothing is
			// written to the context.
			string[] ids = respsibleSelectorRoleValue.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
			if (ids.Length == 2)
				BxContext.UpdateValue(ToolContext, ids[0], ids[1]);
			// Runs after the role is written so the searcher type is resolved against a context
			// that already holds it.
			InitialiseSearcherCLRType();
		}

		private void InitialiseSearcherCLRType() {
			bool useSecurity = BasisCommon.UseBrixSecurityUsers;
			// When false, SearcherCLRType keeps whatever was set manually and is not overwritten
			// on entry.
			if (ResolveSearcherCLRType)
				SearcherCLRType = Config.ResolveResponsibleSearcherCLRType(ToolContext, useSecurity);
		}

		/// <summary>
		/// Determines Searcher type should resolve type of searcher 
		/// based on settings at component init.
		/// True = deFault:: resolve at init
		/// False = manually set searcher type (using property SearcherCLRType)
		/// </summary>
		[DefaultValue(true)]
		public bool ResolveSearcherCLRType {
			get { return _resolveSearcherCLRType; }
			set { _resolveSearcherCLRType = value; }
		}


	}

}
